using UnityEngine;

/// <summary>
/// Shows a short hint to the player, as the platform's toast.
/// </summary>
public class HintController : MonoBehaviour
{
    public static HintController Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowHint(string text)
    {
        CallNative.getInst.showToast(text);
    }
}
