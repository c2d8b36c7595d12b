/*
 * Popup that shows a message label and activates one of three objects picked by an integer type.
 */
using UnityEngine;
using bem.proto;

public class PanelNotEnoughMoney : PopupBase {
	public GameObject goGirl1;
	public GameObject goGirl2;
	public GameObject goGirl3;

	public GameObject goContent; 
	// Use this for initialization
	void Start () {
	
	}
	public void SetMessage(string mess, int type){
		goContent.GetComponent<UILabel> ().text = mess;
		// Types 2, 1 and 0 activate goGirl1, goGirl2 and goGirl3; any other type activates none,
		// and nothing here deactivates them.
		if (type == 2) {
			goGirl1.SetActive (true);
		} else if (type == 1) {
			goGirl2.SetActive (true);
		} else if (type == 0) {
			goGirl3.SetActive (true);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
