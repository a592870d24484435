/*
 * Turns the object to share the camera's forward and up directions, so it stays parallel to the
 * view; it needs an object named Main Camera.
 */
using UnityEngine;

public class TimerFaceCamera : MonoBehaviour
{
    //Private
    private Camera m_Camera;

    private void Start()
    {
        m_Camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }
	
    private void Update ()
    {

        this.transform.LookAt(this.transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
	}
}
