/*
 * Drives the game's Unity UI from one scene-wide singleton. It shows and hides panels, popups and
 * in-game cues, and it passes button presses on to GameManager, SaveManager and SoundManager_wire.
 * Start caches the wind indicator's components and sets each panel's opening visibility. After
 * that, GameManager and button events call the public methods to update gauges, effects and text,
 * while Update routes Escape through a fixed order of open popups. A character or map purchase
 * takes the price from SaveManager's HaveMoney, marks the item owned and saves, then rebuilds the
 * matching selection panel so the new item shows as selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Any later copy destroys its own GameObject in Awake and
    /// returns before text_loading, so only the first manager fills its language texts.
    /// </summary>
    static public UIManager instance = null;
    void Awake()
    {
        if(instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;

        // This runs in Awake rather than Start, so Language.instance must already be set when this
        // object wakes.
        text_loading();
    }
    public StoreManager m_storeMgr;
 
    // Start is called before the first frame update
    void Start()
    {
        // wind_fill reads these cached references, so it depends on Start having run first.
        // reStart_inGameUI is one caller of wind_fill.
        m_anim_windL = m_ObjWindL.GetComponent<Animator>();
        m_anim_windR = m_ObjWindR.GetComponent<Animator>();
        m_ImgWindL = m_ObjWindL.GetComponent<Image>();
        m_ImgWindR = m_ObjWindR.GetComponent<Image>();
        m_RtWindL = m_ObjWindL.GetComponent<RectTransform>();
        m_RtWindR = m_ObjWindR.GetComponent<RectTransform>();

        // Resets the in-game widgets, then sets each panel's opening visibility. Only m_ObjPause
        // is left on; the start panel also stays hidden until intro_start shows it.
        itemUI_reset();
        turbo_reset();
        effect_reset();
        m_Tx_stopGageL.SetActive(false);
        m_Tx_stopGageR.SetActive(false);
        m_ObjWarning.SetActive(false);

        m_Objmenu.SetActive(false);
        m_Objstore.SetActive(false);
        m_ObjRevive.SetActive(false);
        m_ObjScoreBoard.SetActive(false);
        m_ObjInGame.SetActive(false);
        m_Objstart.SetActive(false);
        m_ObjPlayerChoice.SetActive(false);
        m_ObjPlayerBuyConfirm.SetActive(false);
        m_ObjPlayerBuyFail.SetActive(false);
        m_ObjMapChoice.SetActive(false);
        m_ObjMapBuyConfirm.SetActive(false);
        m_ObjPause.SetActive(true);
        m_ObjQuitConfirm.SetActive(false);
        m_ObjReviveCount.SetActive(false);
        

        // Shows GameManager's m_haveMoney, not the saved HaveMoney that money_show uses.
        Money_text(GameManager.instance.m_haveMoney);
        DropWarning_OnOff(false);
    }
    private void Update()
    {
        // Escape is handled by priority. Outside a game, an open character panel closes its buy
        // confirm first, then the buy-fail notice, then itself. With no character panel, and
        // neither the menu nor the store open, Escape toggles the quit confirm. During a game that
        // has not ended, it toggles pause.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_ObjInGame.activeSelf.Equals(false))
            {
                if (m_playerPopup.Equals(true))
                {
                    if (m_playerbuyPopup.Equals(true))
                    {
                        // The flag is cleared here and again inside CharacterBuyConfirmOn(false),
                        // which Btn_Character_BuyCancel calls.
                        m_playerbuyPopup = false;
                        Btn_Character_BuyCancel();
                    }
                    else if (m_ObjPlayerBuyFail.activeSelf)
                    {
                        m_ObjPlayerBuyFail.SetActive(false);
                    }
                    else
                    {
                        m_playerPopup = false;
                        Btn_player(false);
                    }
                }
                else if (m_Objmenu.activeSelf.Equals(false))
                {
                    if (m_Objstore.activeSelf.Equals(false))
                    {
                        if(m_ObjQuitConfirm.activeSelf.Equals(false))
                        {
                            m_ObjQuitConfirm.SetActive(true);
                        }
                        else
                        {
                            m_ObjQuitConfirm.SetActive(false);
                        }
                    }
                }
            }
            else if(GameManager.instance.playEnd().Equals(false))
            {
                // The pause menu's own visibility decides which way Btn_Pause is called.
                if(m_ObjPauseMenu.activeSelf.Equals(false))
                {
                    Btn_Pause(true);
                }
                else
                {
                    Btn_Pause(false);
                }
            }
        }
    }
    /// <summary>
    /// Returns to the title panel and swaps music track 1 for track 0.
    /// </summary>
    public void intro_start()
    {
        m_Objstart.SetActive(true);
        m_ObjInGame.SetActive(false);

        SoundManager_wire.instance.StopMusic(1);
        SoundManager_wire.instance.PlayMusic(0);
    }

    /// <summary>
    /// Puts the HUD back to a fresh-run state. wind_fill(0) takes the right-hand branch, so the
    /// right indicator is active at zero speed, zero alpha and zero scale, and the left one is
    /// hidden.
    /// </summary>
    public void reStart_inGameUI()
    {
        wind_fill(0.0f);
        itemUI_reset();
        turbo_reset();
        effect_reset();
        m_ObjDropWarning.SetActive(false);
        m_ObjPause.SetActive(true);
        Money_text(GameManager.instance.m_haveMoney);
    }

    public void Btn_menuOn()
    {
        m_Objmenu.SetActive(true);
        SoundManager_wire.instance.PlaySound(2);
    }

    public void Btn_storeOn()
    {
        m_Objstore.SetActive(true);
        SoundManager_wire.instance.PlaySound(2);
    }

    /// <summary>
    /// A false tutorial flag in the save loads the tutorial scene instead of starting a run.
    /// Otherwise GameManager starts first, and the panels switch to the in-game set with the pause
    /// menu closed.
    /// </summary>
    public void Btn_gameStart()
    {
        if(SaveManager.instance.m_playerGameData.tutorial.Equals(false))
        {
            SceneManager.LoadScene("tutorial");
            SoundManager_wire.instance.StopMusic(0);
        }
        else
        {
            GameManager.instance.gameStart();

            m_Objstart.SetActive(false);
            m_Objstore.SetActive(false);
            m_Objmenu.SetActive(false);
            m_ObjInGame.SetActive(true);
            m_ObjPauseMenu.SetActive(false);
            m_ObjTurboBtn.SetActive(true);

            SoundManager_wire.instance.PlaySound(0);
            SoundManager_wire.instance.StopMusic(0);
            SoundManager_wire.instance.PlayMusic(1);
        }
    }
    /*
     * -------아이템-------
     */
    public GameObject[] m_ObjItemList = new GameObject[5];

    public void itemUI_reset()
    {
        // Every slot of m_ObjItemList must be assigned. The loop length comes from the serialized
        // array, whose inspector size replaces the five set in code.
        for (int a = 0; a < m_ObjItemList.Length; a++)
        {
            m_ObjItemList[a].SetActive(false);
        }
    }
    
    /// <summary>
    /// index must fall inside m_ObjItemList.
    /// </summary>
    public void itemUI(int index, bool OnOff)
    {
        m_ObjItemList[index].SetActive(OnOff);
    }
    /*
     * -----------바람-----------
     */
    public GameObject m_ObjWindL;
    public GameObject m_ObjWindR;
    private Image m_ImgWindL;
    private Image m_ImgWindR;
    private RectTransform m_RtWindL;
    private RectTransform m_RtWindR;
    private Animator m_anim_windL;
    private Animator m_anim_windR;
    /// <summary>
    /// The sign of wind picks the side: zero or positive shows the right indicator, negative shows
    /// the left one, and the hidden side's animator is slowed to 0.01. Speed and alpha grow by 0.2
    /// per unit of wind and scale grows by 0.15, so wind 5 gives speed 1, alpha 1 and scale 0.75 on
    /// the right.
    /// </summary>
    public void wind_fill(float wind)
    {
        if (wind >= 0)
        {
            m_ObjWindR.SetActive(true);
            m_ObjWindL.SetActive(false);

            m_anim_windR.speed = wind * 0.2f;
            m_anim_windL.speed = 0.01f;

            m_ImgWindR.color = new Color(m_ImgWindR.color.r, m_ImgWindR.color.g, m_ImgWindR.color.b, wind * 0.2f);
            m_RtWindR.localScale = new Vector3(wind * 0.15f, wind * 0.15f, 1);
        }
        else
        {
            m_ObjWindL.SetActive(true);
            m_ObjWindR.SetActive(false);

            // Multiplying by -1 turns negative wind into a positive speed and alpha, so wind -5
            // gives speed 1 and alpha 1.
            m_anim_windL.speed = wind * 0.2f * -1;
            m_anim_windR.speed = 0.01f;

            m_ImgWindL.color = new Color(m_ImgWindL.color.r, m_ImgWindL.color.g, m_ImgWindL.color.b, wind * 0.2f * -1);
            // Scale is not negated here, so wind -5 gives an x and y scale of -0.75, which flips
            // the left image on both axes.
            m_RtWindL.localScale = new Vector3(wind * 0.15f, wind * 0.15f, 1);
        }
        
    }
    /*
     * -------이펙트--------
     */
    public GameObject m_ObjPigeonPoo;
    public GameObject m_ObjWindLtoR;
    public GameObject m_ObjWindRtoL;
    public GameObject m_ObjOops;
    public GameObject m_ObjReviveCount;
    public GameObject m_ObjHeartSlow;

    /// <summary>
    /// Handles of the running hide timers, kept so that a repeat call can stop the old timer before
    /// starting a new one.
    /// </summary>
    private Coroutine m_windLtoROff;
    private Coroutine m_windRtoLOff;

    public void Wind_LtoR()
    {
        m_ObjWindLtoR.SetActive(true);
        // A new call restarts the 2-second timer, so the cue stays 2 seconds after the last gust.
        if (m_windLtoROff != null)
        {
            StopCoroutine(m_windLtoROff);
        }
        m_windLtoROff = StartCoroutine(Wind_LtoROff());
    }
    IEnumerator Wind_LtoROff()
    {
        yield return new WaitForSeconds(2f);
        m_ObjWindLtoR.SetActive(false);
    }

    /// <summary>
    /// The same restartable 2-second cue as Wind_LtoR, but with its own handle, so the two
    /// directions time out independently.
    /// </summary>
    public void Wind_RtoL()
    {
        m_ObjWindRtoL.SetActive(true);
        if (m_windRtoLOff != null)
        {
            StopCoroutine(m_windRtoLOff);
        }
        m_windRtoLOff = StartCoroutine(Wind_RtoLOff());
    }
    IEnumerator Wind_RtoLOff()
    {
        yield return new WaitForSeconds(2f);
        m_ObjWindRtoL.SetActive(false);
    }

    public void heartSlow(bool OnOff)
    {
        m_ObjHeartSlow.SetActive(OnOff);
    }

    public void effect_reset()
    {
        m_ObjPigeonPoo.SetActive(false);
        m_ObjWindLtoR.SetActive(false);
        m_ObjWindRtoL.SetActive(false);
        m_ObjOops.SetActive(false);
        m_ObjHeartSlow.SetActive(false);
    }

    /// <summary>
    /// Only a true argument starts a timer. The timer ends by calling pigeonpoo(false), which hides
    /// the cue without starting another timer.
    /// </summary>
    public void pigeonpoo(bool On)
    {
        m_ObjPigeonPoo.SetActive(On);

        if(On.Equals(true))
        {
            StartCoroutine(pigeonpooOff());
        }
    }
    /// <summary>
    /// Sound 19 plays at once, before the 2-second wait.
    /// </summary>
    IEnumerator pigeonpooOff()
    {
        SoundManager_wire.instance.PlaySound(19);
        yield return new WaitForSeconds(2f);
        pigeonpoo(false);
    }

    /// <summary>
    /// The cue appears 0.5 s after the call and hides 2.5 s later, 3 s in all. Each call starts its
    /// own timer.
    /// </summary>
    public void Oops()
    {
        StartCoroutine(Oops_Off());
    }
    IEnumerator Oops_Off()
    {
        yield return new WaitForSeconds(0.5f);
        m_ObjOops.SetActive(true);
        SoundManager_wire.instance.PlaySound(18);

        yield return new WaitForSeconds(2.5f);
        m_ObjOops.SetActive(false);
    }
    /*
     * ---------스탑기어-----
     */
    public GameObject m_Tx_stopGageL;
    public GameObject m_Tx_stopGageR;
    public Image m_Img_StopGageL;
    public Image m_Img_StopGageR;
    public GameObject m_ObjStopGageL;
    public GameObject m_ObjStopGageR;

    /// <summary>
    /// right picks which side's gauge object is switched. The fill and text methods below use the
    /// same left/right split.
    /// </summary>
    public void stopGageOnOff(bool OnOff, bool right)
    {
        if(right.Equals(true))
        {
            m_ObjStopGageR.SetActive(OnOff);
        }
        else
        {
            m_ObjStopGageL.SetActive(OnOff);
        }
    }
    /// <summary>
    /// Image.fillAmount works on a 0 to 1 scale, so gage is a fraction: 0.5 shows half the gauge.
    /// </summary>
    public void stopGagefill_R(float gage)
    {
        m_Img_StopGageR.fillAmount = gage;
    }
    public void stopGagefill_L(float gage)
    {
        m_Img_StopGageL.fillAmount = gage;
    }
    public void stopGageText_OnOff(bool OnOff, bool right)
    {
        if (right.Equals(true))
        {
            m_Tx_stopGageR.SetActive(OnOff);
        }
        else
        {
            m_Tx_stopGageL.SetActive(OnOff);
        }
    }
    /*
     * ---------터보--------
     */
    public Image m_Img_turbogage;
    public GameObject m_ObjTurboText;
    public GameObject m_ObjTurboFreeze;
    public GameObject m_ObjTurboBtn;
    public GameObject m_ObjTurboLock;

    /// <summary>
    /// These button hooks only pass the state on to GameManager.turboOn. The turbo widgets
    /// themselves change through the methods below.
    /// </summary>
    public void turboOn()
    {
        GameManager.instance.turboOn(true);
    }
    public void turboOff()
    {
        GameManager.instance.turboOn(false);
    }
    public void turbogagefill(float gage)
    {
        m_Img_turbogage.fillAmount = gage;
    }
    /// <summary>
    /// Showing the freeze overlay also hides the turbo text. Hiding the overlay leaves the text off
    /// until TurboText_OnOff(true) is called.
    /// </summary>
    public void turboFreeze_OnOff(bool OnOff)
    {
        m_ObjTurboFreeze.SetActive(OnOff);

        if(OnOff.Equals(true))
        {
            TurboText_OnOff(false);
        }
    }
    public void TurboText_OnOff(bool setOn)
    {
        m_ObjTurboText.SetActive(setOn);
    }
    public void turbo_Lock(bool OnOff)
    {
        m_ObjTurboLock.SetActive(OnOff);
    }
    /// <summary>
    /// Fresh-run turbo state: text, freeze overlay and lock hidden, button shown. Btn_gameStart
    /// also shows the button, and playEnd_UI_Setting hides it.
    /// </summary>
    public void turbo_reset()
    {
        m_ObjTurboText.SetActive(false);
        m_ObjTurboFreeze.SetActive(false);
        m_ObjTurboBtn.SetActive(true);
        m_ObjTurboLock.SetActive(false);
    }
    /*
     * ---------하트--------
     */
    public Image m_Img_heartgage;
    public GameObject m_ObjReadyGo;
    public GameObject m_ObjInGame;
    public GameObject m_Objstart;
    public GameObject m_ObjRevive;
    public GameObject m_Objmenu;
    public GameObject m_Objstore;
    public GameObject m_ObjScoreBoard;
    public GameObject m_ObjPause;
    public GameObject m_ObjPauseMenu;
    public GameObject m_ObjQuitConfirm;
    public GameObject m_ObjWarning;
    public GameObject m_ObjDropWarning;

    public void heartgagefill(float gage)
    {
        m_Img_heartgage.fillAmount = gage;
    }

    public void Warning_OnOff(bool OnOff)
    {
        m_ObjWarning.SetActive(OnOff);
    }
    public void DropWarning_OnOff(bool OnOff)
    {
        m_ObjDropWarning.SetActive(OnOff);
    }
    /*
     * ------------돈------------
     */
    public Text m_TxGPGS;
    public Text m_TxDist;
    public Text m_TxMoney;
    public Text m_TxMoney_player;
    public Text m_TxMoney_map;
    /// <summary>
    /// N0 rounds to whole numbers and adds group separators, so 12345.6 shows as 12,346 under an
    /// English culture.
    /// </summary>
    public void Money_text(float money)
    {
        m_TxMoney.text = money.ToString("N0");
    }
    /// <summary>
    /// Both store panels show the saved HaveMoney, not GameManager's m_haveMoney that Money_text
    /// uses.
    /// </summary>
    public void money_show()
    {
        m_TxMoney_player.text = SaveManager.instance.m_playerGameData.HaveMoney.ToString("N0");
        m_TxMoney_map.text = SaveManager.instance.m_playerGameData.HaveMoney.ToString("N0");
    }

    public void ReadyGo_OnOff(bool OnOff)
    {
        m_ObjReadyGo.SetActive(OnOff);
    }
    /*
     * ------게임종료------
     */
    public void Btn_Pause(bool OnOff)
    {
        // GameManager is told first. Then the pause menu and the pause button swap, so exactly one
        // of them shows, and sound 2 plays on both open and close.
        GameManager.instance.Pause(OnOff);

        if (OnOff.Equals(true))
        {
            m_ObjPauseMenu.SetActive(true);
            m_ObjPause.SetActive(false);
        }
        else
        {
            m_ObjPauseMenu.SetActive(false);
            m_ObjPause.SetActive(true);
        }

        SoundManager_wire.instance.PlaySound(2);
    }

    /// <summary>
    /// Unpauses and ends the in-game UI, resets the map being played, then returns to the title.
    /// intro_start already stops music 1, and sound 21 is stopped after it.
    /// </summary>
    public void Btn_Home()
    {
        gameButtonEnd();
        GameManager.instance.map_Reset(GameManager.instance.m_GameData.m_PlayMapNumber);

        intro_start();
        SoundManager_wire.instance.StopMusic(1);
        SoundManager_wire.instance.StopSound(21);
    }
    /// <summary>
    /// Same teardown as Btn_Home, but play goes on: ReadyGo is hidden, and gameStart is left to
    /// playAgain, which runs it no sooner than 0.1 s later, after this call's map_Reset has
    /// finished.
    /// </summary>
    public void Btn_PlayAgain()
    {
        gameButtonEnd();
        ReadyGo_OnOff(false);
        GameManager.instance.map_Reset(GameManager.instance.m_GameData.m_PlayMapNumber);

        StartCoroutine(playAgain());
    }
    /// <summary>
    /// Btn_Pause(false) runs before game_UI_End, so the game is unpaused and the pause button shows
    /// again before GameManager ends its UI.
    /// </summary>
    public void gameButtonEnd()
    {
        Btn_Pause(false);
        GameManager.instance.game_UI_End();
    }
    IEnumerator playAgain()
    {
        yield return new WaitForSeconds(0.1f);
        GameManager.instance.gameStart();
    }
    /*
     * ---------부활----------
     */
    public void revive(int index)
    {
        // index is passed through to GameManager.MapRoadReset.
        StartCoroutine(reviveTimer(index));
    }

    /// <summary>
    /// Everything up to the wait runs in the same frame as revive: the drop warning clears, the
    /// countdown shows, GameManager's road reset and revive_ready run, and the HUD returns to a
    /// fresh state. After 3.1 s the countdown hides and GameManager.reStart resumes play.
    /// </summary>
    IEnumerator reviveTimer(int index)
    {
        DropWarning_OnOff(false);
        m_ObjReviveCount.SetActive(true);
        GameManager.instance.MapRoadReset(index);
        GameManager.instance.revive_ready();
        reStart_inGameUI();

        yield return new WaitForSeconds(3.1f);
        m_ObjReviveCount.SetActive(false);
        GameManager.instance.reStart();
    }

    /*
     * -----캐릭터 선택-----
     */
    public bool m_playerPopup;
    public bool m_playerbuyPopup;
    public GameObject m_ObjPlayerChoice;
    public GameObject m_ObjPlayerBuyConfirm;
    public GameObject m_ObjPlayerBuyFail;
    public Image m_ImgSelectedPlayer;
    /// <summary>
    /// Index last passed to Player_number. The buy methods use it to find the price and the
    /// character to unlock.
    /// </summary>
    public int m_selectedPlayerindex;
    public Text m_TxBuyConfirm;

    /// <summary>
    /// True only during the Player_number call that Btn_player makes, so opening the panel does not
    /// play selection sound 25.
    /// </summary>
    bool m_openFirst = true;

    //캐릭터 구입버튼 온오프
    public GameObject[] m_ObjPlayerBuyButton = new GameObject[5];
    //캐릭터 구입버튼의 금액
    public Text[] m_TxPlayerBuyButton = new Text[5];
    //캐릭터 선택 버튼
    public Button[] m_BtnPlayerSelect = new Button[5];
    //캐릭터 선택시 보여질 캐릭터 이미지
    public Sprite[] m_PlayerImageList = new Sprite[5];

    /// <summary>
    /// Prices by character index, parallel to the arrays above. They are read for the buy-button
    /// text, the affordability check and the deduction.
    /// </summary>
    public int[] m_CharacterPriceList = new int[5];

    /// <summary>
    /// Opening rebuilds the panel. Player_number first selects the current character. Then each
    /// owned character other than the saved selection gets an active select button and a hidden buy
    /// button, and each unowned one shows a buy button with its price. Closing only hides the
    /// panel, and sound 2 plays either way.
    /// </summary>
    public void Btn_player(bool OnOff)
    {
        if (OnOff.Equals(true))
        {
            m_openFirst = true;
            Player_number(GameManager.instance.m_GameData.m_PlayerNumber);
            for (int a = 0; a < m_BtnPlayerSelect.Length; a++)
            {

                m_BtnPlayerSelect[a].enabled = false;
                if (SaveManager.instance.m_playerGameData.HaveCharacter[a].Equals(true))
                {
                    if (a != SaveManager.instance.m_playerGameData.Selected_Ch_number)
                    {
                        m_BtnPlayerSelect[a].enabled = true;
                    }
                    m_ObjPlayerBuyButton[a].SetActive(false);
                }
                else
                {
                    m_ObjPlayerBuyButton[a].SetActive(true);
                    m_TxPlayerBuyButton[a].text = m_CharacterPriceList[a].ToString();

                }
            }
            money_show();
        }
        playerChoiceOn(OnOff);
        SoundManager_wire.instance.PlaySound(2);

    }

    /// <summary>
    /// An owned index becomes the selection in GameManager and in the save data, and each other
    /// owned character stays selectable. An unowned index starts a purchase instead: the confirm
    /// popup opens when HaveMoney covers the price, and the buy-fail notice opens otherwise. With
    /// 300 money and a price of 500, the fail notice opens.
    /// </summary>
    public void Player_number(int num)
    {
        m_selectedPlayerindex = num;
        if (SaveManager.instance.m_playerGameData.HaveCharacter[num].Equals(true))
        {
            GameManager.instance.playerNumber(num);
            SaveManager.instance.m_playerGameData.Selected_Ch_number = num;
            m_ImgSelectedPlayer.sprite = m_PlayerImageList[num];
            if(m_openFirst.Equals(false))
            {
                SoundManager_wire.instance.PlaySound(25);
            }


            for (int a = 0; a < m_BtnPlayerSelect.Length; a++)
            {
                m_BtnPlayerSelect[a].enabled = false;
                if (SaveManager.instance.m_playerGameData.HaveCharacter[a].Equals(true))
                {
                    if (a != num)
                    {
                        m_BtnPlayerSelect[a].enabled = true;
                    }
                }
            }
        }
        else
        {
            if (SaveManager.instance.m_playerGameData.HaveMoney >= m_CharacterPriceList[m_selectedPlayerindex])
            {
                CharacterBuyConfirmOn(true);
            }
            else
            {
                buyFailObj(true);
            }
        }
        // Cleared at the end, so each later tap in the open panel plays the selection sound.
        m_openFirst = false;
    }

    /// <summary>
    /// m_playerPopup mirrors the panel's visibility, and Update reads it to route Escape.
    /// </summary>
    public void playerChoiceOn(bool OnOff)
    {
        m_ObjPlayerChoice.SetActive(OnOff);
        m_playerPopup = OnOff;
    }

    public void CharacterBuyConfirmOn(bool OnOff)
    {
        m_ObjPlayerBuyConfirm.SetActive(OnOff);
        m_playerbuyPopup = OnOff;
    }
    /// <summary>
    /// Spends the price of m_selectedPlayerindex, unlocks that character and saves. It then sets
    /// GameManager's player number to it, so the Btn_player rebuild selects the new character
    /// through Player_number. The price check is the one Player_number made before opening this
    /// confirm. The popup closes last, which also clears m_playerbuyPopup.
    /// </summary>
    public void Btn_Character_Buy()
    {
        SaveManager.instance.m_playerGameData.HaveMoney -= m_CharacterPriceList[m_selectedPlayerindex];
        SaveManager.instance.m_playerGameData.HaveCharacter[m_selectedPlayerindex] = true;
        SaveManager.instance.saveData();

        GameManager.instance.m_GameData.m_PlayerNumber = m_selectedPlayerindex;

        Btn_player(true);
        CharacterBuyConfirmOn(false);
        
    }
    public void Btn_Character_BuyCancel()
    {
        CharacterBuyConfirmOn(false);
        SoundManager_wire.instance.PlaySound(2);

    }
    public void buyFailObj(bool OnOff)
    {
        m_ObjPlayerBuyFail.SetActive(OnOff);
    }

    public void Btn_buyfail_confirm()
    {
        buyFailObj(false);
        SoundManager_wire.instance.PlaySound(2);

    }

    /*
     * -------맵 선택------
     */
    public GameObject m_ObjMapChoice;
    public GameObject m_ObjMapBuyConfirm;

    //맵 구입버튼 온오프
    public GameObject[] m_ObjMapBuyButton = new GameObject[4];
    //선택된 맵 표시
    public GameObject[] m_ObjSelectedMap = new GameObject[4];
    //맵 선택 버튼
    public Button[] m_BtnMapSelect = new Button[4];
    //맵 구입버튼의 금액
    public Text[] m_TxMapBuy = new Text[4];


    public int[] m_MapPriceList = new int[4];

    public int m_selectedMapindex;

    /// <summary>
    /// Opening first refreshes the map buttons around the current play map. money_show and sound 2
    /// run on close as well.
    /// </summary>
    public void Btn_map(bool OnOff)
    {
        if (OnOff.Equals(true))
        {
            PlayMap_number(GameManager.instance.m_GameData.m_PlayMapNumber);
        }
        money_show();
        m_ObjMapChoice.SetActive(OnOff);
        SoundManager_wire.instance.PlaySound(2);
    }

    /// <summary>
    /// Owned maps get an active select button and no buy button; unowned maps get a disabled select
    /// button and a buy button showing their price. Then num's button is disabled and its marker
    /// shown, so the current map cannot be picked again, and GameManager is told the choice.
    /// Btn_map passes the current map, and Btn_MapBuyConfirm passes a map it has just unlocked.
    /// </summary>
    public void PlayMap_number(int num)
    {

        for (int a = 0; a < m_BtnMapSelect.Length; a++)
        {
            m_ObjSelectedMap[a].SetActive(false);

            if (SaveManager.instance.m_playerGameData.HaveMap[a].Equals(true))
            {
                m_BtnMapSelect[a].enabled = true;
                m_ObjMapBuyButton[a].SetActive(false);

            }
            else
            {
                m_BtnMapSelect[a].enabled = false;
                m_ObjMapBuyButton[a].SetActive(true);
                m_TxMapBuy[a].text = m_MapPriceList[a].ToString();
            }
        }

        m_BtnMapSelect[num].enabled = false;
        m_ObjSelectedMap[num].SetActive(true);

        GameManager.instance.PlayMapNumber(num);
    }

    /// <summary>
    /// Stores num for Btn_MapBuyConfirm and opens the confirm only when HaveMoney reaches the
    /// price. With too little money, only a log line is written and no popup opens.
    /// </summary>
    public void Btn_MapBuy(int num)
    {
        m_selectedMapindex = num;
        if (SaveManager.instance.m_playerGameData.HaveMoney >= m_MapPriceList[num])
        {
            MapBuyConfirm_Obj(true);
        }
        else
        {
            Debug.Log("Don't Buy map");
        }
    }

    public void MapBuyConfirm_Obj(bool OnOff)
    {
        m_ObjMapBuyConfirm.SetActive(OnOff);
    }

    /// <summary>
    /// Deducts the price and unlocks the map, saves, then selects the new map and refreshes the
    /// shown balance.
    /// </summary>
    public void Btn_MapBuyConfirm()
    {
        SaveManager.instance.m_playerGameData.HaveMoney -= m_MapPriceList[m_selectedMapindex];
        SaveManager.instance.m_playerGameData.HaveMap[m_selectedMapindex] = true;

        SaveManager.instance.saveData();
        PlayMap_number(m_selectedMapindex);
        MapBuyConfirm_Obj(false);
        money_show();
        SoundManager_wire.instance.PlaySound(2);

    }
    public void Btn_MapBuyCancel()
    {

        MapBuyConfirm_Obj(false);
        SoundManager_wire.instance.PlaySound(2);

    }
    /*
     * --------맵, 캐릭터---------
     */
    public void text_loading()
    {
        // Fills each m_TxLanguage slot from the same index of the current language's play list, so
        // that list needs at least as many entries as m_TxLanguage.
        for(int a = 0; a < m_TxLanguage.Length; a++)
        {
            m_TxLanguage[a].text = Language.instance.m_languagelist[(int)Language.instance.m_language].play[a];
        }
    }
    public Text[] m_TxLanguage;

    public void Btn_appQuit()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
    public void Btn_appQuit_Cancel()
    {
        m_ObjQuitConfirm.SetActive(false);
    }

    /// <summary>
    /// Hides the in-game controls when a run ends: warning, turbo text and button, pause button,
    /// and both stop gauges.
    /// </summary>
    public void playEnd_UI_Setting()
    {
        Warning_OnOff(false);
        TurboText_OnOff(false);
        m_ObjPause.SetActive(false);
        m_ObjTurboBtn.SetActive(false);
        stopGageOnOff(false, false);
        stopGageOnOff(false, true);
    }

    public void login_text(string str)
    {
        m_TxGPGS.text = str;
    }

    public void storeMgrMoney_update()
    {
        // m_storeMgr must be assigned in the inspector.
        m_storeMgr.moneyShow();
    }
}
