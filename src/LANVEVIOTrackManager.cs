/*
 * Switches tracks by loading the scene whose build index is the TrackId value plus
 * LANVEVIOKeepGameObject.LEVEL_PRELOAD_OFFSET. It then resets the driver input, places _Car at
 * that track's start marker and restarts the start-light sequence. ChangeTrack toggles between
 * Monza and Spa, and any other current track also goes to Spa.
 */
using UnityEngine;

public class LANVEVIOTrackManager : MonoBehaviour 
{
	public enum TrackId
	{
		Monza = 0,
		Spa = 1,
		LeMans = 2,
	}

	public GameObject _Car;
	public GameObject[] _TracksCarInitPos;
	
	private TrackId _TrackId = TrackId.Monza;
	
	public TrackId GetCurrentTrack()
	{
		return _TrackId;
	}
	
	public void SelectTrack(TrackId newTrack)
	{
		_TrackId = newTrack;
		LoadSelectedTrack();
	}
	
	public void ChangeTrack()
	{
		if (_TrackId == TrackId.Spa)
		{
			_TrackId = TrackId.Monza;
		}
		else
		{
			_TrackId = TrackId.Spa;
		}
		LoadSelectedTrack();
	}
	
	private void LoadSelectedTrack()
	{
		Debug.Log("Loading track id " + ((int)_TrackId + LANVEVIOKeepGameObject.LEVEL_PRELOAD_OFFSET));
		// With the offset at 1, Monza loads scene 1 and Spa loads scene 2.
		Application.LoadLevel((int)_TrackId + LANVEVIOKeepGameObject.LEVEL_PRELOAD_OFFSET);


		LANVEVIOVehicleExInput ctlDriver = GetComponent<LANVEVIOVehicleExInput>();
		if (ctlDriver)
		{
			ctlDriver.ActionReset();
		}  
		
		// The markers are indexed by TrackId, so selecting LeMans needs at least three entries in
		// _TracksCarInitPos.
		_Car.transform.localPosition = _TracksCarInitPos[(int)_TrackId].transform.localPosition;
		_Car.transform.localRotation = _TracksCarInitPos[(int)_TrackId].transform.localRotation;
		_Car.transform.localScale = _TracksCarInitPos[(int)_TrackId].transform.localScale;
		
		
		LANVEVIORaceStateMgr raceMgrState = GetComponent<LANVEVIORaceStateMgr>();
		if (raceMgrState)
		{
			raceMgrState.Reset();
		}
	}
}
