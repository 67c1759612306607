using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A timer that calls onComplete after its duration, on scaled game time or on real time. All
/// timers are ticked every frame by CkTimerManager, which the first timer makes on the shared
/// "DDOL" object, so they run across scene loads.
/// </summary>
public class CkTimer
{
    public float duration { get; private set; }
    public bool isLooped { get; private set; }
    public bool usesRealTime { get; private set; }
    public bool isDone { get; private set; }

    private Action _onComplete;
    private Action<float> _onUpdate;
    private MonoBehaviour _owner;
    private bool _hasOwner;
    private float _startTime;

    /// <param name="onUpdate">Gets the progress, from 0 to 1, every frame.</param>
    /// <param name="autoDestroyOwner">The timer stops once this behaviour is destroyed.</param>
    public static CkTimer Register(float duration, Action onComplete, Action<float> onUpdate = null,
        bool isLooped = false, bool useRealTime = false, MonoBehaviour autoDestroyOwner = null)
    {
        var timer = new CkTimer
        {
            duration = duration,
            isLooped = isLooped,
            usesRealTime = useRealTime,
            _onComplete = onComplete,
            _onUpdate = onUpdate,
            _owner = autoDestroyOwner,
            _hasOwner = autoDestroyOwner != null,
        };
        timer._startTime = timer.Now;
        CkTimerManager.getInst.timers.Add(timer);
        return timer;
    }

    public static void Cancel(CkTimer timer)
    {
        if (timer != null)
            timer.isDone = true;
    }

    private float Now
    {
        get { return usesRealTime ? Time.realtimeSinceStartup : Time.time; }
    }

    internal void Tick()
    {
        if (_hasOwner && _owner == null)
            isDone = true;
        if (isDone)
            return;
        float elapsed = Now - _startTime;
        if (_onUpdate != null)
            _onUpdate(Mathf.Min(elapsed / duration, 1f));
        if (elapsed < duration)
            return;
        if (_onComplete != null)
            _onComplete();
        if (isLooped)
            _startTime += duration;
        else
            isDone = true;
    }
}

/// <summary>
/// Ticks every live CkTimer once a frame.
/// </summary>
public class CkTimerManager : DDOLSingleton<CkTimerManager>
{
    internal readonly List<CkTimer> timers = new List<CkTimer>();

    void Update()
    {
        foreach (CkTimer timer in timers.ToArray())
            timer.Tick();
        timers.RemoveAll(t => t.isDone);
    }
}
