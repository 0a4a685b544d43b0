/*
 * Menu button callbacks that turn the saved stage number into a scene to load, share scores
 * through a prefilled tweet, open the store page and quit the app. Start reads the stage from
 * PlayerPrefs once and gets the LevelManager on the same object. Play, Replay and both share
 * methods rely on those two values, so the stored stage has to be set before this component
 * starts. Stage 99 is not a named scene: it asks the LevelManager for a random scene, and Sweet is
 * the method that stores 99.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ButtonHandler : MonoBehaviour
{
    public GameObject goMenu;
    public GameObject newStageMenu;
    public GameObject stagePopUp;
    private LevelManager lm;
    private int stage;

    string twitterURL = "http://www.twitter.com/intent/tweet";

    void Start()
    {
        lm = gameObject.GetComponent<LevelManager>();
        // Defaults to 1 when no stage has been saved, so a fresh install plays the first scene.
        // The value is read only here, so a later change to the key in the same scene is not seen
        // by Play or Replay.
        stage = PlayerPrefs.GetInt("Stage", 1);

       
    }

    /// <summary>
    /// A stage outside 1 to 9 and 99 matches no branch, and the call then does nothing.
    /// </summary>
    public void Play()
    {
        if (stage == 1)
            SceneManager.LoadScene("Desert");
        if (stage == 2)
            SceneManager.LoadScene("Forest");
        if (stage == 3)
        {
         
            SceneManager.LoadScene("UnderTheSea");

        }
        if (stage == 4)
        {

            SceneManager.LoadScene("Mountains");
        }
        if (stage == 5)
        {

            SceneManager.LoadScene("Egypt");
        }
        if (stage == 6)
        {

            SceneManager.LoadScene("StarryAsia");
        }
        if (stage == 7)
        {

            SceneManager.LoadScene("DawningCity");
        }
        if (stage == 8)
        {

            SceneManager.LoadScene("Netherland");
        }
        if (stage == 9)
        {

            SceneManager.LoadScene("Graveyard");
        }
        if (stage == 99)
        {

            lm.LoadRandomScene();
        }


    }
    public void RateApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplestudio.BounceBalls");

    }

    public void Exit()
    {
        Application.Quit();
    }

    public void ShareTwitter()
    {
        string tweetText = "@samplestudio Just scored " + lm.score + " points on #BounceBalls !";

        // Both the message and the language are URL-escaped so spaces, '#' and '@' reach the page
        // as query text; an unescaped '#' would end the query string.
        Application.OpenURL(twitterURL + "?text=" + WWW.EscapeURL(tweetText) + "&lang=" + WWW.EscapeURL("en"));
    }
    public void ShareTwitterStage()
    {
        string tweetText = "@samplestudio Just cleared stage  " + stage + " with " + lm.score + " points! #BounceBalls";

        Application.OpenURL(twitterURL + "?text=" + WWW.EscapeURL(tweetText) + "&lang=" + WWW.EscapeURL("en"));
    }

    public void Home()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Unlike Play, this also hides the game-over menu and flags a LevelManager for replay.
    /// LoadScene only swaps scenes after the current frame, so these lines still run in the old
    /// scene.
    /// </summary>
    public void Replay()
    {
        if (stage == 1)
            SceneManager.LoadScene("Desert");

        if (stage == 2)
            SceneManager.LoadScene("Forest");

        if (stage == 3)
            SceneManager.LoadScene("UnderTheSea");
        if (stage == 4)
            SceneManager.LoadScene("Mountains");
        if (stage == 5)
            SceneManager.LoadScene("Egypt");
        if (stage == 6)
            SceneManager.LoadScene("StarryAsia");
        if (stage == 7)
            SceneManager.LoadScene("DawningCity");
        if (stage == 8)
            SceneManager.LoadScene("Netherland");
        if (stage == 9)
            SceneManager.LoadScene("Graveyard");

        if (stage == 99)
            lm.LoadRandomScene();

        goMenu.SetActive(false);
        // Replaces the reference set in Start with the LevelManager on the object named _OVERLORD,
        // and that instance gets the replay flag.
        lm = GameObject.Find("_OVERLORD").GetComponent<LevelManager>();
        lm.replay = true;

    }
    public void Awesome()
    {
        newStageMenu.SetActive(true);
        stagePopUp.SetActive(false);

    }

    /// <summary>
    /// Advances from the active scene to the next one in a fixed order. The active scene does not
    /// change until the frame ends, so every check sees the same name and only one branch fires.
    /// From Graveyard, or any name not listed, nothing loads.
    /// </summary>
    public void NewStage()
    {
        if (SceneManager.GetActiveScene().name == "Desert")
            SceneManager.LoadScene("Forest");

        if (SceneManager.GetActiveScene().name == "Forest")
            SceneManager.LoadScene("UnderTheSea");
        if (SceneManager.GetActiveScene().name == "UnderTheSea")
            SceneManager.LoadScene("Mountains");
        if (SceneManager.GetActiveScene().name == "Mountains")
            SceneManager.LoadScene("Egypt");
        if (SceneManager.GetActiveScene().name == "Egypt")
            SceneManager.LoadScene("StarryAsia");
        if (SceneManager.GetActiveScene().name == "StarryAsia")
            SceneManager.LoadScene("DawningCity");
        if (SceneManager.GetActiveScene().name == "DawningCity")
            SceneManager.LoadScene("Netherland");
        if (SceneManager.GetActiveScene().name == "Netherland")
            SceneManager.LoadScene("Graveyard");
        if(SceneManager.GetActiveScene().name == "HELL")
            SceneManager.LoadScene(PlayerPrefs.GetInt("Stage"));

    }
    public void Sweet()
    {
        // Stores 99 so that Play and Replay pick a random scene once a new ButtonHandler has
        // started and read it.
        PlayerPrefs.SetInt("Stage", 99);
        lm.LoadRandomScene();
    }

 


}
