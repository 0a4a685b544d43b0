/*
 * Runs the shop: buying ball tiers, buying or equipping ball skins, buying ad removal, and
 * switching between shop pages and the surrounding menus. All balances and ownership live in
 * PlayerPrefs and are read fresh on each call. Each purchase checks price and ownership, deducts
 * Points, records the flag, then refreshes the points label and, for balls and premium, the button
 * states through ShopButtonController. It relies on ShopButtonController, LevelManager and
 * ButtonHandler on the same GameObject, fetched in Start, so its methods need Start to have run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;
public class Store : MonoBehaviour
{
    /// <summary>
    /// Panels switched by the page, store and back methods; each must be assigned in the Inspector
    /// for those calls to work.
    /// </summary>
    public GameObject pageOne, pageTwo, storeMenu, gameOverMenu, stageMenu, skinShop;
    ShopButtonController sbp;
    LevelManager lm;
    ButtonHandler btnH;
    /// <summary>
    /// Set by other code to choose where BackButton returns: true goes to the stage menu, false to
    /// the game-over menu.
    /// </summary>
    [HideInInspector]
    public bool stageM;
    /// <summary>
    /// Skin buttons; their Image tint is the only on-screen mark of which skin is equipped.
    /// </summary>
    public Button pig, panda, sheep, koala, turtle;
    /// <summary>
    /// All three lookups are on this GameObject; if a component is missing, the first method that
    /// uses its field fails.
    /// </summary>
    void Start()
    {
      sbp = gameObject.GetComponent<ShopButtonController>();
      lm = gameObject.GetComponent<LevelManager>();
      btnH = gameObject.GetComponent<ButtonHandler>();
    }

    public void UpdateScoreText()
    {
        // Writes into LevelManager's shop label rather than a field of this class; an unset Points
        // key shows as 0.
        lm.shopPointsTxt.text = "Points: " + PlayerPrefs.GetInt("Points").ToString();
    }

    /// <summary>
    /// Every ball purchase below follows the same pattern: it needs Points at least equal to the
    /// price and the tier's own flag unset. Example: with 50000 points, buying Wood costs 15000 and
    /// leaves 35000, sets HasWood to 1 and InitialDamage to 2, and makes Wood the active ball. With
    /// 14999 points, or with HasWood already 1, nothing changes.
    /// </summary>
    public void BuyWood()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        // GetInt with a default of 0 means a tier that was never bought counts as unowned.
        if (currentScore >= 15000 && PlayerPrefs.GetInt("HasWood", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 15000);
            PlayerPrefs.SetInt("HasWood", 1);
            // Each tier writes its own InitialDamage, rising by one per tier from 2 for Wood to 12
            // for FireDemon, and overwrites whatever the previous ball set.
            PlayerPrefs.SetInt("InitialDamage", 2);
            PlayerPrefs.SetString("Ball", "Wood");
            lm.SetBall("Wood");
            // Refreshing the buttons after the flag is saved is what locks this tier and all
            // cheaper ones.
            sbp.UpdateButtons();
            UpdateScoreText();
            // Buying a ball resets the equipped skin to Default; the skin buttons' tints are not
            // touched here.
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    /// <summary>
    /// Only HasCopper is checked here, not ownership of other tiers; the button states set by
    /// UpdateButtons are what limit which tiers can be clicked.
    /// </summary>
    public void BuyCopper()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 40000 && PlayerPrefs.GetInt("HasCopper", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 40000);
            PlayerPrefs.SetInt("HasCopper", 1);
            PlayerPrefs.SetInt("InitialDamage", 3);
            PlayerPrefs.SetString("Ball", "Copper");
            lm.SetBall("Copper");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    public void BuyStone()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 100000 && PlayerPrefs.GetInt("HasStone", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 100000);
            PlayerPrefs.SetInt("HasStone", 1);
            PlayerPrefs.SetInt("InitialDamage", 4);
            PlayerPrefs.SetString("Ball", "Stone");
            lm.SetBall("Stone");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    public void BuySilver()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 200000 && PlayerPrefs.GetInt("HasSilver", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 200000);
            PlayerPrefs.SetInt("HasSilver", 1);
            PlayerPrefs.SetInt("InitialDamage", 5);
            PlayerPrefs.SetString("Ball", "Silver");
            lm.SetBall("Silver");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }


    }

    public void BuyGold()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 300000 && PlayerPrefs.GetInt("HasGold", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 300000);
            PlayerPrefs.SetInt("HasGold", 1);
            PlayerPrefs.SetInt("InitialDamage", 6);
            PlayerPrefs.SetString("Ball", "Gold");
            lm.SetBall("Gold");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    public void BuyToxicWaste()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 400000 && PlayerPrefs.GetInt("HasToxicWaste", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 400000);
            PlayerPrefs.SetInt("HasToxicWaste", 1);
            PlayerPrefs.SetInt("InitialDamage", 7);
            PlayerPrefs.SetString("Ball", "ToxicWaste");
            lm.SetBall("ToxicWaste");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    public void BuyZombie()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 500000 && PlayerPrefs.GetInt("HasZombie", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 500000);
            PlayerPrefs.SetInt("HasZombie", 1);
            PlayerPrefs.SetInt("InitialDamage", 8);
            PlayerPrefs.SetString("Ball", "Zombie");
            lm.SetBall("Zombie");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }
    }

    public void BuyDiamond()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 600000 && PlayerPrefs.GetInt("HasDiamond", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 600000);
            PlayerPrefs.SetInt("HasDiamond", 1);
            PlayerPrefs.SetInt("InitialDamage", 9);
            PlayerPrefs.SetString("Ball", "Diamond");
            lm.SetBall("Diamond");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    public void BuyFire()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 750000 && PlayerPrefs.GetInt("HasFire", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 750000);
            PlayerPrefs.SetInt("HasFire", 1);
            PlayerPrefs.SetInt("InitialDamage", 10);
            PlayerPrefs.SetString("Ball", "Fire");
            lm.SetBall("Fire");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    public void BuyPlasma()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 1000000 && PlayerPrefs.GetInt("HasPlasma", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 1000000);
            PlayerPrefs.SetInt("HasPlasma", 1);
            PlayerPrefs.SetInt("InitialDamage", 11);
            PlayerPrefs.SetString("Ball", "Plasma");
            lm.SetBall("Plasma");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    public void BuyFireDemon()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 1250000 && PlayerPrefs.GetInt("HasFireDemon", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 1250000);
            PlayerPrefs.SetInt("HasFireDemon", 1);
            PlayerPrefs.SetInt("InitialDamage", 12);
            PlayerPrefs.SetString("Ball", "FireDemon");
            lm.SetBall("FireDemon");
            sbp.UpdateButtons();
            UpdateScoreText();
            PlayerPrefs.SetString("BallSkin", "Default");
        }

    }

    /// <summary>
    /// Ad removal bought with points costs 7500000 and requires IsPremium to be 0. The flag is
    /// saved before UpdateButtons so that both premium buttons lock, and AdManager on this
    /// GameObject is updated directly, so the running instance sees premium without re-reading the
    /// key.
    /// </summary>
    public void RemoveAdsPoints()
    {
        int currentScore;
        currentScore = PlayerPrefs.GetInt("Points");
        if (currentScore >= 7500000 && PlayerPrefs.GetInt("IsPremium", 0) == 0)
        {
            PlayerPrefs.SetInt("Points", currentScore - 7500000);
            PlayerPrefs.SetInt("IsPremium", 1);
            sbp.UpdateButtons();
            UpdateScoreText();
            AdManager ads = gameObject.GetComponent<AdManager>();
            ads.premium = true;
        }

    }

    /// <summary>
    /// The purchase is handed to IAPManager. UpdateButtons reads IsPremium right after BuyNoAds
    /// returns, so the premium buttons lock here only if the flag is already 1 by then. No points
    /// are spent on this path.
    /// </summary>
    public void RemoveAdsIAP()
    {
        IAPManager.Instance.BuyNoAds();
        sbp.UpdateButtons();
    }

    /// <summary>
    /// Hides both ball pages while showing the skins; PageOne and PageTwo hide the skin shop in
    /// turn, so exactly one of the three panels is active after any of these calls.
    /// </summary>
    public void OpenSkinShop()
    {
      pageOne.SetActive(false);
      pageTwo.SetActive(false);
      skinShop.SetActive(true);
    }

    /// <summary>
    /// Buttons are refreshed before the store is shown, so locked tiers never appear clickable.
    /// Both the game-over menu and ButtonHandler's new-stage menu are hidden, whichever one was
    /// showing.
    /// </summary>
    public void OpenStore()
    {
        sbp.UpdateButtons();
        storeMenu.SetActive(true);
        gameOverMenu.SetActive(false);
        btnH.newStageMenu.SetActive(false);
        UpdateScoreText();
    }

    public void PageOne()
    {
      pageOne.SetActive(true);
      pageTwo.SetActive(false);
      skinShop.SetActive(false);
    }

    public void PageTwo()
    {
      pageOne.SetActive(false);
      pageTwo.SetActive(true);
      skinShop.SetActive(false);
    }

    /// <summary>
    /// Skin toggle with three cases: unowned and affordable buys for 200000 and equips; owned and
    /// not equipped equips; otherwise, if Pig is equipped, it reverts to Default. A green tint
    /// marks the equipped skin.
    /// </summary>
    public void SetPig()
    {
      if (PlayerPrefs.GetInt("OwnsPig", 0) == 0 && PlayerPrefs.GetInt("Points") >= 200000)
      {
       PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 200000);
       PlayerPrefs.SetString("BallSkin", "Pig");
       PlayerPrefs.SetInt("OwnsPig", 1);
       pig.GetComponent<Image>().color = Color.green;
       UpdateScoreText();
      }

      else if (PlayerPrefs.GetInt("OwnsPig", 0) == 1 && PlayerPrefs.GetString("BallSkin") != "Pig")
      {
        PlayerPrefs.SetString("BallSkin", "Pig");
        pig.GetComponent<Image>().color = Color.green;
        UpdateScoreText();
      }

      else if (PlayerPrefs.GetString("BallSkin") == "Pig")
      {
        PlayerPrefs.SetString("BallSkin", "Default");
        pig.GetComponent<Image>().color = Color.white;
      }
    }

    /// <summary>
    /// Same three-way toggle as SetPig. Example: with 250000 points and no turtle owned, the first
    /// click takes the first branch, leaves 50000 points and equips Turtle. A second click finds it
    /// owned and equipped, so the third branch reverts to Default with a white tint. A third click
    /// re-equips it for free.
    /// </summary>
    public void SetTurtle()
    {
      // An unowned skin with fewer than 200000 points fails both earlier branches, and unless
      // BallSkin already reads Turtle, the click does nothing.
      if (PlayerPrefs.GetInt("OwnsTurtle", 0) == 0 && PlayerPrefs.GetInt("Points") >= 200000)
      {
       PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 200000);
       PlayerPrefs.SetString("BallSkin", "Turtle");
       PlayerPrefs.SetInt("OwnsTurtle", 1);
       // Only this button turns green; the button of a previously equipped skin stays green, since
       // no other tint is reset here.
       turtle.GetComponent<Image>().color = Color.green;
       UpdateScoreText();
      }

      else if (PlayerPrefs.GetInt("OwnsTurtle", 0) == 1 && PlayerPrefs.GetString("BallSkin") != "Turtle")
      {
        PlayerPrefs.SetString("BallSkin", "Turtle");
        turtle.GetComponent<Image>().color = Color.green;
        UpdateScoreText();
      }

      else if (PlayerPrefs.GetString("BallSkin") == "Turtle")
      {
        // Unequipping writes Default, the same value the ball purchases write.
        PlayerPrefs.SetString("BallSkin", "Default");
        turtle.GetComponent<Image>().color = Color.white;
      }
    }

    /// <summary>
    /// Same logic as SetPig, using the OwnsKoala flag, the Koala skin name and the koala button.
    /// </summary>
    public void SetKoala()
    {
      if (PlayerPrefs.GetInt("OwnsKoala", 0) == 0 && PlayerPrefs.GetInt("Points") >= 200000)
      {
       PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 200000);
       PlayerPrefs.SetString("BallSkin", "Koala");
       PlayerPrefs.SetInt("OwnsKoala", 1);
       koala.GetComponent<Image>().color = Color.green;
       UpdateScoreText();
      }

      else if (PlayerPrefs.GetInt("OwnsKoala", 0) == 1 && PlayerPrefs.GetString("BallSkin") != "Koala")
      {
        PlayerPrefs.SetString("BallSkin", "Koala");
        koala.GetComponent<Image>().color = Color.green;
        UpdateScoreText();
      }

      else if (PlayerPrefs.GetString("BallSkin") == "Koala")
      {
        PlayerPrefs.SetString("BallSkin", "Default");
        koala.GetComponent<Image>().color = Color.white;
      }
    }

    /// <summary>
    /// Same logic as SetPig, using the OwnsSheep flag, the Sheep skin name and the sheep button.
    /// </summary>
    public void SetSheep()
    {
      if (PlayerPrefs.GetInt("OwnsSheep", 0) == 0 && PlayerPrefs.GetInt("Points") >= 200000)
      {
       PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 200000);
       PlayerPrefs.SetString("BallSkin", "Sheep");
       PlayerPrefs.SetInt("OwnsSheep", 1);
       sheep.GetComponent<Image>().color = Color.green;
       UpdateScoreText();
      }

      else if (PlayerPrefs.GetInt("OwnsSheep", 0) == 1 && PlayerPrefs.GetString("BallSkin") != "Sheep")
      {
        PlayerPrefs.SetString("BallSkin", "Sheep");
        sheep.GetComponent<Image>().color = Color.green;
        UpdateScoreText();
      }

      else if (PlayerPrefs.GetString("BallSkin") == "Sheep")
      {
        PlayerPrefs.SetString("BallSkin", "Default");
        sheep.GetComponent<Image>().color = Color.white;
      }
    }

    /// <summary>
    /// Same logic as SetPig, using the OwnsPanda flag, the Panda skin name and the panda button.
    /// </summary>
    public void SetPanda()
    {

      if (PlayerPrefs.GetInt("OwnsPanda", 0) == 0 && PlayerPrefs.GetInt("Points") >= 200000)
      {
       PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") - 200000);
       PlayerPrefs.SetString("BallSkin", "Panda");
       PlayerPrefs.SetInt("OwnsPanda", 1);
       panda.GetComponent<Image>().color = Color.green;
       UpdateScoreText();
      }

      else if (PlayerPrefs.GetInt("OwnsPanda", 0) == 1 && PlayerPrefs.GetString("BallSkin") != "Panda")
      {
        PlayerPrefs.SetString("BallSkin", "Panda");
        panda.GetComponent<Image>().color = Color.green;
        UpdateScoreText();
      }

      else if (PlayerPrefs.GetString("BallSkin") == "Panda")
      {
        PlayerPrefs.SetString("BallSkin", "Default");
        panda.GetComponent<Image>().color = Color.white;
      }
    }


    /// <summary>
    /// Reads stageM, which this class never sets, to choose the menu to return to; the skin shop
    /// and page panels are left in whatever state they were in.
    /// </summary>
    public void BackButton()
    {
        if (stageM)
        {
            storeMenu.SetActive(false);
            stageMenu.SetActive(true);
        }
        else
        {
            storeMenu.SetActive(false);
            gameOverMenu.SetActive(true);
        }
    }


}
