/*
 * Moves an object freely inside the box from m_Min to m_Max. On each physics step it speeds up
 * along its heading and is pushed by a curve based on how far along each axis it sits. Its speed
 * is then capped at the maximum, its position is clamped into the box, and it is turned to face
 * its motion.
 */
using UnityEngine;

public class Swim : MonoBehaviour
{
    //Private
    [SerializeField] private float m_MaxSpeed;
    [SerializeField] private float m_EdgeScalar;
    [SerializeField] private AnimationCurve m_EdgeForce;
    [SerializeField] private float m_Trust;

    [SerializeField] private Vector3 m_Max;
    [SerializeField] private Vector3 m_Min;

    private Vector3 m_Velocity = new Vector3(0.0f, 0.0f, 0.0f);

    private void Start()
    {
        m_Velocity = Random.insideUnitSphere;
    }

    private void Update()
    {
    }

    private void FixedUpdate()
    {
        Vector3 lEdgeForce = new Vector3(0.0f, 0.0f, 0.0f);
        // Each axis maps to 0 at the minimum and 1 at the maximum, then shifts to -0.5 to 0.5 for
        // the curve; with min 0 and max 10, x = 9 gives 0.4.
        float lOffsetX = (transform.position.x - m_Min.x) / (m_Max.x - m_Min.x);
        float lOffsetY = (transform.position.y - m_Min.y) / (m_Max.y - m_Min.y);
        float lOffsetZ = (transform.position.z - m_Min.z) / (m_Max.z - m_Min.z);
        lEdgeForce.x = m_EdgeForce.Evaluate(lOffsetX - 0.5f);
        lEdgeForce.y = m_EdgeForce.Evaluate(lOffsetY - 0.5f);
        lEdgeForce.z = m_EdgeForce.Evaluate(lOffsetZ - 0.5f);

        Vector3 lSteering = Vector3.Normalize(m_Velocity);

        // Thrust is added per step and is not scaled by time.
        m_Velocity += lSteering * m_Trust;

        m_Velocity += lEdgeForce * m_EdgeScalar * Time.fixedDeltaTime;
        float lVelMag = Vector3.Magnitude(m_Velocity);
        if (lVelMag > m_MaxSpeed)
        {
            m_Velocity = Vector3.Normalize(m_Velocity) * m_MaxSpeed;
        }

        Vector3 lTargetPos = transform.position + (m_Velocity * Time.fixedDeltaTime);

        lTargetPos.x = Mathf.Clamp(lTargetPos.x, m_Min.x, m_Max.x);
        lTargetPos.y = Mathf.Clamp(lTargetPos.y, m_Min.y, m_Max.y);
        lTargetPos.z = Mathf.Clamp(lTargetPos.z, m_Min.z, m_Max.z);
        
        transform.position = lTargetPos;
        transform.LookAt(transform.position + m_Velocity);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(m_Min, 0.4f);
        Gizmos.DrawSphere(m_Max, 0.4f);
    }
}
