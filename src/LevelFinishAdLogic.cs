/*
 * Shows an interstitial once enough levels have ended. Each win adds levelWinAdd and each loss
 * adds levelLoseAdd from the current GameConf, and once the running total passes levelAdMax it
 * resets to 0 and the ad is requested. With the defaults 2, 1.5 and 4.9, three wins reach 6 and
 * show it, as do four losses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelFinishAdLogic : CkSingleton<LevelFinishAdLogic>
{
    private float _levelFinishCnt = 0; // 关卡完成计数器

    public void onLevelWin(string showFlag = "levelFinishAd")
    {
        CkLogicMgr.GameConf conf = CkLogicMgr.getInst.getGameConf();
        _levelFinishCnt += conf.levelWinAdd; 
        showLevelFinishAd(showFlag);
    }

    public void onLevelLose(string showFlag = "levelFinishAd")
    {
        CkLogicMgr.GameConf conf = CkLogicMgr.getInst.getGameConf();
        _levelFinishCnt += conf.levelLoseAdd;
        showLevelFinishAd(showFlag);
    }
    
    public void resetCnt()
    {
        _levelFinishCnt = 0;
    }

    /// <summary>
    /// 展示关卡完成时的插屏
    /// Once the count passes GameConf.levelAdMax it starts again and the interstitial is shown.
    /// </summary>
    public void showLevelFinishAd(string showFlag = "levelFinishAd")
    {
        if (_levelFinishCnt > CkLogicMgr.getInst.getGameConf().levelAdMax)
        {
            resetCnt();
            CallNative.getInst.showInterAd(showFlag);
        }
    }
}
