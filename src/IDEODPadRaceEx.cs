/*
 * Turns taps and mouse clicks on on-screen GUITexture buttons into a throttle axis (MoveForward)
 * and a steering axis (MoveHorizontal), and lets the player cycle control modes and cameras. The
 * gesture handler Pressed only sets flags or nudges steering. Update applies the pedal flags to
 * MoveForward, then brightens the touched pedal and fades both pedals back toward _MinPedalAlpha.
 * FixedUpdate acts on the mode and camera flags every half second and zeroes both axes every
 * second. Mode changes go through the Select*Mode methods, which switch the D-pad and the three
 * mode icons together.
 */
using UnityEngine;

public class IDEODPadRaceEx : MonoBehaviour 
{	
	public enum VideoControlMode
	{
		CamDPad,
		CamAccel,
		VRAccel,
	}
	/// <summary>
	/// The Select*Mode methods set this together with the matching icons and D-pad; assigning it
	/// directly leaves the icons unchanged.
	/// </summary>
	public VideoControlMode _VideoModeSelection = VideoControlMode.CamDPad;
	
	/// <summary>
	/// Consumed only on FixedUpdate's half-second tick, so a mode change can lag a press by up to
	/// 0.5 s, and several presses within one tick advance the mode just once.
	/// </summary>
	public bool _VideoModeDirty = false;
	
	private bool _camDirty = false;

	public GUITexture forward;
	public GUITexture backward;
	public GUITexture left;
	public GUITexture right;
	public GUITexture up;
	public GUITexture down;

	public GUITexture joystick;
	public GUITexture accel;
	public GUITexture vr;

	public GUITexture cam;

	public GUITexture flagmonza;
	public GUITexture flagspa;

	public float MoveHorizontal;
	public float MoveForward;
	private bool MoveForwardDirty;
	private bool MoveBackwardDirty;
	
	private double updateInterval = 0.5;
	/// <summary>
	/// Starting below zero makes the first FixedUpdate run the half-second action at once.
	/// </summary>
	private double timeleft = -1.0;
	
	private double steerUpdateInterval = 1.0;
	/// <summary>
	/// Every steerUpdateInterval seconds FixedUpdate zeroes both axes, so the throttle and steering
	/// built up by presses last at most one second.
	/// </summary>
	private double steerTimeleft = -1.0;

    public float _BrakeAlphaDecrement = 0.01f;
    public float _AccelAlphaDecrement = 0.01f;
    public float _MinPedalAlpha = 0.15f;

    public bool IsDPadVisible()
    {
        return _VideoModeSelection == VideoControlMode.CamDPad;
    }

	// Use this for initialization
	void Start () 
	{
        // Forces D-pad mode so the icons match _VideoModeSelection whatever the scene's initial
        // enabled flags are.
        SelectCamDPadMode();
	}
	
	private void OnEnable()
	{
		// OnDisable removes the same handlers, so a disabled object stops receiving presses.
		IT_Gesture.onMouse1E += Pressed;
		IT_Gesture.onTouchPosE += Pressed;
	}
	
	private void OnDisable()
	{
		IT_Gesture.onMouse1E -= Pressed;
		IT_Gesture.onTouchPosE -= Pressed;
	}	
	
	public void SelectCamDPadMode()
	{
		ShowDPad();
		this._VideoModeSelection = VideoControlMode.CamDPad;
		
		this.joystick.enabled = true;
		this.accel.enabled = false;
		this.vr.enabled = false;
	}
	
	public void SelectCamAccelMode()
	{
		HideDPad();
		this._VideoModeSelection = VideoControlMode.CamAccel;
		
		this.joystick.enabled = false;
		this.accel.enabled = true;
		this.vr.enabled = false;
	}
	
	public void SelectVRAccelMode()
	{
		HideDPad();
		this._VideoModeSelection = VideoControlMode.VRAccel;

		this.joystick.enabled = false;
		this.accel.enabled = false;
		this.vr.enabled = true;
	}
	
	public void ShowDPad()
	{
		this.left.enabled = true;
		this.right.enabled = true;
		this.forward.enabled = true;
		this.backward.enabled = true;
	}	
	
	public void HideDPad()
	{
		this.left.enabled = false;
		this.right.enabled = false;
		this.forward.enabled = false;
		this.backward.enabled = false;
	}
	
	void Update()
	{	
		// If both pedals were flagged in one frame, forward is applied first and the backward flag
		// stays set for the next frame. A forward press while reversing snaps to 0 first;
		// otherwise it adds 0.1, e.g. -0.3 → 0 → 0.1 → 0.2, capped at 1.
		if (MoveForwardDirty)
		{
			if (MoveForward < 0f) MoveForward = 0f;
			else
			MoveForward = Mathf.Clamp(MoveForward + 0.1f, -1f, 1f);
			forward.color = new Color(forward.color.r, forward.color.g, forward.color.b, 1f);
			MoveForwardDirty = false;
		}
		else if (MoveBackwardDirty)
		{
			if (MoveForward > 0f) MoveForward = 0f;
			else
			MoveForward = Mathf.Clamp(MoveForward - 0.1f, -1f, 1f);
			backward.color = new Color(backward.color.r, backward.color.g, backward.color.b, 1f);
			MoveBackwardDirty = false;
		}
		else
		{
			// With no press, the axis drifts 0.001 per frame toward zero, and the clamp stops it
			// from crossing zero, e.g. 0.0005 → 0.
			if (MoveForward > 0f) MoveForward = Mathf.Clamp(MoveForward - 0.001f, 0f, 1f);
			else if (MoveForward < 0f) MoveForward = Mathf.Clamp(MoveForward + 0.001f, -1f, 0f);			
		}
		
		// Each frame, alpha drops by 0.05, floored at _MinPedalAlpha and capped at 1. After a
		// press sets it to 1, it reaches the default 0.15 after 17 frames.
		if (forward.color.a >= 0.0f) {
			forward.color = new Color(forward.color.r, forward.color.g, forward.color.b, Mathf.Clamp(forward.color.a - 0.05f, _MinPedalAlpha, 1.0f));
		}
		if (backward.color.a >= 0.0f) {
			backward.color = new Color(backward.color.r, backward.color.g, backward.color.b, Mathf.Clamp(backward.color.a - 0.05f, _MinPedalAlpha, 1.0f));		
		}
	}


    void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so both countdowns run on
		// physics time.
		timeleft -= Time.deltaTime;

		if( timeleft <= 0.0 )
		{
		    // action
		    timeleft = updateInterval;
		    // Repainting every tick also clears the red that Pressed puts on left and right, so
		    // that highlight lasts up to half a second.
		    left.color = Color.green;
		    right.color = Color.green;
		    up.color = Color.cyan;
		    down.color = Color.cyan;
			
			if (_VideoModeDirty)
			{
				// Cycles CamDPad to CamAccel to VRAccel and back, stepping from the current value.
				switch (_VideoModeSelection)
				{
					case VideoControlMode.VRAccel:
						SelectCamDPadMode();
						break;
						
					case VideoControlMode.CamDPad:
						SelectCamAccelMode();
						break;
						
					case VideoControlMode.CamAccel:
						SelectVRAccelMode();
						break;
					
				}
				_VideoModeDirty = false;
			}
			
			if (_camDirty)
			{
				// The camera controller is looked up by name on each request. If no object has
				// that name, the request is still cleared.
				GameObject obj = GameObject.Find("VehicleCameraController");
				if (obj)
				{
                    obj.GetComponent<EVP.VehicleCameraController>().ChangeCamera();
				}
				_camDirty = false;
			}
		}
		
		steerTimeleft -= Time.deltaTime;
		if( steerTimeleft <= 0.0 )
		{
		    // action
		    steerTimeleft = steerUpdateInterval;
		    // Throttle is zeroed here too, regardless of held input.
		    MoveHorizontal = 0f;
			MoveForward = 0f;
		}
	}
	
	
	public void SelectNextController()
	{
		_VideoModeDirty = true;
	}
	
	public void SelectController(VideoControlMode vc)
	{
		// Any value other than CamDPad or CamAccel selects VR mode.
		if (vc == VideoControlMode.CamDPad) SelectCamDPadMode();
		else if (vc == VideoControlMode.CamAccel) SelectCamAccelMode();
		else SelectVRAccelMode();
	}
	
	public void SelectNextCamera()
	{
		_camDirty = true;
	}
	
	/// <summary>
	/// Each press first clears the steering axis, so the left and right branches always start from
	/// zero and yield exactly -0.1 or 0.1; the pedals only flag the press for Update.
	/// </summary>
	private void Pressed(Vector2 pos)
	{
		//Reset controller
		MoveHorizontal = 0f;
		if (forward.HitTest(pos))
		{
			MoveForwardDirty = true;
			
		}
		
		if (backward.HitTest(pos))
		{
			MoveBackwardDirty = true;
			
		}
		
		if (left.HitTest(pos))
		{
			if (MoveHorizontal > 0f) MoveHorizontal = 0f;
			else
			MoveHorizontal = Mathf.Clamp(MoveHorizontal - 0.1f,-1f, 1f);

			left.color = Color.red;
		}
		
		if (right.HitTest(pos))
		{
			if (MoveHorizontal < 0f) MoveHorizontal = 0f;
			else
			MoveHorizontal = Mathf.Clamp(MoveHorizontal + 0.1f, -1f, 1f);
			
			right.color = Color.red;
		}
		
		// A hit on any of the three mode icons requests the next mode, which FixedUpdate applies
		// on its next tick.
		if (joystick.HitTest(pos)
			|| accel.HitTest(pos)
			|| vr.HitTest(pos))
		{
			SelectNextController();
		}
		
		if (cam.HitTest(pos))
		{
			SelectNextCamera();
		}
	}
	

}
