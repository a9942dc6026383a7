using System;
using System.IO;
using System.Linq;
using Fyber;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One install of the game: its own saved-settings file, started and driven as the example does.
/// </summary>
public class Session
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    public GameScene Scene;
    public Host Host;

    /// <summary>
    /// Before Launch, PlayerPrefs are what the install has saved.
    /// </summary>
    public Session()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = Prefs;
        Banner.Shown = FairBid.LastShown = null;
        NativeShare2.LastShared = null;
        AppStore.AnswersPaid = false;
    }

    public string Screen { get { return SerializedSingleton<SimpleUISwitcher>.Instance.CurrentActiveScreen; } }

    /// <summary>
    /// Starts the program and waits past the splash screen.
    /// </summary>
    public Session Launch(float seconds = 2.1f)
    {
        Scene = GameScene.Build();
        Host = new Host(Scene);
        Engine.Frame();
        Engine.Run(seconds);
        return this;
    }

    public Session Restart()
    {
        Engine.Quit();
        Engine.Reset();
        PlayerPrefs.FilePath = Prefs;
        return Launch();
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Assert.Null(Host.Run(line));
        }
    }

    /// <summary>
    /// A drag that launches the balls, then frames until the next drag is allowed or the round is
    /// over.
    /// </summary>
    public Session Volley(string drag = "drag 540 1000 540 600")
    {
        Run(drag);
        for (int frame = 0; frame < 3600 && !BallsLogicHandler.Instance.CanDragAndRelease && Screen == "Gameplay"; frame++)
        {
            Engine.Frame();
        }
        return this;
    }

    /// <summary>
    /// Launch with a saved round (see SaveRound) and Play it.
    /// </summary>
    public Session PlaySaved(int score, int balls, params (int line, int slot, int type, int value)[] items)
    {
        SaveRound(score, balls, items);
        Launch().Run("tap play", "wait 0.5");
        return this;
    }

    /// <summary>
    /// A round whose block on the line before the last meets the balls at the next volley.
    /// </summary>
    public Session PlayToGameOver()
    {
        return PlaySaved(5, 1, (6, 0, 0, 9)).Volley();
    }

    /// <summary>
    /// A round saved in the game's format: score, balls at x = 0, and items (line, slot, type,
    /// value), type 0 a block, 1 a ball-plus pickup, 2 a coin.
    /// </summary>
    public void SaveRound(int score, int balls, params (int line, int slot, int type, int value)[] items)
    {
        PlayerPrefs.SetInt("ShouldGamePlayBeRestored", 1);
        PlayerPrefs.SetInt("savedCurrentScore", score);
        PlayerPrefs.SetInt("savedNumberOfBalls", balls);
        PlayerPrefs.SetFloat("BallPosY", -7.2f);
        var lines = items.GroupBy(i => i.line).ToList();
        PlayerPrefs.SetInt("SavedNumberOfRows", lines.Count);
        for (int r = 0; r < lines.Count; r++)
        {
            Game.Test row = new Game.Test { ObstaclesTypeOfObject = new int[7], ObstaclesObject = new int[7], IsObstacleActive = new int[7], ValueOfObstacle = new int[7], currentYPositionNumber = lines[r].Key };
            foreach (var item in lines[r])
            {
                row.ObstaclesTypeOfObject[item.slot] = item.type;
                row.ObstaclesObject[item.slot] = row.IsObstacleActive[item.slot] = 1;
                row.ValueOfObstacle[item.slot] = item.value;
            }
            PlayerPrefs.SetString("SavedRow" + r, JsonUtility.ToJson(row));
        }
    }

    /// <summary>
    /// The rows as the example prints them, a line each from the top.
    /// </summary>
    public string[] Board()
    {
        string[] shown = Host.Show().Split('\n');
        return shown.SkipWhile(l => !l.StartsWith("balls")).Skip(1).Take(RowLogicHandler.Instance.LinePositions.Length).ToArray();
    }
}
