// Does the engine's part for the game's scripts: builds the scene that they look up, with the fields
// a scene would set (blank named textures for art), then plays commands typed on stdin, one a line,
// stepping frames with the stand-in engine, and prints what the game drew.
using System;
using System.Globalization;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Parses an optional ControlMode name from the first argument, or uses Tap; Enum.Parse is
    /// case-sensitive and throws on an unknown name. The one Step gives every active component
    /// Awake, OnEnable and Start before the first command is read.
    /// </summary>
    static void Main(string[] args)
    {
        BuildScene(args.Length > 0 ? Enum.Parse<LANVEVIOVehicleExInput.ControlMode>(args[0]) : LANVEVIOVehicleExInput.ControlMode.Tap);
        Engine.Step();
        string line;
        // Quit is checked before each read, so no further line is read once a command makes the
        // game call Application.Quit; end of input also stops the loop. An exception thrown in Run
        // itself, such as a missing word or a number F cannot parse, is not caught and ends the
        // program.
        while (!Application.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    static GameObject Add(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent) go.transform.parent = parent.transform;
        return go;
    }

    static GameObject[] Add(GameObject parent, params string[] names) => names.Select(n => Add(n, parent)).ToArray();

    /// <summary>
    /// A texture carries only a name, and that name is what the recorded GUI output shows when the
    /// game draws it.
    /// </summary>
    static Texture2D[] Art(params string[] names) => names.Select(n => new Texture2D { name = n }).ToArray();

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>Builds the game's scene, as Unity loads it, in an emptied engine; the first Engine.Step starts it.</summary>
    public static void BuildScene(LANVEVIOVehicleExInput.ControlMode mode)
    {
        // Clearing first calls OnDisable on the old scene's components and resets input, game
        // time, time scale, loaded level and the quit flag, so a rebuild starts like a fresh
        // launch.
        Engine.Clear();
        // Objects and components are registered in creation order. Each frame wakes and updates
        // components in the order they were added, so reordering these lines changes the order of
        // Awake, Start and Update calls.
        GameObject dpad = Add("VehicleDPADController");
        GameObject padInput = Add("Input", dpad);
        // The names' order matches padX and the two tuple assignments below: index 0 is forward
        // and 11 is flagspa.
        GameObject[] pads = Add(padInput, "forward", "backward", "left", "right", "up", "down", "joystick", "accel", "vr", "cam", "flagmonza", "flagspa");
        GameObject gameManager = Add("GameManager");
        GameObject vrRacing = Add("VRRacing");
        GameObject vehicleManager = Add("VehicleManager", vrRacing);
        GameObject car = Add("Car", vrRacing);
        GameObject wheel = Add("SteeringWheel", car);
        GameObject car2 = Add("Car2", vrRacing);
        // Both cars have a child called SteeringWheel. Find("SteeringWheel") matches by path
        // ending and skips inactive objects, so while Car2 is inactive it finds only the first
        // car's wheel.
        GameObject wheel2 = Add("SteeringWheel", car2);
        GameObject cameras = Add("VehicleCameraController", vrRacing);
        GameObject[] eyes = Add(cameras, "CameraLeft", "CameraRight", "CameraCenter");
        GameObject hud = Add("HUD", vrRacing);
        GameObject[] texts = Add(hud, "FPS", "Lap", "Section", "Speed", "Gear", "Debug");
        GameObject lights = Add("Lights", vrRacing);
        GameObject[] lightList = Add(lights, "Light1", "Light2", "Light3", "Light4", "Light5");
        GameObject[] starts = Add(vrRacing, "StartMonza", "StartSpa", "StartLeMans");
        GameObject timeMgr = Add("TrackTimeMgr");
        GameObject checkpoints = Add("Checkpoints");
        GameObject[] checkpointList = Add(checkpoints, "Checkpoint1", "Checkpoint2", "Checkpoint3", "Checkpoint4");
        GameObject ads = Add("_UnityAdsCtrl");

        // The pad along the bottom edge, in screen pixels (origin bottom left); one spot shows the mode.
        dpad.AddComponent<IT_Gesture>();
        IDEODPadRaceEx pad = padInput.AddComponent<IDEODPadRaceEx>();
        float[] padX = { 944, 864, 10, 90, 784, 704, 200, 200, 200, 280, 440, 520 };
        GUITexture[] padTex = pads.Select((p, i) => p.AddComponent<GUITexture>()).ToArray();
        // The forward pad's inset (944,4,70,70) is x 944 to 1014 and y 694 to 764 in GUI
        // coordinates on the 768-pixel screen. So "tap 979 729" lands in it: Touch turns y 729
        // into 39, inside 4 to 74.
        for (int i = 0; i < pads.Length; i++) padTex[i].pixelInset = new Rect(padX[i], 4, 70, 70);
        (pad.forward, pad.backward, pad.left, pad.right, pad.up, pad.down) = (padTex[0], padTex[1], padTex[2], padTex[3], padTex[4], padTex[5]);
        (pad.joystick, pad.accel, pad.vr, pad.cam, pad.flagmonza, pad.flagspa) = (padTex[6], padTex[7], padTex[8], padTex[9], padTex[10], padTex[11]);

        gameManager.AddComponent<GameManager>()._textInfo = gameManager.AddComponent<GUIText>();
        gameManager.AddComponent<GooglePlayDownloadObb>()._BackgroundTex = Art("ObbBackground")[0];
        MainMenuGUI menu = gameManager.AddComponent<MainMenuGUI>();
        (menu._ButtonCollapseTexture, menu._ButtonExpandTexture, menu._AboutBackground, menu._RemoveAdsBackground) =
            (Art("Collapse")[0], Art("Expand")[0], Art("AboutBackground")[0], Art("RemoveAdsBackground")[0]);
        menu._ButtonLevelsTexture = Art("Monza", "Spa", "LeMans");
        menu._ButtonHelpTextureAndroid = Art("Help1", "Help2", "Help3");
        menu._ButtonHelpTextureFRAndroid = Art("AideFR1", "AideFR2", "AideFR3");
        gameManager.AddComponent<LANVEVIOKeepGameObject>();

        LANVEVIOTrackManager tracks = vehicleManager.AddComponent<LANVEVIOTrackManager>();
        (tracks._Car, tracks._TracksCarInitPos) = (car, starts);
        vehicleManager.AddComponent<LANVEVIOVehicleExInput>()._ControleModeSelection = mode;
        LANVEVIORaceStateMgr race = vehicleManager.AddComponent<LANVEVIORaceStateMgr>();
        (race._Lights, race._CarStartAudioSource, race._LightsAudioSource) = (lightList, vehicleManager.AddComponent<AudioSource>(), vehicleManager.AddComponent<AudioSource>());
        (race._CarStart, race._BipGrave, race._BipAigu) = (Clip("CarStart"), Clip("BipGrave"), Clip("BipAigu"));
        VehicleStandardInput standardInput = vehicleManager.AddComponent<VehicleStandardInput>();
        VehicleManager vehicles = vehicleManager.AddComponent<VehicleManager>();
        vehicleManager.AddComponent<SceneTools>();
        // The vehicle manager's selection starts at index 0, and the standard input also targets
        // vehicles[0]. So speed, gear and cross act on Car until the selection changes.
        vehicles.vehicles = new[] { Vehicle(car, wheel), Vehicle(car2, wheel2) };
        standardInput.target = vehicles.vehicles[0];
        // While Car2 is inactive its components stay unwoken, since Engine.Step only wakes
        // components on active objects. Their Awake and Start run in the first frame after the
        // vehicle manager activates it.
        car2.SetActive(false);

        cameras.AddComponent<VehicleCameraController>();
        cameras.AddComponent<OffsetCenter>();
        cameras.AddComponent<AudioListener>();
        LANVEVIOCamSelect camSelect = cameras.AddComponent<LANVEVIOCamSelect>();
        (camSelect.CamLeft, camSelect.CamRight, camSelect.CamCenter) = (eyes[0].AddComponent<Camera>(), eyes[1].AddComponent<Camera>(), eyes[2].AddComponent<Camera>());
        camSelect.CamLeft.enabled = camSelect.CamRight.enabled = false;
        eyes[0].transform.localPosition = new Vector3(-0.03f, 0f, 0f);
        eyes[1].transform.localPosition = new Vector3(0.03f, 0f, 0f);

        hud.AddComponent<LANVEVIORaceInfoEx>();
        hud.AddComponent<VehicleTelemetry>().target = vehicles.vehicles[0];
        foreach (GameObject text in texts) text.AddComponent<Text>();

        starts[0].transform.localPosition = new Vector3(10f, 0f, 5f);
        starts[1].transform.localPosition = new Vector3(200f, 2f, -40f);
        // A 90 degree turn about y is the quaternion (0, 0.707, 0, 0.707). Show prints that as the
        // rot of StartSpa, because VRRacing itself has no rotation.
        starts[1].transform.localRotation = Quaternion.AngleAxis(90f, new Vector3(0f, 1f, 0f));
        starts[2].transform.localPosition = new Vector3(-350f, 0f, 120f);

        timeMgr.AddComponent<LANVEVIOTrackTimeMgr>();
        for (int i = 0; i < checkpointList.Length; i++)
        {
            checkpointList[i].AddComponent<LANVEVIOTrackCheckpoint>().CheckpointId = i + 1;
            checkpointList[i].AddComponent<Collider>();
        }
        ads.AddComponent<UnityAdsOnLoad>();
    }

    static VehicleController Vehicle(GameObject car, GameObject wheel)
    {
        VehicleController controller = car.AddComponent<VehicleController>();
        car.AddComponent<VehicleAudio>();
        car.AddComponent<RigidbodyPause>();
        car.AddComponent<VehicleDamage>();
        car.AddComponent<LANVEVIOSteeringWheel>()._SteeringWheelTransform = wheel.transform;
        car.AddComponent<Collider>();
        return controller;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Adding zero turns -0 into 0, so a cleared input never prints as "-0". "0.###" keeps up to
    /// three decimals: 0.12345 prints as 0.123 and 1 prints as 1.
    /// </summary>
    static string N(float f) => (f + 0f).ToString("0.###", CultureInfo.InvariantCulture);

    /// <summary>
    /// Flips y into the bottom-left screen coordinates that Input uses. touchBegan lasts only until
    /// the end of the next Engine.Step, while touching stays set until cleared.
    /// </summary>
    static void Touch(string x, string y)
    {
        Input.mousePosition = new Vector3(F(x), Screen.height - F(y), 0f);
        Input.touching = Input.touchBegan = true;
    }

    /// <summary>
    /// Reads the standard input's target rather than a fixed car, so commands follow whichever
    /// vehicle was last selected. Find needs VehicleManager to be active, or it returns null.
    /// </summary>
    static VehicleController CurrentCar => GameObject.Find("VRRacing/VehicleManager").GetComponent<VehicleStandardInput>().target;

    /// <summary>Plays one command line; positions are GUI pixels, origin top left.</summary>
    public static void Run(string line)
    {
        // Runs of spaces give no empty words. A blank line has no words, so FirstOrDefault yields
        // null and the null case does nothing.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "wait":
                // Steps until game time has advanced by the given seconds, less 1e-4 so float
                // rounding adds no extra frame. "wait 1" is 50 frames of 0.02 s at time scale 1,
                // and 167 frames of 0.006 s at 0.3.
                for (double end = Time.time + F(w[1]) - 1e-4; Time.time < end && !Application.quit;) Engine.Step();
                break;
            // The touch begins and ends around exactly one frame, so controls that react to
            // touchBegan fire once.
            case "tap":
                Touch(w[1], w[2]);
                Engine.Step();
                Input.touching = false;
                break;
            case "touch": Touch(w[1], w[2]); break;
            case "release": Input.touching = false; break;
            // Steps at once because Engine.Step clears keysDown at its end, so the key is down for
            // exactly that frame.
            case "key":
                Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
                Engine.Step();
                break;
            // Axis and tilt values persist across frames until set again or the engine is cleared.
            case "axis": Input.axes[w[1]] = F(w[2]); break;
            case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
            case "speed": CurrentCar.speed = F(w[1]); break;
            case "gear": CurrentCar.GetComponent<VehicleAudio>().simulatedGear = int.Parse(w[1]); break;
            // Calls OnTriggerEnter on each component of that checkpoint, with the current car's
            // collider, as if the car drove through. "cross 2" addresses Checkpoint2.
            case "cross": GameObject.Find("Checkpoints/Checkpoint" + w[1]).SendMessage("OnTriggerEnter", CurrentCar.GetComponent<Collider>()); break;
            // The optional third word is passed as a string, and SendMessage converts it to the
            // method's parameter type, so a method taking an int gets "3" as 3.
            case "send": GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null); break;
            case "show": Show(); break;
            case null: break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Prints the GUI controls recorded in the last frame's OnGUI first. Then comes one line per
    /// object in creation order, with its non-default position and rotation and its components'
    /// state, and last the time scale.
    /// </summary>
    static void Show()
    {
        foreach (string control in GUI.drawn) Console.WriteLine("gui " + control.Replace("\n", " | "));
        foreach (GameObject o in Engine.objects)
        {
            string s = o.path + (o.activeSelf ? "" : " (inactive)");
            if (!o.transform.localPosition.Equals(Vector3.zero)) s += " pos " + o.transform.localPosition;
            if (!o.transform.rotation.Equals(Quaternion.identity)) s += " rot " + o.transform.rotation;
            foreach (Text t in o.GetComponents<Text>()) s += " text \"" + t.text?.Replace("\n", " | ") + "\"";
            foreach (GUIText t in o.GetComponents<GUIText>()) s += " guitext \"" + t.text + "\"" + (t.enabled ? "" : " off");
            foreach (Camera c in o.GetComponents<Camera>()) s += " camera " + (c.enabled ? "on" : "off");
            foreach (GUITexture g in o.GetComponents<GUITexture>())
                s += " texture " + (g.enabled ? "on " : "off ") + new Rect(g.pixelInset.x, Screen.height - g.pixelInset.y - g.pixelInset.height, g.pixelInset.width, g.pixelInset.height);
            foreach (VehicleController v in o.GetComponents<VehicleController>())
                s += $" steer {N(v.steerInput)} forward {N(v.forwardInput)} reverse {N(v.reverseInput)} handbrake {N(v.handbrakeInput)} reverseflag {v.reverse}";
            foreach (RigidbodyPause p in o.GetComponents<RigidbodyPause>()) s += " paused " + p.paused;
            Console.WriteLine(s);
        }
        Console.WriteLine("timeScale " + N(Time.timeScale));
    }
}
