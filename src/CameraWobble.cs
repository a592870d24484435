using UnityEngine;

/// <summary>
/// Manages camera wobble
/// </summary>
public class CameraWobble : MonoBehaviour
{
	InputManager m_InputManager;
	[SerializeField]
	Transform m_TargetRot;
	GameManager m_GameManager;
	[SerializeField]
	float m_InterpSpeed = 0.1f;

	// Use this for initialization
	void Start()
	{
		m_InputManager = FindObjectOfType<InputManager>();
		m_GameManager = FindObjectOfType<GameManager>();
	}

	// Update is called once per frame
	void Update()
	{

		if (m_GameManager.GetState() != GameManager.State.GameOver)
		{
			Quaternion target = m_InputManager.GetSpheroQuaternion();
			transform.localRotation = Quaternion.Slerp(transform.localRotation, target, m_InterpSpeed);

		}
	}
}
