/*
 * Spawns tappable memory objects into ten fixed slots, choosing each one by weighted random draw
 * from a table whose rows unlock by tap counts and collection progress. CreateOmoide builds the
 * RandomEntry pool, draws an id and places it in the first free slot, telling the object its slot
 * index. SubOmoideCount frees a slot by that index. AddTapNum counts taps per memory and
 * periodically drops gacha coins, and the getters expose the same tap progress and letter data.
 * Save and Load persist counts, taps and slot contents in PlayerPrefs; Load either restores slots
 * or starts the exec flow when no save exists.
 */
using UnityEngine;

public class OmoideCreateManager : MonoBehaviour
{
    //一度に作れる思い出の量
    public const int CreateMax = 10;

    //ガチャコイン作成までのカウント
    int gatyaCoinCreateCount = 0;

    //今回作るオブジェクト
    RandomEntry RandomEntryScript = null;

    //図鑑マネージャー
    ZukanManager zukanManagerScript;

    //exec管理
    ExecManager execManagerScript;

    //Prefab-----------------
    public GameObject createOmoideObj;
    public GameObject createGatyaCoinObj;

    //------------定数--------------
    const int omoideMax = 9;
    /// <summary>
    /// Length of letterInfo.
    /// </summary>
    const int letterMax = 18;
    //------------------------------

    //今作った量
    int omoideCount = 0;
    //思い出ごとのタップされた数
    int[] tapNum = new int[omoideMax];

    //ガチャコイン数
    public int gatyaCoinCreateNum = 24;

    //思い出情報
    [System.Serializable]
    public class OmoideInfo
    {
        //1回タップでどの思い出が作られるのか
        public int omoideId;
        //タップ数補正１
        public int countOmoideId1;
        //タップ数
        public int sumTapNum;
        //商品取得数
        public int goodsLimitGetNum = 0;
        //ウエイト
        public int weight;
    }

    //文情報
    [System.Serializable]
    public class LetterInfo
    {
        //限定出した思い出id１
        //タップ数を満たしている事前条件がある。
        public int limitOmoideId1;
        //タップ数
        public int sumTapNum;
        //出る文章id
        public int getLetterId;
    }

    /// <summary>
    /// Filled in the Inspector; every row is scanned by CreateOmoide, and the getters index it by
    /// id minus 72.
    /// </summary>
    public OmoideInfo[] omoideInfo = new OmoideInfo[omoideMax];
    /// <summary>
    /// GetLetterId indexes this by id minus 72, while IsAddLetter uses its argument as the index
    /// directly.
    /// </summary>
    public LetterInfo[] letterInfo = new LetterInfo[letterMax];

    //思い出を作る可能性のある場所
    //作ったとこにチェックが入る。いなくなるとチェックは外れる。
    bool[] isCreatePoint = new bool[CreateMax];
    //セーブ用。誰をセッティングされたか
    int[] isCreatePointId = new int[CreateMax];
    //オブジェクトのポジション
    public GameObject[] omoideCreatePointObj = new GameObject[CreateMax];

    /// <summary>
    /// Caches RandomEntry and ZukanManager; CreateOmoide repeats these lookups if they are still
    /// null when it runs.
    /// </summary>
    private void Start()
    {
        if (RandomEntryScript == null)
        {
            RandomEntryScript = GameObject.Find("RandomEntry").GetComponent<RandomEntry>();
        }

        zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
    }

    /// <summary>
    /// Exec and ExecFromLoad both run a single creation attempt.
    /// </summary>
    void Exec()
    {
        //よばれたら
        CreateOmoide();
    }

    public void ExecFromLoad()
    {
        //よばれたら
        CreateOmoide();
    }

    //思い出作成に行くか、行かぬか
    void CreateOmoide()
    {
        //10個作っていれば作成はしません。
        if (omoideCount >= CreateMax)
        {
            return;
        }

        if (RandomEntryScript == null)
        {
            RandomEntryScript = GameObject.Find("RandomEntry").GetComponent<RandomEntry>();
        }

        if (zukanManagerScript == null)
        {
            zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();
        }

        //ランダム数を初期化、今回の思い出作成基準を作る
        RandomEntryScript.Init();

        //思い出テーブルをスキャン
        for (int i = 0; i < omoideInfo.Length; i++)
        {
            // countTapNum is the tap total of the row's prerequisite memory, or 0 when
            // countOmoideId1 is negative. For example, countOmoideId1 73 with tapNum[1] = 5 gives
            // 5, which unlocks a row whose sumTapNum is 5 or less. A row with no prerequisite and
            // sumTapNum 0 is always a candidate.
            int countTapNum = 0;

            //思い出作る可能性のあるものをRandomEntryに追加する
            if (omoideInfo[i].countOmoideId1 >= 0)
            {
                countTapNum += tapNum[omoideInfo[i].countOmoideId1 - 72];
            }

            //必要タップ数を満たしている場合、次の思い出が追加される。
            if (omoideInfo[i].sumTapNum <= countTapNum)
            {
                // A row with goodsLimitGetNum of 0 or less needs only the tap condition.
                if (omoideInfo[i].goodsLimitGetNum <= 0)
                {
                    //新規追加
                    //RandomEntryに追加されるのは思い出のId、ウエイトが追加されるよ
                    RandomEntryScript.Add(omoideInfo[i].omoideId, omoideInfo[i].weight);
                }
                else
                {
                    int getCount = 0;

                    // Counts how many of the 45 collection ids 27 through 71 are obtained; the row
                    // joins the pool only when this reaches goodsLimitGetNum.
                    for (int j = 27; j <= 71; j++)
                    {
                        if (zukanManagerScript.IsGet(j) == true)
                        {
                            getCount += 1;
                            
                        }
                    }

                    if (getCount >= omoideInfo[i].goodsLimitGetNum)
                    {
                        //新規追加
                        //RandomEntryに追加されるのは思い出のId、ウエイトが追加されるよ
                        RandomEntryScript.Add(omoideInfo[i].omoideId, omoideInfo[i].weight);
                    }
                }
            }

        }

        //選ばれたid
        int getId = RandomEntryScript.Get();
        // Maps the drawn id back to its table row. With duplicate ids the last matching row wins,
        // and -1 means no row matched.
        int addTableNum = -1;

        for (int i = 0; i < omoideInfo.Length; i++)
        {
            if (omoideInfo[i].omoideId == getId)
            {
                addTableNum = i;
            }
        }

        if (addTableNum == -1)
        {
            Debug.Log("やばい！");
            // Nothing is spawned or counted when the drawn id is not in the table.
            return;
        }

        //計10個まで作る
        for (int i = 0; i < CreateMax; i++)
        {
            //もしもcreatePointが空いていたら
            if (isCreatePoint[i] == false)
            {
                // Marks the slot taken and records the id so Save can restore it.
                isCreatePoint[i] = true;
                isCreatePointId[i] = getId;
                //思い出を作ります。
                GameObject obj = Object.Instantiate(createOmoideObj, omoideCreatePointObj[i].transform.position, Quaternion.identity);

                // Parented under SetColliderGrp, as Load also does for restored objects.
                obj.transform.SetParent(GameObject.Find("SetColliderGrp").transform);

                // Per-slot draw order and scale form a depth layout: the 0.85-scale slots draw
                // above the 0.65-scale ones, and slots 7 to 9 keep the prefab scale with the
                // highest orders. Load repeats this table, so both must change together.
                switch (i)
                {
                    case 0:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 15;
                        obj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                        break;
                    case 1:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 10;
                        obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                        break;
                    case 2:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 14;
                        obj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                        break;
                    case 3:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 12;
                        obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                        break;
                    case 4:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 16;
                        obj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                        break;
                    case 5:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 13;
                        obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                        break;
                    case 6:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 11;
                        obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                        break;
                    case 7:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 18;
                        break;
                    case 8:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 19;
                        break;
                    case 9:
                        obj.GetComponent<SpriteRenderer>().sortingOrder = 17;
                        break;
                    default:
                        break;
                }

                //Omoideの中にある slot=i ここが作成場所の番号。
                obj.GetComponent<Omoide>().SetInit(getId, i);
                //設置できた思い出の数が増えた
                omoideCount++;

                //もう大丈夫。
                break;
            }
        }
    }


    //思い出作成数をマイナスさせるよ
    public void SubOmoideCount(int createPointIndex)
    {
        //思い出設置数が減った
        omoideCount -= 1;
        //居なくなったら誰かが来れる場所を作ります
        isCreatePoint[createPointIndex] = false;

        // The count is clamped at 0, while the slot flag is cleared whether or not it was set.
        if (omoideCount < 0)
        {
            omoideCount = 0;
        }
    }



    //idとしたいデータを渡すと、そのデータをタップしたデータとして受け入れられるよ。
    //ガチャコインを作るよ
    public void AddTapNum(int id, Vector3 gatyaPosition)
    {
        //omoideId-72を補正して
        //タップされた思い出を補正して計上しています。
        tapNum[id - 72] += 1;

        // Every tap counts toward coins, whichever memory was tapped.
        gatyaCoinCreateCount += 1;

        if (gatyaCoinCreateCount >= gatyaCoinCreateNum)
        {
            //ガチャコインを作ります。
            Instantiate(createGatyaCoinObj, gatyaPosition, Quaternion.identity);

            // VIP players get a second coin at the same position.
            if (GameManager.isVIP == true)
            {
                Instantiate(createGatyaCoinObj, gatyaPosition, Quaternion.identity);
            }

            gatyaCoinCreateCount = 0;
        }
    }

    //LeterIdを渡すよ
    public int GetLetterId(int omoideId)
    {
        // Expects a memory id, converted to a letterInfo index by subtracting 72.
        return letterInfo[omoideId - 72].getLetterId;
    }

    //0と1の出現条件
    public int GetOmoideId(int omoideId, int omoideIdNumber)
    {
        // Only omoideIdNumber 0 is handled and returns the row's prerequisite id; any other value
        // returns -1.
        switch (omoideIdNumber)
        {
            case 0:
                return omoideInfo[omoideId - 72].countOmoideId1;
        }

        return -1;
    }

    //必要タップ数を返す
    public int GetSumTapNum(int omoideId)
    {
        return omoideInfo[omoideId - 72].sumTapNum;
    }

    //思い出の情報取得
    //タップ数の和 - 現在
    public int GetNowSumTapNum(int omoideId)
    {
        // Progress toward the row's requirement, computed like countTapNum in CreateOmoide but
        // capped. For example, sumTapNum 5 with 8 prerequisite taps returns 5, and a row with no
        // prerequisite returns 0.
        int addTapNum = 0;

        if (omoideInfo[omoideId - 72].countOmoideId1 >= 0)
        {
             addTapNum += tapNum[omoideInfo[omoideId - 72].countOmoideId1 - 72];
        }


        //今のタップしたものが必要タップ数を超えていたら必要タップ数を返します
        addTapNum = Mathf.Min(addTapNum, omoideInfo[omoideId - 72].sumTapNum);

        return addTapNum;
    }

    //文章追加-----------------------------------------タップによって出現する文章があるか！
    public bool IsAddLetter(int omoideId)
    {
        //文章を保有しているか
        if (zukanManagerScript.IsGet(letterInfo[omoideId].getLetterId) != true)
        {
            // This local shadows the field, hence this.tapNum below.
            int tapNum = 0;

            // A negative limitOmoideId1 contributes no taps, so such a letter appears only when
            // its sumTapNum is 0 or less.
            if (letterInfo[omoideId].limitOmoideId1 >= 0)
            {

                tapNum += this.tapNum[letterInfo[omoideId].limitOmoideId1 - 72];
            }


            //必要タップ数を満たしているか
            if (letterInfo[omoideId].sumTapNum <= tapNum)
            {//もう大丈夫。
                return true;
            }

            return false;
        }

        return false;
    }

    //セーブをします
    public void Save()
    {

        // Writes omoideCount, gatyaCoinCreateCount, OmoideTapNum0 to 8, isCreatePoint0 to 9 as 1
        // or 0, and isCreatePointId0 to 9; Load reads the same key names.
        PlayerPrefs.SetInt("omoideCount", omoideCount);
        PlayerPrefs.SetInt("gatyaCoinCreateCount", gatyaCoinCreateCount);


        for (int i = 0; i < tapNum.Length; i++)
        {
            PlayerPrefs.SetInt("OmoideTapNum" + i.ToString(), tapNum[i]);
        }

        for (int i = 0; i < CreateMax; i++)
        {
            if (isCreatePoint[i] == true)
            {
                PlayerPrefs.SetInt("isCreatePoint" + i.ToString(), 1);
            }
            else
            {
                PlayerPrefs.SetInt("isCreatePoint" + i.ToString(), 0);
            }

            PlayerPrefs.SetInt("isCreatePointId" + i.ToString(), isCreatePointId[i]);
        }

    }


    //ロードをします
    public void Load()
    {

        // Load needs an ExecOmoideManager object in the scene.
        execManagerScript = GameObject.Find("ExecOmoideManager").GetComponent<ExecManager>();
        //ロード出来なかったらExec
        //ロードが出来たら----------つまり初回プレイしたかどうか。
        if (!PlayerPrefs.HasKey("omoideCount"))
        {
            // With no save, this object is handed to the ExecManager and started with 0 instead of
            // restoring anything.
            execManagerScript.SetExecObject(this.gameObject);
            execManagerScript.StartExec(0);
        }
        else
        {
            //よみこみ
            //自分が作った個数を
            omoideCount = PlayerPrefs.GetInt("omoideCount");
            gatyaCoinCreateCount = PlayerPrefs.GetInt("gatyaCoinCreateCount");

            //タップ数を読み込む
            for (int i = 0; i < tapNum.Length; i++)
            {
                tapNum[i] = PlayerPrefs.GetInt("OmoideTapNum" + i.ToString());

                // Negative stored tap counts are clamped to 0.
                if (tapNum[i] < 0)
                {
                    tapNum[i] = 0;
                }
            }

            for (int i = 0; i < CreateMax; i++)
            {
                // The id is read for every slot, but objects are respawned only where the flag is
                // 1.
                isCreatePointId[i] = PlayerPrefs.GetInt("isCreatePointId" + i.ToString());

                if (PlayerPrefs.GetInt("isCreatePoint" + i.ToString()) == 1)
                {
                    isCreatePoint[i] = true;
                    GameObject obj = Object.Instantiate(createOmoideObj, omoideCreatePointObj[i].transform.position, Quaternion.identity);

                    obj.transform.SetParent(GameObject.Find("SetColliderGrp").transform);

                    // Same slot layout table as in CreateOmoide.
                    switch (i)
                    {
                        case 0:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 15;
                            obj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                            break;
                        case 1:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 10;
                            obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                            break;
                        case 2:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 14;
                            obj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                            break;
                        case 3:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 12;
                            obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                            break;
                        case 4:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 16;
                            obj.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                            break;
                        case 5:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 13;
                            obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                            break;
                        case 6:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 11;
                            obj.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                            break;
                        case 7:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 18;
                            break;
                        case 8:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 19;
                            break;
                        case 9:
                            obj.GetComponent<SpriteRenderer>().sortingOrder = 17;
                            break;
                        default:
                            break;
                    }

                    // The restored object gets its saved id and slot; omoideCount comes from its
                    // own key, not from counting these flags.
                    obj.GetComponent<Omoide>().SetInit(isCreatePointId[i], i);

                }
                else
                {
                    isCreatePoint[i] = false;
                }

            }

        }
    }
}
