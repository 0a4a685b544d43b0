using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the scenes as the example builds them, on its own save, with the leaderboard replacement behind http_proxy.</summary>
public abstract class GameTest : IDisposable
{
    static readonly WebApplication board = StartBoard();
    static readonly string proxy = board.Urls.First();
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");
    readonly TextWriter stdout = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    static WebApplication StartBoard()
    {
        WebApplication app = LeaderboardServer.Create(0);
        app.StartAsync().Wait();
        return app;
    }

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Environment.SetEnvironmentVariable("OFFLINE", null);
        Console.SetOut(output);
        Player.Reset();
        UnityEngine.Random.InitState(7);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        File.Delete(prefs);
    }

    /// <summary>Opens a scene as the example's start does; a nickname is set unless the test says otherwise.</summary>
    protected static void Open(string scene, string nickname = "Tester")
    {
        if (nickname != null) PlayerPrefs.SetString("Nickname", nickname);
        Host.Start(scene);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Command(command);
    }

    protected static GameObject Obj(string name) => GameObject.Find(name);
    protected static string Txt(string name) => Obj(name).GetComponent<Text>().text;
    protected static bool Shown(string name) => Obj(name) != null;
    protected static LevelManager Lm => Obj("_OVERLORD").GetComponent<LevelManager>();
    protected static ObstacleScript[] Blocks => GameObject.FindGameObjectsWithTag("Obst").Select(o => o.GetComponent<ObstacleScript>()).ToArray();
    protected static string Get(string path) => new HttpClient().GetStringAsync(proxy + path).Result;
    protected static string Board(int code) => Get("/lb/YOUR_PUBLIC_CODE_" + code + "/pipe/");
    protected int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    /// <summary>Fires from the launcher: a drag straight down with dx pixels to the side sends the balls up and -dx to the side.</summary>
    protected static void Shoot(int dx = -5) => Do($"drag 360 640 {360 + dx} 440");

    /// <summary>Runs game time until the condition holds, for at most that long.</summary>
    protected static void RunUntil(Func<bool> condition, double seconds = 30)
    {
        for (int frame = 0; frame < seconds * 60 && !condition(); frame++) Player.Frame();
    }

    /// <summary>Arranges the board: keeps only the first block, at (x, y) with those hit points; the others go.</summary>
    protected static ObstacleScript KeepOne(float x, float y, int hitPoints)
    {
        foreach (ObstacleScript other in Blocks.Skip(1)) UnityEngine.Object.Destroy(other.gameObject);
        ObstacleScript block = Blocks[0];
        block.transform.position = new Vector3(x, y, 0);
        block.hitPoints = hitPoints;
        Player.Frame();
        return block;
    }

    /// <summary>A turn whose end brings a block to the bottom: the game is over.</summary>
    protected static void LoseTurn()
    {
        KeepOne(-3, -3.4f, 500);
        Shoot(-40);
        RunUntil(() => Lm.goMenu.activeSelf || Lm.hellGOPopUp.activeSelf);
    }

    /// <summary>One block of 1 straight above the launcher, and a shot that destroys it.</summary>
    protected static void ClearStage()
    {
        KeepOne(0, 0, 1);
        Shoot();
        RunUntil(() => Blocks.Length == 0);
        Player.Frame();
    }
}
