/*
 * Copies the target's position and rotation every frame, as if parented, and stops once the game
 * is over, leaving the object where it was.
 */
using UnityEngine;

public class ScriptParenter : MonoBehaviour
{
    //Private
    [SerializeField] private Transform m_Target;
    private GameManager m_GameManager;

	private void Start ()
    {
        m_GameManager = FindObjectOfType<GameManager>();
	}
	
	private void Update ()
    {
        if (m_Target != null && m_GameManager.GetState() != GameManager.State.GameOver)
        {
            this.transform.rotation = m_Target.rotation;
            this.transform.position = m_Target.position;
        }
	}
}
