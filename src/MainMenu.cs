/*
 * Runs the main menu: first-launch nickname entry checked against leaderboard names, a sound
 * toggle, link buttons, a credits panel and a daily reward with a 24-hour countdown. Awake reads
 * the saved nickname and shows the username panel when there is none. The check downloads the
 * leaderboard through HighScores, which fills names and sets done, while a coroutine waits on done
 * before it accepts the name. The reward state lives in PlayerPrefs: LastRewardOpened holds the
 * tick count of the last claim, and Day sets the reward size, returning to 1 after eight days
 * without a claim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{

    private string username;

    public GameObject usernameMenu;
    public GameObject mainMenu;
    public GameObject noInternetMessage;
    public GameObject creditsMenu;     
    public InputField field;
    public Text sndTxt;

    private AudioSource source;

    private HighScores hs;
    [HideInInspector]
    public bool done;

    public Text checkingTxt;

    private ulong LastReward;
    public List<string> names;
    private int rDay;
    public Button DailyRewardButton;
    public Text dailyRewardText;


    // Use this for initialization
    void Awake()
    {

        // "0" marks that no nickname has been saved; a player who enters 0 as a name is asked
        // again on the next launch.
        username = PlayerPrefs.GetString("Nickname", "0");
        hs = gameObject.GetComponent<HighScores>();

        print (username);


        if (username == "0")
        {
            AskForUsername();
            // The list is created alongside showing the username panel, so HighScores has a list
            // to add names to during the check.
            names = new List<string>();
        }
        // Kept as a string because PlayerPrefs has no 64-bit integer. The default "0" means never
        // claimed, so the first timer pass sees a huge elapsed time and offers the reward.
        LastReward = ulong.Parse(PlayerPrefs.GetString("LastRewardOpened", "0"));
       
    }

    void Start()
    {

        
        Screen.SetResolution(720, 1280, true);

        source = gameObject.GetComponent<AudioSource>();
        CheckSoundStatus();

        
        rDay = PlayerPrefs.GetInt("Day", 1);


    }
    void Update()
    {
        UpdateTimer();
        
    }
 
   


    /// <summary>
    /// Yields one frame at a time until HighScores sets done; if no reply arrives, the checking
    /// message stays on screen.
    /// </summary>
    IEnumerator CheckingUsernames()
    {
        checkingTxt.text ="Checking database...";
        while (!done)
        {
            
            yield return null;
        }
        // The two checks exclude each other and compare case-sensitively. A taken name only shows
        // the message and leaves the panel open for another try.
        if (names.Contains(field.text))
        {
            checkingTxt.text = "Sorry, that username already exists!";

        }

        if (!names.Contains(field.text))
        {
            Done();
        }
    }


    public void Check()
    {
        CheckUsername(field.text);
    }
    void CheckUsername(string username)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoInternet();
        }
        else
        {
            // Stage 0 matches no board directly. In this scene HighScores picks the first stage's
            // board by scene name, and true sends the reply into names.
            hs.DownloadHighscores(0, true);
            StartCoroutine(CheckingUsernames());
        }
            
    }
    void NoInternet()
    {
        noInternetMessage.SetActive(true);
        usernameMenu.SetActive(false);
    }
    public void TryAgain()
    {
        usernameMenu.SetActive(true);
        noInternetMessage.SetActive(false);
    }
    public void AskForUsername()
    {
        usernameMenu.SetActive(true);
        mainMenu.SetActive(false);
    }

    public void Done()
    {
        // An empty field is ignored and the panel stays open.
        if (field.text != String.Empty)
        {
            PlayerPrefs.SetString("Nickname", field.text);
            usernameMenu.SetActive(false);
            mainMenu.SetActive(true);
        }
    }
    public void Skip()
    {
        usernameMenu.SetActive(false);
        noInternetMessage.SetActive(false);
        mainMenu.SetActive(true);
    }

    void CheckSoundStatus()
    {
        // 1 means on and 0 means off; any other stored value leaves the text, size and volume as
        // they are.
        int status = PlayerPrefs.GetInt("Sound", 1);

        if (status == 0)
        {
            sndTxt.text = "No Sound";
            sndTxt.fontSize = 45;
            source.volume = 0;
        }
        else if (status == 1)
        {
            sndTxt.text = "Sound";
            sndTxt.fontSize = 55;
            source.volume = 1f;
        }
    }

    public void Sound() 
    {
        int status = PlayerPrefs.GetInt("Sound", 1);

        if (status == 1)
        {

            PlayerPrefs.SetInt("Sound", 0);
            sndTxt.text = "No Sound";
            source.volume = 0f;

        }
        else if (status == 0)
        {

            PlayerPrefs.SetInt("Sound", 1);
            sndTxt.text = "Sound";
            source.volume = 1f;
        }
    }
    public void OpenTwitterPage()
    {

        Application.OpenURL("http://twitter.com/samplestudio");

    }
    public void OpenWebsite()
    {

        Application.OpenURL("http://samplestudio.example");

    }
    public void OpenInstagramPage()
    {

        Application.OpenURL("http://instagram.com/sample.studio");

    }
    public void OpenYoutubePage()
    {

        Application.OpenURL("https://www.youtube.com/channel/SAMPLE_CHANNEL_ID");

    }

    public void OpenCreditsMenu()
    {
        mainMenu.SetActive(false);
        creditsMenu.SetActive(true);
    }

    public void CreditsBack()
    {
        mainMenu.SetActive(true);
        creditsMenu.SetActive(false);
    }


    public void DailyReward()
    {
        
        // Each claim adds that day's amount to Points and moves Day up by one: day 1 gives 5000,
        // day 2 gives 10000, up to day 6 at 45000. From day 7 on, Day stays put and each claim
        // gives 100000. Only the saved Day changes, never the local day, so exactly one branch
        // runs.
        int day = PlayerPrefs.GetInt("Day", 1);
       
        int cPoints = 0;



            if (day == 1)
        { 
            cPoints = PlayerPrefs.GetInt("Points") + 5000;
                PlayerPrefs.SetInt("Day", 2);

        }

            if (day == 2)
        {
            cPoints = PlayerPrefs.GetInt("Points") + 10000;

                PlayerPrefs.SetInt("Day", 3);
        }
        if (day == 3)
        {
            cPoints = PlayerPrefs.GetInt("Points") + 15000;

            PlayerPrefs.SetInt("Day", 4);
        }

        if (day == 4)
        {
            cPoints = PlayerPrefs.GetInt("Points") + 25000;

            PlayerPrefs.SetInt("Day", 5);
        }

        if (day == 5)
        {
            cPoints = PlayerPrefs.GetInt("Points") + 35000;

            PlayerPrefs.SetInt("Day", 6);
        }

        if (day == 6)
        {
            cPoints = PlayerPrefs.GetInt("Points") + 45000;

            PlayerPrefs.SetInt("Day", 7);
        }

        if (day >= 7)
        {
            cPoints = PlayerPrefs.GetInt("Points") + 100000;
    
        }


        PlayerPrefs.SetInt("Points", cPoints);

       
            // Saving the tick count restarts the 24-hour countdown that UpdateTimer shows.
            LastReward = ((ulong)System.DateTime.Now.Ticks);
            PlayerPrefs.SetString("LastRewardOpened", LastReward.ToString());
            DailyRewardButton.interactable = false;

      
    }
    void UpdateTimer()
    {
        // The subtraction is unsigned, so a clock set back before LastReward wraps to a huge value
        // and reads as the reward being available.
        ulong passed = (ulong)System.DateTime.Now.Ticks - LastReward;


        ulong millisecondsPassed = passed / TimeSpan.TicksPerMillisecond;
        // 8.64e7 ms is one day. Example: 90 minutes after a claim, 5,400,000 ms have passed,
        // leaving 81,000 s, which shows as 22h 30m 00s.
        float remainingTime = (8.64e+7f - millisecondsPassed)/1000.0f;

        string time = string.Empty;


        time += ((int)remainingTime / 3600).ToString("00") + "h ";
        remainingTime -= ((int)remainingTime / 3600) * 3600;
        time += ((int)remainingTime / 60).ToString("00") + "m ";
        time += ((int)remainingTime % 60).ToString("00") + "s";
        dailyRewardText.text = time;

        
        // Once a full day has passed, this runs every frame: it re-enables the button and checks
        // whether the Day streak should reset.
        if (millisecondsPassed >= 86400000)
        {
            DailyRewardButton.interactable = true;
            dailyRewardText.text = "Available!";
            DayCountTimer();


        }
    }


    void DayCountTimer()
    {
        ulong passed = (ulong)System.DateTime.Now.Ticks - LastReward;

        // Whole days since the last claim, rounded down. At 8 or more, Day returns to 1, so the
        // next claim pays the day-1 amount.
        ulong daysPassed = passed / TimeSpan.TicksPerDay;
        rDay = PlayerPrefs.GetInt("Day", 1);
         float remainingDays = 8f - daysPassed;


         if(remainingDays <= 0.0f)
         {
            PlayerPrefs.SetInt("Day", 1);
         }


    }
   
}
