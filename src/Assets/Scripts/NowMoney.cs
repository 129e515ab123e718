/*
 * Shows a GameManager balance in this Text, refreshed every frame: the gatya coin count when
 * isGatyaMoney is set, otherwise the current money.
 */
using UnityEngine;
using UnityEngine.UI;

public class NowMoney : MonoBehaviour {
    Text text;
    GameManager gameManagerScript;
    public bool isGatyaMoney;

	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
        gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
        
        if (!isGatyaMoney)
        {
            text.text = gameManagerScript.GetNowMoney().ToString();
        }
        else
        {
            text.text = gameManagerScript.GetGatyaCoin().ToString();
        }
	}
}
