/*
 * Turns keyboard keys into an accumulated orientation that PlayerController reads as the tilt of
 * the tray, and resets it to identity whenever a level loads.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    //Public
    public float m_RotationSensitivity = 90.0f;

    //Private
    private Quaternion m_SpheroQuat;
    private float m_CorrectionAngle;

    private void Start()
    {
        m_SpheroQuat = Quaternion.identity;
        m_CorrectionAngle = 0.0f;
    }

    private void Update()
    {
        // Each axis is -1, 0 or +1: a pressed key counts as 1, so holding both keys of a pair
        // cancels out.
        int lDirection_right = System.Convert.ToInt32(Input.GetKey(KeyCode.Q)) - System.Convert.ToInt32(Input.GetKey(KeyCode.E));
        int lDirection_forward = System.Convert.ToInt32(Input.GetKey(KeyCode.W)) - System.Convert.ToInt32(Input.GetKey(KeyCode.S));
        int lDirection_up = System.Convert.ToInt32(Input.GetKey(KeyCode.A)) - System.Convert.ToInt32(Input.GetKey(KeyCode.D));

        // Rotations are multiplied on the right, so each one turns about the quaternion's current
        // local axes; at sensitivity 90, holding a key for one second adds 90 degrees.
        m_SpheroQuat *= Quaternion.AngleAxis(lDirection_right * m_RotationSensitivity * Time.deltaTime, Vector3.up);
        m_SpheroQuat *= Quaternion.AngleAxis(lDirection_forward * m_RotationSensitivity * Time.deltaTime, Vector3.right);
        m_SpheroQuat *= Quaternion.AngleAxis(lDirection_up * m_RotationSensitivity * Time.deltaTime, Vector3.forward);
    }

    private void OnLevelWasLoaded(int a_Level)
    {
        m_SpheroQuat = Quaternion.identity;
    }

    public void SetCorrectionAngle(float a_Number)
    {
        m_CorrectionAngle = a_Number;
    }

    public Quaternion GetSpheroQuaternion()
    {
        return m_SpheroQuat;
    }

    public void DrawDebugGUI()
    {
        m_CorrectionAngle = GUI.HorizontalSlider(new Rect(10, 10, 100, 10), m_CorrectionAngle, -180.0f, 180.0f);
    }

}
