using UnityEngine;

public class PanelGiftCode : PopupBase {

    public GameObject goText;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}

    public void ButtonReceiveGiftClick()
    {
        string text = goText.transform.Find("Label").GetComponent<UILabel>().text;
        Debug.Log("code =" + text);
        BemContext.GetInstance().session.GetGift(text);
        ClosePopup();
    }
}
