/*
 * Drives each user-facing job of the game. A test builds the scene, plays taps, touches, tilts,
 * keys, messages, waits and checkpoint crossings, then checks drawn controls, HUD texts, fields,
 * prefs and printed lines. Taps aim inside rectangles named by the Drawn checks: "tap 60 60" hits
 * the collapsed button at (27,30,102,80), and once the menu is open it hits Collapse in the same
 * place.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static LANVEVIOVehicleExInput.ControlMode;

/// <summary>One test for each of the game's jobs.</summary>
public class JobTests : Game
{
    [Fact]
    public void StartUpLoadsSceneOneThePrefsAndTheLayout()
    {
        // Prefs written before Start are picked up at start-up, without any menu use.
        PlayerPrefs.SetInt("VRType", (int)IDEODPadRaceEx.VideoControlMode.CamAccel);
        PlayerPrefs.SetFloat("AccelSensitivity", 70f);
        Start();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Get<AudioListener>("VRRacing/VehicleCameraController").enabled);
        Assert.Equal(IDEODPadRaceEx.VideoControlMode.CamAccel, Pad._VideoModeSelection);
        Assert.Equal(70f, Manager.GetAccelSensitivity());
        // Menu entries are stacked 80 pixels apart, ending with Quit at y 430.
        Assert.True(Drawn("Button (27,30,102,80) Expand"));
        Play("tap 60 60", "wait 0.02");
        Assert.True(Drawn("Button (27,430,288,80) Quit"));
    }

    [Fact]
    public void MenuOpensPausedAndClosesUnpaused()
    {
        Start();
        Play("tap 60 60", "wait 0.02");
        Assert.True(Paused);
        Assert.True(Drawn("Button (27,30,102,80) Collapse"));
        Play("tap 60 60", "wait 0.02");
        Assert.False(Paused);
        Assert.False(Drawn("Button (539,30,102,80) Expand"));

        // This mode moves the collapsed button to (539,30,102,80), so the menu now opens with a
        // tap at x 580. The first wait lets a frame draw the button there.
        Pad.SelectVRAccelMode();
        Play("wait 0.02", "tap 580 60", "wait 0.02");
        Assert.True(Paused);
        Assert.True(Drawn("Button (27,30,102,80) Collapse"));
    }

    [Fact]
    public void ControlModeStepsOnThePadTick()
    {
        Start();
        Play("tap 60 60", "wait 0.02");
        Assert.True(Drawn("Button (129,30,185,80) Cam + DPad"));
        // The mode button only changes the mode on the pad's tick, hence the 0.6 s wait. In Cam +
        // Accel the forward pedal is disabled.
        Play("tap 200 60", "wait 0.6");
        Assert.Equal(IDEODPadRaceEx.VideoControlMode.CamAccel, Pad._VideoModeSelection);
        Assert.True(Drawn("Button (129,30,185,80) Cam + Accel"));
        Assert.False(Pad.forward.enabled);

        Play("tap 200 60", "wait 0.6");
        Assert.True(Drawn("Button (129,30,185,80) VR + Accel"));
        // VR + Accel draws through the two eye cameras, with the centre camera off.
        Assert.True(Get<Camera>("VRRacing/VehicleCameraController/CameraLeft").enabled);
        Assert.True(Get<Camera>("VRRacing/VehicleCameraController/CameraRight").enabled);
        Assert.False(Get<Camera>("VRRacing/VehicleCameraController/CameraCenter").enabled);

        // The first tap collapses the menu. Tap 230 720, near the bottom edge, advances the mode
        // again and wraps from VR + Accel back to Cam + DPad, restoring the pedal and the centre
        // camera.
        Play("tap 60 60", "tap 230 720", "wait 0.6");
        Assert.Equal(IDEODPadRaceEx.VideoControlMode.CamDPad, Pad._VideoModeSelection);
        Assert.True(Pad.forward.enabled);
        Assert.True(Get<Camera>("VRRacing/VehicleCameraController/CameraCenter").enabled);
        Assert.False(Get<Camera>("VRRacing/VehicleCameraController/CameraLeft").enabled);
    }

    [Fact]
    public void AboutShowsTheCreditsUntilTapped()
    {
        Start();
        // The About entry sits at (27,190,288,80). The box draws the credits from GetCredits.
        Play("tap 60 60", "tap 60 230", "wait 0.02");
        Assert.True(Drawn("Box (27,30,970,708) VR Racing - Version 1.0\nAndroid\nVR Racing is a game designed by Syribex Games"));
        // A tap anywhere on the box closes it and leaves the menu open.
        Play("tap 500 400", "wait 0.02");
        Assert.True(Drawn("Button (27,30,102,80) Collapse"));
    }

    [Fact]
    public void SettingsReachTheVehicleAndCamerasAndAreSaved()
    {
        Start();
        // Tap 60 310 opens Settings, and the later taps set its sliders.
        Play("tap 60 60", "tap 60 310", "tap 762 70", "tap 762 150", "tap 762 230", "tap 762 310", "tap 474 390", "wait 0.04");
        // The expected values are three quarters of the ranges clamped in RuleTests: 1 + 0.75 × 99
        // = 75.25 for each sensitivity, and 0.05 + 0.75 × 0.02 = 0.065 for eye distance, split as
        // ±0.0325 between the eye cameras.
        Assert.Equal(75.25f, VehicleInput.fAccelSensitivityVfwd, 3);
        Assert.Equal(75.25f, VehicleInput.fAccelSensitivityVrev, 3);
        Assert.Equal(75.25f, VehicleInput.fAccelSensitivityH, 3);
        Assert.Equal(-0.0325f, Obj("VRRacing/VehicleCameraController/CameraLeft").transform.localPosition.x, 4);
        Assert.Equal(0.0325f, Obj("VRRacing/VehicleCameraController/CameraRight").transform.localPosition.x, 4);
        Assert.Equal(0.00125f, Get<OffsetCenter>("VRRacing/VehicleCameraController").correctionFactor, 5);
        // The value is already in PlayerPrefs, with no separate save step.
        Assert.Equal(75.25f, PlayerPrefs.GetFloat("AccelSensitivity", 0f), 3);

        // One tap changes both the eye spacing, now ±0.03, and the correction factor.
        Play("tap 600 470", "wait 0.04");
        Assert.Equal(-0.03f, Obj("VRRacing/VehicleCameraController/CameraLeft").transform.localPosition.x, 4);
        Assert.Equal(0.002f, Get<OffsetCenter>("VRRacing/VehicleCameraController").correctionFactor, 5);

        // This tap toggles debug info off: the HUD Debug object goes inactive and its toggle shows
        // an empty box.
        Play("tap 600 550", "wait 0.02");
        Assert.False(Obj("VRRacing/HUD/Debug").activeSelf);
        Assert.True(Drawn("Button (330,510,576,80) Debug [ ]"));
    }

    [Fact]
    public void PrefsSavedInOneRunAreLoadedByTheNext()
    {
        Start();
        Manager.SetAccelSensitivity(20f);
        Manager.SetBrakeSensitivity(30f);
        Manager.SetSteeringSensitivity(40f);
        Manager.SetVRCamEyeDistance(0.065f);
        Manager.SetVRCamOffcenter(1f);
        Manager.ToggleDebugInfoVisible();
        // The taps step the pad mode twice, from Cam + DPad to VR + Accel, with a tick wait after
        // each.
        Play("wait 0.02", "tap 60 60", "tap 200 60", "wait 0.6", "tap 200 60", "wait 0.6");

        // A second Start rebuilds the scene over the same prefs file, as the next run would.
        Start();
        Assert.Equal(new[] { 20f, 30f, 40f, 0.065f, 1f },
            new[] { Manager.GetAccelSensitivity(), Manager.GetBrakeSensitivity(), Manager.GetSteeringSensitivity(), Manager.GetVRCamEyeDistance(), Manager.GetVRCamOffcenter() });
        Assert.False(Manager._DebugInfoVisible);
        Assert.False(Obj("VRRacing/HUD/Debug").activeSelf);
        Assert.Equal(IDEODPadRaceEx.VideoControlMode.VRAccel, Pad._VideoModeSelection);
        Assert.False(Get<Camera>("VRRacing/VehicleCameraController/CameraCenter").enabled);
        Assert.True(Get<Camera>("VRRacing/VehicleCameraController/CameraLeft").enabled);
        Assert.True(Get<Camera>("VRRacing/VehicleCameraController/CameraRight").enabled);
    }

    [Fact]
    public void LevelGridLoadsTrackZeroAndRestartsTheRace()
    {
        // With the OBB already present, no download is offered, so the grid button at (400,100)
        // loads track zero at once.
        PutObb();
        Start();
        Play("wait 3");
        Assert.True(Obj("VRRacing/Lights/Light1").activeSelf);
        Play("tap 60 60", "tap 400 100", "wait 0.02");
        // One LoadLevel 1 line comes from start-up and one from the grid pick. The restart puts
        // the car at its spawn with the brake held and every light off.
        Assert.Equal(2, Output.Split(Environment.NewLine).Count(l => l == "LoadLevel 1"));
        Assert.Equal(new Vector3(10f, 0f, 5f), CarPosition);
        Assert.True(VehicleInput.handbrakeOn);
        Assert.DoesNotContain(Enumerable.Range(1, 5), i => Obj("VRRacing/Lights/Light" + i).activeSelf);
        // The start sequence reruns from zero: its first light comes 2.5 s after the restart.
        Play("wait 2.5");
        Assert.True(Obj("VRRacing/Lights/Light1").activeSelf);
    }

    [Fact]
    public void RemoveAdsPanelOpensThePaidVersion()
    {
        Start();
        // Full game (27,350,288,80) opens a panel in the free edition.
        Play("tap 60 60", "tap 60 390", "wait 0.02");
        Assert.True(Drawn("Texture (27,30,970,708) RemoveAdsBackground"));
        Assert.True(Drawn("Box (27,30,970,708) Only 2 tracks are available in the free version."));
        // The panel's button prints an OpenURL line for the paid edition's store page.
        Play("tap 512 638");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.syribex.vrracing" + Environment.NewLine, Output);
        Play("tap 60 60", "wait 0.02");
        Assert.True(Drawn("Button (27,30,102,80) Collapse"));
    }

    [Fact]
    public void HelpPagesAdvanceToTheLinks()
    {
        Start();
        // Help pages are drawn as buttons, so a tap advances them; two taps reach Help3, which is
        // drawn as a texture.
        Play("tap 60 60", "tap 60 150", "wait 0.02");
        Assert.True(Drawn("Button (27,30,970,545.625) Help1"));
        Play("tap 500 300", "tap 500 300", "wait 0.02");
        Assert.True(Drawn("Texture (27,30,970,545.625) Help3"));
        // These taps fall on Help3's link areas, each printing one OpenURL line.
        Play("tap 600 150", "tap 600 230", "tap 790 150", "tap 790 230");
        Assert.Contains("OpenURL http://syribex.example/vr-racing", Output);
        Assert.Contains("OpenURL http://facebook.com/pages/VR-Experience/000000000000000", Output);
        Assert.Contains("OpenURL https://twitter.com/syribex", Output);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.syribex.vrracingfree", Output);
        Play("tap 60 60", "wait 0.02");
        Assert.True(Drawn("Button (27,30,102,80) Collapse"));
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        Start();
        // The tap on Quit sets the flag itself, with no wait.
        Play("tap 60 60", "tap 60 470");
        Assert.True(Application.quit);
    }

    [Fact]
    public void DownloadGateFetchesTheObbThenOpensTheLevel()
    {
        // Without PutObb, the grid button stops at the download gate and the car stays at the
        // origin.
        Start();
        Play("tap 60 60", "tap 400 100", "wait 0.02");
        Assert.True(Drawn("Box (27,30,970,708) The application needs to download 180MB of game content."));
        Assert.Equal(Vector3.zero, CarPosition);
        // The gate's button starts the download; within 0.6 s the file is in place, the level
        // loads and the gate background is gone.
        Play("tap 512 638", "wait 0.6");
        Assert.Equal(new Vector3(10f, 0f, 5f), CarPosition);
        Assert.False(Drawn("Texture (27,30,970,708) ObbBackground"));
    }

    [Fact]
    public void StartLightsComeOnOneASecondThenReleaseTheCar()
    {
        Start();
        Play("wait 1.9");
        Assert.DoesNotContain(Enumerable.Range(1, 5), i => Obj("VRRacing/Lights/Light" + i).activeSelf);
        // Lights: the first comes on at 2.5 s (1.9 + 0.6) and each later one a second after, each
        // lit alone with the brake on. The brake releases at 7.5 s, which is why other tests wait
        // 7.5 s before crossing.
        for (int light = 1; light <= 5; light++)
        {
            Play(light == 1 ? "wait 0.6" : "wait 1");
            Assert.Equal(new[] { light }, Enumerable.Range(1, 5).Where(i => Obj("VRRacing/Lights/Light" + i).activeSelf));
            Assert.True(VehicleInput.handbrakeOn);
        }
        Play("wait 1");
        Assert.False(VehicleInput.handbrakeOn);
        // Five low beeps then one high beep end the output.
        Assert.EndsWith(string.Concat(Enumerable.Repeat("Audio BipGrave" + Environment.NewLine, 5)) + "Audio BipAigu" + Environment.NewLine, Output);
        Play("cross 1");
        Assert.Equal(1, Timing._currentLap);
    }

    [Fact]
    public void CheckpointsCloseSectionsAndLaps()
    {
        Start();
        // Lap 1 starts at 7.5 s. Cross 2 two seconds later closes section 1, and 3 and 4 follow at
        // once. Cross 1 one second later closes section 4 and a 3 s lap. The ±0.05 ranges absorb
        // frame stepping.
        Play("wait 7.5", "cross 1", "wait 2", "cross 2", "cross 3", "cross 4", "wait 1", "cross 1");
        Assert.Equal(2, Timing._currentLap);
        Assert.InRange(Timing.LapsTime[0], 2.95f, 3.05f);
        Assert.InRange(Timing.SectionsTime[0], 1.95f, 2.05f);
        Assert.InRange(Timing.SectionsTime[3], 0.95f, 1.05f);
    }

    [Fact]
    public void HudShowsSpeedGearFpsAndLapTime()
    {
        Start();
        // Speed is set in metres per second: 10 × 3.6 = 36 km/h. FPS 50.00 fits 0.02 s frames.
        Play("speed 10", "gear 3", "wait 0.02");
        Assert.Equal("Speed: 36 Km/h", Hud("Speed"));
        Assert.Equal("Gear: 3", Hud("Gear"));
        Assert.Equal("FPS: 50.00", Hud("FPS"));
        // At 1.5 s into the lap and 0.5 s into section 2, the patterns allow .4xx or .5xx for
        // frame timing.
        Play("wait 7.5", "cross 1", "wait 1", "cross 2", "wait 0.5");
        Assert.Matches(@"^Lap 1 00:01\.[45]\d\d$", Hud("Lap"));
        Assert.Matches(@"^Section 2 00:00\.[45]\d\d$", Hud("Section"));
    }

    [Fact]
    public void KeyboardDrivesTheCarAndHotkeysAct()
    {
        // The handbrake input is 1 because the start sequence still holds it.
        Start(Key);
        Play("axis Horizontal 0.5", "axis Vertical 1", "wait 0.04");
        Assert.Equal((0.5f, 1f, 0f, 1f), (Car.steerInput, Car.forwardInput, Car.reverseInput, Car.handbrakeInput));
        Assert.Contains("Steer: 0.500, Fwd:1.000, Rvr:0.000", Hud("Debug"));

        // Space clears the handbrake before the 7.5 s release, Return zeroes speed, T toggles a
        // 0.3 time scale, P pauses, PageUp and PageDown swap the active car, and R and C print
        // these lines in order.
        Play("key Space", "wait 3.1");
        Assert.Equal(0f, Car.handbrakeInput);
        Play("speed 5", "key Return");
        Assert.Equal(0f, Car.speed);
        Play("key T");
        Assert.Equal(0.3f, Time.timeScale);
        Play("key T", "key P");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Paused);
        Play("key PageUp");
        Assert.True(Obj("VRRacing/Car2").activeSelf && !Obj("VRRacing/Car").activeSelf);
        Play("key PageDown");
        Assert.True(Obj("VRRacing/Car").activeSelf && !Obj("VRRacing/Car2").activeSelf);
        Play("key R", "key C");
        Assert.Contains("Repaired Car" + Environment.NewLine + "Camera view 1", Output);
    }

    [Fact]
    public void PadPedalsAndTiltDriveTheCar()
    {
        Start(Tap);
        // After the release, holding the right pedal for 0.3 s takes it past 0.5, and the car's
        // forward input follows.
        Play("wait 7.5", "touch 970 720", "wait 0.3");
        Assert.True(Pad.MoveForward > 0.5f);
        Assert.True(Car.forwardInput > 0.2f);
        Play("release", "tap 230 720", "wait 0.6");
        Assert.Equal(TapAndAccelerometer, VehicleInput._ControleModeSelection);

        // With default sensitivities, an x tilt of 0.5 steers 0.5 and a z tilt of -0.1 already
        // gives full throttle.
        Play("tilt 0.5 0 -0.1", "wait 4");
        Assert.Equal(0.5f, Car.steerInput, 2);
        Assert.Equal(1f, Car.forwardInput, 2);
        Play("tap 310 720", "wait 0.6");
        Assert.Contains("Camera view 1", Output);

        // The tilt the phone rests at when the game starts is the zero: it neither steers nor throttles.
        PlayerPrefs.SetInt("VRType", (int)IDEODPadRaceEx.VideoControlMode.CamAccel);
        // The tilt is set before the first Engine.Step, so start-up takes it as the rest position.
        // The saved CamAccel mode is what yields tap-and-tilt control here despite Tap.
        Program.BuildScene(Tap);
        Play("tilt 0.3 0 -0.5");
        Engine.Step();
        Play("wait 4");
        Assert.Equal((TapAndAccelerometer, 0f, 0f), (VehicleInput._ControleModeSelection, Car.steerInput, Car.forwardInput));
    }

    [Fact]
    public void SceneButtonHandlersReachTheGame()
    {
        Start();
        // NextLevel goes from scene 1 to 2 and wraps back, placing the car at each spawn.
        Play("send GameManager NextLevel");
        Assert.Equal((2, new Vector3(200f, 2f, -40f)), (Application.loadedLevel, CarPosition));
        Play("send GameManager NextLevel");
        Assert.Equal((1, new Vector3(10f, 0f, 5f)), (Application.loadedLevel, CarPosition));
        Play("speed 5", "send GameManager ResetVehicle", "send GameManager TogglePause");
        Assert.Equal(0f, Car.speed);
        Assert.True(Paused);

        // Messages reach the menu's handlers: UIAbout toggles the credits, UIShowGUI restores the
        // collapsed button, and UISelectNextController steps the mode after a tick.
        Play("send GameManager UIAbout", "wait 0.02");
        Assert.True(Drawn("Box (27,30,970,708) VR Racing"));
        Play("send GameManager UIAbout", "tap 60 60", "send GameManager UISelectLevel", "wait 0.02");
        Assert.False(Drawn("Button (330,30,160,160) Monza"));
        Play("send GameManager UIShowGUI", "wait 0.02");
        Assert.True(Drawn("Button (27,30,102,80) Expand"));
        Play("send GameManager UISelectNextController", "wait 0.6");
        Assert.Equal(IDEODPadRaceEx.VideoControlMode.CamAccel, Pad._VideoModeSelection);
        Play("send GameManager UIQuit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void SteeringWheelTurnsWithTheSteering()
    {
        Start(Tap);
        Play("send GameManager NextLevel", "tilt 0.5 0 0", "wait 4");
        // half is the half-angle of a wheel turn of -steerInput × 180 degrees about z, since a
        // z-axis quaternion is (0, 0, sin h, cos h). Steer 0.5 gives -90°, h = -π/4, z ≈ -0.707
        // and w ≈ 0.707.
        double half = -Car.steerInput * 360.0 / 2 * Math.PI / 360;
        Quaternion wheel = Obj("VRRacing/Car/SteeringWheel").transform.localRotation;
        Assert.Equal(Math.Sin(half), wheel.z, 3);
        Assert.Equal(Math.Cos(half), wheel.w, 3);
    }
}
