/*
 * Base class for the scene tests. Each test instance gets a fresh temporary folder that holds the
 * prefs file and serves as external storage. Console output is captured so that printed lines such
 * as LoadLevel, OpenURL and Audio can be asserted. Dispose restores the shared globals. Start
 * builds the scene and runs its first frame, Play feeds commands to Program.Run in order, and the
 * static helpers look up scene objects by path.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs the example's scene with its own prefs file and storage folder (no OBB in it),
/// plays the example's commands and reads what was printed.
/// </summary>
public abstract class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// The original writer is kept so Dispose can put it back; output gathers everything printed
    /// during the test.
    /// </summary>
    readonly TextWriter console = Console.Out;
    protected readonly string storage = Directory.CreateTempSubdirectory().FullName;

    protected Game()
    {
        // With prefs in the test folder, a second Start in the same test reads what the first one
        // saved, while separate tests never share prefs.
        PlayerPrefs.path = Path.Combine(storage, "prefs.txt");
        Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage);
        Application.systemLanguage = SystemLanguage.English;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
        // Some tests switch platform or edition, so these are reset to Android and Free before the
        // next test.
        Application.platform = RuntimePlatform.Android;
        UnityAdsHelper._VERSION_TYPE = UnityAdsHelper.VersionType.Free;
        Directory.Delete(storage, true);
    }

    protected string Output => output.ToString();

    protected static void Start(LANVEVIOVehicleExInput.ControlMode mode = LANVEVIOVehicleExInput.ControlMode.Tap)
    {
        Program.BuildScene(mode);
        // One step runs the first frame, so start-up effects are visible to the assertions.
        Engine.Step();
    }

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    protected string Obb => Path.Combine(storage, "Android", "obb", "main.1.obb");

    protected void PutObb()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Obb));
        File.WriteAllText(Obb, "OBB");
    }

    /// <summary>
    /// First throws when no object has that path, which fails the test.
    /// </summary>
    protected static GameObject Obj(string path) => Engine.objects.First(o => o.path == path);
    protected static T Get<T>(string path) => Obj(path).GetComponent<T>();
    protected static string Hud(string name) => Get<Text>("VRRacing/HUD/" + name).text;
    protected static bool Drawn(string control) => GUI.drawn.Any(d => d.StartsWith(control));
    protected static GameManager Manager => Get<GameManager>("GameManager");
    protected static IDEODPadRaceEx Pad => Get<IDEODPadRaceEx>("VehicleDPADController/Input");
    protected static LANVEVIOVehicleExInput VehicleInput => Get<LANVEVIOVehicleExInput>("VRRacing/VehicleManager");
    protected static LANVEVIOTrackTimeMgr Timing => Get<LANVEVIOTrackTimeMgr>("TrackTimeMgr");
    protected static EVP.VehicleController Car => Get<EVP.VehicleController>("VRRacing/Car");
    protected static bool Paused => Get<EVP.RigidbodyPause>("VRRacing/Car").paused;
    protected static Vector3 CarPosition => Car.transform.localPosition;
}
