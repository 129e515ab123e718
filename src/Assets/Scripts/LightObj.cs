/*
 * Swings this object about Z as a damped pendulum. The amplitude starts at 20 degrees and shrinks
 * by 1% every frame.
 */
using UnityEngine;

public class LightObj : MonoBehaviour {
    private float swingTime;

    public int myNumber;

    float lightSwingRange = 700;
    float lightSwingPower = 15.0f;

	// Use this for initialization
	void Start () {
        Init();
    }

    public void Init()
    {
        // For example, myNumber 5 gives a rate of 4.0. Calling Init again restarts the swing.
        lightSwingPower = 6.0f - myNumber * 0.4f;
        lightSwingRange = 20;
        swingTime = 0;
    }

	// Update is called once per frame
	void Update () {
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(lightSwingPower * swingTime) * lightSwingRange);

        swingTime += Time.deltaTime;

        lightSwingRange *= 0.99f;
    }
}
