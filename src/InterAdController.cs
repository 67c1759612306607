/// <summary>
/// Level results that may lead to an interstitial: passes and fails are counted in
/// LevelFinishAdLogic, a restart asks for its ad at once.
/// </summary>
public class InterAdController : CkSingleton<InterAdController>
{
    public void PassLevel(string showFlag)
    {
        LevelFinishAdLogic.getInst.onLevelWin(showFlag);
    }

    public void FailedLevel(int map, int level, int section, string showFlag)
    {
        CkLogicMgr.getInst.umengReportLevelFailed(map, level, section);
        LevelFinishAdLogic.getInst.onLevelLose(showFlag);
    }

    public void RestartLevel(int map, int level, int section, string showFlag)
    {
        CkLogicMgr.getInst.umengReportLevelRestart(map, level, section);
        CallNative.getInst.showInterAd(showFlag);
    }
}
