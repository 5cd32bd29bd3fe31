/*
 * Generates a three-lane road one row at a time from pooled piece objects. Road_Create counts the
 * lanes that are on, picks a mapRoad kind for each lane with Road_lineSelect, places one pooled
 * piece per lane with Road_lineCreate, and then has Road_lineCheck work out from the chosen kinds
 * which lanes are on and which must be plain _C on the next row. Lane selection mixes random
 * tables, forced straights, and shared counters that swap in dead, wood or wall pieces. The lane
 * flags, chosen kinds and counters all persist between calls, so each row depends on the one
 * before it. Start must run before the first Road_Create so that every lane starts on and _C, and
 * map_reset returns every piece to the pool.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    //싱글톤 변수
    public static MapManager instance = null;

    /// <summary>
    /// Number of lanes whose flag was on when Road_Create began; the select methods use it as the
    /// lane count (1 to 3) that picks their random table.
    /// </summary>
    public int m_lineOnCount;

    /// <summary>
    /// Counters shared by all three lanes: each branching piece raises m_deadCount and each plain
    /// _C piece raises m_woodCount, whichever lane it is in, while m_wallCount counts wood pieces
    /// since the last wall.
    /// </summary>
    public int m_deadCount;
    public int m_woodCount;
    public int m_wallCount;

    /// <summary>
    /// Consecutive rows in which the left or right lane was off; reset to 0 on any row where that
    /// lane is on.
    /// </summary>
    private int m_lineL_noneCount;
    private int m_lineR_noneCount;

    /// <summary>
    /// Set once a side lane has been off for more than 5 rows in a row, i.e. on its sixth off row;
    /// the next center selection consumes it to force a _CRL piece.
    /// </summary>
    private bool m_lineL_NoneOn;
    private bool m_lineR_NoneOn;

    //도로 프리팹 오브젝트
    public GameObject[] m_RoadPrefabList = new GameObject[13];

    //도로 리스트
    public ObjectList[] m_roadList = new ObjectList[13];

    //라인 좌표
    public Transform[] m_TrSetPosition = new Transform[3];

    //도로 생성 온 오프
    public bool[] m_bLineOnOff = new bool[3];
    /// <summary>
    /// Per-lane flags set by Road_lineCheck: when true, that lane's next piece is forced to _C
    /// instead of being drawn from a table.
    /// </summary>
    public bool[] m_bLineOnlyC = new bool[3];

    //라인 도로 인덱스
    public mapRoad m_roadL = mapRoad._C, m_roadC = mapRoad._C, m_roadR = mapRoad._C;

    /// <summary>
    /// These thresholds are compared with &gt;, so with m_deadMaxCount 5 the sixth counted
    /// branching piece is swapped for a dead piece, and with m_woodMaxCount 2 the third straight is
    /// swapped for wood or wall.
    /// </summary>
    public int m_deadMaxCount = 5;
    public int m_woodMaxCount = 2;
    public int m_wallMaxCount = 2;

    private void Awake()
    {
        // A second MapManager destroys itself and returns before building a pool, so only the
        // first instance's pool exists.
        if (MapManager.instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            MapManager.instance = this;
        }

        // 도로 프리팹 생성 종류별로 생성
        for (int i = 0; i < m_roadList.Length; i++)
        {
            // Pool sizes: the first six kinds get 50 copies each and the other seven get 25, so
            // 6*50 + 7*25 = 475 objects are created up front; each kind's prefab sits at the same
            // index as its pool.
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
                // Pieces start inactive, and an inactive piece is exactly what Road_lineCreate
                // treats as free.
                m_roadList[i].obj[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns all lanes on, sets all kinds to _C and clears the forced-straight flags, so the first
    /// Road_Create row starts from three straight lanes.
    /// </summary>
    private void Start()
    {
        Reset_line();
        Reset_onlyC();
    }

    #region 라인

    //라인 초기화
    public void Reset_line()
    {
        //3개의 도로 On 처리
        for (int i = 0; i < m_bLineOnOff.Length; i++)
        {
            m_bLineOnOff[i] = true;
        }

        m_roadL = mapRoad._C;
        m_roadC = mapRoad._C;
        m_roadR = mapRoad._C;
    }

    //라인 초기화
    public void Reset_onlyC()
    {
        for (int i = 0; i < m_bLineOnlyC.Length; i++)
        {
            m_bLineOnlyC[i] = false;
        }
    }

    //라인
    public void Road_Create()
    {
        //트루가 온 인 것을 찾아서 라인 갯수를 구한다
        m_lineOnCount = 0;
        // The count is taken before selection, from the flags Road_lineCheck left after the
        // previous row.
        for (int i = 0; i < m_bLineOnOff.Length; i++)
        {
            if (m_bLineOnOff[i].Equals(true))
            {
                m_lineOnCount++;
            }
        }

        //라인을 선택 처리한다
        Road_lineSelect();

        //라인 개별 생성한다
        Road_lineCreate(m_roadC, 1);
        Road_lineCreate(m_roadL, 0);
        Road_lineCreate(m_roadR, 2);

        // Road_lineCheck runs after placement, so the flags handed to GameManager.triggerCreate
        // below are the ones computed for the next row, not the ones used to place this row.
        Road_lineCheck();
        GameManager.instance.triggerCreate(m_bLineOnOff[0], 0);
        GameManager.instance.triggerCreate(m_bLineOnOff[1], 1);
        GameManager.instance.triggerCreate(m_bLineOnOff[2], 2);
    }

    /// <summary>
    /// Derives next-row state from the three kinds just chosen. It clears the forced flags,
    /// switches lanes off for the kinds tested first (center for _R, _L, _RL and the three dead
    /// kinds; left for _R and _DeadCR; right for _L and _DeadCL), then switches lanes back on when
    /// a neighbouring piece is in the lists that follow. A lane that was off this row holds none,
    /// which matches no off test, so it stays off unless a neighbour turns it on.
    /// </summary>
    public void Road_lineCheck()
    {
        Reset_onlyC();

        if (m_roadC == mapRoad._DeadCRL || m_roadC == mapRoad._DeadCR || m_roadC == mapRoad._DeadCL || m_roadC == mapRoad._R || m_roadC == mapRoad._L || m_roadC == mapRoad._RL)
        {
            m_bLineOnOff[1] = false;
        }
        if(m_roadL == mapRoad._DeadCR || m_roadL == mapRoad._R)
        {
            m_bLineOnOff[0] = false;
        }
        if (m_roadR == mapRoad._DeadCL || m_roadR == mapRoad._L)
        {
            m_bLineOnOff[2] = false;
        }

        //라인중앙 데드체크
        if (m_roadR == mapRoad._L || m_roadR == mapRoad._CL || m_roadR == mapRoad._DeadCL ||
            m_roadL == mapRoad._R || m_roadL == mapRoad._CR || m_roadL == mapRoad._DeadCR)
        {
            // A side piece does not reopen the center when the center itself is a dead kind; for
            // example, left _CR with center _DeadCL leaves the center off.
            if (m_roadC != mapRoad._DeadCRL && m_roadC != mapRoad._DeadCR && m_roadC != mapRoad._DeadCL)
            {
                m_bLineOnOff[1] = true;
            }
        }
        if (m_roadC == mapRoad._L || m_roadC == mapRoad._CL || m_roadC == mapRoad._RL || m_roadC == mapRoad._CRL || m_roadC == mapRoad._DeadCRL || m_roadC == mapRoad._DeadCL)
        {
            // Likewise, the left lane stays off when its own piece is _DeadCR, even if the center
            // is _CL; the right lane treats _DeadCL the same way.
            if (m_roadL != mapRoad._DeadCR)
            {
                m_bLineOnOff[0] = true;
            }
        }
        if (m_roadC == mapRoad._R || m_roadC == mapRoad._CR || m_roadC == mapRoad._RL || m_roadC == mapRoad._CRL || m_roadC == mapRoad._DeadCRL || m_roadC == mapRoad._DeadCR)
        {
            if (m_roadR != mapRoad._DeadCL)
            {
                m_bLineOnOff[2] = true;
            }
        }

        //라인 직선 도로만
        if (m_roadC == mapRoad._CL || m_roadC == mapRoad._L || m_roadC == mapRoad._CRL || m_roadC == mapRoad._DeadCL || m_roadC == mapRoad._DeadCRL)
        {
            // A center of _CL, _L, _CRL, _DeadCL or _DeadCRL forces the left lane to _C, and the
            // mirrored set forces the right. The center is forced when a side piece is one of the
            // kinds listed for it, or when the center was _CRL.
            m_bLineOnlyC[0] = true;
        } if (m_roadC == mapRoad._CR || m_roadC == mapRoad._R || m_roadC == mapRoad._CRL || m_roadC == mapRoad._DeadCR || m_roadC == mapRoad._DeadCRL)
        {
            m_bLineOnlyC[2] = true;
        }
        if (m_roadL == mapRoad._CR || m_roadL == mapRoad._R || m_roadL == mapRoad._DeadCR || m_roadR == mapRoad._CL || m_roadR == mapRoad._L ||
             m_roadR == mapRoad._DeadCL || m_roadC == mapRoad._CRL)
        {
            m_bLineOnlyC[1] = true;
        }
    }

    /// <summary>
    /// Chooses this row's kinds for center, then left, then right. The order matters: the side
    /// lanes read the new m_roadC, while the center's _CRL override reads m_roadL and m_roadR,
    /// which still hold the previous row's kinds.
    /// </summary>
    public void Road_lineSelect()
    {
        if (m_bLineOnOff[1].Equals(true))
        {
            //1번 라인 선택하고 트루 반환한다.
            if (m_lineL_NoneOn.Equals(true) && m_roadR == mapRoad._C)
            {
                // Override: after the left lane has been off for more than 5 rows and the previous
                // right piece was _C, the center becomes _CRL and the left flag and streak are
                // cleared. This is tested before the right-side override, so the left wins when
                // both are pending.
                m_lineL_noneCount = 0;
                m_roadC = mapRoad._CRL;
                m_lineL_NoneOn = false;
                Debug.Log("Line Left");
            }
            else if (m_lineR_NoneOn.Equals(true) && m_roadL == mapRoad._C)
            {
                m_lineR_noneCount = 0;
                m_roadC = mapRoad._CRL;
                m_lineR_NoneOn = false;
                Debug.Log("Line Right");
            }
            else
            {
                // Only when neither override fires do the forced flag or the random table decide,
                // and only this path touches the counters.
                if (m_bLineOnlyC[1].Equals(true))
                {
                    m_roadC = mapRoad._C;
                }
                else
                {
                    road_lineSelect_C(m_lineOnCount);
                }

                // Branching centers (_CL, _CR, _CRL) feed the dead counter and a plain _C feeds
                // the wood counter; any other kind changes neither.
                if (m_roadC == mapRoad._CL || m_roadC == mapRoad._CR || m_roadC == mapRoad._CRL)
                {
                    m_deadCount++;
                    // m_deadCount keeps growing when the swap is skipped because only one lane is
                    // on; it is cleared only inside road_dead.
                    if (m_deadCount > m_deadMaxCount)
                    {
                        //deadRoad 도로 변경
                        if (m_lineOnCount > 1)
                        {
                            road_dead(1);
                        }
                    }
                }
                else if (m_roadC == mapRoad._C)
                {
                    m_woodCount++;
                    if (m_woodCount > m_woodMaxCount)
                    {
                        //woodRoad 도로 변경
                        road_wood(1);
                    }
                }
            }
        }
        else
        {
            //라인이 없는 곳 반환 처리 - 생산 안함
            m_roadC = mapRoad.none;
        }

        if (m_bLineOnOff[0].Equals(true))
        {
            // Left lane: it is _C when forced or when the new center is one of the kinds that also
            // force the left in Road_lineCheck; otherwise it is drawn from the table.
            if (m_bLineOnlyC[0].Equals(true))
            {
                m_roadL = mapRoad._C;
            }
            else if (m_roadC == mapRoad._CL || m_roadC == mapRoad._L || m_roadC == mapRoad._CRL || m_roadC == mapRoad._DeadCRL || m_roadC == mapRoad._DeadCL)
            {
                m_roadL = mapRoad._C;
            }
            else
            {
                //0번 라인 선택하고 트루 반환한다.
                road_lineSelect_L(m_lineOnCount);
            }
            
            // A forced _C still counts toward m_woodCount and can itself be turned into wood or
            // wall. A left _CR becomes dead only when the center is not _L, _CL or _CRL.
            if (m_roadL == mapRoad._CR)
            {
                m_deadCount++;
                if (m_deadCount > m_deadMaxCount)
                {
                    //deadRoad 도로 변경
                    if (m_lineOnCount > 1 && m_roadC != mapRoad._L && m_roadC != mapRoad._CL && m_roadC != mapRoad._CRL)
                    {
                        road_dead(0);
                    }
                }
            }
            else if (m_roadL == mapRoad._C)
            {
                m_woodCount++;
                if (m_woodCount > m_woodMaxCount)
                {
                    //woodRoad 도로 변경
                    road_wood(0);
                }
            }
            m_lineL_noneCount = 0;
        }
        else
        {
            //라인이 없는 곳 반환 처리 - 생산 안함
            m_roadL = mapRoad.none;
            m_lineL_noneCount++;
            // Streak example: off rows one to five leave the count at 1 to 5; the sixth makes it 6
            // > 5 and sets m_lineL_NoneOn. The right lane below works the same way.
            if(m_lineL_noneCount > 5)
            {
                m_lineL_NoneOn = true;
            }
        }

        if (m_bLineOnOff[2].Equals(true))
        {
            if (m_bLineOnlyC[2].Equals(true))
            {
                m_roadR = mapRoad._C;
            }
            else if (m_roadC == mapRoad._CR || m_roadC == mapRoad._R || m_roadC == mapRoad._CRL || m_roadC == mapRoad._DeadCRL || m_roadC == mapRoad._DeadCR)
            {
                m_roadR = mapRoad._C;
            }
            else
            {
                //2번 라인 선택하고 트루 반환한다.
                road_lineSelect_R(m_lineOnCount);
            }

            // The right lane mirrors the left: _CL is the dead candidate, and the swap is blocked
            // when the center is _R, _CR or _CRL.
            if (m_roadR == mapRoad._CL)
            {
                m_deadCount++;
                if (m_deadCount > m_deadMaxCount)
                {
                    //deadRoad 도로 변경
                    if (m_lineOnCount > 1 && m_roadC != mapRoad._R && m_roadC != mapRoad._CR && m_roadC != mapRoad._CRL)
                    {
                        road_dead(2);
                    }
                }
            }
            else if (m_roadR == mapRoad._C)
            {
                m_woodCount++;
                if (m_woodCount > m_woodMaxCount)
                {
                    //woodRoad 도로 변경
                    road_wood(2);
                }
            }
            m_lineR_noneCount = 0;
        }
        else
        {
            //라인이 없는 곳 반환 처리 - 생산 안함
            m_roadR = mapRoad.none;
            m_lineR_noneCount++;
            if (m_lineR_noneCount > 5)
            {
                m_lineR_NoneOn = true;
            }
        }
    }

    //도로 생성
    public void Road_lineCreate(mapRoad road,int index)
    {
        //selet가 On 되어졌는지 확인해서 생성한다

        if (m_bLineOnOff[index].Equals(true))
        {
            // Each branch takes the first inactive object from the pool of the lane's stored kind
            // (the m_roadL, m_roadC or m_roadR field), moves it to that lane's anchor, raises it
            // 15 units along its own Y axis with Translate, and activates it. If every object in
            // that pool is active, nothing is placed for the lane.
            if (index == 0)
            {
                for (int i = 0; i < m_roadList[(int)m_roadL].obj.Length; i++)
                {
                    if (m_roadList[(int)m_roadL].obj[i].activeSelf.Equals(true))
                    {
                        continue;
                    }

                    m_roadList[(int)m_roadL].obj[i].transform.position = m_TrSetPosition[index].position;
                    m_roadList[(int)m_roadL].obj[i].transform.Translate(0f, 15f, 0f);
                    m_roadList[(int)m_roadL].obj[i].SetActive(true);
                    return;
                }
            }
            else if (index == 1)
            {
                for (int i = 0; i < m_roadList[(int)m_roadC].obj.Length; i++)
                {
                    if (m_roadList[(int)m_roadC].obj[i].activeSelf.Equals(true))
                    {
                        continue;
                    }

                    m_roadList[(int)m_roadC].obj[i].transform.position = m_TrSetPosition[index].position;
                    m_roadList[(int)m_roadC].obj[i].transform.Translate(0f, 15f, 0f);
                    m_roadList[(int)m_roadC].obj[i].SetActive(true);
                    return;
                }
            }
            else 
            {
                for (int i = 0; i < m_roadList[(int)m_roadR].obj.Length; i++)
                {
                    if (m_roadList[(int)m_roadR].obj[i].activeSelf.Equals(true))
                    {
                        continue;
                    }

                    m_roadList[(int)m_roadR].obj[i].transform.position = m_TrSetPosition[index].position;
                    m_roadList[(int)m_roadR].obj[i].transform.Translate(0f, 15f, 0f);
                    m_roadList[(int)m_roadR].obj[i].SetActive(true);
                    return;
                }
            }
        }
        else
        {
            //그냥 일반로드 생성
            for (int i = 0; i < m_roadList[0].obj.Length; i++)
            {
                // An off lane still gets a piece at its anchor, taken from pool 0.
                if (m_roadList[0].obj[i].activeSelf.Equals(true))
                {
                    continue;
                }

                m_roadList[0].obj[i].transform.position = m_TrSetPosition[index].position;
                m_roadList[0].obj[i].transform.Translate(0f, 15f, 0f);
                m_roadList[0].obj[i].SetActive(true);
                return;
            }
        }
    }

    #endregion

    //중앙 도로 선택
    public void road_lineSelect_C(int index)
    {
        // Random.Range with int arguments excludes the upper bound, so the draw is 0 to 999 and
        // each band's width out of 1000 is its probability.
        int returNumber = Random.Range(0, 1000);

        if (index == 1)
        {
                 // One lane on: _CL 333, _CR 333, _CRL 334 out of 1000.
                 if (returNumber < 333) { m_roadC = mapRoad._CL; }
            else if (returNumber >= 333 && returNumber < 666) { m_roadC = mapRoad._CR; }
            else if (returNumber >= 666 && returNumber < 1000) { m_roadC = mapRoad._CRL; }
        }
        else if (index == 2)
        {
            // This method only runs with the center on, so with two lanes the other lane is left
            // or right. With the left on: _R 25%, _CR 25%, _C 26%, and _CL, _L and _CRL 8% each;
            // with the right on, the table is mirrored.
            if (m_bLineOnOff[0].Equals(true))
            {
                         if (returNumber <  250) { m_roadC = mapRoad._R; }
                    else if (returNumber >= 250 && returNumber <  500) { m_roadC = mapRoad._CR; }
                    else if (returNumber >= 500 && returNumber <  760) { m_roadC = mapRoad._C; }
                    else if (returNumber >= 760 && returNumber <  840) { m_roadC = mapRoad._CL; }
                    else if (returNumber >= 840 && returNumber <  920) { m_roadC = mapRoad._L; }
                    else if (returNumber >= 920 && returNumber < 1000) { m_roadC = mapRoad._CRL; }
            }
            else if(m_bLineOnOff[2].Equals(true))
            {
                         if (returNumber <  250) { m_roadC = mapRoad._L; }
                    else if (returNumber >= 250 && returNumber <  500) { m_roadC = mapRoad._CL; }
                    else if (returNumber >= 500 && returNumber <  760) { m_roadC = mapRoad._C; }
                    else if (returNumber >= 760 && returNumber <  840) { m_roadC = mapRoad._CR; }
                    else if (returNumber >= 840 && returNumber <  920) { m_roadC = mapRoad._R; }
                    else if (returNumber >= 920 && returNumber < 1000) { m_roadC = mapRoad._CRL; }
            }
        }
        else if (index == 3)
        {
            // Three lanes: _C 40%, _CR and _CL 20% each, _R and _L 9% each, _CRL 2%.
            if (returNumber < 400) { m_roadC = mapRoad._C; }
            else if (returNumber >= 400 && returNumber < 600) { m_roadC = mapRoad._CR; }
            else if (returNumber >= 600 && returNumber < 800) { m_roadC = mapRoad._CL; }
            else if (returNumber >= 800 && returNumber < 890) { m_roadC = mapRoad._R; }
            else if (returNumber >= 890 && returNumber < 980) { m_roadC = mapRoad._L; }
            else if (returNumber >= 980 && returNumber < 1000) { m_roadC = mapRoad._CRL; }
        }
        else
        {
            m_roadC = mapRoad.none;
        }
        return;
    }

    //좌측 도로 선택
    public void road_lineSelect_L(int index)
    {
        int returNumber = Random.Range(0, 1000);

        if (index == 1)
        {
            // With only the left lane on, it is always _CR.
            m_roadL = mapRoad._CR;
        }
        else if (index == 2)
        {
            // Two lanes with the center on: _C 50%, _CR 25%, _R 25%; with the right on instead: _C
            // 25%, _CR 50%, _R 25%. Three lanes: _R 333, _CR 333, _C 334 out of 1000.
            if (m_bLineOnOff[1].Equals(true))
            {
                     if (returNumber <  500) { m_roadL = mapRoad._C; }
                else if (returNumber >= 500 && returNumber <  750) { m_roadL = mapRoad._CR; }
                else if (returNumber >= 750 && returNumber < 1000) { m_roadL = mapRoad._R; }
            }
            else if (m_bLineOnOff[2].Equals(true))
            {
                         if (returNumber <  250) { m_roadL = mapRoad._C; }
                    else if (returNumber >= 250 && returNumber <  750) { m_roadL = mapRoad._CR; }
                    else if (returNumber >= 750 && returNumber < 1000) { m_roadL = mapRoad._R; }
            }
        }
        else if (index == 3)
        {
                 if (returNumber <  333) { m_roadL = mapRoad._R; }
            else if (returNumber >= 333 && returNumber <  666) { m_roadL = mapRoad._CR; }
            else if (returNumber >= 666 && returNumber < 1000) { m_roadL = mapRoad._C; }
        }
        else
        {
            m_roadL = mapRoad.none;
        }

        return;
    }

    //우측 도로 선택
    public void road_lineSelect_R(int index)
    {
        int returNumber = Random.Range(0, 1000);

        // Mirror of road_lineSelect_L, with _CL and _L in place of _CR and _R.
        if (index == 1)
        {
            m_roadR = mapRoad._CL;
        }
        else if (index == 2)
        {
            if (m_bLineOnOff[1].Equals(true))
            {
                     if (returNumber <  500) { m_roadR = mapRoad._C; }
                else if (returNumber >= 500 && returNumber <  750) { m_roadR = mapRoad._CL; }
                else if (returNumber >= 750 && returNumber < 1000) { m_roadR = mapRoad._L; }
            }
            else if (m_bLineOnOff[0].Equals(true))
            {
                         if (returNumber <  250) { m_roadR = mapRoad._C; }
                    else if (returNumber >= 250 && returNumber <  750) { m_roadR = mapRoad._CL; }
                    else if (returNumber >= 750 && returNumber < 1000) { m_roadR = mapRoad._L; }
            }
        }
        else if (index == 3)
        {
                 if (returNumber <  333) { m_roadR = mapRoad._L; }
            else if (returNumber >= 333 && returNumber <  666) { m_roadR = mapRoad._CL; }
            else if (returNumber >= 666 && returNumber < 1000) { m_roadR = mapRoad._C; }
        }
        else
        {
            m_roadR = mapRoad.none;
        }

        return;
    }

    /// <summary>
    /// Replaces one lane's chosen kind with a dead variant. The left always gets _DeadCR and the
    /// right always gets _DeadCL. The center gets _DeadCRL, _DeadCL or _DeadCR with equal odds,
    /// since Random.Range(0, 3) yields 0, 1 or 2. The shared m_deadCount is then cleared.
    /// </summary>
    public void road_dead(int index)
    {
        if (index == 0)
        {
            m_roadL = mapRoad._DeadCR;
        }
        else if (index == 1)
        {
            int returNumber = Random.Range(0, 3);
            if(returNumber == 0) { m_roadC = mapRoad._DeadCRL; }
            else if (returNumber == 1) { m_roadC = mapRoad._DeadCL; }
            else { m_roadC = mapRoad._DeadCR; }
        }
        else
        {
            m_roadR = mapRoad._DeadCL;
        }

        m_deadCount = 0;

        return;
    }

    //Wood 도로
    public void road_wood(int index)
    {
        // Wall counter is checked before the log, so a due wall takes the log's place.
        if (m_wallCount > m_wallMaxCount)
        {
            if (index == 0)
            {
                m_roadL = mapRoad._Wall;
            }
            else if (index == 1)
            {
                m_roadC = mapRoad._Wall;
            }
            else
            {
                m_roadR = mapRoad._Wall;
            }
            // Both counters restart after a wall, so the cycle is three wood pieces then one wall:
            // the woods leave m_wallCount at 1, 2 and 3, and the next replacement sees 3 > 2.
            m_woodCount = 0;
            m_wallCount = 0;
        }
        else
        {
            if (index == 0)
            {
                m_roadL = mapRoad._Wood;
            }
            else if (index == 1)
            {
                m_roadC = mapRoad._Wood;
            }
            else
            {
                m_roadR = mapRoad._Wood;
            }
            m_woodCount = 0;
            m_wallCount++;
        }

        return;
    }

    #region 맵 리셋

    /// <summary>
    /// Returns the lanes to three on and _C through Reset_line and deactivates every pooled piece;
    /// the forced-straight flags, counters and side-lane streaks keep their values.
    /// </summary>
    public void map_reset()
    {
        //라인 초기화
        Reset_line();

        //도로 초기화
        for (int i = 0; i < m_roadList.Length; i++)
        {
            for (int j = 0; j < m_roadList[i].obj.Length; j++)
            {
                if (m_roadList[i].obj[j].activeSelf.Equals(true))
                {
                    m_roadList[i].obj[j].SetActive(false);
                }
            }
        }
    }
    #endregion
}
