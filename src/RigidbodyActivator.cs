/*
 * Keeps every child rigidbody kinematic until a collider from outside the hierarchy enters a
 * trigger, then switches them all to physics once.
 */
using UnityEngine;

public class RigidbodyActivator : MonoBehaviour
{
    //Private
    private Rigidbody[] m_Rigidbodies;
    private bool m_IsActive;

	void Start ()
    {
        m_Rigidbodies = this.transform.GetComponentsInChildren<Rigidbody>();
        SetActive(false);
	}

    private void SetActive(bool a_Active)
    {
        for (int i = 0; i < m_Rigidbodies.Length; ++i)
        {
            m_Rigidbodies[i].isKinematic = !a_Active;
            if (a_Active)
            {
                // A tiny downward force nudges each body as it is released.
                m_Rigidbodies[i].AddForce(Vector3.down * 0.001f);
            }
        }
        m_IsActive = a_Active;
    }

    private void OnTriggerEnter(Collider a_Other)
    {
        // Colliders under another RigidbodyActivator, including this one, are ignored.
        if (a_Other.GetComponentInParent<RigidbodyActivator>() == null)
        {
            if (!m_IsActive)
            {
                SetActive(true);
            }
        }
    }
}
