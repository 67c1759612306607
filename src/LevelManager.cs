using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On each mode's levels object: its children are the mode's levels in order, each level's
/// children its targets.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager _instance;
    public List<GameObject> Levels;

    public int TotalLevel
    {
        get { return Levels.Count; }
    }

    private void Awake()
    {
        _instance = this;
        for (int i = 0; i < transform.childCount; i++)
        {
            Levels.Add(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Moves the saved level of the current mode one on, never past the last level.
    /// </summary>
    public void IncriseOneLevel()
    {
        string key = "CurrentOpenLevel" + PlayerSaveManager.GetInt("CurrentOpenLevelMode");
        PlayerSaveManager.SetInt(key, Mathf.Min(PlayerSaveManager.GetInt(key) + 1, TotalLevel - 1));
    }
}
