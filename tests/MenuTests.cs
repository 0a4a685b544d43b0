using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void J1_NicknameTakenFreeEmptyAndSkip()
    {
        // Puts Taken on board 1 through the leaderboard server first, so that the name check finds
        // it already in use.
        Get("/lb/YOUR_PRIVATE_CODE_1/add/Taken/10");
        Open("MainMenu", nickname: null);
        Assert.True(Shown("usernameMenu") && !Shown("mainMenu"));
        Do("type NameField Taken", "click Check", "wait 0.1");
        Assert.Equal("Sorry, that username already exists!", Txt("checkingTxt"));
        // A type command with no text leaves the field empty, and the check must then save
        // nothing, so Nickname still reads its default.
        Do("type NameField", "click Check", "wait 0.1");
        Assert.Equal("", PlayerPrefs.GetString("Nickname"));
        Do("type NameField Freya", "click Check", "wait 0.1");
        Assert.Equal("Freya", PlayerPrefs.GetString("Nickname"));
        Assert.True(Shown("mainMenu") && !Shown("usernameMenu"));

        // DeleteAll removes the saved nickname, so the reopened menu asks again and Skip can be
        // tried.
        PlayerPrefs.DeleteAll();
        Open("MainMenu", nickname: null);
        Do("click Skip");
        Assert.True(!Shown("usernameMenu") && Shown("mainMenu"));
    }

    [Fact]
    public void J2_OfflineCheckShowsTheMessageAndTryAgainGoesBack()
    {
        // OFFLINE=1 makes Application.internetReachability NotReachable; GameTest's constructor
        // clears it again before the next test.
        System.Environment.SetEnvironmentVariable("OFFLINE", "1");
        Open("MainMenu", nickname: null);
        Do("type NameField Olga", "click Check");
        Assert.True(Shown("noInternetMessage") && !Shown("usernameMenu"));
        Do("click TryAgain");
        Assert.True(Shown("usernameMenu") && !Shown("noInternetMessage"));
        Assert.Equal("", PlayerPrefs.GetString("Nickname"));
    }

    [Fact]
    public void J3_SoundFlipsTheSettingLabelVolumeAndStageSounds()
    {
        Open("MainMenu");
        Do("click Sound");
        Assert.Equal("No Sound", Txt("sndTxt"));
        Assert.Equal(0, Obj("MainMenu").GetComponent<AudioSource>().volume);
        Do("click Play");
        AudioSource blockSound = Obj("ObstDeathSoundHandler").GetComponent<AudioSource>();
        KeepOne(0, 0, 5);
        Shoot();
        Do("wait 0.02");
        // The ball is named stball(Clone) because Player.Clone appends (Clone) to the prefab's
        // name.
        Assert.Equal(0, Obj("stball(Clone)").GetComponent<AudioSource>().volume);
        RunUntil(() => Blocks[0].hitPoints < 5);
        Assert.Equal(0, blockSound.played);

        // Reopening the menu reads the saved Sound setting back, so the label must still say No
        // Sound before it is flipped again.
        Open("MainMenu");
        Assert.Equal("No Sound", Txt("sndTxt"));
        Do("click Sound");
        Assert.Equal("Sound", Txt("sndTxt"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(1, Obj("MainMenu").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void J5_CreditsOpenAndBack()
    {
        Open("MainMenu");
        Do("click OpenCreditsMenu");
        Assert.True(Shown("creditsMenu") && !Shown("mainMenu"));
        Do("click CreditsBack");
        Assert.True(Shown("mainMenu") && !Shown("creditsMenu"));
    }

    [Fact]
    public void J6_LinksOpenTheirUrls()
    {
        Open("MainMenu");
        Do("click OpenTwitterPage", "click OpenWebsite", "click OpenInstagramPage", "click OpenYoutubePage", "click RateApp");
        Assert.Equal(1, Count("open URL: http://twitter.com/samplestudio"));
        Assert.Equal(1, Count("open URL: http://samplestudio.example"));
        Assert.Equal(1, Count("open URL: http://instagram.com/sample.studio"));
        Assert.Equal(1, Count("open URL: https://www.youtube.com/channel/SAMPLE_CHANNEL_ID"));
        Assert.Equal(1, Count("open URL: https://play.google.com/store/apps/details?id=com.samplestudio.BounceBalls"));
    }

    [Fact]
    public void J7_PlayLoadsTheSavedStageOrARandomOneAndExitEnds()
    {
        Open("MainMenu");
        Do("click Play");
        Assert.Equal("Desert", SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt("Stage", 3);
        Open("MainMenu");
        Do("click Play");
        Assert.Equal("UnderTheSea", SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt("Stage", 99);
        Open("MainMenu");
        Do("click Play");
        // Stage 99 names no stage, so Play picks one at random; the seed of 7 set by GameTest
        // makes the pick repeatable, but the assertion only asks for one of the nine names after
        // the first in Scenes.Names.
        Assert.Contains(SceneManager.GetActiveScene().name, Scenes.Names.Skip(1).Take(9));
        Open("MainMenu");
        Assert.False(Host.Command("click Exit"));
    }
}
