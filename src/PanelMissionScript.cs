/*
 * Shows the player's missions and carries out the action for a tapped one. Start asks the session
 * for missions, and Dispatch rebuilds the list from event 349's CommonVectorValue, laying out one
 * CellMission2 cell per mission. TableCellClick branches on the mission id. The rating and like
 * missions open a URL and report completion after a delay. The invite and share missions call into
 * the Android activity through Unity's AndroidJavaObject. Result strings, passed in as an argument
 * or read from the PlayerPrefs keys Invited and Shared, are reported to the session on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.alvibex.IAP;
using bem.proto;
using com.bemxh.util;
using com.bemxh.proto;
using com.oh.processor;
using ExitGames.Client.Photon;
using UnityEngine;

public class PanelMissionScript : PopupBase
{
	/// <summary>
	/// Mission ids handled by TableCellClick; cells with any other id do nothing when tapped.
	/// </summary>
	public const int MISSION_RATE_STORE = 4;
	public const int MISSION_FB_INVITE = 5; 
	public const int MISSION_FB_LIKE = 7;
	public const int MISSION_FB_SHARE = 9;
	
	/// <summary>
	/// Status value meaning completed, checked only for the rating mission.
	/// </summary>
	int STATUS_DONE = 1;
	int STATUS_GONE = 2;
	int STATUS_DO;
	
	List<Mission> missions = new List<Mission>();
	private List<GameObject> lstMissions = new List<GameObject>();
	/// <summary>
	/// Vertical spacing in pixels between stacked cells.
	/// </summary>
	private const float H_CELL = 130;
	
	CellMission.DoneClickDelegate calback;
	public GameObject goTxtNoMission;
	public GameObject goScrollEvent;
	string codedaily = string.Empty;
	
	/// <summary>
	/// Cells created by SetData; every Dispatch destroys and replaces them, so rows don't pile up.
	/// </summary>
	List<GameObject> mLstGoMissionCell = new List<GameObject>();
	/// <summary>
	/// Link handed to the Android share call; TableCellClick overwrites it with the mission's
	/// action before sharing.
	/// </summary>
	public string linkFacebook = "http://google.com";
	
	// Use this for initialization
	public void Start ()
	{
		// The list is built later, when Dispatch receives event 349.
		BemContext.GetInstance ().session.GetMissonNewStyle ();
		lstMissions = new List<GameObject> ();
	}
	
	/// <summary>
	/// Puts status-0 missions first and then the rest, each group in received order. Cells are
	/// stacked downward from half the view height minus 65, 130 apart; a 600-high view puts the
	/// first cell at y 235 and the next at 105.
	/// </summary>
	protected void SetData ()
	{
		UIPanel panel=goScrollEvent.GetComponent<UIPanel>();
		float m_pageHeight=panel.GetViewSize().y;
		float pageHeight=m_pageHeight/2-65;
		float start=pageHeight;
		float px=0;
		
		//get status = 0
		List<Mission> temp = new List<Mission> ();
		
		for (int i = 0; i < missions.Count; i++) 
		{
			if (missions [i].status == 0) 
			{
				temp.Add(missions [i]);
			}
		}

		for (int i = 0; i < missions.Count; i++) 
		{
			if (missions[i].status != 0) 
			{
				temp.Add(missions [i]);
			}
		}
		
		Debug.Log("mission start = " + missions.Count + "  " + pageHeight + " " + start);
		foreach (Mission mision in temp)
		{
			UnityEngine.Object obj = Resources.Load ("CellMission2", typeof(UnityEngine.Object));
			
			GameObject cell = null;
			cell = NGUITools.AddChild (goScrollEvent, (GameObject)obj);

			CellMissionScript script = cell.GetComponent<CellMissionScript> ();
			// The index is the cell's place in the sorted display order, not in missions.
			int index = mLstGoMissionCell.Count;
			script.SetUserGameInfo (mision, index);
			
			script.SetPosition (new Vector2 (px, start));
			
			ButtonBaseScript btn = cell.GetComponent<ButtonBaseScript> (); 
			btn.callback = new ButtonBaseCallback (TableCellClick);
			
			start -= H_CELL;
			
			mLstGoMissionCell.Add (cell);
		}
	}
	
	public void TableCellClick (GameObject go)
	{
		CellMissionScript script=go.GetComponent <CellMissionScript>();
		Mission mission=script.missionData;		
		Debug.Log("------- TableCellClick " + mission.id);
		switch(mission.id)
		{
			case MISSION_RATE_STORE:
				string url = string.Empty;
				// Scans the whole list for the rating mission, taking its URL from action and
				// stopping with a toast if it is already done.
				foreach(Mission mis in missions)
				{
					if(mis.id == MISSION_RATE_STORE)
					{
						url = mis.action;
						if(mis.status == STATUS_DONE)
						{
							ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
							return;
						}
					}
				}
				// Opening the URL and the delayed completion report run as separate coroutines,
				// and completion is reported even when no URL was found.
				if(!url.Equals(string.Empty))
				{
					StartCoroutine(OpenUrl(url));
				}
				Debug.Log("url-=====" + url);
				StartCoroutine(DoVoteMission());
				break;
			case MISSION_FB_INVITE:
				FacebookInvite();
				break;
			// The toast appears at once, and completion is reported after two seconds whatever the
			// user does on the page.
			case MISSION_FB_LIKE:
				ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
				string linkToLike = mission.action;
				Debug.Log("linkToLike" + linkToLike);
				StartCoroutine(OpenUrl("https://facebook.com/" + linkToLike));
				StartCoroutine(DoLikeMission());
				break;
			case MISSION_FB_SHARE:
				linkFacebook = mission.action;
				Debug.Log("linkToShare" + linkFacebook);
				FacebookShare();
				break;
		}
	}
	
	public void DoShareFacebook(string link)
	{
		
	}
	
	/// <summary>
	/// Waits two seconds, then reports the rating mission done and asks for the list again.
	/// </summary>
	IEnumerator DoVoteMission()
	{
		yield return new WaitForSeconds(2.0f);
		ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
		BemContext.GetInstance().session.MissionCompleted(MISSION_RATE_STORE, string.Empty);
		BemContext.GetInstance().session.GetMissonNewStyle();
	}
	
	IEnumerator DoLikeMission()
	{
		yield return new WaitForSeconds(2.0f);
		BemContext.GetInstance().session.MissionCompleted(MISSION_FB_LIKE, string.Empty);
		BemContext.GetInstance().session.GetMissonNewStyle();
	}
	
	/// <summary>
	/// Ignores every event except 349. The payload holds parallel flat lists with three longs and
	/// three strings per mission. Mission i takes items 3i to 3i+2 of each, and the count comes
	/// from the string list, so 9 strings yield 3 missions and need at least 9 longs.
	/// </summary>
	public void Dispatch (KEvent kEvent)
	{
		int eventId = kEvent.eventId;
		if (eventId != 349) {
			return;
		}
		
		missions = new List<Mission> ();
		
		foreach (GameObject go in mLstGoMissionCell)
		{
			Destroy (go);
		}
		mLstGoMissionCell=new List<GameObject>();
		
		
		CommonVectorValue rs = (CommonVectorValue)kEvent.dataObject;
		
		List<string> lstString = rs.lstStringValue;
		List<long> lstInt = rs.lstIntValue;
		float xPos = 0;
		float yPos = 113;
		
		bool goToLike = false, goToShare = false, goToVote = false;
		
		foreach(GameObject go in lstMissions)
		{
			Destroy(go);
		}
		
		for (int i = 0; i < lstString.Count / 3; i++) {
			Mission mison=new Mission (
			(int)lstInt [i * 3]
			,(int)lstInt [i * 3 + 1]
			,(int)lstInt [i * 3 + 2]
			,lstString [i * 3]
			,lstString [i * 3 + 1]
			,lstString [i * 3 + 2]);
			missions.Add (mison);
			Debug.Log("mission = " + mison.title);
		}
		
		SetData ();

		// The no-mission text is only ever hidden here, so with an empty list it keeps whatever
		// state it had.
		if (missions.Count == 0 && !goToLike && !goToShare && !goToVote) 
		{
		} 
		else 
		{
			goTxtNoMission.SetActive (false);
		}
	}

	/// <summary>
	/// Waits half a second before handing the URL to the OS.
	/// </summary>
	protected IEnumerator OpenUrl (string url)
	{
		yield return new WaitForSeconds(0.5f);
		Application.OpenURL (url);
	}
	
	public void Update ()
	{
		
	}
	
	/// <summary>
	/// An empty result is ignored. "failed" or any text containing "null" shows a failure toast.
	/// Otherwise spaces and parentheses are stripped and the ids are split on commas, so "(12, 34)"
	/// becomes fbid_12 and fbid_34, which are reported to the session behind a loading box.
	/// </summary>
	void FacebookInvitedByAndroid(string message)
	{
		if(message.Equals(string.Empty))
		{
			
		}
		else if(message.Equals("failed"))
		{
			ShowToastMessage("Mời chơi thất bại!!");
		}
		else
		{
			Debug.Log("ids = " + message);
			string ids = message;
			if(ids.Contains("null"))
			{
				ShowToastMessage("Mời chơi thất bại!!");
				return;
			}
			
			List<string> lstFbId = new List<string>();
			ids = ids.Replace(" ", string.Empty);
			ids = ids.Replace("(", string.Empty);
			ids = ids.Replace(")", string.Empty);
			Debug.Log("final ids = " + ids);
			string[] temp = ids.Split(',');
			for(int i = 0; i < temp.Length; i++)
			{
				lstFbId.Add("fbid_" + temp[i]);
			}
			ShowToastMessage("Mời chơi thành công!");
			ShowLoadingBox();
			BemContext.GetInstance().session.MissionFbInviteCompleted(lstFbId);
		}
	}
	
	public void FacebookInvitedByIos()
	{
		// The stored result is cleared before it is acted on, so each result is handled only once.
		string ids = PlayerPrefs.GetString("Invited");
		if(ids.Equals(string.Empty))
		{
			return;
		}
		if(ids.Equals("failed"))
		{
			PlayerPrefs.SetString("Invited", string.Empty);
			ShowToastMessage("Mời chơi thất bại!!");
		}
		else
		{
			PlayerPrefs.SetString("Invited", string.Empty);
			Debug.Log("ids = " + ids);
			string id = ids;
			if(id.Contains("null"))
			{
				ShowToastMessage("Mời chơi thất bại!!");
				return;
			}
			
			List<string> lstFbId = new List<string>();
			id = id.Replace(" ", string.Empty);
			id = id.Replace("(", string.Empty);
			id = id.Replace(")", string.Empty);
			Debug.Log("final ids = " + id);
			string[] temp = id.Split(',');
			for(int i = 0; i < temp.Length; i++)
			{
				lstFbId.Add("fbid_" + temp[i]);
			}
			ShowToastMessage("Mời chơi thành công!");
			ShowLoadingBox();
			BemContext.GetInstance().session.MissionFbInviteCompleted(lstFbId);
		}
	}

	/// <summary>
	/// Always takes the Android route.
	/// </summary>
	public void FacebookInvite()
	{
			AndroidInviteFacebook();
	}
	
	int IosInviteFacebook()
	{
	    return 0;
	}

	/// <summary>
	/// The Java call is posted to the current activity's UI thread.
	/// </summary>
	protected void AndroidInviteFacebook()
	{
	  	AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadInvite));
	}

    void runOnUiThreadInvite()
	{
		// Creates a new instance of the Java class and calls inviteFacebook on it with an empty
		// string.
		using (AndroidJavaObject javaObject = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity"))
		{
			if (javaObject != null)
		{
				javaObject.Call("inviteFacebook", string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Uses the same PlayerPrefs handshake as the invite, under the key Shared; success reports the
	/// share mission and asks for the list again.
	/// </summary>
	public void FacebookSharedByIos()
	{
		string value = PlayerPrefs.GetString("Shared");
		if(value.Equals(string.Empty))
		{
			return;
		}
		if(value.Equals("failed"))
		{
			PlayerPrefs.SetString("Shared", string.Empty);
			ShowToastMessage("Chia sẻ thất bại!!");
		}
		else
		{
			PlayerPrefs.SetString("Shared", string.Empty);
			ShowToastMessage("Chia sẻ thành công !");
			ShowLoadingBox();
			BemContext.GetInstance().session.MissionCompleted(MISSION_FB_SHARE, string.Empty);
			BemContext.GetInstance().session.GetMissonNewStyle();
		}
	}
	
	/// <summary>
	/// Empty is ignored, "failed" shows an error, and any other string counts as a successful
	/// share.
	/// </summary>
	public void FacebookSharedByAndroid(string message)
	{
		if(message.Equals(string.Empty))
		{
			
		}
		else if(message.Equals("failed"))
		{
			ShowToastMessage("Chia sẻ thất bại!!");
		}
		else
		{
			ShowToastMessage("Chia sẻ thành công !");
			ShowLoadingBox();
			BemContext.GetInstance().session.MissionCompleted(MISSION_FB_SHARE, string.Empty);
			BemContext.GetInstance().session.GetMissonNewStyle();
		}
	}

	public void FacebookShare()
	{
			AndroidShareFacebook();
	}
	
	int IosShareFacebook()
	{
	    return 0;
	}
	
	protected void AndroidShareFacebook()
	{
	  	AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadShare));
	}

    void runOnUiThreadShare() 
	{
	    // Passes linkFacebook, which TableCellClick set from the mission action.
	    using (AndroidJavaObject javaObject = new AndroidJavaObject("vn.game.gdg2016.UnityPlayerActivity")) 
		{
		    if (javaObject != null) 
			{
		       	javaObject.Call("shareFacebook", linkFacebook);
		    }
	    }
	}
}
