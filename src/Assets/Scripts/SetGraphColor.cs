using UnityEngine;

using UnityEngine.UI;

public class SetGraphColor : MonoBehaviour 
{
	// 自分の持つ色
	public Sprite[] colorSprite;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// index must be a valid position in colorSprite, or the array access throws.
	/// </summary>
	public void SetSprite(int index)
	{
		GetComponent<Image>().sprite = colorSprite[index];
	}
}
