/*
 * Plays runs on the stepped engine and checks what meets the player on the road: coins and items,
 * a pigeon dropping, junctions and dead ends. ClearRun starts a windless run and stops the row
 * chain and the item triggers, so only pieces placed by Lay or Spawn arrive. Lay takes an inactive
 * pooled piece and drops it above a lane's set position; Spawn activates an unparented inactive
 * TriggerItem. Lean holds an arrow key long enough to reach the given angle at 5° a second.
 * RunUntil steps at 60 frames a second until a condition holds or the time is up.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoadTests : GameTest
{
    static GameManager Gm { get { return GameManager.instance; } }

    static Transform Runner { get { return UnityEngine.Object.FindObjectOfType<Player>().transform; } }

    /// <summary>A calm run with the row chain and the item spawning stopped, so only placed pieces come.</summary>
    static void ClearRun()
    {
        Gm.m_maxWind = 0;
        StartRun();
        MapManager.instance.map_reset();
        for (int i = 0; i < 3; i++)
        {
            Gm.triggerCreate(false, i);
        }
    }

    /// <summary>Holds the arrow key 5° a second, then lets go: the lean stays, as the wind is calm.</summary>
    static void Lean(KeyCode key, float degrees)
    {
        Input.SetKey(key, true);
        // The hold lasts degrees / 5 seconds: 7° is 1.4 s and 4° is 0.8 s, while 0° runs for no
        // time, so the lean is unchanged.
        Run(degrees / 5f);
        Input.SetKey(key, false);
    }

    static bool RunUntil(Func<bool> done, float seconds)
    {
        // seconds * 60 caps the frame count. done() is checked once more at the end, so a
        // condition met on the last frame still counts, and false means the time ran out.
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            Engine.Step();
        }
        return done();
    }

    /// <summary>A pooled piece dropped into a lane as Road_lineCreate does, rows rows behind the next one.</summary>
    static GameObject Lay(mapRoad kind, int lane, int rows = 0)
    {
        // First throws if every pooled piece of this kind is already active.
        GameObject piece = MapManager.instance.m_roadList[(int)kind].obj.First(o => !o.activeSelf);
        // The piece is raised 15 and moved rows * Scenes.RowLength along z, so rows 1 lands one
        // row behind a piece laid with rows 0.
        piece.transform.position = MapManager.instance.m_TrSetPosition[lane].position + new Vector3(0f, 15f, rows * Scenes.RowLength);
        piece.SetActive(true);
        return piece;
    }

    static TriggerItem Spawn(play_item kind, Vector3 at)
    {
        // Passing true includes inactive objects; the null-parent check leaves out items that
        // belong to road pieces.
        TriggerItem item = UnityEngine.Object.FindObjectsOfType<TriggerItem>(true)
            .First(t => t.m_item == kind && t.transform.parent == null && !t.gameObject.activeSelf);
        item.transform.position = at;
        item.gameObject.SetActive(true);
        return item;
    }

    [Fact]
    public void A_run_with_no_input_meets_coins_on_its_lane_and_rows_keep_coming()
    {
        Gm.m_maxWind = 0;
        StartRun();
        // Every pooled piece of every kind is watched, and each change from inactive to active
        // counts as one laid piece.
        GameObject[] pieces = MapManager.instance.m_roadList.SelectMany(l => l.obj).ToArray();
        bool[] was = new bool[pieces.Length];
        int laid = 0;

        for (int f = 0; f < 20 * 60; f++)
        {
            Engine.Step();
            for (int i = 0; i < pieces.Length; i++)
            {
                if (pieces[i].activeSelf && !was[i])
                {
                    laid++;
                }
                was[i] = pieces[i].activeSelf;
            }
        }

        Assert.False(Gm.playEnd());
        Assert.True(Gm.m_haveMoney >= 2);
        // In 20 s without input the run must lay at least nine rows of three pieces and collect
        // two coins without ending.
        Assert.True(laid >= 9 * 3);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(play_item.coin)]
    [InlineData(play_item.heartup)]
    [InlineData(play_item.HPdownSlow)]
    [InlineData(play_item.HPdown)]
    [InlineData(play_item.NorTurbo)]
    [InlineData(play_item.windPower)]
    [InlineData(play_item.pigeon)]
    [InlineData(play_item.pigeonpoo)]
    [InlineData(play_item.weather)]
    [InlineData(play_item.dead)]
    public void Each_item_met_on_the_players_lane_does_what_its_handler_says(play_item kind)
    {
        ClearRun();
        UIManager ui = UIManager.instance;
        // 50 HP leaves room for the ±20 items in both directions.
        Gm.m_playHeart = 50f;
        TriggerItem item = Spawn(kind, Gm.m_TrTriggerStart[1].position);
        float before = 0f;

        for (int i = 0; i < 10 * 60 && item.gameObject.activeSelf; i++)
        {
            // before is taken ahead of each step, so change ends up as the HP difference over the
            // frame that hit the item, drain included; hence the one-decimal precision.
            before = Gm.m_playHeart;
            Engine.Step();
        }

        Assert.False(item.gameObject.activeSelf);
        // The item is switched off near z 0, where the player meets it.
        Assert.InRange(item.transform.position.z, -0.5f, 0.5f);
        float change = Gm.m_playHeart - before;
        float[] stats = Gm.m_StatsData.stats;
        switch (kind)
        {
            case play_item.coin:
                Assert.Equal(1, Gm.m_haveMoney);
                Assert.Equal("1", ui.m_TxMoney.text);
                break;
            case play_item.heartup:
                Assert.Equal(20f, change, 1);
                Assert.Equal(1f, stats[12]);
                break;
            case play_item.HPdownSlow:
                Assert.Equal(0.1f, Gm.m_HPdownSpeed);
                Assert.True(ui.m_ObjHeartSlow.activeSelf);
                break;
            case play_item.HPdown:
                Assert.Equal(-20f, change, 1);
                break;
            case play_item.NorTurbo:
                Assert.True(ui.m_ObjTurboLock.activeSelf);
                // After NorTurbo locks turbo, turboOn is refused.
                ui.turboOn();
                Assert.False(Gm.m_turboOn);
                break;
            case play_item.windPower:
                Assert.True(Gm.m_itemWindOn[0]);
                Assert.True(ui.m_ObjItemList[2].activeSelf);
                break;
            case play_item.pigeon:
                Assert.Equal(3f, stats[10]);
                break;
            case play_item.pigeonpoo:
                Assert.Equal(1f, stats[11]);
                Assert.True(ui.m_ObjPigeonPoo.activeSelf);
                break;
            case play_item.weather:
                Assert.Equal(weather.rainy_light, Gm.m_weather);
                Assert.True(Gm.m_ObjWeather[1].activeSelf);
                break;
            case play_item.dead:
                Assert.True(Gm.playEnd());
                break;
        }
        // Only the dead item may end the run.
        if (kind != play_item.dead)
        {
            Assert.False(Gm.playEnd());
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_player_holding_a_stop_is_passed_by_a_pigeonpoo_untouched()
    {
        ClearRun();
        // 7° left is past the stop band, so the player holds stopL.
        Lean(KeyCode.LeftArrow, 7f);
        Run(0.1f);
        Assert.Equal(play_state.stopL, Gm.current_playState());

        // The dropping is spawned on the player during the stop. After leaning back it passes
        // behind (z < -4) without counting stat 11 or showing the overlay.
        TriggerItem poo = Spawn(play_item.pigeonpoo, Runner.position);
        Run(0.1f);
        Assert.True(poo.gameObject.activeSelf);
        Lean(KeyCode.RightArrow, 7f);

        Assert.True(RunUntil(() => !poo.gameObject.activeSelf, 5f));
        Assert.True(poo.transform.position.z < -4f);
        Assert.Equal(0f, Gm.m_StatsData.stats[11]);
        Assert.False(UIManager.instance.m_ObjPigeonPoo.activeSelf);
    }

    [Fact]
    public void A_junction_holds_the_run_until_the_player_leans_its_way()
    {
        ClearRun();
        // An _L on the centre lane is a junction that leads left; the map stops once it arrives.
        Lay(mapRoad._L, 1);

        Assert.True(RunUntil(() => Gm.m_mapSpeed == 0f, 15f));
        float held = Gm.m_StatsData.stats[2];
        // 4° right only reaches slowR, so the map stays held and the distance stat stops growing.
        Lean(KeyCode.RightArrow, 4f);
        Run(0.5f);
        Assert.Equal(play_state.slowR, Gm.current_playState());
        Assert.Equal(0f, Gm.m_mapSpeed);
        Assert.Equal(held, Gm.m_StatsData.stats[2]);

        // 8° left from 4° right leaves a 4° left lean, the junction's way, which releases the run.
        Lean(KeyCode.LeftArrow, 8f);
        Run(0.5f);
        Assert.True(Gm.mapX_L);
        Assert.True(Gm.m_mapSpeed > 0f);
        Assert.True(Gm.m_StatsData.stats[2] > held);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_lean_at_a_junction_moves_the_player_and_the_camera_one_lane_and_stops_there()
    {
        ClearRun();
        Gm.m_mapSpeedNormal = 1.5f; // 0.025 a frame sideways, past a 0.02 window
        float cameraX = Camera.main.transform.position.x;
        // A _CR junction with a _C one row behind it on the right lane, so the move has a lane to
        // go into.
        GameObject junction = Lay(mapRoad._CR, 1);
        Lay(mapRoad._C, 2, 1);
        Assert.True(RunUntil(() => junction.transform.position.z < 2f, 15f));
        Lean(KeyCode.RightArrow, 4f);

        // m_lineMoveOn turning on and then off brackets the sideways move. After it, the player
        // and the camera sit one lane over, the sideways speed is 0 and mapX_R is cleared.
        Assert.True(RunUntil(() => Gm.m_lineMoveOn, 5f));
        Assert.True(RunUntil(() => !Gm.m_lineMoveOn, 2f));
        Run(0.5f);

        Assert.Equal(Scenes.LaneX[2], Runner.position.x, 0.02f);
        Assert.Equal(cameraX + Scenes.LaneX[2], Camera.main.transform.position.x, 0.02f);
        Assert.Equal(0f, Gm.m_mapSpeedx);
        Assert.False(Gm.mapX_R);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0f, true)]
    [InlineData(4f, false)]
    public void A_dead_end_brings_Oops_and_HP_0_and_is_counted_unless_leaned_away_from(float lean, bool dies)
    {
        ClearRun();
        GameObject deadEnd = Lay(mapRoad._DeadCRL, 1);
        Assert.True(RunUntil(() => deadEnd.transform.position.z < 2f, 15f));
        // A lean of 0 keeps the player centred and hits the dead end. 4° left carries the player
        // off centre (|x| > 0.5), so HP never reaches 0.
        Lean(KeyCode.LeftArrow, lean);

        bool dead = RunUntil(() => Gm.m_playHeart <= 0f, 5f);

        Assert.Equal(dies, dead);
        if (dies)
        {
            // The extra 0.6 s lets the Oops overlay appear; the dead end is then saved as stat 9.
            Run(0.6f);
            Assert.True(UIManager.instance.m_ObjOops.activeSelf);
            Assert.True(Gm.playEnd());
            Assert.Equal(1f, Saved().statsdata.stats[9]);
        }
        else
        {
            Assert.True(Math.Abs(Runner.position.x) > 0.5f);
            Assert.False(Gm.playEnd());
            Assert.Equal(0f, Gm.m_StatsData.stats[9]);
        }
        Assert.Empty(Engine.Errors);
    }
}
