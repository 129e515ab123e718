/*
 * Plays the draw animation once GatyaButton starts it. It shows nine frames at six per second,
 * then a ball for the drawn id for one second. After that the machine shake stops and
 * GatyaButton.GetGatya shows the result.
 */
using UnityEngine;

public class GatyaAnim : MonoBehaviour {

	public Sprite[] gatyaAnimSprite = new Sprite[9];
	private float animTime;
	private float createCount;

	private SpriteRenderer spriteRenderer;

	private bool isStartAnim;

	public GameObject ballObj;
	private GameObject ballData;

	public Sprite[] ballSprite;

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(isStartAnim){
			animTime += Time.deltaTime;

			// At six frames per second, indices 0 to 8 cover the first 1.5 seconds; for example,
			// an animTime of 0.9 gives frame 5.
			int index = (int)(animTime * 6f);

			if(index < 9){
				spriteRenderer.sprite = gatyaAnimSprite[index];
			} else {
				createCount += Time.deltaTime;

				// The null check makes the ball spawn only once per run; the Destroy below clears
				// it for the next draw.
				if(ballData == null){
					ballData = Instantiate(ballObj, new Vector3(131f + Camera.main.transform.position.x, -160f, 0f), Quaternion.identity);	
					ballData.GetComponent<Ball>().SetInit(GameObject.Find("gacha_button01").GetComponent<GatyaButton>().GetGatyaId());
				}

				if(createCount > 1f){
					GameObject.Find("GatyaGrp").BroadcastMessage("SetIsStartMove", false, SendMessageOptions.DontRequireReceiver);

					createCount = 0;
					animTime = 0;

					isStartAnim = false;

					Destroy(ballData);

					GameObject.Find("gacha_button01").GetComponent<GatyaButton>().GetGatya();
				}
			}
		}
	}

	public Sprite GetBallSprite(int index){
		return ballSprite[index];
	}

	public void OnIsStartAnim(){
		isStartAnim = true;
	}
}
