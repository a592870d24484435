/*
 * Turns an orientation read from the input manager into a smoothed tray rotation, and ends the
 * game when the tray tilts too far. FixedUpdate eases m_Rotation toward the input's Euler angles
 * using acceleration, a speed cap and damping. Update runs while control is allowed and the tray
 * body is kinematic: it fetches fresh input and applies the parent rotation times m_Rotation.
 * DropTray makes the body non-kinematic, which also stops Update from steering it or checking its
 * tilt.
 */
using UnityEngine;

public class TrayController : MonoBehaviour
{
	private Quaternion m_InputQuaternion;
	private Quaternion m_ParentQuaternion;
	private Vector3 m_RotationVelocity;
	private Vector3 m_Rotation;

	[SerializeField]
	private float m_MaxRotSpeed;

	[SerializeField]
	private float m_RotAcceleration;

	[SerializeField]
	private float m_KeyboardMultiplier;

	[SerializeField]
	private float m_MaxAngle;

	[SerializeField]
	private Rigidbody m_Rigidbody;

	private Rigidbody[] m_AllRigidbodies;
	private GameManager m_GameManager;
	private InputManager m_InputManager;

	private void Start()
	{
		m_InputQuaternion = Quaternion.LookRotation(Vector3.forward, Vector3.up);
		m_Rotation = Vector3.zero;
		m_RotationVelocity = Vector3.zero;
		m_AllRigidbodies = GetComponentsInChildren<Rigidbody>();
		m_GameManager = FindObjectOfType<GameManager>();
		m_InputManager = FindObjectOfType<InputManager>();
	}

	private void Update()
	{
		if(m_GameManager != null && m_GameManager.IsControlAllowed() && m_Rigidbody != null && m_Rigidbody.isKinematic)
		{
			UpdateInputQuaternion();
			ApplyQuaternion();

			// The dot product is the cosine of the tilt, scaled by 90 and compared with 90 minus
			// m_MaxAngle; with m_MaxAngle 30 this fires once the cosine drops below 60/90 ≈ 0.67,
			// a tilt of about 48 degrees.
			if(Vector3.Dot(Vector3.up, transform.up) * 90f < (90f - m_MaxAngle))
			{
				m_GameManager.TriggerGameOver();
			}
		}
	}

	private void FixedUpdate()
	{
		if(m_GameManager != null && m_GameManager.IsControlAllowed())
		{
			UpdateRotation();
		}
	}

	public void DropTray()
	{
		// Removes every other Rigidbody component under the tray, so only m_Rigidbody is simulated
		// once it stops being kinematic.
		for(int i = 0; i < m_AllRigidbodies.Length; ++i)
		{
			if(m_AllRigidbodies[i] != m_Rigidbody)
			{
				Destroy(m_AllRigidbodies[i]);
			}
		}
		m_Rigidbody.isKinematic = false;
	}

	public void ResetRotation()
	{
		m_Rotation = Vector3.zero;
		m_RotationVelocity = Vector3.zero;
		ApplyQuaternion();
	}

	public Vector3 GetPosition()
	{
		return m_Rigidbody.position;
	}

	public void SetPosition(Vector3 a_Position)
	{
		// Keeps the tray's current height, so only x and z follow the requested position.
		a_Position.y = transform.position.y;
		m_Rigidbody.MovePosition(a_Position);
	}

	public void SetParentRotation(Quaternion a_Quaternion)
	{
		m_ParentQuaternion = a_Quaternion;
	}

	private void UpdateInputQuaternion()
	{
		m_InputQuaternion = m_InputManager.GetSpheroQuaternion();
	}

	private void UpdateRotation()
	{
		// Tray controls
		Vector3 localEulerAngles = m_InputQuaternion.eulerAngles;
		Vector3 distance = localEulerAngles - m_Rotation;

		// Each axis picks the smallest-magnitude difference among d, d+360 and d-360; for a target
		// of 350 and a current 10, that gives 340, 700 and -20, so -20.
		float distanceX0 = localEulerAngles.x - m_Rotation.x;
		float distanceX1 = localEulerAngles.x + 360f - m_Rotation.x;
		float distanceX2 = localEulerAngles.x - m_Rotation.x - 360f;
		float minDistanceX = Mathf.Abs(distanceX0) < Mathf.Abs(distanceX1) ? distanceX0 : distanceX1;
		distance.x = Mathf.Abs(minDistanceX) < Mathf.Abs(distanceX2) ? minDistanceX : distanceX2;

		float distanceY0 = localEulerAngles.y - m_Rotation.y;
		float distanceY1 = localEulerAngles.y + 360f - m_Rotation.y;
		float distanceY2 = localEulerAngles.y - m_Rotation.y - 360f;
		float minDistanceY = Mathf.Abs(distanceY0) < Mathf.Abs(distanceY1) ? distanceY0 : distanceY1;
		distance.y = Mathf.Abs(minDistanceY) < Mathf.Abs(distanceY2) ? minDistanceY : distanceY2;

		float distanceZ0 = localEulerAngles.z - m_Rotation.z;
		float distanceZ1 = localEulerAngles.z + 360f - m_Rotation.z;
		float distanceZ2 = localEulerAngles.z - m_Rotation.z - 360f;
		float minDistanceZ = Mathf.Abs(distanceZ0) < Mathf.Abs(distanceZ1) ? distanceZ0 : distanceZ1;
		distance.z = Mathf.Abs(minDistanceZ) < Mathf.Abs(distanceZ2) ? minDistanceZ : distanceZ2;

		// Normalizing makes the acceleration constant in size whatever the distance; a zero
		// difference normalizes to zero and adds nothing.
		m_RotationVelocity +=
			distance.normalized *
			m_RotAcceleration *
			Time.fixedDeltaTime;

		m_RotationVelocity = Vector3.ClampMagnitude(m_RotationVelocity, m_MaxRotSpeed);
		// Loses 4% of the speed every physics step.
		m_RotationVelocity *= 0.96f;

		m_Rotation += m_RotationVelocity * Time.fixedDeltaTime;
		// Within 1 degree and slow, snaps exactly onto the target so the tray does not jitter
		// around it.
		if(distance.magnitude < 1f && m_RotationVelocity.magnitude < 0.5f)
		{
			m_Rotation = localEulerAngles;
			m_RotationVelocity = Vector3.zero;
		}
	}

	private void ApplyQuaternion()
	{
		// The parent rotation is applied outside the tray's own Euler rotation.
		m_Rigidbody.MoveRotation(m_ParentQuaternion * Quaternion.Euler(m_Rotation));
	}

	private void OnDrawGizmos()
	{
		Color oldGizmoColor = Gizmos.color;
		Gizmos.color = Color.blue;
		// Blue shows the target up direction and red the actual up direction.
		Gizmos.DrawLine(transform.position, transform.position + (m_ParentQuaternion * m_InputQuaternion * Vector3.up));
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, transform.position + (transform.rotation * Vector3.up));
		Gizmos.color = oldGizmoColor;
	}
}
