/*
 * Handles the buttons in the VIP and trophy purchase pop-ups. YES closes the current pop-up
 * (ZukaReviewVip in ending mode, AdPopWindow otherwise) and opens the vipMenu prefab on 2DCanvas.
 * NO closes it, re-enabling the review buttons in ending mode or clearing IconManager's pop-up
 * flags otherwise. Start fills price texts from Purchaser and removes the ending pop-up when a
 * trophy is already owned. The Tap methods check ownership and the network, then buy by product
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class VipButton : MonoBehaviour {
	public enum BUTTONE_TYPE {
		YES,
		NO,
	}
	public BUTTONE_TYPE type = BUTTONE_TYPE.YES;

	public GameObject vipMenu;

	/// <summary>
	/// When set, closing re-enables the colliders of Review_button_yes and Review_button_no.
	/// </summary>
	public bool isEndingPop = false;

	public Text goldText;
	public Text silverText;
	public Text bronzeText;
	public bool isVipShop = false;

	void Start() {
		// Once any trophy is owned, the ending pop-up removes itself at once and gives the review
		// buttons back their colliders.
		if(GameManager.trophyState != GameManager.TROPHY_STATE.NONE && isEndingPop) {
			GameObject.Find("Review_button_yes").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find("Review_button_no").GetComponent<BoxCollider2D>().enabled = true;
			Destroy(this.transform.parent.gameObject);
		}

		// Each text is optional. The shop shows prices for products 0 and 1, the trophy pop-up for
		// 2 and 3, and both show 4; these match the indices passed to BuyNonConsumable below.
		if(goldText) {
			if(isVipShop) {
				goldText.text = GameObject.Find("IAPManager").GetComponent<Purchaser>().GetMoneyNum(0);
			} else {
				goldText.text = GameObject.Find("IAPManager").GetComponent<Purchaser>().GetMoneyNum(2);	// 金トロフィー
			}
		}
		if(silverText) {
			if(isVipShop) {
				silverText.text = GameObject.Find("IAPManager").GetComponent<Purchaser>().GetMoneyNum(1);
			} else {
				silverText.text = GameObject.Find("IAPManager").GetComponent<Purchaser>().GetMoneyNum(3);	// 銀トロフィー
			}
		}
		if(bronzeText) {
			bronzeText.text = GameObject.Find("IAPManager").GetComponent<Purchaser>().GetMoneyNum(4);	// ブロンズトロフィー
		}
	}

	void Update() {
	}
		
	void OnMouseDown() {
		// Taps are ignored while the back-key flag is set.
		if(GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey()) {
			return;
		}
		//YESだったら
		if(type == BUTTONE_TYPE.YES) {
			
			if(isEndingPop) {
				Destroy(GameObject.Find("ZukaReviewVip"));
			} else {
				Destroy(GameObject.Find("AdPopWindow"));
			}
			
			//VIPプレハブを設置
			GameObject vipMenuData = Instantiate(vipMenu);
			// Passing false keeps the prefab's own layout under the canvas instead of its world
			// position.
			vipMenuData.transform.SetParent(GameObject.Find("2DCanvas").transform, false);
			
			//音を鳴らす
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
		} else {
			if(isEndingPop) {
				GameObject.Find("Review_button_yes").GetComponent<BoxCollider2D>().enabled = true;
				GameObject.Find("Review_button_no").GetComponent<BoxCollider2D>().enabled = true;
				// Either window may be absent here, so each one is checked before it is destroyed.
				if(GameObject.Find("ZukaReviewVip") != null) {
					Destroy(GameObject.Find("ZukaReviewVip"));
				}
				if(GameObject.Find("AdPopWindow") != null) {
					Destroy(GameObject.Find("AdPopWindow"));
				}
			} else {
				DeleteWindow();
			}
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);
		}
		
	}
	
	/// <summary>
	/// Reverses the flags set when TvTapPoint or VIP_Icon opened the window, and broadcasts
	/// SetBoxCollider again so the colliders follow the cleared state.
	/// </summary>
	void DeleteWindow() {
		//リジュ閉じる
		IconManager iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
		iconManagerScript.SetIsPopup(false);
		iconManagerScript.SetAlpha(false);
		iconManagerScript.SetIsOpenMenu(false);
		GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
		Destroy(GameObject.Find("AdPopWindow"));
		
	}

	/// <summary>
	/// Closes the menu by destroying this button's parent.
	/// </summary>
	public void MenuCloseTap() {
		if(isEndingPop) {
			GameObject.Find("Review_button_yes").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find("Review_button_no").GetComponent<BoxCollider2D>().enabled = true;
		} else {
			IconManager iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
			iconManagerScript.SetIsPopup(false);
			iconManagerScript.SetAlpha(false);
			iconManagerScript.SetIsOpenMenu(false);
			GameObject.Find("SetColliderGrp").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
		}
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_CANSEL);
		Destroy(this.transform.parent.gameObject);
	}

	/// <summary>
	/// No purchase once any trophy is owned. Offline, IAPManager is asked to show its connection
	/// error and nothing is bought; otherwise product 2 is bought. The silver and copper methods
	/// follow the same steps with products 3 and 4.
	/// </summary>
	public void TapGoldTrophy() {
		if(GameManager.trophyState != GameManager.TROPHY_STATE.NONE) {
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable");
			GameObject.Find("IAPManager").SendMessage("ShowConnectErrorDialog");
		}
		else {
			GameObject.Find("IAPManager").GetComponent<Purchaser>().BuyNonConsumable(2);
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
		}
	}
	public void TapSilverTrophy() {
		if(GameManager.trophyState != GameManager.TROPHY_STATE.NONE) {
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable");
			GameObject.Find("IAPManager").SendMessage("ShowConnectErrorDialog");
		}
		else {
			GameObject.Find("IAPManager").GetComponent<Purchaser>().BuyNonConsumable(3);
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
		}
	}
	public void TapCopperTrophy() {
		if(GameManager.trophyState != GameManager.TROPHY_STATE.NONE) {
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable");
			GameObject.Find("IAPManager").SendMessage("ShowConnectErrorDialog");
		}
		else {
			GameObject.Find("IAPManager").GetComponent<Purchaser>().BuyNonConsumable(4);
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
		}
	}
	/// <summary>
	/// Skipped for players who are already VIP; otherwise follows the same steps with product 0.
	/// </summary>
	public void TapVip() {
		if(GameManager.isVIP) {
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable");
			GameObject.Find("IAPManager").SendMessage("ShowConnectErrorDialog");
		}
		else {
			GameObject.Find("IAPManager").GetComponent<Purchaser>().BuyNonConsumable(0);
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
		}
	}
	/// <summary>
	/// Skipped once ads are removed; otherwise buys product 1.
	/// </summary>
	public void TapAdDelete() {
		if(GameManager.isAdDelete) {
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable");
			GameObject.Find("IAPManager").SendMessage("ShowConnectErrorDialog");
		}
		else {
			GameObject.Find("IAPManager").GetComponent<Purchaser>().BuyNonConsumable(1);
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
		}
	}

	/// <summary>
	/// The flag is set only when online, before the restore starts. Later taps are then ignored,
	/// while an offline tap leaves it unset so the player can retry.
	/// </summary>
	public void TapRevival() {
		if(GameManager.revivalIsTap) {
			return;
		}
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("NetworkReachability.NotReachable");
			GameObject.Find("IAPManager").SendMessage("ShowConnectErrorDialog");
		}
		else {
			GameManager.revivalIsTap = true;
			GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.BUTTON_OK);
			GameObject.Find("IAPManager").GetComponent<Purchaser>().RestorePurchases();
		}
	}
}
