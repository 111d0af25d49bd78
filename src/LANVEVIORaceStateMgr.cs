/*
 * Runs the start sequence. After a reset, it moves from GameStart to RaceStart on the next frame,
 * then lights the _Lights objects one at a time. Once past the last light, it releases the car's
 * brake, starts the race timer and enters Racing. OnEnable and Reset return to the beginning and
 * play the engine-start clip; states other than the first three get no handling in Update.
 */
using UnityEngine;

public class LANVEVIORaceStateMgr : MonoBehaviour 
{
	private enum RaceGameState
	{
		GameStart,
		RaceStart,
		Racing,
		Finished,
		Lose,
		Win,
		Menu,
	}
	
	public GameObject[] _Lights;
	private RaceGameState _CurrentState = RaceGameState.GameStart;
	
	/// <summary>
	/// Starting at -1 means the first tick shows light 0.
	/// </summary>
	private int _LightIdx = -1;
	
	public bool _LightsStarted = true;
	private double _updateInterval = 1.0;
	private double _lightsTimeleft = 10.0;
	
	public AudioSource _CarStartAudioSource; // The audio source
	public AudioClip _CarStart;
	
	public AudioSource _LightsAudioSource; // The audio source
	public AudioClip _BipGrave; // Bip grave
	public AudioClip _BipAigu; // Bip aigu

	void OnEnable()
	{
		Reset();
	}	
	
	public void Reset()
	{
		_CurrentState = RaceGameState.GameStart;
		_LightsStarted = true;
		_LightIdx = -1;
		// The first light comes 2 s after a reset, then one per _updateInterval. With five lights
		// and a 1 s interval, they light at 2, 3, 4, 5 and 6 s, and the race starts at 7 s.
		_lightsTimeleft = 2.0;
		
		for (int i = 0; i < _Lights.Length; ++i)
		{
			_Lights[i].SetActive(false);
		}
		
		if (_CarStartAudioSource && _CarStart)
		{
			_CarStartAudioSource.clip = _CarStart;
			_CarStartAudioSource.Play();
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (_CurrentState)
		{
			case RaceGameState.GameStart:
				StateGameStart();
				break;
			case RaceGameState.RaceStart:
				StateRaceStart();
				break;
			case RaceGameState.Racing:
				StateRacing();
				break;
		}
	}
	
	private void ResetTimer()
	{
		_lightsTimeleft = 2.0;
	}
	
	private void StateGameStart()
	{
		_CurrentState = RaceGameState.RaceStart;
	}
	
	private void StateRaceStart()
	{
		_lightsTimeleft -= Time.deltaTime;

		if( _lightsTimeleft <= 0.0 )
		{
		    // action
		    _lightsTimeleft = _updateInterval;
			++_LightIdx;
			
			// Switching the previous light off first keeps only one light showing at a time. On
			// the final tick, this turns off the last light.
			if (_LightIdx > 0)
			{
				_Lights[_LightIdx-1].SetActive(false);
			}
			
			if (_LightIdx < _Lights.Length)
			{
				_Lights[_LightIdx].SetActive(true);			
				if (_LightsAudioSource && _BipGrave)
				{
					_LightsAudioSource.clip = _BipGrave;
					_LightsAudioSource.Play();
				}
			}
			else
			{
				// Past the last light, the _BipAigu clip plays in place of _BipGrave.
				if (_LightsAudioSource && _BipAigu)
				{
					_LightsAudioSource.clip = _BipAigu;
					_LightsAudioSource.Play();
				}
				
				_LightIdx = -1;
				_LightsStarted = false;
				_lightsTimeleft = -1.0;
				LANVEVIOVehicleExInput ctlDriver = GetComponent<LANVEVIOVehicleExInput>();
				if (ctlDriver)
				{
					ctlDriver.ActionReleaseBrake();
				}
				
				_CurrentState = RaceGameState.Racing;
				
				GameObject obj = GameObject.Find("TrackTimeMgr");
				if (obj)
				{
					LANVEVIOTrackTimeMgr timeMgr = obj.GetComponent<LANVEVIOTrackTimeMgr>();
					// StartRace only zeroes the counters; lap timing starts when the car next
					// crosses checkpoint 1.
					timeMgr.StartRace();
				}
			}
		}
	}
	
	private void StateRacing()
	{
		
	}
}
