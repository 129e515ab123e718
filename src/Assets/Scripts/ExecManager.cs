/*
 * Runs one timed job from execInfo at a time. StartExec records the start time from the
 * TimeManager found by name. Each frame, Update sends Exec to ownerInstance once per elapsed span,
 * scaled by spanBaseRate, until the job's total time is reached; the run then stops and records an
 * end time. Save and Load keep this state in PlayerPrefs under keys prefixed with this object's
 * name, and Load sends ExecFromLoad at once for every span already elapsed.
 */
using UnityEngine;

public class ExecManager : MonoBehaviour {

	//広告タイマーの種類(AdExecManager用)
	public enum EXEC_TYPE {
		REGULAR,	//通常
		MINIMUM,	//VIP 短い
	}

	[System.Serializable]
	public class ExecInfo {
		public int time;		//全体の時間(秒)
		public float span;		//Execを送る間隔(秒)
		public int cost;		//仕入れの値段
	}

	public ExecInfo[] execInfo;			//StartExecのidで引く
	public GameObject ownerInstance;	//Exec/ExecFromLoadを受け取るオブジェクト

	private TimeManager timeManagerScript;

	private int execId;					//実行中のid
	private bool isRun;					//実行中か
	private long startTime;				//開始時刻
	private long endTime;				//終了時刻 終わっていなければ0
	private float nextSec;				//次にExecを送る経過秒
	private float spanBaseRate = 1.0f;	//間隔の倍率 VIPで0.5

	/// <summary>
	/// isRun is set only by StartExec or Load, and each of them fetches timeManagerScript first, so
	/// GetElapseSec has it here.
	/// </summary>
	void Update () {
		if (isRun) {
			Send4ExecMessage ("Exec");
		}
	}

	private void SetScript () {
		if (timeManagerScript == null) {
			timeManagerScript = GameObject.Find ("TimeManager").GetComponent<TimeManager> ();
		}
	}

	public void SetExecObject (GameObject owner) {
		ownerInstance = owner;
	}

	public void StartExec (int id) {
		SetScript ();
		execId = id;
		isRun = true;
		startTime = timeManagerScript.GetNowTime ();
		endTime = 0;
		nextSec = execInfo[execId].span * spanBaseRate;
	}

	//過ぎた間隔の分だけオーナーに送る
	private void Send4ExecMessage (string message) {
		float elapseSec = GetElapseSec ();
		// One call can send several spans. With span 10, rate 1 and 25 s elapsed, it sends at 10
		// and 20 and leaves nextSec at 30. The second test keeps sends within the total time.
		while (nextSec <= elapseSec && nextSec <= GetTime ()) {
			ownerInstance.SendMessage (message);
			nextSec += execInfo[execId].span * spanBaseRate;
		}

		//時間が来たら終了
		if (elapseSec >= GetTime ()) {
			isRun = false;
			// Derived from startTime and the total time scaled by TimeManager's speed, not from
			// the current time, so a late frame or a late Load still marks the moment the time ran
			// out.
			endTime = startTime + (long)(GetTime () / timeManagerScript.GetTimeSpeed () * 10000000);
		}
	}

	public bool IsFinish () {
		return !isRun;
	}

	public int GetID () {
		return execId;
	}

	public void SetExecID (int id) {
		execId = id;
	}

	public int GetTime () {
		return execInfo[execId].time;
	}

	public float GetElapseSec () {
		return (float)timeManagerScript.GetElapseSec (startTime);
	}

	//終わってからの秒 まだ終わっていなければ0
	public float GetElapseSecFromEnd () {
		if (endTime == 0) {
			return 0.0f;
		}
		return (float)timeManagerScript.GetElapseSec (endTime);
	}

	public int GetCost (int id) {
		return execInfo[id].cost;
	}

	public int GetCost () {
		return execInfo[execId].cost;
	}

	public void SetSpanBaseRate (float rate) {
		spanBaseRate = rate;
	}

	//保存 キーは自分のオブジェクト名から
	public void Save () {
		SetScript ();
		string key = gameObject.name;
		PlayerPrefs.SetInt (key + "ExecId", execId);
		PlayerPrefs.SetInt (key + "IsRun", isRun ? 1 : 0);
		timeManagerScript.SaveTime (key + "StartTime", startTime);
		timeManagerScript.SaveTime (key + "EndTime", endTime);
		PlayerPrefs.SetFloat (key + "NextSec", nextSec);
		PlayerPrefs.SetFloat (key + "SpanBaseRate", spanBaseRate);
	}

	//読込
	public void Load () {
		SetScript ();
		string key = gameObject.name;
		if (!PlayerPrefs.HasKey (key + "StartTime")) {
			return;
		}
		execId = PlayerPrefs.GetInt (key + "ExecId");
		isRun = PlayerPrefs.GetInt (key + "IsRun") == 1;
		startTime = timeManagerScript.LoadTime (key + "StartTime");
		endTime = timeManagerScript.LoadTime (key + "EndTime");
		nextSec = PlayerPrefs.GetFloat (key + "NextSec");
		spanBaseRate = PlayerPrefs.GetFloat (key + "SpanBaseRate");

		//閉じていた間に過ぎた分を送る
		if (isRun) {
			Send4ExecMessage ("ExecFromLoad");
		}
	}
}
