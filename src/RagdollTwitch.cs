/*
 * Gives its rigidbody random pushes at random intervals between the minimum and maximum times.
 */
using UnityEngine;

public class RagdollTwitch : MonoBehaviour
{
    [SerializeField] private float m_MinTimeBetweenPushes;
    [SerializeField] private float m_MaxTimeBetweenPushes;
    [SerializeField] private float m_PushForce;

    private float m_LastPushTime;
    private float m_PushWaitTime;

	// Use this for initialization
	void Start ()
    {
        // The first wait adds twice the minimum, so with min 1 and max 3 the first push comes 3 to
        // 5 seconds in, and later pushes come 1 to 3 seconds apart.
        m_PushWaitTime = m_MinTimeBetweenPushes * 2.0f  + Random.Range(m_MinTimeBetweenPushes, m_MaxTimeBetweenPushes);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.time - m_LastPushTime > m_PushWaitTime)
        {
            Push();
        }
	}

    private void Push()
    {
        m_LastPushTime = Time.time;
        m_PushWaitTime = Random.Range(m_MinTimeBetweenPushes, m_MaxTimeBetweenPushes);
        this.rigidbody.AddForce(Random.insideUnitSphere * m_PushForce);
    }
}
