using UnityEngine;

/// <summary>
/// Turns the wheel mesh in proportion to the steering input from the vehicle controller.
/// </summary>
public class LANVEVIOSteeringWheel : MonoBehaviour 
{
	public Transform _SteeringWheelTransform;
	
	// Vehicle controller sends steering input
	private float _Steering = 0.0f;
	
	// Max angle steering wheel can rotate both left and right
	public float _MaxSteeringAngleDegrees = 360.0f;	

	// Update is called once per frame
	void Update () 
	{
		// If wheel mesh and transform are available
		if (_SteeringWheelTransform)
		{
			// Max wheel angular displacement (value range [-180 - 180]) 
			float fRotationDegrees = (-_Steering * _MaxSteeringAngleDegrees)/2;

			// Create the quaternion to rotate the wheel 
			Quaternion qRotationWheel = Quaternion.AngleAxis(fRotationDegrees, Vector3.forward);
			
			// Apply the quaternion to the wheel transform rotation it is the transform of the parent as the transform of the wheel is 1 0 0 0
        	_SteeringWheelTransform.transform.rotation = _SteeringWheelTransform.transform.parent.rotation * qRotationWheel;
		}
	}
	
	// Vehicle controller sends steering input
	public void UpdateSteering(float steeringInput)
	{
		_Steering = steeringInput;
	}	
}
