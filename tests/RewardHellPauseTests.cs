/*
 * Exercises the daily reward, timed pickups, the hell detour and the pause menu by driving scenes
 * with clicks and waits and then checking PlayerPrefs, UI text and object state. PlayerPrefs
 * carries state from one scene load to the next within a test, so the steps only hold in the order
 * written. ClaimedAgo rewrites the saved claim time so that countdowns and streak gaps can be
 * checked without real waiting. TakeTheHellOffer is the shared way into HELL for two tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RewardHellPauseTests : GameTest
{
    /// <summary>
    /// Stores the last claim as local DateTime ticks moved back by ago, so a 25 h value makes the
    /// claim look a day and an hour old.
    /// </summary>
    static void ClaimedAgo(TimeSpan ago) => PlayerPrefs.SetString("LastRewardOpened", (DateTime.Now - ago).Ticks.ToString());
    /// <summary>
    /// True if any object carries a tag from Bonus1 to Bonus6, since Range(1, 6) yields 1 through
    /// 6.
    /// </summary>
    static bool Pickups => Enumerable.Range(1, 6).Any(i => GameObject.FindGameObjectsWithTag("Bonus" + i).Length > 0);

    [Fact]
    public void J4_TheDailyRewardFollowsTheStreakAndItsCountdown()
    {
        Open("MainMenu");
        Assert.Equal("Available!", Txt("dailyRewardText"));
        Do("click DailyReward");
        Do("click DailyReward");
        // Two clicks give 5000 in total, so the second click on a claimed reward pays nothing.
        Assert.Equal(5000, PlayerPrefs.GetInt("Points"));
        Open("MainMenu");
        Assert.False(Obj("DailyReward").GetComponent<Button>().interactable);
        // The countdown reads the full 24 h or a few seconds less, depending on whether a second
        // ticked since the claim.
        Assert.Matches("^(24h 00m 00s|23h 59m 5.s)$", Txt("dailyRewardText"));
        // 23 h 30 min 10 s since the claim leaves 29 min 50 s, so the display must begin with 00h
        // 29m.
        ClaimedAgo(TimeSpan.FromSeconds(23 * 3600 + 30 * 60 + 10));
        Open("MainMenu");
        Assert.StartsWith("00h 29m ", Txt("dailyRewardText"));

        // After 25 h the reward can be claimed again, and the total climbs from 5000 to 15000, so
        // the next streak day pays 10000.
        ClaimedAgo(TimeSpan.FromHours(25));
        Open("MainMenu");
        Do("click DailyReward");
        Assert.Equal(15000, PlayerPrefs.GetInt("Points"));
        // A nine-day gap adds only 5000 (15000 to 20000), the same as a first claim.
        ClaimedAgo(TimeSpan.FromDays(9));
        Open("MainMenu");
        Do("click DailyReward");
        Assert.Equal(20000, PlayerPrefs.GetInt("Points"));
    }

    [Fact]
    public void J11_ACaughtPickupActsAnUncaughtOneVanishes()
    {
        Open("Desert");
        KeepOne(-3, 5.2f, 500);
        // Spawned at the bonus spawn point so that the shot passes through it.
        GameObject caught = UnityEngine.Object.Instantiate(Lm.b1, Lm.bonusSpawn.transform.position, Quaternion.identity);
        Shoot();
        RunUntil(() => !Player.Objects.Contains(caught), 2);
        Assert.DoesNotContain(caught, Player.Objects);
        // The damage text shows 2 after b1 is caught, and damageMultiplier is still 2 after the
        // missed b6, so an uncaught pickup adds nothing.
        Assert.Equal("Damage: 2", Txt("damageM"));
        Assert.True(Shown("dmgAddedEffect"));

        GameObject missed = UnityEngine.Object.Instantiate(Lm.b6, new Vector3(3, 1, 0), Quaternion.identity);
        Do("wait 5.1");
        Assert.DoesNotContain(missed, Player.Objects);
        Assert.Equal(2, Obj("_OVERLORD").GetComponent<Bonuses>().damageMultiplier);
    }

    [Fact]
    public void J11_EachPickupActsForItsTime()
    {
        Open("Desert");
        var bns = Obj("_OVERLORD").GetComponent<Bonuses>();
        // The checks after these calls show how long each one lasts: the walls return after 2.1 s,
        // the multiplier returns after about 3 s, and limitT shows again after 5.1 s.
        bns.AddBonus(2);
        bns.AddBonus(3);
        bns.AddBonus(4);
        bns.AddBonus(5);
        Assert.True(!Shown("limitT") && Shown("limitNT"));
        Assert.Equal(0, bns.damageMultiplier);
        Assert.True(!Shown("leftW") || !Shown("rightW"));
        Assert.Equal("x1 / 22", Txt("nrText"));
        Do("wait 2.1");
        Assert.True(Shown("leftW") && Shown("rightW"));
        bns.AddBonus(3); // a second zero within the first one's 3 s
        Do("wait 1");
        // At 3.1 s after the first zero the multiplier is already back to 1, although the second
        // was added only 1 s earlier, so a repeat does not extend the window.
        Assert.Equal(1, bns.damageMultiplier);
        Assert.Equal("Damage: 1", Txt("damageM"));
        Do("wait 2");
        Assert.True(Shown("limitT") && !Shown("limitNT"));
        // Bonus 6 lowers the second figure of nrText from 22 to 21.
        bns.AddBonus(6);
        Assert.Equal("x1 / 21", Txt("nrText"));
    }

    /// <summary>A turn that starts at a score of 666 shows the hell offer; GoToHellButton takes it.</summary>
    static void TakeTheHellOffer()
    {
        KeepOne(-3, 5.2f, 500);
        // The score is set before the shot so that the turn ending after it brings up the offer
        // popup.
        Lm.score = 666;
        Shoot(-2);
        RunUntil(() => Shown("goToHellPopUp"));
        Do("click GoToHellButton", "wait 0.1");
    }

    [Fact]
    public void J16_TheOfferAt666LeadsToHellWhoseClearingMakesThePlayerPremium()
    {
        Open("Desert");
        TakeTheHellOffer();
        Assert.Equal("HELL", SceneManager.GetActiveScene().name);
        // Every block in HELL has 666 hit points, and the multiplier is 66.
        Assert.All(Blocks, b => Assert.Equal(666, b.hitPoints));
        Assert.Equal(66, Obj("_OVERLORD").GetComponent<Bonuses>().damageMultiplier);
        Assert.Equal("x1 / 66", Txt("nrText"));
        // After 100 s there are exactly 67 hellSpawn clones, and 5 s more adds none, so spawning
        // stops at that count.
        Do("wait 100");
        int spawned = Player.Objects.Count(o => o.name == "hellSpawn(Clone)");
        Assert.Equal(67, spawned);
        Do("wait 5");
        Assert.Equal(spawned, Player.Objects.Count(o => o.name == "hellSpawn(Clone)"));

        // Clearing sets both IsPremium and LoadedHell, and THANKS_SATAN returns to Desert, the
        // scene the offer came from.
        ClearStage();
        Assert.Equal(1, PlayerPrefs.GetInt("IsPremium"));
        Assert.Equal(1, PlayerPrefs.GetInt("LoadedHell"));
        Do("click THANKS_SATAN");
        Assert.Equal("Desert", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J16_FromEndlessModeHellRunsAsHellAndGoesBackToEndlessMode()
    {
        // Stage 99 is endless mode, the value the Sweet button sets in StageTests.
        PlayerPrefs.SetInt("Stage", 99);
        Open("Forest");
        TakeTheHellOffer();
        Assert.Equal("x1 / 66", Txt("nrText"));
        ClearStage();
        Do("click THANKS_SATAN");
        // Skip(1).Take(9) selects the nine names after the first, so the return may land in any
        // stage scene rather than Forest.
        Assert.Contains(SceneManager.GetActiveScene().name, Scenes.Names.Skip(1).Take(9));

        Open("HELL");
        LoseTurn();
        Do("click LostHellButton");
        Assert.Contains(SceneManager.GetActiveScene().name, Scenes.Names.Skip(1).Take(9));
        // Losing in HELL leaves Stage at 99, so endless mode goes on.
        Assert.Equal(99, PlayerPrefs.GetInt("Stage"));
    }

    [Fact]
    public void J16_LosingHellHalvesThePointsAndGoesBack()
    {
        // PreHellStage 2 is checked below to lead back to Forest, stage 2 in StageTests.
        PlayerPrefs.SetInt("PreHellStage", 2);
        PlayerPrefs.SetInt("Points", 1001);
        Open("HELL");
        // Plays at most 12 turns and stops early once the hell game-over popup shows.
        for (int turn = 0; turn < 12 && !Shown("hellGOPopUp"); turn++)
        {
            int balls = Lm.ballNr;
            Shoot(-30);
            Do("wait 0.02");
            // Balls in HELL use the hellBall sprite.
            Assert.Equal("hellBall", GameObject.FindGameObjectsWithTag("Ball")[0].GetComponent<SpriteRenderer>().sprite.name);
            RunUntil(() => Lm.ballNr > balls || Shown("hellGOPopUp"), 60);
            // No pickups of any of the six tags appear during a hell turn.
            Assert.False(Pickups);
        }
        Do("click LostHellButton");
        // 1001 halved with integer division gives 500.
        Assert.Equal(500, PlayerPrefs.GetInt("Points"));
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J23_PauseStopsTimeAndLeadsToTheShop()
    {
        PlayerPrefs.SetInt("Points", 1234);
        Open("Desert");
        KeepOne(-3, 5.2f, 500);
        Shoot();
        Do("wait 0.1", "click PauseClick");
        Transform ball = GameObject.FindGameObjectsWithTag("Ball")[0].transform;
        float y = ball.position.y;
        Assert.True(Time.timeScale == 0 && Shown("pauseMenu"));
        Do("wait 1");
        // With timeScale at 0, the ball's height does not change over a second of waiting.
        Assert.Equal(y, ball.position.y);
        Do("click OpenStoreFromPause");
        Assert.True(Shown("storeMenu") && !Shown("pauseMenu"));
        Assert.Equal("Points: 1234", Txt("shopPointsTxt"));
        // The pause menu's own points label shows the same text as the shop.
        Assert.Equal("Points: 1234", Obj("_OVERLORD").GetComponent<PauseMenu>().points.text);
        Do("click Back");
        Assert.True(Shown("pauseMenu") && !Shown("storeMenu"));
        Do("click PauseClick", "wait 0.1");
        Assert.True(Time.timeScale == 1 && !Shown("pauseMenu"));
        // The second PauseClick restores timeScale 1, and the ball moves again.
        Assert.True(ball.position.y > y);
    }
}
