/*
 * Exercises the menu, language, sign-in, volume and Escape flows through the game's singletons and
 * a stepped engine. OpenMenu opens the menu, runs a few frames, then picks a tab. Press holds a
 * key for one engine step and releases it for the next, so the game sees a single press. Tests set
 * Data and the stats before opening the menu, since it reads them when opened, and most of them
 * end by checking that Engine.Errors is empty. Sign-in results and reported scores are read back
 * from PlayGamesPlatform.Instance, and its SignInFails flag makes the next sign-in fail.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static MenuManager OpenMenu(int tab)
    {
        UIManager.instance.Btn_menuOn();
        // The short run lets the opening take effect before the MenuManager is fetched and a tab
        // is chosen.
        Run(0.05f);
        MenuManager menu = UIManager.instance.m_Objmenu.GetComponent<MenuManager>();
        menu.menu_ChoiceButton(tab);
        return menu;
    }

    static void Press(KeyCode key)
    {
        // Releasing the key on a second step keeps it from staying held into the next Press, which
        // would not count as a new press.
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    [Fact]
    public void Claiming_a_goal_pays_its_reward_saves_it_and_moves_to_the_next_level()
    {
        // A stat of 12 makes goal 5 claimable while goal 6 stays hidden. It is saved before the
        // menu opens, so the menu builds its list from it.
        Data.statsdata.stats[5] = 12;
        SaveManager.instance.saveData();
        MenuManager menu = OpenMenu(0);
        Assert.True(menu.m_ObjGoalsList[5].activeSelf);
        Assert.False(menu.m_ObjGoalsList[6].activeSelf);

        // The reward is paid and saved at claim time, before the confirm: the saved data already
        // has 50 coins and level 0 of goal 5 marked done.
        menu.Btn_goalsReward(5);

        Assert.True(menu.m_ObjRewardConfirm.activeSelf);
        Assert.Equal(" X 50", menu.m_TxGoalGold.text);
        Player_GameData saved = Saved();
        Assert.Equal(50, saved.HaveMoney);
        Assert.True(saved.missionlevelCheck[5].success[0]);

        // Confirming hides the dialog and the claimed goal, and the goal's text moves on to the
        // next level's target of 20.
        menu.Btn_goalsRewardConfirm();

        Assert.False(menu.m_ObjRewardConfirm.activeSelf);
        Assert.False(menu.m_ObjGoalsList[5].activeSelf);
        Assert.Equal("Stops left 20", menu.m_TxGoalList[5].text);
        Assert.Equal("50", menu.m_TxPlayerMoney.text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_dead_end_in_a_run_is_counted_so_its_goal_can_be_claimed()
    {
        StartRun();
        // The dead-end item ends the run within a second. Stat 9 is saved as 1, which is enough to
        // make goal 9 claimable.
        GameManager.instance.item_dead();
        Run(1f);

        Assert.True(GameManager.instance.playEnd());
        Assert.Equal(1f, Saved().statsdata.stats[9]);
        MenuManager menu = OpenMenu(0);
        Assert.True(menu.m_ObjGoalsList[9].activeSelf);
    }

    [Fact]
    public void The_stats_tab_shows_the_saved_stats()
    {
        // The stats tab shows index 1 with two decimals and an "m" suffix (12.5 becomes "12.50m"),
        // and indexes 0 and 9 as plain integers.
        Data.statsdata.stats[0] = 4200;
        Data.statsdata.stats[1] = 12.5f;
        Data.statsdata.stats[9] = 3;

        MenuManager menu = OpenMenu(4);

        Assert.True(menu.m_ObjMenuList[4].activeSelf);
        Assert.False(menu.m_ObjMenuList[0].activeSelf);
        Assert.Equal("4200", menu.m_TxStatsList[0].text);
        Assert.Equal("12.50m", menu.m_TxStatsList[1].text);
        Assert.Equal("3", menu.m_TxStatsList[9].text);
    }

    [Fact]
    public void The_language_buttons_switch_the_screen_texts_and_the_saved_language()
    {
        MenuManager menu = OpenMenu(1);
        Assert.Equal("Start", UIManager.instance.m_TxLanguage[0].text);

        // Choosing Korean rewrites the intro and quit texts and sets Data.Language. It also
        // disables its own button and shows m_ImgLanguageBack, which is gone a second later.
        menu.Btn_korean();

        Assert.Equal("게임 시작", UIManager.instance.m_TxLanguage[0].text);
        Assert.Equal("게임을 종료하시겠습니까?", UIManager.instance.m_TxLanguage[5].text);
        Assert.Equal(language.korean, Data.Language);
        Assert.False(menu.m_BtnKr.enabled);
        Assert.True(menu.m_ImgLanguageBack.enabled);
        Run(1f);
        Assert.False(menu.m_ImgLanguageBack.enabled);
        // Reopening tab 0 checks that goal texts built after the switch use the new language too.
        menu.menu_ChoiceButton(0);
        Assert.Equal("점수 1000", menu.m_TxGoalList[0].text);

        menu.Btn_english();

        Assert.Equal("Start", UIManager.instance.m_TxLanguage[0].text);
        Assert.Equal(language.english, Data.Language);
        Assert.True(menu.m_BtnKr.enabled);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_saved_Korean_choice_is_the_language_of_the_next_start()
    {
        OpenMenu(1).Btn_korean();
        // Saved before Restart, so the next start loads the Korean texts.
        SaveManager.instance.saveData();

        Restart();

        Assert.Equal("게임 시작", UIManager.instance.m_TxLanguage[0].text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Sign_out_and_sign_in_switch_the_Google_buttons()
    {
        MenuManager menu = OpenMenu(2);
        Assert.True(menu.m_ObjGPGSLogout.activeSelf);

        // Signing out hides the leaderboard and achievement buttons along with logout, and shows
        // login.
        menu.google_SignOut();

        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.True(menu.m_ObjGPGSLogin.activeSelf);
        Assert.False(menu.m_ObjGPGSLogout.activeSelf);
        Assert.False(menu.m_ObjGPGSLeaderboard.activeSelf);
        Assert.False(menu.m_ObjGSGSAchievement.activeSelf);

        menu.google_SignIn();

        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.False(menu.m_ObjGPGSLogin.activeSelf);
        Assert.True(menu.m_ObjGPGSLogout.activeSelf);
        Assert.True(menu.m_ObjGPGSLeaderboard.activeSelf);
        Assert.True(menu.m_ObjGSGSAchievement.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_failed_sign_in_shows_loginFailed_for_a_moment()
    {
        // past the start's cloud load, which retries the sign-in while signed out
        Run(2.5f);
        MenuManager menu = OpenMenu(2);
        menu.google_SignOut();
        // Set after the sign-out, so the next sign-in fails. The failure notice shows, the login
        // button stays, and the notice is hidden within two seconds.
        PlayGamesPlatform.SignInFails = true;

        menu.google_SignIn();

        Assert.True(menu.m_ObjLoginfailed.activeSelf);
        Assert.True(menu.m_ObjGPGSLogin.activeSelf);
        Run(2f);
        Assert.False(menu.m_ObjLoginfailed.activeSelf);
    }

    [Fact]
    public void Opening_the_menu_signed_in_reports_scores_and_achievements_and_its_buttons_show_them()
    {
        PlayGamesPlatform platform = PlayGamesPlatform.Instance;
        // Set before the menu opens, because opening tab 2 while signed in reports them: stats 0
        // and 2 go to the score and distance leaderboards, and five achievements are unlocked.
        Data.statsdata.stats[0] = 5000;
        Data.statsdata.stats[1] = 8000;
        Data.statsdata.stats[2] = 300;
        Data.statsdata.stats[6] = 800;
        Data.HaveCharacter[2] = true;

        MenuManager menu = OpenMenu(2);

        Assert.Equal(5000, platform.Scores["LEADERBOARD_ID_SCORE"]);
        Assert.Equal(300, platform.Scores["LEADERBOARD_ID_DISTANCE"]);
        Assert.Equal(new[] { "CgkIn_rq3cMfEAIQBg", "CgkIn_rq3cMfEAIQBw", "CgkIn_rq3cMfEAIQDA", "CgkIn_rq3cMfEAIQDQ", "CgkIn_rq3cMfEAIQFA" },
            new System.Collections.Generic.SortedSet<string>(platform.Achievements.Keys, System.StringComparer.Ordinal));

        menu.google_achievement();
        menu.google_Leaderboard();

        Assert.Equal(1, platform.AchievementsUIShown);
        Assert.Equal(1, platform.LeaderboardUIShown);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void The_volume_sliders_set_the_volumes_and_the_settings()
    {
        SoundManager_wire sound = SoundManager_wire.instance;

        // Setting the slider values alone is enough: the change reaches SoundManager's static
        // volumes, the first music source and the saved settings without any other call.
        sound.m_SoundSlider.value = 0.3f;
        sound.m_MusicSlider.value = 0.6f;

        Assert.Equal(0.3f, SoundManager.SoundVolume);
        Assert.Equal(0.6f, SoundManager.MusicVolume);
        Assert.Equal(0.6f, sound.m_MusicAudioSources[0].volume);
        Assert.Equal(0.3f, Data.setdata.SounVolume);
        Assert.Equal(0.6f, Data.setdata.MusicVolume);
    }

    [Fact]
    public void Escape_closes_the_innermost_dialog_and_toggles_quit_on_the_intro()
    {
        UIManager ui = UIManager.instance;
        ui.Btn_storeOn();
        Run(0.05f);
        // The recover confirm gives the first Escape a nested dialog to close.
        ui.m_storeMgr.Btn_recover();

        // Escape closes only the innermost layer: first the confirm, then the store, and neither
        // step shows the quit dialog.
        Press(KeyCode.Escape);
        Assert.False(ui.m_storeMgr.m_ObjBuyConfirm.activeSelf);
        Assert.True(ui.m_Objstore.activeSelf);

        Press(KeyCode.Escape);
        Assert.False(ui.m_Objstore.activeSelf);
        Assert.False(ui.m_ObjQuitConfirm.activeSelf);

        ui.Btn_menuOn();
        Press(KeyCode.Escape);
        Assert.False(ui.m_Objmenu.activeSelf);
        Assert.False(ui.m_ObjQuitConfirm.activeSelf);

        // With nothing open on the intro, Escape toggles the quit confirm, first on and then off.
        Press(KeyCode.Escape);
        Assert.True(ui.m_ObjQuitConfirm.activeSelf);
        Press(KeyCode.Escape);
        Assert.False(ui.m_ObjQuitConfirm.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
