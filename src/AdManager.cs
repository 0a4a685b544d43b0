/*
 * Shows a Unity ad on request when one is ready, unless the premium flag read from PlayerPrefs at
 * start is 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class AdManager : MonoBehaviour {



    [HideInInspector]   public bool                     premium;

    void Start() {
        premium = PlayerPrefs.GetInt("IsPremium") == 1;
    }

    /*           ADS             */
    public void PlaySimpleAd() {
        if (Advertisement.IsReady() && !premium) {
            Advertisement.Show();
        }
    }
}
