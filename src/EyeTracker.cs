/*
 * Stands in for an eye tracker with the mouse. Each frame it stores the cursor in GUI coordinates,
 * with y measured down from the top, and GetEyeRaycast turns that point back into screen
 * coordinates and casts from the main camera against a layer mask. An optional debug GUI draws a
 * cursor at the stored point.
 */
using UnityEngine;

public class EyeTracker : MonoBehaviour 
{

	[SerializeField]
	bool m_DoDebugDrawing;
	[SerializeField]
	Color m_RawInputColor;
	[SerializeField]
	Texture m_CursorTexture;

	Vector2 m_RawEyePoint;

	[SerializeField]
	LayerMask m_CursorMask;

	// Use this for initialization
	void Start() 
	{

	}
	
	// Update is called once per frame
	void Update() 
	{
		UpdateEyeInput();	
	}

    void UpdateEyeInput()
    {
		//This is just mouse input for portability, but could receive some fancy input from outside-computer source.
		m_RawEyePoint = GetRawInputInGUI();
    }

	public Vector2 GetRawInputInGUI()
	{
		// GUI y runs downward, so screen y is flipped: on a 1080-pixel screen, mouse y 1000
		// becomes 80.
		return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
	}

    public bool GetEyeRaycast(out RaycastHit a_Hit)
    {
        return GetEyeRaycast(out a_Hit, m_CursorMask);
    }

    public bool GetEyeRaycast(out RaycastHit a_Hit, LayerMask a_LayerMask)
    {
        // Assigned first so the out parameter is defined on a miss.
        a_Hit = new RaycastHit();


        m_RawEyePoint.x = Mathf.Clamp(m_RawEyePoint.x, 0.0f, Screen.width);
        m_RawEyePoint.y = Mathf.Clamp(m_RawEyePoint.y, 0.0f, Screen.height);

        if (m_RawEyePoint.x >= 0.0f && m_RawEyePoint.x < Screen.width && m_RawEyePoint.y >= 0.0f && m_RawEyePoint.y < Screen.height)
        {
            // Flips y back to screen space for ScreenPointToRay; the cast below reaches 1000
            // units.
            Vector3 pos = new Vector3(m_RawEyePoint.x, Screen.height - m_RawEyePoint.y, 1.0f);

            //Raycast from mouse
            if (Physics.Raycast(Camera.main.ScreenPointToRay(pos), out a_Hit, 1000.0f, a_LayerMask))
            {
                return true;
            }
        }

        return false;
    }

	void OnGUI()
	{
		DrawDebug();
	}

	void DrawDebug()
	{
		if (!m_DoDebugDrawing)
		{
			return;
		}

		Color origColor = GUI.color;

		float cursorSize = 15.0f;
		float halfSize = cursorSize * 0.5f;
		GUI.color = m_RawInputColor;
		GUI.DrawTexture(new Rect(m_RawEyePoint.x - halfSize, m_RawEyePoint.y - halfSize, cursorSize, cursorSize), m_CursorTexture);

		GUI.color = origColor;
	}
}
