/*
 * Each frame, turns the left and right cameras on and the center camera off while the input
 * component's video mode is VRAccel, and does the reverse otherwise. The left camera's enabled
 * flag records which set is active, so cameras are switched only when the mode changes.
 */
using UnityEngine;

public class LANVEVIOCamSelect : MonoBehaviour {

  	public Camera CamLeft;
    public Camera CamRight;
	public Camera CamCenter;

	private IDEODPadRaceEx _DPadRaceEx = null;
	
    // Use this for initialization
    void Start () {
        
		// If this object is absent, _DPadRaceEx stays null and Update returns early on every
		// frame.
		GameObject go = GameObject.Find("VehicleDPADController/Input");
        if(go) {
            
		  _DPadRaceEx= go.GetComponent<IDEODPadRaceEx>();
        }
    }
    
    // Update is called once per frame
    void Update () {

		if(_DPadRaceEx == null || CamLeft == null || CamRight == null || CamCenter == null) return;


		if(_DPadRaceEx._VideoModeSelection == IDEODPadRaceEx.VideoControlMode.VRAccel) {

			if(CamLeft && CamLeft.enabled == false) {
				CamCenter.enabled = false;

				CamLeft.enabled = true;
				CamRight.enabled = true;	

			}
		} else {
			if(CamLeft && CamLeft.enabled == true) {
				CamLeft.enabled = false;
				CamRight.enabled = false;
				CamCenter.enabled = true;
			}
		}
    }

}
