/*
 * Fills five HUD text fields each frame: speed, gear, a smoothed frame rate, and lap and section
 * times taken from the object named TrackTimeMgr. Start caches the Text components by their HUD
 * paths, so those objects must exist when it runs. Update reads speed and gear from the vehicle
 * targeted by the sibling VehicleTelemetry component. Times are shown as minutes, seconds and
 * milliseconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LANVEVIORaceInfoEx : MonoBehaviour 
{
	private Text _fpsText;
	private Text _lapTimeText;
	private Text _sectionTimeText;
	
	private Text _speedText;
	private Text _gearText;
	
	private float m_fps;
	
    /// <summary>
    /// Holds the sum of per-frame instant rates, not a frame count, so dividing it by m_frames
    /// gives their mean.
    /// </summary>
    private double m_accum = 0; // FPS accumulated over the interval
    private double m_frames = 0; // Frames drawn over the interval
	
	private double m_updateInterval = 0.5;
	private double m_timeleft = -1.0;
	
	void Start () 
	{
		
		_fpsText = GameObject.Find("HUD/FPS").GetComponent<Text>();
		_fpsText.text = "0 s";

		_lapTimeText = GameObject.Find("HUD/Lap").GetComponent<Text>();
		_lapTimeText.text = "0 s";		

		_sectionTimeText = GameObject.Find("HUD/Section").GetComponent<Text>();
		_sectionTimeText.text = "0 s";		

		
		_speedText = GameObject.Find("HUD/Speed").GetComponent<Text>();
		_speedText.text = "0 Km/h";		

		_gearText = GameObject.Find("HUD/Gear").GetComponent<Text>();
		_gearText.text = "N";		
	}
	
	private float GetSpeedKmH()
	{
		// Multiplying by 3.6 converts metres per second to km/h, e.g. 25 m/s → 90 km/h. With no
		// target, the result is 0.
		EVP.VehicleController vc = GetComponent<EVP.VehicleTelemetry>().target;
		if (vc)
		{
			return vc.speed * 3.6f;
		}
		return 0;
	}
	
	private int GetGear()
	{
		// Returns the audio component's simulated gear, or 0 with no target or no VehicleAudio,
		// which Update shows as neutral. Update treats -1 as reverse.
		EVP.VehicleController vc = GetComponent<EVP.VehicleTelemetry>().target;
		if (vc)
		{
			EVP.VehicleAudio Audio = vc.GetComponent<EVP.VehicleAudio>();
			if (Audio != null)
			{
				return Audio.simulatedGear;
			}
		}
		return 0;
	}
	
	private void ComputeSpeed()
	{
		int v = (int)GetSpeedKmH();	
		_speedText.text = v.ToString() + " Km/h";
	}
	
	private void ComputeLapAndTime()
	{
		GameObject obj = GameObject.Find("TrackTimeMgr");
		if (obj)
		{
			LANVEVIOTrackTimeMgr timeMgr = obj.GetComponent<LANVEVIOTrackTimeMgr>();
			if (timeMgr)
			{	
				// Lap 0 means checkpoint 1 has not been crossed since StartRace, so dashes are
				// shown. A lap above _nbMaxLaps means the race is over, so only the total is
				// shown.
				if (timeMgr._currentLap == 0)
				{
					_lapTimeText.text = "-";
					_sectionTimeText.text = "-";
				}
				else if (timeMgr._currentLap > timeMgr._nbMaxLaps)
				{
					TimeSpan sectionTime = TimeSpan.FromSeconds(timeMgr.RaceTime);
					string sectionLabel = "Total Race Time ";
					// Only the Minutes, Seconds and Milliseconds parts are printed, e.g. 83.25 s →
					// "01:23.250".
					string sectionText = sectionTime.Minutes.ToString("D2") + ":" + sectionTime.Seconds.ToString("D2")+ "." + sectionTime.Milliseconds.ToString("D3");
					_lapTimeText.text = sectionLabel + " " + sectionText;								
					_sectionTimeText.text = string.Empty;		
				}
				else
				{
					TimeSpan lapTime = TimeSpan.FromSeconds(timeMgr._currentLapTime);
					string lapLabel = "Lap " + timeMgr._currentLap;
					string lapText = lapTime.Minutes.ToString("D2") + ":" + lapTime.Seconds.ToString("D2")+ "." + lapTime.Milliseconds.ToString("D3");
					_lapTimeText.text = lapLabel + " " + lapText;								
				
					TimeSpan sectionTime = TimeSpan.FromSeconds(timeMgr._currentSectionTime);
					string sectionLabel = "Section " + timeMgr._currentSection;
					string sectionText = sectionTime.Minutes.ToString("D2") + ":" + sectionTime.Seconds.ToString("D2")+ "." + sectionTime.Milliseconds.ToString("D3");
					_sectionTimeText.text = sectionLabel + " " + sectionText;								
				}
			}
			else
			{
				_lapTimeText.text = "-";
				_sectionTimeText.text = "-";
			}
		}
	}
	
	/// <summary>
	/// Averages the instant frame rate over half-second windows, scaled by timeScale; the division
	/// comes before the window restarts, so m_frames is at least 1.
	/// </summary>
	private void ComputeFPS()
	{
		m_timeleft -= Time.deltaTime;
        // Each frame contributes timeScale/deltaTime, e.g. 1/0.02 = 50, so the reading is the mean
        // of instant rates rather than frames divided by elapsed time.
        m_accum += Time.timeScale/Time.deltaTime;
        ++m_frames;
 
        m_fps = (float)(m_accum / m_frames);

		if( m_timeleft <= 0.0 )
		{
		    m_timeleft = m_updateInterval;
		    m_accum = 0;
		    m_frames = 0;
		}
    
		_fpsText.text = "FPS: " + m_fps.ToString("F2");
	}
	
	// Update is called once per frame
	void Update () 
	{
		int v = (int)GetSpeedKmH();	
		_speedText.text = "Speed: " + v.ToString() + " Km/h";		
		
		// The int cast truncates toward zero, so speeds between -1 and 0 km/h read as 0 and fall
		// through to the gear lookup instead of showing R.
		if (v < 0)
			_gearText.text = "Gear: R";
		else
		{
			int currentGear = GetGear();
			if (currentGear == 0)
			{
				_gearText.text = "Gear: N";
			}
			else if (currentGear == -1)
			{
				_gearText.text = "Gear: R";
			}
			else
			{
				_gearText.text = "Gear: " + currentGear.ToString();		
			}
		}
		
		ComputeFPS();
		ComputeLapAndTime();
	}
}
