/*
 * Times laps and sections from checkpoint hits taken in order. Start counts the checkpoint
 * components under the object named Checkpoints and sizes the arrays, so it must run before
 * StartRace. StartRace zeroes the counters, and checkpoints report through UpdateCheckpoint.
 * FixedUpdate advances the clocks only once lap 1 has begun.
 */
using UnityEngine;

public class LANVEVIOTrackTimeMgr : MonoBehaviour 
{
	public int _nbCheckpoints = 0;
	
	public float RaceTime = 0.0f;
	public float[] LapsTime;
	public float[] SectionsTime;
	
	public int _currentLap = 0;
	public int _currentSection = 0;
	
	public float _currentLapTime = 0;
	public float _currentSectionTime = 0;
	
	private bool _raceStarted = false;
	
	public int _lastCheckpointId = 0;
	public int _nbMaxLaps = 3;
	
	
	// Use this for initialization
	void Start () 
	{
		GameObject obj = GameObject.Find("Checkpoints");
		_nbCheckpoints = obj.GetComponentsInChildren<LANVEVIOTrackCheckpoint>().Length;
		
		int nbSections = _nbMaxLaps * _nbCheckpoints;
		
		SectionsTime = new float[nbSections];
		LapsTime = new float[_nbMaxLaps];
	}
	
	public void StartRace()
	{
		RaceTime = 0;
		_lastCheckpointId = 0;
		_currentLap = 0;
		_currentSection = 0;
		_currentLapTime = 0.0f;
		_currentSectionTime = 0.0f;
		
		int nbSections = _nbMaxLaps * _nbCheckpoints;
		for (int i=0; i < nbSections; ++i)
		{
			SectionsTime[i] = 0.0f;
		}
		
		_raceStarted = true;
	}
	
	// Update is called once per frame
	void FixedUpdate () 
	{
		// The clocks run from the first crossing of checkpoint 1 until the final lap ends and
		// clears _raceStarted.
		if (_raceStarted && _currentLap > 0)
		{
			_currentLapTime += Time.deltaTime;
			_currentSectionTime += Time.deltaTime;
			RaceTime += Time.deltaTime;
		}
	}
	
	public void UpdateCheckpoint(int checkpointId)
	{
		if (!_raceStarted)
		{
			return;
		}
		
		bool isSecondPass = false;
		// With 4 checkpoints, after id 4 the expected id wraps to 1, and that hit marks a lap
		// boundary. Out-of-order ids are ignored.
		int expectedId = _lastCheckpointId + 1;
		
		// End of a runtime cycle
		if (expectedId > _nbCheckpoints)
		{
			expectedId = 1;
			isSecondPass = true;
		}
		
		if (checkpointId != expectedId)
			return;
		
		_lastCheckpointId = checkpointId;
		
		// The first hit on checkpoint 1 starts lap 1 without recording a lap time.
		if (_currentLap == 0 && checkpointId == 1)
		{
			_currentLap++;
		}
		else if(isSecondPass)
		{	
			if (_currentLap > 0)
			{
				LapsTime[_currentLap-1] = _currentLapTime;
				_currentLapTime = 0.0f;
			}
			
			// Once the final lap's time is stored, timing stops. _currentLap then ends at
			// _nbMaxLaps + 1, which the HUD reads as finished.
			if (_currentLap == _nbMaxLaps)
			{
				_raceStarted = false;
			}
			
			_currentLap++;
		}

		// Each hit stores the section just completed. With 3 laps of 4 checkpoints, the 13 hits
		// fill exactly sections 1 to 12, because the last hit stops the race before incrementing.
		if (_currentSection > 0)
		{
			SectionsTime[_currentSection-1] = _currentSectionTime;
			_currentSectionTime = 0.0f;
		}

		if (_raceStarted)
		{
			_currentSection++;
		}
	}
}
