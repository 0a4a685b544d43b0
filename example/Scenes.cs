// The host's part that the Unity editor's scenes hold: every scene of the game built in code,
// its objects, the scripts on them, their inspector fields and the buttons wired to the scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code. Register gives the player one builder per scene name.
/// MainMenuScene and StageScene create the objects, fill the scripts' fields and wire each button
/// to a script method by name. Prefabs makes the ball, block and pickup templates that LevelManager
/// copies during play.
/// </summary>
public static class Scenes
{
    /// <summary>The build order: the stage number is the build index.</summary>
    public static readonly string[] Names = { "MainMenu", "Desert", "Forest", "UnderTheSea", "Mountains", "Egypt", "StarryAsia", "DawningCity", "Netherland", "Graveyard", "HELL" };
    /// <summary>
    /// Register turns these two layer numbers into collision rules, and Prefabs puts every ball on
    /// BallLayer and every pickup on PickupLayer.
    /// </summary>
    public const int BallLayer = 8, PickupLayer = 9;
    /// <summary>
    /// Each name must equal a public field of LevelManager, because Prefabs finds the field with
    /// GetField(name); if no field has that name, GetField returns null and SetValue then throws
    /// while the stage is built.
    /// </summary>
    static readonly string[] Balls = { "stball", "wood", "copper", "stone", "silver", "gold", "toxicWaste", "zombie", "diamond", "fire", "plasma", "fireDemon", "hellBall" };
    /// <summary>
    /// Prefabs reads these by position (0 pig, 1 panda, 2 koala, 3 turtle, 4 sheep), so reordering
    /// them hands each Ball field a different sprite.
    /// </summary>
    static readonly string[] Skins = { "pig", "panda", "koala", "turtle", "sheep" };

    /// <summary>Registers every scene, and the layer rule: balls meet no balls, pickups meet balls only.</summary>
    public static void Register()
    {
        // The array index is the build index, so i = 1 (Desert) is stage 1, and only index 0 gets
        // the menu builder.
        for (int i = 0; i < Names.Length; i++)
        {
            // The name is copied into a local so that each lambda keeps its own scene name.
            // Capturing i instead would make every stage builder read Names[11] after the loop
            // ends, which is out of range.
            string name = Names[i];
            Player.Register(name, i, i == 0 ? MainMenuScene : () => StageScene(name));
        }
        // Balls pass through one another.
        Physics2D.IgnoreLayerCollision(BallLayer, BallLayer);
        // This covers all 32 layers (0 to 31) except BallLayer, so a pickup meets balls and
        // nothing else, not even walls on layer 0.
        for (int layer = 0; layer < 32; layer++)
        {
            if (layer != BallLayer) Physics2D.IgnoreLayerCollision(PickupLayer, layer);
        }
    }

    /// <summary>
    /// Every scene object is made here: named, put under the parent if one is given, placed at (x,
    /// y, 0) and switched off last when active is false. A child of an inactive parent therefore
    /// stays hidden through activeInHierarchy while its own flag remains true.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.position = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a child object carrying a Text, so Host's show command prints it under this name
    /// whenever it is active.
    /// </summary>
    static Text Txt(GameObject parent, string name) => Obj(name, parent).AddComponent<Text>();

    /// <summary>A button named after the method its click calls, wired to that method of the script.</summary>
    static Button Btn(GameObject parent, MonoBehaviour script, string method)
    {
        // The object takes the method's name so that Host's "click NAME" can find the button by
        // that name.
        GameObject go = Obj(method, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        // The method must take no arguments and return void to fit UnityAction; if no such method
        // exists, CreateDelegate throws ArgumentException while the scene is being built.
        button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), script, method));
        return button;
    }

    /// <summary>
    /// Creates the buttons in the order given, and callers index the returned array in that same
    /// order.
    /// </summary>
    static Button[] Btns(GameObject parent, MonoBehaviour script, params string[] methods) => methods.Select(m => Btn(parent, script, m)).ToArray();

    static void Camera()
    {
        GameObject cam = Obj("Main Camera");
        // Gives the camera the MainCamera tag.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
    }

    /// <summary>
    /// Builds a root object with a box collider and no Rigidbody2D; in the physics stub, only such
    /// colliders are bounced off, and only when trigger is false.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger, string tag = "Untagged", bool active = true)
    {
        GameObject go = Obj(name, null, active, x, y);
        go.tag = tag;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    static void MainMenuScene()
    {
        Camera();
        GameObject menu = Obj("MainMenu");
        var mm = menu.AddComponent<MainMenu>();
        menu.AddComponent<HighScores>();
        var bh = menu.AddComponent<ButtonHandler>();
        menu.AddComponent<AudioSource>();
        // The component is added switched off.
        menu.AddComponent<LevelManager>().enabled = false;
        // The menu script starts with an empty, non-null list of names.
        mm.names = new List<string>();

        // Every panel except mainMenu starts inactive, so Host's show command and its click
        // command ignore them and their buttons until a script switches them on.
        mm.usernameMenu = Obj("usernameMenu", null, false);
        mm.field = Obj("NameField", mm.usernameMenu).AddComponent<InputField>();
        mm.checkingTxt = Txt(mm.usernameMenu, "checkingTxt");
        Btns(mm.usernameMenu, mm, "Check", "Skip");
        mm.noInternetMessage = Obj("noInternetMessage", null, false);
        Btn(mm.noInternetMessage, mm, "TryAgain");
        mm.mainMenu = Obj("mainMenu");
        Btn(mm.mainMenu, bh, "Play");
        // The sndTxt label is a child of the Sound button, so it is shown only while that button's
        // menu is active.
        mm.sndTxt = Txt(Btn(mm.mainMenu, mm, "Sound").gameObject, "sndTxt");
        Btn(mm.mainMenu, mm, "OpenCreditsMenu");
        mm.DailyRewardButton = Btn(mm.mainMenu, mm, "DailyReward");
        // Host's click command skips buttons that are not interactable, so this button does
        // nothing until a script enables it.
        mm.DailyRewardButton.interactable = false;
        mm.dailyRewardText = Txt(mm.DailyRewardButton.gameObject, "dailyRewardText");
        Btns(mm.mainMenu, mm, "OpenTwitterPage", "OpenWebsite", "OpenInstagramPage", "OpenYoutubePage");
        Btns(mm.mainMenu, bh, "RateApp", "Exit");
        mm.creditsMenu = Obj("creditsMenu", null, false);
        Btn(mm.creditsMenu, mm, "CreditsBack");
    }

    static void StageScene(string name)
    {
        Camera();
        // One _OVERLORD object carries all the managing scripts. The menus built below are shared
        // between these scripts by chained assignments.
        GameObject overlord = Obj("_OVERLORD");
        var lm = overlord.AddComponent<LevelManager>();
        var ctr = overlord.AddComponent<Controller>();
        var bns = overlord.AddComponent<Bonuses>();
        var hs = overlord.AddComponent<HighScores>();
        var store = overlord.AddComponent<Store>();
        var sbc = overlord.AddComponent<ShopButtonController>();
        var bh = overlord.AddComponent<ButtonHandler>();
        overlord.AddComponent<AdManager>();
        overlord.AddComponent<IAPManager>();
        var pm = overlord.AddComponent<PauseMenu>();
        overlord.AddComponent<LineRenderer>();

        GameObject sound = Obj("ObstDeathSoundHandler");
        var sp = sound.AddComponent<SoundPlayer>();
        sound.AddComponent<AudioSource>();
        sp.obstDeath = new AudioClip { name = "obstDeath" };
        sp.bonusGained = new AudioClip { name = "bonusGained" };
        sp.ballHit = new AudioClip { name = "ballHit" };

        // Walls with inner edges at x = -3.6, 3.6 and y = 6.0; the bottom below y = -4.8.
        bns.leftW = Box("leftW", -4.1f, 0.5f, 1, 14, false, "Wall");
        bns.rightW = Box("rightW", 4.1f, 0.5f, 1, 14, false, "Wall");
        Box("topW", 0, 6.5f, 9.2f, 1, false, "Wall");
        // limitT and limitNT sit at the same place with their top edge at -5.3 + 0.5 = -4.8.
        // limitT is a trigger, while limitNT is a solid Wall that starts inactive, so whichever
        // one is active decides whether a ball crossing there is reported as a trigger or bounces.
        bns.limitT = Box("limitT", 0, -5.3f, 9.2f, 1, true);
        bns.limitNT = Box("limitNT", 0, -5.3f, 9.2f, 1, false, "Wall", false);
        // These triggers have inner edges at ±(5.1 - 0.5) = ±4.6, just outside the walls, so they
        // catch anything that gets past them.
        Box("outLeft", -5.1f, 0.5f, 1, 14, true);
        Box("outRight", 5.1f, 0.5f, 1, 14, true);

        // The launcher sits at y = -4.54, just above the bottom edge at -4.8.
        ctr.spriteGO = Obj("spriteGO", null, true, 0, -4.54f);
        ctr.spriteGO.AddComponent<SpriteRenderer>().sprite = new Sprite("launcher");
        // Six spawn points lie 1.2 apart, from -3.0 to 3.0 at y = 5.2, below the top wall's edge
        // at 6.0. With blocks 1.1 wide, neighbouring blocks leave gaps of 0.1.
        lm.spawnPos = new[] { -3.0f, -1.8f, -0.6f, 0.6f, 1.8f, 3.0f }.Select(x => Obj("spawnPos", null, true, x, 5.2f)).ToArray();
        lm.bonusSpawn = Obj("bonusSpawn", null, true, 0, 1);
        lm.stageSubT = name;
        // Only the HELL stage gets a HellSpawn, and its spawnPos is its own object at (0, 5.2).
        if (name == "HELL")
        {
            var hell = Obj("HellSpawn", null, true, 0, 5.2f).AddComponent<HellSpawn>();
            hell.spawnPos = hell.gameObject;
            hell.hellSpawn = Player.Prefab(new GameObject("hellSpawn"));
        }

        GameObject hud = Obj("HUD");
        lm.scoreT = Txt(hud, "scoreT");
        lm.scoreT.gameObject.AddComponent<Animator>();
        lm.nrText = Txt(hud, "nrText");
        lm.damageM = Txt(hud, "damageM");
        lm.stageTxt = Txt(hud, "stageTxt");
        Btn(hud, pm, "PauseClick");

        lm.tutorial = Obj("tutorial", null, false);
        Btn(lm.tutorial, lm, "CloseTutorial");

        // A single goMenu object is shared by four scripts' fields, so switching it on or off
        // through any of them affects the same menu.
        GameObject goMenu = lm.goMenu = hs.goMenu = bh.goMenu = store.gameOverMenu = Obj("goMenu", null, false);
        lm.scoreTM = Txt(goMenu, "scoreTM");
        lm.highscore = Txt(goMenu, "highscore");
        Btns(goMenu, bh, "Replay", "Home");
        Btn(goMenu, store, "OpenStore");
        Btn(goMenu, hs, "OpenLeaderBoards");
        Btn(goMenu, bh, "ShareTwitter");

        hs.leaderboards = Obj("leaderboards", null, false);
        // Builds ten labels named place1 to place10, stored at indexes 0 to 9.
        hs.places = Enumerable.Range(1, 10).Select(i => Txt(hs.leaderboards, "place" + i)).ToArray();
        hs.yourPos = Txt(hs.leaderboards, "yourPos");
        Btn(hs.leaderboards, hs, "LBack");

        // LevelManager and ButtonHandler share the same stage-cleared popup.
        lm.stgClearedPopUp = bh.stagePopUp = Obj("stgClearedPopUp", null, false);
        lm.stgClearedPointsTxt = Txt(lm.stgClearedPopUp, "stgClearedPointsTxt");
        Btn(lm.stgClearedPopUp, bh, "Awesome");
        lm.completedEverythingPopUp = Obj("completedEverythingPopUp", null, false);
        Btn(lm.completedEverythingPopUp, bh, "Sweet");

        // ButtonHandler and Store share the same new-stage menu.
        GameObject newStageMenu = bh.newStageMenu = store.stageMenu = Obj("newStageMenu", null, false);
        lm.stgScoreTxt = Txt(newStageMenu, "stgScoreTxt");
        lm.stgHighScoreTxt = Txt(newStageMenu, "stgHighScoreTxt");
        Btn(newStageMenu, bh, "NewStage");
        Btn(newStageMenu, store, "OpenStore");
        Btns(newStageMenu, bh, "ShareTwitterStage", "Home");

        // Store and PauseMenu share the same store menu.
        GameObject storeMenu = store.storeMenu = pm.shopMenu = Obj("storeMenu", null, false);
        lm.shopPointsTxt = Txt(storeMenu, "shopPointsTxt");
        Btns(storeMenu, store, "PageOne", "PageTwo", "OpenSkinShop", "BackButton");
        Btn(storeMenu, pm, "Back");
        store.pageOne = Obj("pageOne", storeMenu);
        store.pageTwo = Obj("pageTwo", storeMenu, false);
        store.skinShop = Obj("skinShop", storeMenu, false);
        // The buy array's order fixes the assignments below: 0 to 5 are the page-one balls, 6 to
        // 10 are the page-two balls, 11 is RemoveAdsPoints and 12 is RemoveAdsIAP.
        Button[] buy = Btns(store.pageOne, store, "BuyWood", "BuyCopper", "BuyStone", "BuySilver", "BuyGold", "BuyToxicWaste")
            .Concat(Btns(store.pageTwo, store, "BuyZombie", "BuyDiamond", "BuyFire", "BuyPlasma", "BuyFireDemon", "RemoveAdsPoints", "RemoveAdsIAP")).ToArray();
        (sbc.woodButton, sbc.copperButton, sbc.stoneButton, sbc.silverButton, sbc.goldButton, sbc.toxicWasteButton) = (buy[0], buy[1], buy[2], buy[3], buy[4], buy[5]);
        (sbc.zombieButton, sbc.diamondButton, sbc.fireButton, sbc.plasmaButton, sbc.fireDemonButton) = (buy[6], buy[7], buy[8], buy[9], buy[10]);
        (sbc.premiumButtonPoints, sbc.premiumButtonIAP) = (buy[11], buy[12]);
        (store.pig, store.panda, store.sheep, store.koala, store.turtle) = (Btn(store.skinShop, store, "SetPig"), Btn(store.skinShop, store, "SetPanda"),
            Btn(store.skinShop, store, "SetSheep"), Btn(store.skinShop, store, "SetKoala"), Btn(store.skinShop, store, "SetTurtle"));

        pm.pauseMenu = Obj("pauseMenu", null, false);
        pm.points = Txt(pm.pauseMenu, "points");
        Btn(pm.pauseMenu, pm, "OpenStoreFromPause");
        Btn(pm.pauseMenu, bh, "Home");

        lm.goToHellPopUp = Obj("goToHellPopUp", null, false);
        Btn(lm.goToHellPopUp, lm, "GoToHellButton");
        lm.hellGOPopUp = Obj("hellGOPopUp", null, false);
        Btn(lm.hellGOPopUp, lm, "LostHellButton");
        lm.hellClearedMenu = Obj("hellClearedMenu", null, false);
        Btn(lm.hellClearedMenu, lm, "THANKS_SATAN");

        bns.dmgAddedEffect = Obj("dmgAddedEffect", null, false);
        bns.dmgIsZeroEffect = Obj("dmgIsZeroEffect", null, false);
        bns.maxBallsIncreasedEffect = Obj("maxBallsIncreasedEffect", null, false);
        bns.maxBallsDecreasedEffect = Obj("maxBallsDecreasedEffect", null, false);
        // Creates three inactive effect objects, each with a particle system.
        lm.eff = Enumerable.Range(0, 3).Select(i => Obj("eff", null, false)).ToArray();
        foreach (GameObject eff in lm.eff) eff.AddComponent<ParticleSystem>();

        // Runs last because it writes the prefab fields of the LevelManager created above.
        Prefabs(lm);
    }

    /// <summary>The balls, the block and the six pickups, kept outside the scene, with blank placeholder art.</summary>
    static void Prefabs(LevelManager lm)
    {
        // One Sprite per skin is shared by every ball prefab.
        Sprite[] skins = Skins.Select(s => new Sprite(s)).ToArray();
        foreach (string name in Balls)
        {
            GameObject ball = Obj(name);
            ball.tag = "Ball";
            ball.layer = BallLayer;
            var script = ball.AddComponent<Ball>();
            (script.pig, script.panda, script.koala, script.turtle, script.sheep) = (skins[0], skins[1], skins[2], skins[3], skins[4]);
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<CircleCollider2D>().radius = 0.15f;
            ball.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
            ball.AddComponent<AudioSource>();
            // Stores the template in the LevelManager field whose name equals the ball's name,
            // such as "gold" into lm.gold.
            typeof(LevelManager).GetField(name).SetValue(lm, Player.Prefab(ball));
        }

        GameObject obst = Obj("obst");
        obst.tag = "Obst";
        obst.AddComponent<ObstacleScript>().breaking = new Sprite("breaking");
        obst.AddComponent<SpriteRenderer>().sprite = new Sprite("block");
        // The block's 1.1 by 0.9 box is the size a ball bounces off.
        obst.AddComponent<BoxCollider2D>().size = new Vector2(1.1f, 0.9f);
        Obj("text", obst).AddComponent<TextMesh>();
        lm.obst = Player.Prefab(obst);

        // Pickups 1 to 6 are named b1 to b6, tagged Bonus1 to Bonus6 and stored in LevelManager
        // fields b1 to b6.
        for (int i = 1; i <= 6; i++)
        {
            GameObject pickup = Obj("b" + i);
            pickup.tag = "Bonus" + i;
            pickup.layer = PickupLayer;
            pickup.AddComponent<BonusObject>();
            pickup.AddComponent<Rigidbody2D>();
            var circle = pickup.AddComponent<CircleCollider2D>();
            circle.radius = 0.3f;
            // As a trigger on PickupLayer, a pickup only reports when a ball enters it and never
            // bounces anything.
            circle.isTrigger = true;
            typeof(LevelManager).GetField("b" + i).SetValue(lm, Player.Prefab(pickup));
        }
    }
}
