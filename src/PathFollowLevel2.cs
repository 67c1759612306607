using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An obstacle arm that moves along its path, point after point and round again, while enabled.
/// The points are relative to the arm's parent node.
/// </summary>
public class PathFollowLevel2 : MonoBehaviour
{
    public List<Vector3> Path;
    public float Speed;
    int nextPoint;

    void Update()
    {
        if (Path.Count == 0)
            return;
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, Path[nextPoint], Speed * Time.deltaTime);
        if (transform.localPosition == Path[nextPoint])
            nextPoint = (nextPoint + 1) % Path.Count;
    }
}
