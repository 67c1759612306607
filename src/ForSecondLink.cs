using UnityEngine;

/// <summary>
/// On a target's second link: the next point, to which the speed-up line is drawn.
/// </summary>
public class ForSecondLink : MonoBehaviour
{
    public GameObject Target;
}
