/*
 * Handles one option-menu button whose behavior depends on its type: BGM, sound effects, push
 * notifications or opening help. Start caches components and the OptionManager and shows the
 * sprite for the current setting. OnMouseDown flips the setting through OptionManager, updates the
 * sprite and plays a confirm sound. The help type spawns the help overlay one page right of the
 * camera and toggles the colliders of every button under the same parent via SetBoxCollider.
 */
using UnityEngine;

public class OptionButton : MonoBehaviour
{
    public enum BUTTON_TYPE
    {
        BGM,
        SE,
        PUSH,
        HELP
    }

    public BUTTON_TYPE type;
    public GameObject helpObj;
    /// <summary>
    /// The live help instance; Unity reports a destroyed object as null, so a new help can open
    /// after the overlay destroys itself.
    /// </summary>
    GameObject helpData;

    BoxCollider2D boxCollider2d;

    OptionManager optionManagerScript;

    SpriteRenderer spriteRenderer;

    SoundManager soundManagerScript;

    /// <summary>
    /// Index 0 is shown for VIP players with main BGM on and index 1 when the VIP BGM is selected.
    /// </summary>
    public Sprite[] bgmSprite;

    void Start ()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        optionManagerScript = GameObject.Find("OptionManager").GetComponent<OptionManager>();

        boxCollider2d = GetComponent<BoxCollider2D>();

        // Needs spriteRenderer and optionManagerScript, so it must stay after those lookups.
        SetInitSprite();

        soundManagerScript = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }

    void Update ()
    {

    }

    void SetInitSprite()
    {
        // HELP matches no case and keeps its sprite.
        switch (type)
        {
            case BUTTON_TYPE.BGM:

                // Only VIP players with BGM on get the two extra sprites; BGM off uses the shared
                // sprite from OptionManager.
                if (GameManager.isVIP)
                {
                    if (optionManagerScript.GetIsBgm())
                    {
                        if (GameManager.isVipBGM)
                        {
                            spriteRenderer.sprite = bgmSprite[1];
                        }
                        else
                        {
                            spriteRenderer.sprite = bgmSprite[0];
                        }
                    }
                    else
                    {
                        spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsBgm());
                    }
                }
                else
                {
                    spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsBgm());
                }

                break;
            case BUTTON_TYPE.SE:

                spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsSe());

                break;
            case BUTTON_TYPE.PUSH:

                spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsPush());

                break;
        }

    }

    private void OnMouseDown()
    {
        // Every button ignores presses while the back key state is set.
        if (GameObject.Find("IconManager").GetComponent<IconManager>().GetIsBackKey()) return;

        switch (type)
        {
            case BUTTON_TYPE.BGM:
                
                
                // For VIP players the cycle goes main BGM on, then VIP BGM, then off, then main
                // again; other players just toggle on and off.
                if (optionManagerScript.GetIsBgm())
                {
                    if (GameManager.isVIP)
                    {
                        if (!GameManager.isVipBGM)
                        {
                            GameManager.isVipBGM = true;
                            soundManagerScript.PlayBGM(SoundManager.BGM.VIP, true);

                            spriteRenderer.sprite = bgmSprite[1];
                        }
                        else
                        {
                            optionManagerScript.SetIsBgm(false);
                            GameManager.isVipBGM = false;
                            spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsBgm());
                        }
                    }
                    else
                    {
                        optionManagerScript.SetIsBgm(false);
                        spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsBgm());
                    }
                }
                else
                {
                    // Switching on sets the BGM flag and then starts the main track.
                    optionManagerScript.SetIsBgm(true);

                    soundManagerScript.PlayBGM(SoundManager.BGM.MAIN, true);

                    if (GameManager.isVIP)
                    {
                        spriteRenderer.sprite = bgmSprite[0];
                    }
                    else
                    {
                        spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsBgm());
                    }
                }

                soundManagerScript.PlaySE(SoundManager.SE.BUTTON_OK);

                break;
            case BUTTON_TYPE.SE:

                if (optionManagerScript.GetIsSe())
                {
                    optionManagerScript.SetIsSe(false);
                }
                else
                {
                    optionManagerScript.SetIsSe(true);
                }

                // The sprite is read back after the toggle, so it shows the new state.
                spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsSe());

                soundManagerScript.PlaySE(SoundManager.SE.BUTTON_OK);

                break;
            case BUTTON_TYPE.PUSH:

                if (optionManagerScript.GetIsPush())
                {
                    optionManagerScript.SetIsPush(false);
                }
                else
                {
                    optionManagerScript.SetIsPush(true);
                }

                spriteRenderer.sprite = optionManagerScript.GetSprite(optionManagerScript.GetIsPush());

                soundManagerScript.PlaySE(SoundManager.SE.BUTTON_OK);

                break;
            case BUTTON_TYPE.HELP:
                // Only one help overlay can exist at a time.
                if (helpData == null)
                {
                    helpData = Instantiate(helpObj);
                    // One 640-unit page right of the camera; HelpManager's page 0 target is the
                    // camera x, so the overlay slides in from here.
                    helpData.transform.position = new Vector3(Camera.main.transform.position.x + 640, 0, 0);
                    // The broadcast reaches this button and its siblings, flipping each collider.
                    transform.parent.BroadcastMessage("SetBoxCollider", SendMessageOptions.DontRequireReceiver);
                    GameObject.Find("IconManager").GetComponent<IconManager>().SetIsOptionHelp(true);
                }
                break;
        }
    }

    /// <summary>
    /// Flips rather than sets, so the original state returns only after an even number of calls.
    /// </summary>
    public void SetBoxCollider()
    {
        if (boxCollider2d.enabled)
        {
            boxCollider2d.enabled = false;
        }
        else
        {
            boxCollider2d.enabled = true;
        }
    }
}
