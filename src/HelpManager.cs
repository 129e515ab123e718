/*
 * Runs a swipeable help overlay of five 640-unit pages (0 to helpPageMax). Each frame it slides
 * its local x toward nowPage * -640 plus the camera x. Update first eases the position, then reads
 * the mouse as a world point. It records presses in TapButtonDawn and classifies drags in
 * TapButton. On release it either turns a page by drag direction through AddPage or advances one
 * page on a plain tap. Reaching the last page ends the help: the menu colliders are toggled once,
 * and on the final snap the first-run "Help" key is stored, five named UI elements are enabled and
 * the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
    //現在のページ数
    int nowPage;
    //移動中かどうか
    bool isSwipe;


    //リールが移動するスピード
    float moveSpeed = 0.0f;

    //ヘルプのページの数
    int helpPageMax = 4;

    //moveTheTimeはどれだけのスピードで移動するか
    float moveTime = 0.25f;


    //タップしたとこの場所
    Vector2 touchPosition = Vector2.zero;
    //最初にタップし始めた場所
    Vector2 touchStartPosition = Vector2.zero;

    /// <summary>
    /// Becomes true once the overlay is within 50 units of its target and is never reset, so
    /// releases during the initial slide-in are ignored.
    /// </summary>
    bool isStartPosition = false;

    SoundManager soundManagerScript;
    IconManager iconManagerScript;

    /// <summary>
    /// Guards the one-time collider broadcast on the last page; SetBoxCollider flips state, so a
    /// second broadcast would undo the first.
    /// </summary>
    bool isChangeCollider;

	void Start ()
    {
        soundManagerScript = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        soundManagerScript.PlaySE(SoundManager.SE.PAGE_HELP_SHOP);

        iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();
    }
	
	void Update ()
    {
        // While the back key state is set the overlay freezes, with no movement and no input.
        if (iconManagerScript.GetIsBackKey()) return;

        Vector3 pos = transform.localPosition;
        //目標地点との差を求める。
        moveSpeed = Vector3.Distance(new Vector3(nowPage * -640+Camera.main.transform.position.x, 0.0f, 0.0f), pos) / moveTime;
        Vector3 dir = (new Vector3(nowPage * -640 + Camera.main.transform.position.x, 0.0f, 0.0f) - pos);
        dir.Normalize();
        // Speed is the remaining distance divided by moveTime, so each frame covers distance *
        // deltaTime / 0.25. For example, 640 units away at deltaTime 1/60 moves about 42.7 units,
        // which gives an ease-out.
        pos += dir * moveSpeed * Time.deltaTime;

        //位置が近づいたらisStartPositionをtrueにしてタップを受け付ける
        if (Vector3.Distance(pos, new Vector3(nowPage * -640 + Camera.main.transform.position.x, 0.0f, 0.0f)) < 50.0f)
        {
            isStartPosition = true;
        }

        //最後のページに近づいたらコリジョンを切り替えてタップできるようにする
        if (Vector3.Distance(pos, new Vector3(nowPage * -640 + Camera.main.transform.position.x, 0.0f, 0.0f)) < 100.0f
            && nowPage == helpPageMax && isChangeCollider == false)
        {
            isChangeCollider = true;

            if (GameObject.Find("MenuWindow") != null)
            {
                GameObject.Find("MenuWindow").BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
            }

            // Clears the option-help flag that OptionButton sets when it opens this overlay.
            GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOptionHelp(false);
        }

        //位置が限りなく目標地点に近づいたら
        if (Vector3.Distance(pos, new Vector3(nowPage * -640 + Camera.main.transform.position.x, 0.0f, 0.0f)) < 1.0f)
        {
            // Snapping removes the small remainder the proportional step never quite closes.
            pos = new Vector3(nowPage * -640+Camera.main.transform.position.x, 0.0f, 0.0f);
            moveSpeed = 0.0f;

            //一番奥のページまで行ったら
            if (nowPage == helpPageMax)
            {
                if (PlayerPrefs.HasKey("Help") == false)
                {
                    // Only the first completion stores the key and enables these elements; later
                    // runs just destroy the overlay.
                    PlayerPrefs.SetInt("Help", 1);

                    GameObject.Find("Background").GetComponent<Image>().enabled = true;
                    GameObject.Find("Fill").GetComponent<Image>().enabled = true;
                    GameObject.Find("Image").GetComponent<Image>().enabled = true;
                    GameObject.Find("NowGatyaMoney").GetComponent<Text>().enabled = true;
                    GameObject.Find("NowMoney").GetComponent<Text>().enabled = true;
                }

                Destroy(gameObject);
            }
        }

        transform.localPosition = pos;

        //最後のページなら処理を返して操作はできないようにしてしまう
        if (nowPage == helpPageMax)
        {
            return;
        }

        //タップしたとこの場所
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(transform.localPosition);
        //Camera.main.ScreenToWorldPointをすることでワールド座標に変換できる
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        //座標を保存
        touchPosition = worldPoint;

        //押した時
        TapButtonDawn();

        //スワイプ判定
        TapButton();

        //マウスボタンを離したら
        if (Input.GetMouseButtonUp(0) && isStartPosition == true)
        {
            if (isSwipe == true)
            {
                isSwipe = false;
                //ページをスワイプする
                AddPage();
            }
            else
            {//タップしたときページが増える
                // A tap without a drag moves forward, up to the last page, which then closes the
                // help.
                if (nowPage < helpPageMax)
                {
                    nowPage += 1;
                    soundManagerScript.PlaySE(SoundManager.SE.PAGE_HELP_SHOP);
                }
            }
        }

    }

    //押した時
    void TapButtonDawn()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //touchStartPositionにtouchPotionの地点を入れる
            touchStartPosition = touchPosition;
        }
    }

    void TapButton()
    {
        if (Input.GetMouseButton(0))
        {
            //タップしたとこの場所
            if (Mathf.Abs(touchPosition.x - touchStartPosition.x) < 60.0f)
            {
                isSwipe = false;
            }
            else
            {
                isSwipe = true;
            }
        }
    }

    void AddPage()
    {
        // A positive start-minus-current value means the finger moved left, so the next page is
        // shown, and a rightward drag goes back. Equal x changes nothing.
        if (touchStartPosition.x - touchPosition.x < 0.0f)
        {
            if (nowPage > 0)
            {
                nowPage--;
            }
        }
        else if (touchStartPosition.x - touchPosition.x > 0.0f)
        {
            if (nowPage < helpPageMax)
            {
                nowPage++;
            }
        }

        // The page sound plays even when the page was already at a limit.
        soundManagerScript.PlaySE(SoundManager.SE.PAGE_HELP_SHOP);
    }
}
