/*
 * Scrolls a map piece along negative z at its own speed times the shared map speed; once it passes
 * the end marker it jumps to the start marker, asks the game manager to set the next map position
 * and deactivates, and re-enabling starts the scroll again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class lineMoving : MonoBehaviour
{
    public float m_speed = 0.0f;

    public Transform m_start = null;
    public Transform m_end = null;

    private void Awake()
    {
        m_start = GameManager.instance.m_TrMapStart;
        m_end = GameManager.instance.m_TrMapEnd;
    }

    private void OnEnable()
    {
        StartCoroutine(Moving());
    }

    IEnumerator Moving()
    {
        while (true)
        {
            // If either speed is zero the piece never moves and never recycles.
            transform.Translate(0.0f, 0.0f, Time.deltaTime * m_speed * -1.0f * GameManager.instance.m_mapSpeed);

            if (this.transform.position.z < m_end.position.z)
            {
                //start 위치로 보내기.
                this.transform.position = m_start.position;
                GameManager.instance.nextMapPositionSet();
                this.gameObject.SetActive(false);

                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shifts by pos from the current position rather than placing the piece at pos.
    /// </summary>
    public void respawn_position(Vector3 pos)
    {
        this.gameObject.transform.position += pos;
    }
}
