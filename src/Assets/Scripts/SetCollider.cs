/*
 * Switches the object's 2D box collider off while IconManager reports an open menu, a popup or
 * back handling, and on otherwise.
 */
using UnityEngine;

public class SetCollider : MonoBehaviour
{
	//ボックスコライダー
	private BoxCollider2D boxCollider2d;

	//IconManagerスクリプト
	private IconManager iconManagerScript;


	/// <summary>
	/// Applied once here; SetBoxCollider is public so it can be re-run when those states change.
	/// </summary>
	void Start()
	{
		//ボックスコライダー取得
		boxCollider2d = GetComponent<BoxCollider2D>();

		//IconManagerスクリプト取得
		iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();


		//コライダーを設定する
		SetBoxCollider();
	}


	void Update()
	{

	}


	/// <summary>
	/// コライダーを設定する
	/// </summary>
	public void SetBoxCollider()
	{
		//機能系のオブジェクトが表示されていたり、戻る処理中はコライダーをオフにする
		if (iconManagerScript.GetIsOpenMenu() || iconManagerScript.GetIsPopup() || iconManagerScript.GetIsBackKey())
		{
			boxCollider2d.enabled = false;
		}
		else
		{
			boxCollider2d.enabled = true;
		}
	}
}
