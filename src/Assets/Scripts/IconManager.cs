/*
 * Opens and closes one menu window at a time for the menu icons, and hides or restores the HUD
 * around it. iconType holds the open menu, with TYPE_MAX meaning none. Pressing the open menu's
 * icon again closes it, and pressing any other icon replaces the window. The isOptionHelp, isPopup
 * and isBackKey flags are set through the setters and block opening while true. Start must have
 * run before CreateMenuWindow or CloseMenu, which use the objects it looks up. SetAlpha fades the
 * HUD out on open and restores it, including saved icon colors, on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconManager : MonoBehaviour {

    /// <summary>
    /// Values below TYPE_MAX index createUiObj, except OPTION, which opens vipOptionObj instead.
    /// TYPE_MAX is the closed state, set by CloseMenu and returned by GetNowOpenIcon when nothing
    /// is open.
    /// </summary>
    public enum ICON_TYPE
    {
        SIIRE,
        SHOP,
        ZUKAN,
        GATYA,
        OPTION,
        TYPE_MAX
    };

    ICON_TYPE iconType = ICON_TYPE.TYPE_MAX;

    /// <summary>
    /// The live window instance, parented to the main camera and named MenuWindow. It is replaced
    /// by CreateMenuWindow and destroyed by CloseMenu.
    /// </summary>
    GameObject nowWindowData;

    /// <summary>
    /// SnsIcon, for one, clears isPopup and isOpenMenu through the setters. isOpenMenu also decides
    /// whether SetAlpha saves the moving icon colors.
    /// </summary>
    public bool isOpenMenu;
    public bool isOptionHelp;
    public bool isPopup;
    public bool isBackKey;

    public GameObject[] createUiObj;
    public GameObject shiireTextObj;

    SoundManager soundManagerScript;

    GameObject setColliderGrpData;

    public GameObject[] hideObj;
    public GameObject[] graphHideObj;

    public GameObject moneyTextObj;
    public GameObject gatyaCoinTextObj;

    public GameObject[] moveIconObj;
    /// <summary>
    /// Saved colors for the first two moveIconObj entries. SetAlpha hides and restores exactly
    /// these two, so moveIconObj needs at least two elements.
    /// </summary>
    Color[] moveIconColor = new Color[2];

    /// <summary>
    /// Index 0 is the HUD position when no menu is open. Index 1 is used while a menu that shows
    /// the amount is open, so each array needs two entries.
    /// </summary>
    public Vector2[] baseMoneyPosition;
    public Vector2[] baseGatyaCoinPosition;

    GameManager gameMnagaerScript;

    public GameObject reviewObj;
    public GameObject reviewObj2;

    public GameObject vipOptionObj;

    /// <summary>
    /// Shows the popup only while the PlayerPrefs flag is not 1. The flag is set before
    /// instantiating and is shared with the next method, so once either has run, both return early,
    /// including in later sessions.
    /// </summary>
    public void CreateReviewObj()
    {
        if (PlayerPrefs.GetInt("CreateReviewObj") == 1)
        {
            return;
        }
        PlayerPrefs.SetInt("CreateReviewObj", 1);
        GameObject obj = Instantiate(reviewObj);
        // Keeps the prefab's own offset, shifts it by the camera's x so it appears in the current
        // view, then parents it to this object.
        obj.transform.position = obj.transform.position + new Vector3(Camera.main.transform.position.x, 0, 0);
        obj.transform.SetParent(transform);
        obj.name = "ReviewPopWindow";
    }

    /// <summary>
    /// Same as the method above with the second prefab. Both read and set the same flag.
    /// </summary>
    public void CreateReviewObj2()
    {
        if (PlayerPrefs.GetInt("CreateReviewObj") == 1)
        {
            return;
        }
        PlayerPrefs.SetInt("CreateReviewObj", 1);
        GameObject obj = Instantiate(reviewObj2);
        obj.transform.position = obj.transform.position + new Vector3(Camera.main.transform.position.x, 0, 0);
        obj.transform.SetParent(transform);
        obj.name = "ReviewPopWindow";
    }
	// Use this for initialization
	void Start () {
        // These lookups fill fields that CreateMenuWindow and CloseMenu use without null checks,
        // so the named objects must exist when this runs.
        soundManagerScript = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        setColliderGrpData = GameObject.Find("SetColliderGrp");

        gameMnagaerScript = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Opens the requested menu, or closes it if it is already open. Returns without effect on the
    /// title screen, while a ZUKAN detail window is open, or while any of the three blocking flags
    /// is set.
    /// </summary>
    public void CreateMenuWindow(ICON_TYPE pushMenu)
    {
        if (gameMnagaerScript.GetGameState() == GameManager.GAME_STATE.TITLE)
        {
            return;
        }

        if (iconType == ICON_TYPE.ZUKAN)
        {
            if (GameObject.Find("PageManager").GetComponent<PageManager>().GetIsDetailWindow())
            {
                return;
            }
        }

        if (isOptionHelp || isPopup || isBackKey)
        {
            return;
        }


        // A different icon was pressed, so the current window is torn down before the new one is
        // built. For example, pressing SIIRE while SHOP is open destroys the SHOP window and opens
        // SIIRE.
        if (iconType != pushMenu)
        {
            {
                if (nowWindowData != null)
                {
                    if (GameObject.Find("ShiireText") != null)
                    {
                        Destroy(GameObject.Find("ShiireText"));
                    }
                    // Immediate destruction removes the old MenuWindow before the new window with
                    // the same name is created in this frame.
                    DestroyImmediate(nowWindowData);
                }
            }

            // Called before isOpenMenu is set, so on a first open the moving icon colors are
            // saved. When switching menus, isOpenMenu is already true, so the colors saved on the
            // first open are kept instead of the hidden ones.
            SetAlpha(true);
            soundManagerScript.PlaySE(SoundManager.SE.BUTTON_OK);
            if (pushMenu == ICON_TYPE.OPTION)
            {
                nowWindowData = Instantiate(vipOptionObj, new Vector3(Camera.main.transform.position.x, 0, 0), Quaternion.identity);
            }
            else
            {
                // Spawned at the camera's x and then parented to the camera, so it stays in view
                // as the camera moves.
                nowWindowData = Instantiate(createUiObj[(int)pushMenu], new Vector3(Camera.main.transform.position.x, 0, 0), Quaternion.identity);
            }

            nowWindowData.transform.SetParent(Camera.main.transform);
            nowWindowData.name = "MenuWindow";

            // SetAlpha has just zeroed both amount texts. Each case makes visible only the text
            // its menu needs and moves it to its index-1 position: GATYA shows the coin count,
            // SIIRE and SHOP show the money, and ZUKAN and OPTION show neither.
            switch (pushMenu)
            {
                case ICON_TYPE.SIIRE:
                    {
                        gatyaCoinTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            0);
                        moneyTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            1);
                        moneyTextObj.GetComponent<RectTransform>().localPosition = baseMoneyPosition[1];

                        // Extra label for SIIRE, placed in the 2DCanvas without keeping its world
                        // position. It is found by name and destroyed whenever this window closes
                        // or is replaced.
                        GameObject shiireText = Instantiate(shiireTextObj);
                        shiireText.name = "ShiireText";
                        shiireText.transform.SetParent(GameObject.Find("2DCanvas").transform,false);
                    }
                    break;
                case ICON_TYPE.SHOP:
                    {
                        gatyaCoinTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            0);
                        moneyTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            1);
                        moneyTextObj.GetComponent<RectTransform>().localPosition = baseMoneyPosition[1];
                    }
                    break;
                case ICON_TYPE.ZUKAN:
                    {
                        gatyaCoinTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            0);
                        moneyTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            0);

                        // Opening ZUKAN runs the completion check only while the set is not yet
                        // marked complete.
                        if (GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>().GetIsAllComp() == false)
                        {
                            GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>().CheckAllComplete();
                        }
                    }

                    break;
                case ICON_TYPE.GATYA:
                    {
                        moneyTextObj.GetComponent<Text>().color = new Color(
                           249.9f / 255.0f,
                           224.0f / 255.0f,
                           82.0f / 255.0f,
                           0);
                        gatyaCoinTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            1);
                        gatyaCoinTextObj.GetComponent<RectTransform>().localPosition = baseGatyaCoinPosition[1];

                        
                    }
                    break;
                case ICON_TYPE.OPTION:
                    {
                        gatyaCoinTextObj.GetComponent<Text>().color = new Color(
                           249.9f / 255.0f,
                           224.0f / 255.0f,
                           82.0f / 255.0f,
                           0);
                        moneyTextObj.GetComponent<Text>().color = new Color(
                            249.9f / 255.0f,
                            224.0f / 255.0f,
                            82.0f / 255.0f,
                            0);
                    }
                    break;

            }

            // State is recorded only after the window exists, so the next press of the same icon
            // takes the close branch.
            iconType = pushMenu;

            isOpenMenu = true;

            // Sent after isOpenMenu changes, so receivers under SetColliderGrp run with the new
            // state. Objects without a SetBoxCollider method are skipped.
            setColliderGrpData.BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
        }
        else
        {

            // The same icon was pressed again: the cancel sound plays, then CloseMenu runs, which
            // also restores the HUD.
            SetAlpha(false);
            soundManagerScript.PlaySE(SoundManager.SE.BUTTON_CANSEL);

            CloseMenu();
        }
    }

    /// <summary>
    /// Destroys the window and any SIIRE label, marks no menu open, notifies the collider group and
    /// restores the HUD. It is also the close path of CreateMenuWindow's toggle.
    /// </summary>
    public void CloseMenu()
    {
        if (GameObject.Find("ShiireText") != null)
        {
            Destroy(GameObject.Find("ShiireText"));
        }
        Destroy(nowWindowData);
        iconType = ICON_TYPE.TYPE_MAX;

        isOpenMenu = false;
        setColliderGrpData.BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
        SetAlpha(false);
    }

    public ICON_TYPE GetNowOpenIcon()
    {
        return iconType;
    }

    public void SetIsOpenMenu(bool setState)
    {
        isOpenMenu = setState;
    }

    public bool GetIsOpenMenu()
    {
        return isOpenMenu;
    }

    public void SetIsOptionHelp(bool setState)
    {
        isOptionHelp = setState;
    }

    public bool GetIsOptionHelp()
    {
        return isOptionHelp;
    }

    public void SetIsPopup(bool setState)
    {
        isPopup = setState;
    }

    public bool GetIsPopup()
    {
        return isPopup;
    }

    public void SetIsBackKey(bool setState)
    {
        isBackKey = setState;
    }

    public bool GetIsBackKey()
    {
        return isBackKey;
    }

    /// <summary>
    /// With isHide true, fades the hideObj sprites, the graphHideObj images, the two moving icons
    /// and both amount texts to alpha 0. With false, brings them back to full alpha, returns the
    /// texts to their index-0 positions and restores the saved icon colors.
    /// </summary>
    public void SetAlpha(bool isHide)
    {
        if (isHide)
        {
            for (int i = 0; i < hideObj.Length; i++)
            {
                hideObj[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
            for (int i = 0; i < graphHideObj.Length; i++)
            {
                graphHideObj[i].GetComponent<Image>().color = new Color(1, 1, 1, 0);
            }

            for (int i = 0; i < moveIconColor.Length; i++)
            {
                // Saves only when no menu is open yet. Otherwise the colors would already be the
                // hidden alpha-0 ones, and restoring them would leave the icons invisible.
                if (!isOpenMenu)
                {
                    moveIconColor[i] = moveIconObj[i].GetComponent<SpriteRenderer>().color;
                }

                moveIconObj[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }

            gatyaCoinTextObj.GetComponent<Text>().color = new Color(
                249.9f / 255.0f,
                224.0f / 255.0f,
                82.0f / 255.0f,
                0);

            moneyTextObj.GetComponent<Text>().color = new Color(
                249.9f / 255.0f,
                224.0f / 255.0f,
                82.0f / 255.0f,
                0);
        }
        else
        {
            for (int i = 0; i < hideObj.Length; i++)
            {
                hideObj[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            }
            for (int i = 0; i < graphHideObj.Length; i++)
            {
                graphHideObj[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }

            gatyaCoinTextObj.GetComponent<Text>().color = new Color(
                249.9f / 255.0f,
                224.0f / 255.0f,
                82.0f / 255.0f,
                1);

            moneyTextObj.GetComponent<Text>().color = new Color(
                249.9f / 255.0f,
                224.0f / 255.0f,
                82.0f / 255.0f,
                1);
            moneyTextObj.GetComponent<RectTransform>().localPosition = baseMoneyPosition[0];
            gatyaCoinTextObj.GetComponent<RectTransform>().localPosition = baseGatyaCoinPosition[0];

            // Restores the colors saved on the last hide that happened with no menu open.
            for (int i = 0; i < moveIconColor.Length; i++)
            {
                moveIconObj[i].GetComponent<SpriteRenderer>().color = moveIconColor[i];
            }
        }
    }
}
