/*
 * A collectible sprite that sits in place, spawning a sparkle effect about once a second, until it
 * is held under the mouse. The tap reports to OmoideCreateManager, marks the entry and any newly
 * added letters as collected, and removes the colliders. Update then runs a spinning bounce, a
 * hopping phase and a flight to a point fixed relative to the camera, where it spawns a final
 * effect and destroys itself. SetInit must run before the object can be tapped.
 */
using UnityEngine;

public class Omoide : MonoBehaviour {
    int myId;

    private OmoideCreateManager omoideCreateManagerScript;
    private ZukanManager zukanManagerScript;
    private ZukanDetailManager zukanDetailManagerScript;

    public GameObject effectObj;
    public GameObject kirakiraEffectObj;

    Vector3 movePower = Vector3.zero;

    bool isTap;
    bool isUp;

    /// <summary>
    /// Goal offset from the camera. goalPosition is rebuilt from it every frame, so the target
    /// follows the camera.
    /// </summary>
    Vector3 baseGoalPosition = new Vector3(228, -361, 0);

    Vector3 goalPosition = Vector3.zero;

    float floorPositionY;
    float startJumpPower;

    float moveSpeed = 150;

    float newRotationY;

    float newRotationZ;

    float rotationTime;

    float boundNum;

    bool isBound;

    int createPointIndex;

    float createCount;

    /// <summary>
    /// Looks up the managers and sets the sprite for id. SetIndex is the spawn point passed back to
    /// SubOmoideCount on tap.
    /// </summary>
    public void SetInit(int id,int SetIndex)
    {
        myId = id;

        zukanManagerScript = GameObject.Find("ZukanManager").GetComponent<ZukanManager>();

        GetComponent<SpriteRenderer>().sprite = zukanManagerScript.GetSprite(id);

        omoideCreateManagerScript = GameObject.Find("OmoideCreateManager").GetComponent<OmoideCreateManager>();

        zukanDetailManagerScript = GameObject.Find("ZukanDetailManager").GetComponent<ZukanDetailManager>();
        createPointIndex = SetIndex;
        transform.FindChild("Effect").GetComponent<Effect>().SetOrder(GetComponent<SpriteRenderer>().sortingOrder);
        transform.FindChild("Effect").GetComponent<Effect>().SetInit(zukanManagerScript.GetSprite(id), transform.localScale);
    }
    
	// Use this for initialization
	void Start () {
        // The spawn height becomes the floor for bounces. boundNum is 785, and power decays by
        // 0.98 per landing (825 to 808.5, 792.3, 776.5), so the third landing ends the bouncing.
        floorPositionY = transform.position.y;
        startJumpPower = 825;
        boundNum = startJumpPower - 40;
        movePower.y = startJumpPower;
    }
	
	// Update is called once per frame
	void Update () {
        if (createCount > 1.0f)
        {
            GameObject effect = Instantiate(kirakiraEffectObj, transform.position + new Vector3(Random.Range(-40f, 40f), Random.Range(-40f, 40f), 0), Quaternion.identity);
            createCount = 0;
        }

        createCount += Time.deltaTime;

        // Untapped objects only sparkle and do not move.
        if (!isTap)
        {
            return;
        }
        goalPosition = baseGoalPosition + 
            new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);

        Vector3 nowPos = transform.position;

        if (!isUp)
        {
            if (!isBound)
            {
                // Applies the angle computed on the previous frame, then computes the next one.
                transform.rotation = Quaternion.Euler(0, 0, newRotationZ);
                newRotationZ = Mathf.Sin(rotationTime * 40.0f) * 180.0f * Time.deltaTime;
                rotationTime += Time.deltaTime;

                // First landing: launches again at 98% power with a random sideways speed of 100
                // to 130 in either direction, then switches to the hopping phase.
                if (nowPos.y < floorPositionY)
                {
                    startJumpPower *= 0.98f;

                    movePower.y = startJumpPower;

                    movePower.x = Random.Range(100f, 130f);

                    if (Random.Range(0f, 100f) < 50)
                    {
                        movePower.x *= -1;
                    }
                    isBound = true;

                    transform.rotation = Quaternion.identity;
                }
            }
            else
            {
                // This 10 is added to the 20 subtracted below, so gravity is stronger per frame in
                // this phase.
                movePower.y -= 10;

                transform.rotation = Quaternion.Euler(0, newRotationY, 0);
                newRotationY += 280.0f * Time.deltaTime;

                if (nowPos.y < floorPositionY)
                {

                    movePower.x *= 0.93f;

                    startJumpPower *= 0.98f;

                    movePower.y = startJumpPower;

                    if (startJumpPower < boundNum)
                    {
                        isUp = true;
                        transform.rotation = Quaternion.identity;
                    }
                }
                // Reverses horizontal motion beyond the CharaData bounds.
                if (nowPos.x < CharaData.deadPointMin.x ||
                    nowPos.x > CharaData.deadPointMax.x)
                {
                    movePower.x *= -1;
                }
            }
        }
        else
        {

            Vector3 direction = goalPosition - nowPos;
            direction.Normalize();

            // movePower keeps growing toward the goal every frame while gravity still applies. A
            // direct step of 180 units per second is added on top.
            movePower += direction * moveSpeed;

            nowPos += direction * (moveSpeed * 1.2f) * Time.deltaTime;

            

            Vector3 newScale = transform.localScale;
            newScale.x -= 1.5f * Time.deltaTime;
            newScale.y -= 1.5f * Time.deltaTime;

            // Shrinks by 1.5 per second, down to a minimum scale of 0.6.
            newScale.x = Mathf.Max(newScale.x, 0.6f);
            newScale.y = Mathf.Max(newScale.y, 0.6f);

            transform.localScale = newScale;


            if (Vector3.Distance(goalPosition,nowPos) < 50)
            {

                GameObject effect = Instantiate(effectObj, goalPosition + new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), 0),
                                                Quaternion.identity);
                effect.GetComponent<Effect>().SetInit(GetComponent<SpriteRenderer>().sprite, new Vector3(0,0,0));

                // Destroy takes effect after this frame, so the position update below still runs
                // once.
                Destroy(gameObject);
            }
        }

        movePower.y -= 20;

        nowPos += movePower * Time.deltaTime;

        transform.position = nowPos;
	}

    void OnMouseOver()
    {
        // OnMouseOver fires every frame while the pointer hovers. The button check makes it act on
        // a held press, and removing the collider below stops it from firing again.
        if (Input.GetMouseButton(0))
        {
            GameObject.Find("OmoideCreateManager").GetComponent<OmoideCreateManager>().SubOmoideCount(createPointIndex);
            if (zukanManagerScript.IsGet(myId) == false)
            {
                zukanManagerScript.SetIsGet(myId);
                zukanDetailManagerScript.CreateNoticeObj(false);
                zukanDetailManagerScript.SetIsCreateNewMark(myId);
            }

            {
                GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySE(SoundManager.SE.OMIODE_TAP);
            }

            // Without the BoxCollider2D no more mouse events reach this object, so each object
            // counts its tap once.
            Destroy(GetComponent<SetCollider>());
            Destroy(GetComponent<BoxCollider2D>());

            omoideCreateManagerScript.AddTapNum(myId,transform.position);


            // After this tap, checks each of the 18 letter slots and marks any newly added letter
            // as collected, with a notice and a new mark.
            for (int i = 0; i < 18; i++)
            {
                if (omoideCreateManagerScript.IsAddLetter(i))
                {
                    zukanManagerScript.SetIsGet(omoideCreateManagerScript.GetLetterId(i + 72));
                    zukanDetailManagerScript.CreateNoticeObj(true);
                    zukanDetailManagerScript.SetIsCreateNewMark(omoideCreateManagerScript.GetLetterId(i+72));
                }
            }

            // Starts the movement phases in Update.
            isTap = true;
        }
    }
}
