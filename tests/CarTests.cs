/*
 * Checks the car during a running mission 0-0. A crash costs health, which the HUD bar shows, and
 * vibrates for about a second. Hits within a cooldown are ignored, and empty health fails the
 * mission. Camera switching and gear 1 move the camera target, and the HUD arrow points at the
 * spot relative to the camera heading.
 */
using Example;
using UnityEngine;
using WelbeVel.Menus;
using Xunit;

public class CarTests
{
    [Fact]
    public void CrashDamagesTheCarAndVibratesBriefly()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        Player.Hit(new GameObject("Wall"));
        // One hit takes health from 2 to 1.5, so the bar shows 1.5 / 2 = 0.75.
        Assert.Equal(0.75f, GameHud.instance.healthBar.value);
        Player.Run(1);
        int n = Engine.vibrations;
        Assert.InRange(n, 13, 16);
        Player.Run(1);
        // 13 to 16 vibrations come in the first second and none in the next, so the vibration
        // stops on its own.
        Assert.Equal(n, Engine.vibrations);
    }

    [Fact]
    public void DamageHasACooldownAndEmptyHealthFailsTheMission()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        GameObject wall = new GameObject("Wall");
        Player.Hit(wall);
        Player.Hit(wall);
        // The second hit falls inside the cooldown and is ignored, leaving 1.5.
        Assert.Equal(1.5f, Player.Car.health);
        Player.Run(0.6f);
        Player.Car.damageHitCost = 5;
        Player.Hit(wall);
        // After 0.6 s a hit counts again. A cost of 5 from 1.5 stops at 0 instead of going
        // negative, and that fails the mission.
        Assert.Equal(0, Player.Car.health);
        Assert.Equal("Too Much Damage!", MenuManager.instance.currentMenu.menu.GetComponent<MissionFailedMenu>().missionFailText.text);
    }

    [Fact]
    public void NoDamageWhenOffOrFromFloorsNoVibrationWhenOff()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        Player.Car.disableDamage = true;
        Player.Hit(new GameObject("Wall"));
        Player.Car.disableDamage = false;
        Player.Hit(GameObject.Find("Floor_1_Triger"));
        // Neither the hit with damage disabled nor the hit from the floor trigger costs health.
        Assert.Equal(2, Player.Car.health);
        GameData.instance.vibration = false;
        Player.Hit(new GameObject("Wall"));
        Player.Run(1);
        Assert.Equal(1.5f, Player.Car.health);
        // With vibration off in GameData, a hit still costs 0.5 but nothing vibrates.
        Assert.Equal(0, Engine.vibrations);
    }

    [Fact]
    public void SwitchAndReverseSetTheCamera()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        CarPlayer car = Player.Car;
        CarCameras cam = Camera.main.GetComponent<CarCameras>();
        car.SwitchCamera();
        Assert.Same(car.cameraSettings[1].target, cam.target);
        Assert.Equal(CarCameras.Cameras.FixedTo, cam.mycamera);
        car.axisCarController.inputGear = 1;
        // SwitchCamera moves to cameraSettings[1], a FixedTo camera. Gear 1 turns its target to
        // face backwards, at yaw 180.
        Assert.Equal(180, cam.target.localEulerAngles.y, 2);
        Transform rear = new GameObject("Rear").transform;
        car.cameraSettings[0].InReverseTarget = rear;
        car.SwitchCamera();
        // Switching back to cameraSettings[0] while still in gear 1 picks its InReverseTarget.
        Assert.Same(rear, cam.target);
        car.axisCarController.inputGear = 0;
        Assert.Same(car.cameraSettings[0].target, cam.target);
    }

    [Fact]
    public void SpotFinderPointsAtTheSpotRelativeToTheCameraHeading()
    {
        Player.Boot();
        Player.StartMission(0, 0);
        Transform cam = Camera.main.transform;
        RectTransform arrow = GameHud.instance.spotFinder.UI_Element;
        cam.position = new Vector3(20, 0, 20);
        cam.eulerAngles = new Vector3(0, 45, 0);
        Player.Run(0.1f);
        // With the camera at (20, 0, 20) and yaw 45, the arrow angle is 135.
        Assert.Equal(135, arrow.eulerAngles.z, 2);
        GameHud.instance.SetSpotTarget(null);
        cam.eulerAngles = Vector3.zero;
        Player.Run(0.1f);
        // Once the target is cleared, the arrow keeps its last angle even though the camera
        // turned.
        Assert.Equal(135, arrow.eulerAngles.z, 2);
    }
}
