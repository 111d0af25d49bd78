/*
 * Checks the edge rules behind the jobs: checkpoint order and race end, setting clamps, bad saved
 * modes, free-edition locks, download errors and the download log, pedal ramps, tilt scaling, HUD
 * fallbacks, screen scaling and French text. Near compares float triples within 0.01 for tilt
 * results.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static LANVEVIOVehicleExInput.ControlMode;

/// <summary>The rules, branches and error paths that the jobs rest on, grouped by part.</summary>
public class RuleTests : Game
{
    [Fact]
    public void TrackTimeMgrCountsOnlyCheckpointsInOrderWhileRacing()
    {
        Start();
        // Crossings before the 7.5 s release are ignored.
        Play("cross 1");
        Assert.Equal(0, Timing._currentLap);

        // After the release, only checkpoint 1 opens the race, and a repeated 1 or a jump to 3
        // does not pass section 1.
        Play("wait 7.5", "cross 2");
        Assert.Equal(0, Timing._lastCheckpointId);
        Play("cross 1", "cross 1", "cross 3");
        Assert.Equal((1, 1), (Timing._lastCheckpointId, Timing._currentSection));

        // Three more laps take the count to 4 and end the race: later crossings are ignored, Lap
        // shows the total time and Section goes blank.
        for (int lap = 0; lap < 3; lap++) Play("cross 2", "cross 3", "cross 4", "cross 1");
        Assert.Equal(4, Timing._currentLap);
        Play("cross 2", "wait 0.02");
        Assert.Equal(1, Timing._lastCheckpointId);
        Assert.StartsWith("Total Race Time ", Hud("Lap"));
        Assert.Equal("", Hud("Section"));

        // LoadLevel(0) restarts the timing.
        Manager.LoadLevel(0);
        Play("wait 7.5", "cross 1", "cross 2");
        Assert.Equal((1, 2), (Timing._currentLap, Timing._currentSection));
    }

    [Fact]
    public void GameManagerClampsSettingsAndKeepsItsSelections()
    {
        Start();
        // The assertions show clamping to 1..100 for sensitivities, 0.05..0.07 for eye distance
        // and 0..5 for offcenter.
        Manager.SetAccelSensitivity(0f);
        Manager.SetBrakeSensitivity(150f);
        Manager.SetSteeringSensitivity(-5f);
        Manager.SetVRCamEyeDistance(0.1f);
        Manager.SetVRCamOffcenter(-1f);
        Assert.Equal(new[] { 1f, 100f, 1f, 0.07f, 0f },
            new[] { Manager.GetAccelSensitivity(), Manager.GetBrakeSensitivity(), Manager.GetSteeringSensitivity(), Manager.GetVRCamEyeDistance(), Manager.GetVRCamOffcenter() });
        Manager.SetAccelSensitivity(150f);
        Manager.SetBrakeSensitivity(0f);
        Manager.SetSteeringSensitivity(101f);
        Manager.SetVRCamEyeDistance(0f);
        Manager.SetVRCamOffcenter(7f);
        Assert.Equal(new[] { 100f, 1f, 100f, 0.05f, 5f },
            new[] { Manager.GetAccelSensitivity(), Manager.GetBrakeSensitivity(), Manager.GetSteeringSensitivity(), Manager.GetVRCamEyeDistance(), Manager.GetVRCamOffcenter() });

        // A saved mode of 9 lies outside the enum, so LoadPrefs keeps the current selection.
        PlayerPrefs.SetInt("VRType", 9);
        Pad.SelectVRAccelMode();
        Manager.LoadPrefs();
        Assert.Equal(IDEODPadRaceEx.VideoControlMode.VRAccel, Pad._VideoModeSelection);

        // Index 1 and the out-of-range index 5 both end in scene 2.
        Manager.LoadLevel(1);
        Manager.LoadLevel(5);
        Assert.Equal(2, Output.Split(System.Environment.NewLine).Count(l => l == "LoadLevel 2"));
        Assert.Equal(new Vector3(200f, 2f, -40f), CarPosition);
    }

    [Fact]
    public void FreeEditionLocksTracksOneAndTwo()
    {
        PutObb();
        Start();
        // Free-edition grid buttons at (400,260) and (560,100) show a lock picture and load
        // nothing.
        Play("tap 60 60", "tap 400 260", "wait 0.02");
        Assert.True(Drawn("Texture (27,30,970,708) Spa"));
        Assert.Equal((1, new Vector3(10f, 0f, 5f)), (Application.loadedLevel, CarPosition));
        Play("tap 60 60", "tap 560 100", "wait 0.02");
        Assert.True(Drawn("Texture (27,30,970,708) LeMans"));
        // One Collapse closes the picture and a second closes the menu, leaving the car unpaused.
        Play("tap 60 60", "wait 0.02", "tap 60 60", "wait 0.02");
        Assert.True(Drawn("Button (27,30,102,80) Expand"));
        Assert.False(Paused);

        // In the Full edition, the Full game entry is gone and (560,100) loads scene 3.
        UnityAdsHelper._VERSION_TYPE = UnityAdsHelper.VersionType.Full;
        Play("tap 60 60", "wait 0.02");
        Assert.False(Drawn("Button (27,350,288,80) Full game"));
        Play("tap 560 100");
        Assert.Equal((3, new Vector3(-350f, 0f, 120f)), (Application.loadedLevel, CarPosition));
    }

    [Fact]
    public void DownloadGateReportsStorageErrorsAndKeepsFiveLogLines()
    {
        // With EXTERNAL_STORAGE unset, the gate shows an error label, and Collapse clears it.
        SetStorage(null);
        Start();
        Play("tap 60 60", "tap 400 100", "wait 0.02");
        Assert.True(Drawn("Label (27,30,970,160) External storage is not available!"));
        Play("tap 60 60", "wait 0.02");
        Assert.False(Drawn("Label (27,30,970,160) External"));
        Assert.False(Paused);

        SetStorage(storage);
        // The Windows layout is smaller, so other taps reach the gate, which refuses to run off
        // Android.
        Application.platform = RuntimePlatform.WindowsPlayer;
        Start();
        Play("tap 30 30", "tap 230 55", "wait 0.02");
        Assert.True(Drawn("Label (10,10,1014,20) Use GooglePlayDownloader only on Android device!"));

        Application.platform = RuntimePlatform.Android;
        Start();
        Play("tap 60 60", "tap 400 100");
        for (int download = 0; download < 4; download++)
        {
            Play("tap 512 638");
            File.Delete(Obb);
        }
        File.CreateSymbolicLink(Obb, Path.Combine(storage, "missing"));
        Play("wait 0.6");
        string log = GUI.drawn.Single(d => d.StartsWith("Label (27,30,970,160)"));
        Assert.Contains("    4:", log);
        Assert.Contains("    8:", log);
        Assert.DoesNotContain("    3:", log);
        Assert.Contains(":wwww error ", log);
        Assert.Equal(Vector3.zero, CarPosition);
    }

    static void SetStorage(string folder) => System.Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", folder);

    [Fact]
    public void PadPedalsRampSnapDriftAndAreZeroedEachSecond()
    {
        Start();
        // A held pedal reaches 0.5 in 0.1 s, drifts down 0.005 in the next 0.1 s after release,
        // and snaps to 0 on the touch at (900,720).
        Play("touch 970 720", "wait 0.1");
        Assert.Equal(0.5f, Pad.MoveForward, 3);
        Play("release", "wait 0.1");
        Assert.Equal(0.495f, Pad.MoveForward, 3);
        Play("touch 900 720", "wait 0.02");
        Assert.Equal(0f, Pad.MoveForward);
        // It drifts to -0.075 by 0.74 s, and at 1.04 s, past the one-second mark, it is zero.
        Play("wait 0.02", "release", "wait 0.5");
        Assert.Equal(-0.075f, Pad.MoveForward, 3);
        Play("wait 0.3");
        Assert.Equal(0f, Pad.MoveForward);
    }

    [Fact]
    public void VehicleInputHoldsTheBrakeScalesTiltAndHidesThePadForKeys()
    {
        Start(Key);
        // Jump at 0 leaves the start brake held and Key mode disables the pedal; the message frees
        // the brake.
        Play("axis Jump 0", "wait 3.5");
        Assert.Equal(1f, Car.handbrakeInput);
        Assert.False(Pad.forward.enabled);
        Play("send VRRacing/VehicleManager ActionReleaseBrake", "wait 0.02");
        Assert.Equal(0f, Car.handbrakeInput);

        // Low sensitivities shrink the tilt response: steering 10 turns a 0.5 tilt into 0.1, a
        // tilt of 8 still caps at 1, and a positive z tilt drives reverse.
        PlayerPrefs.SetInt("VRType", (int)IDEODPadRaceEx.VideoControlMode.CamAccel);
        PlayerPrefs.SetFloat("SteeringSensitivity", 10f);
        PlayerPrefs.SetFloat("AccelSensitivity", 10f);
        PlayerPrefs.SetFloat("BrakeSensitivity", 20f);
        Start(TapAndAccelerometer);
        Play("tilt 0.5 0 -0.2", "wait 4");
        Assert.Equal((0.1f, 0.4f, 0f), (Car.steerInput, Car.forwardInput, Car.reverseInput), new Near());
        Play("tilt 8 0 0.5", "wait 4");
        Assert.Equal((1f, 0f, 1f), (Car.steerInput, Car.forwardInput, Car.reverseInput), new Near());
        Play("tilt 0 0 0.1", "wait 4");
        Assert.Equal(0.4f, Car.reverseInput, 2);
    }

    [Fact]
    public void HudShowsDashBeforeLapOneReverseGearAndNoNaN()
    {
        Start();
        for (int frame = 0; frame < 30; frame++)
        {
            Assert.Equal("FPS: 50.00", Hud("FPS"));
            Play("wait 0.02");
        }
        Assert.Equal(("-", "-"), (Hud("Lap"), Hud("Section")));
        // Negative speed shows R whatever the gear; gear -1 shows R and gear 0 shows N.
        Play("speed -2", "gear 2", "wait 0.02");
        Assert.Equal("Gear: R", Hud("Gear"));
        Play("speed 0", "gear -1", "wait 0.02");
        Assert.Equal("Gear: R", Hud("Gear"));
        Play("gear 0", "wait 0.02");
        Assert.Equal("Gear: N", Hud("Gear"));
    }

    [Fact]
    public void ScreenResScalesOnAndroidOnly()
    {
        // Android at 1024x768 uses fonts 27 and 16, and level rects 0 and 6 coincide.
        ScreenRes android = new ScreenRes();
        android.Init(1024, 768);
        Assert.Equal(("Android", 27, 16), (android._ScreenSizeInfo, android._FontSize, android._FontSizeInfo));
        Assert.Equal(new Rect(539, 30, 102, 80), android._HiddenRectVR);
        Assert.Equal(android._LevelsRect[0], android._LevelsRect[6]);

        Application.platform = RuntimePlatform.WindowsPlayer;
        ScreenRes windows = new ScreenRes();
        windows.Init(1024, 768);
        Assert.Equal(("Windows Player (1024x768)", 20), (windows._ScreenSizeInfo, windows._FontSize));
        Assert.Equal(new Rect(15, 15, 57, 40), windows._ShowUIRect);
    }

    [Fact]
    public void FrenchSystemLanguageTranslatesTheMenuHelpAndGate()
    {
        // French swaps menu labels, help images and the download text, which gives the size in Mo.
        Application.systemLanguage = SystemLanguage.French;
        Start();
        Play("tap 60 60", "wait 0.02");
        Assert.True(Drawn("Button (27,190,288,80) A propos"));
        Assert.True(Drawn("Button (27,430,288,80) Quitter"));
        Play("tap 60 150", "wait 0.02");
        Assert.True(Drawn("Button (27,30,970,545.625) AideFR1"));
        Assert.StartsWith("L'application a besoin de télécharger 180Mo", new Language().GetStrAndroidDownload(180));
    }

    class Near : System.Collections.Generic.IEqualityComparer<(float, float, float)>
    {
        public bool Equals((float, float, float) a, (float, float, float) b) =>
            System.Math.Abs(a.Item1 - b.Item1) < 0.01f && System.Math.Abs(a.Item2 - b.Item2) < 0.01f && System.Math.Abs(a.Item3 - b.Item3) < 0.01f;
        /// <summary>
        /// A constant hash stays consistent with Equals, whose tolerance no per-value hash could
        /// respect.
        /// </summary>
        public int GetHashCode((float, float, float) v) => 0;
    }
}
