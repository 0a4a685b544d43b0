/*
 * Covers the store: buying balls and skins for points, removing ads with points or through an
 * in-app purchase, and the ads shown at stage clear and at game over. Each test reaches a menu
 * with a store button by losing a turn or clearing the stage, then clicks through the store and
 * checks PlayerPrefs, button state and the logged output.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Fetches the named object's Button, used to check interactable.
    /// </summary>
    static Button Button(string name) => Obj(name).GetComponent<Button>();

    [Fact]
    public void J18_ABoughtBallCostsItsPointsRaisesTheDamageAndGreysOutItsTier()
    {
        PlayerPrefs.SetInt("Points", 60000);
        Open("Desert");
        LoseTurn();
        // Read after the game over so that points from the lost turn do not skew the expected
        // total.
        int points = PlayerPrefs.GetInt("Points");
        Do("click OpenStore", "click BuyWood", "click BuyWood", "click BuyCopper", "click BuyStone");
        // The 55000 deducted covers one wood and one copper; the repeated BuyWood and the BuyStone
        // leave no trace, with HasStone staying 0.
        Assert.Equal(points - 15000 - 40000, PlayerPrefs.GetInt("Points"));
        Assert.Equal(1, PlayerPrefs.GetInt("HasCopper"));
        Assert.Equal(0, PlayerPrefs.GetInt("HasStone"));
        Assert.Equal("Copper", PlayerPrefs.GetString("Ball"));
        Assert.Equal(3, Obj("_OVERLORD").GetComponent<Bonuses>().damageMultiplier);
        // The bought tier and the tier below it are greyed out, while stone stays available.
        Assert.False(Button("BuyWood").interactable || Button("BuyCopper").interactable);
        Assert.True(Button("BuyStone").interactable);

        Do("click BackButton", "click Replay");
        ObstacleScript block = KeepOne(0, 0, 10);
        Shoot();
        RunUntil(() => block.hitPoints < 10);
        // A copper ball takes 3 hit points from a 10 hp block, matching damageMultiplier 3.
        Assert.Equal(7, block.hitPoints);
        Assert.Equal("copper", GameObject.FindGameObjectsWithTag("Ball")[0].GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void J19_ASkinIsBoughtOnceThenEquippedAndTheNextBallsWearIt()
    {
        PlayerPrefs.SetInt("Points", 200000);
        Open("Desert");
        LoseTurn();
        int points = PlayerPrefs.GetInt("Points");
        Do("click OpenStore", "click OpenSkinShop", "click SetPig", "click SetPig");
        // After two clicks the skin is still Default and the tile white; the 200000 charge and the
        // switch to Pig show up only after the third click.
        Assert.Equal("Default", PlayerPrefs.GetString("BallSkin"));
        Assert.Equal(Color.white, Obj("SetPig").GetComponent<Image>().color);
        Do("click SetPig");
        Assert.Equal(points - 200000, PlayerPrefs.GetInt("Points"));
        Assert.Equal("Pig", PlayerPrefs.GetString("BallSkin"));
        Assert.Equal(Color.green, Obj("SetPig").GetComponent<Image>().color);
        Do("click SetPanda");
        // SetPanda with no points left keeps Pig equipped.
        Assert.Equal("Pig", PlayerPrefs.GetString("BallSkin"));

        Do("click BackButton", "click Replay");
        Shoot();
        Do("wait 0.02");
        Assert.Equal("pig", GameObject.FindGameObjectsWithTag("Ball")[0].GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void J20_NoAdsForPointsLastsIntoLaterScenes()
    {
        PlayerPrefs.SetInt("Points", 7500000);
        Open("Desert");
        LoseTurn();
        Do("click OpenStore", "click PageTwo", "click RemoveAdsPoints");
        Assert.Equal(1, PlayerPrefs.GetInt("IsPremium"));
        Assert.False(Button("RemoveAdsPoints").interactable || Button("RemoveAdsIAP").interactable);
        Do("click BackButton", "click Replay");
        LoseTurn();
        Assert.True(Shown("goMenu"));
        // Only one ad is counted after a second game over, so none was shown once IsPremium was
        // set.
        Assert.Equal(1, Count("advertisement shown"));
    }

    [Fact]
    public void J21_NoAdsPurchaseUnpaidChangesNothingPaidMakesPremium()
    {
        Open("Desert");
        LoseTurn();
        Do("click OpenStore", "click PageTwo", "click RemoveAdsIAP");
        Assert.Equal(0, PlayerPrefs.GetInt("IsPremium"));
        // The first attempt is declined, is logged once and leaves IsPremium at 0.
        Assert.Equal(1, Count("OnPurchaseFailed: FAIL. Product: 'removeads', PurchaseFailureReason: PaymentDeclined"));
        // Setting pays to true lets the next attempt succeed.
        StandInStore.pays = true;
        Do("click RemoveAdsIAP");
        Assert.Equal(1, PlayerPrefs.GetInt("IsPremium"));
        Assert.False(Button("RemoveAdsIAP").interactable);
        Do("click BackButton", "click Replay");
        LoseTurn();
        Assert.Equal(1, Count("advertisement shown"));
    }

    [Fact]
    public void J24_AnAdAtAStageClearAndAtAGameOver()
    {
        Open("Desert");
        ClearStage();
        // One ad at the stage clear, and a second at the next game over.
        Assert.Equal(1, Count("advertisement shown"));
        Do("click Awesome", "click NewStage");
        LoseTurn();
        Assert.Equal(2, Count("advertisement shown"));
    }
}
