using UnityEngine;

public class MapLine : MonoBehaviour
{
    public string m_strLineTagName;
    public int m_Lineindex = 0;

    //카메라가 삭제된 타일 구역에 들어가면 그제서야 새로운 타일을 생성시킨다.
    private void OnTriggerExit(Collider col)
    {
        // A new road piece is created only when a collider with the configured tag leaves this
        // trigger.
        if (col.gameObject.CompareTag(m_strLineTagName)) //MapLine
        {
            MapManager.instance.Road_Create();
        }
    }
}
