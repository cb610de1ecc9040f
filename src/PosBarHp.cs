/*
 * Keeps this object at its starting offset from the target every frame, never rotated.
 */
using UnityEngine;

public class PosBarHp : MonoBehaviour
{
    public  Vector3 offset;
    public  Transform target;

    void Start()
    {
        offset = transform.localPosition;
    }

    void Update()
    {
        transform.position = target.position + offset;
        transform.rotation = Quaternion.identity;
    }
}
