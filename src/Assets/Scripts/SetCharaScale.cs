/*
 * Fakes depth by mapping y to size and draw order. At y 135 and above, t is 0, giving scale 1 and
 * order 0; at -180 and below, t is 1, giving scale 1.5 and order 100 (with the default scaleMinY
 * of 1). The x scale is signed by the facing. Example: y -22.5 gives t 0.5, scale 1.25 and order
 * 50.
 */
using UnityEngine;

/// <summary>
/// ガキの擬似的な3D化
/// </summary>
public class SetCharaScale : MonoBehaviour
{
	//指定線を超えたら反応(Y座標値)
	private const float moveMaxY = 135.0f;

	//移動する地点の最大値(Y座標値)
	private const float moveMinY = -180.0f;

	//スケール倍率
	private const float scaleRate = 0.5f;

	//最大のOrder値
	private const int orderMax = 100;

	//スプライトレンダラー取得用変数
	private SpriteRenderer spriteRenderer;

	//Y座標値が移動地点最大値でのスケール値
	public float scaleMinY = 1.0f;

	//元のスケール値ー１かー１どちらかのスケールで正負を反転し、向きを指定
	private float faceDirc = -1.0f;


	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}


	/// <summary>
	/// 毎フレームの処理
	/// </summary>
	public void Update()
	{
		//終端値と始端値の差から移動領域の長さを求める
		float moveLenge = Mathf.Abs(moveMaxY - moveMinY);

		//オブジェクトのY座標の移動地点での割合を求める
		float t = 1.0f - ((transform.position.y + Mathf.Abs(moveMinY)) / moveLenge);

		//割合0-1でクランプする
		t = Mathf.Clamp(t, 0.0f, 1.0f);

		//オブジェクトのスケールに反映
		transform.localScale = new Vector3((scaleMinY + (t * scaleRate)) * faceDirc, scaleMinY + (t * scaleRate), scaleMinY);

		//レイヤーの値計算
		if (spriteRenderer == null)
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
		}
		spriteRenderer.sortingOrder = (int)((0.0f) + (t * orderMax));
	}


	/// <summary>
	/// 向きを設定する関数
	/// </summary>
	/// <param name="dirc"></param>
	public void SetTextureDirec(float dirc)
	{
		// Only stored; the new facing appears on the next Update or SetScale.
		faceDirc = dirc;
	}


	/// <summary>
	/// Applies the same mapping for a given height instead of the current one, using the renderer
	/// cached in Start.
	/// </summary>
	public void SetScale(float positionY)
	{
		//終端値と始端値の差から移動領域の長さを求める
		float moveLenge = Mathf.Abs(moveMaxY - moveMinY);

		//オブジェクトのY座標の移動地点での割合を求める
		float t = 1.0f - ((positionY + Mathf.Abs(moveMinY)) / moveLenge);

		//割合0-1でクランプする
		t = Mathf.Clamp(t, 0.0f, 1.0f);

		//オブジェクトのスケールに反映
		transform.localScale = new Vector3((scaleMinY + (t * scaleRate)) * faceDirc, scaleMinY + (t * scaleRate), scaleMinY);
		spriteRenderer.sortingOrder = (int)((0.0f) + (t * orderMax));
		Debug.Log(transform.localScale);
	}
}
