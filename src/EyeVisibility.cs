/*
 * Shows its visuals while in PreGame, or while the gaze ray under its own layer mask hits this
 * object's transform; DeliveryPoint reads the flag to decide when to refresh.
 */
using UnityEngine;

public class EyeVisibility : MonoBehaviour 
{
	EyeTracker m_EyeTracker;
	[SerializeField]
	GameObject m_Visuals;
	GameManager m_GameManager;

	[SerializeField]
	LayerMask m_Layermask;

	bool m_IsVisible = false;

	// Use this for initialization
	void Start() 
	{
		m_GameManager = FindObjectOfType<GameManager>();
		m_EyeTracker = FindObjectOfType<EyeTracker>();
	}

	public bool IsVisible() { return m_IsVisible; }

	// Update is called once per frame
	void Update() 
	{
		// Without a tracker the flag and the visuals keep their last state.
		if (m_EyeTracker == null)
		{
			return;
		}

		RaycastHit hit;
        
		m_IsVisible = false; 
		if (m_GameManager.GetState() == GameManager.State.PreGame)
		{
			m_IsVisible = true;
		}
		else if (m_EyeTracker.GetEyeRaycast(out hit, m_Layermask) && hit.transform == transform)
		{
			m_IsVisible = true;
		}
        
		if (m_Visuals != null)
		{
			m_Visuals.SetActive(m_IsVisible);
		}
	}

}
