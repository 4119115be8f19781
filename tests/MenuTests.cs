/*
 * Drives the menu: mode choice, level loading behind the loading screen, settings and the controls
 * choice, the store link, the F5 key and the camera picked by aspect ratio. Several tests load a
 * level again to check objects kept across loads, or state that Screen holds between them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void PlayShowsTheLevelChoiceAndModesWrap()
    {
        Load("Menu");
        Run("call Menu Play");
        Assert.True(Active("ChooseLevelScreen") && Active("LimitedFuelMode"));
        Assert.False(Active("MenuScreen"));
        // Modes wrap: left from LimitedFuelMode goes round to TaxiMode, and right comes back.
        Run("call Menu SwitchLeft");
        Assert.True(Active("TaxiMode"));
        Assert.False(Active("LimitedFuelMode"));
        Run("call Menu SwitchRight");
        Assert.True(Active("LimitedFuelMode"));
        Assert.False(Active("TaxiMode"));
    }

    [Fact]
    public void ClickLoadsTheLevelBehindTheLoadingScreenThatLastsAcrossLoads()
    {
        Load("Menu");
        var loading = LoadingScreen.Instance;
        Run("call Menu Play");
        // With an empty levelName the Taxi button loads nothing and shows no loading screen.
        Get<LoadLevelOnClickAsync>("Taxi").levelName = "";
        Run("click Taxi");
        Assert.False(Application.isLoadingLevel || Active("LoadingScreen"));
        Run("click Checkpoints");
        Assert.True(Active("LoadingScreen") && Active("VRGame"));
        Assert.Equal("Loading", Text("LoadingLabel"));
        // The loading screen goes one frame after the new level is up, and the same instance is
        // the only one left after a further load.
        Run("frames 1");
        Assert.False(Active("LoadingScreen"));
        EngineHost.LoadLevel("Menu");
        Assert.Same(loading, Assert.Single(Object.FindObjectsOfType(typeof(LoadingScreen))));
    }

    [Fact]
    public void LoadingLabelCyclesItsDots()
    {
        Load("Menu");
        var screen = LoadingScreen.Instance;
        screen.StartCoroutine(screen.LabelUpdate());
        // Select is lazy, so the frames run only as ToArray enumerates it; each 50 frames adds a
        // dot, and after three dots the label returns to plain Loading.
        var seen = Enumerable.Range(0, 4).Select(i =>
        {
            Run("frames 50");
            return screen.loadingLabel.text;
        });
        Assert.Equal(new[] { "Loading.", "Loading..", "Loading...", "Loading" }, seen.ToArray());
    }

    [Fact]
    public void SettingsLastAcrossLevelsAndKeepTheControlsChoice()
    {
        Load("Menu");
        var settings = GameSettings.Instance;
        Run("call ControlsChooser OpenControlsChooser", "call ControlsChooser SelectAcceleration");
        Assert.True(Active("ControlsScreen"));
        Assert.Equal(ControlsType.Accelerometer, settings.controlsType);
        Run("call ControlsChooser SelectSimpleControls", "call ControlsChooser CloseControlsChooser");
        Assert.False(Active("ControlsScreen"));
        Assert.Equal(ControlsType.Simple, settings.controlsType);
        // The controls choice lives on GameSettings, which survives the trip to Checkpoints and
        // back without a second copy.
        EngineHost.LoadLevel("Checkpoints");
        EngineHost.LoadLevel("Menu");
        Assert.Same(settings, GameSettings.Instance);
        Assert.Single(Object.FindObjectsOfType(typeof(GameSettings)));
    }

    [Fact]
    public void StoreLinkOpensItsAddressAndHidesWithoutAndroid()
    {
        Load("Menu");
        Assert.Contains("open url: market://details?id=com.example.driving", Output("click OpenUrl"));
        // With android off the link hides itself within its first frame.
        Load("Menu", () => Get<OpenUrl>("OpenUrl").android = false);
        Run("frames 1");
        Assert.False(Active("OpenUrl"));
    }

    [Fact]
    public void F5SwitchesBetweenFullScreenAndAWindow()
    {
        Load("Menu");
        Run("key F5");
        // F5 goes from the menu's window to full screen at 1920x1080, and a second press returns
        // to a 1280x720 window.
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        Run("key F5");
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    [Fact]
    public void AspectRatioPicksTheHdOrTheTabletCamera()
    {
        Load("Menu");
        Run("frames 1");
        Assert.True(Active("CameraHD"));
        Assert.False(Active("CameraTablet"));
        // A 4:3 resolution, which Screen keeps across the reload, makes the menu pick the tablet
        // camera over the HD one.
        Screen.SetResolution(1024, 768, false);
        EngineHost.LoadLevel("Menu");
        Run("frames 1");
        Assert.True(Active("CameraTablet"));
        Assert.False(Active("CameraHD"));
    }
}
