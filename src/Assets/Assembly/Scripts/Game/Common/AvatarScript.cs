/*
 * Drives one player seat in non-poker games. It shows the name, coin amount, VIP mark and a
 * default picture chosen by gender, loads an avatar image through BemUtil, and runs a countdown
 * ring. RunTimeCicle starts the ring and Update counts it down. InvisibleTime hides the ring while
 * the count goes on, and VisibleTime shows it again if it is still running. Clicks pass gamePos to
 * the AvatarCallback set by SetCallBack. SetServerIsHost turns the seat into a fixed dealer
 * display with no coins or picture.
 */
using UnityEngine;

public class AvatarScript : MonoBehaviour {
	
	public int gamePos = -1;
	public int currentPosition;
	public int srvPosition;
	
	private UISprite mSpriteTime;
	private float mElapsedTime;
	private AvatarCallback avatarCallback;
	public string username = string.Empty;
	public string screenname = string.Empty;
	public string avatarName = string.Empty;
	public int gender;
	public Texture2D textureAvt;
	public bool invisibleTime;
	
	public GameObject goVip;
	private bool onRunTime;
	private float RUN_TIME = 15;
	private float FILL_SPEED = 1/15f; 
	
	
	// Use this for initialization
	void Start () {
		// SpriteTime is optional here; without it mSpriteTime stays null and Update skips the
		// countdown.
		Transform transformTime = transform.Find("SpriteTime");
		if (transformTime != null) {
			GameObject goTime = transformTime.gameObject;
			mSpriteTime = goTime.GetComponent<UISprite>();
			goTime.SetActive(false);
		}
	}
	
	public void InvisibleTime()
	{
		invisibleTime = true;
	}
	
	public void VisibleTime()
	{
		invisibleTime = false;
		if (onRunTime) {
			Transform transformTime1 = transform.Find("SpriteTime");
			if(transformTime1 != null) {
				GameObject goTime = transformTime1.gameObject;
				mSpriteTime = goTime.GetComponent<UISprite>();
				goTime.SetActive(true);
			}
		}
	}
	
	void Update () {
		if (mSpriteTime == null || !onRunTime) {
			return;
		}
		
		float delta = Time.deltaTime;
		mElapsedTime += delta;
		mSpriteTime.fillAmount -= FILL_SPEED * delta;
		
		// While hidden, the ring is deactivated every frame but the fill and elapsed time keep
		// advancing, so VisibleTime shows the ring at its current level.
		if (invisibleTime) {
			Transform transformTime1 = transform.Find("SpriteTime");
			if(transformTime1 != null) {
				GameObject goTime = transformTime1.gameObject;
				mSpriteTime = goTime.GetComponent<UISprite>();
				goTime.SetActive(false);
			}
		}
		
		// With 15 s, the sprite turns orange after 6 s and red after 10.5 s, and the ring stops
		// when fill reaches 0.
		if (mElapsedTime > 0.7f * RUN_TIME) {
			if (mSpriteTime.spriteName != "avatar_time_r") mSpriteTime.spriteName = "avatar_time_r";
		}
		else if (mElapsedTime > 0.4f * RUN_TIME) {
			if (mSpriteTime.spriteName != "avatar_time_o") mSpriteTime.spriteName = "avatar_time_o";
		}
		
		if (mSpriteTime.fillAmount <= 0f)
		{
			StopTimeCircle();
			mElapsedTime = 0;
		}
	}
	
	public void RunTimeCicle()
	{
		onRunTime = true;
		mElapsedTime = 0;
		
		GameObject goTime = transform.Find("SpriteTime").gameObject;
		goTime.SetActive(true);
		mSpriteTime.fillAmount = 1f;
		mSpriteTime.spriteName = "avatar_time_g";
		// Starting a new countdown always makes the ring visible again.
		invisibleTime = false;
	}
	
	public void StopTimeCircle()
	{
		onRunTime = false;
		
		GameObject goTime = transform.Find("SpriteTime").gameObject;
		goTime.SetActive(false);
	}
	
	public void SetTotalTimeRun(float time)
	{
		RUN_TIME = time;
		// For example, a time of 10 gives a drop of 0.1 per second and colour changes at 4 s and 7
		// s.
		FILL_SPEED = 1/RUN_TIME;
		mSpriteTime.fillAmount = 1f;
	}
	
	#region Set value
	public void SetCallBack(AvatarCallback avtCallback)
	{
		this.avatarCallback = avtCallback;
	}
	
	public void SetAvatarInfo(int gamePosition, string screenname, string username, string avatarName, long koin, int god, int gender) {
		
		// gender is stored before LoadAvatarImage because SetAvatar reads it to choose the default
		// sprite.
		this.gender = gender;
		this.gamePos = gamePosition;
		SetKoin(koin);
		this.username = username;
		this.screenname = screenname;
		this.avatarName = avatarName;
		
		
		SetNameOnAvatar();
		textureAvt = null;
		Transform transformAvt = transform.Find("TextureAvatar");
		Debug.Log("-------------------transformAvt = " + (transformAvt == null));
		
		LoadAvatarImage();
		BemUtil.SetVip(goVip, god);
	}
	
	public void SetServerIsHost()
	{
		// Replaces the player info with this label text, an empty coin label, VIP level 0 and the
		// dealer sprite; ClearAvatar then removes any downloaded picture.
		SetLabelName("Nhà Cái");
		UILabel labelKoin = transform.Find("Label Koin").GetComponent<UILabel>();
		labelKoin.text = string.Empty;
		BemUtil.SetVip(goVip, 0);
		
		GameObject goAvt = transform.Find("SpriteAvatar").gameObject;
		if (goAvt != null) {
			goAvt.GetComponent<UISprite>().spriteName = "avatar_xocdia_nhacai";
		}
		
		ClearAvatar();
	}
	
	public void CheckShowHostIcon(string hostname)
	{
		GameObject goHost = transform.Find("SpriteHost").gameObject;
		goHost.SetActive(hostname == username);
	}
	
	public void SetStatus(string status)
	{
		UILabel labelName = transform.Find("Label Name").GetComponent<UILabel>();
		labelName.color = Color.yellow;
		labelName.text = status;
	}
	
	public void SetReady(bool ready)
	{
		if (ready) {
			SetLabelName("Sẵn sàng");
		} else {
			SetLabelName(screenname);
		}
	}
	
	public void SetNameOnAvatar() {
		SetLabelName(BemUtil.FormatUsername(screenname));
	}
	
	private void SetLabelName(string name)
	{
		UILabel labelName = transform.Find("Label Name").GetComponent<UILabel>();
		labelName.color = Color.white;
		labelName.text = name;
	}
	
	public void SetKoin(long koin)
	{
		UILabel labelKoin = transform.Find("Label Koin").GetComponent<UILabel>();
		labelKoin.text = BemUtil.FormatCurrencyAndRoundUp(koin);
	}
	
	public void ClickOnAvatar()
	{
		Debug.Log("------ click on avatar" + gamePos);
		if (avatarCallback != null) {
			// Reports gamePos, whereas the poker seat reports srvPos.
			avatarCallback.callbackClick(gamePos);
		}
	}
	
	private void SetAvatar()
	{
		GameObject goAvt = transform.Find("SpriteAvatar").gameObject;
		if (goAvt == null) {
			return ;
		}
		
		
		// Gender 0, 1 and 2 each pick a sprite; any other value keeps the current one.
		if (gender == 0) {
			goAvt.GetComponent<UISprite>().spriteName = "avatar_none";
		} else if (gender == 1) {
			goAvt.GetComponent<UISprite>().spriteName = "avatar_boy";			
		} else if (gender == 2) {
			goAvt.GetComponent<UISprite>().spriteName = "avatar_girl";
		}
	}
	
	public void LoadAvatarImage()
	{
		// The default sprite is set first so that it shows when there is no avatar name.
		SetAvatar();
		
		if (avatarName == null || avatarName == string.Empty) {
			return;
		}
		
		Transform transformAvt = transform.Find("TextureAvatar");
		StartCoroutine(BemUtil.LoadImage(transformAvt.gameObject, avatarName));
	}
	
	public void ClearAvatar()
	{
		Transform transformAvt = transform.Find("TextureAvatar");
		transformAvt.GetComponent<UITexture>().mainTexture = null;
	}
	
	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	#endregion
}
