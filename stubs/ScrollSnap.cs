// Stand-in for the ScrollSnap UI component: a carousel whose cells are the children of its object;
// a swipe is a snap to another cell.
using UnityEngine;
using UnityEngine.Events;

public class ScrollSnap : MonoBehaviour
{
    public UnityEvent<int> onCellChange = new UnityEvent<int>();
    public int currentCell;

    /// <summary>Snaps to a cell in range and reports it; another index is ignored.</summary>
    public void MoveToIndex(int index)
    {
        if (index < 0 || index >= transform.childCount)
            return;
        currentCell = index;
        onCellChange.Invoke(index);
    }
}
