// Stand-in for the simple camera-follow asset (src/simpleFollow_cubeMovement.cs is its demo
// script): while enabled, the camera eases toward its target plus generalOffset, the more lazily
// the higher laziness is, and looks at the target when lookAtTarget is set.
using UnityEngine;

public class dg_simpleCamFollow : MonoBehaviour
{
    public Transform target;
    public bool takeOffsetFromInitialPos;
    public Vector3 generalOffset = new Vector3(0, 0, -10);
    public bool lookAtTarget;
    public float laziness = 10;

    void Start()
    {
        if (takeOffsetFromInitialPos && target)
            generalOffset = transform.position - target.position;
    }

    void LateUpdate()
    {
        if (!target)
            return;
        transform.position += (target.position + generalOffset - transform.position) / Mathf.Max(laziness, 1f);
        if (lookAtTarget)
            transform.rotation = Quaternion.LookRotation(target.position - transform.position);
    }
}
