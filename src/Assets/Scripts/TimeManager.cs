/*
 * Supplies wall-clock timestamps in DateTime ticks and turns tick differences into seconds, scaled
 * by an inspector-chosen speed for testing. It also stores timestamps in PlayerPrefs as strings.
 * Its methods call AwakeTest, which pauses the editor if they are used before Awake has run.
 */
using UnityEngine;
using System;


public class TimeManager : MonoBehaviour {

	private long beginTime = 0;
	private Boolean isAwake = false;

	[System.Serializable]
	public enum TimeSpeed
	{
		x1 = 0,	
		x1min,	
		x3min,	
		x5min,	
		x10min,	
		x15min,	
		x30min,	
		x60min,	
		x120min,
		x180min,
	}


	// 時間のタイムスケール... テスト用速度調整
	private double timeSpeed = 1.0;
	/// <summary>
	/// Indexed by TimeSpeed, so the entries must stay in enum order. For example, x5min gives 300,
	/// so one real second counts as five minutes.
	/// </summary>
	private double [] timeSpeedTable =
	{
		1.0,		// x1
		60.0,		// x1minに..
		180.0 *1,		// x3minに..
		300.0 *1,		// x5minに..
		600.0 *1,
		900.0 *1,
		1800.0 *1,
		3600.0 *1,
		7200.0 *1,
		10800.0 *1,
	} ;
	public TimeSpeed  timeSpeeMode;

	// Use this for initialization
	void Awake () {
		beginTime = DateTime.Now.Ticks;
		isAwake = true;
	}
	void Start () {
		timeSpeed = timeSpeedTable[(int)timeSpeeMode];
	}
	
	// Update is called once per frame
	void Update () {
		// Re-read every frame so that changing timeSpeeMode in the inspector takes effect at
		// runtime.
		timeSpeed = timeSpeedTable[(int)timeSpeeMode];
	}

	void AwakeTest()
	{
		if(isAwake == false)
		{
			UnityEngine.Debug.Log("Dont Awake!!!!!");
			UnityEngine.Debug.Break();
		}
	}

	public long GetNowTime()
	{
		AwakeTest();
		return DateTime.Now.Ticks;
	}

	public double GetElapseSec(long start, long to)
	{
		AwakeTest();

		// Ticks are 100 ns, so there are 10,000,000 per second; a 2.5 s span at speed 60 yields
		// 150.
		double span = (to - start)/10000000.0;	// to-start 100ns単位で入っているので秒に

		return span*timeSpeed;
	}

	public double GetElapseSec(long start)
	{
		AwakeTest();
		
		double span = (DateTime.Now.Ticks - start)/10000000.0;	// to-start 100ns単位で入っているので秒に
		
		return span*timeSpeed;
	}

	public double GetTimeSpeed()
	{
		return timeSpeedTable[(int)timeSpeeMode];
	}

	public void SaveTime(string key, long time)
	{
		AwakeTest();
		PlayerPrefs.SetString(key, time.ToString()); 
	}
	public long LoadTime(string key)
	{
		AwakeTest();
		string loadDataStr = PlayerPrefs.GetString(key);
		long time = System.Convert.ToInt64(loadDataStr);

		return time;
	}




}
