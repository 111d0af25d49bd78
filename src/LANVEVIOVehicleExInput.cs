/*
 * Reads player input for the vehicle that VehicleStandardInput currently targets and hands steer,
 * throttle, reverse and handbrake values to its FixedUpdateAxis each physics step. Update counts
 * down the handbrake timer and finds the target and its pause, damage and steering-wheel
 * components once it appears. It then polls hotkeys that call the public Action methods.
 * FixedUpdate picks either the keyboard axes or a tap/accelerometer path, and switches between Tap
 * and TapAndAccelerometer to follow the DPad's video mode. The handbrake stays forced on until
 * ActionReleaseBrake is called or the timer set by ActionReset runs out.
 */
using UnityEngine;
using UnityEngine.UI;

using EVP;

public class LANVEVIOVehicleExInput : MonoBehaviour 
{
    // Input state information.
    public float fSteerInput;
    public float fForwardInput;
    public float fReverseInput;
    public float fHandbrakeInput;
    public bool bReverse;

    /// <summary>
    /// Seconds left before handbrakeOn is cleared. It starts at zero, so it only runs after
    /// ActionReset sets it.
    /// </summary>
    private float handBrakeTimer;

    // Key inputs.
    public KeyCode hotkeyReset = KeyCode.Space;
    public KeyCode hotkeyTime = KeyCode.T;
    public KeyCode previousVehicleKey = KeyCode.PageDown;
    public KeyCode nextVehicleKey = KeyCode.PageUp;
    public string steerAxis = "Horizontal";
    public string throttleAndBrakeAxis = "Vertical";
    public string handbrakeAxis = "Jump";
    public KeyCode resetVehicleKey = KeyCode.Return;
    public KeyCode hotkeyPause = KeyCode.P;
    public KeyCode hotkeyRepair = KeyCode.R;
    public KeyCode hotkeyCameraKey = KeyCode.C;
    public KeyCode hotkeyChangeTrack = KeyCode.Tab;

	// Hand brake is on.
    public bool handbrakeOn = true;
	/// <summary>
	/// Copied into handBrakeTimer by ActionReset, so a reset holds the handbrake for 3 seconds.
	/// </summary>
	private float handBrakeTimerResetTime = 3f;

    Text _debugText;

    /// <summary>
    /// FixedUpdate may change this by itself between Tap and TapAndAccelerometer.
    /// </summary>
    public ControlMode _ControleModeSelection;
    public VehicleController _VehicleControllerTarget;

    // System components.
    SceneTools _SceneTools;
    VehicleManager _VehicleManager;
    VehicleStandardInput _VehicleStandardInput;

    RigidbodyPause _RigidBodyPause;
    VehicleDamage _VehicleDamage;
    IDEODPadRaceEx _DPadRaceEx;
    VehicleCameraController _VehicleCameraController;

    LANVEVIOSteeringWheel _SteeringWheel;

    // Tap and Accelerometer section.
    public float fAccelFactorH = 0.02f;
    public float fAccelSensitivityH = 50f;
    /// <summary>
    /// Forward and reverse gains are fAccelFactorV times each sensitivity: 0.2 * 50 = 10, so a
    /// smoothed z of -0.1 already gives full throttle.
    /// </summary>
    public float fAccelFactorV = 0.2f;
    public float fAccelSensitivityVfwd = 50f;
    public float fAccelSensitivityVrev = 50f;
    /// <summary>
    /// Each step moves vCurAcc by deltaTime / fAccelSmooth toward its target. With a 0.02 s step
    /// and 0.5, that is 4% per step.
    /// </summary>
    public float fAccelSmooth = 0.5f;
    /// <summary>
    /// Smoothed tilt offset that the tap paths turn into steer, forward and reverse.
    /// </summary>
    Vector3 vCurAcc = Vector3.zero;
    /// <summary>
    /// Device acceleration captured at calibration; later readings are taken relative to it.
    /// </summary>
    Vector3 vZeroAcc = Vector3.zero;

    public float fMouseSensitivityH = 1f;
    public float fMouseSensitivityV = 1f;

    public float mx = 0f;
    public float my = 0f;

    public enum ControlMode
    {
        Key,
        Tap,
        TapAndAccelerometer
    }

    /// <summary>
    /// Calibrates the accelerometer first, then shows the report only if a Text sits on HUD/Debug.
    /// </summary>
    void Start()
	{
        ResetAccelerationAndTapAxes();
        GameObject go = GameObject.Find("HUD/Debug");
        if (go == null)
        {
            return;
        }

        _debugText = go.GetComponent<Text>();
        if (_debugText != null)
        {
            _debugText.text = ToString();
        }
	}

    /// <summary>
    /// VehicleManager, SceneTools and VehicleStandardInput come from this GameObject. The DPad and
    /// camera controllers are found by scene path and may stay null, which the callers check.
    /// </summary>
    void OnEnable()
    {
        // System components.
        _SceneTools = GetComponent<SceneTools>();
        _VehicleManager = GetComponent<VehicleManager>();
        _VehicleStandardInput = GetComponent<VehicleStandardInput>();
        
        GameObject go = GameObject.Find("VehicleDPADController/Input");
        if (go != null)
        {
            _DPadRaceEx = go.GetComponent<IDEODPadRaceEx>();
        }



        go = GameObject.Find("VehicleCameraController");
        if (go != null)
        {
            _VehicleCameraController = go.GetComponent<VehicleCameraController>();
        }
    }

    // OnStart
    void OnStart()
    {
        _VehicleControllerTarget = _VehicleStandardInput.target;
        ResetAccelerationAndTapAxes();
    }

    // Handle frame-dependent inputs, such as pausing/time, as well as system hotkeys, e.g. reset, reload, exit, etc.
    void Update() 
    { 
        // When the countdown reaches zero it releases the handbrake and pins the timer at zero so
        // this branch stops running.
        if (handBrakeTimer > 0f) 
        { 
            handBrakeTimer -= Time.deltaTime; 
            
            if (handBrakeTimer <= 0f) 
            { 
                handbrakeOn = false; 
                handBrakeTimer = 0f; 
            } 
        }

        // The vehicle's components are read only while the cached target is null, so they belong
        // to the first vehicle found.
        if (_VehicleControllerTarget == null)
        {
            _VehicleControllerTarget = _VehicleStandardInput.target;

            if (_VehicleControllerTarget != null)
            {
                _RigidBodyPause = _VehicleControllerTarget.GetComponent<RigidbodyPause>();
                _VehicleDamage = _VehicleControllerTarget.GetComponent<VehicleDamage>();
                _SteeringWheel = _VehicleControllerTarget.GetComponent<LANVEVIOSteeringWheel>();
            }
        }

        // With no vehicle yet, hotkeys are not polled and the debug text is not refreshed.
        if (_VehicleControllerTarget == null)
        {
            return;
        }

        // Every mode ends in KeysUpdate, so the hotkeys also work in the tap modes.
        switch (_ControleModeSelection)
        {
            case ControlMode.Key:
                KeysUpdate();
                break;

            default:
                KeysUpdate();
                break;
        }

        if (_debugText != null)
        {
            _debugText.text = ToString();
        }
    }

    // Handle physics-dependent inputs, such as steering, motor, brakes, etc., as well as handle hotkeys to manipulate the vehicle and environment assets directly.
    void FixedUpdate() 
    { 
        // A mode switch here takes effect on the next step, and no input is sent during the step
        // that switches. Key mode hides the DPad on every step.
        switch (_ControleModeSelection) 
        { 
            case ControlMode.Tap:
                if (_DPadRaceEx != null && _DPadRaceEx._VideoModeSelection != IDEODPadRaceEx.VideoControlMode.CamDPad)
                {
                    _ControleModeSelection = ControlMode.TapAndAccelerometer;
                }
                else
                {
                    TapAndAccelerometerFixedUpdate();
                }

                break;

            case ControlMode.TapAndAccelerometer:
                if (_DPadRaceEx != null && _DPadRaceEx._VideoModeSelection == IDEODPadRaceEx.VideoControlMode.CamDPad)
                {
                    _DPadRaceEx.ShowDPad();
                    _ControleModeSelection = ControlMode.Tap;
                }
                else
                {
                    TapAndAccelerometerFixedUpdate();
                }

                break;

            case ControlMode.Key: 
            default: 
                if (_DPadRaceEx != null)
                {
                    _DPadRaceEx.HideDPad();
                }
                KeysFixedUpdate();
                break;
        } 
    }

    // Action for: reset.
    public void ActionReset()
    {
        handbrakeOn = true;
        handBrakeTimer = handBrakeTimerResetTime;
        fSteerInput = 0.0f;
        fForwardInput = 0.0f;
        fReverseInput = 0.0f;
        fHandbrakeInput = 0.0f;

        ActionResetVehicle();
    }

    // Action for: releasing the handbrake.
    public void ActionReleaseBrake()
    {
        handbrakeOn = false;
    }

    // Action for: toggle slow time.
    public void ActionToggleSlowTimeMode()
    {
        _SceneTools.ToggleSlowTimeMode();
    }

    // Action for: toggle pause.
    public void ActionTogglePause()
    {
        // Unity's object test fails for null or destroyed components. This one is only set after a
        // target is found.
        if (_RigidBodyPause)
        {
            _RigidBodyPause.TogglePause();
        }
    }

    // Action for: toggle previous vehicle.
    public void ActionSelectPreviousVehicle()
    {
        if (_VehicleManager)
        {
            _VehicleManager.SelectPreviousVehicle();
        }
    }

    // Action for: select next vehicle.
    public void ActionSelectNextVehicle()
    {
        if (_VehicleManager)
        {
            _VehicleManager.SelectNextVehicle();
        }
    }

    // Action for: reset vehicle.
    public void ActionResetVehicle()
    {
        if (_VehicleStandardInput)
        {
            _VehicleStandardInput.Reset();
        }
    }

    // Action for: hotkey repair. 
    public void ActionRepair()
    {
        if (_VehicleDamage)
        {
            _VehicleDamage.Repair();
        }
    }

    // Action for: hotkey camera change.
    public void ActionChangeCamera()
    {
        if (_VehicleCameraController)
        {
            _VehicleCameraController.ChangeCamera();
        }
    }

    // Handle the keyboard hotkeys.
    void KeysUpdate() 
    { 
        // Input state. 
        if (Input.GetKeyDown(hotkeyReset)) 
        { 
            ActionReset(); 
        }

        // Hotkeys for time. 
        if (Input.GetKeyDown(hotkeyTime)) 
        { 
            ActionToggleSlowTimeMode(); 
        }

        if (Input.GetKeyDown(hotkeyPause)) 
        { 
            ActionTogglePause(); 
        }

        if (Input.GetKeyDown(previousVehicleKey)) 
        { 
            ActionSelectPreviousVehicle(); 
        }

        if (Input.GetKeyDown(nextVehicleKey)) 
        { 
            ActionSelectNextVehicle(); 
        }

        if (Input.GetKeyDown(resetVehicleKey)) 
        { 
            ActionReset(); 
        }

        if (Input.GetKeyDown(hotkeyRepair)) 
        { 
            ActionRepair(); 
        }

        if (Input.GetKeyDown(hotkeyCameraKey)) 
        { 
            ActionChangeCamera(); 
        } 
    }

    // Handle key-based inputs for physics-dependent controls.
    void KeysFixedUpdate() 
    { 
        if (_VehicleControllerTarget == null)
        {
            return;
        }

        // The single throttle axis is split by sign. For example, -0.6 gives forward 0 and reverse
        // 0.6, so both are never non-zero together.
        if (_VehicleStandardInput) 
        { 
            // Check the steer input inside a physics-dependent callback,  
            //and store it inside the KeyFixedUpdate callback. 
                
            // Input steer. 
            fSteerInput = Mathf.Clamp(Input.GetAxis(steerAxis), -1.0f, 1.0f); 
                
            // Input forward. 
            fForwardInput = Mathf.Clamp01(Input.GetAxis(throttleAndBrakeAxis)); 
                
            // Input reverse. 
            fReverseInput = Mathf.Clamp01(-Input.GetAxis(throttleAndBrakeAxis)); 

            if (handbrakeOn)
            {
                fHandbrakeInput = 1.0f;
            }
            else
            {
                // Input handbrake. 
                fHandbrakeInput = Mathf.Clamp01(Input.GetAxis(handbrakeAxis)); 
            } 
                
            // Input reverse. 
            bReverse = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift); 
                
            // Send input data to vehicle. 
            _VehicleStandardInput.FixedUpdateAxis(fSteerInput, fForwardInput, fReverseInput, fHandbrakeInput, bReverse);
        } 
    }

    // Reset.
    void ResetAccelerationAndTapAxes()
    {
        // The tilt at this moment becomes neutral, so the player's holding angle at reset reads as
        // zero input.
        vZeroAcc = Input.acceleration;
        vCurAcc = Vector3.zero;
        fSteerInput = 0.0f;
        fForwardInput = 0.0f;
        fReverseInput = 0.0f;
        fHandbrakeInput = 0.0f;

        bReverse = false;
    }

    // Handle tap-based input controls.
    void TapAndAccelerometerFixedUpdate() 
    { 
        if (_VehicleControllerTarget == null)
        {
            return;
        }

        if (_VehicleStandardInput == null)
        {
            return;
        }

        // The handbrake rule is the same as in the keyboard path.
        if (handbrakeOn)
        {
            fHandbrakeInput = 1.0f;
        }
        else
        {
            // Get brake input.
            fHandbrakeInput = Mathf.Clamp01(Input.GetAxis(handbrakeAxis)); 
        }

        bReverse = false;

        // Process touch input.
        switch (_ControleModeSelection)
        {
            case ControlMode.Tap:
                // Process tap input.
                if (_DPadRaceEx != null)
                {
                    // Calculate full input based on acceleration.
                    Vector3 vRawAcc = new Vector3(Input.acceleration.x - vZeroAcc.x, 0.0f, -_DPadRaceEx.MoveForward);

                    // Smoothly update current acceleration.
                    vCurAcc = Vector3.Lerp(vCurAcc, vRawAcc, Time.deltaTime / fAccelSmooth);
                }
                break;
    
            case ControlMode.TapAndAccelerometer:
                // Smoothly update current acceleration.
                vCurAcc = Vector3.Lerp(vCurAcc, Input.acceleration - vZeroAcc, Time.deltaTime / fAccelSmooth);
                break;
        }
        
        // Input steering. 
        fSteerInput = Mathf.Clamp(vCurAcc.x * (fAccelFactorH * fAccelSensitivityH), -1.0f, 1.0f); 

        // Input forward. 
        fForwardInput = Mathf.Clamp01( -vCurAcc.z * (fAccelFactorV * fAccelSensitivityVfwd)); 
        
        // Input reverse. 
        fReverseInput = Mathf.Clamp01( vCurAcc.z * (fAccelFactorV * fAccelSensitivityVrev)); 
        
        // Send input data to vehicle controls. 
        _VehicleStandardInput.FixedUpdateAxis(fSteerInput, fForwardInput, fReverseInput, fHandbrakeInput, bReverse);

        // The steering-wheel visual is only driven from the tap paths.
        if (_SteeringWheel)
        {
            _SteeringWheel.UpdateSteering(fSteerInput);
        }
    }
    
    // Custom ToString override for report purposes.
    public override string ToString()
    {
        // Builds a multi-line report of the raw acceleration, smoothed x/y and the current inputs.
        // Start and Update write it to the debug Text.
        _debugString = " ax " + Input.acceleration.x + "\n";
        _debugString += " ay " + Input.acceleration.y + "\n";
        _debugString += " az " + Input.acceleration.z + "\n";

        _debugString += " x: " + vCurAcc.x.ToString("F3") + ",";
        _debugString += " y: " + vCurAcc.y.ToString("F3") + "\n";

        _debugString += " Steer: " + fSteerInput.ToString("F3") + ", Fwd:" + fForwardInput.ToString("F3") + ", Rvr:" + fReverseInput.ToString("F3");
        return _debugString;
    }

    string _debugString = string.Empty;
}
