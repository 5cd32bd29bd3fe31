/*
 * Holds mission goal tables as a scene singleton. Awake creates 16 missionData entries, each with
 * m_missionCount goal slots, one per level. Start fills them through CSVReader.Read from the file
 * named in m_missionDB_CSVfile_string, one column per entry. Entries 0 to 14 are goals compared
 * against the player's stats at the same index, and entry 15 holds each level's reward. Goal
 * queries made before Start read zeros.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : MonoBehaviour
{

    //싱글톤 변수
    public static MissionManager instance = null;

    //db 파일 경로
    public string m_missionDB_CSVfile_string;

    //미션 리스트
    public missionData[] m_missionlist = new missionData[16];
    public int m_missionCount = 20;

    private void Awake()
    {
        // A duplicate destroys itself and returns before reallocating, so the first instance's
        // tables stay in use.
        if (MissionManager.instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            MissionManager.instance = this;
        }

        // The array is reallocated here, so entries set in the Inspector are replaced; iGoals has
        // to be sized before missionDataParsing writes to it, which Start guarantees by running
        // after Awake.
        m_missionlist = new missionData[16];
        for (int i = 0; i < m_missionlist.Length; i++)
        {
            m_missionlist[i].iGoals = new int[m_missionCount];
        }
    }

    void Start()
    {
        missionDataParsing();
    }

    //미션 체크
    public bool missionComplete_check(int number, int level)
    {
        // number selects both the stat and the mission, so the stat order must follow entry order;
        // equality counts as complete, e.g. stat 100 against goal 100 returns true.
        if (SaveManager.instance.m_playerGameData.statsdata.stats[number] >= m_missionlist[number].iGoals[level])
        {
            return true;
        }
        return false;
    }

    //미션 체크 반환
    public int mission_goal(int number, int level)
    {
        return m_missionlist[number].iGoals[level];
    }

    //미션 완료 조각 반환
    public int missionComplete_Reward(int level)
    {
        // The reward for a level is read from entry 15, which is filled from the reward column.
        return m_missionlist[15].iGoals[level];
    }

    #region csv
    //CSV 파일 파싱
    public void missionDataParsing()
    {
        //받아오는 데이터
        List<Dictionary<string, object>> data = CSVReader.Read(m_missionDB_CSVfile_string);

        for (int i = 0; i < m_missionCount; i++)
        {
            // CSV row i + 1 feeds level i, so row 0 is skipped and the file needs at least
            // m_missionCount + 1 rows; the (int) cast unboxes, so each cell must already hold a
            // boxed int.
            m_missionlist[0].iGoals[i] = (int)data[i + 1]["Score"];
            m_missionlist[1].iGoals[i] = (int)data[i + 1]["TotalDist"];
            m_missionlist[2].iGoals[i] = (int)data[i + 1]["BestDist"];
            m_missionlist[3].iGoals[i] = (int)data[i + 1]["TurboDist"];
            m_missionlist[4].iGoals[i] = (int)data[i + 1]["BestTurboDist"];
            m_missionlist[5].iGoals[i] = (int)data[i + 1]["StopLeft"];
            m_missionlist[6].iGoals[i] = (int)data[i + 1]["StopRight"];
            m_missionlist[7].iGoals[i] = (int)data[i + 1]["WoodCross"];
            m_missionlist[8].iGoals[i] = (int)data[i + 1]["WallCross"];
            m_missionlist[9].iGoals[i] = (int)data[i + 1]["DeadEndCount"];
            m_missionlist[10].iGoals[i] = (int)data[i + 1]["Pigeon"];
            m_missionlist[11].iGoals[i] = (int)data[i + 1]["Pigeonpoo"];
            m_missionlist[12].iGoals[i] = (int)data[i + 1]["Hamberger"];
            m_missionlist[13].iGoals[i] = (int)data[i + 1]["Steak"];
            m_missionlist[14].iGoals[i] = (int)data[i + 1]["drink"];
            m_missionlist[15].iGoals[i] = (int)data[i + 1]["reward"];
        }
    }

    #endregion
}
