using UnityEngine;

public class GlobalCoroutine : DDOLSingleton<GlobalCoroutine>
{
    
    private float _levelAdStartTime;
    private float _levelAdDelay;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A value of 0 means nothing is pending. It is cleared before showing, so each request
        // fires once, a little over its delay later.
        if (_levelAdStartTime > 0 && Time.realtimeSinceStartup - _levelAdStartTime > _levelAdDelay)
        {
            _levelAdStartTime = 0;
            LevelFinishAdLogic.getInst.showLevelFinishAd();
        }
    }
    
    public void delayShowLevelFinishAd(float delay)
    {
        // realtimeSinceStartup ignores Time.timeScale, so a paused game still counts down.
        _levelAdStartTime = Time.realtimeSinceStartup;
        _levelAdDelay = delay;
    }
}
