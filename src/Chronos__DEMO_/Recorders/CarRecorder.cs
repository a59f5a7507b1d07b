/*
 * Saves and restores the car player's health through the Chronos recorder: each snapshot copies
 * health, applying one writes it back, and lerping blends the two health values by t.
 */
using UnityEngine;
using Chronos;

public class CarRecorder : Recorder<CarRecorder.Snapshot> {

    public struct Snapshot
    {
        public float health;
    }

    CarPlayer carPlayer;

    protected override void Awake()
    {
        // The CarPlayer reference is cached before base.Awake runs, so it is already set when the
        // base class setup runs.
        carPlayer = GetComponent<CarPlayer>();
        base.Awake();
    }

    protected override Snapshot CopySnapshot()
    {
        var snapshot = new Snapshot();
        snapshot.health = carPlayer.health;
        return snapshot;
    }

    protected override void ApplySnapshot(Snapshot snapshot)
    {
        carPlayer.health = snapshot.health;

    }

    protected override Snapshot LerpSnapshots(Snapshot from, Snapshot to, float t)
    {
        var lerped = new Snapshot();
        // Example: from 3, to 1, t 0.5 gives health 2.
        lerped.health = Mathf.Lerp(from.health, to.health, t);
        return lerped;
    }
}
