/*
 * Drives a circular countdown: a radial sprite whose fill drains from 1 to 0 over RUN_TIME seconds
 * and changes color as time passes. SetTimeRunInfo sets the duration and status text, RunTimeCicle
 * shows and starts the circle, and Update drains it each frame until it empties, after which
 * StopTimeCircle hides it. The duration should be set before the circle starts, since FILL_SPEED
 * is derived from it.
 */
using UnityEngine;

public class RoundTimeScript : MonoBehaviour {
	
	public GameObject goTime;
    private float mElapsedTime;
    private float RUN_TIME = 15;
    /// <summary>
    /// This is the fraction of the fill removed per second; at 1/15, a full circle empties in 15 s.
    /// </summary>
    private float FILL_SPEED = 1f / 15;
    private bool onRunTime = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (goTime.GetComponent<UISprite>() == null || !onRunTime) {
            return;
        }

        float deltaTime = Time.deltaTime;
        mElapsedTime += deltaTime;        
        goTime.GetComponent<UISprite>().fillAmount -= FILL_SPEED * deltaTime;
        // The thresholds are fractions of RUN_TIME. With 15 s, the sprite turns "round_time_o"
        // after 6 s and "round_time_r" after 10.5 s. The later threshold is checked first, so it
        // wins once both hold.
        if (mElapsedTime > RUN_TIME * 0.7f) {
            if (goTime.GetComponent<UISprite>().spriteName != "round_time_r") {
                goTime.GetComponent<UISprite>().spriteName = "round_time_r";
            }                
        }
        else if (mElapsedTime > RUN_TIME * 0.4f) {
            if (goTime.GetComponent<UISprite>().spriteName != "round_time_o") {
                goTime.GetComponent<UISprite>().spriteName = "round_time_o";
            }    
        }

        if (goTime.GetComponent<UISprite>().fillAmount <= 0) {
            StopTimeCircle();
            mElapsedTime = 0;
        }
	}

    public void RunTimeCicle() {
        goTime.SetActive(true);        
        onRunTime = true;
        mElapsedTime = 0;       
        goTime.GetComponent<UISprite>().fillAmount = 1;
        goTime.GetComponent<UISprite>().spriteName = "round_time_g";
    }

    public void StopTimeCircle() {
        onRunTime = false;
        goTime.SetActive(false);
    }

    /// <summary>
    /// This also refills the circle, but it neither starts it nor resets mElapsedTime. "Label" must
    /// be a child of this object.
    /// </summary>
    public void SetTimeRunInfo(string status, float time) {
        RUN_TIME = time;
        FILL_SPEED = 1 / RUN_TIME;
        if (goTime.GetComponent<UISprite>() != null) {
            goTime.GetComponent<UISprite>().fillAmount = 1;
        }
        Debug.Log("SetTimeRunInfo =" + (goTime.GetComponent<UISprite>() == null ? "null" : "not null"));
        
        UILabel statusLabel = transform.Find("Label").GetComponent<UILabel>();
        statusLabel.text = status;
    }

    public void ShowObject(bool show) {
        gameObject.SetActive(show);
    }
}
