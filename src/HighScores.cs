/*
 * Uploads and downloads per-stage leaderboards from a web leaderboard service. Adding a score uses
 * a private code and reading the list uses a public code, and each stage (1 to 9, and 99) has its
 * own pair. Both requests run as coroutines. FormatHighscores parses each downloaded reply and
 * either fills the MainMenu names list and sets its done flag, which the menu waits on to check a
 * username, or writes rows into the places texts and the player's own row into yourPos. Start must
 * run first, since it sets the stage and scene name the other methods read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class HighScores : MonoBehaviour
{

    const string webURL = "http://dreamlo.com/lb/";
    const string privateCode1 = "YOUR_PRIVATE_CODE_1";
    const string publicCode1 = "YOUR_PUBLIC_CODE_1";
    const string privateCode2 = "YOUR_PRIVATE_CODE_2";
    const string publicCode2 = "YOUR_PUBLIC_CODE_2";
    const string privateCode3 = "YOUR_PRIVATE_CODE_3";
    const string publicCode3 = "YOUR_PUBLIC_CODE_3";
    const string privateCode4 = "YOUR_PRIVATE_CODE_4";
    const string publicCode4 = "YOUR_PUBLIC_CODE_4";
    const string privateCode5 = "YOUR_PRIVATE_CODE_5";
    const string publicCode5 = "YOUR_PUBLIC_CODE_5";
    const string privateCode6 = "YOUR_PRIVATE_CODE_6";
    const string publicCode6 = "YOUR_PUBLIC_CODE_6";
    const string privateCode7 = "YOUR_PRIVATE_CODE_7";
    const string publicCode7 = "YOUR_PUBLIC_CODE_7";
    const string privateCode8 = "YOUR_PRIVATE_CODE_8";
    const string publicCode8 = "YOUR_PUBLIC_CODE_8";
    const string privateCode9 = "YOUR_PRIVATE_CODE_9";
    const string publicCode9 = "YOUR_PUBLIC_CODE_9";
    const string privateCode99 = "YOUR_PRIVATE_CODE_99";
    const string publicCode99 = "YOUR_PUBLIC_CODE_99";

    private string prvt;
    private string pub;
    public Highscore[] highscoresList;
    private MainMenu mm;

    public GameObject goMenu;
    public GameObject leaderboards;
    public Text[] places;
    public Text yourPos;

    private int stage;
    private string sc;

    void Start()
    {
        // Defaults to 0 here. In the main menu, the scene name rather than the stage chooses which
        // board to download.
        stage = PlayerPrefs.GetInt("Stage", 0);
        sc = SceneManager.GetActiveScene().name;

        if (sc == "MainMenu")
        {
            // mm is only assigned in the MainMenu scene, and the main=true parsing path
            // dereferences it, so that path is for this scene alone.
            mm = gameObject.GetComponent<MainMenu>();

        }

    }



    public void OpenLeaderBoards()
    {
        print("Got called from stage " + stage);
            
        DownloadHighscores(stage, false);
        leaderboards.SetActive(true);
        goMenu.SetActive(false);
    }
    public void LBack()
    {
        leaderboards.SetActive(false);
        goMenu.SetActive(true);
    }
    public void AddNewScore(string username, int score, int stage)
    {
        StartCoroutine(UploadNewHighScore(username, score, stage));

    }


    /// <summary>
    /// A stage outside the listed values leaves prvt as it was from the previous upload, or null on
    /// the first one, and the request is still sent.
    /// </summary>
    IEnumerator UploadNewHighScore(string username, int score, int stage)
    {
        if (stage == 1)
            prvt = privateCode1;
        if (stage == 2)
            prvt = privateCode2;
        if (stage == 3)
            prvt = privateCode3;
        if (stage == 4)
            prvt = privateCode4;
        if (stage == 5)
            prvt = privateCode5;
        if (stage == 6)
            prvt = privateCode6;
        if (stage == 7)
            prvt = privateCode7;
        if (stage == 8)
            prvt = privateCode8;
        if (stage == 9)
            prvt = privateCode9;
        if (stage == 99)
            prvt = privateCode99;

        // Sends a single GET to base URL, code, /add/, escaped name and score. Only the name needs
        // escaping, because the score is an integer.
        WWW www = new WWW(webURL + prvt + "/add/" + WWW.EscapeURL(username) + "/" + score);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            print("Upload Successsful");
        }
        else
        {
            print("Error uploading: " + www.error);
        }
    }

    public void DownloadHighscores(int stg, bool main)
    {
        StartCoroutine(DownloadHighscoresFromDatabase(stg, main));

    }


    /// <summary>
    /// In the main menu the first condition picks the first stage's public code whatever stage is
    /// passed. MainMenu passes 0, which matches no other branch.
    /// </summary>
    IEnumerator DownloadHighscoresFromDatabase(int stage, bool main)
    {
        if (stage == 1 || sc == "MainMenu")
            pub = publicCode1;
        if (stage == 2)
            pub = publicCode2;
        if (stage == 3)
            pub = publicCode3;
        if (stage == 4)
            pub = publicCode4;
        if (stage == 5)
            pub = publicCode5;
        if (stage == 6)
            pub = publicCode6;
        if (stage == 7)
            pub = publicCode7;
        if (stage == 8)
            pub = publicCode8;
        if (stage == 9)
            pub = publicCode9;
        if (stage == 99)
            pub = publicCode99;

        WWW www = new WWW(webURL + pub + "/pipe/");
        yield return www;
        // Any error only logs, so neither the names list nor the done flag changes on a failed
        // download.
        if (string.IsNullOrEmpty(www.error) && main)
        {
            FormatHighscores(www.text, true);
        }
        else if (string.IsNullOrEmpty(www.error) && !main)
        {
            FormatHighscores(www.text, false);
        }
           
        else
        {
            print("Error downloading: " + www.error);
        }
    }

    void FormatHighscores(string textStream, bool main)
    {
        // FormatHighscores expects one entry per line, with the name first and the score second,
        // separated by '|'. Empty lines are dropped, so a trailing newline adds no entry and an
        // empty reply gives an empty list.
        string[] entries = textStream.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        highscoresList = new Highscore[entries.Length];
        string us = PlayerPrefs.GetString("Nickname");

        if (main)
        {
            for (int i = 0; i < entries.Length; i++)
            {
                string[] entryInfo = entries[i].Split(new char[] { '|' });
                string username = entryInfo[0];
                // int.Parse throws on a non-numeric second field, which stops parsing and leaves
                // later rows unread.
                int scr = int.Parse(entryInfo[1]);

                highscoresList[i] = new Highscore(username, scr);
                mm.names.Add(username);



            }
            // Set only after every name has been added; MainMenu's CheckingUsernames polls this
            // flag before comparing.
            mm.done = true;
        }


        else
        {
            for (int i = 0; i < entries.Length; i++)
            {
                string[] entryInfo = entries[i].Split(new char[] { '|' });
                string username = entryInfo[0];
                int scr = int.Parse(entryInfo[1]);

                highscoresList[i] = new Highscore(username, scr);
                // The k loop only repeats the same write. Row i is shown when i falls inside
                // places and the score is above zero; otherwise, setting k to places.Length ends
                // the loop. Example: with 10 places, the twelfth entry writes nothing.
                for (int k = 0; k < places.Length; k++)
                {
                    if (places.Length > i && scr > 0)
                    {
                        places[i].text = (i + 1) + ". " + username + " - " + scr;
                    }
                    else
                    {
                        k = places.Length;
                    }
                }
                // Matches the saved nickname exactly; if the name appears more than once, the last
                // match wins.
                if (username == us && i < 1000)
                {
                    yourPos.text = "You:  " + (i + 1) + ". " + username + " - " + scr;
                }

            }
        }
    }
}

/// <summary>
/// Name and score pair, one for each parsed leaderboard line.
/// </summary>
public struct Highscore
{
    public int score;
    public string username;
    public Highscore(string _username, int _score)
    {
        username = _username;
        score = _score;
    }
}
