/*
 * Keeps the player's tuning options and forwards game commands. Start finds the track manager,
 * vehicle input, stereo camera rig, pad input and HUD by scene path, and the object survives scene
 * loads. Setters clamp each option to its Min/Max fields and raise a dirty flag, and LoadPrefs
 * raises it after reading PlayerPrefs. Update later pushes the pending values to the vehicle
 * input, debug HUD and cameras, writes them back to PlayerPrefs and clears the flag. Track, pause,
 * reset and controller-mode requests are passed on to the track manager, vehicle input and pad
 * input.
 */
using UnityEngine;
using EVP;

public class GameManager : MonoBehaviour
{
	private LANVEVIOTrackManager _TrackManager; // the track system
	/// <summary>
	/// Holds the last track chosen through LoadLevel; _TrackIdString mirrors it as text and reads
	/// Unknown until a known index is loaded.
	/// </summary>
	private LANVEVIOTrackManager.TrackId _TrackSelection;
    private string _TrackIdString = "Unknown";

	private LANVEVIOVehicleExInput	_VehicleExInput; // the vehicle input
	private EVP.VehicleCameraController _VehicleCamController; // camera controller
	private GameObject _CamNormal; // null when not defined
	private GameObject _CamVRLeft; // null when not defined
	private GameObject _CamVRRight; // null when not defined
	private OffsetCenter _VROffcenter;
	private IDEODPadRaceEx _DPadRaceEx; // race input AKA the controllers feeding the input
	private GameObject _HUD; // hud
	private GameObject _HUDDebug; // debug hud
	/// <summary>
	/// Start blanks this text, and Update hides it at the start of every frame.
	/// </summary>
	public GUIText _textInfo;

	// player pref variables
	public bool _DebugInfoVisible = true; 
	
	/// <summary>
	/// Each option has a private current value plus public Min, Def and Max fields. Def is the
	/// fallback when PlayerPrefs has no entry, and Min and Max bound the setters.
	/// </summary>
	private float _VRCamOffcenter = 2.00f;
	public float VRCamOffcenterMin = 0f;
	public float VRCamOffcenterDef = 2.00f;
	public float VRCamOffcenterMax = 5f;
	
	private float _VRCamEyeDistance = 0.06f;
	public float VRCamEyeDistanceMin = 0.05f;
	public float VRCamEyeDistanceDef = 0.06f;
	public float VRCamEyeDistanceMax = 0.07f;

	private float _AccelSensitivity = 50f;
	public float AccelSensitivityMin = 1f;
	public float AccelSensitivityDef = 50f;
	public float AccelSensitivityMax = 100f;

	private float _BrakeSensitivity = 50f;
	public float BrakeSensitivityMin = 1f;
	public float BrakeSensitivityDef = 50f;
	public float BrakeSensitivityMax = 100f;
	
	private float _SteeringSensitivity = 50f;
	public float SteeringSensitivityMin = 1f;
	public float SteeringSensitivityDef = 50f;
	public float SteeringSensitivityMax = 100f;
	
	/// <summary>
	/// Raised by the setters, the toggles and LoadPrefs; it is cleared only in Update, after the
	/// values are applied and saved.
	/// </summary>
	private bool _PresetsDirty = false;
	
	public static GameManager GetGameManager()
	{
		// Finds a root-level object named GameManager by absolute path and returns null if no such
		// object exists.
		GameObject goGameManager = GameObject.Find ( "/GameManager" );
		if (goGameManager != null)
			return goGameManager.GetComponent<GameManager> ();
		return null;
	}

	// Use this for initialization
	void Start ()
	{
		_TrackManager = GameObject.Find ("VRRacing/VehicleManager").GetComponent<LANVEVIOTrackManager>();
		_VehicleExInput = GameObject.Find ("VRRacing/VehicleManager").GetComponent<LANVEVIOVehicleExInput>();
		_VehicleCamController = GameObject.Find ("VRRacing/VehicleCameraController").GetComponent<EVP.VehicleCameraController> ();
		// Camera lookups run only when the camera controller exists; otherwise the three camera
		// fields and _VROffcenter stay null, and Update skips the rig adjustment.
		if (_VehicleCamController)
		{
			_CamVRLeft = GameObject.Find ("VRRacing/VehicleCameraController/CameraLeft");
			_CamVRRight = GameObject.Find ("VRRacing/VehicleCameraController/CameraRight");
			_CamNormal = GameObject.Find ("VRRacing/VehicleCameraController/CameraCenter");
			_VROffcenter = _VehicleCamController.GetComponent<OffsetCenter>();
		}
		
		GameObject goPlayerInput = GameObject.Find ("VehicleDPADController/Input");
		if (goPlayerInput)
		{
			_DPadRaceEx = goPlayerInput.GetComponent<IDEODPadRaceEx>();
		}
		
		_HUD = GameObject.Find ("VRRacing/HUD");
		_HUDDebug = GameObject.Find("VRRacing/HUD/Debug");
		_textInfo.text = string.Empty;
		
		// Keeps this object, with its cached references and settings, alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		
		// LoadPrefs needs _DPadRaceEx from above to restore the controller mode; TogglePause then
		// sends one pause toggle to the vehicle input.
		LoadPrefs();
		TogglePause ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		_textInfo.enabled = false;

		// Setters and LoadPrefs only mark the presets dirty; values reach the vehicle, cameras and
		// debug HUD here, at most once per frame, once the pad has applied a pending control mode.
		if (_PresetsDirty && !_DPadRaceEx._VideoModeDirty)
		{
			if (_VehicleExInput)
			{
				// force application of changes
				_VehicleExInput.fAccelSensitivityH = _SteeringSensitivity;
				_VehicleExInput.fAccelSensitivityVfwd = _AccelSensitivity;
				_VehicleExInput.fAccelSensitivityVrev = _BrakeSensitivity;
			}
			if (_HUDDebug) _HUDDebug.SetActive ( _DebugInfoVisible );
			if (_VehicleCamController && _VROffcenter && _CamNormal && _CamVRLeft && _CamVRRight)
			{
				// The eyes sit half the eye distance on either side of the centre line, and all
				// three cameras are put at height zero with their depth kept. For example, a
				// distance of 0.06 places the eyes at x = -0.03 and x = +0.03.
				float yOffset = 0f;
				Vector3 vVRCenter = _CamNormal.transform.localPosition;
				Vector3 vVRLeft = _CamVRLeft.transform.localPosition;
				Vector3 vVRRight = _CamVRRight.transform.localPosition;

				_CamVRLeft.transform.localPosition = new Vector3 (-_VRCamEyeDistance / 2f, yOffset, vVRLeft.z);
				_CamVRRight.transform.localPosition = new Vector3 (+_VRCamEyeDistance / 2f, yOffset, vVRRight.z);
				_CamNormal.transform.localPosition = new Vector3 (vVRCenter.x, yOffset, vVRCenter.z);
				// The stored offcenter is divided by 1000, so the default 2.00 becomes a
				// correction factor of 0.002.
				_VROffcenter.setCorrectionFactor ( _VRCamOffcenter / 1000f );
			}

			// Saving comes before the flag is cleared because SavePrefs writes only while the flag
			// is set.
			SavePrefs ();
			_PresetsDirty = false;
		}
	}
	
	// track helpers
	public void NextLevel ()
	{
		_TrackManager.ChangeTrack ();
	}
	
	public void LoadLevel ( int levelIdx )
	{
        // Indices 0, 1 and 2 map to the three known tracks. Any other index leaves the previous
        // selection and name unchanged, and that track is selected again.
        switch (levelIdx)
        {
            case 0:
                _TrackSelection  = LANVEVIOTrackManager.TrackId.Monza;
                _TrackIdString = "Monza";
                break;
            case 1:
                _TrackSelection = LANVEVIOTrackManager.TrackId.Spa;
                _TrackIdString = "Spa";
                break;
            case 2:
                _TrackSelection = LANVEVIOTrackManager.TrackId.LeMans;
                _TrackIdString = "LeMans";
                break;
        }
        
        _TrackManager.SelectTrack(_TrackSelection);
	}

	public void TogglePause ()
	{
        if (_VehicleExInput)
        {
            _VehicleExInput.ActionTogglePause();
        }
    }

	// player helpers
	public void ResetVehicle ()
	{
		if (_VehicleExInput)
		{
			_VehicleExInput.ActionReset ();
		}
	}
	
	// prefs/options handling
	
	public void LoadPrefs ()
	{
		// debug info
		int debugState = PlayerPrefs.GetInt("DebugInfoVisible", 1);
		// Stored as an int: 0 means hidden and any other value means visible. A missing key
		// defaults to visible.
		if (debugState == 0)
			_DebugInfoVisible = false;
		else
			_DebugInfoVisible = true;
		
		// controls
		_AccelSensitivity = PlayerPrefs.GetFloat ( "AccelSensitivity", AccelSensitivityDef );
		_BrakeSensitivity = PlayerPrefs.GetFloat ( "BrakeSensitivity", BrakeSensitivityDef );
		_SteeringSensitivity = PlayerPrefs.GetFloat ( "SteeringSensitivity", SteeringSensitivityDef );
		
		// VR options
		_VRCamEyeDistance = PlayerPrefs.GetFloat ( "VRCamEyeDistance", VRCamEyeDistanceDef );
		_VRCamOffcenter = PlayerPrefs.GetFloat ( "VRCamOffcenter", VRCamOffcenterDef );
		
		// load saved controller type
		int lController = PlayerPrefs.GetInt ( "VRType", (int)IDEODPadRaceEx.VideoControlMode.CamDPad ); // default !VR
		// A stored value that matches none of the three modes leaves the pad's current mode as it
		// is.
		if (lController == (int ) IDEODPadRaceEx.VideoControlMode.CamDPad)
		{
			_DPadRaceEx.SelectController ( IDEODPadRaceEx.VideoControlMode.CamDPad );
		}
		else if (lController == (int ) IDEODPadRaceEx.VideoControlMode.CamAccel)
		{
			_DPadRaceEx.SelectController ( IDEODPadRaceEx.VideoControlMode.CamAccel );
		}
		else if (lController == (int ) IDEODPadRaceEx.VideoControlMode.VRAccel)
		{
			_DPadRaceEx.SelectController ( IDEODPadRaceEx.VideoControlMode.VRAccel );
		}
		// The loaded values reach the vehicle and cameras on the next Update.
		_PresetsDirty = true;
	}
	
	public void SavePrefs ()
	{
		// Writes only pending changes, so the call does nothing while the flag is clear. The
		// controller type saved is the pad's current selection.
		if (_PresetsDirty)
		{
			// controls
			PlayerPrefs.SetFloat ( "AccelSensitivity", _AccelSensitivity );
			PlayerPrefs.SetFloat ( "BrakeSensitivity", _BrakeSensitivity );
			PlayerPrefs.SetFloat ( "SteeringSensitivity", _SteeringSensitivity );
			
			// VR options
			PlayerPrefs.SetFloat ( "VRCamEyeDistance", _VRCamEyeDistance );
			PlayerPrefs.SetFloat ( "VRCamOffcenter", _VRCamOffcenter );
		
			// debug info
			if (_DebugInfoVisible == false)
				PlayerPrefs.SetInt("DebugInfoVisible", 0);
			else
				PlayerPrefs.SetInt("DebugInfoVisible", 1);

			
			// saved controller type
			PlayerPrefs.SetInt ( "VRType", (int)GetSelectedController () );
		}
	}
	
	public void ResetPlayerSettingsToDefault ()
	{
		// VR options
		_VRCamEyeDistance = VRCamEyeDistanceDef;
		_VRCamOffcenter = VRCamOffcenterDef;
		_DebugInfoVisible = true;
		_PresetsDirty = true;
		SavePrefs ();
	}
	
	// game mode helpers
	public void SelectNextController ()
	{
		if (_DPadRaceEx)
		{
			_DPadRaceEx.SelectNextController ();
			// Marks dirty so the Update after the pad's tick saves the new VRType.
			_PresetsDirty = true;
		}
	}
	public bool IsVRMode ()
	{
		// CamAccel is not counted as VR here; only VRAccel returns true.
		return (GetSelectedController () == IDEODPadRaceEx.VideoControlMode.VRAccel );
	}
	public IDEODPadRaceEx.VideoControlMode GetSelectedController ()
	{
		if (_DPadRaceEx)
		{
			return  _DPadRaceEx._VideoModeSelection;
		}
		// Without a pad the mode reads as CamDPad, the same default LoadPrefs uses for VRType.
		return IDEODPadRaceEx.VideoControlMode.CamDPad;
	}

	// public values accessors/mutators
	
	public void ToggleDebugInfoVisible ()
	{
		_DebugInfoVisible = !_DebugInfoVisible;
		_PresetsDirty = true;
		// Unlike the setters, this applies the HUD change at once; the flag still makes Update
		// save it.
		if (_HUDDebug)
		{
			_HUDDebug.SetActive ( _DebugInfoVisible );
		}
	}

	public float GetVRCamOffcenter ()
	{
		return _VRCamOffcenter;
	}
	
	public void SetVRCamOffcenter( float val )
	{
		// Out-of-range input is clamped, not rejected. With the defaults 0 to 5, a request of 7
		// stores 5 and a request of -1 stores 0.
		if (val < VRCamOffcenterMin)
			val = VRCamOffcenterMin;
		if (val > VRCamOffcenterMax)
			val = VRCamOffcenterMax;

		_VRCamOffcenter = val;
		_PresetsDirty = true;
	}

	public float GetVRCamEyeDistance ()
	{
		return _VRCamEyeDistance;
	}

	public void SetVRCamEyeDistance( float val )
	{
		// Clamped to 0.05 to 0.07 by default, so 0.08 stores 0.07 and 0.04 stores 0.05.
		if (val < VRCamEyeDistanceMin )
			val = VRCamEyeDistanceMin;
		if (val > VRCamEyeDistanceMax)
			val = VRCamEyeDistanceMax;
		
		_VRCamEyeDistance = val;
		_PresetsDirty = true;
	}
	
	public float GetAccelSensitivity ()
	{
		return _AccelSensitivity;
	}
	public void SetAccelSensitivity( float val )
	{
		// Clamped to 1 to 100 by default, so 0 becomes 1 and 150 becomes 100.
		if (val < AccelSensitivityMin )
			val = AccelSensitivityMin;
		if (val > AccelSensitivityMax)
			val = AccelSensitivityMax;
		
		_AccelSensitivity = val;
		_PresetsDirty = true;
	}
	
	public float GetBrakeSensitivity ()
	{
		return _BrakeSensitivity;
	}
	public void SetBrakeSensitivity( float val )
	{
		// Uses the same 1 to 100 default range as acceleration; the value reaches the vehicle's
		// reverse sensitivity.
		if (val < BrakeSensitivityMin )
			val = BrakeSensitivityMin;
		if (val > BrakeSensitivityMax)
			val = BrakeSensitivityMax;
		
		_BrakeSensitivity = val;
		_PresetsDirty = true;
	}
	
	public float GetSteeringSensitivity ()
	{
		return _SteeringSensitivity;
	}
	public void SetSteeringSensitivity( float val )
	{
		// Uses the same 1 to 100 default range; the value reaches the vehicle's horizontal
		// sensitivity.
		if (val < SteeringSensitivityMin )
			val = SteeringSensitivityMin;
		if (val > SteeringSensitivityMax)
			val = SteeringSensitivityMax;
		
		_SteeringSensitivity = val;
		_PresetsDirty = true;
	}
}
