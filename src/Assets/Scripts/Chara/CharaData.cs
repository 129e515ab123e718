/*
 * Holds scene-wide movement data shared by the characters: the movement state enum, position
 * limits, and inspector-filled arrays of marker objects. The markers' positions serve as random
 * create and move targets for the left and right sides. GetMovePoint and GetCreatePoint choose a
 * marker uniformly at random. Start and Update do nothing.
 */
using System;
using UnityEngine;

public class CharaData : MonoBehaviour
{
    /// <summary>
    /// CREATE is first, so it is the default value of an unset MOVE_STATE field and characters
    /// begin in their intro state.
    /// </summary>
    public enum MOVE_STATE
    {
        CREATE, CREATE_ACTION, SET_MOVE_POINT, MOVE, ACTION_A, ACTION_B, GO_OUT
    };

    /// <summary>
    /// Largest jitter added to each axis of a chosen marker position.
    /// </summary>
    public const float randomMoveRange = 20.0f;

    /// <summary>
    /// These counts size the arrays and are the exclusive upper bounds of the random index, so
    /// every slot up to the count must hold an assigned object.
    /// </summary>
    private const int leftMovePointMax = 15;
    private const int leftCreatePointMax = 3;
    private const int rightMovePointMax = 10;
    private const int rightCreatePointMax = 2;

    public const float moveRangeMaxY = 320.0f;
    public const float moveRangeMinY = -205.0f;

    public const float leftMoveRangeMaxX = 290.0f;
    public const float leftMoveRangeMinX = -280.0f;
    public const float rightMoveRangeMaxX = 960.0f;
    public const float rightMoveRangeMinX = 360.0f;

    /// <summary>
    /// Characters flying out are destroyed once they pass outside the rectangle between
    /// deadPointMin and deadPointMax.
    /// </summary>
    public static readonly Vector3 deadPointMax = new Vector3(1000.0f, 650.0f, 0.0f);

    public static readonly Vector3 deadPointMin = new Vector3(-360.0f, -600.0f, 0.0f);


    public GameObject[] leftMovePointObj = new GameObject[leftMovePointMax];
    public GameObject[] leftCreatePointObj = new GameObject[leftCreatePointMax];
    public GameObject[] rightMovePointObj = new GameObject[rightMovePointMax];
    public GameObject[] rightCreatePointObj = new GameObject[rightCreatePointMax];

    void Start()
    {
    }


    void Update()
    {
    }


    /// <summary>
    /// The integer Random.Range excludes its maximum, so the index is 0–14 on the left side and 0–9
    /// on the right.
    /// </summary>
    public Vector3 GetMovePoint(bool isLeft = true)
    {
        if (isLeft)
        {
            int random = UnityEngine.Random.Range(0, leftMovePointMax);
            return leftMovePointObj[random].transform.position;
        }
        else
        {
            int random = UnityEngine.Random.Range(0, rightMovePointMax);
            return rightMovePointObj[random].transform.position;
        }

    }


    /// <summary>
    /// Picks one of 3 left or 2 right create markers and returns its world position.
    /// </summary>
    public Vector3 GetCreatePoint(bool isLeft = true)
    {
        if (isLeft)
        {
            return leftCreatePointObj[UnityEngine.Random.Range(0, leftCreatePointMax)].
                   transform.position;
        }
        else
        {
            return rightCreatePointObj[UnityEngine.Random.Range(0, rightCreatePointMax)].
                   transform.position;
        }

    }
}
