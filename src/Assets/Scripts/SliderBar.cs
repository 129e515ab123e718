/*
 * Shows the running exec's remaining time on a Slider. The maximum is the total time and the value
 * is total minus elapsed, so the bar empties as time passes. While the exec runs, the Fill sprite
 * is chosen by exec ID. Once it finishes, the bar shows 0 out of 10.
 */
using UnityEngine;

using UnityEngine.UI;

public class SliderBar : MonoBehaviour 
{
	private Slider _slider;
	private ExecManager execManagerScript;
	private TimeManager timeManagerScript;
	private float graph;

	// Use this for initialization
	void Start () 
	{
		_slider = this.GetComponent<Slider>();
		execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!execManagerScript.IsFinish())
		{
			_slider.maxValue = execManagerScript.GetTime();
			// For example, a total of 60 with 15 seconds elapsed shows 45 of 60.
			graph = (float)execManagerScript.GetTime() - execManagerScript.GetElapseSec();
			
			//表示バーのグラデーション設定
			GameObject fill = GameObject.Find("Fill");
			SetGraphColor graphColor = fill.GetComponent<SetGraphColor>();
			graphColor.SetSprite(execManagerScript.GetID());
		}
		else
		{
			_slider.maxValue = 10;
			graph = 0;
		}
		
		_slider.value = graph;
	}
	
	
}
