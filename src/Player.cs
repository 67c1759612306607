/*
 * Moves the player from node to node along the child transforms of the current level, and saves
 * progress, failures, play time and passed sections through PlayerSaveManager under keys built per
 * level mode. Update walks toward the node at index count, which targetLevel holds, or toward the
 * last node of prevLevel when count is negative. On arrival it advances count, records the section
 * and stops until Go is called. Mode 3 can step back into the previous level: isCrossNewLevel
 * marks this, and the saved level index is lowered until the player reaches the first node of the
 * level ahead again. Obstacle triggers either end the run or spend a shield and step the player
 * back a node. Speed-up and time-slow set PlayerSpeed and Time.timeScale and end through Invoke
 * timers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;
using CkMod.Replacement.DEVLOPER.Script;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened Player.
    /// </summary>
    public static Player _instance;
    /// <summary>
    /// Used as the largest step per Update frame in Vector3.MoveTowards and not multiplied by
    /// Time.deltaTime; the StopSpeedUP call in Awake replaces the serialized value with 0.2.
    /// </summary>
    [SerializeField]
    private float PlayerSpeed;
    [SerializeField]
    private GameObject HitParticalPrefeb;
    [SerializeField]
    private GameObject coincollecteffect;
    private GameObject PlayerCharacter;
    private Animator PlayerEye;
    private GameObject ParticalSystem;
    /// <summary>
    /// True while the player is travelling toward its current node; each arrival sets it false, and
    /// Go or a shield hit sets it true again.
    /// </summary>
    private bool Down;
    /// <summary>
    /// The children of targetLevel are the nodes the player visits in order; prevLevel is the level
    /// before it, and its last child is the destination while count is negative.
    /// </summary>
    public Transform targetLevel;
    public Transform prevLevel;
    /// <summary>
    /// While set, the next arrival records no passed section; every arrival clears it again.
    /// </summary>
    public bool isRestarting = false;

    /// <summary>
    /// Blocks OnTriggerEnter2D while set; EnalbleCollider clears it.
    /// </summary>
    public bool isHit = false;

    /// <summary>
    /// Mode 3 only: set after moving back into the previous level, while the saved level index is
    /// one below the level ahead.
    /// </summary>
    public bool isCrossNewLevel = false;

    private CircleCollider2D _collider;
    private bool _isReachEnd;
    /// <summary>
    /// Maps "map_level" keys to the highest section reached and is kept as JSON under
    /// "passedSections".
    /// </summary>
    private Dictionary<string, object> passedSectionDictionary;
    /// <summary>
    /// Restored on every arrival so the player rests upright at a node.
    /// </summary>
    private Quaternion InisialRotation;

    private void Awake()
    {
        _instance = this;
        _isReachEnd = false;
        isRestarting = false;
        isHit = false;
        isCrossNewLevel = false;
        // Resets timeScale, fixedDeltaTime and PlayerSpeed and clears the saved TimeSlow and
        // SpeedUp flags, so a new scene never inherits an active power-up.
        StopTimeslow();
        StopSpeedUP();

        var jsonStr = PlayerSaveManager.GetString("passedSections", "");
        if (jsonStr == "")
        {
            passedSectionDictionary = new Dictionary<string, object>();
        }
        else
        {
            // The "as" cast yields null when the JSON is not an object; PassSection then returns
            // without recording anything.
            this.passedSectionDictionary =
                MiniJSON.Json.Deserialize(jsonStr) as Dictionary<string, object>;
        }

        _collider = GetComponent<CircleCollider2D>();
        // Must run before any per-mode key is read, because it fills in every key name and
        // currentlevelmodeidex.
        setPlayerPrefsStringsForCurrentLevelMode();
        if (currentlevelmodeidex == 3)
        {
            // In mode 3 the player starts with collisions off; the first arrival turns them on
            // through EnalbleCollider.
            _collider.enabled = false;
        }
        // Relies on child order: child 0 holds the character skins and child 1 the particle
        // effect.
        PlayerCharacter = transform.GetChild(0).gameObject;
        ParticalSystem = transform.GetChild(1).gameObject;
        InisialRotation = transform.rotation;

        for(int i=0;i< PlayerCharacter.transform.childCount; i++)
        {
            // Only the skin whose index equals the saved selection stays active, and its first
            // child supplies the eye Animator; if no index matches, PlayerEye stays null.
            if (PlayerSaveManager.GetInt("currentSelectedCharacter") == i)
            {
                PlayerCharacter.transform.GetChild(i).gameObject.SetActive(true);
                PlayerEye = PlayerCharacter.transform.GetChild(i).GetChild(0).GetComponent<Animator>();
            }
            else
            {
                PlayerCharacter.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // The interval is drawn once, from 5 to 9 because the integer Random.Range excludes its
        // maximum, and then repeats unchanged.
        InvokeRepeating("EyeAnimation", 5f, UnityEngine.Random.Range(5, 10));
    }

    private void setPlayerPrefsStringsForCurrentLevelMode()
    {
        // 得到当前关卡玩法，1:动物主题 2：斗兽场； 3：量子模式
        currentlevelmodeidex = PlayerSaveManager.GetInt("CurrentOpenLevelMode");
        // Each key name ends in the mode number; for example mode 2 gives "ProgressOfLevelMode2"
        // and "CurrentOpenLevel2".
        progressPlayerPrefs = "ProgressOfLevelMode" + currentlevelmodeidex;
        FailsPlayerPrefs = "FailsOfLevelMode" + currentlevelmodeidex;
        PlaytimePlayerPrefs = "PlayTimeOfLevelMode" + currentlevelmodeidex;
        DashPlayerPrefs = "DashOfLevelMode" + currentlevelmodeidex;
        // Holds the name of the key, not the level index; the index is read with
        // PlayerSaveManager.GetInt(CurrentOpneLevelInMode).
        CurrentOpneLevelInMode = "CurrentOpenLevel" + currentlevelmodeidex;
        NumberOfLevelOpenInLevelMode = "NumberOfLevelOpenInLevelMode" + currentlevelmodeidex;
    }



    void Start()
    {
        // Picks targetLevel from the saved open-level index and resets count, so with Down true
        // the player heads straight for node 0.
        SetDataOffCurrentLevel();
        Down = true;

    }

    public void Go()
    {
        // Starts the move to the next node; ignored once the run is over.
        if (!GameManager._intance.gameover)
            Down = true;
    }


    public int currentlevelmodeidex;
    private string progressPlayerPrefs;
    private string FailsPlayerPrefs;
    private string PlaytimePlayerPrefs;
    private string DashPlayerPrefs;

    public string CurrentOpneLevelInMode;
    public string NumberOfLevelOpenInLevelMode;

    void Update()
    {
        // Play time grows by scaled frame time every frame, including while stopped or after the
        // final level.
        PlayerSaveManager.SetFloat(PlaytimePlayerPrefs,
                           PlayerSaveManager.GetFloat(PlaytimePlayerPrefs) + Time.deltaTime);

        if (_isReachEnd)
        {
            return;
        }

        if (Down == true)
        {
            Vector3 targetdir;
            // A negative count sends the player back to the last node of prevLevel;
            // SetOldValueForPlayre produces it by decrementing count from 0.
            if (count < 0)
            {
                transform.position = Vector3.MoveTowards(gameObject.transform.position,
                            prevLevel.GetChild(prevLevel.childCount - 1).transform.position, PlayerSpeed);

                targetdir = prevLevel.GetChild(prevLevel.childCount - 1).transform.position - transform.position;
            }
            else
            {
                // An exception from targetLevel or GetChild is logged, and the rest of the frame
                // is skipped.
                try
                {
                    transform.position = Vector3.MoveTowards(gameObject.transform.position,
                         targetLevel.GetChild(count).transform.position, PlayerSpeed);

                    targetdir = targetLevel.GetChild(count).transform.position - transform.position;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    Debug.Log(ex);
                    return;
                }
            }

            // Points the player along its direction of travel; a target straight above gives
            // atan2(1, 0) = 90 degrees.
            float ang = Mathf.Atan2(targetdir.y, targetdir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(ang, Vector3.forward);
            ParticalSystem.SetActive(true);
            gameObject.GetComponent<TrailRenderer>().enabled = true;
        }

        if (ISSpeedup)
        {
            ShowLIneRendererWhenSpeedUP();
        }

        // The normal line is drawn only after other code has assigned both nodes.
        if (currentNodeForNormal != null && PriviouseNodeForNormal != null)
        {
            ShowLine();
        }

        // The mode 3 block always returns, so the arrival code below serves the other modes only.
        if (currentlevelmodeidex == 3)
        {
            // Reached after a step back: from the lowered index the player moves on to node 0 of
            // the level ahead, and count becomes 1. The saved index then goes back up, and
            // prevLevel and the counters follow it.
            if (count == 1 && isCrossNewLevel == true)
            {
                //如果玩家刷新了当前关卡的第一关 那么会创建下一个的关卡 这时玩家的值会增加 所以进入这个判断
                PlayerSaveManager.SetInt(CurrentOpneLevelInMode,
                                         PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 1);
                TotalTargetInCurrentLevel = targetLevel.childCount;
                LeftTarget = TotalTargetInCurrentLevel;
                isCrossNewLevel = false;
                prevLevel = LevelManager._instance
                                         .Levels[PlayerSaveManager.GetInt(CurrentOpneLevelInMode)].gameObject.transform;
            }

            if (count == TotalTargetInCurrentLevel)
            {
                CurrentLevelWin();
                // SetDataOffCurrentLevel has just set count to 0; this call drops it to -1 and
                // sets Down, so the next frame goes through the count < 0 branch against
                // prevLevel.
                _instance.SetOldValueForPlayre();
                return;
            }

            if (count < 0)
            {
                // An exact position match works because MoveTowards lands on the target exactly
                // once it is within one step.
                if (prevLevel.GetChild(prevLevel.childCount - 1).transform.position == gameObject.transform.position)
                {
                    // Lowering the saved index makes SetDataOffCurrentLevel load the level the
                    // player is now standing in. targetLevel is then pointed back at the level
                    // after it, with count at 0.
                    PlayerSaveManager.SetInt(CurrentOpneLevelInMode,
                                            PlayerSaveManager.GetInt(CurrentOpneLevelInMode) - 1);
                    Debug.Log(string.Format("新的所属关卡是 {0}", PlayerSaveManager.GetInt(CurrentOpneLevelInMode) - 1));
                    SetDataOffCurrentLevel();
                    EnalbleCollider();
                    isCrossNewLevel = true;
                    targetLevel = LevelManager._instance
                        .Levels[PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 1].gameObject.transform;

                    prevLevel.GetChild(prevLevel.childCount - 1).GetComponent<Animator>().enabled = true;
                    if (count > 0)
                        targetLevel.GetChild(count - 1).GetComponent<Animator>().enabled = false;

                    // 跨关卡时的显示 进  xx/xx
                    GetDisplayCurrentMapInfo();

                    isRestarting = false;

                    LeftTarget--;

                    Down = false;

                    transform.rotation = InisialRotation;
                    ParticalSystem.SetActive(false);

                    return;
                }
            }
            else
            {
                if (targetLevel.GetChild(count).transform.position == gameObject.transform.position)
                {
                    // Node 0 is the start of a level. prevLevel is set to targetLevel, so the
                    // level-passed call fires once per level, and only while the old level object
                    // is still active.
                    if (count == 0)
                    {
                        Debug.Log("reach next level..?");
                        SoundManager._soundManager.RichToNextLevel();

                        if (prevLevel != null && targetLevel != null && prevLevel != targetLevel)
                        {
                            if (prevLevel.gameObject.activeSelf)
                            {
                                InterAdController.getInst.PassLevel("levelPassedAd");
                            }

                            prevLevel = targetLevel;
                        }
                    }

                    EnalbleCollider();

                    targetLevel.GetChild(count).GetComponent<Animator>().enabled = true;

                    // count rises before the display info is taken, so sections are 1-based:
                    // reaching node index 2 records section 3.
                    count++;

                    // 跨关卡时的显示 进  xx/xx
                    var arr = GetDisplayCurrentMapInfo();

                    // Unlike the other modes, this branch records a pass even when the player
                    // arrives still flagged as hit.
                    if (!isRestarting)
                    {
                        PassSection(arr[0], arr[1], arr[2]);
                    }

                    isRestarting = false;

                    LeftTarget--;

                    Down = false;

                    transform.rotation = InisialRotation;
                    ParticalSystem.SetActive(false);

                    return;
                }
            }

            return;
        }


        // In these modes a win has no step back afterwards; the player waits at node 0 of the next
        // level.
        if (count == TotalTargetInCurrentLevel)
        {
            CurrentLevelWin();
            return;
        }

        if (count < 0)
        {
            // Outside mode 3, returning to prevLevel's last node only raises count back to 0; the
            // level does not change.
            if (prevLevel.GetChild(prevLevel.childCount - 1).transform.position == gameObject.transform.position)
            {
                prevLevel.GetChild(prevLevel.childCount - 1).GetComponent<Animator>().enabled = true;
                if (count > 0)
                    targetLevel.GetChild(count - 1).GetComponent<Animator>().enabled = false;
                count++;

                // 跨关卡时的显示 进  xx/xx
                var arr = GetDisplayCurrentMapInfo();
                if (!isRestarting)
                {
                    PassSection(arr[0], arr[1], arr[2]);
                }

                isRestarting = false;

                LeftTarget--;

                Down = false;

                transform.rotation = InisialRotation;
                ParticalSystem.SetActive(false);

                return;
            }
        }
        else
        {
            if (targetLevel.GetChild(count).transform.position == gameObject.transform.position)
            {
                if (count == 0)
                {
                    SoundManager._soundManager.RichToNextLevel();

                    if (prevLevel != null && targetLevel != null && prevLevel != targetLevel)
                    {
                        if (prevLevel.gameObject.activeSelf)
                        {
                            InterAdController.getInst.PassLevel("levelPassedAd");
                        }

                        prevLevel = targetLevel;
                    }
                }

                targetLevel.GetChild(count).GetComponent<Animator>().enabled = true;

                count++;

                // 跨关卡时的显示 进  xx/xx
                var arr = GetDisplayCurrentMapInfo();

                // A pass made while the shield guard is still on is not recorded.
                if (!isRestarting && !isHit)
                {
                    PassSection(arr[0], arr[1], arr[2]);
                }

                isRestarting = false;

                LeftTarget--;

                Down = false;

                transform.rotation = InisialRotation;
                ParticalSystem.SetActive(false);
            }
        }


    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isHit)
            return;

        if (collision.gameObject.tag == "Obstacle")
        {
            // Without shields the run ends. Power-up timers are cancelled so they cannot reset
            // timeScale or speed later, and input to the gameplay panel is blocked.
            if (PlayerSaveManager.GetInt("Shilds") <= 0)
            {
                isHit = true;
                StopTimeslow();
                StopSpeedUP();

                CancelInvoke("StopTimeslow");
                CancelInvoke("StopSpeedUP");

                var arr = GetDisplayMapNextLevelInfo();
                InterAdController.getInst.FailedLevel(arr[0], arr[1], arr[2], "levelFailedAd");
                UIManager._instance.GamePlayPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;

                SoundManager._soundManager.Hit();

                // With camera follow off and gravity restored by noraml half a second later, the
                // player falls while the view stays put.
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<dg_simpleCamFollow>().enabled = false;

                Down = false;

                gameObject.GetComponent<CircleCollider2D>().enabled = false;

                GameManager._intance.gameover = true;

                ParticalSystem.SetActive(false);

                GetComponent<TrailRenderer>().enabled = false;

                gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;

                // The obstacle's grandparent Animator is paused while the obstacle's own nested
                // Animator plays; noraml resumes the paused one.
                HitObject = collision.gameObject.transform.parent.parent.gameObject;
                HitObject.GetComponent<Animator>().enabled = false;
                collision.gameObject.transform.
                          GetChild(0).GetChild(0).GetComponent<Animator>().enabled = true;

                Invoke("noraml", .5f);
                // Invoke delays run in scaled time, so resetting timeScale here makes the 0.5 s
                // and 2 s delays pass at normal speed.
                Time.timeScale = 1f;
                PlayerSaveManager.SetInt("TimeSlow", 0);
                PlayerSaveManager.SetInt("SpeedUp", 0);
                Invoke("OpenGameOverPanel", 2f);

                // Runs after gameover is set, so the failure counter for this mode goes up.
                SetLevelData();

                // 重生用
                GameManager._intance.LastTargetWhenPlayerHit = collision.gameObject.transform;

                AdsMob._Admob.ShowInterstial();
            }
            else
            {
                // With a shield, the player keeps moving. Collisions are off for 0.2 s so the same
                // obstacle cannot trigger again at once.
                Down = true;
                isHit = true;

                _collider.enabled = false;

                if (isCrossNewLevel)
                {
                    SetOldValueForPlayre();
                }
                else if (count > 0)
                {
                    // Sends the player back to the node it just left. For example, heading for
                    // node 3, count drops to 2; at count 0 nothing changes.
                    count--;
                    LeftTarget++;
                }

                PlayerSaveManager.SetInt("Shilds", PlayerSaveManager.GetInt("Shilds") - 1);
                Invoke("EnalbleCollider", .2f);
            }

            // A stored 0 means vibration is switched on.
            if (PlayerSaveManager.GetInt("Vibration") == 0)
            {
                MMVibrationManager.Haptic(HapticTypes.MediumImpact);
            }

            Hitpartical = Instantiate(HitParticalPrefeb, transform.position, transform.rotation);
            Invoke("DestroyHitPartical", 3f);

        }
    }

    public void SetOldValueForPlayre()
    {
        // Clears any fall started by a hit so the player can travel to a node again.
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

        Down = true;
        count--;

        LeftTarget++;

        // In mode 3 collisions come back only when the next node is reached.
        if (currentlevelmodeidex != 3)
        {
            Invoke("EnalbleCollider", .3f);
        }

        if (isCrossNewLevel)
        {
            // Undoes a step back: the saved index returns to the level ahead, and its node counts
            // are reloaded.
            PlayerSaveManager.SetInt(CurrentOpneLevelInMode,
                                     PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 1);
            TotalTargetInCurrentLevel = targetLevel.childCount;
            LeftTarget = TotalTargetInCurrentLevel;
            isCrossNewLevel = false;
            prevLevel = LevelManager._instance
                                     .Levels[PlayerSaveManager.GetInt(CurrentOpneLevelInMode) - 1].gameObject.transform;
        }
    }

    private void EnalbleCollider()
    {
        // Also ends the hit guard, so collisions and triggers resume together.
        isHit = false;
        _collider.enabled = true;
    }
    private GameObject HitObject;
    private GameObject Hitpartical;

    void DestroyHitPartical()
    {
        if (Hitpartical)
        {
            Destroy(Hitpartical);
        }
    }

    private void CurrentLevelWin()
    {
        Debug.Log("GameWin");
        SoundManager._soundManager.LevelWin();

        // Both checks are true only on the furthest opened level, not on a replay. The dash total
        // must be updated before the opened count is raised, or this condition would already be
        // false. Example: opened 5, current 5, 8 nodes gives dash + 9 and opened 6.
        if (PlayerSaveManager.GetInt(NumberOfLevelOpenInLevelMode) <=
                                                        PlayerSaveManager.GetInt(CurrentOpneLevelInMode))
        {
            PlayerSaveManager.SetFloat(DashPlayerPrefs,
                                        PlayerSaveManager.GetFloat(DashPlayerPrefs) +
                                        TotalTargetInCurrentLevel + 1);
        }

        Invoke("CollectCoins", 1f);

        if (PlayerSaveManager.GetInt(NumberOfLevelOpenInLevelMode) <=
                                                    PlayerSaveManager.GetInt(CurrentOpneLevelInMode))
        {
            PlayerSaveManager.SetInt(NumberOfLevelOpenInLevelMode,
                                        PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 1);
        }

        // The last index is TotalLevel - 1; _isReachEnd freezes Update movement until
        // AllLevelCompleted destroys the player.
        if (LevelManager._instance.TotalLevel - 1 == PlayerSaveManager.GetInt(CurrentOpneLevelInMode))
        {
            _isReachEnd = true;
            Invoke("AllLevelCompleted", 1.5f);
        }

        //调整关卡 到下一关卡
        LevelManager._instance.IncriseOneLevel();
        // Re-reads the saved index after LevelManager has advanced the level, and sets count back
        // to 0.
        SetDataOffCurrentLevel();
    }


    void AllLevelCompleted()
    {
        Time.timeScale = 1f;
        UIManager._instance.GameWinPanleOpen();
        SetLevelData();
        PlayerSaveManager.SaveDataToCloud();
        Destroy(GameManager._intance.CurrentLevels);
        Destroy(gameObject);
    }

    void CollectCoins()
    {
        // Each win adds 20 coins one second after the level ends.
        PlayerSaveManager.SetInt("Coins", PlayerSaveManager.GetInt("Coins") + 20);
        Instantiate(coincollecteffect, GamePlayer._instance.FillCoin.transform);
        SoundManager._soundManager.CoinCollectINEndOFLevel();
    }

    void SetLevelData()
    {
        //输了
        if (GameManager._intance.gameover)
        {
            PlayerSaveManager.SetFloat(
                FailsPlayerPrefs, PlayerSaveManager.GetFloat(FailsPlayerPrefs) + 1);
        }

        //进度条存储
        if (PlayerSaveManager.GetInt(NumberOfLevelOpenInLevelMode) != 0)
        {
            // The progress bar stores opened levels as a percentage of TotalLevel, for example 6
            // of 24 gives 25.
            float ProgressValue = PlayerSaveManager.GetInt(NumberOfLevelOpenInLevelMode) * 100 /
                                                            LevelManager._instance.TotalLevel;

            PlayerSaveManager.SetFloat(progressPlayerPrefs, ProgressValue);
        }
    }

    void OpenGameOverPanel()
    {
        UIManager._instance.GameOverPanleOpne();
    }

    //动画播放完后在切换
    void noraml()
    {
        // Gravity 1 lets the hit player fall once the obstacle animation has had half a second.
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
        HitObject.GetComponent<Animator>().enabled = true;
    }

    public void SetDataOffCurrentLevel()
    {
        // A negative saved index, which a step back can produce, is clamped to 0 before indexing
        // Levels.
        if (PlayerSaveManager.GetInt(CurrentOpneLevelInMode) < 0)
        {
            PlayerSaveManager.SetInt(CurrentOpneLevelInMode, 0);
        }


        targetLevel = LevelManager._instance
            .Levels[PlayerSaveManager.GetInt(CurrentOpneLevelInMode)].gameObject.transform;

        // At level 0, prevLevel keeps whatever value it already had.
        if (PlayerSaveManager.GetInt(CurrentOpneLevelInMode) > 0)
        {
            prevLevel = LevelManager._instance
                .Levels[PlayerSaveManager.GetInt(CurrentOpneLevelInMode) - 1].gameObject.transform;
        }

        count = 0;

        TotalTargetInCurrentLevel = targetLevel.childCount;

        LeftTarget = TotalTargetInCurrentLevel;

        // The background changes on even non-zero indices: 2, 4, 6 and so on.
        if (PlayerSaveManager.GetInt(CurrentOpneLevelInMode) % 2 == 0 &&
            PlayerSaveManager.GetInt(CurrentOpneLevelInMode) != 0)
        {
            ChnangeBGSript._instance.ChangeBG();
        }
    }

    /// <summary>
    /// Index of the next node in targetLevel; -1 means prevLevel's last node.
    /// </summary>
    [Header("for game playe")]

    public int count;

    public int TotalTargetInCurrentLevel;

    public int LeftTarget;

    /// <summary>
    /// Invoke runs in scaled time, so at timeScale 0.5 a TotalTimeForSlow of 5 lasts about 10 real
    /// seconds.
    /// </summary>
    [Header("Time For Speedup And Time Slow")]
    public float TotalTimeForSlow;

    [Header("Time For Speedup And Time Slow")]
    public float TotalTimeForSpeedUp;

    /// <summary>
    /// The line runs from PriviouseNodeForNormal's first child to currentNodeForNormal's first
    /// child; other code assigns both.
    /// </summary>
    public GameObject currentNodeForNormal;

    public GameObject PriviouseNodeForNormal;

    public GameObject NextNodeforSpeed;


    public GameObject CurrentNodeforSpeed;

    [SerializeField]
    private Material NormalLine;

    [SerializeField]
    private Material WhenSpeedUP;

    void ShowLine()
    {
        // Redrawn every frame, so the line follows the nodes if they move.
        PriviouseNodeForNormal.GetComponent<LineRenderer>().SetWidth(0.07f, 0.07f);

        PriviouseNodeForNormal.GetComponent<LineRenderer>().material = NormalLine;
        PriviouseNodeForNormal.GetComponent<LineRenderer>().SetPosition(0,
                               PriviouseNodeForNormal.transform.GetChild(0).position);

        PriviouseNodeForNormal.GetComponent<LineRenderer>().SetPosition(1,
                               currentNodeForNormal.transform.GetChild(0).position);
    }

    private float scaleX = 0;
    private bool ISSpeedup;

    void ShowLIneRendererWhenSpeedUP()
    {

        // Scrolls the speed-up texture leftward by one unit per second of scaled time; StopSpeedUP
        // sets it back to 0.
        scaleX -= Time.deltaTime * 1.0f;

        if (CurrentNodeforSpeed && NextNodeforSpeed)
        {
            CurrentNodeforSpeed.GetComponent<LineRenderer>().SetWidth(0.25f, 0.25f);

            CurrentNodeforSpeed.GetComponent<LineRenderer>().material = WhenSpeedUP;

            // Changes the shared material, so every line using WhenSpeedUP scrolls together.
            WhenSpeedUP.mainTextureOffset = new Vector2(scaleX, 0);

            CurrentNodeforSpeed.GetComponent<LineRenderer>().SetPosition(0,
                                CurrentNodeforSpeed.transform.GetChild(0).position);

            CurrentNodeforSpeed.GetComponent<LineRenderer>().SetPosition(1,
                                NextNodeforSpeed.transform.GetChild(0).position);
        }
    }


    public void SpeedUp()
    {
        ISSpeedup = true;
        PlayerSpeed = .4f;

        // Picking up a second speed-up restarts the timer instead of stacking speed.
        CancelInvoke("StopSpeedUP");
        Invoke("StopSpeedUP", TotalTimeForSpeedUp);

    }

    public void StopSpeedUP()
    {
        ISSpeedup = false;
        PlayerSpeed = .2f;
        PlayerSaveManager.SetInt("SpeedUp", 0);
        scaleX = 0f;
        if (CurrentNodeforSpeed)
        {
            // Collapsing both points onto the origin hides the speed-up line.
            CurrentNodeforSpeed.GetComponent<LineRenderer>().SetPosition(0, Vector3.zero);
            CurrentNodeforSpeed.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
        }

        SoundManager._soundManager.TimerAndSpeedupUsed();
    }

    public void Timeslow()
    {
        Time.timeScale = .5f;
        // Physics steps shrink with the time scale, 0.02 * 0.5 = 0.01, so each scaled second still
        // gets the same number of physics steps.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;

        // PlayerSpeed is a per-frame step, so slow motion does not slow the player's travel; this
        // only keeps 0.4 during speed-up.
        if (ISSpeedup)
        {
            PlayerSpeed = .4f;
        }
        else
        {
            PlayerSpeed = .2f;
        }


        CancelInvoke("StopTimeslow");
        Invoke("StopTimeslow", TotalTimeForSlow);
    }

    public void StopTimeslow()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;

        if (ISSpeedup)
        {
            PlayerSpeed = .4f;
        }
        else
        {
            PlayerSpeed = .2f;
        }

        PlayerSaveManager.SetInt("TimeSlow", 0);
        SoundManager._soundManager.TimerAndSpeedupUsed();
    }


    private void EyeAnimation()
    {
        // Picks eye state 0 to 4; one scaled second later StopEyeAnimaton sets 10.
        var animNum = UnityEngine.Random.Range(0, 5);
        PlayerEye.SetInteger("EyeInt", animNum);
        Invoke("StopEyeAnimaton", 1f);
    }

    private void StopEyeAnimaton()
    {
        PlayerEye.SetInteger("EyeInt", 10);
    }


    public int[] GetDisplayCurrentMapInfo()
    {
        // While crossing, the saved index is one below the level ahead, so 2 is added; for example
        // mode 3, index 4, count 2 gives {4, 6, 2} instead of {4, 5, 2}.
        if (isCrossNewLevel)
        {
            // count = 0 和 1 此时 新旧两个level都有
            return new int[] { currentlevelmodeidex + 1, PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 2, count };
        }

        return new int[] { currentlevelmodeidex + 1, PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 1, count };
    }

    public int[] GetDisplayMapNextLevelInfo()
    {
        // Reports the section the player was heading for. When count is past the last node, or the
        // player is crossing, this is section 1 of the following level; for example 6 nodes and
        // count 6 give {mode + 1, index + 2, 1}.
        if (count >= LevelManager._instance
                                  .Levels[PlayerSaveManager.GetInt(CurrentOpneLevelInMode)].gameObject.transform.childCount || isCrossNewLevel)
        {
            return new int[] { currentlevelmodeidex + 1, PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 2, 1 };
        }

        return new int[] { currentlevelmodeidex + 1, PlayerSaveManager.GetInt(CurrentOpneLevelInMode) + 1, count + 1 };
    }

    /// <summary>
    /// 标记 level
    /// </summary>
    /// <param name="map"></param>
    /// <param name="level"></param>
    /// <param name="section"></param>
    public void PassSection(int map, int level, int section)
    {
        // Keys join the 1-based map and level, for example "4_5".
        var key = string.Format("{0}_{1}", map, level);
        if (this.passedSectionDictionary == null)
        {
            return;
        }
        if (this.passedSectionDictionary.TryGetValue(key, out object value))
        {
            // Convert.ToInt32 accepts whatever numeric type the JSON parser produced; a value
            // outside 0 to int.MaxValue - 1 counts as 0.
            var tmpSec = Convert.ToInt32(value);
            if (tmpSec < 0 || tmpSec >= Int32.MaxValue)
            {
                tmpSec = 0;
            }
            // Only a higher section replaces the stored one and is reported, but the dictionary is
            // written back to PlayerSaveManager either way.
            if (section > tmpSec)
            {
                passedSectionDictionary[key] = section;
                CkLogicMgr.getInst.umengReportLevelPass(map, level, section);
            }
            PlayerSaveManager.SetString("passedSections",
                 MiniJSON.Json.Serialize(this.passedSectionDictionary));
        }
        else
        {
            passedSectionDictionary[key] = section;
            CkLogicMgr.getInst.umengReportLevelPass(map, level, section);
            PlayerSaveManager.SetString("passedSections",
                 MiniJSON.Json.Serialize(this.passedSectionDictionary));
        }
        // Uploads after every pass; SaveDataToCloud returns at once on devices that are not cloud
        // devices.
        PlayerSaveManager.SaveDataToCloud();
    }
}
