/*
 * Holds the inspector-set prefab, map, road and trigger pattern arrays, together with the chosen
 * player and map indices.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    public GameObject[] m_PlayerPrefabList;
    public GameObject[] m_itemList;

    public ObjectList[] m_mapList;
    public ObjectList[] m_mapRoadList;

    public triggerPattern[] m_PatternList_L;
    public triggerPattern[] m_PatternList_C;
    public triggerPattern[] m_PatternList_R;

    public int m_PlayerNumber;
    public int m_PlayMapNumber;
}
