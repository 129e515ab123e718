/*
 * Pages a zukan or shop strip horizontally in 640-unit steps, easing its local x toward nowPage *
 * -640 each frame. Update moves the strip, converts the mouse to a world point, lets TapButtonDawn
 * remember a pressed icon and lets TapButton detect a swipe. On release it turns the page unless
 * the press and the release hit the same icon. Other code drives it through SetNowPage, GetNowPage
 * and SetIsDetailWindow; an open detail window pauses paging and disables the scroll bar collider.
 * Every page change reinitializes all LightObj objects.
 */
using UnityEngine;

public class PageManager : MonoBehaviour
{
    //現在のページ数
    int nowPage;

    //図鑑ズーム用によみとったオブジェクトを保持させておく
    GameObject hitObjData;
    //移動中かどうか
    bool isSwipe;

    //リールが移動するスピード
    float moveSpeed = 0.0f;
    //詳細ウィンドウを出してるかどうかの判定
    bool isDetailWindow;

    //図鑑のページの数
    int zukanPageMax;

    //moveTheTimeはどれだけのスピードで移動するか
    float moveTime = 0.25f;

    //図鑑ならtrue, ショップならfalse
    public bool isZukanUi = true;

    //scrollColliderScriptの操作に使う
    ScrollBarCollider scrollColliderScript;

    //タップしたとこの場所
    Vector2 touchPosition = Vector2.zero;
    //最初にタップし始めた場所
    Vector2 touchStartPosition = Vector2.zero;

    //SE再生用のスクリプト
    SoundManager soundManagerScript;
    //backkeyをしたか

    IconManager iconManagerScript;

    void Start ()
    {
        soundManagerScript = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        iconManagerScript = GameObject.Find("IconManager").GetComponent<IconManager>();

        scrollColliderScript = GameObject.Find("cmn_scrollbar01").GetComponent<ScrollBarCollider>();

        // The zukan has 16 pages. The shop has 9 and opens on the first page whose shop state is
        // OPEN, staying at 0 when none is.
        if (isZukanUi)
        {
            zukanPageMax = 16;
        }
        else
        {
            //ショップのページ数
            zukanPageMax = 9;

            for (int i = 0; i < 9; i++)
            {
                if (GameObject.Find("GameManager").GetComponent<GameManager>().GetShopState(i) == GameManager.SHOP_STATE.OPEN)
                {
                    nowPage = i;
                    break;
                }
            }
        }
    }

    void Update ()
    {
        // While the detail window is open or the back key state is set, the strip neither moves
        // nor reads input.
        if (isDetailWindow||iconManagerScript.GetIsBackKey()) return;

        Vector3 pos = transform.localPosition;
        // Same proportional ease as the help overlay, where each frame covers remaining distance *
        // deltaTime / 0.25, but this target ignores the camera position.
        moveSpeed = Vector3.Distance(new Vector3(nowPage * -640, 0.0f, 0.0f), pos) / moveTime;
        Vector3 dir = (new Vector3(nowPage * -640, 0.0f, 0.0f) - pos);
        dir.Normalize();
        pos += dir * moveSpeed * Time.deltaTime;

        //位置が限りなく目標地点に近づいたら
        if (Vector3.Distance(pos, new Vector3(nowPage * -640, 0.0f, 0.0f)) < 1.0f)
        {
            pos = new Vector3(nowPage * -640, 0.0f, 0.0f);
            moveSpeed = 0.0f;
        }

        transform.localPosition = pos;

        //タップしたとこの場所
        Vector3 temp = Camera.main.WorldToScreenPoint(transform.localPosition);
        //Camera.main.ScreenToWorldPointをすることでワールド座標に変換できる
        Vector3 tempSceenPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, temp.z));
        //座標を保存
        touchPosition = tempSceenPoint;

        //押した時
        TapButtonDawn();

        //タップした時
        TapButton();

        //マウスボタンを離したら
        if (Input.GetMouseButtonUp(0) && isSwipe)
        {
             // Only a release after a detected swipe reaches here, so a plain tap never turns the
             // page.
             isSwipe = false;

            //タップしたものが図鑑のオブジェクトだった場合
            Collider2D[] hitCol = Physics2D.OverlapPointAll(touchPosition);
           
            // If the release lands on the same icon that was pressed, the page stays; any other
            // hit falls through to AddPage.
            if (hitCol.Length > 0)
            {
                foreach (Collider2D hitData in hitCol)
                {
                    if (hitData.tag == "ZukanObject" || hitData.tag == "JumpIcon")
                    {                     //押し始めたオブジェクトとタップしたオブジェクトが同じだった場合
                        if (hitObjData == hitData.gameObject)
                        {
                            hitObjData = null;
                            Debug.Log("aikon");
                            return;
                        }
                       
                    }
                    
                }

            }
          
            //ページをスワイプする
             AddPage();
             hitObjData = null;
        }

 

    }

    //押した時
    void TapButtonDawn()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //touchStartPositionにtouchPotionの地点を入れる
            touchStartPosition = touchPosition;
            // Cleared first so a press on empty space never reuses an earlier icon.
            hitObjData = null;

            //図鑑のアイコンを持ってきて保存させておく
            Collider2D[] hitCol = Physics2D.OverlapPointAll(touchPosition);
            // When several tagged colliders overlap, the last one in the returned array wins.
            if (hitCol.Length > 0)
            {
                foreach (Collider2D hitData in hitCol)
                {
                    if (hitData.tag == "ZukanObject")
                    {
                        hitObjData = hitData.gameObject;
                    }
                    else if (hitData.tag == "JumpIcon")
                    {
                        hitObjData = hitData.gameObject;
                    }

                }

            }

        }
    }

    //タップした時　スワイプかどうか
    void TapButton()
    {
        if (Input.GetMouseButton(0))
        {
            //タップしたとこの場所
            if (Mathf.Abs(touchPosition.x - touchStartPosition.x) < 60.0f)
            {
                isSwipe = false;
                // While the drag stays under 60 units, the start point follows the finger, so a
                // swipe needs a jump of 60 or more from the previous frame's position. For
                // example, 70 units in one frame counts, while 10 units per frame never does. Once
                // isSwipe is set, the start stops moving.
                touchStartPosition = touchPosition;
            }
            else
            {
                isSwipe = true;
            }
        }
    }

    //ページ移動
    void AddPage()
    {
        // Dragging right goes back a page and dragging left goes forward, clamped to 0 and
        // zukanPageMax - 1; the light reset and sound happen only when the page actually changes.
        if (touchStartPosition.x - touchPosition.x < 0.0f)
        {
            if (nowPage > 0)
            {
                nowPage--;
                SetLightSwing();
                PlayeSe();
            }
        }
        else if (touchStartPosition.x - touchPosition.x > 0.0f)
        {
            if (nowPage < zukanPageMax - 1)
            {
                nowPage++;
                SetLightSwing();
                PlayeSe();
            }
        }
    }

    //ページ移動した時の音をならす
    public void PlayeSe()
    {
        if (!isZukanUi)
        {
            soundManagerScript.PlaySE(SoundManager.SE.PAGE_HELP_SHOP);
        }
        else
        {
            soundManagerScript.PlaySE(SoundManager.SE.PAGE_ZUKAN);
        }
    }

    //詳細ウィンドウの状態
    public bool GetIsDetailWindow()
    {
        return isDetailWindow;
    }
    /// <summary>
    /// Opening disables the scroll bar collider; closing re-enables it and destroys any
    /// ZukanTextGrp.
    /// </summary>
    public void SetIsDetailWindow(bool setState)
    {
        isDetailWindow = setState;
        if (!setState)
        {
            scrollColliderScript.SetCollider(true);

            if (GameObject.Find("ZukanTextGrp") != null)
            {
                 Destroy(GameObject.Find("ZukanTextGrp"));
            }
        }
        else
        {
            if (scrollColliderScript != null)
            {
                scrollColliderScript.SetCollider(false);
            }
        }
    }

    //ページ数を返す
    public int GetNowPage()
    {
        return nowPage;
    }

    //ページ数代入
    public void SetNowPage(int setPage)
    {
        // There is no range check, so callers must pass a page from 0 to zukanPageMax - 1.
        nowPage = setPage;
        SetLightSwing();
    }
    public void SetNowPage(PAGE_TYPE setPage)
    {
        SetNowPage((int)setPage);
    }

    //図鑑のカテゴリの最初のページ
    public enum PAGE_TYPE
    {
        /// <summary>
        /// Values are page indices passed straight to SetNowPage; for example, LETTER moves to page
        /// 9.
        /// </summary>
        GOODS = 3,
        MEMORIE = 8,
        LETTER = 9,
        RARE_STAR = 11,
    }

    void SetLightSwing()
    {
        // Re-runs Init on every object tagged LightObj.
        GameObject[] lightObjData = GameObject.FindGameObjectsWithTag("LightObj");
        foreach (GameObject gameObj in lightObjData)
        {
            gameObj.GetComponent<LightObj>().Init();
        }
    }

}
