/*
 * Drops a road piece onto its resting height while scrolling it toward negative z, then keeps
 * scrolling until its z falls below -10 and hides it. The drop runs each time the object is
 * enabled, at 15 times m_Speed units per second, so a piece raised 15 units lands in about one
 * second at m_Speed 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialRoad : MonoBehaviour
{
    public float m_Speed = 1f;
    public float m_originPosY = 2.4f;

    private void OnEnable()
    {
        StartCoroutine(moving_Y());
    }

    public IEnumerator moving_Y()
    {
        while (true)
        {
            transform.Translate(0f, Time.deltaTime * -m_Speed * 15, Time.deltaTime * m_Speed * -1f * TutorialManager.instance.m_mapSpeed);
            if (this.transform.position.y <= m_originPosY)
            {
                // Snapping to m_originPosY removes the overshoot from the last frame's step.
                transform.position = new Vector3(transform.position.x, m_originPosY, transform.position.z);
                StartCoroutine(moving());
                yield break;
            }
            yield return null;
        }
    }

    public IEnumerator moving()
    {
        while (true)
        {
            transform.Translate(0f, 0f, Time.deltaTime * m_Speed * -1f * TutorialManager.instance.m_mapSpeed);
            if (transform.position.z < -10f)
            {
                this.gameObject.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }
}
