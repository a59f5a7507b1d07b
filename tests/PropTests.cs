/*
 * Runs a booted mission to check the traffic cone's Destructible warning icon and its breaking on
 * hits, and that only the car affects it. Also checks that floor triggers pick which
 * MirrorReflectionCustom stays enabled, that FloorDesactivator hides meshes while the car is
 * inside, and that misconfigured floor scripts switch themselves off.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class PropTests
{
    [Fact]
    public void ConeWarnsWhileTheCarIsNearAndBreaksWhenHit()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        Destructible cone = Object.FindObjectOfType<Destructible>();
        Transform icon = cone.warningIcon;
        GameObject holder = cone.iconHolder.gameObject;
        Collider car = Player.Car.GetComponent<Collider>();
        Engine.TriggerEnter(car, cone.gameObject);
        Player.Run(1.1f);
        Assert.True(holder.activeSelf);
        // About a second after the car enters, the icon has risen to y 0.495.
        Assert.Equal(0.495f, icon.position.y, 3);
        float min = 1;
        // Starting from 1, fifteen frames at 1/30 s (half a second) are sampled for the smallest x
        // scale, which shows the icon pulsing down to about 0.15.
        for (int i = 0; i < 15; i++, Engine.Step(1 / 30f))
            min = Mathf.Min(min, icon.localScale.x);
        Assert.Equal(0.15f, min, 2);
        Engine.TriggerExit(car, cone.gameObject);
        Player.Run(1.2f);
        Assert.False(holder.activeSelf);
        // After the car leaves, the icon sinks by 0.9, from 0.495 to -0.405, and the holder is
        // hidden.
        Assert.Equal(-0.405f, icon.position.y, 3);
        Engine.TriggerEnter(car, cone.gameObject);
        Player.Run(0.5f);
        Player.Hit(cone.gameObject);
        Player.Hit(cone.gameObject);
        // Each of the two hits plays its own "Cone Hit" one-shot.
        Assert.Equal(2, cone.GetComponent<AudioSource>().oneShots.Count(c => c.name == "Cone Hit"));
        Engine.TriggerEnter(car, cone.gameObject);
        Player.Run(1.2f);
        // Once broken, the cone no longer raises its icon when the car comes near, and the icon's
        // scale stays at zero.
        Assert.False(holder.activeSelf || icon.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, icon.localScale);
    }

    [Fact]
    public void OnlyTheCarRaisesOrBreaksTheCone()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        GameObject ball = new GameObject("Ball"), cone = GameObject.Find("Traffic Cone");
        Engine.TriggerEnter(ball.AddComponent<Collider>(), cone);
        cone.SendMessage("OnCollisionEnter", new Collision(ball));
        // Neither a trigger entry nor a collision from a non-car object raises the holder.
        Assert.False(cone.GetComponent<Destructible>().iconHolder.gameObject.activeSelf);
        Player.Hit(cone);
        // A single car hit yields exactly one one-shot, so the ball's collision played nothing.
        Assert.Single(cone.GetComponent<AudioSource>().oneShots);
    }

    [Fact]
    public void FloorTriggersPickTheMirrorAndDesactivatorHidesMeshesWhileInside()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        Collider car = Player.Car.GetComponent<Collider>(), ball = new GameObject("Ball").AddComponent<Collider>();
        Object[] mirrors = Object.FindObjectsOfType(typeof(MirrorReflectionCustom));
        // Entering Floor_i enables only mirror i-1, and Floor_0 enables none. The shuffled order
        // checks that each switch also turns off the previously enabled mirror.
        foreach (int i in new[] { 2, 0, 3, 1 })
        {
            Engine.TriggerEnter(car, GameObject.Find("Floor_" + i + "_Triger"));
            for (int j = 0; j < 3; j++)
                Assert.Equal(j + 1 == i, ((Behaviour)mirrors[j]).enabled);
        }
        GameObject zone = GameObject.Find("Floor_2_Desactivator");
        MeshRenderer[] meshes = zone.GetComponent<FloorDesactivator>().objectsToDisable;
        Engine.TriggerEnter(ball, GameObject.Find("Floor_0_Triger"));
        Engine.TriggerEnter(ball, zone);
        // The ball leaves mirror 0 enabled (set by the last loop step, floor 1) and does not hide
        // the meshes.
        Assert.True(((Behaviour)mirrors[0]).enabled && meshes[0].enabled);
        Engine.TriggerEnter(car, zone);
        Assert.All(meshes, m => Assert.False(m.enabled));
        Engine.TriggerExit(car, zone);
        Assert.All(meshes, m => Assert.True(m.enabled));
    }

    [Fact]
    public void BadFloorSetUpDisablesTheScript()
    {
        Engine.Reset();
        MirrorReflectionCustom mirror = new GameObject("M").AddComponent<MirrorReflectionCustom>();
        FloorActivator missing = new GameObject("A").AddComponent<FloorActivator>(), wrong = new GameObject("B").AddComponent<FloorActivator>();
        // The chained assignment fills every floor slot except missing.floorThree.
        missing.floorOne = missing.floorTwo = wrong.floorOne = wrong.floorTwo = wrong.floorThree = mirror;
        wrong.FloorToActivate = 7;
        FloorDesactivator empty = new GameObject("D").AddComponent<FloorDesactivator>();
        empty.objectsToDisable = new MeshRenderer[0];
        // One step lets the scripts run their setup checks: missing lacks a third floor and empty
        // has no meshes, so both disable themselves.
        Engine.Step(0.1f);
        Assert.False(missing.enabled || empty.enabled);
        Assert.True(wrong.enabled);
        GameObject car = new GameObject("Car") { tag = "Car" };
        Engine.TriggerEnter(car.AddComponent<Collider>(), wrong.gameObject);
        // The out-of-range FloorToActivate of 7 does not disable the script up front, but once the
        // car enters, the mirror that fills all three slots ends up disabled.
        Assert.False(mirror.enabled);
    }
}
