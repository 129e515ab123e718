/*
 * Fills a UI Text according to its TextType and can pulse its scale. SetInit first passes the Text
 * to FontChanger. It then shows the name or the explanation from ZukanDetailManager when
 * ZukanManager reports the id as obtained, and question-mark placeholders when it does not.
 * SetLimitOffText and SetTapNumText write fixed text or tap counts and shift the position on each
 * call. ScaleUpdate does nothing unless a caller invokes it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetText : MonoBehaviour 
{
	// 自身の取るテキスト型の判定
	public enum TextType
	{
		NAME_TEXT = 0,
		EXPLANATION_TEXT,
		LIMIT_OFF_TEXT,
		TAP_NUM,
	}

	public TextType textType;

	/// <summary>
	/// Captured in Start, and ScaleUpdate snaps back to it once the pulse ends.
	/// </summary>
	private Vector3 baseScale;

	private float moveTime;

	// Use this for initialization
	void Start () 
	{
		baseScale = this.transform.localScale;
	}

	//
	// スケール繰り返し
	//
	public void ScaleUpdate()
	{
		// The scale grows at 0.1/s for 0.1 s (+0.01), then shrinks at 0.2/s until 0.15 s (-0.01),
		// then resets to baseScale. moveTime is never reset, so the pulse plays once.
		Vector3 scale = this.transform.localScale;
		if (moveTime < 0.1f)
		{
			scale += new Vector3(0.1f, 0.1f, 0.0f) * Time.deltaTime;
		}
		else if (moveTime < 0.15f)
		{
			scale -= new Vector3(0.2f, 0.2f, 0.0f) * Time.deltaTime;
		}

		if (moveTime > 0.15f)
		{
			scale = baseScale;
		}

		this.transform.localScale = scale;
		moveTime += Time.deltaTime;
	}

	//
	// 解除されているかどうか判定を行う
	// 
	public void SetInit(int id)
	{
		ZukanDetailManager zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();

		Text text = this.GetComponent<Text> ();
		GameObject.Find("FontChanger").SendMessage("ChangeFont", text);

		ZukanManager zukanManagerScript = GameObject.Find ("ZukanManager").GetComponent<ZukanManager> ();
		// LIMIT_OFF_TEXT and TAP_NUM texts are left unchanged here in both branches.
		if (zukanManagerScript.IsGet (id))
		{
			// 解説文章かどうか
			if (textType == TextType.EXPLANATION_TEXT)
			{
				text.text = zukanDetailManagerScript.GetExplanationText (id);
			}
			else if (textType == TextType.NAME_TEXT)
			{
				text.text = zukanDetailManagerScript.GetNameText(id);
			}
		}
		else
		{
			// 解説文章かどうか
			if (textType == TextType.EXPLANATION_TEXT)
			{
				text.text = "\n       ????";
			}
			else if (textType == TextType.NAME_TEXT)
			{
				text.text = "   ????";
			}
		}
	}

	//
	// リミットオフのテキスト設定
	// 
	public void SetLimitOffText()
	{
		Text text = this.GetComponent<Text> ();
		text.text = "----";

		// Each call shifts the text again, so repeated calls add up.
		this.transform.localPosition = this.transform.localPosition - new Vector3(6, 4, 0);
	}


	//
	// 回数ひょうじ
	//
	public void SetTapNumText(int id, ZukanDetailManager.OBJ_TYPE objType)
	{
		// 名前のオブジェクトなら
		if (objType == ZukanDetailManager.OBJ_TYPE.GOODS)
		{
			GoodsCreateManager goodsManagerScript = GameObject.Find ("GoodsCreateManager").GetComponent<GoodsCreateManager> ();
			// Shows the current tap count above the total, separated by a dash line. For example,
			// 3 and 10 show "3", "―", "10".
			this.GetComponent<Text>().text = goodsManagerScript.GetNowSumTapNum (id) + "\n―\n" + goodsManagerScript.GetSumTapNum (id);
		}
		else if (objType == ZukanDetailManager.OBJ_TYPE.OMOIDE)
		{
			OmoideCreateManager omoideManagerScript = GameObject.Find ("OmoideCreateManager").GetComponent<OmoideCreateManager> ();
			this.GetComponent<Text>().text = omoideManagerScript.GetNowSumTapNum (id) + "\n―\n" + omoideManagerScript.GetSumTapNum (id);
		}
		// Subtracting -0.5 in y moves the text up 0.5 on each call, even for an objType that set
		// no text.
		this.transform.localPosition = this.transform.localPosition - new Vector3(0.0f, -0.5f, 0);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
