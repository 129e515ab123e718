/*
 * Spawns character prefabs by a weighted random draw and keeps a running count of them per screen
 * side. A spawn first picks a rarity tier from normalRate, rareRate and hyperRate, then EntryGaki
 * fills the RandomEntry pool with matching CharaInfo entries that pass the purchase-type and day
 * filters, and the id drawn from that pool selects the prefab to instantiate. GetRandomScreenPoint
 * chooses the side and bumps leftGakiCount or rightGakiCount, and those counters gate every later
 * spawn against the two caps. During fever, Update spawns on its own timer for 15 seconds. Save
 * and Load carry the counters, tap counts and each tagged object's state through PlayerPrefs.
 */
using UnityEngine;
using System;

public class CharaCreateManager : MonoBehaviour {
    /// <summary>
    /// The three rates are relative weights, not percentages: with 70/20/10 the draw is Range(0,
    /// 100), where 0–69 gives NORMAL, 70–89 RARE and 90–99 HYPER_RARE.
    /// </summary>
    public int normalRate = 70;//生成レア度の最大数
    public int rareRate = 20;
    public int hyperRate = 10;
    /// <summary>
    /// Several getters index this array directly by id, and EntryGaki passes the array index to
    /// ZukanManager.IsGet, so lookups agree only while each entry's id equals its position.
    /// </summary>
    public CharaInfo[] CharaInfoList = new CharaInfo[CHARINFO_MAX];
    public const int CHARINFO_MAX = 27;
    /// <summary>
    /// Filled lazily by SetScript together with the other three manager references; while it is
    /// null, all four are treated as unset.
    /// </summary>
    private RandomEntry RandomEntryScript;//使いまわす用
    /// <summary>
    /// One prefab per CharaInfoList slot; spawning instantiates by the slot whose id matched, while
    /// Load instantiates by the saved id directly.
    /// </summary>
    public GameObject[] createGakiObj = new GameObject[CHARINFO_MAX];

    public Sprite[] kareGakiSprite = new Sprite[CHARINFO_MAX];

    /// <summary>
    /// Spawning stops only when both sides are at their caps; a full side just sends the new
    /// character to the other side.
    /// </summary>
    public int leftGakiCreateMax = 24;//左画面に生成する最大家畜数
    public int rightGakiCreateMax = 14;//右画面に生成する最大家畜数

    private const int FAV_DAY_MAX = 3;
    private const int FAV_SHIIRE_MAX = 5;

    private GameManager gameManagerScript;
    private ExecManager execManagerScript;//家畜数カウント管理用

    /// <summary>
    /// Raised by one in GetRandomScreenPoint on every spawn; AddGakiCreateCount also takes negative
    /// values to lower them, and Load rebuilds them from saved data.
    /// </summary>
    private int leftGakiCount = 0;
    private int rightGakiCount = 0;

    private ZukanManager zukanManagerScript;

    /// <summary>
    /// Warashi compares this against ExecManager.GetElapseSecFromEnd() to switch a character into
    /// its Kare sprite.
    /// </summary>
    public const double kareChangeTime = 50400;//14時間

    private bool isFever;
    /// <summary>
    /// Seconds since the last fever spawn, compared against feverRate.
    /// </summary>
    private float feverCreateCount;
    public float feverRate = 0.5f;//何秒に一匹家畜が作られるか

    /// <summary>
    /// Seconds since fever began; Update ends fever once it reaches 15.
    /// </summary>
    private float feverCount;

    /// <summary>
    /// Per-id tap counts, capped at 10000 by AddTapNum and stored under "gakiTapNum" plus the
    /// index.
    /// </summary>
    public int[] tapNum = new int[CHARINFO_MAX];

    /// <summary>
    /// Serializable so the CharaInfoList array can be filled in the Unity inspector.
    /// </summary>
    [Serializable]
    public class CharaInfo {
        public int id;//キャラクターidここが同時に添えがらも番号になるから不要な試練来ないように注意・
        public RARE_TYPE rareType;//レア度
        /// <summary>
        /// Relative weight handed to RandomEntry.Add when the entry enters the draw.
        /// </summary>
        public int weight;//重み付き抽選の配分
        public GameManager.DAYS fav_day;//どんな曜日にでてきやすい・すごく出やすいか
        /// <summary>
        /// A negative value keeps the entry out of every draw; otherwise the entry passes this
        /// filter when it is 100, when it equals ExecManager.GetID(), or when ZukanManager already
        /// reports the entry as IsGet.
        /// </summary>
        public int fav_ShiireType;//何の仕入のときに出やすい//100はすべて出す
        public int createCoinNum;

    }

    public enum RARE_TYPE {
        NORMAL,
        RARE,
        HYPER_RARE,
    }

    // Use this for initialization
    void Start () {
        //ExecManager.csのSend4ExecMessage()メソッドで、ownerInstanceとして自分の実態を登録する
        GameObject.Find("ExecManager").GetComponent<ExecManager>().SetExecObject(this.gameObject);
        SetScript();
    }

    private void SetScript() {
        if (RandomEntryScript == null) {
            RandomEntryScript = GameObject.Find("RandomEntry").GetComponent<RandomEntry>();
            gameManagerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
            execManagerScript = GameObject.Find("ExecManager").GetComponent<ExecManager>();
            zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
        }
    }

    /// <summary>
    /// Both timers restart, so calling this during a running fever extends it to a fresh 15
    /// seconds.
    /// </summary>
    public void SetIsFever() {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.FEVER, true);
        isFever = true;
        feverCreateCount = 0.0f;
        feverCount = 0.0f;
        if (execManagerScript.IsFinish()) {
            execManagerScript.SetExecID(0);
        }
    }
    public bool GetIsfever() {
        return isFever;
    }

    public float GetFeverCount() {
        return feverCount;
    }

    // Update is called once per frame
    void Update() {
        // Worked example: with feverRate 0.5 at 60 fps, feverCreateCount exceeds 0.5 after about
        // 31 frames, one character spawns, and the count restarts; that gives roughly 30 spawns
        // over the 15 seconds if neither cap is reached.
        if (isFever) {
            feverCount += Time.deltaTime;
            // The rest of the block still runs on the frame fever ends, so one last spawn can
            // happen on that frame.
            if(feverCount >= 15.0f) {
                isFever = false;
                // The VIP track plays only when isVIP, the BGM option and isVipBGM are all true;
                // every other combination returns to MAIN.
                if (GameManager.isVIP) {
                    if (GameObject.Find("OptionManager").GetComponent<OptionManager>().GetIsBgm()) {
                        if (GameManager.isVipBGM) {
                            GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.VIP, true);
                        } else {
                            GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
                        }
                    } else {
                        GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
                    }
                } else {
                    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayBGM(SoundManager.BGM.MAIN, true);
                }
            }
            if (GetGakiCreateCount(false) >= rightGakiCreateMax && GetGakiCreateCount(true) >= leftGakiCreateMax) {//作られすぎてたら処理しない
                return;
            }
            // The check runs before the increment and is strict, so a spawn happens on the first
            // frame after the count has passed feverRate.
            if (feverCreateCount > feverRate) {
                NormalExecCreate();
                feverCreateCount = 0.0f;
            }
            feverCreateCount += Time.deltaTime;
        }
    }
    /// <summary>
    /// 0日なら初仕入、それ以外はその日に合わせた仕入を生成
    /// </summary>
    private void Exec() {
        // Timed spawning is skipped during fever, because Update spawns on its own schedule then.
        if (GetGakiCreateCount(false) >= rightGakiCreateMax && GetGakiCreateCount(true) >= leftGakiCreateMax) {//作られすぎてたら処理しない
            return;
        }
        if (isFever) {
            return;
        }

        NormalExecCreate();


    }

    /// <summary>
    /// Each call starts from RandomEntry.Init, so the pool holds only this draw's entries; the side
    /// counter changes only once an entry has been found.
    /// </summary>
    private void NormalExecCreate() {
        //ここで更新、初期化
        RandomEntryScript.Init();

        //ランダムでレア度抽選
        int nowRare = UnityEngine.Random.Range(0, normalRate + rareRate + hyperRate);


        RARE_TYPE entryType = RARE_TYPE.NORMAL;
        if (nowRare < normalRate) {
            entryType = RARE_TYPE.NORMAL;
        } else if (nowRare < normalRate + rareRate) {
            entryType = RARE_TYPE.RARE;
        } else {
            entryType = RARE_TYPE.HYPER_RARE;
        }

        //ランダムエントリーの抽選を使っていこう（抽選欄）
        //登録ステップ
        EntryGaki(entryType);

        // A negative id is taken as a failed draw, and NORMAL entries are added and drawn again;
        // Init is not called in between, so they join whatever the first EntryGaki call added.
        int id = RandomEntryScript.Get();

        if (id < 0) {
            EntryGaki(RARE_TYPE.NORMAL);
            Debug.Log("抽選しなおします");
            id = RandomEntryScript.Get();
        }

        //抽選されたやつを実体化
        int createGakiIndex = -1;

        // The loop does not break, so if two entries share an id the last one wins.
        for (int i = 0; i < CharaInfoList.Length; i++) {
            if (CharaInfoList[i].id == id) {
                createGakiIndex = i;
            }
        }
        //家畜が抽選されなかった時用
        if (createGakiIndex == -1) {
            Debug.Log("生成するキャラがだれもいないから処理をおこないません\nちゃんと対応する仕入のタイプを設定してください！！");
            return;
        }

        //								↓id0番目のやつが格納されている
        GameObject newGakiObject = Instantiate(createGakiObj[createGakiIndex]);
        // SetScreenPoint must come before SetInit, because Warashi.SetInit reads the side to
        // choose its placement range.
        newGakiObject.SendMessage("SetScreenPoint", GetRandomScreenPoint());//まず親から指令
        newGakiObject.SendMessage("SetInit", id);
        newGakiObject.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
        Debug.Log(createGakiIndex + "の配列の子供を生成しました");
    }

    /// <summary>
    /// ロードされて生成されるとき
    /// </summary>
    public void ExecFromLoad() {
        // Spawns the same way as NormalExecCreate but ignores fever, calls SetScript itself
        // because it can run before Start, and marks the object as loaded.
        if (GetGakiCreateCount(false) >= rightGakiCreateMax && GetGakiCreateCount(true) >= leftGakiCreateMax) {//作られすぎてたら処理しない
            return;
        }
        SetScript();//これより先にOnApplicationPause()とか呼ばれたらやばたん

        //ここで更新、初期化
        RandomEntryScript.Init();

        //ランダムでレア度抽選
        int nowRare = UnityEngine.Random.Range(0, normalRate + rareRate + hyperRate);


        RARE_TYPE entryType = RARE_TYPE.NORMAL;
        if (nowRare < normalRate) {
            entryType = RARE_TYPE.NORMAL;
        } else if (nowRare < normalRate + rareRate) {
            entryType = RARE_TYPE.RARE;
        } else {
            entryType = RARE_TYPE.HYPER_RARE;
        }

        //ランダムエントリーの抽選を使っていこう（抽選欄）
        //登録ステップ
        EntryGaki(entryType);

        int id = RandomEntryScript.Get();

        if (id < 0) {
            EntryGaki(RARE_TYPE.NORMAL);
            Debug.Log("抽選しなおします");
            id = RandomEntryScript.Get();
        }

        //抽選されたやつを実体化
        int createGakiIndex = -1;

        for (int i = 0; i < CharaInfoList.Length; i++) {
            if (CharaInfoList[i].id == id) {
                createGakiIndex = i;
            }
        }
        //家畜が抽選されなかった時用
        if (createGakiIndex == -1) {
            Debug.Log("生成するキャラがだれもいないから処理をおこないません\nちゃんと対応する仕入のタイプを設定してください！！");
            return;
        }

        //								↓id0番目のやつが格納されている
        GameObject newGakiObject = Instantiate(createGakiObj[createGakiIndex]);
        bool isLeftScreen = GetRandomScreenPoint();
        newGakiObject.SendMessage("SetScreenPoint", isLeftScreen);//まず親から指令
        // SetIsLoad has to arrive before SetInit: Warashi.SetInit uses the on-screen load ranges
        // and goes straight to SET_MOVE_POINT only when isLoad is already set.
        newGakiObject.SendMessage("SetIsLoad");
        newGakiObject.SendMessage("SetInit", id);
        newGakiObject.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
        Debug.Log(createGakiIndex + "の配列の子供を生成しました");
    }

    /// <summary>
    /// どちらの画面に生成するか決める
    /// </summary>
    private bool GetRandomScreenPoint() {
        // The side is a coin flip; if that side is full it switches to the other side without
        // checking it again. Callers first make sure both sides are not full. Example: left at
        // 24/24 and right at 3 always yields right.
        bool isLeft = true;
        if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f) {
            isLeft = false;
        }


        if (isLeft == false) {
            if (GetGakiCreateCount(isLeft) >= rightGakiCreateMax) {
                isLeft = true;
            }
        } else {
            if (GetGakiCreateCount(isLeft) >= leftGakiCreateMax) {
                isLeft = false;
            }
        }
        // Calling this reserves the slot, so it must be called exactly once per character that is
        // actually created.
        AddGakiCreateCount(isLeft, 1);
        return isLeft;
    }

    /// <summary>
    /// ここでその日に沿ったキャラクターのみ登録する
    /// </summary>
    /// <param name="rateType"></param>
    private void EntryGaki(RARE_TYPE rateType) {
        // An entry joins the pool only when its rarity matches, the purchase-type check passes,
        // and its fav_day is ALL or today; an entry ZukanManager reports as IsGet skips both the
        // purchase-type and day checks, but not the rarity or negative-type checks.
        for(int i = 0; i < CharaInfoList.Length; i++) {
            if (CharaInfoList[i].rareType == rateType) {//指定されたレア度に該当する家畜を抽選対象に加える
                bool favShiire = false;
                if(CharaInfoList[i].fav_ShiireType >= 0) {
                    if(zukanManagerScript.IsGet(i) || CharaInfoList[i].fav_ShiireType == 100 || execManagerScript.GetID() == CharaInfoList[i].fav_ShiireType) {//初期値なら直接
                        favShiire = true;
                    }
                }

                if (favShiire) {
                    if (CharaInfoList[i].fav_day == GameManager.DAYS.ALL || CharaInfoList[i].fav_day == gameManagerScript.GetNowDay() || zukanManagerScript.IsGet(i)) {//ウィークリー以上の条件で削れるやつはそれで削る
                        RandomEntryScript.Add(CharaInfoList[i].id, CharaInfoList[i].weight);
                    }
                }

            }
        }

    }

    public int GetFavDay(int id) {
        return (int)CharaInfoList[id].fav_day;
    }

    public int GetFavShiire(int id) {
        return CharaInfoList[id].fav_ShiireType;
    }

    public void AddGakiCreateCount(bool isLeft, int addNum) {
        if (!isLeft) {//右画面に生成するなら
            rightGakiCount += addNum;
        } else {//左画面に生成するなら
            leftGakiCount += addNum;
        }
    }//addNumはマイナスの場合減らす

    public int GetGakiCreateCount(bool isLeft) {
        if (!isLeft) {//右画面に生成するなら
            return rightGakiCount;
        } else {//左画面に生成するなら
            return leftGakiCount;
        }
    }

    public Sprite GetKareSprite(int id) {
        return kareGakiSprite[id];
    }

    /// <summary>
    /// Example: 9999 rises to 10000, and every later tap leaves it at 10000.
    /// </summary>
    public void AddTapNum(int id) {
        tapNum[id]++;
        if(tapNum[id] > 10000) {
            tapNum[id] = 10000;
        }
    }

    public int GetTapNum(int id) {
        return tapNum[id];
    }

    public int GetCreateCoinNum(int id) {
        return CharaInfoList[id].createCoinNum;
    }

    /// <summary>
    /// Load reads back exactly leftGakiCount + rightGakiCount slots, so the saved slots line up
    /// only when the number of tagged objects matches those two counters together.
    /// </summary>
    public void Save() {
        PlayerPrefs.SetInt("leftGakiCount", leftGakiCount);
        PlayerPrefs.SetInt("rightGakiCount", rightGakiCount);
        for(int i = 0; i < tapNum.Length; i++) {
            PlayerPrefs.SetInt("gakiTapNum" + i.ToString(), tapNum[i]);
        }
        GameObject[] gakiObject = GameObject.FindGameObjectsWithTag("Gaki");
        int saveIndex = 0;
        foreach (GameObject gaki in gakiObject) {//すきなぴー広場と家畜の数は同じはず
            // Each object writes its side, Kare flag and id under keys suffixed with the slot
            // index, numbered 0 to n-1 in FindGameObjectsWithTag order.
            gaki.SendMessage("Save", saveIndex);
            saveIndex++;
        }
    }

    public void Load() {
        // Without saved counters nothing is recreated and both sides start empty.
        if (PlayerPrefs.HasKey("leftGakiCount")) {//時計止められたらやばバ
            leftGakiCount = PlayerPrefs.GetInt("leftGakiCount");
            rightGakiCount = PlayerPrefs.GetInt("rightGakiCount");

            int totalGakiNum = leftGakiCount + rightGakiCount;

            Debug.Log("ごうけい" + totalGakiNum);


            //左右の家畜数チェックよう
            int rightNum = 0;
            int leftNum = 0;
            // Recreates one object per saved slot, sending side, SetIsLoad and id in the order
            // Warashi.SetInit needs, while counting how many land on each side.
            for (int i = 0; i < totalGakiNum; i++) {
                GameObject newGakiObject = Instantiate(createGakiObj[PlayerPrefs.GetInt("myId" + i.ToString())]);
                if (PlayerPrefs.GetInt("isLeft" + i.ToString()) == 1) {
                    newGakiObject.SendMessage("SetScreenPoint", true);
                    leftNum++;
                } else {
                    newGakiObject.SendMessage("SetScreenPoint", false);
                    rightNum++;
                }
                newGakiObject.SendMessage("SetIsLoad");
                newGakiObject.SendMessage("SetInit", PlayerPrefs.GetInt("myId" + i.ToString()));
                newGakiObject.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
                if (PlayerPrefs.GetInt("isKare" + i.ToString()) == 1) {
                    newGakiObject.SendMessage("OnIsKare");
                }
            }

            

            // The saved counters are compared with the sides found in the slots. If either counter
            // is negative, it is zeroed and everything is rebuilt on the other side from the first
            // slots; in any other mismatch, both counters are zeroed and all objects are
            // destroyed. Example: counters left 2, right 3, but three slots say left gives the
            // else branch and an empty field.
            if(leftGakiCount != leftNum || rightGakiCount != rightNum) {
                if (leftGakiCount < 0) {
                    leftGakiCount = 0;
                    // Destroy takes effect at the end of the frame, so the objects created just
                    // above are among those found here.
                    foreach (GameObject gaki in GameObject.FindGameObjectsWithTag("Gaki")) {//読込み済みは作り直す
                        Destroy(gaki);
                    }
                    if(rightGakiCount > 0) {
                        for (int i = 0; i < rightGakiCount; i++) {
                            GameObject newGakiObject = Instantiate(createGakiObj[PlayerPrefs.GetInt("myId" + i.ToString())]);
                            newGakiObject.SendMessage("SetScreenPoint", false);
                            newGakiObject.SendMessage("SetIsLoad");
                            newGakiObject.SendMessage("SetInit", PlayerPrefs.GetInt("myId" + i.ToString()));
                            newGakiObject.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
                            if (PlayerPrefs.GetInt("isKare" + i.ToString()) == 1) {
                                newGakiObject.SendMessage("OnIsKare");
                            }
                        }
                    } else {
                        rightGakiCount = 0;
                    }
                } else if (rightGakiCount < 0) {
                    rightGakiCount = 0;
                    foreach (GameObject gaki in GameObject.FindGameObjectsWithTag("Gaki")) {//読込み済みは作り直す
                        Destroy(gaki);
                    }
                    if (leftGakiCount > 0) {
                        for (int i = 0; i < leftGakiCount; i++) {
                            GameObject newGakiObject = Instantiate(createGakiObj[PlayerPrefs.GetInt("myId" + i.ToString())]);
                            newGakiObject.SendMessage("SetScreenPoint", true);
                            newGakiObject.SendMessage("SetIsLoad");
                            newGakiObject.SendMessage("SetInit", PlayerPrefs.GetInt("myId" + i.ToString()));
                            newGakiObject.transform.SetParent(GameObject.Find("SetColliderGrp").transform);
                            if (PlayerPrefs.GetInt("isKare" + i.ToString()) == 1) {
                                newGakiObject.SendMessage("OnIsKare");
                            }
                        }
                    } else {
                        leftGakiCount = 0;
                    }
                } else {
                    leftGakiCount = 0;
                    rightGakiCount = 0;
                    GameObject[] gakiObject = GameObject.FindGameObjectsWithTag("Gaki");
                    foreach (GameObject gaki in gakiObject) {//すきなぴー広場と家畜の数は同じはず
                        Destroy(gaki);
                    }
                }
                
            }
            // Tap counts are restored only when saved counters exist; PlayerPrefs.GetInt gives 0
            // for a missing key.
            for (int i = 0; i < tapNum.Length; i++) {
                tapNum[i] = PlayerPrefs.GetInt("gakiTapNum" + i.ToString());
            }
        } else {
            leftGakiCount = 0;
            rightGakiCount = 0;
        }
    }
}
