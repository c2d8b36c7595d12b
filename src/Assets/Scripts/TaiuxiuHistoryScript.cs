/*
 * Drives one marker in a result history strip. SetTai picks the tx_tai or tx_xiu sprite on this
 * object from a flag, its two-argument form also shows a number in goLabel, and Focus and UnFocus
 * toggle the goFocus object.
 */
using UnityEngine;

public class TaiuxiuHistoryScript : MonoBehaviour {

    public GameObject goFocus;

    public GameObject goLabel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Focus() {
        goFocus.SetActive(true);
    }

    public void SetTai(bool tai) {
        if (!tai)
        {
            this.gameObject.GetComponent<UISprite>().spriteName = "tx_xiu";
        }
        else {
            this.gameObject.GetComponent<UISprite>().spriteName = "tx_tai";
        }
    }

    public void SetTai(bool tai, long val) {
        // The label colour follows the sprite: black over tx_xiu, white over tx_tai. The
        // one-argument overload leaves the label as it was.
        goLabel.GetComponent<UILabel>().text = val + "";
        goLabel.SetActive(true);
        if (!tai)
        {
            this.gameObject.GetComponent<UISprite>().spriteName = "tx_xiu";
            goLabel.GetComponent<UILabel>().color = Color.black;
        }
        else
        {
            this.gameObject.GetComponent<UISprite>().spriteName = "tx_tai";
            goLabel.GetComponent<UILabel>().color = Color.white;
        }
    }
    

    public void UnFocus() {
        goFocus.SetActive(false);
    }
}
