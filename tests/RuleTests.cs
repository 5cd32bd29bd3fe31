/*
 * Checks GameManager's tilt, turbo, HP and weather rules by holding keys on the stepped engine.
 * The wind is held at 0, so the lean comes only from the keys. Lean holds a key at 5° a second and
 * then runs 0.05 s more, so current_playState and m_mapSpeed have caught up before AssertState
 * reads them. The lean carries over from one call to the next, so the comments on the calls track
 * the running angle.
 */
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    const KeyCode Left = KeyCode.LeftArrow;
    const KeyCode Right = KeyCode.RightArrow;

    static GameManager Gm { get { return GameManager.instance; } }
    static UIManager Ui { get { return UIManager.instance; } }

    /// <summary>A run with the wind held at 0, so that only the keys lean the player.</summary>
    static void StartCalm()
    {
        Gm.m_maxWind = 0;
        StartRun();
    }

    /// <summary>Holds the key (5° a second, 0.25° each 0.05 s), lets go, and lets the state catch up.</summary>
    static void Lean(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Run(seconds);
        Input.SetKey(key, false);
        Run(0.05f);
    }

    static void AssertState(play_state state, float mapSpeed)
    {
        Assert.Equal(state, Gm.current_playState());
        Assert.Equal(mapSpeed, Gm.m_mapSpeed);
    }

    [Theory]
    [InlineData(Left, Right, play_state.slowL, play_state.stopL)]
    [InlineData(Right, Left, play_state.slowR, play_state.stopR)]
    public void Tilt_bands_slow_from_3_2_and_stop_from_6_2_and_hold_until_leaned_back_0_4_further(KeyCode lean, KeyCode back, play_state slow, play_state stop)
    {
        StartCalm();

        // The bands have hysteresis. Slow starts above 3.2 and ends only below 2.8, so 3.0 on the
        // way back is still slow. Stop starts above 6.2 and ends below 5.8. The map speed is 1
        // when centred, 0.5 when slow and 0 when stopped.
        Lean(lean, 0.6f);   // 3.0
        AssertState(play_state.center, 1f);
        Lean(lean, 0.05f);  // 3.25
        AssertState(slow, 0.5f);
        Lean(back, 0.05f);  // 3.0
        AssertState(slow, 0.5f);
        Lean(back, 0.05f);  // 2.75
        AssertState(play_state.center, 1f);

        Lean(lean, 0.65f);  // 6.0
        AssertState(slow, 0.5f);
        Lean(lean, 0.05f);  // 6.25
        AssertState(stop, 0f);
        Lean(back, 0.05f);  // 6.0
        AssertState(stop, 0f);
        Lean(back, 0.05f);  // 5.75
        AssertState(slow, 0.5f);
    }

    [Fact]
    public void On_the_phone_the_tilt_steers_and_the_roll_stops_at_the_10_degree_limit()
    {
        StartCalm();
        // On Android the accelerometer's x steers instead of the keys. At -0.25 the player settles
        // into slowL within 3 s; at 0.9 it goes past the stop band into stopR, and the roll holds
        // at an eulerAngles.z of 340.
        Application.platform = RuntimePlatform.Android;

        Input.acceleration = new Vector3(-0.25f, 0f, 0f);
        Run(3f);
        AssertState(play_state.slowL, 0.5f);

        Input.acceleration = new Vector3(0.9f, 0f, 0f);
        Run(1f);
        Assert.Equal(play_state.stopR, Gm.current_playState());
        Assert.Equal(340f, Object.FindObjectOfType<Player>().transform.eulerAngles.z, 1);
    }

    [Fact]
    public void Holding_LeftArrow_leans_5_degrees_a_second_counted_once()
    {
        StartCalm();
        Input.SetKey(Left, true);

        Run(0.4f);
        Assert.Equal(4f, Object.FindObjectOfType<Player>().transform.eulerAngles.z, 1);
        Assert.Equal(play_state.center, Gm.current_playState());

        Run(0.4f);
        Assert.Equal(8f, Object.FindObjectOfType<Player>().transform.eulerAngles.z, 1);
        Assert.Equal(play_state.slowL, Gm.current_playState());
    }

    [Theory]
    [InlineData(Left, Right, 5)]
    [InlineData(Right, Left, 6)]
    public void Holding_a_stop_3_s_adds_2_5_turbo_up_to_10_and_leaving_earlier_adds_nothing(KeyCode lean, KeyCode back, int stat)
    {
        GameObject gauge = stat == 5 ? Ui.m_ObjStopGageL : Ui.m_ObjStopGageR;
        StartCalm();
        // Four seconds of turbo leave the gauge at 6, below its cap of 10, so the stop bonus has
        // room to show.
        Ui.turboOn();
        Run(4f);
        Ui.turboOff();
        Assert.Equal(6f, Gm.m_turboGage, 1);

        // 1.4 s reaches 7°, a stop, and the gauge shows while it is held. Leaning back to 5° drops
        // to slow and hides the gauge, and the 1.5 s already held earns nothing.
        Lean(lean, 1.4f);   // 7: stop
        Run(1.5f);
        Assert.True(gauge.activeSelf);
        Lean(back, 0.4f);   // 5: slow
        Assert.False(gauge.activeSelf);
        Lean(lean, 0.4f);
        // A new hold of about 2.75 s still adds nothing. The next 0.6 s passes 3 s, adding 2.5 (6
        // to 8.5), counting the stat once and hiding the gauge.
        Run(2.3f);
        Assert.Equal(6f, Gm.m_turboGage, 1);
        Assert.Equal(0f, Gm.m_StatsData.stats[stat]);

        Run(0.6f);
        Assert.Equal(8.5f, Gm.m_turboGage, 1);
        Assert.Equal(1f, Gm.m_StatsData.stats[stat]);
        Assert.False(gauge.activeSelf);

        Lean(back, 0.4f);
        Lean(lean, 0.4f);
        Run(3f);
        // A second full hold would reach 11, so the gauge is clamped at 10.
        Assert.Equal(10f, Gm.m_turboGage);
        Assert.Equal(2f, Gm.m_StatsData.stats[stat]);
    }

    [Theory]
    [InlineData(Left, Right)]
    [InlineData(Right, Left)]
    public void Past_8_5_degrees_for_2_s_running_the_player_falls(KeyCode lean, KeyCode back)
    {
        StartCalm();
        // 1.75 s reaches 8.75° and shows the warning. Leaning back to 8.25° after 1.5 s hides it
        // and resets m_dropTimer to 0, so the later fall needs a fresh 2 s past 8.5°.
        Lean(lean, 1.75f);  // 8.75
        Assert.True(Ui.m_ObjDropWarning.activeSelf);
        Run(1.5f);
        Lean(back, 0.1f);   // 8.25
        Assert.False(Ui.m_ObjDropWarning.activeSelf);
        Assert.Equal(0f, Gm.m_dropTimer);

        Lean(lean, 0.1f);
        Run(1.6f);
        Assert.True(Ui.m_ObjDropWarning.activeSelf);
        Assert.False(Gm.playEnd());
        float y = Object.FindObjectOfType<Player>().transform.position.y;

        // This passes 2 s over the limit: the run ends, the player drops in y, and the score board
        // follows.
        Run(0.5f);
        Assert.True(Gm.playEnd());
        Run(0.5f);
        Assert.True(Object.FindObjectOfType<Player>().transform.position.y < y - 0.1f);
        Run(0.6f);
        Assert.True(Ui.m_ObjScoreBoard.activeSelf);
    }

    [Fact]
    public void Turbo_runs_only_centred_after_the_countdown_drains_1_a_second_and_freezes_when_empty()
    {
        Gm.m_maxWind = 0;
        Data.tutorial = true;
        Ui.Btn_gameStart();
        Run(1f);
        // Refused during the start countdown, and accepted once 2.5 s have passed.
        Ui.turboOn();
        Assert.False(Gm.m_turboOn);

        Run(1.5f);
        Ui.turboOn();
        Run(2f);
        // Two seconds of turbo drain the gauge from 10 to 8, shown as a fill of 0.8 at map speed
        // 1.5.
        Assert.Equal(8f, Gm.m_turboGage, 1);
        Assert.Equal(0.8f, Ui.m_Img_turbogage.fillAmount, 1);
        Assert.Equal(1.5f, Gm.m_mapSpeed);
        Assert.True(Ui.m_ObjTurboText.activeSelf);

        // A 4° lean is in the slow band. The gauge freezes where it is, the speed drops to 0.5,
        // and the freeze mark shows.
        Lean(Left, 0.8f);
        float gage = Gm.m_turboGage;
        Run(1f);
        Assert.Equal(gage, Gm.m_turboGage);
        Assert.Equal(0.5f, Gm.m_mapSpeed);
        Assert.True(Ui.m_ObjTurboFreeze.activeSelf);

        Lean(Right, 0.8f);
        // Back at the centre, a gauge of 1 drains to 0. Turbo turns off, the speed returns to 1,
        // and turboOn is refused while the gauge is empty.
        Gm.m_turboGage = 1f;
        Run(1.5f);
        Assert.Equal(0f, Gm.m_turboGage);
        Assert.False(Gm.m_turboOn);
        Assert.Equal(1f, Gm.m_mapSpeed);
        Assert.True(Ui.m_ObjTurboFreeze.activeSelf);
        Ui.turboOn();
        Assert.False(Gm.m_turboOn);

        // item_heartup(2) brings the gauge to 3.5, clears the freeze mark and allows turbo again;
        // NorTurbo then cuts it and locks it.
        Gm.item_heartup(2);
        Assert.Equal(3.5f, Gm.m_turboGage);
        Assert.False(Ui.m_ObjTurboFreeze.activeSelf);
        Ui.turboOn();
        Assert.True(Gm.m_turboOn);

        Gm.item_NorTurbo();
        Assert.False(Gm.m_turboOn);
        Assert.True(Ui.m_ObjTurboLock.activeSelf);
        Ui.turboOn();
        Assert.False(Gm.m_turboOn);
    }

    [Fact]
    public void HP_drains_1_a_second_warns_below_10_percent_and_ends_the_run_below_0()
    {
        StartCalm();
        float hp = Gm.m_playHeart;
        Run(2f);
        Assert.Equal(hp - 2f, Gm.m_playHeart, 2);
        Assert.Equal(Gm.m_playHeart / 100f, Ui.m_Img_heartgage.fillAmount, 3);

        // From 10.2 the warning is not yet shown after 0.1 s (10.1), but it is after 0.3 s (9.9),
        // below 10% of 100.
        Gm.m_playHeart = 10.2f;
        Run(0.1f);
        Assert.False(Ui.m_ObjWarning.activeSelf);
        Run(0.2f);
        Assert.True(Ui.m_ObjWarning.activeSelf);
        Gm.item_heartup(0);
        Run(0.05f);
        Assert.False(Ui.m_ObjWarning.activeSelf);

        // 0.3 HP is still above 0 after 0.25 s, and at or below 0 after 0.45 s, which ends the
        // run.
        Gm.m_playHeart = 0.3f;
        Run(0.25f);
        Assert.False(Gm.playEnd());
        Run(0.2f);
        Assert.True(Gm.playEnd());
    }

    [Theory]
    [InlineData(3)]
    [InlineData(1)]
    public void The_weather_rolls_at_10_s_and_rain_or_snow_turns_sunny_at_the_next_change_30_s_on(int seed)
    {
        StartCalm();
        Gm.m_weatherParticleTime = 300;
        // Held in the stop band so the map stands still while the clock reaches the weather roll.
        Lean(Left, 1.4f);
        Run(5.9f);
        Assert.Equal(weather.sunny, Gm.m_weather);
        Assert.True(Gm.m_ObjWeather[0].activeSelf);

        // Seeded so the roll is repeatable. shown is 1 for either rain and 2 otherwise, and
        // exactly that weather object must be active.
        Random.InitState(seed);
        Run(0.3f);
        weather wet = Gm.m_weather;
        int shown = wet == weather.rainy_light || wet == weather.rainy_heavy ? 1 : 2;
        Assert.NotEqual(weather.sunny, wet);
        for (int i = 0; i < Gm.m_ObjWeather.Length; i++)
        {
            Assert.Equal(i == shown, Gm.m_ObjWeather[i].activeSelf);
        }
        Lean(Right, 1.4f);
        Assert.Equal(play_state.center, Gm.current_playState());
        // In wet weather the centred speed stays below 1.
        Assert.True(Gm.m_mapSpeed < 1f);

        Lean(Left, 1.4f);
        // The wet weather lasts the next 26.5 s with its particles still below MaxEmission. A
        // second later it turns sunny and the centred speed is back to 1.
        Run(26.5f);
        Assert.Equal(wet, Gm.m_weather);
        WeatherCtrl particles = Gm.m_ObjWeather[shown].GetComponent<WeatherCtrl>();
        Assert.True(particles.m_emission < particles.MaxEmission);
        Run(1f);
        Assert.Equal(weather.sunny, Gm.m_weather);
        Assert.True(Gm.m_ObjWeather[0].activeSelf);
        Assert.False(Gm.m_ObjWeather[shown].activeSelf);
        Lean(Right, 1.4f);
        AssertState(play_state.center, 1f);
    }
}
