using UnityEngine;

/// <summary>
/// On the purchase popup (UIManager.ShopParchesPanel): while it shows, Escape on the panels behind
/// it does nothing.
/// </summary>
public class ShopPurchasePanel : MonoBehaviour
{
    public static ShopPurchasePanel Instance;

    public bool isDisplaying
    {
        get { return gameObject.activeInHierarchy; }
    }

    private void Awake()
    {
        Instance = this;
    }
}
