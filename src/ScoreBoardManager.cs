/*
 * Shows the results of a finished run, computes its score and keeps the best score in the save. On
 * enable it fills the labels from GameManager's run statistics and money, resets the map and may
 * show an interstitial ad. Its buttons return to the intro, restart the game, or open the menu on
 * its goals tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoardManager : MonoBehaviour
{
    public Text m_TxBestDist;
    public Text m_TxBestTurboDist;
    public Text m_TxMoney;
    public Text m_TxStopLeft;
    public Text m_TxStopRight;
    public Text m_TxWoodCross;
    public Text m_TxWallCross;
    public Text m_TxPigeonPoo;
    public Text m_TxScore;
    int m_iScore;
    /// <summary>
    /// Counts runs scoring above 1000 while this component lives; it resets to 0 when an ad is
    /// shown.
    /// </summary>
    int m_AdCount;

    /// <summary>
    /// 점수계산
    /// </summary>
    public int m_iScoreDist = 10;
    public int m_iScoreTurboDist = 10;
    public int m_iScoreMoney = 100;
    public int m_iScoreStop = 200;
    public int m_iScoreWood = 300;
    public int m_iScoreWall = 400;
    public int m_iScorePigeon = 500;
    private string m_strBy = " X ";
    private string m_strMeter = " m ";

    private void OnEnable()
    {
        boardOpen(GameManager.instance.m_StatsData, GameManager.instance.m_haveMoney);
        GameManager.instance.map_Reset(GameManager.instance.m_GameData.m_PlayMapNumber);
        SoundManager_wire.instance.StopMusic(0);
        // Called after boardOpen so that m_iScore holds this run's score.
        ad_check();
    }

    private void Update()
    {
        //뒤로가기 버튼 누르면
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Btn_close();
        }
    }

    private void ad_check()
    {
        if (m_iScore > 1000)
        {
            m_AdCount++;
        }
        if(m_AdCount > 3)
        {
            // Range(0, 3) on ints returns 0, 1 or 2, so once more than three high-scoring runs are
            // counted, an ad shows in two of three cases.
            int a = Random.Range(0, 3);
            if (a % 3 != 0)
            {
                AdsManager_AdMob.instance.ShowInterstitialAd();
                m_AdCount = 0;
            }
        }
    }

    public void boardOpen(statsData stats, int money)
    {
        m_TxBestDist.text = statsEnter(stats.stats[2], 2) + m_strMeter;
        m_TxBestTurboDist.text = statsEnter(stats.stats[4],4) + m_strMeter;
        m_TxMoney.text = money.ToString() + m_strBy + m_iScoreMoney.ToString();
        m_TxStopLeft.text = statsEnter(stats.stats[5], 5) + m_strBy + m_iScoreStop;
        m_TxStopRight.text = statsEnter(stats.stats[6], 6) + m_strBy + m_iScoreStop;
        m_TxWoodCross.text = statsEnter(stats.stats[7], 7) + m_strBy + m_iScoreWood;
        m_TxWallCross.text = statsEnter(stats.stats[8], 8) + m_strBy + m_iScoreWall;
        m_TxPigeonPoo.text = statsEnter(stats.stats[11], 11) + m_strBy + m_iScorePigeon;

        // Distances are rounded to one decimal before weighting. Example: distance 123.46 becomes
        // 123.5, worth 1235 at 10 per metre; adding 3 coins at 100 and one wood crossing at 300
        // gives 1835. The float total is truncated to int.
        m_iScore = (int)((Mathf.Round(stats.stats[2] * 10) * .1f) * m_iScoreDist + (Mathf.Round(stats.stats[4] * 10) * .1f) * m_iScoreTurboDist + money * m_iScoreMoney +
        stats.stats[5] * m_iScoreStop + stats.stats[6] * m_iScoreStop + stats.stats[7] * m_iScoreWood + stats.stats[8] * m_iScoreWall + stats.stats[11] * m_iScorePigeon);
        m_TxScore.text = statsEnter(m_iScore, 0);

        // stats[0] in the save holds the best score; it is overwritten and saved only when beaten.
        if (SaveManager.instance.m_playerGameData.statsdata.stats[0] < m_iScore)
        {
            SaveManager.instance.m_playerGameData.statsdata.stats[0] = m_iScore;
            SaveManager.instance.saveData();
        }
    }

    //미터기 숫자만 소수점 첫째자리로 뜨고 나머지는 정수로
    public string statsEnter(float stats, int index)
    {
        // Indices 1 to 4 get one decimal; the score passes index 0, so it prints as a plain
        // integer.
        if (index > 0 && index < 5)
        {
            return stats.ToString("N1");
        }else
        {
            return stats.ToString();
        }
    }

    public void Btn_close()
    {
        gameObject.SetActive(false);
        UIManager.instance.intro_start();
        SoundManager_wire.instance.PlaySound(2);
        SoundManager_wire.instance.StopMusic(1);
        SoundManager_wire.instance.StopSound(21);
    }
    public void Btn_playAgain()
    {
        gameObject.SetActive(false);
        GameManager.instance.gameStart();
        SoundManager_wire.instance.PlaySound(2);
    }
    
    public void Btn_goalsReward()
    {
        Btn_close();
        UIManager.instance.m_Objmenu.SetActive(true);
        // SendMessage calls menu_ChoiceButton(0) on the menu object's components, selecting the
        // goals tab; DontRequireReceiver keeps it from logging an error when no component has that
        // method.
        UIManager.instance.m_Objmenu.SendMessage("menu_ChoiceButton", 0, SendMessageOptions.DontRequireReceiver);
        SoundManager_wire.instance.PlaySound(2);
    }
}
