/*
 * Disables shop purchase buttons based on saved ownership flags, treating the eleven ball tiers as
 * a ladder: owning any tier locks its own button and every cheaper tier's button. A separate
 * premium flag locks both ad-removal buttons. This method only ever sets buttons to
 * non-interactable, so a button it has disabled stays disabled until other code re-enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButtonController : MonoBehaviour
{
    /// <summary>
    /// Ball tier buttons, listed cheapest first; the order matters because each tier's block in
    /// UpdateButtons also disables every button listed before it.
    /// </summary>
    public Button woodButton;
    public Button copperButton;
    public Button stoneButton;
    public Button silverButton;
    public Button goldButton;
    public Button toxicWasteButton;
    public Button zombieButton;
    public Button diamondButton;
    public Button fireButton;
    public Button plasmaButton;
    public Button fireDemonButton;

    /// <summary>
    /// Both premium buttons are locked together when IsPremium is 1, whether premium came from
    /// points or from the in-app purchase.
    /// </summary>
    public Button premiumButtonPoints;
    public Button premiumButtonIAP;

    /// <summary>
    /// Checks run from cheapest to dearest, and each block repeats all lower buttons, so the result
    /// does not depend on which lower flags are set. For example, with only HasGold equal to 1, the
    /// gold block alone disables wood through gold, while toxic waste and above stay as they were.
    /// A missing key reads as 0 and so counts as not owned.
    /// </summary>
    public void UpdateButtons()
    {
      // A flag counts as owned only when it equals exactly 1.
      if (PlayerPrefs.GetInt("HasWood") == 1)
      {
        woodButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasCopper") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasStone") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasSilver") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasGold") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
        goldButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasToxicWaste") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
        goldButton.interactable = false;
        toxicWasteButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasZombie") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
        goldButton.interactable = false;
        toxicWasteButton.interactable = false;
        zombieButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasDiamond") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
        goldButton.interactable = false;
        toxicWasteButton.interactable = false;
        zombieButton.interactable = false;
        diamondButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasFire") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
        goldButton.interactable = false;
        toxicWasteButton.interactable = false;
        zombieButton.interactable = false;
        diamondButton.interactable = false;
        fireButton.interactable = false;
      }

      if (PlayerPrefs.GetInt("HasPlasma") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
        goldButton.interactable = false;
        toxicWasteButton.interactable = false;
        zombieButton.interactable = false;
        diamondButton.interactable = false;
        fireButton.interactable = false;
        plasmaButton.interactable = false;
      }

      // FireDemon is the top tier; when it is owned, every ball button is disabled.
      if (PlayerPrefs.GetInt("HasFireDemon") == 1)
      {
        woodButton.interactable = false;
        copperButton.interactable = false;
        stoneButton.interactable = false;
        silverButton.interactable = false;
        goldButton.interactable = false;
        toxicWasteButton.interactable = false;
        zombieButton.interactable = false;
        diamondButton.interactable = false;
        fireButton.interactable = false;
        plasmaButton.interactable = false;
        fireDemonButton.interactable = false;
      }

      // Premium is checked independently of the ball tiers, so it applies even when no ball has
      // been bought.
      if (PlayerPrefs.GetInt("IsPremium") == 1)
      {
        premiumButtonPoints.interactable = false;
        premiumButtonIAP.interactable = false;
      }


    }
}
