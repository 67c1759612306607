using UnityEngine;

/// <summary>
/// On a target's first link: the previous point, from which the normal line is drawn.
/// </summary>
public class ForFirstLink : MonoBehaviour
{
    public GameObject Target;
}
