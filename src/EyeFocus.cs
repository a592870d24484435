/*
 * Drives a depth-of-field effect's focal length from where the gaze ray hits. The hit's depth
 * along the camera axis becomes the target, and the current focus eases halfway toward it each
 * frame and is clamped to a maximum. An optional debug GUI draws the focus range, the tray's share
 * of it and markers for the target and current focus.
 */
using UnityEngine;

public class EyeFocus : MonoBehaviour 
{
	[SerializeField]
	EyeTracker m_EyeTracker;

	[SerializeField]
	DepthOfFieldScatter m_DOFEffect;

	float m_TargetFocus;
	float m_Focus;

	[SerializeField]
	float m_MaxFocus;

	[SerializeField]
	float m_TrayFocusMax;

	[SerializeField]
	bool m_DoDebugDrawing;
	[SerializeField]
	Texture m_DebugTexture;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update() 
	{
        UpdateFocus();
	}

    void UpdateFocus()
    {
        if (m_EyeTracker != null)
        {
            RaycastHit hit;
            if (m_DOFEffect != null && m_EyeTracker.GetEyeRaycast(out hit))
            {
                //Assign
                m_TargetFocus = Vector3.Dot(m_DOFEffect.transform.forward, (hit.point - m_DOFEffect.transform.position)) + m_DOFEffect.transform.camera.nearClipPlane;
            }

            //Interpolate such that it doesn't explode.
            m_Focus = m_Focus + (m_TargetFocus - m_Focus) * 0.5f;

            //Clamp once interpolated.
            m_Focus = Mathf.Clamp(m_Focus, 0.0f, m_MaxFocus);

            //Assign to dof effect
            if (m_DOFEffect != null)
            {
                m_DOFEffect.focalLength = m_Focus;
            }
        }
    }

	public float GetFocalDistance() { return m_Focus; }
	public float GetFocalDistanceRaw() { return m_TargetFocus; }

	public float GetMaxTrayFocus() { return m_TrayFocusMax; }

	void OnGUI()
	{
		if (m_DoDebugDrawing)
		{
			Color origColor = GUI.color;

			if (m_DebugTexture != null)
			{
				//Draw slider for focus
				GUI.color = Color.white;
				float barHeight = 0.05f;
				GUI.DrawTexture(new Rect(0.0f, Screen.height * (1.0f - barHeight), Screen.width, Screen.height * barHeight), m_DebugTexture, ScaleMode.StretchToFill);

				GUI.color = Color.green;
				// Green share of the bar: a tray maximum of 2 with a focus maximum of 10 fills 20
				// percent.
				float trayFraction = m_TrayFocusMax / m_MaxFocus;
				GUI.DrawTexture(new Rect(0.0f, Screen.height * (1.0f - barHeight), Screen.width * trayFraction, Screen.height * barHeight), m_DebugTexture, ScaleMode.StretchToFill);

				float barWidth = 0.05f * Screen.width;
				float halfBarWidth = barWidth * 0.5f;

				GUI.color = Color.yellow;
				float targetFraction = m_TargetFocus / m_MaxFocus;
				// Markers sit one bar height above the bar, centered on their fraction of the
				// screen width.
				GUI.DrawTexture(new Rect(targetFraction * Screen.width - halfBarWidth, Screen.height * (1.0f - barHeight * 2.0f), barWidth, Screen.height * barHeight), m_DebugTexture, ScaleMode.StretchToFill);

				GUI.color = Color.blue;
				float focusFraction = m_Focus / m_MaxFocus;
				GUI.DrawTexture(new Rect(focusFraction * Screen.width - halfBarWidth, Screen.height * (1.0f - barHeight * 2.0f), barWidth, Screen.height * barHeight), m_DebugTexture, ScaleMode.StretchToFill);
			}

			GUI.color = origColor;
		}
	}

}
