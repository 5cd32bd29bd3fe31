/*
 * Runs the tutorial scene's interface: a fade in from a full-screen image, the start, pause,
 * resume and end buttons, the turbo and praise overlays, and localized labels. TutorialManager
 * holds the tutorial logic; this class forwards button presses to it, and it calls back into
 * tutorial_End, pauseOnOff, turboFreezeOnOff and good_OnOff. Ending fades the screen out and loads
 * the main play scene. Pause state is read from which of the pause and resume buttons is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class TutorialUI : MonoBehaviour
{

    public Image m_ImgfadeInOut;
    public GameObject m_ObjStartButton;
    public GameObject m_ObjEndButton;
    public GameObject m_ObjPause;
    public GameObject m_ObjResume;
    public GameObject m_ObjEnd;
    public GameObject m_ObjGood;
    public GameObject m_ObjTurboBtn;
    public GameObject m_ObjTurboFreeze;
    public Text[] m_TxLanguage;

    /// <summary>
    /// Shared by both fades: fadeIn counts it down to 0, and fadeOut counts it back up to 1 before
    /// loading the next scene.
    /// </summary>
    public float m_fadeTime = 1.0f;     // 화면 밝기 조절시 시간

    void Start()
    {
        //각 버튼들의 활성화 여부 판단
        m_ObjStartButton.SetActive(true);
        m_ImgfadeInOut.enabled = true;
        StartCoroutine(fadeIn());

        m_ObjResume.SetActive(false);
        m_ObjPause.SetActive(false);

        m_ObjEndButton.SetActive(false);
        m_ObjEnd.SetActive(false);
        m_ObjTurboBtn.SetActive(false);
        m_ObjTurboFreeze.SetActive(false);
        m_ObjGood.SetActive(false);

        text_loading();
    }

    void Update()
    {
        //뒤로가기 버튼 누르면 일시정지 누른 효과
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape toggles pause only while one of the two buttons is showing, so it does
            // nothing before the tutorial starts or after it ends, when Start and tutorial_End
            // hide both.
            if (m_ObjPause.activeSelf.Equals(true))
            {
                Btn_Pause(true);
            }else if(m_ObjResume.activeSelf.Equals(true))
            {
                Btn_Pause(false);
            }
        }
    }


    IEnumerator fadeIn()
    {
        while (true)
        {
            // Alpha falls by the frame time, so the overlay clears in about one second of scaled
            // time before the image is disabled.
            m_fadeTime -= Time.deltaTime;                                   //점점 밝아지게 하기
            m_ImgfadeInOut.color = new Color(m_ImgfadeInOut.color.r,
                m_ImgfadeInOut.color.g,
                m_ImgfadeInOut.color.b,
                m_fadeTime);

            if (m_fadeTime < 0.0f)
            {
                m_fadeTime = 0;
                m_ImgfadeInOut.enabled = false;
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator fadeOut()
    {
        while (true)
        {
            m_fadeTime += Time.deltaTime;                                   //점점 어두워지게 하기
            m_ImgfadeInOut.color = new Color(m_ImgfadeInOut.color.r,
                m_ImgfadeInOut.color.g,
                m_ImgfadeInOut.color.b,
                m_fadeTime);

            if (m_fadeTime > 1.0f)
            {
                m_fadeTime = 1.0f;
                // Main_play loads once alpha passes 1; starting from the 0 left by fadeIn, this
                // takes about one second.
                SceneManager.LoadScene("Main_play");
                yield break;
            }
            yield return null;
        }
    }

    //튜토리얼 시작을 누르면 튜토리얼 시작 되는 명령
    public void tutorial_Start()
    {
        TutorialManager.instance.gameStart();
        m_ObjStartButton.SetActive(false);
        m_ObjEndButton.SetActive(false);

        SoundManager_tuto.instance.PlaySound(0);
    }

    //튜토리얼 종료 버튼 누르면 튜토리얼 종료 되는 명령어
    public void Btn_tutorial_End()
    {
        TutorialManager.instance.tutorial_End();
    }

    //실제 튜토리얼 종료 되는 명령어 /TutorialManager에서 튜토리얼 다 종료 되면 실행 되는 명령여
    public void tutorial_End()
    {
        m_ObjPause.SetActive(false);
        m_ObjResume.SetActive(false);
        m_ObjTurboBtn.SetActive(false);
        m_ObjEnd.SetActive(true);
        m_ImgfadeInOut.enabled = true;
        StartCoroutine(fadeOut());
        // Both fades step by Time.deltaTime, which scales with Time.timeScale, so the fade out
        // advances only while time scale is above zero; it is set to 1 here.
        Time.timeScale = 1;
        SoundManager_tuto.instance.PlaySound(0);
    }


    //종료 패널 호출
    public IEnumerator ObjEnd()
    {
        // Waits 2.5 seconds of scaled time before showing the end panel; it runs only when started
        // with StartCoroutine.
        yield return new WaitForSeconds(2.5f);
        m_ObjEnd.SetActive(true);
    }

    public void Btn_Pause(bool OnOff)
    {
        TutorialManager.instance.Pause(OnOff);
        SoundManager_tuto.instance.PlaySound(0);

        // Pausing swaps the pause button for resume, shows the end button, and hides the
        // explanation objects, plus the turbo and praise images where they apply; resuming
        // reverses each step.
        if (OnOff.Equals(true))
        {
            m_ObjResume.SetActive(true);
            m_ObjPause.SetActive(false);
            m_ObjEndButton.SetActive(true);
            TutorialManager.instance.expObj_OnOff(false);
            // The turbo button is hidden or shown only while explainstop(1) returns false.
            if(TutorialManager.instance.explainstop(1).Equals(false))
            {
                m_ObjTurboBtn.SetActive(false);
            }
            if (TutorialManager.instance.m_goodCheck.Equals(true))
            {
                good_OnOff(false);
            }
        }
        else
        {
            m_ObjResume.SetActive(false);
            m_ObjPause.SetActive(true);
            m_ObjEndButton.SetActive(false);
            TutorialManager.instance.expObj_OnOff(true);
            if (TutorialManager.instance.explainstop(1).Equals(false))
            {
                m_ObjTurboBtn.SetActive(true);
            }
            if (TutorialManager.instance.m_goodCheck.Equals(true))
            {
                good_OnOff(true);
            }
        }
    }

    public void pauseOnOff(bool OnOff)
    {
        m_ObjPause.SetActive(OnOff);
    }

    public void turboOn()
    {
        TutorialManager.instance.turboOn(true);
    }

    public void turboOff()
    {
        TutorialManager.instance.turboOn(false);
    }
    //앱 일시정지 되어있으면 버튼의 효과 무시
    public void turboFreezeOnOff(bool OnOff)
    {
        // The freeze overlay changes only while the turbo button is visible.
        if (m_ObjTurboBtn.activeSelf.Equals(true))
        {
            m_ObjTurboFreeze.SetActive(OnOff);
        }
    }

    //굿 이미지 열기 닫기
    public void good_OnOff(bool OnOff)
    {
        m_ObjGood.SetActive(OnOff);
    }

    public void text_loading()
    {
        for (int i = 0; i < m_TxLanguage.Length; i++)
        {
            // Label i takes entry i of the current language's tutorial list, indexed by the
            // language enum's value; the list needs at least as many entries as there are labels.
            m_TxLanguage[i].text = Language.instance.m_languagelist[(int)Language.instance.m_language].tutorial[i];
        }
    }
}
