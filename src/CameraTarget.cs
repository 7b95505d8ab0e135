/*
 * At start, makes this transform the target of the camera controller singleton.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    private void Start()
    {
        MonoSingleton<CameraController>.Instance.SetTarget(transform);
    }
}
