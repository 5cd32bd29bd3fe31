/*
 * Moves a road piece every frame from the moment it is enabled. moving_Y lowers it along its local
 * Y at 15 × m_Speed per second while sliding it back along Z at m_Speed ×
 * GameManager.instance.m_mapSpeed, and snaps its world Y to m_originPosY once reached. It then
 * hands over to moving, which keeps only the Z motion until world z drops below -10. At that point
 * the piece deactivates itself, ending the coroutine and letting MapManager reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapRoad : MonoBehaviour
{
    public float m_Speed = 1.0f;
    public float m_originPosY = 2.4f;

    private void OnEnable()
    {
        StartCoroutine(moving_Y());
    }

    public IEnumerator moving_Y()
    {
        while (true)
        {
            transform.Translate(0, Time.deltaTime * -m_Speed * 15f, Time.deltaTime * m_Speed * -1f * GameManager.instance.m_mapSpeed);

            if (transform.position.y <= m_originPosY)
            {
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
            transform.Translate(0, 0, Time.deltaTime * m_Speed * -1f * GameManager.instance.m_mapSpeed);

            //지정값이 넘어가면 비활성화 처리로 전환한다
            if (transform.position.z < -10f)
            {
                gameObject.SetActive(false);
                yield break;
            }
            yield return null;
        }
        
    }
}
