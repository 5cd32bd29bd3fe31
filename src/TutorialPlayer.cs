/*
 * Handles the player's trigger contacts and sideways motion during the tutorial. Junction tags
 * load the accepted play_states into a shared array and start a coroutine that asks
 * TutorialManager.junction_pass every frame until it allows the pass. Other tags are forwarded to
 * GameManager or to the touched object by SendMessage. Each frame, Update slides the player and
 * the main camera along x by the manager's m_mapSpeedx.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPlayer : MonoBehaviour
{
    public Transform m_TrCoin;
    public Transform m_TrHeal;
    public Transform m_TritemTouch;
    public Transform m_TrOops;
    public Transform m_TrWind;

    public GameObject m_pf_coin;
    public GameObject m_pf_itemTouch;
    public GameObject m_pf_heal;
    public GameObject m_pf_oops;
    public GameObject m_pf_windR;
    public GameObject m_pf_windL;

    public bool m_stateCheck;
    /// <summary>
    /// Shared buffers reused by every junction, so a later junction overwrites the states that a
    /// pending check reads.
    /// </summary>
    play_state[] m_playstate = new play_state[2];
    play_state[] m_playstate3 = new play_state[3];

    void state_check(play_state first, play_state second)
    {
        m_playstate[0] = first;
        m_playstate[1] = second;
    }

    void state_check(play_state first, play_state second, play_state third)
    {
        m_playstate3[0] = first;
        m_playstate3[1] = second;
        m_playstate3[2] = third;
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.CompareTag("DEAD"))
        {
            GameManager.instance.item_dead();
        }
        else if(col.gameObject.CompareTag("JUNC_CRL"))
        {
            // With stop false, junction_pass returns true on the first poll: it slides left or
            // right when the player is in that slow state, and otherwise keeps the player centred.
            state_check(play_state.center, play_state.slowL, play_state.slowR);
            StartCoroutine(stateCheck(m_playstate3, false));
        }
        else if(col.gameObject.CompareTag("JUNC_LC"))
        {
            state_check(play_state.slowL, play_state.center);
            StartCoroutine(stateCheck(m_playstate, false));
        }
        else if(col.gameObject.CompareTag("JUNC_CR"))
        {
            state_check(play_state.slowR, play_state.center);
            StartCoroutine(stateCheck(m_playstate, false));
        }
        else if (col.gameObject.CompareTag("JUNC_R"))
        {
            // Both entries are slowR, so only the right slow state passes; with stop true, m_bStop
            // stays set and the check keeps running until then.
            state_check(play_state.slowR, play_state.slowR);
            StartCoroutine(stateCheck(m_playstate, true));
        }
        else if(col.gameObject.CompareTag("JUNC_L"))
        {
            state_check(play_state.slowL, play_state.slowL);
            StartCoroutine(stateCheck(m_playstate, true));
        }
        else if (col.gameObject.CompareTag("JUNC_LR"))
        {
            // Either slow state passes; center or a stop state keeps the check waiting.
            state_check(play_state.slowL, play_state.slowR);
            StartCoroutine(stateCheck(m_playstate,true));
        }
        else if (col.gameObject.CompareTag("JUNC_C"))
        {
            state_check(play_state.center, play_state.center);
            // A centre junction waits until the player's x is within 0.01, or one frame's sideways
            // step, of the junction's x before checking.
            StartCoroutine(stateCheck_center(m_playstate, false,col.transform.position.x, col));
        }
        else if (col.gameObject.CompareTag("WOOD"))
        {
            // WOOD objects get triggerOn; any other untagged object gets coll_check, which
            // TriggerMoving forwards to item.
            col.gameObject.SendMessage("triggerOn", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            col.gameObject.SendMessage("coll_check", SendMessageOptions.DontRequireReceiver);
        }
    }

    private IEnumerator stateCheck(play_state[] state,bool stop)
    {
        while (true)
        {
            if (TutorialManager.instance.junction_pass(state, stop).Equals(true)){
                yield break;
            }
            yield return null;
        }

    }

    private IEnumerator stateCheck_center(play_state[] state, bool stop, float posX, Collider col = null)
    {
        while (true)
        {
            // Once the player's x is aligned, junction_pass with stop false returns true on that
            // same frame.
            if(position_x_check(posX).Equals(true))
            {
                if (TutorialManager.instance.junction_pass(state, stop).Equals(true))
                {
                    yield break;
                }
            }
            yield return null;
        }

    }

    void OnTriggerExit(Collider col)
    {

        // Cleared whenever any collider leaves.
        m_stateCheck = false;
    }

    private void Update()
    {
        // A positive m_mapSpeedx moves the player and camera toward negative x; at 1 that is one
        // unit per second.
        transform.position = new Vector3(this.transform.position.x + (Time.deltaTime * -TutorialManager.instance.m_mapSpeedx), this.transform.position.y, this.transform.position.z);
        Camera.main.transform.Translate(Time.deltaTime * -TutorialManager.instance.m_mapSpeedx, 0f, 0f); //카메라 이동
    }

    //카메라(플레이어) 가 정확 위치인지 확인
    public bool position_x_check(float posX)
    {
        // The tolerance is the larger of 0.01 and one frame's sideways step, so a moving player
        // cannot step past the target. Example: deltaTime 0.02 and m_mapSpeedx 1.5 give 0.03.
        if (Mathf.Abs(this.transform.position.x - posX) <= Mathf.Max(0.01f, Mathf.Abs(Time.deltaTime * TutorialManager.instance.m_mapSpeedx)))
        {
            return true;
        }
        return false;
    }
}
