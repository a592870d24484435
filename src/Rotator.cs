using UnityEngine;

public class Rotator : MonoBehaviour
{
    //Private
    [SerializeField] private Vector3 m_RotateAround;
    [SerializeField] private float m_RotateSpeed;
	
	// Update is called once per frame
	void Update ()
    {
        this.transform.Rotate(m_RotateAround, m_RotateSpeed * Time.deltaTime);
	}
}
