/*
 * Sorts the tagged boxes the player runs into: death, junctions, lane-centre markers, wood and
 * walls, and sends anything else the coll_check message. Each junction tag fills one of two shared
 * arrays with the lane states allowed there. It then starts a coroutine that asks GameManager once
 * per frame until junction_pass accepts those states. Each frame, Update shifts both the player
 * and the main camera along x by the map's sideways speed, and a JUNC_C box ends the lane move
 * once position_x_check finds the player at that box's x.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Main-game player on each player prefab root: answers the road's tagged boxes as TutorialPlayer
/// does in the tutorial, and carries itself and the main camera sideways during a lane move.
/// </summary>
public class Player : MonoBehaviour
{
    /// <summary>
    /// Every junction reuses these two arrays, so a second junction hit while a coroutine is still
    /// polling overwrites the states that coroutine reads.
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
        if (col.gameObject.CompareTag("DEAD"))
        {
            GameManager.instance.item_dead();
        }
        else if (col.gameObject.CompareTag("JUNC_CRL"))
        {
            state_check(play_state.center, play_state.slowL, play_state.slowR);
            StartCoroutine(stateCheck(m_playstate3, false));
        }
        else if (col.gameObject.CompareTag("JUNC_LC"))
        {
            state_check(play_state.slowL, play_state.center);
            StartCoroutine(stateCheck(m_playstate, false));
        }
        else if (col.gameObject.CompareTag("JUNC_CR"))
        {
            state_check(play_state.slowR, play_state.center);
            StartCoroutine(stateCheck(m_playstate, false));
        }
        else if (col.gameObject.CompareTag("JUNC_R"))
        {
            state_check(play_state.slowR, play_state.slowR);
            StartCoroutine(stateCheck(m_playstate, true));
        }
        else if (col.gameObject.CompareTag("JUNC_L"))
        {
            state_check(play_state.slowL, play_state.slowL);
            StartCoroutine(stateCheck(m_playstate, true));
        }
        else if (col.gameObject.CompareTag("JUNC_LR"))
        {
            state_check(play_state.slowL, play_state.slowR);
            StartCoroutine(stateCheck(m_playstate, true));
        }
        else if (col.gameObject.CompareTag("JUNC_C"))
        {
            // A lane move ends only once the player stands on the landing lane's x.
            StartCoroutine(lineMoveStop_check(col.transform.position.x));
        }
        else if (col.gameObject.CompareTag("WOOD"))
        {
            col.gameObject.SendMessage("triggerOn", SendMessageOptions.DontRequireReceiver);
            GameManager.instance.GetCountAdd_Wood();
        }
        else if (col.gameObject.CompareTag("WALL"))
        {
            GameManager.instance.GetcountAdd_Wall();
        }
        else
        {
            col.gameObject.SendMessage("coll_check", SendMessageOptions.DontRequireReceiver);
        }
    }

    private IEnumerator stateCheck(play_state[] state, bool stop)
    {
        while (true)
        {
            // Polled once per frame with no timeout, so the coroutine runs until junction_pass
            // returns true or the object is disabled.
            if (GameManager.instance.junction_pass(state, stop).Equals(true))
            {
                yield break;
            }
            yield return null;
        }
    }

    private IEnumerator lineMoveStop_check(float posX)
    {
        while (true)
        {
            if (position_x_check(posX).Equals(true))
            {
                GameManager.instance.lineMoveStop();
                yield break;
            }
            yield return null;
        }
    }

    private void Update()
    {
        // With m_mapSpeedx at 2 and a 0.02 s frame, the player and the camera both move 0.04 to
        // the left, so the camera keeps its offset from the player.
        transform.position = new Vector3(this.transform.position.x + (Time.deltaTime * -GameManager.instance.m_mapSpeedx), this.transform.position.y, this.transform.position.z);
        Camera.main.transform.Translate(Time.deltaTime * -GameManager.instance.m_mapSpeedx, 0f, 0f);
    }

    public bool position_x_check(float posX)
    {
        // The tolerance is the larger of 0.01 and one frame's travel, so the player counts as
        // arrived within one frame's step of the target; at speed 5 and a 0.02 s frame the window
        // is 0.1.
        if (Mathf.Abs(this.transform.position.x - posX) <= Mathf.Max(0.01f, Mathf.Abs(Time.deltaTime * GameManager.instance.m_mapSpeedx)))
        {
            return true;
        }
        return false;
    }
}
