/*
 * Plays background music on one AudioSource and sound effects on eight more, all added to its own
 * GameObject, which survives scene loads. The enum values index the inspector clip tables BGM_Tbl
 * and SE_Tbl, so their order must match the clips. Flags gate playback: turning BGM off stops it,
 * and turning it on plays the current clip again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour {

	public enum BGM
	{
		MAIN,
		ENDING,
		FEVER,
		VIP,
		RANDOM
	}

	public enum SE
	{
		BUTTON_OK			,
		BUTTON_CANSEL		,
		PAGE_HELP_SHOP		,
		GAKI_TAP			,
		GAKI_VOICE			,
		GAKI_BAD			,
		CLEEN				,
		NOTICE				,
		PAGE_ZUKAN			,
		OPEN_LETTER			,
		BUY					,
		GATYA_TAP			,
		OMIODE_TAP			,
		MONEY				,
		GATYA_COIN			,
		TV_TAP				,
		GATYA_DROP			,
		GATYA_GET			,
		PRIRIMEX				,
		GATYA_NEW			,
		BACHAN_VOICE		,

	}

	public AudioClip[]			BGM_Tbl = new AudioClip[1];
	public AudioClip[]			SE_Tbl = new AudioClip[1];
	private bool				canPlaySE = true;
	private bool				canPlayBGM = true;

	private const int			SE_MAX	= 8;
	private AudioSource[]		sourceSE = new AudioSource[SE_MAX];
	private AudioSource			sourceBGM;
	private int					nowSE_Index;
	private bool				isPlaying;

	BGM							randomBgm;

	// Use this for initialization
	void Awake () {
		sourceBGM	= gameObject.AddComponent<AudioSource>();
		for(int i=0; i<SE_MAX; i++){
		  sourceSE[i] = gameObject.AddComponent<AudioSource>();
		}

		DontDestroyOnLoad(this.gameObject);
	}

	void Start () {
	
	}


	void Update () {
	  if(!canPlayBGM)
	  {
	  	return;
	  }

	  if(sourceBGM.loop)
	  {
	  	return;
	  }
    
	  if(SceneManager.GetActiveScene().buildIndex == 0)
	  {
	  	return;
	  }


	}

	public void PlaySE(SE seIndex)

	{

		if(!canPlaySE)
		{

			return;
		}

		// Rotates through the SE_MAX sources, wrapping from 7 back to 0, so consecutive effects go
		// to different sources.
		sourceSE[nowSE_Index].PlayOneShot(SE_Tbl[(int)seIndex]);
			nowSE_Index++;
			if(nowSE_Index >= SE_MAX){
				nowSE_Index = 0;
			}



	}
public void OffSE(){
   canPlaySE = false;
  }

  public void OnSE(){
   canPlaySE = true;
  }

	public void SetSEMode(bool mode){
	 canPlaySE = mode;
	}

	public void PlayBGM(BGM bgmIndex, bool isLoop = true)
	{



		sourceBGM.loop = isLoop;

		// RANDOM alternates rather than drawing at random. randomBgm starts as MAIN, the enum
		// default, so the first RANDOM call plays VIP, the next MAIN, and so on.
		if(bgmIndex == BGM.RANDOM)
		{
			if(randomBgm == BGM.MAIN)
			{
				randomBgm = BGM.VIP;
			}
			else
			{
				randomBgm = BGM.MAIN;
			}

			bgmIndex = randomBgm;
		}




		// The clip is set even while BGM is off, so a later OnBGM or SetBGMMode(true) plays it.
		sourceBGM.clip = BGM_Tbl[((int)bgmIndex)];

    if(canPlayBGM)
    {
      isPlaying = true;
		  sourceBGM.Play();
    }
  }

	public void OffBGM()
	{
    canPlayBGM = false;
		sourceBGM.Stop();
	}

	public void OnBGM()
	{
    canPlayBGM = true;
		sourceBGM.Play();
	}

	public void SetBGMMode(bool mode)
	{
    canPlayBGM = mode;

    if(canPlayBGM)
    {
      sourceBGM.Play();
	}

    if(!canPlayBGM)
    {
		sourceBGM.Stop();
    }


	}




}
