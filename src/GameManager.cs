/*
 * Runs the round as a three-state machine: it starts in PreGame, Space moves it to Playing, and
 * TriggerWin or TriggerGameOver move it to GameOver, while R reloads the current scene in any
 * state. Components such as PlayerController and ScriptParenter read the state through GetState
 * and IsControlAllowed each frame, since GameManager does not notify anyone of changes. The score
 * is a plain public field that AddScore adds to and the UI reads directly. The tray and
 * delivery-item managers are looked up once in Start, so they must already exist in the scene by
 * then.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum State
    {
        PreGame,
        Playing,
        GameOver
    }

    //Public
    [HideInInspector] public int m_Score;

    //Private
    private State m_State;
    /// <summary>
    /// Found in Start and may be null, which TriggerGameOver checks before dropping the tray.
    /// </summary>
    private TrayController m_TrayController;
    private DeliveryItemManager m_DeliveryItemManager;
    private float m_StartTime;

    // Use this for initialization
    private void Start()
    {
        m_State = State.PreGame;
        m_TrayController = FindObjectOfType<TrayController>();
        m_DeliveryItemManager = FindObjectOfType<DeliveryItemManager>();
        m_StartTime = Time.time;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Application.LoadLevel(Application.loadedLevel);
        }

        if (m_State == State.PreGame && Input.GetKeyDown(KeyCode.Space))
        {
            m_State = State.Playing;
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
        }
        if (Input.GetKeyDown(KeyCode.U))
        {
        }
    }

    public State GetState()
    {
        return m_State;
    }

    public void AddScore(int a_Score)
    {
        m_Score += a_Score;
    }

    public void TriggerWin()
    {
        m_State = State.GameOver;
        // GameUI is searched for on each call rather than cached.
        FindObjectOfType<GameUI>().Win();
    }

    public void TriggerGameOver()
    {
        m_State = State.GameOver;
        FindObjectOfType<GameUI>().Lose();
        if (m_TrayController != null)
        {
            // Only the loss path drops the tray; a win leaves it where it is.
            m_TrayController.DropTray();
        }
    }

    public bool CanRunSimulation()
    {
        if (m_State == State.Playing)
        {
            return true;
        }

        return false;
    }

    public bool IsControlAllowed()
    {
        // The delivery manager is only asked once the state is Playing, because of short-circuit
        // evaluation; it is not null-checked, so it must exist by then.
        if (m_State == State.Playing && m_DeliveryItemManager.IsControlAllowed())
        {
            return true;
        }

        return false;
    }

    [SerializeField] private GUIStyle m_Style;

    private void OnGUI()
    {
        switch (m_State)
        {
            case State.PreGame:
                // The intro is drawn eight times in black, shifted 3 pixels along each axis and
                // each diagonal, then once in white on top, which gives the white text a black
                // outline.
                int lOffset = 3;
                m_Style.normal.textColor = Color.black;
                string lIntroString = "Deliver food\n\nTap WASD to tilt the tray\nYou move in the direction the tray is tilted\nMove mouse over table to see time left\nPress space to start";


                GUI.Label(new Rect(lOffset, 0, Screen.width, Screen.height), lIntroString, m_Style);
                GUI.Label(new Rect(0, lOffset, Screen.width, Screen.height), lIntroString, m_Style);
                GUI.Label(new Rect(-lOffset, 0, Screen.width, Screen.height), lIntroString, m_Style);
                GUI.Label(new Rect(0, -lOffset, Screen.width, Screen.height), lIntroString, m_Style);

                GUI.Label(new Rect(lOffset, lOffset, Screen.width, Screen.height), lIntroString, m_Style);
                GUI.Label(new Rect(-lOffset, lOffset, Screen.width, Screen.height), lIntroString, m_Style);
                GUI.Label(new Rect(-lOffset, -lOffset, Screen.width, Screen.height), lIntroString, m_Style);
                GUI.Label(new Rect(lOffset, -lOffset, Screen.width, Screen.height), lIntroString, m_Style);

                m_Style.normal.textColor = Color.white;
                GUI.Label(new Rect(0, 0, Screen.width, Screen.height), lIntroString, m_Style);
                break;
            case State.Playing:
                break;
            case State.GameOver:
                break;
            default:
                break;
        }
    }
}
