using UnityEngine;

public class LANVEVIOTrackCheckpoint : MonoBehaviour 
{
	public int CheckpointId = 1;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    /// <summary>
    /// Any collider entering reports this checkpoint; ordering is enforced by the time manager.
    /// </summary>
    void OnTriggerEnter(Collider other)
	{
		GameObject obj = GameObject.Find("TrackTimeMgr");
		if (obj)
		{
			LANVEVIOTrackTimeMgr timeMgr = obj.GetComponent<LANVEVIOTrackTimeMgr>();
			if (timeMgr && timeMgr.enabled)
			{
				timeMgr.UpdateCheckpoint(CheckpointId);			
			}			
		}
	}
}
