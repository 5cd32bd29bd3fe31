/*
 * Plays runs to their end and checks the revive offer, the coin and ad revives, the score board,
 * pause and the pause menu. RunAndDie starts a windless run, runs it for the given seconds, sets
 * HP to 0.1 so the drain ends it, and waits 3.5 s for the fall. DieFarEnough runs long enough for
 * the revive to be offered, and AssertRevived follows the countdown until the run is live again.
 * Advertisement.NextResult and Advertisement.Ready decide how an ad revive turns out.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RunTests : GameTest
{
    static GameManager Gm { get { return GameManager.instance; } }
    static UIManager Ui { get { return UIManager.instance; } }
    static ReviveManager Revive { get { return Ui.m_ObjRevive.GetComponent<ReviveManager>(); } }
    static ScoreBoardManager Board { get { return Ui.m_ObjScoreBoard.GetComponent<ScoreBoardManager>(); } }

    /// <summary>A calm run of the given seconds, then HP set low: the drain ends it and the fall takes 3 s.</summary>
    static void RunAndDie(float seconds)
    {
        Gm.m_maxWind = 0;
        StartRun();
        Run(seconds);
        Gm.m_playHeart = 0.1f;
        Run(3.5f);
        Assert.True(Gm.playEnd());
    }

    /// <summary>Past 5 m, so the revive is offered.</summary>
    static void DieFarEnough()
    {
        RunAndDie(8f);
        Assert.True(Ui.m_ObjRevive.activeSelf);
    }

    static void AssertRevived()
    {
        Assert.False(Ui.m_ObjRevive.activeSelf);
        Assert.True(Ui.m_ObjReviveCount.activeSelf);
        Assert.True(Gm.playEnd());
        // After 3.2 s the countdown is over: the run is live with nearly full HP, no score board,
        // and the distance growing again.
        Run(3.2f);
        Assert.False(Ui.m_ObjReviveCount.activeSelf);
        Assert.False(Gm.playEnd());
        Assert.True(Gm.m_playHeart > 95f);
        Assert.NotNull(Object.FindObjectOfType<Player>());
        Assert.False(Ui.m_ObjScoreBoard.activeSelf);
        float distance = Gm.m_StatsData.stats[2];
        Run(1f);
        Assert.True(Gm.m_StatsData.stats[2] > distance);
    }

    [Fact]
    public void A_run_ends_when_HP_runs_out_and_its_stats_and_coins_are_saved()
    {
        RunAndDie(12f);

        Player_GameData saved = Saved();
        Assert.True(Gm.m_haveMoney >= 1);
        Assert.Equal(Gm.m_haveMoney, saved.HaveMoney);
        // Stats are saved at the end of the run, with this run's distance stored both as stat 2
        // and as the best in stat 1.
        Assert.Equal(Gm.m_StatsData.stats[2], saved.statsdata.stats[2]);
        Assert.Equal(Gm.m_StatsData.stats[2], saved.statsdata.stats[1]);
        Assert.True(Ui.m_ObjRevive.activeSelf);
        Assert.False(Ui.m_ObjPause.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Reviving_for_coins_charges_the_price_and_restarts_the_run_after_the_countdown()
    {
        // 200 more than the price, so exactly 200 must remain after the charge.
        Data.HaveMoney = Revive.m_reviveMoney + 200;
        DieFarEnough();

        Revive.Btn_reviveMoney();

        Assert.Equal(200, Data.HaveMoney);
        AssertRevived();

        Gm.m_playHeart = 0.1f;
        Run(3.5f);
        Player_GameData saved = Saved();
        Assert.Equal(Gm.m_StatsData.stats[2], saved.statsdata.stats[1]);
        // When the revived run ends, its coins are added to the 200 left after the charge.
        Assert.Equal(200 + Gm.m_haveMoney, saved.HaveMoney);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(ShowResult.Finished)]
    [InlineData(ShowResult.Skipped)]
    public void Reviving_by_ad_revives_when_the_ad_is_watched_and_else_shows_the_score_board(ShowResult result)
    {
        Advertisement.NextResult = result;
        DieFarEnough();

        Revive.Btn_reviveFree();

        if (result == ShowResult.Finished)
        {
            AssertRevived();
        }
        else
        {
            Assert.False(Ui.m_ObjRevive.activeSelf);
            Assert.True(Ui.m_ObjScoreBoard.activeSelf);
        }
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 1)]
    public void A_revive_that_cannot_be_had_shows_its_notice_and_charges_nothing(bool forCoins, int notice)
    {
        // With no ad ready and one coin short, each button shows its own notice: index 0 for the
        // ad and 1 for coins. Nothing is charged, and after confirming the revive panel stays.
        Advertisement.Ready = false;
        Data.HaveMoney = Revive.m_reviveMoney - 1;
        DieFarEnough();

        if (forCoins)
        {
            Revive.Btn_reviveMoney();
        }
        else
        {
            Revive.Btn_reviveFree();
        }

        Assert.True(Revive.m_ObjFailConfirm.activeSelf);
        Assert.True(Revive.m_ObjFailConfirmText[notice].activeSelf);
        Assert.False(Revive.m_ObjFailConfirmText[1 - notice].activeSelf);
        Assert.Equal(Revive.m_reviveMoney - 1, Data.HaveMoney);
        Revive.Btn_FailConfirm();
        Run(3.5f);
        Assert.False(Revive.m_ObjFailConfirm.activeSelf);
        Assert.True(Ui.m_ObjRevive.activeSelf);
        Assert.True(Gm.playEnd());
    }

    [Fact]
    public void Cancelling_the_revive_shows_the_score_board()
    {
        DieFarEnough();

        Revive.Btn_reviveCancel();

        Assert.False(Ui.m_ObjRevive.activeSelf);
        Assert.True(Ui.m_ObjScoreBoard.activeSelf);
        Run(3.5f);
        Assert.True(Gm.playEnd());
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(0f, 331f)]
    [InlineData(5000f, 5000f)]
    public void The_score_board_shows_the_runs_score_and_saves_a_new_best(float bestBefore, float bestAfter)
    {
        Data.statsdata.stats[0] = bestBefore;
        StartRun();
        // 3.14 m is short of the revive distance, so the -1 HP goes straight to the score board. A
        // saved best of 0 is replaced by 331, while 5000 is kept.
        Gm.m_StatsData.stats[2] = 3.14f;
        Gm.m_StatsData.stats[5] = 1;
        Gm.m_haveMoney = 1;
        Gm.m_playHeart = -1f;
        Run(3.5f);

        Assert.False(Ui.m_ObjRevive.activeSelf);
        Assert.True(Ui.m_ObjScoreBoard.activeSelf);
        Assert.Equal("331", Board.m_TxScore.text);
        Assert.Equal("3.1 m ", Board.m_TxBestDist.text);
        Assert.Equal("1 X 100", Board.m_TxMoney.text);
        Assert.Equal(bestAfter, Saved().statsdata.stats[0]);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Pause_freezes_the_run_and_resume_lets_it_go_on()
    {
        StartRun();

        // Pausing sets timeScale to 0, so a second of steps changes neither the distance nor HP.
        Ui.Btn_Pause(true);
        float distance = Gm.m_StatsData.stats[2];
        float heart = Gm.m_playHeart;
        Run(1f);

        Assert.Equal(0f, Time.timeScale);
        Assert.True(Ui.m_ObjPauseMenu.activeSelf);
        Assert.False(Ui.m_ObjPause.activeSelf);
        Assert.Equal(distance, Gm.m_StatsData.stats[2]);
        Assert.Equal(heart, Gm.m_playHeart);

        Ui.Btn_Pause(false);
        Run(1f);

        Assert.Equal(1f, Time.timeScale);
        Assert.False(Ui.m_ObjPauseMenu.activeSelf);
        Assert.True(Ui.m_ObjPause.activeSelf);
        Assert.True(Gm.m_StatsData.stats[2] > distance);
        Assert.True(Gm.m_playHeart < heart);
    }

    [Fact]
    public void From_the_pause_menu_play_again_starts_a_fresh_run_and_home_goes_to_the_intro()
    {
        StartRun();
        Gm.m_playHeart = 40f;
        Ui.Btn_Pause(true);

        // Play again resets timeScale and starts a fresh run from the ready-go, with the distance
        // near 0 and HP near full.
        Ui.Btn_PlayAgain();
        Run(0.2f);

        Assert.Equal(1f, Time.timeScale);
        Assert.False(Gm.playEnd());
        Assert.True(Gm.m_StatsData.stats[2] < 0.2f);
        Assert.True(Gm.m_playHeart > 99f);
        Assert.True(Ui.m_ObjReadyGo.activeSelf);

        Run(2.5f);
        Ui.Btn_Pause(true);
        // Home from the pause menu restores timeScale, ends the run and returns to the intro.
        Ui.Btn_Home();
        Run(0.1f);

        Assert.Equal(1f, Time.timeScale);
        Assert.True(Gm.playEnd());
        Assert.True(Ui.m_Objstart.activeSelf);
        Assert.False(Ui.m_ObjInGame.activeSelf);
        Assert.False(Ui.m_ObjPauseMenu.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
