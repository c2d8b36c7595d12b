/*
 * Runs the Facebook free-coin screen, which lists invite, like and share missions sent by the
 * server and lets the player act on them. Start caches and hides the scene objects, then asks the
 * session for the mission list. The reply comes back through OnDispatch as event 3605, which
 * builds Mission objects, shows each recognised mission's panel and labels, and shows its button
 * only while the mission is still to do. The action buttons need a non-empty access token, and the
 * like and share links are empty until a reply has filled them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

public class FreeKoinFacebookScene : BaseScene
{
	public const int MISSION_INVITE = 5;
	public const int MISSION_LIKE = 7;
	public const int MISSION_SHARE = 9;
	/// <summary>
	/// Event id of the mission-list reply handled in OnDispatch.
	/// </summary>
	private const int EVENT_FACEBOOK_MISSIONS = 3605;
    /// <summary>
    /// Only STATUS_DO is compared with a mission's status; any other status value hides that
    /// mission's action button.
    /// </summary>
    private int STATUS_MISSION_DONE = 1;
    private int STATUS_MISSION_GONE = 2;
    private int STATUS_DO = 0;


    /// <summary>
    /// Each decoded mission is appended here on every reply.
    /// </summary>
    private List<Mission> missions = new List<Mission> ();
	private GameObject goFreeKoinLike;
	private GameObject goFreeKoinInvite;
	private GameObject goBtnInvite;
	private GameObject goBtnLike;
	private GameObject goBtnLoginFb;
	private GameObject goTxtNoMission;
	private GameObject goFreeKoinShare;
	private GameObject goBtnShare;
	/// <summary>
	/// Filled from the like or share mission's action field in OnDispatch; the like link is
	/// appended to the facebook.com URL.
	/// </summary>
	private string linkToLike=string.Empty;
	private string linkToShare=string.Empty;

	public override void Start ()
	{
		base.Start ();
		this.Init ();
        // Init runs first so the reply handler can use the cached objects when the list arrives.
        BemContext.GetInstance().session.FreeKoinWithFacebook1(BemContext.GetInstance().fbId);
	}

	public override void AddButtonMiniGame ()
	{
	}

	private void Init ()
	{
		this.goFreeKoinLike = GameObject.Find ("FreeKoinLike");
		this.goFreeKoinInvite = GameObject.Find ("FreeKoinInvite");
		this.goFreeKoinShare = GameObject.Find ("FreeKoinShare");
		this.goBtnInvite = GameObject.Find ("BtnInvite");
		this.goBtnLike = GameObject.Find ("BtnLike");
		this.goBtnShare = GameObject.Find ("BtnShare");
		this.goTxtNoMission = GameObject.Find ("LabelNoMission");
		this.goBtnLoginFb = GameObject.Find ("BtnLoginFb");
		goTxtNoMission.SetActive (false);
		goFreeKoinInvite.SetActive (false);
		goFreeKoinLike.SetActive (false);
		// The login button stays visible unless a Facebook id is already stored.
		if (!BemContext.GetInstance ().fbId.Equals (string.Empty)) {
			goBtnLoginFb.SetActive (false);
		}
	}

	/// <summary>
	/// Shows the loading box before the scene change that ButtonBackClick starts.
	/// </summary>
	protected override void OnKeyBack ()
	{
		this.ShowLoadingBox ();
		this.ButtonBackClick ();
	}

	public void ButtonBackClick ()
	{
		Application.LoadLevel ("SceneFreeKoin");
		
	}

	public override void OnDispatch (KEvent kEvent)
	{
		base.OnDispatch (kEvent);
		switch (kEvent.eventId) {
		case EVENT_FACEBOOK_MISSIONS:
            int i;
			bem.proto.CommonVectorValue commonVectorvalue = (bem.proto.CommonVectorValue)kEvent.dataObject;
			List<string> lstStrValue = commonVectorvalue.lstStringValue;
			List<long> lstLongValue = commonVectorvalue.lstIntValue;
			bool isInvita = false;
			bool isLike = false;
			bool isShare = false;
			// Each mission takes three strings and three longs at offsets i*3 to i*3+2, and the
			// string count sets how many are read. For example, seven strings give 7/3 = 2
			// missions, and the seventh string is ignored.
			for (i = 0; i < lstStrValue.Count / 3; i++) {
				Mission item = new Mission ((int)lstLongValue [i * 3], (int)lstLongValue [i * 3 + 1], (int)lstLongValue [i * 3 + 2], lstStrValue [i * 3], lstStrValue [i * 3 + 1], lstStrValue [i * 3 + 2]);

				Debug.Log ("MISSIon ID = " + item.id);
				// Ids other than 5, 7 and 9 show no panel but are still added to the list.
				switch (item.id) {
				case MISSION_INVITE:
					this.goFreeKoinInvite.SetActive (true);
					isInvita = true;
					GameObject.Find ("LabelInviteTitle").GetComponent<UILabel> ().text = item.title;
					GameObject.Find ("LabelInviteDesc").GetComponent<UILabel> ().text = item.msg;
					if (item.status == STATUS_DO) {
						goBtnInvite.SetActive (true);
					} else {
						goBtnInvite.SetActive (false);
					}
					break;
				case MISSION_LIKE:
					this.goFreeKoinLike.SetActive (true);
					isLike = true;
					linkToLike = item.action;
					Debug.Log ("linkToLike=" + linkToLike);
					GameObject.Find ("LabelLikeTitle").GetComponent<UILabel> ().text = item.title;
					GameObject.Find ("LabelLikeDesc").GetComponent<UILabel> ().text = item.msg;
					if (item.status == STATUS_DO) {
						goBtnLike.SetActive (true);
					} else {
						goBtnLike.SetActive (false);
					}
					break;
				case MISSION_SHARE:
					this.goFreeKoinShare.SetActive (true);
					isShare = true;
					linkToShare = item.action;
					Debug.Log ("linkToShare=" + linkToShare);
					GameObject.Find ("LabelShareTitle").GetComponent<UILabel> ().text = item.title;
					GameObject.Find ("LabelShareDesc").GetComponent<UILabel> ().text = item.msg;
					if (item.status == STATUS_DO) {
						goBtnShare.SetActive (true);
					} else {
						goBtnShare.SetActive (false);
					}
					break;
				}
				this.missions.Add (item);
			}

			// Shown when the reply has no recognised mission, including an empty list.
			if (!isInvita && !isLike && !isShare) {
				goTxtNoMission.SetActive (true);
			} else {
				goTxtNoMission.SetActive (false);
			}
			break;
		}
	}

	public void ButtonInviteClick ()
	{
		// With no access token, the button shows a toast and does nothing else.
		if (BemContext.GetInstance ().fbTokenAccess.Equals (string.Empty)) {
			ShowToastMessage ("Đăng nhập Facebook để sử dung được chức năng này.");
			return;
		}
		StartCoroutine (GetListFriendToInvite ());
	}

	public void ButtonLikeClick ()
	{
		if (BemContext.GetInstance ().fbTokenAccess.Equals (string.Empty)) {
			ShowToastMessage ("Đăng nhập Facebook để sử dung được chức năng này.");
			return;
		}

        // Completion is reported before the page opens, and the list is requested again so the
        // reply can refresh the button states.
        BemContext.GetInstance().session.MissionCompleted(MISSION_LIKE, BemContext.GetInstance().fbId);
        BemContext.GetInstance().session.FreeKoinWithFacebook1(BemContext.GetInstance().fbId);
        
        // OpenUrl waits one second before opening the page.
        StartCoroutine(OpenUrl("https://facebook.com/" + linkToLike));
    }

	public override void LoggedFacebook (string fbid, string accesstoken)
	{
		this.ShowLoadingBox ();
        // Requests the list with the stored context fbId, not with the fbid parameter.
        BemContext.GetInstance().session.FreeKoinWithFacebook1(BemContext.GetInstance().fbId);
		Debug.Log ("LoggedFacebook");
		ShowToastMessage ("Đã đăng nhập Facebook");
		this.goBtnLoginFb.SetActive (false);

	}

    
    public void ButtonLoginFacebookClick ()
	{
		this.DoLoginViaFb (false);
	}

	public void ButtonShareFacebookClick ()
	{
		if (BemContext.GetInstance ().fbTokenAccess.Equals (string.Empty)) {
			ShowToastMessage ("Đăng nhập Facebook để sử dung được chức năng này.");
			return;
		}
		this.DoShareFacebook (linkToShare);
	}

    
	public void GetFriendFacebook ()
	{
		string requestStr = string.Empty;
	}

	/// <summary>
	/// Yielding a zero-second wait moves DoInviteMission to a later frame instead of running it
	/// inside the click.
	/// </summary>
	public IEnumerator GetListFriendToInvite()
	{
		yield return new WaitForSeconds (0f);
        DoInviteMission();
	}
	
	protected IEnumerator OpenUrl (string url)
	{
		yield return new WaitForSeconds (1f);
		Application.OpenURL (url);
	}
}
