/*
 * Moves the player from the tilt held by InputManager. The tilt's up vector is read each frame,
 * and on each physics step its sideways part eases a turning rate while its forward part sets a
 * target speed between min and max. The player moves through a CharacterController at a fixed
 * height, and the tray is kept at the hook each step until the game is over.
 */
using UnityEngine;

[System.Serializable] public class PlayerSpeed
{
    public float m_MinSpeed;
    public float m_DefaultSpeed;
    public float m_MaxSpeed;
}

[System.Serializable] public class PlayerAcceleration
{
    public float m_Movement;
    public float m_Rotational;
}

public class PlayerController : MonoBehaviour
{
    //Private
    [SerializeField] private CharacterController m_CharacterController;
    [SerializeField] private PlayerSpeed m_PlayerSpeed;
    [SerializeField] private PlayerAcceleration m_PlayerAcceleration;
    [SerializeField] private float m_RotationSensitivity;
    [SerializeField] private Transform m_TrayHook;

    private Vector3 m_CurrentVelocity = new Vector3(0.0f, 0.0f, 0.0f);
    private Vector3 m_TargetVelocity = new Vector3(0.0f, 0.0f, 0.0f);
    private GameManager m_GameManager;
    private TrayController m_TrayController;
    private InputManager m_InputManager;
    private float m_StartHeight;

    private void Start()
    {
        m_GameManager = FindObjectOfType<GameManager>();
        m_TrayController = FindObjectOfType<TrayController>();
        m_InputManager = FindObjectOfType<InputManager>();
        m_StartHeight = this.transform.position.y;
    }

    private Vector3 GetPlayerInput()
    {
        // Rotating the up vector by the tilt gives a vector whose x shows sideways tilt and whose
        // z shows forward tilt.
        return m_InputManager.GetSpheroQuaternion() * Vector3.up;
    }

    public Vector3 GetTrayOffset()
    {
        return m_TrayHook.localPosition;
    }

    public void ResetVel( )
    {
        m_CurrentVelocity = Vector3.zero;
    }

    private void Update()
    {
        m_TargetVelocity = GetPlayerInput();
        // Keeps the player at its starting height, undoing any vertical movement.
        if (this.transform.position.y != m_StartHeight)
        {
            Vector3 lFixedPos = this.transform.position;
            lFixedPos.y = m_StartHeight;
            this.transform.position = lFixedPos;
        }
    }

	private void FixedUpdate ()
    {
        if (m_GameManager.IsControlAllowed())
        {
            // Forward tilt scales the speed toward max and backward tilt toward min; with min 1,
            // default 2 and max 4, z = 0.5 gives 3 and z = -0.5 gives 1.5.
            float lSpeed = m_PlayerSpeed.m_DefaultSpeed;
            if (m_TargetVelocity.z >= 0.0f)
            {
                lSpeed += m_TargetVelocity.z * (m_PlayerSpeed.m_MaxSpeed - m_PlayerSpeed.m_DefaultSpeed);
            }
            else
            {
                lSpeed += m_TargetVelocity.z * (m_PlayerSpeed.m_DefaultSpeed - m_PlayerSpeed.m_MinSpeed);
            }

            Vector3 lTargetVelocity = m_TargetVelocity;
            lTargetVelocity.z = lSpeed;

            Vector3 lAcceleration = lTargetVelocity - m_CurrentVelocity;

            // The turning rate steps toward the target x by the rotational acceleration and is
            // clamped so it cannot pass the target.
            if (lAcceleration.x > 0.0f)
            {
                m_CurrentVelocity.x += m_PlayerAcceleration.m_Rotational * Time.fixedDeltaTime;
                m_CurrentVelocity.x = Mathf.Clamp(m_CurrentVelocity.x, -1.0f, m_TargetVelocity.x);
            }
            else if (lAcceleration.x < 0.0f)
            {
                m_CurrentVelocity.x -= m_PlayerAcceleration.m_Rotational * Time.fixedDeltaTime;
                m_CurrentVelocity.x = Mathf.Clamp(m_CurrentVelocity.x, m_TargetVelocity.x, 1.0f);
            }

            // Forward speed changes by the movement acceleration times the step on each tick, with
            // no clamp to the target.
            if(lAcceleration.z > 0.0f)
            {
                m_CurrentVelocity.z += m_PlayerAcceleration.m_Movement * Time.fixedDeltaTime;
            }
            else if(lAcceleration.z < 0.0f)
            {
                m_CurrentVelocity.z -= m_PlayerAcceleration.m_Movement * Time.fixedDeltaTime;
            }

            float lMovementSpeed = m_CurrentVelocity.z;

            transform.Rotate(new Vector3(0.0f, m_CurrentVelocity.x * m_RotationSensitivity, 0.0f));

            Vector3 lMoveDir = new Vector3(0.0f, 0.0f, lMovementSpeed);
            lMoveDir = transform.rotation * lMoveDir;
            lMoveDir.y = 0.0f;
            // Movement is flattened onto the ground plane and scaled by 0.01 before the step time
            // is applied.
            lMoveDir *= 0.01f;
            m_CharacterController.Move(lMoveDir * Time.fixedDeltaTime);
        }

        // Tray following runs even when control is not allowed, and stops once the game is over.
        if (m_GameManager.GetState() != GameManager.State.GameOver)
        {
            if (m_TrayController != null && m_TrayHook != null)
            {
                m_TrayController.SetPosition(m_TrayHook.position);
                m_TrayController.SetParentRotation(transform.rotation);
            }
        }
	}
}
