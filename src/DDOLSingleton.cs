/*
 * Generic MonoBehaviour singleton. On first access, getInst finds or creates one GameObject named
 * "DDOL", marks a created one DontDestroyOnLoad, and adds a T component to it, so every such
 * singleton lives on that shared object across scene loads. Release destroys the whole shared
 * object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DDOLSingleton<T> : MonoBehaviour where T : DDOLSingleton<T>
{
    protected static T _Instance;

    public static T getInst
    {
        get {
            if (null == _Instance) {
                GameObject mgr = GameObject.Find("DDOL");
                if (null == mgr) {
                    mgr = new GameObject("DDOL");
                    DontDestroyOnLoad(mgr);
                }
                // The T component is stored in the static field, so later calls return it without
                // another lookup.
                _Instance = mgr.AddComponent<T>();//only one game entry
            }
            return _Instance;
        }
    }

    public virtual void Release()
    {
        Destroy(gameObject);
        _Instance = null;
    }

    void OnApplicationQuit()
    {
        _Instance = null;
    }
    
}
