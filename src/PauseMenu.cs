/*
 * Toggles a pause overlay by switching Time.timeScale between 0 and 1, and can swap that overlay
 * for the shop panel while the game stays paused, refreshing both point labels first.
 */
using UnityEngine;
using UnityEngine.UI;
public class PauseMenu : MonoBehaviour
{
    public GameObject pauseMenu, shopMenu;

    Store str;
    public Text points;

    void Start()
    {
        str = GameObject.Find("_OVERLORD").GetComponent<Store>();
    }

    public void PauseClick()
    {

        // Any timeScale other than exactly 1, not only 0, takes the close path and resets it to 1.
        if (Time.timeScale == 1)
        {
            OpenPauseMenu();
        }

        else
        {
            ClosePauseMenu();
        }


    }

    public void OpenStoreFromPause()
    {
        UpdatePauseShopText();
        str.UpdateScoreText();
        shopMenu.SetActive(true);
        pauseMenu.SetActive(false);
    }

    void UpdatePauseShopText()
    {
        points.text = "Points: " + PlayerPrefs.GetInt("Points").ToString();
    }

    public void Back()
    {
        shopMenu.SetActive(false);
        pauseMenu.SetActive(true);
    }

    void OpenPauseMenu()
    {
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
    }

    void ClosePauseMenu()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }

}
