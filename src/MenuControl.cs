/*
 * Drives the main menu. It restores saved music and sound volumes into the sliders, writes slider
 * changes back to PlayerPrefs and the audio, and maps the quality slider to a quality level. On
 * StartGame it fades the audio out and loads the game scene once the fade animation reaches its
 * Faded state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour {

    public AudioSource music;
    public string Game;

    private bool start;
    private Animator Fade;

    //Texts
    public Text MusicVol;
    public Text SoundVol;
    public Text QualLevel;

    private InputManager m_InputManager;
    private GameObject m_StatusLine;
    private GameObject m_StatusLine2;
    private float minusM;
    private float minusS;

	// Use this for initialization
	void Start ()
    {
        // With no saved value, the slider starts at 100.
        if (PlayerPrefs.HasKey("MusicVol"))
        {
            GameObject.Find("MusicSlid").GetComponent<Slider>().value = PlayerPrefs.GetInt("MusicVol");
        }
        else
        {
            GameObject.Find("MusicSlid").GetComponent<Slider>().value = 100;
        }

        if (PlayerPrefs.HasKey("SoundVol"))
        {
            GameObject.Find("SoundSlid").GetComponent<Slider>().value = PlayerPrefs.GetInt("SoundVol");
        }
        else
        {
            GameObject.Find("SoundSlid").GetComponent<Slider>().value = 100;
        }

        Fade = GameObject.Find("Fade").GetComponent<Animator>();
        m_InputManager = GameObject.Find("PermanentManager").GetComponent<InputManager>();
        m_StatusLine = GameObject.Find("StatusLine");
        m_StatusLine2 = GameObject.Find("StatusLine2");
	}
	
	// Update is called once per frame
	void Update ()
    {

        if(start)
        {
            music.volume -= minusM;
            AudioListener.volume -= minusS;
        }

        // Loading waits for the Fade animator's base layer to be in a state named Faded; StartGame
        // itself only sets the flag.
        if (start)
        {
            if (Fade.GetCurrentAnimatorStateInfo(0).IsName("Faded"))
            {
                Application.LoadLevel(Game);
            }
        }
	}

    public void StartGame()
    {
        // Each frame removes 4% of the starting volume, so both reach zero after 25 frames; for
        // example, music at 0.8 drops by 0.032 a frame.
        minusM = music.volume * 0.04f;
        minusS = AudioListener.volume * 0.04f;
        start = true;
    }

    public void ClickExit()
    {
        Application.Quit();
    }

    public void Music()
    {
        PlayerPrefs.SetInt("MusicVol", (int)GameObject.Find("MusicSlid").GetComponent<Slider>().value);
        // The slider value is stored as a whole number and divided by 100, so 75 gives a music
        // volume of 0.75.
        music.volume = PlayerPrefs.GetInt("MusicVol") / 100f;

        MusicVol.text = PlayerPrefs.GetInt("MusicVol").ToString() + "%";
    }

    public void Sound()
    {
        PlayerPrefs.SetInt("SoundVol", (int)GameObject.Find("SoundSlid").GetComponent<Slider>().value);
        // Here the divisor is 300, so a stored 75 gives a listener volume of 0.25 while the label
        // still reads 75%.
        AudioListener.volume = PlayerPrefs.GetInt("SoundVol") / 300f;

        SoundVol.text = PlayerPrefs.GetInt("SoundVol").ToString() + "%";
    }

    public void Quality()
    {
        QualitySettings.SetQualityLevel((int)GameObject.Find("QualitySlid").GetComponent<Slider>().value);

        // Only levels 0 to 5 have names; any other index leaves the label as it was.
        switch(QualitySettings.GetQualityLevel())
        {
            case 0:         QualLevel.text = "Fastest";
                break;
            case 1:         QualLevel.text = "Fast";
                break;
            case 2:         QualLevel.text = "Simple";
                break;
            case 3:         QualLevel.text = "Good";
                break;
            case 4:         QualLevel.text = "Beautiful";
                break;
            case 5:         QualLevel.text = "Fantastic";
                break;
        }
    }

}
