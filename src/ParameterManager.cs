/*
 * Holds the 60-unit swipe threshold constant; Start and Update are empty.
 */
using UnityEngine;

//パラメータを纏めたスクリプト
public class ParameterManager : MonoBehaviour
{
    //スワイプと判定する範囲
    public const float swipeRange = 60.0f;

    void Start ()
    {

    }

    void Update ()
    {

    }

}
