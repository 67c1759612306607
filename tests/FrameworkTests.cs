/*
 * Exercises the event bus, the timers and the shared persistent object by driving them through
 * EngineLoop. A test resets EngineLoop and then advances it by simulated seconds or by single
 * steps. The classes keep their state in statics, so the timer tests reset the loop first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PlayerLoop;
using Xunit;

/// <summary>The project's own framework classes, through the engine's frame loop.</summary>
public class FrameworkTests
{
    class Owner : MonoBehaviour { }

    [Fact]
    public void J21_EventBusChainsHandlersOnATagAndForgetsTheTagWithItsLastHandler()
    {
        var tag = (MessageTag)21;
        var ran = new List<string>();
        System.Action<object[]> first = args => ran.Add("first " + args[0]);
        System.Action<object[]> second = args => ran.Add("second " + args[0]);
        EventMessageHandle.RegisterEvent(tag, first);
        EventMessageHandle.RegisterEvent(tag, second);

        Assert.True(EventMessageHandle.RunEvent(tag, 1));
        EventMessageHandle.RemoveEvent(tag, first);
        Assert.True(EventMessageHandle.RunEvent(tag, 2));
        EventMessageHandle.RemoveEvent(tag, second);

        // With its last handler removed, the tag reports false and runs nothing, so the list holds
        // only first 1, second 1 and second 2.
        Assert.False(EventMessageHandle.RunEvent(tag, 3));
        Assert.Equal(new[] { "first 1", "second 1", "second 2" }, ran);
    }

    [Fact]
    public void J22_TimersRunOnScaledOrRealTimeLoopAndStopWhenCancelledOrTheirOwnerGoes()
    {
        EngineLoop.Reset();
        Time.timeScale = 0.5f;
        var fired = new List<string>();
        var progress = new List<float>();
        CkTimer.Register(1f, () => fired.Add("once"), progress.Add);
        CkTimer.Register(0.5f, () => fired.Add("loop"), null, true);
        CkTimer.Register(1f, () => fired.Add("real"), null, false, true);
        CkTimer.Cancel(CkTimer.Register(0.1f, () => fired.Add("cancelled")));
        Owner owner = new GameObject("owner").AddComponent<Owner>();
        owner.AttachTimer(0.7f, () => fired.Add("owned"));

        // At half speed, 1.04 s of loop time gives 0.52 scaled seconds. The 0.5 s loop fires once
        // and the real-time timer fires at 1 s, but the 1 s and 0.7 s scaled timers do not.
        EngineLoop.Run(1.04f);
        Assert.Equal(new[] { "loop", "real" }, fired);
        Object.Destroy(owner.gameObject);
        // The second run reaches 1.04 scaled seconds, so once fires and loop fires again; owned
        // never fires because its owner was destroyed before this run.
        EngineLoop.Run(1.04f);

        Assert.Equal(new[] { "loop", "real", "once", "loop" }, fired);
        Assert.True(progress[0] > 0 && progress[0] < 0.05f);
        Assert.Equal(1f, progress[progress.Count - 1]);
    }

    [Fact]
    public void J23_SharedObjectsLiveOnOneDdolObjectThatSurvivesASceneLoad()
    {
        EngineLoop.Reset();
        EngineLoop.RegisterScene("Empty", () => new GameObject("scenery"));
        GlobalCoroutine shared = GlobalCoroutine.getInst;
        CkTimer.Register(1f, () => { });

        EngineLoop.LoadScene("Empty");
        // After one step following the load, the shared singletons must be the same instances, on
        // the same object, alongside the new scene's object.
        EngineLoop.Step();

        Assert.True(GameObject.Find("DDOL"));
        Assert.Same(shared, GlobalCoroutine.getInst);
        Assert.Same(shared.gameObject, CkTimerManager.getInst.gameObject);
        Assert.True(GameObject.Find("scenery"));
    }
}
