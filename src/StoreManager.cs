/*
 * Runs an upgrade shop screen. It reads the player's money, the coin-doubling flag and five
 * upgrade levels from SaveManager, then draws level pips, prices and Max labels. Buying takes two
 * steps: each Btn_ handler stores the pending choice in m_selectedindex (10 when money is short)
 * and opens the confirm popup, and Btn_Confirm_OK then applies that choice, saves and redraws.
 * When money is short, or the reward button is used, the player is offered a rewarded ad through
 * AdsManager_AdMob, with a fail panel if no ad is loaded. OnEnable redraws everything each time
 * the screen is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {

    /// <summary>
    /// Confirm popup; buyConfirmOn shows and hides it and keeps m_popup in step with it.
    /// </summary>
    public GameObject m_ObjBuyConfirm;
    /// <summary>
    /// Panel shown when a rewarded ad was requested but none was loaded; Btn_AdFailConfirm hides
    /// it.
    /// </summary>
    public GameObject m_ObjADFailConfirm;

    /// <summary>
    /// Purchase prompt text, shown only when the player can afford the chosen item.
    /// </summary>
    public Text m_TxConfirm;
    /// <summary>
    /// Prompt text shown instead of m_TxConfirm when money is short, offering the ad path.
    /// </summary>
    public Text m_TxConfirmAd;
    public Text m_TxRewardAd;
    public Text m_TxRecover;
    public Text m_TxRecoverTime;
    public Text m_TxWindignore;
    public Text m_TxTurboSpeed;
    public Text m_TxTurboRecoverTime;
    public Text m_TxCoinDouble;
    public Text m_TxMoney;

    /// <summary>
    /// Indexed by item: 0 coin double, then 1 to 5 for the upgrades in the order the imageSet_
    /// methods and Btn_ handlers use. A maxed item's Button component is disabled here.
    /// </summary>
    public Button[] m_BtnitemList = new Button[6];

    /// <summary>
    /// Index 0 marks an owned level pip and index 1 an unowned one.
    /// </summary>
    public Sprite[] m_SpriteLevelSelected = new Sprite[2];

    public Image[] m_ImgRecoverLevel = new Image[5];
    public Image[] m_ImgRecoverTimeLevel = new Image[5];
    public Image[] m_ImgWindignoreLevel = new Image[5];
    public Image[] m_ImgTurboSpeedLevel = new Image[5];
    public Image[] m_ImgTurboGageRecoverTimeLevel = new Image[5];

    /// <summary>
    /// Pending purchase read by Btn_Confirm_OK: 0 coin double, 1 to 5 the upgrades, 10 the rewarded
    /// ad path.
    /// </summary>
    public int m_selectedindex;
    /// <summary>
    /// Levels run from 0 to this value. The pip arrays hold 5 images, so a larger value would leave
    /// levels above 5 with no pip.
    /// </summary>
    public int m_maxLevel=5;
    /// <summary>
    /// Upgrade cost grows with level: (level + 1) * m_basicPrice, so the next level from level 2
    /// costs 3 * 50 = 150.
    /// </summary>
    public int m_basicPrice = 50;
    /// <summary>
    /// Flat price of coin doubling, with no level scaling.
    /// </summary>
    public int m_CoinPrice = 5000;
    /// <summary>
    /// True while the confirm popup is open; Update reads it to decide what Escape closes.
    /// </summary>
    public bool m_popup;
    public string m_strMax = "Max";
    public string m_strCoin= "Coin Double";

    /// <summary>
    /// Runs once. OnEnable also hides the reward text on each show, but the fail panel is hidden
    /// only here and by Btn_AdFailConfirm.
    /// </summary>
    void Start () {
        m_TxRewardAd.enabled = false;
        AdFailObj_OnOff(false);
    }

    /// <summary>
    /// Redraws the whole store from saved data each time the object is enabled, so changes made
    /// while it was hidden are shown.
    /// </summary>
    private void OnEnable()
    {
        doubleCoinCheck();
        imageSet_recover();
        imageSet_recoverTime();
        imageSet_hpdown();
        imageSet_turbospeed();
        imageSet_NorTurbo();

        m_ObjBuyConfirm.SetActive(false);

        moneyShow();
        m_TxRewardAd.enabled = false;
    }

    // Update is called once per frame
    void Update () {
        // Escape closes the popup if it is open, otherwise it closes the whole store.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_popup.Equals(true))
            {
                m_popup = false;
                buyConfirmOn(false);
            }
            else { close(); }
            
        }
    }

    #region Money

    public void moneyShow()
    {
        // "N0" adds group separators and no decimals, so 12345 shows as "12,345" in cultures that
        // use commas.
        m_TxMoney.text = SaveManager.instance.m_playerGameData.HaveMoney.ToString("N0");
    }

    #endregion

    #region Ui Control

    void doubleCoinCheck()
    {
        // When coin doubling is already owned, its button is disabled and the price is replaced by
        // the label.
        if (SaveManager.instance.m_playerGameData.CoinDouble.Equals(true))
        {
            m_BtnitemList[0].enabled = false;
            m_TxCoinDouble.text = m_strCoin;
        }
        else
        {
            m_TxCoinDouble.text = m_CoinPrice.ToString();
        }
    }

    void imageSet_recover()
    {
        // Fills the pips from the left: with RecoverLevel 3, images 0 to 2 get the owned sprite
        // and images 3 and 4 the unowned one.
        for (int i =0; i < m_ImgRecoverLevel.Length; i++)
        {
            if(i < SaveManager.instance.m_playerGameData.RecoverLevel)
            {
                m_ImgRecoverLevel[i].sprite = m_SpriteLevelSelected[0];
            }
            else
            {
                m_ImgRecoverLevel[i].sprite = m_SpriteLevelSelected[1];
            }
        }
        // Shows the price of the next level, using the same formula Btn_recover checks and
        // Btn_Confirm_OK charges.
        m_TxRecover.text = ((SaveManager.instance.m_playerGameData.RecoverLevel + 1) * m_basicPrice).ToString();

        // With m_maxLevel 5, level 5 gives 6 > 5, so the price is replaced with Max and the button
        // is disabled.
        if(SaveManager.instance.m_playerGameData.RecoverLevel + 1 > m_maxLevel)
        {
            m_TxRecover.text = m_strMax;
            m_BtnitemList[1].enabled = false;
        }
    }
    /// <summary>
    /// Same pip, price and Max logic as imageSet_recover, for RecoverTimeLevel and button 2.
    /// </summary>
    void imageSet_recoverTime()
    {
        for (int i = 0; i < m_ImgRecoverTimeLevel.Length; i++)
        {
            if (i < SaveManager.instance.m_playerGameData.RecoverTimeLevel)
            {
                m_ImgRecoverTimeLevel[i].sprite = m_SpriteLevelSelected[0];
            }
            else
            {
                m_ImgRecoverTimeLevel[i].sprite = m_SpriteLevelSelected[1];
            }
        }
        m_TxRecoverTime.text = ((SaveManager.instance.m_playerGameData.RecoverTimeLevel + 1) * m_basicPrice).ToString();

        if (SaveManager.instance.m_playerGameData.RecoverTimeLevel + 1 > m_maxLevel)
        {
            m_TxRecoverTime.text = m_strMax;
            m_BtnitemList[2].enabled = false;
        }
    }
    /// <summary>
    /// Same logic for HPdownLevel, drawn into the Windignore pips and text, with button 3.
    /// </summary>
    void imageSet_hpdown()
    {
        for (int i = 0; i < m_ImgWindignoreLevel.Length; i++)
        {
            if (i < SaveManager.instance.m_playerGameData.HPdownLevel)
            {
                m_ImgWindignoreLevel[i].sprite = m_SpriteLevelSelected[0];
            }
            else
            {
                m_ImgWindignoreLevel[i].sprite = m_SpriteLevelSelected[1];
            }
        }
        m_TxWindignore.text = ((SaveManager.instance.m_playerGameData.HPdownLevel + 1) * m_basicPrice).ToString();

        if (SaveManager.instance.m_playerGameData.HPdownLevel + 1 > m_maxLevel)
        {
            m_TxWindignore.text = m_strMax;
            m_BtnitemList[3].enabled = false;
        }
    }

    /// <summary>
    /// Same logic for TurboSpeedLevel and button 4.
    /// </summary>
    void imageSet_turbospeed()
    {
        for (int i = 0; i < m_ImgTurboSpeedLevel.Length; i++)
        {
            if (i < SaveManager.instance.m_playerGameData.TurboSpeedLevel)
            {
                m_ImgTurboSpeedLevel[i].sprite = m_SpriteLevelSelected[0];
            }
            else
            {
                m_ImgTurboSpeedLevel[i].sprite = m_SpriteLevelSelected[1];
            }
        }
        m_TxTurboSpeed.text = ((SaveManager.instance.m_playerGameData.TurboSpeedLevel + 1) * m_basicPrice).ToString();

        if (SaveManager.instance.m_playerGameData.TurboSpeedLevel + 1 > m_maxLevel)
        {
            m_TxTurboSpeed.text = m_strMax;
            m_BtnitemList[4].enabled = false;
        }
    }

    /// <summary>
    /// Same logic for NorTurboTimeLevel, drawn into the turbo gauge pips, with button 5.
    /// </summary>
    void imageSet_NorTurbo()
    {
        for (int i = 0; i < m_ImgTurboGageRecoverTimeLevel.Length; i++)
        {
            if (i < SaveManager.instance.m_playerGameData.NorTurboTimeLevel)
            {
                m_ImgTurboGageRecoverTimeLevel[i].sprite = m_SpriteLevelSelected[0];
            }
            else
            {
                m_ImgTurboGageRecoverTimeLevel[i].sprite = m_SpriteLevelSelected[1];
            }
        }
        m_TxTurboRecoverTime.text = ((SaveManager.instance.m_playerGameData.NorTurboTimeLevel + 1) * m_basicPrice).ToString();

        if (SaveManager.instance.m_playerGameData.NorTurboTimeLevel + 1 > m_maxLevel)
        {
            m_TxTurboRecoverTime.text = m_strMax;
            m_BtnitemList[5].enabled = false;
        }
    }

    #endregion

    #region Btn Event

    public void Btn_CoinDouble()
    {
        SoundManager_wire.instance.PlaySound(2);
        // Once coin doubling is owned, clicks only play the sound; no popup opens.
        if (SaveManager.instance.m_playerGameData.CoinDouble.Equals(false))
        {
            if (SaveManager.instance.m_playerGameData.HaveMoney >= m_CoinPrice)
            {
                m_selectedindex = 0;
                m_TxConfirm.enabled = true;
                m_TxConfirmAd.enabled = false;
            }
            else
            {
                // Not enough coins: switch the popup to the ad offer, so confirming shows a
                // rewarded ad instead of charging.
                m_selectedindex = 10;
                m_TxConfirm.enabled = false;
                m_TxConfirmAd.enabled = true;
            }
            buyConfirmOn(true);
        }
        else { return; }
        
    }

    public void Btn_recover()
    {
        SoundManager_wire.instance.PlaySound(2);
        // Guards maxed items, which only play the sound. The affordability check below uses the
        // same price that Btn_Confirm_OK will subtract.
        if (SaveManager.instance.m_playerGameData.RecoverLevel < m_maxLevel)
        {
            if (SaveManager.instance.m_playerGameData.HaveMoney >= (SaveManager.instance.m_playerGameData.RecoverLevel + 1) * m_basicPrice)
            {
                m_selectedindex = 1;                
                m_TxConfirm.enabled = true;
                m_TxConfirmAd.enabled = false;
            }
            else
            {
                m_selectedindex = 10;
                m_TxConfirm.enabled = false;
                m_TxConfirmAd.enabled = true;
            }            
            buyConfirmOn(true);
        }
        else { return; }
        
    }

    /// <summary>
    /// This handler and the next three follow Btn_recover, differing only in the level field and
    /// the index (2 to 5) they store.
    /// </summary>
    public void Btn_recoverTime()
    {
        SoundManager_wire.instance.PlaySound(2);
        if (SaveManager.instance.m_playerGameData.RecoverTimeLevel < m_maxLevel)
        {
            if (SaveManager.instance.m_playerGameData.HaveMoney >= (SaveManager.instance.m_playerGameData.RecoverTimeLevel + 1) * m_basicPrice)
            {
                m_selectedindex = 2;
                m_TxConfirm.enabled = true;
                m_TxConfirmAd.enabled = false;
            }
            else
            {
                m_selectedindex = 10;
                m_TxConfirm.enabled = false;
                m_TxConfirmAd.enabled = true;
            }
            buyConfirmOn(true);
        }
        else { return; }
        
    }

    public void Btn_hpdown()
    {
        SoundManager_wire.instance.PlaySound(2);
        if (SaveManager.instance.m_playerGameData.HPdownLevel < m_maxLevel)
        {
            if (SaveManager.instance.m_playerGameData.HaveMoney >= (SaveManager.instance.m_playerGameData.HPdownLevel + 1) * m_basicPrice)
            {
                m_selectedindex = 3;                
                m_TxConfirm.enabled = true;
                m_TxConfirmAd.enabled = false;
            }
            else
            {
                m_selectedindex = 10;
                m_TxConfirm.enabled = false;
                m_TxConfirmAd.enabled = true;
            }
            buyConfirmOn(true);
        }
        else { return; }
        
    }

    public void Btn_turboSpeed()
    {
        SoundManager_wire.instance.PlaySound(2);
        if (SaveManager.instance.m_playerGameData.TurboSpeedLevel < m_maxLevel)
        {
            if (SaveManager.instance.m_playerGameData.HaveMoney >= (SaveManager.instance.m_playerGameData.TurboSpeedLevel + 1) * m_basicPrice)
            {
                m_selectedindex = 4;
                m_TxConfirm.enabled = true;
                m_TxConfirmAd.enabled = false;
            }
            else
            {
                m_selectedindex = 10;
                m_TxConfirm.enabled = false;
                m_TxConfirmAd.enabled = true;
            }
            buyConfirmOn(true);
        }
        else { return; }
        
    }

    public void Btn_Norturbo()
    {
        SoundManager_wire.instance.PlaySound(2);
        if (SaveManager.instance.m_playerGameData.NorTurboTimeLevel < m_maxLevel)
        {
            if (SaveManager.instance.m_playerGameData.HaveMoney >= (SaveManager.instance.m_playerGameData.NorTurboTimeLevel + 1) * m_basicPrice)
            {
                m_selectedindex = 5;
                m_TxConfirm.enabled = true;
                m_TxConfirmAd.enabled = false;
            }
            else
            {
                m_selectedindex = 10;
                m_TxConfirm.enabled = false;
                m_TxConfirmAd.enabled = true;
            }
            buyConfirmOn(true);
        }
        else { return; }
        
    }

    /// <summary>
    /// Applies whatever m_selectedindex holds. Money is always subtracted before the level is
    /// incremented, so the charge uses the old level: at level 2, 150 is paid and the level becomes
    /// 3.
    /// </summary>
    public void Btn_Confirm_OK()
    {
        if (m_selectedindex == 0)
        {
            SaveManager.instance.m_playerGameData.HaveMoney -= m_CoinPrice;
            SaveManager.instance.m_playerGameData.CoinDouble = true;
            // Redrawing after the change disables the button and shows the owned label.
            doubleCoinCheck();
        }
        else if (m_selectedindex == 1)
        {
            SaveManager.instance.m_playerGameData.HaveMoney -= (SaveManager.instance.m_playerGameData.RecoverLevel + 1) * m_basicPrice;
            SaveManager.instance.m_playerGameData.RecoverLevel++;
            imageSet_recover();
        }
        else if (m_selectedindex == 2)
        {
            SaveManager.instance.m_playerGameData.HaveMoney -= (SaveManager.instance.m_playerGameData.RecoverTimeLevel + 1) * m_basicPrice;
            SaveManager.instance.m_playerGameData.RecoverTimeLevel++;
            imageSet_recoverTime();
        }
        else if (m_selectedindex == 3)
        {
            SaveManager.instance.m_playerGameData.HaveMoney -= (SaveManager.instance.m_playerGameData.HPdownLevel + 1) * m_basicPrice;
            SaveManager.instance.m_playerGameData.HPdownLevel++;
            imageSet_hpdown();
        }
        else if (m_selectedindex == 4)
        {
            SaveManager.instance.m_playerGameData.HaveMoney -= (SaveManager.instance.m_playerGameData.TurboSpeedLevel + 1) * m_basicPrice;
            SaveManager.instance.m_playerGameData.TurboSpeedLevel++;
            imageSet_turbospeed();
        }
        else if (m_selectedindex == 5)
        {
            SaveManager.instance.m_playerGameData.HaveMoney -= (SaveManager.instance.m_playerGameData.NorTurboTimeLevel + 1) * m_basicPrice;
            SaveManager.instance.m_playerGameData.NorTurboTimeLevel++;
            imageSet_NorTurbo();
        }
        else if(m_selectedindex == 10)
        {
            // Index 10 charges nothing. It shows the ad if one is loaded, or opens the fail panel
            // otherwise.
            if (AdsManager_AdMob.instance.RewaradLoadedCheck().Equals(true))
            {
                AdsManager_AdMob.instance.ShowRewardAd();
            }
            else
            {
                AdFailObj_OnOff(true);
            }
        }

        // Saves after every branch, including the ad path.
        SaveManager.instance.saveData();
        // Closing through buyConfirmOn also clears m_popup, so the next Escape closes the store
        // rather than the popup.
        buyConfirmOn(false);
        moneyShow();
        SoundManager_wire.instance.PlaySound(2);
        m_TxRewardAd.enabled = false;
    }

    /// <summary>
    /// Leaves m_selectedindex and all data unchanged; only the popup and reward text are reset.
    /// </summary>
    public void Btn_Confirm_Cancel()
    {
        buyConfirmOn(false);
        SoundManager_wire.instance.PlaySound(2);
        m_TxRewardAd.enabled = false;
    }

    /// <summary>
    /// The single place the popup is toggled, which keeps m_popup matching its visibility.
    /// </summary>
    public void buyConfirmOn(bool On)
    {        
        m_ObjBuyConfirm.SetActive(On);
        m_popup = On;
    }

    public void close()
    {
        // Hides the store through UIManager's reference, which runs this object's OnDisable if
        // this object sits under m_Objstore.
        UIManager.instance.m_Objstore.SetActive(false);
        SoundManager_wire.instance.PlaySound(2);
    }

    /// <summary>
    /// Opens the popup directly on the ad path, showing only the reward text, whatever the player's
    /// money.
    /// </summary>
    public void Btn_rewardAd()
    {
        m_selectedindex = 10;
        m_TxConfirm.enabled = false;
        m_TxConfirmAd.enabled = false;
        m_TxRewardAd.enabled = true;
        buyConfirmOn(true);
    }

    public void Btn_AdFailConfirm()
    {
        AdFailObj_OnOff(false);
        // Asks for a new rewarded video so a later attempt can find one loaded.
        AdsManager_AdMob.instance.RequestRewardBasedVideo();
    }

    public void AdFailObj_OnOff(bool OnOff)
    {
        m_ObjADFailConfirm.SetActive(OnOff);
    }
    #endregion
}
