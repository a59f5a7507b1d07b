/*
 * Saves and restores the TimerUI's time through the Chronos recorder: each snapshot copies the
 * time value, applying one writes it back, and lerping blends two times by t.
 */
using UnityEngine;
using Chronos;

public class TimerRecorder : Recorder<TimerRecorder.Snapshot>
{
    public struct Snapshot
    {
        public float time;
    }

    TimerUI timer;

    protected override void Awake()
    {
        // The timer is cached before base.Awake, so it is set when the base class setup runs.
        timer = GetComponent<TimerUI>();
        base.Awake();
    }

    protected override Snapshot CopySnapshot()
    {
        var snapshot = new Snapshot();
        snapshot.time = timer.time;
        return snapshot;
    }

    protected override void ApplySnapshot(Snapshot snapshot)
    {
        timer.time = snapshot.time;

    }

    protected override Snapshot LerpSnapshots(Snapshot from, Snapshot to, float t)
    {
        var lerped = new Snapshot();
        lerped.time = Mathf.Lerp(from.time, to.time, t);
        return lerped;
    }
}
