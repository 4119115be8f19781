/*
 * Drives a car with held axes, touch buttons and calls to the game's own methods, then checks the
 * dashboard, the camera views, the control screens, the pickups and the waypoint bots. Each test
 * starts from a freshly built level through the Game helpers, and Play leaves the countdown
 * already over.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using Xunit;

public class DriveTests : Game
{
    [Fact]
    public void DashboardFollowsTheCar()
    {
        Play("Checkpoints");
        Run("hold Vertical 1", "hold Horizontal 1", "frames 100");
        float speed = Round.carController.speed;
        // The dashboard shows one more than the audio's simulatedGear, so a simulatedGear of 2
        // must read "3" on both gear labels.
        string gear = (Round.carDummy.GetComponent<EVP.VehicleAudio>().simulatedGear + 1).ToString();
        Assert.True(speed > 10);
        Assert.Equal(gear, Text("Gear"));
        Assert.Equal(gear, Text("DashGear"));
        // Both needles sit at 132 degrees less 3 per unit of speed: at speed 20 that is 72, and at
        // speed 50 it is -18, which Angle gives back from a stored 342.
        Assert.Equal(132 - 3 * speed, Angle("Needle"), 0);
        Assert.Equal(132 - 3 * speed, Angle("DashNeedle"), 0);
        // With Horizontal held at 1 the wheel is turned to -70 degrees, read back by Angle from
        // 290.
        Assert.Equal(-70, Angle("SteeringWheel"), 0);
    }

    [Fact]
    public void ViewSwitchesResetStopsTheCarAndCloseEndsTheScene()
    {
        Play("Checkpoints");
        // ChengeCameraState toggles: the first call switches to the inside camera and view, the
        // second back to the vehicle camera.
        Run("call VRGame ChengeCameraState");
        Assert.True(Active("InsideCamera") && Active("Inside1"));
        Assert.False(Active("VehicleCamera"));
        Run("call VRGame ChengeCameraState");
        Assert.False(Active("InsideCamera") || Active("Inside1"));
        // The axis is released before ResetCar, so the zero speed comes from the reset and not
        // from held gas.
        Run("hold Vertical 1", "frames 50", "hold Vertical 0", "call VRGame ResetCar");
        Assert.Equal(0, Round.carController.speed);
        Run("call VRGame Close");
        Assert.False(Active("Scene3D") || Get<VRAudioPlayer>("Audio").loopSoundSource.isPlaying);
    }

    [Fact]
    public void ControlsChooserOpensClosesAndSwitchesTheControls()
    {
        // Load without Play stops at car selection; one frame lets Start run before the chooser is
        // opened from there.
        Load("Checkpoints");
        Run("frames 1", "call Select ShowControlsChooser");
        Assert.True(Active("ControlsScreen"));
        Run("call Select Load", "call GameUI CloseControlsChooser");
        Assert.False(Active("ControlsScreen"));
        Run("call GameUI OpenControlsChooser", "call GameUI SelectAcceleration");
        Assert.True(Active("ControlsScreen") && Active("AccelerometerControls"));
        Assert.False(Active("SimpleControls"));
        Run("call GameUI SelectSimpleControls");
        Assert.True(Active("SimpleControls"));
        Assert.False(Active("AccelerometerControls"));
    }

    [Fact]
    public void TouchButtonsShareTheirAxisAndDriveTheCar()
    {
        Play("Checkpoints");
        // Gas ramps the shared Vertical axis instead of setting it: 0.6 after 8 frames, 1 after
        // 18, and 0 at once on release.
        Run("press Gas", "frames 8");
        Assert.Equal(0.6f, CrossPlatformInputManager.GetAxis("Vertical"), 3);
        Run("frames 10");
        Assert.Equal(1, CrossPlatformInputManager.GetAxis("Vertical"));
        Assert.True(Round.carController.speed > 0);
        Run("release Gas");
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
        // Brake, pressed through its pointer handlers, pulls the same axis the other way, to -0.3
        // after 4 frames.
        Get<AxisTouchButtonNGUI>("Brake").OnPointerDown(null);
        Run("frames 4");
        Assert.Equal(-0.3f, CrossPlatformInputManager.GetAxis("Vertical"), 3);
        Get<AxisTouchButtonNGUI>("Brake").OnPointerUp(null);
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
    }

    [Fact]
    public void SpawnerFillsTheGridInsideItsBorderAndTakenPickupsRespawn()
    {
        Play("CollectedItem");
        var items = ((PickUpItem[])Object.FindObjectsOfType(typeof(PickUpItem))).ToList();
        // Nine pickups in three columns at x 20, 30 and 40, each between heights 2 and 3 and
        // showing a Coin or Star sprite.
        Assert.Equal(9, items.Count);
        Assert.Equal(new[] { 20f, 30f, 40f }, items.Select(i => i.transform.position.x).Distinct().OrderBy(x => x));
        Assert.All(items, i => Assert.InRange(i.transform.position.y, 2, 3));
        Assert.All(items, i => Assert.Contains(i.itemSprite.sprite.name, new[] { "Coin", "Star" }));
        var item = items[0];
        var (height, turn) = (item.transform.localPosition.y, item.transform.rotation.eulerAngles.y);
        Run("frames 7");
        Assert.NotEqual(height, item.transform.localPosition.y);
        Assert.NotEqual(turn, item.transform.rotation.eulerAngles.y);
        item.isBillBoard = true;
        Run("frames 1");
        var toCamera = (Camera.main.transform.position - item.transform.position).normalized;
        // A billboard pickup faces the main camera; vectors are compared as strings, so only
        // differences that survive Vector3's rounding fail.
        Assert.Equal(toCamera.ToString(), (item.transform.rotation * Vector3.forward).ToString());
        Run("trigger Item Car");
        Assert.False(item.gameObject.activeSelf);
        // A taken pickup stays hidden for at least 245 frames and is back within 10 more.
        Run("frames 245");
        Assert.False(item.gameObject.activeSelf);
        Run("frames 10");
        Assert.True(item.gameObject.activeSelf);
    }

    [Fact]
    public void RouteSpawnsBotsOnItsCircuitUpToItsLimit()
    {
        Load("Checkpoints");
        Run("frames 1", "call Select Load", "frames 2");
        var route = WaypointRoute.Instance;
        var bot = Assert.Single(route.itemList);
        Assert.Same(route.GetComponent<WaypointCircuit>(), bot.GetComponent<WaypointProgressTracker>().circuit);
        Run("frames 610");
        Assert.Equal(2, route.itemList.Count);
        // The removed bot is gone one frame later and no longer listed; the waypoint markers are
        // not drawn during play.
        route.RemoveItem(bot);
        Run("frames 1");
        Assert.False(bot);
        Assert.DoesNotContain(bot, route.itemList);
        Assert.False(GameObject.Find("Waypoint1").GetComponent<MeshRenderer>().enabled);
    }
}
