/*
 * Drives one player seat on a poker table: it shows the name, coin amount, gender and VIP marks,
 * downloads a round avatar picture, runs a countdown ring, and animates moves and rotations. Seat
 * visibility is a small state machine in setStatus that switches the PanelMain, PanelSit and
 * ButtonInvite children. currentStatus decides which arguments a click passes to the callback.
 * Moves run through TweenPosition. TranslateDone snaps the seat to the stored target and applies
 * any status queued by MoveToAndSetStatus, so a queued status takes effect only when TranslateDone
 * runs. RunTimeCicle starts the countdown and Update advances it each frame until the ring
 * empties.
 */
using UnityEngine;
using System.Collections;

public class AvatarPokerScript : MonoBehaviour {
	
	public int gamePos = -1;
	public int currentPosition;
	/// <summary>
	/// srvPos is the position that clicks report to the callback.
	/// </summary>
	public int srvPos = -1;
	public int srvPosition;
	
	private UISprite mSpriteTime;
	private float mElapsedTime;
	private AvatarPokerCallback avatarCallback;
	public string username = string.Empty;
	public string screenname = string.Empty;
	public string avatarName = string.Empty;
	public Texture2D textureAvt;
	public GameObject spriteAvt;
	public static int STATUS_NORMAL = 0, STATUS_SITTING = 2, STATUS_HIDDEN = 1, STATUS_DEPTH_HIDDEN = -1;
	public int currentStatus = STATUS_NORMAL;
	
	public GameObject goVip;
	public GameObject goTime;
	public GameObject goGender;
	private bool onRunTime;
	/// <summary>
	/// Countdown length in seconds and the matching drop in fill per second (1/RUN_TIME);
	/// SetTotalTimeRun keeps the two in step.
	/// </summary>
	private float RUN_TIME = 15;
	private float FILL_SPEED = 1/15f; 
	/// <summary>
	/// A status queued by MoveToAndSetStatus; TranslateDone applies it only while statusAfterMove
	/// is set.
	/// </summary>
	private bool statusAfterMove;
	private int statusAfter = -1;
	/// <summary>
	/// Target of the last Move, which TranslateDone uses to place the seat exactly.
	/// </summary>
	private Vector2 nextTo;
	
	// Use this for initialization
	void Start () {
		spriteAvt.SetActive(true);
		// goTime is optional here. Without it mSpriteTime stays null and Update does nothing, but
		// RunTimeCicle, StopTimeCircle and SetTotalTimeRun still need it.
		if (goTime != null) {
			mSpriteTime = goTime.GetComponent<UISprite>();
			goTime.SetActive(false);
		}
	}
	
	public void setStatus(int status)
	{
		currentStatus = status;
		// Each branch shows one of the three children or none. Depth-hidden hides all three,
		// hidden shows only ButtonInvite, normal shows only PanelMain, and sitting shows only
		// PanelSit. Any other value is stored but changes nothing, and a missing child is skipped.
		if (status == STATUS_DEPTH_HIDDEN) {
			//Disable all gameobject
			Transform t1 = transform.Find("PanelMain");
			if(t1 != null) {
				GameObject go1 = t1.gameObject;
				go1.SetActive(false);
			}
		
			Transform t2 = transform.Find("PanelSit");
			if(t2 != null) {
				GameObject go = t2.gameObject;
				go.SetActive(false);
			}
			
			Transform t3 = transform.Find("ButtonInvite");
			if(t3 != null) {
				GameObject go = t3.gameObject;
				go.SetActive(false);
			}
		} else if (status == STATUS_HIDDEN) {
			Color tmpC = new Color(0, 0, 0, 0);
			Transform t1 = transform.Find("PanelMain");
			if (t1 != null) {
				GameObject go1 = t1.gameObject;
				go1.SetActive(false);
			}
			
			Transform t2 = transform.Find("PanelSit");
			if(t2 != null) {
				GameObject go = t2.gameObject;
				go.SetActive(false);
			}
			
			Transform t3 = transform.Find("ButtonInvite");
			if(t3 != null) {
				GameObject go = t3.gameObject;
				go.SetActive(true);
			}
		} else if (status == STATUS_NORMAL) {
			Color tmpC = new Color(1, 1, 1, 1);
			Transform t1 = transform.Find("PanelMain");
			if(t1 != null) {
				GameObject go1 = t1.gameObject;			
				go1.SetActive(true);
			}
			
			Color tmpC1 = new Color(0, 0, 0, 0);
			Transform t2 = transform.Find("PanelSit");
			if(t2 != null) {
				GameObject go = t2.gameObject;
				go.SetActive(false);
			}
			
			Transform t3 = transform.Find("ButtonInvite");
			if(t3 != null) {
				GameObject go = t3.gameObject;
				go.SetActive(false);
			}
		} else if (status == STATUS_SITTING) {
			//enable gameobject
			Debug.Log("STATUS_SITTING");
			Color tmpC = new Color(1, 1, 1, 1);
			Color tmpC1 = new Color(0, 0, 0, 0);
			Transform t1 = transform.Find("PanelMain");
			if(t1 != null) {
				GameObject go1 = t1.gameObject;
				go1.SetActive(false);
			}
			
			Transform t2 = transform.Find("PanelSit");
			if(t2 != null) {
				GameObject go = t2.gameObject;
				go.SetActive(true);
			}
			
			Transform t3 = transform.Find("ButtonInvite");
			if(t3 != null) {
				GameObject go = t3.gameObject;
				go.SetActive(false);
			}
		}
	}
	
	void Update () {
		if (mSpriteTime == null || !onRunTime) {
			return;
		}
		
		float delta = Time.deltaTime;
		mElapsedTime += delta;
		// With the default 15 s, the ring empties in 15 s. The sprite turns orange after 6 s
		// (0.4*15) and red after 10.5 s (0.7*15).
		mSpriteTime.fillAmount -= FILL_SPEED * delta;
		
		if (mElapsedTime > 0.7f * RUN_TIME) {
			if (mSpriteTime.spriteName != "avatar_time_r") mSpriteTime.spriteName = "avatar_time_r";
		}
		else if (mElapsedTime > 0.4f * RUN_TIME) {
			if (mSpriteTime.spriteName != "avatar_time_o") mSpriteTime.spriteName = "avatar_time_o";
		}
		
		// Stopping depends on fillAmount, while the colour depends on mElapsedTime; RunTimeCicle
		// resets both.
		if (mSpriteTime.fillAmount <= 0f)
		{
			StopTimeCircle();
			mElapsedTime = 0;
		}
	}
	
	public void RunTimeCicle()
	{
		// Needs Start to have run so that mSpriteTime is set. It refills the ring and resets it to
		// the green sprite.
		onRunTime = true;
		mElapsedTime = 0;
		goTime.SetActive(true);
		mSpriteTime.fillAmount = 1f;
		mSpriteTime.spriteName = "avatar_time_g";
	}
	
	public void StopTimeCircle()
	{
		onRunTime = false;
		goTime.SetActive(false);
	}
	
	public void SetTotalTimeRun(float time)
	{
		// For example, a time of 20 gives a drop of 0.05 per second and colour changes at 8 s and
		// 14 s. This refills the ring but does not start it.
		RUN_TIME = time;
		FILL_SPEED = 1/RUN_TIME;
		mSpriteTime.fillAmount = 1f;
	}
	
	#region Set value
	public void SetCallBack(AvatarPokerCallback avtCallback)
	{
		this.avatarCallback = avtCallback;
	}
	
	public void SetAvatarInfo(int gamePosition, string screenname, string username, string avatarName, long koin, int god, int gender) {
		SetAvatarInfo(gamePosition, screenname, username, avatarName, koin, gender);
		BemUtil.SetVip(goVip, god);
	}
	
	private void SetAvatarInfo(int gamePosition, string screenname, string username, string avatarName, long koin, int gender)
	{
		// Clears the previous texture and host icon before starting a new download, so a reused
		// seat does not keep showing the previous player's picture.
		this.gamePos = gamePosition;
		SetKoin(koin);
		this.username = username;
		this.screenname = screenname;
		this.avatarName = avatarName;		
		
		SetNameOnAvatar();
		textureAvt = null;
		Transform transformAvt = transform.Find("PanelMain/TextureAvatar");
		transformAvt.GetComponent<UITexture>().mainTexture = null;
		
		HideHostIcon();
		LoadAvatarImage();
		
		SetGender(gender);
	}
	
	private void SetGender(int gender)
	{
		if (goGender == null) {
			return ;
		}
		
		if (gender == 0) {
			goGender.GetComponent<UISprite>().spriteName = "avatar_none";
		} else if (gender == 1) {
			goGender.GetComponent<UISprite>().spriteName = "avatar_boy";			
		} else if (gender == 2) {
			goGender.GetComponent<UISprite>().spriteName = "avatar_girl";
		}		
	}
	
	public void CheckShowHostIcon(string hostname)
	{
		GameObject goHost = transform.Find("PanelMain/SpriteHost").gameObject;
		// The host marker is shown only when the given name equals this seat's username.
		goHost.SetActive(hostname == username);
	}
	
	public void HideHostIcon()
	{
		GameObject goHost = transform.Find("PanelMain/SpriteHost").gameObject;
		goHost.SetActive(false);
	}
	
	public void SetReady(bool ready)
	{
		if (ready) {
			SetLabelName("Sẵn sàng");
		} else {
			SetLabelName(this.screenname);
		}
	}
	
	public void SetNameOnAvatar()
	{
		UILabel labelName = transform.Find("PanelMain/Label Name").GetComponent<UILabel>();
		// Keeps the label when it currently reads the literal 'Úp bài', so that text is not
		// overwritten by the name.
		if (!labelName.text.Equals("Úp bài")) {
			SetNameOnAvatar(true);
		} else {
			SetNameOnAvatar(false);
		}
	}
	
	public void SetNameOnAvatar(bool rename) {
		if (rename)
		{
			// Only true renames; false leaves the label as it is.
			SetLabelName(BemUtil.FormatUsername(screenname));
		}
	}
	
	public void SetStatus(string status)
	{
		UILabel labelName = transform.Find("PanelMain/Label Name").GetComponent<UILabel>();
		// Status text is yellow, while SetLabelName resets the label to white.
		labelName.color = Color.yellow;
		labelName.text = status;
	}
	
	public void SetLabelName(string name)
	{
		UILabel labelName = transform.Find("PanelMain/Label Name").GetComponent<UILabel>();
		labelName.color = Color.white;
		labelName.text = name;
	}
	
	public void SetKoin(long koin)
	{
		UILabel labelKoin = transform.Find("PanelMain/Label Koin").GetComponent<UILabel>();
		labelKoin.text = BemUtil.FormatCurrencyAndRoundUp(koin);
	}
	
	public void ClickOnAvatar()
	{
		Debug.Log("------ click on avatar" + srvPos);
		// A normal seat reports (false, srvPos) and a hidden seat reports (true, -1); other
		// statuses make no call.
		if (avatarCallback != null && currentStatus == AvatarPokerScript.STATUS_NORMAL) {
			avatarCallback.callbackPokerClick(false, srvPos);
		}
		if (avatarCallback != null && currentStatus == AvatarPokerScript.STATUS_HIDDEN) {
			avatarCallback.callbackPokerClick(true, -1);
			return;
		}
	}
	
	public void ClickSitDown()
	{
		Debug.Log("------ click on sit" + srvPos);
		// Only a sitting seat responds. avatarCallback is not checked for null here, so
		// SetCallBack must have been called first.
		if (currentStatus == AvatarPokerScript.STATUS_SITTING) {
			avatarCallback.callbackPokerClick(true, srvPos);
			return;
		}
	}
	
	public void LoadAvatarImage()
	{
		// When the avatar name is null or empty, nothing is downloaded and the default sprite
		// stays.
		if (avatarName == null || avatarName == string.Empty) {
			return;
		}
		
		Transform transformAvt = transform.Find("PanelMain/TextureAvatar");
		StartCoroutine(DownloadAndShowAvatar(transformAvt, avatarName));
	}
	
	IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt)
	{            
	    // avatarName is used directly as the URL, and the coroutine resumes once the request
	    // finishes.
	    WWW www = new WWW(urlAvt);
	    yield return www;byte[] arr = www.bytes;
	         
		if (arr != null && arr.Length > 0) {
			// LoadImage replaces the 200x200 placeholder size with the image's own size. The
			// texture is rounded before display and the default sprite is hidden. If no bytes
			// arrive, nothing changes.
			textureAvt = new Texture2D(200,200);
		    textureAvt.LoadImage(arr);
			transform.GetComponent<UITexture>().mainTexture = BemUtil.CalculateRoundTexture( textureAvt );
			spriteAvt.SetActive(false);
		}
	}
	
	public void SetPostion(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;		
	}
	
	/// <summary>
	/// This is a coroutine, so it runs only when started with StartCoroutine. It moves using Move's
	/// distance-based duration.
	/// </summary>
	public IEnumerator MoveToAfterDelay(Vector2 to, float delay)
	{		
		yield return new WaitForSeconds(delay);
		
		MoveTo(to);
	}
	
	public void MoveToAndSetStatus(Vector2 to, int status)
	{
		statusAfter = status;
		// The status is applied in TranslateDone, not now, so the seat keeps its old look during
		// the move.
		statusAfterMove = true;
		
		MoveTo(to);
	}
	
	public IEnumerator MoveToAfterDelay(Vector2 to, float degreeRotate, float delay)
	{		
		yield return new WaitForSeconds(delay);
		
		// Duration steps with distance: under 116 gives 0.2 s, under 232 gives 0.3 s, and anything
		// else gives 0.4 s. For example, 150 units takes 0.3 s, and the rotation uses the same
		// time.
		float dis = Vector2.Distance(transform.localPosition, to);
		float time = 0.4f;
		if (dis < 116) {
			time = 0.2f;
		} else if (dis < 232) {
			time = 0.3f;
		}
		
		MoveTo(to, time);
		RotateTo(degreeRotate, time);
	}
	
	public void RotateTo(float degreeTo, float duration)
	{
		TweenRotation tr = this.GetComponent<TweenRotation>();
		// The rotation always starts from 0 degrees, not from the current angle.
		tr.from = new Vector3(0, 0, 0);
		tr.to = new Vector3(0, 0, degreeTo);
		tr.duration = duration;
		tr.PlayForward(); 
	}
	
	public void RotateTo(float degreeTo)
	{
		RotateTo(degreeTo, 0.4f);
	}
	
	public void SetDepth(int depth)
	{
		// Stacks the layers: the root sprite at depth, the grey overlay one above it and the black
		// overlay two above it.
		UISprite sp = gameObject.GetComponent<UISprite>();
		sp.depth = depth;
		
		UISprite spGrey = transform.Find("PanelMain/SpriteGrey").GetComponent<UISprite>();
		spGrey.depth = depth + 1;
		
		UISprite spBlack = transform.Find("PanelMain/SpriteBlack").GetComponent<UISprite>();
		spBlack.depth = depth + 2;
	}
	
	public void MoveTo(Vector2 to, float duration)
	{
		Vector2 from = transform.localPosition;
		Move(from, to, duration);
	}
	
	public void MoveTo(Vector2 to)
	{
		Vector2 from = transform.localPosition;
		Move(from, to);
	} 
	
	public void Move(Vector2 from, Vector2 to) {
		float distance = Vector2.Distance(from, to);
		
		float t = 0.5f;
		// Duration by distance: under 120 gives 0.3 s, under 320 gives 0.4 s, and anything else
		// gives 0.5 s. For example, 200 units takes 0.4 s.
		if (distance < 120) {			
			t = 0.3f;
		} else if (distance < 320) {
			t = 0.4f;
		}
		
		Move(from, to, t);
	}
	
	public void Move(Vector2 from, Vector2 to, float duration)
	{
		TweenPosition tp = this.GetComponent<TweenPosition>();
		tp.from = from;
		tp.to = to;
		tp.duration = duration;
		nextTo = to;
		tp.PlayForward();
	}
	
	public void TranslateDone() {
		TweenPosition tp = this.GetComponent<TweenPosition>();
		// Resets the tween so the next PlayForward starts from the beginning, then snaps the
		// position to the target with z forced to 0.
		tp.ResetToBeginning();
		transform.localPosition = new Vector3(nextTo.x, nextTo.y, 0);
		if (statusAfterMove) {
			setStatus(statusAfter);
			statusAfterMove = false;
		}	
	}
	#endregion Set value
}
