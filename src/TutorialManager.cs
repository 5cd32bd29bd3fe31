/*
 * Runs a three-stage tutorial. After gameStart, each stage is announced by an explain panel that
 * nearly freezes time, and the matching button unlocks one control and starts a coroutine that
 * waits for the player to perform it. Stage 0 unlocks tilting and passes once both the left and
 * right slow zones are reached; stage 1 unlocks turbo and passes after more than one second of
 * turbo; stage 2 unlocks sideways junction slides and passes on the first slide, which ends the
 * tutorial five seconds later. CheckGameState turns the tilt angle from player_rotate into a
 * play_state, map speed and animator flags each frame. Other scripts read m_mapSpeed and
 * m_mapSpeedx through the static instance to scroll the map and slide the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance = null;
    private TutorialUI m_tutorialUI;

    private Animator m_animator;

    private bool m_pause;

    public GameObject m_StartRoad;

    public GameObject m_Player;
    public GameObject m_Mapprefab;
    public GameObject m_ObjStartMesh;
    public GameObject m_ObjTilt;

    public Transform m_TrRoadEnd;
    public Transform m_TrMapEnd;
    public Transform m_TrPlayerStart;
    private Transform m_objTransform;

    public Transform m_TrTriggerStart;
    public Transform m_TrTriggerEnd;

    public GameObject[] m_triggerList = new GameObject[4];
    /// <summary>
    /// Pool of four background tiles filled by MapSetting; Start replaces this array with a fresh
    /// one of the same size.
    /// </summary>
    private GameObject[] m_bgMap = new GameObject[4];
    public GameObject[] m_ObjExplain = new GameObject[4];
    public GameObject[] m_ObjOK_LR = new GameObject[2];

    public Transform[] m_TrMapSetList = new Transform[3];
    /// <summary>
    /// One flag per stage, true while that stage is still locked; Start sets them all to true and
    /// each explain button clears its own.
    /// </summary>
    private bool[] m_ExplainStop = new bool[4];
    
    private bool m_checkLeft;
    private bool m_checkRight;
    private bool m_checkTurbo;
    private float m_turbotimer;

    private bool m_checkMove;

    public float m_mapSpeed = 1f;
    /// <summary>
    /// Scales the filtered gyro angle into degrees; with the 0.5 factor in player_rotate, one unit
    /// of filtered angle becomes 22.5 degrees of tilt.
    /// </summary>
    private float m_sensitive = 45f;
    public float m_mapSpeedNormal = 1f;
    public float m_turboSpeed = 1.5f;

    /// <summary>
    /// Set by mapx_pos while a junction slides the player sideways; mapx_pos never sets both at
    /// once.
    /// </summary>
    public bool mapX_L;
    public bool mapX_R;

    public bool m_bStop;
    public bool m_goodCheck;

    public play_state m_playerState;
    /// <summary>
    /// Sideways scroll speed read by TutorialPlayer: positive while mapX_L is set, negative while
    /// mapX_R is set, and zero otherwise.
    /// </summary>
    public float m_mapSpeedx;

    private float m_rotate;
    private float m_angle;
    private float m_preangle;
    private float m_gameAngle;
    public float m_playRotY;
    private bool m_playEnd;
    private bool m_turboOn;
    public bool m_rotateOn;
    private float m_explainTimer;
    private float m_explainTime;

    /// <summary>
    /// Number of explain panels shown so far, read by expObj_OnOff: 1 after the steering panel, 3
    /// after the junction panel, and reset to 0 at the end.
    /// </summary>
    public int m_expLevel;

    void Awake()
    {
        // Any later copy destroys itself, so instance always points at the first manager.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        // The gyro feeds the mobile branch of player_rotate.
        Input.gyro.enabled = true;
        m_expLevel = 0;

        m_tutorialUI = GetComponent<TutorialUI>();

        m_bgMap = new GameObject[4];
        // Hides every explain panel and locks each stage; m_ExplainStop has four slots, so
        // m_ObjExplain must not hold more than four panels.
        for (int i = 0; i < m_ObjExplain.Length; i++)
        {
            m_ObjExplain[i].SetActive(false);
            m_ExplainStop[i] = true;
        }
        for (int i = 0; i < m_ObjOK_LR.Length; i++)
        {
            m_ObjOK_LR[i].SetActive(false);            
        }
        m_ObjTilt.SetActive(false);

        // PlayerSetting must run before gameStart, which activates the player and drives
        // m_animator.
        PlayerSetting();
        MapSetting();
    }

    public void PlayerSetting()
    {
        m_Player.SetActive(false);
        m_Player.transform.position = this.m_TrPlayerStart.position;
        m_objTransform = m_Player.GetComponent<Transform>();
        m_objTransform.rotation = Quaternion.Euler(0, 0, 0);
        m_animator = m_Player.GetComponent<Animator>();
    }

    public void MapSetting()
    {
        // Creates four hidden tiles and places the first three on the set points, leaving one
        // spare for MapAdd to recycle. m_TrMapSetList must not hold more than four entries.
        for (int i = 0; i < m_bgMap.Length; i++)
        {
            m_bgMap[i] = Instantiate(m_Mapprefab);
            m_bgMap[i].SetActive(false);
        }
        for (int i = 0; i < m_TrMapSetList.Length; i++)
        {
            m_bgMap[i].transform.position = m_TrMapSetList[i].position;
            m_bgMap[i].SetActive(true);
        }
    }

    public void MapAdd()
    {
        // Called by a tile that has passed the map end while that tile is still active, so the
        // only inactive tile is the spare. The spare is moved to the first set point and started,
        // and the caller then hides itself to become the next spare.
        for (int i = 0; i < m_bgMap.Length; i++)
        {
            if (m_bgMap[i].activeSelf.Equals(false))
            {
                m_bgMap[i].transform.position = m_TrMapSetList[0].position;
                m_bgMap[i].SetActive(true);
                m_bgMap[i].SendMessage("move", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void gameStart()
    {
        m_mapSpeed = 1f;

        m_Player.SetActive(true);

        // Both loops keep running every frame until m_playEnd is set.
        StartCoroutine(CheckGameState());
        
        StartCoroutine(PlayerRotate());

        for (int i = 0; i < m_bgMap.Length; i++)
        {
            if (m_bgMap[i].activeSelf.Equals(true))
            {
                m_bgMap[i].SendMessage("move", SendMessageOptions.DontRequireReceiver);
            }
        }
        this.m_StartRoad.SendMessage("move", SendMessageOptions.DontRequireReceiver);
        this.m_ObjStartMesh.SendMessage("move", SendMessageOptions.DontRequireReceiver);
        animator_check(true,false,false);       
        // The first panel appears after four seconds of scaled time.
        StartCoroutine(explainTimer(4, 0));
        m_tutorialUI.pauseOnOff(true);
    }

    private IEnumerator CheckGameState()
    {
        while (true)
        {
            // Nothing below runs until the steering panel has been dismissed.
            if (m_ExplainStop[0].Equals(false))
            {
                if (m_playEnd.Equals(true))
                {
                    yield break;
                }

                if (mapX_L.Equals(true)) //땅이 오른쪽으로
                {
                    mapX_R = false;
                    // Example: map speed 1.5 gives m_mapSpeedx 1.5, while m_playRotY swings 3
                    // degrees per frame down to -45.
                    m_mapSpeedx = 1.0f * m_mapSpeed;
                    m_playRotY -= 3f;
                    if (m_playRotY < -45f)
                    {
                        m_playRotY = -45f;
                    }
                }
                else if (mapX_R.Equals(true))// 땅이 왼쪽으로
                {
                    mapX_L = false;
                    m_mapSpeedx = -1.0f * m_mapSpeed;
                    m_playRotY += 3f;
                    if (m_playRotY > 45f)
                    {
                        m_playRotY = 45f;
                    }
                }
                else
                {
                    m_mapSpeedx = 0;
                    // Decays by 3 degrees per frame back toward zero; because values only change
                    // in steps of 3 from 0, they land on 0 exactly.
                    if (m_playRotY > 0)
                    {
                        m_playRotY -= 3f;
                    }
                    else if (m_playRotY < 0)
                    {
                        m_playRotY += 3f;
                    }
                    else
                    {
                        m_playRotY = 0;
                    }
                }

                // During a junction slide the tilt is ignored and treated as centred, and this is
                // also where the junction stage counts as done.
                float angle = m_gameAngle;
                if (mapX_L.Equals(true) || mapX_R.Equals(true))
                {
                    angle = 0;
                    m_checkMove = true;
                }
                float slowAngle;
                float stopAngle;
                // The thresholds depend on the previous state, giving hysteresis. From center or
                // stopR, the stop zone starts at 9.5; from either slow state it starts at 10.5;
                // from any other state the slow zone also starts later, at 5.5. Example: an angle
                // of 10 stays slowL if the player is already slowL, but becomes stopL from center.
                if (m_playerState == play_state.center || m_playerState == play_state.stopR)
                {
                    slowAngle = 4.5f;
                    stopAngle = 9.5f;
                }
                else if (m_playerState == play_state.slowL || m_playerState == play_state.slowR)
                {
                    slowAngle = 4.5f;
                    stopAngle = 10.5f;
                }
                else
                {

                    slowAngle = 5.5f;
                    stopAngle = 10.5f;
                }
                // An angle of 20 or more in either direction matches no branch, so state and
                // speeds keep their last values.
                if (angle < slowAngle && angle > -slowAngle) //center
                {

                    m_playerState = play_state.center;
                    if (mapX_L.Equals(false) && mapX_R.Equals(false))
                    {
                        m_tutorialUI.turboFreezeOnOff(false);
                    }
                    // Turbo applies only while there is no sideways slide. With normal speed 1 and
                    // turbo 1.5 the map runs at 1.5, and turboTimecheck adds up the time.
                    if (m_turboOn.Equals(true) && m_mapSpeedx == 0)
                    {
                        mapSpeed_set(m_mapSpeedNormal * m_turboSpeed);
                        animator_check(true, false, false, true);
                        turboTimecheck();
                    }
                    else
                    {
                        mapSpeed_set(m_mapSpeedNormal);
                        animator_check(true, false, false);
                    }
                }
                else if (angle >= slowAngle && angle < stopAngle) //left
                {
                    if (m_checkLeft.Equals(false))
                    {
                        // The first visit starts a one-second delayed check that marks the left
                        // side as done.
                        StartCoroutine(check_left());
                    }

                    m_playerState = play_state.slowL;
                    animator_check(false, false, false);
                    // The first call sets the animator to normal speed; the second halves the map
                    // speed without touching the animator. The runner therefore animates at full
                    // pace while the ground moves at half.
                    mapSpeed_set(m_mapSpeedNormal);
                    mapSpeed_set(m_mapSpeedNormal * 0.5f, true);
                    m_tutorialUI.turboFreezeOnOff(true);
                }
                else if (angle <= -slowAngle && angle > -stopAngle) //right
                {
                    if (m_checkRight.Equals(false))
                    {
                        StartCoroutine(check_right());
                    }

                    m_playerState = play_state.slowR;
                    animator_check(false, true, false);
                    mapSpeed_set(m_mapSpeedNormal);
                    mapSpeed_set(m_mapSpeedNormal * 0.5f, true);
                    m_tutorialUI.turboFreezeOnOff(true);

                }
                else if (angle >= stopAngle && angle < 20) // left stop
                {
                    m_playerState = play_state.stopL;
                    animator_check(false, false, true);
                    // The map stops, but the animator keeps the speed it was last given.
                    mapSpeed_set(0f, true);
                    m_tutorialUI.turboFreezeOnOff(true);
                }
                else if (angle <= -stopAngle && angle > -20) // right stop
                {
                    m_playerState = play_state.stopR;
                    animator_check(false, true, true);
                    mapSpeed_set(0f, true);
                    m_tutorialUI.turboFreezeOnOff(true);
                }
            }

            yield return null;
        }
    }


    private IEnumerator PlayerRotate()
    {
        while(true)
        {
            if (m_playEnd.Equals(true))
            {
                yield break;
            }
            player_rotate();
            yield return null;
        }
    }

    private void player_rotate()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (m_pause.Equals(false) && m_rotateOn.Equals(true))
            {
                // Complementary filter: 95% of the previous angle moved by the integrated gyro z
                // rate, plus 5% of the accelerometer x. Example: previous 0.2, rate 0 and
                // acceleration 0.4 give 0.21, which is a game angle of about -4.7.
                m_angle = 0.95f * (m_preangle - Input.gyro.rotationRateUnbiased.z * Time.deltaTime) + 0.05f * Input.acceleration.x;
                m_gameAngle = m_angle * -m_sensitive * 0.5f;
                // Clamping to ±20 also rolls the filtered angle back to the previous frame, so it
                // cannot build up past the limit.
                if (m_gameAngle > 20f)
                {
                    m_gameAngle = 20f;
                    m_angle = m_preangle;
                }
                if (m_gameAngle < -20f)
                {
                    m_gameAngle = -20f;
                    m_angle = m_preangle;
                }
                // The model only rotates once steering is unlocked, although the angle already
                // feeds CheckGameState before that.
                if (m_ExplainStop[0].Equals(false))
                {
                    m_objTransform.rotation = Quaternion.Euler(0, m_playRotY, m_gameAngle);
                }
                m_preangle = m_angle;
            }
        }
        else
        {
            // Uses the previous frame's m_rotate, so a key press takes effect one frame later; the
            // keys change it by 10 per second.
            m_gameAngle = m_rotate;

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                m_rotate += Time.deltaTime * 10;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                m_rotate -= Time.deltaTime * 10;
            }
            // The model shows half of the angle, and beyond ±20 on that half, m_rotate is pushed
            // back by one frame's step. CheckGameState reads the unhalved m_gameAngle.
            float gameAngle = m_gameAngle * 0.5f;
            if (gameAngle > 20f)
            {
                gameAngle = 20f;
                m_rotate -= Time.deltaTime * 10f;
            }
            if (gameAngle < -20f)
            {
                gameAngle = -20f;
                m_rotate += Time.deltaTime * 10f;
            }
            if (m_ExplainStop[0].Equals(false))
            {
                m_objTransform.rotation = Quaternion.Euler(0, m_playRotY, gameAngle);
            }

            // The up arrow drives turbo here, but only once the turbo stage is unlocked.
            if (m_ExplainStop[1].Equals(false))
            {
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    turboOn(true);
                }

                if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    turboOn(false);
                }
            }
        }
    }

    /// <summary>
    /// Every call writes all five parameters, so any flag not passed is cleared.
    /// </summary>
    public void animator_check(bool center, bool right, bool stop, bool run = false, bool dead = false)
    {
        m_animator.SetBool("isCenter", center);
        m_animator.SetBool("isRight", right);
        m_animator.SetBool("isStop", stop);
        m_animator.SetBool("isRun", run);
        m_animator.SetBool("isDead", dead);
    }

    public void turboSpeed(float speed)
    {
        m_mapSpeed = speed;
        // Sets map and animator speed together, unlike mapSpeed_set with slow true.
        m_animator.speed = speed;
    }

    public void mapSpeed_set(float speed, bool slow = false)
    {
        m_mapSpeed = speed;
        // With slow true, the animator keeps its previous speed.
        if (slow.Equals(false))
        {
            m_animator.speed = speed;
        }
    }

    public void turboOn(bool On)
    {
        if (On.Equals(true))
        {
            // Turbo turns on only while the UI freeze overlay is hidden and no slide is active;
            // CheckGameState shows that overlay in every non-centre state.
            if ((m_tutorialUI.m_ObjTurboFreeze.activeSelf.Equals(false)) && (mapX_L.Equals(false) && mapX_R.Equals(false)))
            {
                m_turboOn = true;
            }
        }
        else
        {
            m_turboOn = false;
        }
    }
    
    public bool junction_pass(play_state [] state,bool stop = true)
    {
        // Polled every frame by TutorialPlayer after it enters a junction. With stop true, it
        // passes only when the current state is in the list; until then it keeps m_bStop set and
        // returns false so the caller retries. With stop false, it always returns true, sliding
        // toward a matching state or recentring when none matches.
        if (stop.Equals(true))
        {
            for (int i = 0; i < state.Length; i++) {
                if (state[i] == m_playerState) {
                    mapx_pos(m_playerState);
                    m_bStop = false;
                    return true;
                }
            }
            m_bStop = true;
            return false;
        }
        else
        {
            for (int i = 0; i < state.Length; i++) {
                if (state[i] == m_playerState) {
                    mapx_pos(m_playerState);
                    return true;
                }
            }
            mapx_pos(play_state.center);
            return true;
        }
    }

    public void mapx_pos(play_state state)
    {
        // Until the junction stage is unlocked, junctions never slide the player. Stop states
        // match no case and leave both flags unchanged.
        if (m_ExplainStop[2].Equals(false))
        {
            switch (state)
            {
                case play_state.center:// center
                {
                    mapX_L = false;
                    mapX_R = false;
                }
                break;
                case play_state.slowL: // left
                {
                    mapX_L = true;
                    mapX_R = false;
                }
                break;
                case play_state.slowR: //right
                {
                    mapX_L = false;
                    mapX_R = true;
                }
                break;
            }
        }
    }

    public void Pause(bool OnOff)
    {
        // m_pause also halts gyro processing in player_rotate.
        if (OnOff.Equals(true))
        {
            Time.timeScale = 0f;
            m_pause = true;
        }
        else
        {
            Time.timeScale = 1f;
            m_pause = false;
        }
    }

    private IEnumerator explainTimer(float time, int index)
    {
        // Counts scaled time, then shows panel index and slows time to 0.001 so that play is
        // nearly frozen. It also blocks steering and turbo and advances m_expLevel; that panel's
        // button later restores a time scale of 1.
        m_explainTime = time;
        while (true)
        {
            m_explainTimer += Time.deltaTime;
            if (m_explainTimer > m_explainTime)
            {
                m_explainTimer = 0;
                m_ObjExplain[index].SetActive(true);
                Time.timeScale = 0.001f;
                m_tutorialUI.pauseOnOff(false);
                m_expLevel++;
                m_rotateOn = false;
                m_tutorialUI.m_ObjTurboBtn.SetActive(false);
                turboOn(false);
                yield break;
            }
            if (m_playEnd.Equals(true))
            {
                yield break;
            }
            yield return null;
        }
    }

    private IEnumerator Good()
    {
        // Shows the praise UI and plays sound 1 from one to two and a half seconds after a stage
        // is passed, with m_goodCheck true in between.
        yield return new WaitForSeconds(1f);
        m_goodCheck = true;
        m_tutorialUI.good_OnOff(true);
        SoundManager_tuto.instance.PlaySound(1);
        yield return new WaitForSeconds(1.5f);
        m_goodCheck = false;
        m_tutorialUI.good_OnOff(false);
    }

    public void explain_0_button()
    {
        // Unlocks steering, shows both direction markers and waits for both sides; the next panel
        // comes three seconds after both are reached.
        m_ExplainStop[0] = false;
        m_ObjExplain[0].SetActive(false);
        for (int i = 0; i < m_ObjOK_LR.Length; i++)
        {
            m_ObjOK_LR[i].SetActive(true);
        }
        StartCoroutine(check_LeftRight());
        Time.timeScale = 1f;
        m_rotateOn = true;
        m_tutorialUI.pauseOnOff(true);
    }

    private IEnumerator check_left()
    {
        // The left side counts as done one second after the first entry into the left slow zone,
        // even if the player has left it since.
        yield return new WaitForSeconds(1f);
        m_checkLeft = true;
        m_ObjOK_LR[0].SetActive(false);
    }

    private IEnumerator check_right()
    {
        yield return new WaitForSeconds(1f);
        m_checkRight = true;
        m_ObjOK_LR[1].SetActive(false);
    }

    IEnumerator check_LeftRight()
    {
        while (true)
        {
            // Polls each frame until both sides are done.
            if (m_checkLeft.Equals(true) && m_checkRight.Equals(true))
            {
                StartCoroutine(explainTimer(3, 1));
                StartCoroutine(Good());
                yield break;
            }
            yield return null;
        }
    }

    public void explain_1_button()
    {
        // Unlocks turbo and shows the turbo button, with turbo reset to off.
        m_ExplainStop[1] = false;
        m_ObjExplain[1].SetActive(false);
        m_tutorialUI.m_ObjTurboBtn.SetActive(true);
        turboOn(false);
        Time.timeScale = 1f;
        m_rotateOn = true;
        StartCoroutine(check_turbo());
        m_tutorialUI.pauseOnOff(true);
    }

    private IEnumerator check_turbo()
    {
        while (true)
        {
            if (m_checkTurbo.Equals(true))
            {
                StartCoroutine(explainTimer(5, 2));
                StartCoroutine(Good());
                yield break;
            }
            yield return null;
        }
    }

    private void turboTimecheck()
    {
        // Adds frame time only while turbo runs in the centre state. The total is never reset, so
        // short bursts that add up to more than one second pass the stage; for example, 70 frames
        // at 1/60 s give about 1.17 s.
        if (m_checkTurbo.Equals(false))
        {
            m_turbotimer += Time.deltaTime;
            if (m_turbotimer > 1f)
            {
                m_checkTurbo = true;
            }
        }
    }

    public void explain_2_button()
    {
        // Unlocks junction slides and shows the tilt hint; the stage passes on the first frame a
        // slide is active.
        m_ExplainStop[2] = false;
        m_ObjExplain[2].SetActive(false);
        Time.timeScale = 1f;
        m_rotateOn = true;
        m_tutorialUI.m_ObjTurboBtn.SetActive(true);
        turboOn(false);
        StartCoroutine(check_move());
        m_tutorialUI.pauseOnOff(true);
        m_ObjTilt.SetActive(true);
    }

    private IEnumerator check_move()
    {
        while (true)
        {
            if (m_checkMove.Equals(true))
            {
                // On the first slide this shows the end UI and the praise, and calls tutorial_End
                // five seconds later.
                StartCoroutine(m_tutorialUI.ObjEnd());
                StartCoroutine(tutorialEnd());
                StartCoroutine(Good());
                m_ObjTilt.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }

    IEnumerator tutorialEnd()
    {
        yield return new WaitForSeconds(5);
        tutorial_End();
    }

    public void tutorial_End()
    {
        // The tutorial flag is written and saved only once, and only when a SaveManager exists.
        // Setting m_playEnd stops the per-frame loops.
        if (SaveManager.instance != null)
        {
            if (SaveManager.instance.m_playerGameData.tutorial.Equals(false))
            {
                SaveManager.instance.m_playerGameData.tutorial = true;
                SaveManager.instance.saveData();
            }
        }
        m_expLevel = 0;
        m_playEnd = true;
        m_tutorialUI.tutorial_End();
    }

    public void expObj_OnOff(bool OnOff) //설명 하면서 끄고 키고 
    {
        // Toggles only the hints of the current stage that are not yet done; level 2 has none.
        if (m_expLevel == 1) {
            if (m_checkLeft.Equals(false)) {
                m_ObjOK_LR[0].SetActive(OnOff);
            }
            if (m_checkRight.Equals(false)) {
                m_ObjOK_LR[1].SetActive(OnOff);
            }
        }
        else if (m_expLevel == 2) {
        }
        else if (m_expLevel == 3) {
            if (m_checkMove.Equals(false))
            {
                m_ObjTilt.SetActive(OnOff);
            }
        }
    }

    public bool explainstop(int index)
    {
        return m_ExplainStop[index];
    }
}
