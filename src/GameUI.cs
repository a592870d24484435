/*
 * Shows the GameManager's score as text every frame. On a win or a loss it writes the final score
 * into the end screen, enables that screen's canvas and starts the matching animation, while Retry
 * and Quit load scenes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    //Public
    public Text ScoreTxt;

    //Private
    private GameObject Score;

	// Use this for initialization
	void Start ()
    {
        // Looks the object up by name, so the scene's GameManager object must be named exactly
        // that.
        Score = GameObject.Find("GameManager");
	}
	
	// Update is called once per frame
	void Update ()
    {
        ScoreTxt.text = Score.GetComponent<GameManager>().m_Score.ToString();
	}

    public void Retry()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void Quit()
    {
        Application.LoadLevel("MainMenu");
    }

    public void EndScore()
    {
        GameObject.Find("ScoreScreenText").GetComponent<Text>().text = "<b>Salary:</b> €" + Score.GetComponent<GameManager>().m_Score.ToString();
    }

    public void Win()
    {
        GameObject.Find("ScoreScreenText").GetComponent<Text>().text = "<b>Salary:</b> €" + Score.GetComponent<GameManager>().m_Score.ToString();
        // Win and Lose both enable the shared canvas and differ only in which frame's animator
        // they start.
        GameObject.Find("Winlose").GetComponent<Canvas>().enabled = true;
        GameObject.Find("WinFrame").GetComponent<Animator>().enabled = true;
    }

    public void Lose()
    {
        GameObject.Find("ScoreScreenText").GetComponent<Text>().text = "<b>Salary:</b> €" + Score.GetComponent<GameManager>().m_Score.ToString();
        GameObject.Find("Winlose").GetComponent<Canvas>().enabled = true;
        GameObject.Find("LoseFrame").GetComponent<Animator>().enabled = true;
    }
}
