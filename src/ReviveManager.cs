/*
 * Offers a revive after a failed run: free through a rewarded ad, or paid with saved money, while
 * cancel returns to the score board. Ad availability is sampled once on enable, and a notice panel
 * with one of two messages appears when the chosen option cannot be used. While that notice is up,
 * m_popup makes Escape close it rather than cancel the revive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveManager : MonoBehaviour
{
    public bool m_popup;            //팝업창에 따른 뒤로가기 버튼 차단 체크용
    public bool m_AdverticeOn;

    public GameObject m_ObjFailConfirm;
    public GameObject[] m_ObjFailConfirmText;

    public Text m_TxMoney;

    public int m_reviveMoney = 1000;

    private void OnEnable()
    {
        // Sampled only here, so an ad that becomes ready while the panel is open is not seen until
        // the next enable.
        if (AdsManager_UnityAds.instance.ready_check(false).Equals(false))
        {
            m_AdverticeOn = false;
        }
        else
        {
            m_AdverticeOn = true;
        }
        Btn_FailConfirm();
        money_text(SaveManager.instance.m_playerGameData.HaveMoney);
    }

    private void Update()
    {
        //뒤로가기 버튼 누르면
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_popup.Equals(true))                //광고 없을 때 안내창 활성화 시 뒤로가기 버튼 터치에 의해 비활성화
            {
                m_popup = false;
                Btn_FailConfirm();
            }else
            {
                Btn_reviveCancel();
            }
        }     
    }

    public void Btn_reviveCancel()
    {
        UIManager.instance.m_ObjScoreBoard.SetActive(true);
        gameObject.SetActive(false);
        SoundManager_wire.instance.PlaySound(2);
    }

    public void Btn_reviveFree()
    {
        if(m_AdverticeOn.Equals(false))
        {
            // Message 0 is shown when no ad is available; message 1 is shown by Btn_reviveMoney
            // when money is short.
            FailConfirmOn(true);
            return;
        }
        AdsManager_UnityAds.instance.ShowRewardedAd();
        gameObject.SetActive(false);
        SoundManager_wire.instance.PlaySound(2);
    }

    public void Btn_reviveMoney()
    {
        // Example: with 1500 money and the default price of 1000, 500 remains and the current map
        // is revived; with 900 the notice appears and nothing changes.
        if (SaveManager.instance.m_playerGameData.HaveMoney >= m_reviveMoney)
        {
            SaveManager.instance.m_playerGameData.HaveMoney -= m_reviveMoney;
            UIManager.instance.revive(GameManager.instance.m_GameData.m_PlayMapNumber);
            gameObject.SetActive(false);
            SoundManager_wire.instance.PlaySound(2);
        }else
        {
            FailConfirmOn(false);
            return;
        }
    }

    //안내창 닫기
    public void Btn_FailConfirm()
    {
        m_ObjFailConfirm.SetActive(false);
        m_ObjFailConfirmText[0].SetActive(false);
        m_ObjFailConfirmText[1].SetActive(false);
        m_popup = false;
    }

    //재시작 메세지 띄우는 곳
    public void FailConfirmOn(bool adOn)
    {
        m_popup = true;
        m_ObjFailConfirm.SetActive(true);
        if(adOn.Equals(true))
        {
            m_ObjFailConfirmText[0].SetActive(true);
        }else
        {
            m_ObjFailConfirmText[1].SetActive(true);
        }
    }

    public void money_text(int money)
    {
        m_TxMoney.text = money.ToString();
    }
}
