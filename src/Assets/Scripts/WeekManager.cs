using UnityEngine;

public class WeekManager : MonoBehaviour {

	/// <summary>
	/// The exec manager script.
	/// </summary>
	private ExecManager execManagerScript;

	/// <summary>
	/// The game manager script.
	/// </summary>
	private GameManager gameManagerScript;

	/// <summary>
	/// The days script.
	/// </summary>
	private Days daysScript;

	void Start ()
	{
		SetScript ();
	}

	/// <summary>
	/// Sets the script.
	/// </summary>
	private void SetScript ()
	{
		// Lookups run once, guarded by execManagerScript. Exec and ExecFromLoad also call this so
		// they work in any order relative to Start.
		if (execManagerScript == null) {
			execManagerScript = GameObject.Find ("ExecWeekManager").GetComponent<ExecManager> ();
			execManagerScript.SetExecObject (this.gameObject);
			
			// Registers this object first, then starts execution at 0 only if the previous run is
			// finished.
			if (execManagerScript.IsFinish ()) execManagerScript.StartExec (0);
			
			gameManagerScript = GameObject.Find ("GameManager").GetComponent<GameManager> ();
			daysScript = GameObject.Find ("top_ui_info01").GetComponent<Days> ();
		}
	}

	/// <summary>
	/// Exec this instance.
	/// </summary>
	private void Exec ()
	{
		SetScript ();

		gameManagerScript.SetDay ();//お題の日にちを更新
		daysScript.SetSprite (gameManagerScript.GetNowDay ());

	
		// gacha_info08 may not exist. Its alpha is refreshed only when it is found.
		if(GameObject.Find("gacha_info08") != null) {
			GameObject.Find("gacha_info08").GetComponent<SetComplete>().SetAlpha();
		}
	}

	/// <summary>
	/// Exec from the load.
	/// </summary>
	public void ExecFromLoad ()
	{
		SetScript ();

		gameManagerScript.SetDay();//お題の日にちを更新
		daysScript.SetSprite (gameManagerScript.GetNowDay () );
		
		if(GameObject.Find("gacha_info08") != null) {
			GameObject.Find("gacha_info08").GetComponent<SetComplete>().SetAlpha();
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
	}
}
