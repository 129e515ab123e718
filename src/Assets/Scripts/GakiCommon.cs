/*
 * Holds behavior shared by the tappable characters. TapCommon is the cleanup run on a tap.
 * InitKareMove, followed by SetKareMoveUpdate every frame, plays the kare-form motion selected by
 * kareMoveType. That motion keeps its own velocity, timer and flag, and works around basePosition,
 * the position captured when InitKareMove ran.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System;

using UnityEngine.SceneManagement;
using UnityEngine.Analytics;


public class GakiCommon : MonoBehaviour
{
    //********************************************************************************
    // タップ時の処理
    //********************************************************************************
    public void TapCommon(bool isLeft)
    {
        // Moves the tapped sprite to the GakiTap sorting layer at a high order for its exit.
        GetComponent<SpriteRenderer>().sortingLayerName = "GakiTap";
        GetComponent<SpriteRenderer>().sortingOrder = 1000;

        // Removing the colliders stops further mouse events, so the tap cannot repeat; untagging
        // drops the object from tag lookups.
        Destroy(GetComponent<SetCollider>());
        Destroy(GetComponent<BoxCollider2D>());
        this.tag = "Untagged";

        // One fewer character is counted on this side.
        GameObject.Find("CharaCreateManager").GetComponent<CharaCreateManager>().AddGakiCreateCount(isLeft, -1);
    }
    
    //********************************************************************************
    // カレー固有の処理を初期化
    //********************************************************************************
    public void InitKareMove()
    {
        // The kare motion works around this position, so it is captured after movement has
        // stopped.
        basePosition = this.transform.position;
        // Runs SetCharaScale once and then disables it, so the scale stays fixed in kare form.
        GetComponent<SetCharaScale>().Update();
        GetComponent<SetCharaScale>().enabled = false;

        // 地味な揺らしは初期化不要のためはじく
        if (kareMoveType == 2)
        {
            // Type 2 uses randomMove as its jump-phase flag, so the flag is not randomized for it.
            return;
        }

        // For the other types, a 50/50 flag picks the mirrored variant.
        if(UnityEngine.Random.Range(0.0f,100.0f)<50.0f)
        {
            randomMove = true;
        }
    }
    //********************************************************************************
    // カレー固有の処理を初期化(Warashiは他のkareと重複するため個別)
    //********************************************************************************
    public void SetInitWarashiKare()
    {
        // Only the flag is randomized; basePosition and the scale component are left as they are.
        if (UnityEngine.Random.Range(0.0f, 100.0f) < 50.0f)
        {
            randomMove = true;
        }
    }
    //********************************************************************************
    // カレー固有の動き
    //********************************************************************************
    public void SetKareMoveUpdate()
    {
        // The position is built locally, and the shared movePower is added at the end for every
        // type.
        Vector3 newPosition = this.transform.position;

        switch (kareMoveType)
        {
            // 落下の繰り返しの激しい揺らしを描く
            case 0:
                // Case 0 applies gravity of 3500 and relaunches at 300–330 whenever the character
                // falls below the base; at 315 each hop lasts about 0.18 s.
                movePower.y -= 3500 * Time.deltaTime;
                if (basePosition.y>newPosition.y)
                {
                    newPosition.y = basePosition.y;
                    movePower.y = UnityEngine.Random.Range(300.0f, 330.0f);
                }
                
                break;
            // 画面を揺らす(縦缶)
            case 1:
                // Case 1: each time more than 0.01 s has passed, x jumps to the base ±5 and y is
                // left untouched.
                if (moveTime > 0.01f)
                {
                    newPosition.x = basePosition.x + UnityEngine.Random.Range(-5.0f, 5.0f);
                    moveTime = 0;
                }

                moveTime += Time.deltaTime;
                break;
            // 画面を揺らす(炭酸系)
            case 2:
                // Case 2 jitters x for 0.4 s, holds until 0.5 s, then jumps under the same
                // gravity. Landing clears the flag, the timer and the speed, and the cycle
                // restarts.
                if (!randomMove)
                {
                    if (moveTime < 0.4f)
                    {
                        newPosition.x = basePosition.x + UnityEngine.Random.Range(-5.0f, 5.0f);
                    }

                    if (moveTime > 0.5f)
                    {
                        randomMove = true;
                        movePower.y = UnityEngine.Random.Range(300.0f,330.0f);
                    }
                }
                else
                {
                    movePower.y -= 3500 * Time.deltaTime;
                    if (basePosition.y > newPosition.y)
                    {
                        newPosition.y = basePosition.y;
                        randomMove = false;
                        moveTime = 0;
                        movePower.y = 0;
                    }
                }

                moveTime += Time.deltaTime;
                break;
            // 回転しながら移動
            case 3:
                if (!randomMove)
                {
                    // Case 3 moves in steps of up to 0.4 units per frame along a rotating
                    // direction, tracing a loop; the sin/cos order picks the turning direction.
                    newPosition.x += Mathf.Sin(4*moveTime) * 0.4f;
                    newPosition.y += Mathf.Cos(4 * moveTime) * 0.4f;
                }
                else
                {
                    newPosition.x += Mathf.Cos(4 * moveTime) * 0.4f;
                    newPosition.y += Mathf.Sin(4 * moveTime) * 0.4f;
                }
                moveTime += Time.deltaTime;
                break;
            // 左右に移動しながらひねる
            case 4:
                if (!randomMove)
                {
                    // Case 4 moves 0.1 s at 50 units/s one way (5 units) and 0.1 s back, then the
                    // timer resets; randomMove picks which way comes first.
                    if (moveTime < 0.1f)
                    {
                        newPosition.x += 50 * Time.deltaTime;
                    }
                    else if (moveTime < 0.2f)
                    {
                        newPosition.x -= 50 * Time.deltaTime;
                    }
                    else
                    {
                        moveTime = 0;
                    }
                }
                else
                {
                    if (moveTime < 0.1f)
                    {
                        newPosition.x -= 50 * Time.deltaTime;
                    }
                    else if (moveTime < 0.2f)
                    {
                        newPosition.x += 50 * Time.deltaTime;
                    }
                    else
                    {
                        moveTime = 0;
                    }
                }
                moveTime += Time.deltaTime;
                break;
            // 浮遊
            case 5:
                if (randomMove)
                {
                    // Case 5 drifts up and down at up to 25 units/s with a slow period of about
                    // 12.6 s.
                    newPosition.y += Mathf.Sin(moveTime * 0.5f)*25 * Time.deltaTime;
                }
                else
                {
                    newPosition.y += Mathf.Cos(moveTime * 0.5f) * 25 * Time.deltaTime;
                }
                moveTime += Time.deltaTime;

                // Alpha pulses between 0.5 and 0.9.
                GetComponent<SpriteRenderer>().color = new Color(1,1,1, 0.7f + Mathf.Sin(moveTime * 1.5f) * 0.2f);
                break;
        }

        newPosition += movePower * Time.deltaTime;
        this.transform.position = newPosition;
    }

    /// <summary>
    /// Changed only by the jumping cases 0 and 2; it stays zero for the others.
    /// </summary>
    private Vector3 movePower= Vector3.zero;
    /// <summary>
    /// Center for the shakes and floor for the jumps.
    /// </summary>
    private Vector3 basePosition = Vector3.zero;
    private float moveTime = 0;
    /// <summary>
    /// The mirrored-variant choice for most types; for type 2 it is the jump-phase flag.
    /// </summary>
    private bool randomMove = false;

    /// <summary>
    /// Selects the motion in SetKareMoveUpdate. Values outside 0–5 only apply movePower.
    /// </summary>
    public int kareMoveType;
}
