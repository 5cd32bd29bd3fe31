/*
 * Round-trip and merge tests for the player's save data, run on a fresh game for each test through
 * GameTest's Data, Restart, Run and Saved helpers. Change and AssertChanged share one set of
 * distinctive values, so every save path is checked against the same fields: plain flags, money
 * and levels, array slots, the nested settings and stats objects, and a mission entry. Other tests
 * check the shipped language and mission tables and the start-up path taken when the save file is
 * gone.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// Writes one non-default value into each kind of field, nested objects and array slots
    /// included, so a save path that drops any part shows up in AssertChanged.
    /// </summary>
    static void Change(Player_GameData data)
    {
        data.tutorial = true;
        data.HaveMoney = 1234;
        data.TurboSpeedLevel = 3;
        data.HaveCharacter[2] = true;
        data.Language = language.korean;
        data.setdata.MusicVolume = 0.25f;
        data.statsdata.stats[7] = 9;
        data.missionlevelCheck[4].success[1] = true;
    }

    /// <summary>
    /// Checks exactly the values Change wrote; stats are floats, so the stat is compared as 9f.
    /// </summary>
    static void AssertChanged(Player_GameData data)
    {
        Assert.True(data.tutorial);
        Assert.Equal(1234, data.HaveMoney);
        Assert.Equal(3, data.TurboSpeedLevel);
        Assert.True(data.HaveCharacter[2]);
        Assert.Equal(language.korean, data.Language);
        Assert.Equal(0.25f, data.setdata.MusicVolume);
        Assert.Equal(9f, data.statsdata.stats[7]);
        Assert.True(data.missionlevelCheck[4].success[1]);
    }

    [Fact]
    public void SaveData_then_loadData_round_trips_through_the_file()
    {
        Change(Data);

        // The order matters: saveData writes the changed Data, loadPlayer swaps in a fresh default
        // object, and only then loadData runs, so AssertChanged can pass only if the values came
        // back from the file.
        SaveManager.instance.saveData();
        SaveManager.instance.loadPlayer(new Player_GameData());
        SaveManager.instance.loadData();

        Assert.True(File.Exists(Path.Combine(m_folder, "savedata")));
        AssertChanged(Data);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Stats_add_keeps_the_bests_and_adds_the_totals()
    {
        // This is the live array inside Data, not a copy, so the asserts below see what stats_Add
        // writes into it.
        float[] saved = Data.statsdata.stats;
        for (int i = 0; i < 16; i++)
        {
            saved[i] = 10;
        }
        statsData run = new statsData { stats = new float[16] };
        run.stats[2] = 25;
        run.stats[4] = 4;
        for (int i = 5; i < 15; i++)
        {
            run.stats[i] = i;
        }

        // With every saved stat at 10: index 2 keeps the larger 25, and index 4 keeps 10 over the
        // run's 4. Indices 5 to 14 are added, e.g. 10 + 7 = 17. Index 1 is expected at 35 = 10 +
        // 25 and index 3 at 14 = 10 + 4, though the run left both at zero. Index 0 stays 10, and
        // the second argument shows up as HaveMoney 70.
        SaveManager.instance.stats_Add(run, 70);

        Assert.Equal(25f, saved[2]);
        Assert.Equal(10f, saved[4]);
        Assert.Equal(35f, saved[1]);
        Assert.Equal(14f, saved[3]);
        for (int i = 5; i < 15; i++)
        {
            Assert.Equal(10f + i, saved[i]);
        }
        Assert.Equal(10f, saved[0]);
        Assert.Equal(70, Data.HaveMoney);
    }

    [Fact]
    public void The_shipped_language_table_gives_Korean_and_English_strings()
    {
        Language_List korean = Language.instance.m_languagelist[(int)language.korean];
        Language_List english = Language.instance.m_languagelist[(int)language.english];

        // Korean play holds 108 entries, so index 107 is the last English entry checked.
        Assert.Equal(108, korean.play.Length);
        Assert.Equal("게임 시작", korean.play[0]);
        Assert.Equal("play_EN 108", english.play[107]);
        Assert.Equal("좌우로 기울여 보세요", korean.tutorial[0]);
        Assert.Equal("Tilt left and right", english.tutorial[0]);
    }

    [Fact]
    public void The_shipped_mission_table_gives_each_level_a_goal_and_a_reward()
    {
        Assert.Equal(1000, MissionManager.instance.mission_goal(0, 0));
        Assert.Equal(3, MissionManager.instance.mission_goal(9, 2));
        Assert.Equal(200, MissionManager.instance.mission_goal(14, 19));
        Assert.Equal(50, MissionManager.instance.missionComplete_Reward(0));
        Assert.Equal(1000, MissionManager.instance.missionComplete_Reward(19));
    }

    [Fact]
    public void A_start_without_the_save_file_takes_the_last_cloud_save_once_signed_in()
    {
        Change(Data);
        SaveManager.instance.saveData();
        // After the file is deleted, the data can come back only by some other path than loadData
        // reading the file.
        File.Delete(SaveManager.instance.filepath);

        Restart();
        // Two and a half seconds of game time let start-up finish before the restored values are
        // checked.
        Run(2.5f);

        AssertChanged(Data);
        Assert.Empty(Engine.Errors);
    }
}
