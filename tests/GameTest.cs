// The tests' start: a fresh world for each test, the example host's scenes, a save folder of its own.
using System;
using System.IO;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string m_folder = Path.Combine(Path.GetTempPath(), "wire-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Restart();
    }

    /// <summary>A new start of the program on this test's save folder.</summary>
    protected void Restart()
    {
        Engine.Reset();
        PlayGamesPlatform.Reset();
        Advertisement.Reset();
        RewardBasedVideoAd.Reset();
        SoundManager.Reset();
        UnityEngine.Random.InitState(7);
        Scenes.Start(m_folder);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(m_folder, true);
    }

    protected static Player_GameData Data
    {
        get { return SaveManager.instance.m_playerGameData; }
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>(true);
    }

    protected static void Run(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>Starts a run with the tutorial marked done, past the 2 s ready countdown.</summary>
    protected static void StartRun()
    {
        Data.tutorial = true;
        UIManager.instance.Btn_gameStart();
        Run(2.5f);
    }

    /// <summary>The save as it lies in the save file, read back by a fresh load.</summary>
    protected static Player_GameData Saved()
    {
        Assert.True(File.Exists(SaveManager.instance.filepath));
        Player_GameData now = Data;
        SaveManager.instance.loadData();
        Player_GameData saved = Data;
        SaveManager.instance.loadPlayer(now);
        return saved;
    }
}
