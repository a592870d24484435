/*
 * A customer point with a countdown: while the simulation runs its timer grows until the
 * acceptable time, after which it deactivates. A tray touching its trigger while it is active and
 * the manager is Delivering accepts the delivery, which scores through ReachCustomer and marks the
 * point delivered. The remaining time drives the on-screen clock, a danger animation and a
 * low-time sound, and the manager reads the active and delivered flags to decide win or loss.
 */
using UnityEngine;

public class DeliveryPoint : MonoBehaviour 
{
	[SerializeField]
	float m_AcceptableDeliveryTime = 45.0f;
	[SerializeField]
	GameObject m_WaitVisuals;
	[SerializeField]
	GameObject m_DeliveredVisuals;
    [SerializeField]
    Animator m_DangerAnimator;
    [SerializeField]
    UnityEngine.UI.Text m_TimeText;

	bool m_IsActive = false;

	[HideInInspector]
    public bool m_HasBeenDeliveredTo = false;

	float m_TimeElapsed;
	DeliveryItemManager m_DeliveryItemManager;
	TrayController m_TrayController;
    GameManager m_GameManager;
    [SerializeField]
    EyeVisibility m_EyeVisibility;

    [SerializeField]
    float m_TimeLow;
    AudioSource m_TimeLowAudioSource;

	// Use this for initialization
	void Start() 
	{
		m_DeliveryItemManager = FindObjectOfType<DeliveryItemManager>();
		m_TrayController = FindObjectOfType<TrayController>();
        m_GameManager = FindObjectOfType<GameManager>();

		if (m_DeliveredVisuals != null)
		{
			m_DeliveredVisuals.SetActive(false);
		}

		SetActive(true);
        FaceCamera();
        UpdateTimeText();

        m_TimeLowAudioSource = GetComponent<AudioSource>();
    }

	void SetActive(bool a_IsActive)
	{
		m_IsActive = a_IsActive;

		if (m_WaitVisuals != null)
		{
			m_WaitVisuals.SetActive(a_IsActive);
		}

        if (m_DangerAnimator != null)
        {
        }

        // A deactivated point stops its low-time warning sound.
        if (!m_IsActive)
        {
            m_TimeLowAudioSource.Stop();
        }
	}

	public bool GetIsActive() { return m_IsActive; }

	public float GetTimeScoreFactor()
	{
		float clampedDeliveryTime = Mathf.Clamp(m_TimeElapsed, 0.0f, m_AcceptableDeliveryTime);
		// The factor falls linearly from 1 to 0 across the window: 15 of 45 seconds elapsed gives
		// 1 - 15/45, about 0.67, and any time past 45 gives 0.
		return 1.0f - clampedDeliveryTime/m_AcceptableDeliveryTime;
	}
	
	void Update()
	{
        if (m_GameManager.CanRunSimulation())
        {

            m_TimeElapsed += Time.deltaTime;

            // Timing out deactivates the point without setting m_HasBeenDeliveredTo, which the
            // manager counts as a failed point.
            if (m_TimeElapsed >= m_AcceptableDeliveryTime)
            {
                SetActive(false);
            }

            // The facing and the clock are refreshed only while the gaze is on the point.
            if (m_EyeVisibility != null && m_EyeVisibility.IsVisible())
            {
                FaceCamera();
                UpdateTimeText();
            }
        }

        float remainingTime = Mathf.Clamp(m_AcceptableDeliveryTime - m_TimeElapsed, 0.0f, m_AcceptableDeliveryTime);

        // Plays the animation state on every frame with 11 or fewer seconds left.
        if (m_DangerAnimator != null && remainingTime <= 11.0f)
        {
            m_DangerAnimator.Play("GoalSwitch");
        }

        if (m_IsActive && remainingTime < m_TimeLow && !m_TimeLowAudioSource.isPlaying)
        {
            m_TimeLowAudioSource.Play();
        }
	}

    void UpdateTimeText()
    {
        float remainingTime = Mathf.Clamp(m_AcceptableDeliveryTime - m_TimeElapsed, 0.0f, m_AcceptableDeliveryTime);
        
        if (m_TimeText != null)
        {
            //Convert back from seconds to minutes and seconds
            int minutes = Mathf.FloorToInt(remainingTime / 60);
            // 75.4 seconds remaining gives 1 minute and 15 seconds, shown as 1:15.
            int seconds = Mathf.FloorToInt(remainingTime - minutes * 60);
             
            m_TimeText.text = string.Format("{0:0}:{1:00}", minutes, seconds);
        }
    }

    void FaceCamera()
    {
        if (m_WaitVisuals != null)
        {
            Vector3 dir = m_WaitVisuals.transform.position - m_TrayController.transform.position;
            // Flattening to the ground plane makes the visuals turn only about the vertical axis;
            // a zero direction is skipped since it gives LookAt no facing.
            dir.y = 0.0f;

            if (dir.magnitude != 0.0f)
            {
                m_WaitVisuals.transform.LookAt(m_WaitVisuals.transform.position + dir, Vector3.up);
            }
        }
    }

    private void AcceptDelivery()
    {
        // Called before deactivation, while the point is still active, so the manager reads this
        // point's time factor.
        m_DeliveryItemManager.ReachCustomer(this);

        if (m_DeliveredVisuals != null)
        {
            m_DeliveredVisuals.SetActive(true);
        }

        m_HasBeenDeliveredTo = true;
        SetActive(false);
    }
	
	void OnTriggerEnter(Collider a_Other)
	{
		// GetComponentInParent accepts any collider inside the tray's hierarchy.
		if (a_Other.GetComponentInParent<TrayController>() != null && m_IsActive && m_DeliveryItemManager.GetState() == DeliveryItemManager.State.Delivering)
		{
			AcceptDelivery();
		}
	}
}
