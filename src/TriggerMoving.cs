/*
 * Scrolls an obstacle toward negative z each frame at m_Speed times GameManager's map speed. It
 * hides itself once it passes the z of GameManager's trigger-end transform, and stops moving,
 * still in place, once GameManager reports the play has ended. coll_check forwards to the virtual
 * item hook, which is empty here so that derived types supply the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerMoving : MonoBehaviour
{
    public Transform m_end;
    public float m_Speed = 2f;
    public play_state[] m_outState   = null;
    public play_state   m_TriggerPosition;
    public MeshRenderer m_MeshRenderer;
    public Animator     m_animator;

    public void Awake()
    {
        m_end           = GameManager.instance.m_TrTriggerEnd;
        m_MeshRenderer  = GetComponentInChildren<MeshRenderer>();
    }

    private void OnEnable()
    {
        if (gameObject.activeSelf.Equals(false)) {
            return;
        }
        StartCoroutine(moving());
    }
    public virtual IEnumerator moving()
    {
        while (true)
        {
            if (GameManager.instance.playEnd().Equals(true))
            {
                yield break;
            }
            if (transform.position.z < m_end.position.z)
            {
                this.gameObject.SetActive(false);
                yield break;
            }
            // Example: m_Speed 2 and a map speed of 1.5 move it 3 units toward negative z per
            // second.
            transform.Translate(0, 0, Time.deltaTime * -1f * m_Speed * GameManager.instance.m_mapSpeed);
            yield return null;
        }
    }

    public void coll_check()
    {
        item();
    }

    public virtual void item()
    {
    }
}
