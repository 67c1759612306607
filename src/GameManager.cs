using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts a run in CKMOD_Play: the saved mode's levels and a player heading for target 0 of the
/// saved level. Also brings the player back for a continue.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager _intance;
    public bool playing;
    public bool gameover;
    [Header("one levels prefab per mode, and the player")]
    public List<GameObject> LevelModePrefabs;
    public GameObject PlayerPrefab;
    public GameObject CurrentLevels;
    // releasenode 在模式3中落后一个节点抛出
    public releasenode LastGameObjectForLevelMode4;
    // 重生用
    public Transform LastTargetWhenPlayerHit;

    private void Awake()
    {
        _intance = this;
    }

    /// <summary>
    /// The player starts where the level before the saved one ends, or at the level's start for
    /// level 0. Player._instance is the new player when this returns.
    /// </summary>
    public void GameStart()
    {
        int mode = PlayerSaveManager.GetInt("CurrentOpenLevelMode");
        CurrentLevels = Instantiate(LevelModePrefabs[mode]);
        int level = PlayerSaveManager.GetInt("CurrentOpenLevel" + mode);
        Transform levelBefore = LevelManager._instance.Levels[Mathf.Max(level - 1, 0)].transform;
        Vector3 start = level > 0 ? levelBefore.GetChild(levelBefore.childCount - 1).position : levelBefore.position;
        LastGameObjectForLevelMode4 = null;
        Instantiate(PlayerPrefab, start, Quaternion.identity);
        gameover = false;
        playing = true;
        FollowPlayer();
    }

    /// <summary>
    /// Brings the run's player back onto its path where it was hit, without changing level
    /// number; GameOverPanel.Continue then steps it back to its last target.
    /// </summary>
    public void SpawnOnlyPlayerforContinew()
    {
        Player._instance.transform.position = LastTargetWhenPlayerHit.position;
        gameover = false;
        FollowPlayer();
    }

    // A fatal hit switches the camera follow off.
    private void FollowPlayer()
    {
        dg_simpleCamFollow follow = Camera.main.GetComponent<dg_simpleCamFollow>();
        follow.target = Player._instance.transform;
        follow.enabled = true;
    }
}
