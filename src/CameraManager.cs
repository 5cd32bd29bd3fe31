/*
 * Reports the world position of the object this is attached to.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Vector3 Maincamera_position()
    {
        return transform.position;
    }
}
