/*
 * Runs one gacha draw in two stages. A tap checks coins and today's box, pays, pulls an id and
 * starts the animation. GatyaAnim later calls GetGatya to show the result window and, for a
 * first-time id, confetti. The id and the new-item flag are kept in fields between these two
 * calls, and GatyaAnim reads the id through GetGatyaId for its ball. CheckGatyaComplete separately
 * marks each day's set complete once all of its ids are owned.
 */
using UnityEngine;

public class GatyaButton : MonoBehaviour {
	private GameManager gameManagerScript;
	private BoxGacha[] boxGachaScript;
	private ZukanManager zukanManagerScript;
	private ZukanDetailManager zukanDetailManagerScript;
	private SoundManager soundManagerScript;
	private IconManager iconManagerScript;

	public GameObject getGatyaDetailWindowObj;

	private int getGatyId;

	public GameObject confettiObj;

	private bool isCreateConfettiObj;

	// Use this for initialization
	void Start () {
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
		soundManagerScript = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
		zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
		gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();

		// The order must follow the integer values of GetNowDay, because that value indexes this
		// array directly; index 0 is the Monday box.
		boxGachaScript = new BoxGacha[7]{
			GameObject.Find("BoxGacha_Mon").GetComponent<BoxGacha>(),
			GameObject.Find("BoxGacha_Tues").GetComponent<BoxGacha>(),
			GameObject.Find("BoxGacha_Wednes").GetComponent<BoxGacha>(),
			GameObject.Find("BoxGacha_Thurs").GetComponent<BoxGacha>(),
			GameObject.Find("BoxGacha_Fri").GetComponent<BoxGacha>(),
			GameObject.Find("BoxGacha_Satur").GetComponent<BoxGacha>(),
			GameObject.Find("BoxGacha_Sun").GetComponent<BoxGacha>()
		};
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseUpAsButton(){
		// Taps are ignored while the back key flag or a popup is active. This also blocks a second
		// draw until the popup flag set below is cleared.
		if(iconManagerScript.GetIsBackKey()){
			return;
		}

		if(iconManagerScript.GetIsPopup()){
			return;
		}

		if(gameManagerScript.GetGatyaCoin() >= GameManager.needGatyaCoin){
			// With enough coins but an empty box for today, nothing happens and no sound plays.
			if(!(boxGachaScript[(int)gameManagerScript.GetNowDay()].IsEmpty())){
				gameManagerScript.AddGatyaCoin(-GameManager.needGatyaCoin);

				iconManagerScript.GetComponent<IconManager>().SetIsPopup(true);

				soundManagerScript.PlaySE(SoundManager.SE.GATYA_TAP);

				GameObject.Find("gacha_anm01").GetComponent<GatyaAnim>().OnIsStartAnim();

				GameObject.Find("GatyaGrp").BroadcastMessage("SetIsStartMove", true, SendMessageOptions.DontRequireReceiver);

				// The drawn id is stored before the animation ends, because GatyaAnim reads it
				// through GetGatyaId and GetGatya uses it for the window.
				getGatyId = boxGachaScript[(int)gameManagerScript.GetNowDay()].GetInBox();

				isCreateConfettiObj = false;

				// Only a first-time id is recorded and flagged for confetti; a repeat draw leaves
				// the collection unchanged.
				if(!(zukanManagerScript.IsGet(getGatyId))){
					zukanManagerScript.SetIsGet(getGatyId);

					isCreateConfettiObj = true;
				} else {
					isCreateConfettiObj = false;
				}
			}
		} else {
			soundManagerScript.PlaySE(SoundManager.SE.BUTTON_CANSEL);
		}
	}

	public void GetGatya(){
		// Called once the animation ends; the window is centred on the camera's x at height 0.
		GameObject _detailWindow = Instantiate( getGatyaDetailWindowObj, new Vector3( Camera.main.transform.position.x, 0, 0 ), Quaternion.identity );
		
		_detailWindow.GetComponent<GatyaDrawDetailWindow>().SetInit( getGatyId );

		_detailWindow.name = "DetailWindowData";

		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GATYA_GET);

		if(isCreateConfettiObj){
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.GATYA_NEW);

			// Spawns 100 Confetti pieces spread up to 100 units either side of the camera and
			// between y -150 and 300.
			for(int index = 0; index < 100; index++){
				Instantiate(confettiObj, new Vector3(Camera.main.transform.position.x + Random.Range(-100f, 100f), Random.Range(-150, 300f), 0f), Quaternion.identity);
			}
		}
	}

	public void CheckGatyaComplete(){
		// Each block checks one day's set, 0 for Monday through 6 for Sunday, and only while that
		// set is not yet complete. Id 140 belongs to every set. Sets 4 and 5 need seven ids of
		// their own and the others six; set 6 uses 137 to 139 and 141 to 143.
		if(!(zukanDetailManagerScript.GetIsGatyaComplete(0))){
			if( zukanManagerScript.IsGet(99) && zukanManagerScript.IsGet(100) && zukanManagerScript.IsGet(101)
			  && zukanManagerScript.IsGet(102) && zukanManagerScript.IsGet(103) && zukanManagerScript.IsGet(104)
			  && zukanManagerScript.IsGet(140) ){

				zukanDetailManagerScript.SetIsGatyaComplete(0);
			}
		}

		if(!(zukanDetailManagerScript.GetIsGatyaComplete(1))){
			if( zukanManagerScript.IsGet(105) && zukanManagerScript.IsGet(106) && zukanManagerScript.IsGet(107)
			  && zukanManagerScript.IsGet(108) && zukanManagerScript.IsGet(109) && zukanManagerScript.IsGet(110)
			  && zukanManagerScript.IsGet(140) ){

				zukanDetailManagerScript.SetIsGatyaComplete(1);
			}
		}

		if(!(zukanDetailManagerScript.GetIsGatyaComplete(2))){
			if( zukanManagerScript.IsGet(111) && zukanManagerScript.IsGet(112) && zukanManagerScript.IsGet(113)
			  && zukanManagerScript.IsGet(114) && zukanManagerScript.IsGet(115) && zukanManagerScript.IsGet(116)
			  && zukanManagerScript.IsGet(140) ){

				zukanDetailManagerScript.SetIsGatyaComplete(2);
			}
		}

		if(!(zukanDetailManagerScript.GetIsGatyaComplete(3))){
			if( zukanManagerScript.IsGet(117) && zukanManagerScript.IsGet(118) && zukanManagerScript.IsGet(119)
			  && zukanManagerScript.IsGet(120) && zukanManagerScript.IsGet(121) && zukanManagerScript.IsGet(122)
			  && zukanManagerScript.IsGet(140) ){

				zukanDetailManagerScript.SetIsGatyaComplete(3);
			}
		}

		if(!(zukanDetailManagerScript.GetIsGatyaComplete(4))){
			if( zukanManagerScript.IsGet(123) && zukanManagerScript.IsGet(124) && zukanManagerScript.IsGet(125)
			  && zukanManagerScript.IsGet(126) && zukanManagerScript.IsGet(127) && zukanManagerScript.IsGet(128)
			  && zukanManagerScript.IsGet(129) && zukanManagerScript.IsGet(140) ){

				zukanDetailManagerScript.SetIsGatyaComplete(4);
			}
		}

		if(!(zukanDetailManagerScript.GetIsGatyaComplete(5))){
			if( zukanManagerScript.IsGet(130) && zukanManagerScript.IsGet(131) && zukanManagerScript.IsGet(132)
			  && zukanManagerScript.IsGet(133) && zukanManagerScript.IsGet(134) && zukanManagerScript.IsGet(135)
			  && zukanManagerScript.IsGet(136) && zukanManagerScript.IsGet(140) ){

				zukanDetailManagerScript.SetIsGatyaComplete(5);
			}
		}
		
		if(!(zukanDetailManagerScript.GetIsGatyaComplete(6))){
			if( zukanManagerScript.IsGet(137) && zukanManagerScript.IsGet(138) && zukanManagerScript.IsGet(139) 
			  && zukanManagerScript.IsGet(141) && zukanManagerScript.IsGet(142) && zukanManagerScript.IsGet(143)
			  && zukanManagerScript.IsGet(140) ){
				
				zukanDetailManagerScript.SetIsGatyaComplete(6);
			}
		}

		// Refreshes the complete badge so a newly finished set shows at once.
		GameObject.Find("gacha_info08").GetComponent<SetComplete>().SetAlpha();
	}

	public int GetGatyaId(){ return getGatyId; }
}
