/*
 * Checks core stage play: aiming and firing, block damage and scoring, the turn cycle with its
 * rows and ball count, game over, stage clear and the move into endless mode, the tutorial and
 * store navigation. Most tests open a scene, trim the field to one block with KeepOne or set
 * fields on Lm, fire with Shoot, and move time forward with Do or RunUntil before checking.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests : GameTest
{
    [Fact]
    public void J8_ADragFiresTheTurnsBallsAwayFromTheDragAtSpeedNine()
    {
        Open("Desert");
        KeepOne(-3, 5.2f, 500);
        Lm.ballNr = 3;
        Shoot(-50);
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        // With ballNr 3 only one ball is out at first; the second has appeared by 0.12 s and the
        // third by 0.62 s.
        Assert.Single(balls);
        Do("wait 0.02");
        Vector2 v = balls[0].GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(9, v.magnitude, 3);
        // A speed of 9 with x/y at 0.25 means vy = 9 / sqrt(1.0625) ≈ 8.73 and vx ≈ 2.18.
        Assert.Equal(0.25, v.x / v.y, 3);
        Do("wait 0.1");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Ball").Length);
        Do("wait 0.5");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Ball").Length);

        // ballNr reaching 4 marks the end of the three-ball turn, since the count grows by one
        // each turn.
        RunUntil(() => Lm.ballNr == 4);
        Do("drag 360 640 300 840", "wait 0.5");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));
    }

    [Fact]
    public void J9_HitsTakeTheDamageAndADestroyedBlockPaysAndBursts()
    {
        Open("Desert");
        ObstacleScript block = KeepOne(0, 0, 2);
        Shoot();
        RunUntil(() => block.hitPoints < 2);
        // One hit on a 2 hp block leaves 1 hp, switches it to the breaking sprite, updates its
        // label and scores 1.
        Assert.Equal(1, block.hitPoints);
        Assert.Equal("breaking", block.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("1", block.gameObject.GetComponentInChildren<TextMesh>().text);
        Assert.Equal(1, Lm.score);

        RunUntil(() => Lm.ballNr == 2);
        // Leaves only this block and lines it up with spriteGO's x so that the next shot meets it.
        foreach (ObstacleScript other in Blocks.Where(b => b != block)) Object.Destroy(other.gameObject);
        block.transform.position = new Vector3(Obj("spriteGO").transform.position.x, 0, 0);
        int sounds = Obj("ObstDeathSoundHandler").GetComponent<AudioSource>().played;
        Lm.scoreMultiplier = 3;
        Shoot();
        RunUntil(() => !Blocks.Contains(block));
        // The score goes from 1 to 6, and destroying the block raises scoreMultiplier from 3 to 4.
        Assert.Equal(1 + 3 + 2 * 1, Lm.score);
        Assert.Equal(4, Lm.scoreMultiplier);
        // The destruction plays two death sounds and emits 250 particles from the first effect.
        Assert.Equal(sounds + 2, Obj("ObstDeathSoundHandler").GetComponent<AudioSource>().played);
        Assert.Equal(250, Lm.eff[0].GetComponent<ParticleSystem>().emitted);
    }

    [Fact]
    public void J10_ATurnDropsTheBlocksSpawnsARowAndAddsABallUpToTheCap()
    {
        Open("Desert");
        ObstacleScript[] before = Blocks;
        Shoot(-40);
        RunUntil(() => Lm.ballNr == 2);
        // Every original Obst block drops from its row to 4.2, and a new row appears at 5.2.
        Assert.All(before.Where(b => b.tag == "Obst"), b => Assert.Equal(4.2f, b.transform.position.y, 3));
        Assert.Contains(Blocks, b => b.transform.position.y == 5.2f);
        Assert.Equal("x2 / 20", Txt("nrText"));
        float x = Obj("spriteGO").transform.position.x;
        // spriteGO has moved off 0 and stays within ±3.4.
        Assert.NotEqual(0, x);
        Assert.InRange(x, -3.4f, 3.4f);

        Lm.ballNr = 20;
        Shoot(-40);
        RunUntil(() => Txt("nrText") != "x2 / 20");
        // Starting at 20, the count stays at x20 / 20, so 20 is the cap.
        Assert.Equal("x20 / 20", Txt("nrText"));
    }

    [Fact]
    public void J10_AFlatBallIsNudgedDownUntilItFalls()
    {
        Open("Desert");
        KeepOne(-3, 5.2f, 500);
        Shoot();
        GameObject ball = GameObject.FindGameObjectsWithTag("Ball")[0];
        ball.transform.position = new Vector3(0, 0, 0);
        // A ball moving flat at speed 9 must still end the turn within 60 s.
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(9, 0);
        RunUntil(() => Lm.ballNr == 2, 60);
        Assert.Equal(2, Lm.ballNr);
    }

    [Fact]
    public void J12_GameOverShowsScoreSavesHighScoreAddsPointsAndItsButtonsWork()
    {
        Open("Desert");
        Lm.score = 40;
        LoseTurn();
        int score = Lm.score;
        Assert.True(Shown("goMenu"));
        Assert.Equal("Score: " + score, Txt("scoreTM"));
        // HighScore and Points both equal the final score of this game over.
        Assert.Equal("HighScore: " + score, Txt("highscore"));
        Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(score, PlayerPrefs.GetInt("Points"));
        Do("click ShareTwitter");
        Assert.Contains("open URL: http://www.twitter.com/intent/tweet?text=%40samplestudio%20Just%20scored%20" + score + "%20points", output.ToString());
        Do("click Replay");
        // Replay resets the score to 0 and hides the menu.
        Assert.Equal(0, Lm.score);
        Assert.False(Shown("goMenu"));
        LoseTurn();
        Do("click Home");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void J13_TheLastBlockClearsTheStagePaysAndLeadsToTheNext()
    {
        Open("Desert");
        Lm.score = 100;
        ClearStage();
        Assert.True(Shown("stgClearedPopUp"));
        // The clear pays 15000 on top of the score and advances Stage to 2.
        Assert.Equal("Stage Cleared! \n+ 15000", Txt("stgClearedPointsTxt"));
        Assert.Equal(15000 + Lm.score, PlayerPrefs.GetInt("Points"));
        Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
        Do("click Awesome");
        Assert.True(Shown("newStageMenu") && !Shown("stgClearedPopUp"));
        Assert.Equal("Score: " + Lm.score, Txt("stgScoreTxt"));
        Do("click ShareTwitterStage");
        // The shared text names stage 1, the stage just cleared.
        Assert.Contains("cleared%20stage%20%201%20with%20" + Lm.score, output.ToString());
        Do("click NewStage");
        Assert.Equal("Forest", SceneManager.GetActiveScene().name);
        Assert.Equal("Stage 2 - Forest", Txt("stageTxt"));
    }

    [Fact]
    public void J14_AfterStageNineSweetStartsEndlessModeWhichNeverClears()
    {
        Open("Graveyard");
        ClearStage();
        Assert.True(Shown("completedEverythingPopUp"));
        Do("click Sweet");
        // Sweet sets Stage to 99, which is endless mode, where nrText shows no cap.
        Assert.Equal(99, PlayerPrefs.GetInt("Stage"));
        Assert.Contains(SceneManager.GetActiveScene().name, Scenes.Names.Skip(1).Take(9));
        Assert.Equal("Endless Mode", Txt("stageTxt"));
        Assert.Equal("x1", Txt("nrText"));
        // Clearing in endless mode shows no popup, and the next turn refills the field with
        // blocks.
        ClearStage();
        RunUntil(() => Lm.ballNr == 2);
        Assert.False(Shown("stgClearedPopUp") || Shown("completedEverythingPopUp"));
        Assert.NotEmpty(Blocks);
    }

    [Fact]
    public void J15_TheTutorialShowsOnTheFirstPlayOnly()
    {
        Open("Desert");
        Assert.True(Shown("tutorial"));
        Do("click CloseTutorial");
        Assert.False(Shown("tutorial"));
        Open("Desert");
        // The second opening hides the tutorial, so closing it is remembered.
        Assert.False(Shown("tutorial"));
    }

    [Fact]
    public void J22_ShopPagesAndBackToTheMenuItCameFrom()
    {
        Open("Desert");
        LoseTurn();
        Do("click OpenStore");
        Assert.True(Shown("storeMenu") && Shown("pageOne") && !Shown("goMenu"));
        Do("click PageTwo");
        Assert.True(Shown("pageTwo") && !Shown("pageOne"));
        Do("click OpenSkinShop");
        Assert.True(Shown("skinShop") && !Shown("pageTwo"));
        Do("click PageOne", "click BackButton");
        Assert.True(Shown("goMenu") && !Shown("storeMenu"));

        Open("Desert");
        ClearStage();
        Do("click Awesome", "click OpenStore", "click BackButton");
        // From the stage-clear menu, BackButton returns there rather than to goMenu.
        Assert.True(Shown("newStageMenu") && !Shown("storeMenu"));
    }
}
