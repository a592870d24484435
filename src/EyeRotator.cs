using UnityEngine;

public class EyeRotator : MonoBehaviour 
{
	[SerializeField]
	EyeTracker m_EyeTracker;

	[SerializeField]
	Vector3 m_RotateAxis;
	[SerializeField]
	float m_RotateSpeed;

	// Use this for initialization
	void Start() 
	{

	}
	
	// Update is called once per frame
	void Update() 
	{
        RaycastHit hit;
		if (m_EyeTracker != null && m_EyeTracker.GetEyeRaycast(out hit) && hit.transform == transform)
        {
            transform.Rotate(m_RotateAxis, m_RotateSpeed * Time.deltaTime);
        }
	}
}
