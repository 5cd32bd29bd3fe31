/*
 * Drives the main menu panel: switching among its tab objects, the goals tab with progress and
 * rewards, the statistics tab, the language toggle and the Google Play Games buttons. Each enable
 * refreshes the language button alpha, the selected tab, the sign-in dependent buttons and the
 * money label. The goals tab is rebuilt from SaveManager's per-goal success flags; claiming a
 * reward writes to the save and opens a popup, and confirming that popup rebuilds the list. Label
 * text captured by goal_language is the base that goalsOpen appends targets to, so it is captured
 * again after each language change. While the reward popup is open, m_popup makes Escape confirm
 * it instead of closing the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System.Collections.Generic;
public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set and cleared by goalRewardPopup; while true, Update treats Escape as the popup's confirm
    /// instead of closing the whole menu.
    /// </summary>
    public bool m_popup;                    //팝업창에 따른 뒤로가기 버튼 차단 체크용

    public GameObject m_ObjRewardConfirm;   //목표 달성 등록 창 활성화 방법
    public Text m_TxGoalReward;             // 목표 달성 팝업Text 변환
    public Text m_TxGoalGold;               // 목표 달성 팝업Text 변환
    public Text m_TxPlayerMoney;            //총 한 개수 텍스트 변환      
    private string m_strGoalReward;
    /// <summary>
    /// Set on the first OnEnable so goal_language runs only once there; later captures come from
    /// change_language after each language switch.
    /// </summary>
    private bool m_goalOpen;                //목표 언어 최초 한번 만 등록하기 위해 체크용

    //언어
    public Button m_BtnKr;
    public Button m_BtnEn;
    public GameObject m_ObjLanguageBack;
    public Image m_ImgLanguageBack;

    // 구글 연결 버튼 모음
    public GameObject m_ObjGPGSLogin;
    public GameObject m_ObjGPGSLogout;
    public GameObject m_ObjGPGSLeaderboard;
    public GameObject m_ObjGSGSAchievement;
    public GameObject m_ObjLoginfailed;

    #region 메뉴
    public GameObject[] m_ObjMenuList = new GameObject[5];
    public Button[] m_BtnMenuList = new Button[5];
    /// <summary>
    /// Tab shown on enable and kept across reopens; it starts at 1, so the goals tab (0) is not
    /// built during the first OnEnable, which Unity runs before Start fills m_BtnGoalList.
    /// </summary>
    private int m_selectedindex = 1;
    #endregion
    #region 목표
    public GameObject[] m_ObjGoalsList = new GameObject[15];

    /// <summary>
    /// Filled in Start from the Button on each goal object; goals_Show disables an entry once its
    /// goal has no levels left.
    /// </summary>
    private Button[] m_BtnGoalList = new Button[15];

    public Image[] m_ImgGoalList = new Image[15];
    public Text[] m_TxGoalList = new Text[15];
    public Text[] m_TxGoalBtnList = new Text[15];
    public Text[] m_TxFillAmountList = new Text[15];
    /// <summary>
    /// Per goal, the level index currently offered; goalsOpen sets it and Btn_goalsReward reads it
    /// to pay and mark that level.
    /// </summary>
    public int[] m_iCompleteLevel = new int[15];            // 이미지 사진, text 버튼 활성화 유무, reward 버튼 활성화 유무, 비교할 미션 번호

    /// <summary>
    /// Goal labels as captured by goal_language, without the target number that goalsOpen appends.
    /// </summary>
    private string[] m_strGoalListOrigin = new string[15];  // 원본 Text
    private string m_strPercent = "%";                      // 목표1~5
    private string m_strTemp = " ";                         // 목표1~5용
    private string m_strComplete = "Complete";              // 목표 완료용
    private string m_strBy = " X ";                         // 목표 달성 금액
    private string m_strMeter = "m";                        // 스탯 미터기
    #endregion
    private float m_fadetimer=1;
    #region 스탯
    public Text[] m_TxStatsList = new Text[15];
    #endregion

    void Start()
    {
        //언어조정시 이미지 팝업창 배경 활성화유무 판단
        m_ObjLanguageBack.SetActive(true);
        // The background object stays active but its image is hidden until change_language runs
        // the fade.
        m_ImgLanguageBack.enabled = false;
        m_ObjLoginfailed.SetActive(false);

        for (int i = 0;i < m_BtnGoalList.Length; i++)
        {
            // Expects every slot of m_ObjGoalsList to hold an object with a Button component.
            m_BtnGoalList[i] = m_ObjGoalsList[i].GetComponent<Button>();
        }
    }

    //Menu가 열리면 발동
    private void OnEnable()
    {
        if(m_goalOpen.Equals(false))            //goal의 언어설정을 최초 한번만 진행하기 위해!
        {
            m_goalOpen = true;
            goal_language();
        }

        //언어 설정 활성화 버튼 유무
        if (Language.instance.m_language == language.english)
        {
            // These alpha pairs match what Btn_english and Btn_korean set, so reopening the menu
            // shows the same button state as the last language press.
            m_BtnKr.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 1f);
            m_BtnEn.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 0.5f);
        }
        else if (Language.instance.m_language == language.korean)
        {
            m_BtnKr.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 0.5f);
            m_BtnEn.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 1f);
        }

        menu_select(m_selectedindex);

        // When signed in, achievements are pushed and the best score (stats[0]) and stats[2] are
        // reported; the cast to long drops any fraction.
        if(Social.localUser.authenticated.Equals(true))                     //로그인이 되어있으면
        {
            GPGS_loginout_OnOff(true);
            GPGSManager.instance.UnlockAchievement_move();
            GPGSManager.instance.UnlockAchievement_character();
            GPGSManager.instance.UnlockAchievement_centering();
            GPGSManager.instance.ReportScore((long)SaveManager.instance.m_playerGameData.statsdata.stats[0], "LEADERBOARD_ID_SCORE");
            GPGSManager.instance.ReportScore((long)SaveManager.instance.m_playerGameData.statsdata.stats[2], "LEADERBOARD_ID_DISTANCE");
        }else
        {
            GPGS_loginout_OnOff(false);
        }
        moneyText();
    }

    void Update()
    {
        //뒤로가기 버튼 누르면
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // With the reward popup open, Escape acts as its confirm button, which rebuilds the
            // goal list and the money label.
            if (m_popup.Equals(true))
            {
                m_popup = false;
                Btn_goalsRewardConfirm();
            }else
            {
                close();
            }
        }
    }

    // Menu Button
    public void menu_ChoiceButton(int index)
    {
        m_selectedindex = index;
        menu_select(index);
        SoundManager_wire.instance.PlaySound(1);
    }

    // Menu Button 
    public void menu_select(int index)
    {
        // At most one tab is active afterwards; an index outside the array hides them all. Goals
        // (0) and stats (4) are rebuilt each time they are selected, so they reflect the current
        // save data.
        for(int i=0;i<m_ObjMenuList.Length;i++)
        {
            if(i==index)
            {
                m_ObjMenuList[i].SetActive(true);           //오브젝트 활성화 판단
                //스탯창 최초진입시 스탯 데이터 등록
                if (index == 4)
                {
                    stats();
                } else if (index == 0)
                {
                    goalsOpen();
                }
            }else
            {
                m_ObjMenuList[i].SetActive(false);
            }
        }
    }

    public void close()
    {
        UIManager.instance.m_Objmenu.SetActive(false);
        GameManager.instance.PlayerSetting();
        SoundManager_wire.instance.PlaySound(2);
    }

    #region 목표 달성
    public void goalsOpen()
    {
        for (int i = 0; i < m_ObjGoalsList.Length; i++)
        {
            m_ObjGoalsList[i].SetActive(false);
        }

        // Closes any reward popup still open, which also clears m_popup.
        goalRewardPopup(false);     //마지막 활성화 상태 종료

        // For each goal, scans its level flags for the first unclaimed level and shows only that
        // one; a goal whose flags are all true stays hidden. Example: success = {true, true,
        // false, ...} shows level 2 with its target appended to the label.
        for (int i = 0; i < SaveManager.instance.m_playerGameData.missionlevelCheck.Length; i++)
        {
            for(int j = 0;  j < SaveManager.instance.m_playerGameData.missionlevelCheck[i].success.Length; j++)
            {
                if(SaveManager.instance.m_playerGameData.missionlevelCheck[i].success[j].Equals(false))
                {
                    goals_Show(i, j);
                    // A first unclaimed index at or past m_missionCount is the completed case in
                    // goals_Show; the stored level and the label are left unchanged then.
                    if (j < MissionManager.instance.m_missionCount)
                    {
                        m_iCompleteLevel[i] = j;
                        m_TxGoalList[i].text = m_strGoalListOrigin[i] + m_strTemp + MissionManager.instance.mission_goal(i, j).ToString();
                    }
                    break;
                }
            }
        }
    }

    //목표달성 체크
    public void goals_Show(int goalNumber, int level)
    {
        // Three outcomes: past the last level the object is shown with the Complete label and its
        // button disabled; an unmet target leaves the object hidden and only updates progress; a
        // met target shows the object so the reward can be claimed.
        if (level >= MissionManager.instance.m_missionCount)        // 목표 레벨 끝에 도달 했으면 표시 후 종료
        {
            goalsRewardBtn_Open(goalNumber);
            m_TxGoalBtnList[goalNumber].text = m_strComplete;
            m_BtnGoalList[goalNumber].enabled = false;
        }else if (MissionManager.instance.missionComplete_check(goalNumber, level).Equals(false))
        {
            goals_imagefill(goalNumber, (int)SaveManager.instance.m_playerGameData.statsdata.stats[goalNumber], MissionManager.instance.m_missionlist[goalNumber].iGoals[level]);
        }else
        {
            goalsRewardBtn_Open(goalNumber);
        }
    }

    //목표치 이미지 채우기 조정
    public void goals_imagefill(int goalNumber, int stats, int igoal)
    {
        // These goals skip the bar and the percentage; goal_language copies goal 2's fill text
        // into slots 0 and 4.
        if (goalNumber == 0 || goalNumber == 2 || goalNumber == 4)                // 0번 point, 2번 돈, 4번 거리는 이미지 대신 숫자 진행표시
        {
            return;
        }

        float result;

        if (stats == 0)                                                         //값을 0으로 나누면 오류나는걸 방지하기 위해
        {
            result = 0;
        }else
        {
            // Example: stats 30 against a target of 120 gives 0.25, a quarter-filled bar and
            // "25%"; values over the target give ratios above 1 and percentages over 100.
            result = (float)stats / igoal;
        }

        m_ImgGoalList[goalNumber].fillAmount = result;                          //이미지 진행상황 채우기
        m_TxFillAmountList[goalNumber].text = ((result*100f).ToString("N0") + m_strPercent);        // 진행 수치 표시
    }

    //목표 달성 달성창 Obj_on
    public void goalsRewardBtn_Open(int goalNumber)
    {
        m_ObjGoalsList[goalNumber].SetActive(true);
    }

    public void Btn_goalsReward(int goalNumber)
    {
        goalRewardPopup(true);

        // The reward amount depends only on the level index, not on which goal was claimed; the
        // flag is set and the save written before the popup texts are filled.
        SaveManager.instance.m_playerGameData.HaveMoney += MissionManager.instance.missionComplete_Reward(m_iCompleteLevel[goalNumber]);
        SaveManager.instance.m_playerGameData.missionlevelCheck[goalNumber].success[m_iCompleteLevel[goalNumber]] = true;
        SaveManager.instance.saveData();

        m_TxGoalReward.text = m_strGoalReward;
        m_TxGoalGold.text = m_strBy + MissionManager.instance.missionComplete_Reward(m_iCompleteLevel[goalNumber]).ToString();
        SoundManager_wire.instance.PlaySound(2);
    }

    public void Btn_goalsRewardConfirm()
    {
        // The list is rebuilt only here, so the claimed goal moves to its next level once the
        // popup is confirmed; goalsOpen also closes the popup.
        goalsOpen();
        moneyText();
        SoundManager_wire.instance.PlaySound(2);
    }

    public void goal_language()
    {
        // Goals 0 and 4 take goal 2's fill text, and every button label copies button 0, so only
        // those source labels need translated text.
        string temp = m_TxFillAmountList[2].text;
        m_TxFillAmountList[0].text = temp;
        m_TxFillAmountList[4].text = temp;

        temp = m_TxGoalBtnList[0].text;
        //목표 메뉴 내용물 텍스트에 반영
        for (int i = 1; i < m_TxGoalBtnList.Length; i++)
        {
            m_TxGoalBtnList[i].text = temp;
        }

        // Snapshot of the current labels; goalsOpen appends to this copy, so repeated opens do not
        // stack target numbers.
        for (int i = 0; i < m_strGoalListOrigin.Length; i++)
        {
            m_strGoalListOrigin[i] = m_TxGoalList[i].text;
        }

        m_strGoalReward = m_TxGoalReward.text;
    }
    #endregion

    // 목표달성 팝업창 활성화 여부
    public void goalRewardPopup(bool OnOff)
    {
        m_ObjRewardConfirm.SetActive(OnOff);                        //팝업 창 활성화 유무
        m_popup = OnOff;                                            // 팝업창에 따른 뒤로가기 버튼 차단 체크
    }

    //플레이어 총 소지금 조정
    public void moneyText()
    {
        m_TxPlayerMoney.text = SaveManager.instance.m_playerGameData.HaveMoney.ToString();
    }

    //튜토리얼 진입시
    public void Btn_tutorial()
    {
        SceneManager.LoadScene("tutorial");
        SoundManager_wire.instance.StopMusic(0);
        SoundManager_wire.instance.PlaySound(2);
    }

    #region 언어설정
    //언어 설정
    public void Btn_korean()
    {
       m_BtnKr.enabled = false;
       m_BtnEn.enabled = true;

        m_BtnKr.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 0.5f);
        m_BtnEn.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 1f);
        Language.instance.language_change(language.korean);
        // goal_language runs only when the fade ends, a frame or more later, so in both language
        // handlers it reads texts after UIManager.text_loading has run.
        StartCoroutine(change_language());
       UIManager.instance.text_loading();
        SoundManager_wire.instance.PlaySound(2);
    }

    //언어 설정
    public void Btn_english()
    {
        m_BtnKr.enabled = true;
        m_BtnEn.enabled = false;

        m_BtnKr.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 1f);
        m_BtnEn.image.color = new Color(m_BtnKr.image.color.r, m_BtnKr.image.color.g, m_BtnKr.image.color.b, 0.5f);
        Language.instance.language_change(language.english);
        UIManager.instance.text_loading();
        StartCoroutine(change_language());
        SoundManager_wire.instance.PlaySound(2);
    }

    IEnumerator change_language()
    {
        m_ImgLanguageBack.enabled = true;

        while (true)
        {
            // Alpha drops by twice the frame time, so the overlay goes from 1 to below 0 in about
            // half a second of scaled time; the timer is then reset to 1 for the next change.
            m_fadetimer -= Time.deltaTime * 2;                                   //점점 밝아지게 하기
            m_ImgLanguageBack.color = new Color(m_ImgLanguageBack.color.r,
                m_ImgLanguageBack.color.g,
                m_ImgLanguageBack.color.b,
                m_fadetimer);

            if (m_fadetimer < 0.0f)
            {
                m_fadetimer = 1.0f;
                m_ImgLanguageBack.enabled = false;
                goal_language();
                yield break;
            }
            yield return null;
        }
    }
    #endregion

    #region 구글 로그인 관련 설정
    //구글 로그인 체크
    public void google_SignIn()
    {
        GPGSManager.instance.LogIn();
        SoundManager_wire.instance.PlaySound(2);
    }

    //구글 로그아웃 체크
    public void google_SignOut()
    {
        GPGSManager.instance.LogOut();
        GPGS_loginout_OnOff(false);
        SoundManager_wire.instance.PlaySound(2);
    }
    //구글 업적 UI 확인
    public void google_achievement()
    {
        GPGSManager.instance.ShowAchievementUI();
        SoundManager_wire.instance.PlaySound(2);
    }
    //구글 리더보드 UI 확인
    public void google_Leaderboard()
    {
        GPGSManager.instance.ShowLeaderboardUI();
        SoundManager_wire.instance.PlaySound(2);
    }
    //로그인 유무에 따른 버튼
    public void GPGS_loginout_OnOff(bool inout)
    {
        if (inout.Equals(true))
        {
            m_ObjGPGSLeaderboard.SetActive(true);
            m_ObjGSGSAchievement.SetActive(true);
            m_ObjGPGSLogout.SetActive(true);
            m_ObjGPGSLogin.SetActive(false);
        }else
        {
            m_ObjGPGSLeaderboard.SetActive(false);
            m_ObjGSGSAchievement.SetActive(false);
            m_ObjGPGSLogout.SetActive(false);
            m_ObjGPGSLogin.SetActive(true);
        }
    }
    //구글 로그인 실패 표시
    public void loginFailed()
    {
        m_ObjLoginfailed.SetActive(true);
        StartCoroutine(loginfailedOut());
    }
    IEnumerator loginfailedOut()
    {
        // WaitForSeconds uses scaled time, so at normal time scale the failure notice stays for
        // 1.5 seconds.
        yield return new WaitForSeconds(1.5f);
        m_ObjLoginfailed.SetActive(false);
    }
    #endregion

    #region 스탯
    //스탯에 들어 갈 수치 조정
    public void stats()
    {
        for (int i = 0; i < m_TxStatsList.Length; i++)
        {
            // Stats 1 to 4 show two decimals and a metre suffix; all others use default
            // formatting. The save's stats array needs at least as many entries as there are
            // labels.
            if(i > 0 && i < 5)
            {
                m_TxStatsList[i].text = SaveManager.instance.m_playerGameData.statsdata.stats[i].ToString("N2") + m_strMeter;
            }else
            {
                m_TxStatsList[i].text = SaveManager.instance.m_playerGameData.statsdata.stats[i].ToString();
            }
        }
    }
    #endregion

}
