/*
 * Scrolls a background tile toward negative z at m_speed times the manager's map speed once move
 * is called. When it passes the map-end z, it asks TutorialManager.MapAdd to place the spare tile
 * and then hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialMoving_Map : MonoBehaviour
{
    public float m_speed;
    public Transform m_start;
    public Transform m_end;

    private void Awake()
    {
        m_start = TutorialManager.instance.m_TrMapSetList[0];
        m_end = TutorialManager.instance.m_TrMapEnd;
    }

    private IEnumerator Moving()
    {

        while (true)
        {
            transform.Translate(0, 0, Time.deltaTime * m_speed * -1f * TutorialManager.instance.m_mapSpeed);
            if (this.transform.position.z < m_end.position.z)
            {
                // MapAdd runs while this tile is still active, so this tile is never taken as the
                // spare.
                TutorialManager.instance.MapAdd();
                gameObject.SetActive(false);
            }

            yield return null;
        }
    }

    public void move()
    {
        StartCoroutine(Moving());
    }
}
