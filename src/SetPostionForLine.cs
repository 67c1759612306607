/*
 * Rotates this object about z to face a target. The target is the first child of the parent's next
 * sibling, and is taken only when the parent is not the first sibling.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class SetPostionForLine : MonoBehaviour
{
	public GameObject Player;
    int ChildIndex;

    private void Awake()
    {
        Debug.LogError(gameObject.transform.parent.parent);
        Debug.LogError(gameObject.transform.parent.GetSiblingIndex());
        ChildIndex = gameObject.transform.parent.GetSiblingIndex();
        if(gameObject.transform.parent.GetSiblingIndex()!=0)
        Player = gameObject.transform.parent.parent.GetChild(ChildIndex+1).GetChild(0).gameObject;
    }
    void Start()
    {
        if (Player)
        {
            Vector3 diff = Player.transform.position - transform.position;
            // Atan2 of the offset gives the angle in degrees; an offset of (0, 1) gives 90.
            float rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(rot_z, Vector3.forward);
        }
    }
}
