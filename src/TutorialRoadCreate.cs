/*
 * Keeps pools of hidden road pieces and spawns one piece in each of three lanes whenever a
 * collider with the configured tag leaves this trigger. Road_lineSelect picks which pool each lane
 * uses, alternating between a mixed set from a cycling counter and an all-pool-0 set.
 * Road_lineCreate takes the first hidden piece from that pool and places it 15 units above the
 * lane's set point.
 */
using UnityEngine;
using UnityEngine.Events;

public class TutorialRoadCreate : MonoBehaviour
{
    public string m_strLineTagName;
    public int m_lineC = 1;
    public int m_Lineindex;
    public int m_roadL;
    public int m_roadC;
    public int m_roadR;
    public bool m_blineC;

    public GameObject[] m_RoadPrefabList = new GameObject[12];
    public ObjectList[] m_roadList = new ObjectList[12];

    public Transform[] m_TrSetPosition = new Transform[3];

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < m_roadList.Length; i++)
        {
            // Pools 0 to 5 get 50 pieces and the rest get 25, each made from the prefab at the
            // same index.
            if (i < 6)
            {
                m_roadList[i].obj = new GameObject[50];
            }
            else
            {
                m_roadList[i].obj = new GameObject[25];
            }
            for (int j = 0; j < m_roadList[i].obj.Length; j++)
            {
                m_roadList[i].obj[j] = Instantiate(m_RoadPrefabList[i]);
                m_roadList[i].obj[j].SetActive(false);
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag(m_strLineTagName)) 
        {
            Road_Create();
        }
    }

    public void Road_Create()
    {
        // Selection must run before the three creates, which read m_roadC, m_roadL and m_roadR.
        Road_lineSelect();
        Road_lineCreate(1);
        Road_lineCreate(0);
        Road_lineCreate(2);
    }

    public void Road_lineSelect()
    {
        // Calls alternate: a selecting call sets m_blineC, and the next call resets every lane to
        // pool 0. Trace from m_lineC 1: the first call gives C1 L0 R1, the second all 0, the third
        // C2 L2 R0, and the fifth C3 L0 R0, after which the counter is back at 1.
        if (m_blineC.Equals(false))
        {
            m_blineC = true;
            m_roadC = m_lineC++;
            if (m_lineC > 3)
            {
                m_lineC = 1;
            }
            if (m_roadC == 1 || m_roadC == 3) //roadC 1또는 3 탈 때 roadlist는 0번째 grace
            {
                m_roadL = 0;
            }
            else //roadC 2난타일때 roadlist는 2번째 grace
            {
                m_roadL = 2;
            }
            if (m_roadC == 2 || m_roadC == 3) //roadC 2또는 3  탈 때 roadlist는 0번째 ice
            {
                m_roadR = 0;
            }
            else //roadC 1탈 때 roadlist는1번페 ice1
            {
                m_roadR = 1;
            }
        }
        else
        {
            m_roadC = 0;
            m_roadL = 0;
            m_roadR = 0;
            m_blineC = false;
        }
    }

    public void Road_lineCreate(int index)
    {
        if (index == 0) //왼쪽일때 
        {
            // Takes the first hidden piece of the chosen pool; when every piece is active, nothing
            // is placed.
            for (int i = 0; i < m_roadList[m_roadL].obj.Length; i++)
            {
                if (m_roadList[m_roadL].obj[i].activeSelf.Equals(true))
                    continue;
                m_roadList[m_roadL].obj[i].transform.position = m_TrSetPosition[index].position;
                // Raised 15 units along its own y axis so it starts above the lane.
                m_roadList[m_roadL].obj[i].transform.Translate(0f, 15f, 0f);
                m_roadList[m_roadL].obj[i].SetActive(true);
                return;
            }
        }
        else if (index == 1) //가운데일때
        {
            for (int i = 0; i < m_roadList[m_roadC].obj.Length; i++)
            {
                if (m_roadList[m_roadC].obj[i].activeSelf.Equals(true))
                    continue;
                m_roadList[m_roadC].obj[i].transform.position = m_TrSetPosition[index].position;
                m_roadList[m_roadC].obj[i].transform.Translate(0f, 15f, 0f);
                m_roadList[m_roadC].obj[i].SetActive(true);
                return;
            }
        }
        else //오른쪽 일때
        {
            // Any index other than 0 or 1 uses the right lane's pool.
            for (int i = 0; i < m_roadList[m_roadR].obj.Length; i++)
            {
                if (m_roadList[m_roadR].obj[i].activeSelf.Equals(true))
                    continue;
                m_roadList[m_roadR].obj[i].transform.position = m_TrSetPosition[index].position;
                m_roadList[m_roadR].obj[i].transform.Translate(0f, 15f, 0f);
                m_roadList[m_roadR].obj[i].SetActive(true);
                return;
            }
        }
    }
}
