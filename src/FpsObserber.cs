using UnityEngine;

public class FpsObserber : MonoBehaviour {

    private int frame_ = 0;

    private float oldTime_;

    private float frameRate_;

    public float interval_ = 0.5f;
    public float FrameRate
    {
        get { return frameRate_; }
    }

    // Use this for initialization
    void Awake () {
        // Uses unscaled real time, so the reading is not affected by Time.timeScale.
        oldTime_ = Time.realtimeSinceStartup;

    }
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
        frame_ = frame_ + 1;
        float time = Time.realtimeSinceStartup - oldTime_;

        if (time < interval_)
        {
            return;
        }

        // Average over at least interval_ seconds. For example, 30 frames in 0.5 s gives 60. The
        // value stays 0 until the first interval completes.
        frameRate_ = frame_ / time;
        oldTime_ = Time.realtimeSinceStartup;
        frame_ = 0;
    }
}
