using UnityEngine;

public class PanelUpdate : PopupBase {
	public UILabel lmessage;
	public string url;
	public bool isForce;
	
	/// <summary>
	/// Must run before aceptUpdate or onClose, which read the stored url and isForce.
	/// </summary>
	public void initData(string message,string url,bool isForce){
		this.url = url;
		this.isForce = isForce;
		lmessage.text = message;
	}
	public void aceptUpdate(){
		Application.OpenURL(url);
	}
	public void onClose(){
		// A forced update skips the blind-list request and the SceneGames load, so closing only
		// dismisses the popup.
		if(!isForce){
			BemContext.GetInstance().session.GetLstBlind();
			Application.LoadLevel("SceneGames");
		}
		ClosePopup();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
