using UnityEngine;

/// <summary>
/// Kept across scene loads; with an offset of 1 it loads scene 1 at start, muting the camera
/// listener meanwhile.
/// </summary>
public class LANVEVIOKeepGameObject : MonoBehaviour 
{
	public static int LEVEL_PRELOAD_OFFSET = 1;
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this);
		
		AudioListener audioList = GameObject.Find("VehicleCameraController").GetComponent<AudioListener>();
		if (LEVEL_PRELOAD_OFFSET == 1)
		{
			audioList.enabled = false;
			Application.LoadLevel(1);
			audioList.enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
