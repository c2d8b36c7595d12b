/*
 * Lists the free-coin missions as scrollable cells and sends each cell click to its action: a
 * store rating, or a Facebook invite, like or share. Start requests the list, and the reply (event
 * 349) destroys the old cells, rebuilds missions from flat triples and calls SetData. SetData
 * places one CellMission2 prefab per mission, with pending missions first. Finished actions are
 * reported to the session through MissionCompleted or MissionFbInviteCompleted, and most paths
 * then request the list again so the cells redraw. Invite and share start Android activity methods
 * on the UI thread. Their results come back as a message string on Android or a PlayerPrefs key on
 * iOS, which is parsed and cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using bem.proto;

public class FreeKoinScene : BaseScene
{
    #region Constant

    /// <summary>
    /// Vertical distance between mission cells in SetData.
    /// </summary>
    private const float H_CELL = 130.0f;
	public const int MISSION_RATE_STORE = 4;
	public const int MISSION_FB_INVITE = 5;
	public const int MISSION_FB_LIKE = 7;
	public const int MISSION_FB_SHARE = 9;
	/// <summary>
	/// Event id under which the mission list reply reaches OnDispatch.
	/// </summary>
	private const int EVENT_MISSION_LIST = 349;
    #endregion
    private int STATUS_MISSION_DONE = 1;
    private int STATUS_MISSION_GONE = 2;
    private int STATUS_DO = 0;

    List<Mission> missions = new List<Mission>();

    private CellMission.DoneClickDelegate calback;
    private List<GameObject> lstMissions = new List<GameObject>();
    
	public GameObject goTxtNoMission;
    public GameObject goScrollEvent;

    private UIScrollView uiScrollEventView;
    private string codedaily = string.Empty;
    /// <summary>
    /// The cells now in the scroll view. A new cell's index is its position in this list, and
    /// OnDispatch destroys and clears the list before each rebuild.
    /// </summary>
    private List<GameObject> mLstGoMissionCell = new List<GameObject>();

    /// <summary>
    /// Replaced by the share mission's action on click; runOnUiThreadShare reads it when calling
    /// the native share.
    /// </summary>
    public string linkFacebook = "http://google.com";
    public override void Start()
    {
        base.Start();
        // The reply is handled in OnDispatch under EVENT_MISSION_LIST.
        BemContext.GetInstance().session.GetMissonNewStyle();
        lstMissions = new List<GameObject>();
    }

    
	public override void AddButtonMiniGame ()
	{
	}

    protected override void OnKeyBack()
    {
        this.ShowLoadingBox();
        this.ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        Application.LoadLevel("SceneGames");
    }

   

    protected void SetData()
    {
        UIPanel panel = goScrollEvent.GetComponent<UIPanel>();
        float uiHeight = panel.GetViewSize().y;
        float cellHeight = H_CELL;
        float yCal = 535;
        float stepYPos = cellHeight;
        // The first cell sits at y = H_CELL and each later cell one H_CELL lower, so three
        // missions land at 130, 0 and -130.
        float curYPos = stepYPos;
        float xCal = 0;

        List<Mission> lstSortedMission = new List<Mission>();
        // The two passes keep the original order within each group, pending (status 0) first. For
        // example, statuses [1,0,2,0] give the order 2nd, 4th, 1st, 3rd.
        for (int i = 0; i < missions.Count;i++ )
        {
            if(missions[i].status ==0)
            {
                lstSortedMission.Add(missions[i]);
            }
        }

        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i].status != 0)
            {
                lstSortedMission.Add(missions[i]);
            }
        }


        Debug.Log("mission start = " + missions.Count + "  " + cellHeight + " " + curYPos);
        foreach (Mission item in lstSortedMission)
        {
            // The prefab is loaded from Resources and added as a child of the scroll panel for
            // every mission.
            UnityEngine.Object obj2 = Resources.Load("CellMission2", typeof(UnityEngine.Object));
            GameObject goevent = null;
            goevent = NGUITools.AddChild(this.goScrollEvent, (GameObject)obj2);
            CellMissionScript cell = goevent.GetComponent<CellMissionScript>();
            // Taken before the Add below, so indexes are 0-based positions in sorted order.
            int index = mLstGoMissionCell.Count;
            cell.SetUserGameInfo(item, index);
            cell.SetPosition(new Vector2(xCal, curYPos));
            ButtonBaseScript button = goevent.GetComponent<ButtonBaseScript>();
            // A click passes the cell's GameObject to TableCellClick, which reads the mission back
            // from the cell.
            button.callback = new ButtonBaseCallback(TableCellClick);
            curYPos -= stepYPos;
            mLstGoMissionCell.Add(goevent);
        }
    }

    public void TableCellClick(GameObject go)
    {
        CellMissionScript item = go.GetComponent<CellMissionScript>();
        Mission data = item.missionData;
        Debug.Log("------- TableCellClick " + data.id);
        switch (data.id)
        {
			case MISSION_RATE_STORE:
                string url = string.Empty;
                // Every rate mission is scanned and the url comes from the last match. If any
                // match is done, a toast is shown and nothing is opened or reported.
                foreach(Mission mission in missions)
                {
                    if(mission.id == MISSION_RATE_STORE)
                    {
                        url = mission.action;
                        if (mission.status == STATUS_MISSION_DONE) 
                        {
                            ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
                            return;
                        }
                    }
                }
                // OpenUrl waits 0.5 s and DoVoteMission 2 s, so the store page opens before
                // completion is reported.
                if (!url.Equals(string.Empty))
                {
                    StartCoroutine(OpenUrl(url));
                } 
                Debug.Log("url-=====" + url);    
                StartCoroutine(DoVoteMission());
				break;
			case MISSION_FB_INVITE:
				FacebookInvite ();
				break;
			case MISSION_FB_LIKE:
                // The toast appears at once, the page opens after 0.5 s and completion is reported
                // after 2 s.
                ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
                string linkToLike = data.action;
                Debug.Log("linkToLike" +  linkToLike);
                StartCoroutine(OpenUrl("https://facebook.com/" + linkToLike));
                StartCoroutine(DoLikeMission());
                                
				break;
			case MISSION_FB_SHARE:
				// Stored in the field before FacebookShare because the share call on the UI thread
				// reads it from there.
				linkFacebook = data.action;
                Debug.Log("linkToShare" + linkFacebook);
                FacebookShare ();

				break;
        }
    }

	public void DoShareFacebook (string link)
	{
		
	}
    private IEnumerator DoVoteMission()
    {
        // After 2 seconds it reports completion with an empty second argument and asks for the
        // list again.
        yield return new WaitForSeconds(2);
        ShowToastMessage("Nhiệm vụ đã được hoàn thành.");
        BemContext.GetInstance().session.MissionCompleted(FreeKoinScene.MISSION_RATE_STORE, string.Empty);
        BemContext.GetInstance().session.GetMissonNewStyle();
    }

    private IEnumerator DoLikeMission()
    {
        yield return new WaitForSeconds(2);
        BemContext.GetInstance().session.MissionCompleted(FreeKoinScene.MISSION_FB_LIKE, string.Empty);
        BemContext.GetInstance().session.GetMissonNewStyle();
    }
    

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
		case EVENT_MISSION_LIST:
            // Old cells are destroyed first, so a refresh replaces the cells instead of stacking
            // new ones on them.
            foreach (GameObject obj in mLstGoMissionCell)
            {
                UnityEngine.Object.Destroy(obj);
            }
            mLstGoMissionCell = new List<GameObject>();
            missions = new List<Mission>();
            bem.proto.CommonVectorValue commonVectorvalue = (bem.proto.CommonVectorValue)kEvent.dataObject;
			List<string> lstStrValue = commonVectorvalue.lstStringValue;
			List<long> lstLongValue = commonVectorvalue.lstIntValue;
            float xStart = 0;
            float yStart = 113;
            bool isRateStore = false;
            bool isFbInvite = false;
            bool isFbLike = false;

            foreach (GameObject o in lstMissions) {
                UnityEngine.Object.Destroy(o);
            }
            // Same layout as the other mission reply: for mission k, the ints and strings at
            // 3k..3k+2, with the count taken from the string list divided by 3.
            for (int i = 0; i < lstStrValue.Count/3;i++){
                Mission item = new Mission((int) lstLongValue[i*3],
                                            (int) lstLongValue[i*3+1],
                                            (int) lstLongValue[i*3+2],
                                            lstStrValue[i*3],
                                            lstStrValue[i*3+1],
                                            lstStrValue[i*3+2]);

                
                missions.Add(item);
                Debug.Log("mission = " + item.title);
            }

            // Runs after the whole list is parsed, so the pending-first sort sees every mission.
            SetData();

			// The label is hidden once at least one mission arrives; with an empty list it keeps
			// its current state.
			if (missions.Count == 0 && !isRateStore && !isFbInvite && !isFbLike) {
			} else {
				goTxtNoMission.SetActive (false);
			}
			break;
        }
    }
    
    protected IEnumerator OpenUrl(string url)
    {
        yield return new WaitForSeconds(0.5f); 
        Application.OpenURL(url);
    }

    public override void Update()
    {
        base.Update();
    }
    #region INVITE FACEBOOK
    /// <summary>
    /// Empty input is ignored. "failed" or any text containing "null" counts as a failure.
    /// Otherwise spaces and parentheses are stripped, the rest is split on commas and each part
    /// gets a fbid_ prefix, so "(12, 34)" becomes fbid_12 and fbid_34.
    /// </summary>
    private void FacebookInvitedByAndroid(string message) {
        if (message.Equals(string.Empty))
        {
            return;
        }

        if (message.Equals("failed"))
        {
            ShowToastMessage("Mời chơi thất bại!!");
            return;
        }

        Debug.Log("ids = " + message);
        string ids = message;
        if (ids.Contains("null"))
        {
            ShowToastMessage("Mời chơi thất bại!!");
            return;
        }
        List<string> lstInvitedId = new List<string>();
        ids = ids.Replace(" ", String.Empty);
        ids = ids.Replace("(", String.Empty);
        ids = ids.Replace(")", String.Empty);
        Debug.Log("final ids = " + ids);
        string[] idsSpl = ids.Split(',');
        for (int i = 0; i < idsSpl.Length; i++)
        {
            string item = idsSpl[i];

            lstInvitedId.Add("fbid_"+item);
        }
        ShowToastMessage("Mời chơi thành công!");
        ShowLoadingBox();
        BemContext.GetInstance().session.MissionFbInviteCompleted(lstInvitedId);
    }
    public void FacebookInvitedByIos()
    {
        // Reads the result from the Invited key. It is cleared on failure and before parsing, so
        // each result is handled once.
        string message = PlayerPrefs.GetString("Invited");
        if (message.Equals(string.Empty))
        {
            return;
        }

        if (message.Equals("failed"))
        {
            PlayerPrefs.SetString("Invited", string.Empty);
            ShowToastMessage("Mời chơi thất bại!!");
            return;
        }

        PlayerPrefs.SetString("Invited", string.Empty);
        Debug.Log("ids = " + message);
        string ids = message;
        if (ids.Contains("null"))
        {
            ShowToastMessage("Mời chơi thất bại!!");
            return;
        }
        List<string> lstInvitedId = new List<string>();
        ids = ids.Replace(" ", String.Empty);
        ids = ids.Replace("(", String.Empty);
        ids = ids.Replace(")", String.Empty);
        Debug.Log("final ids = " + ids);
        string[] idsSpl = ids.Split(',');
        for (int i = 0; i < idsSpl.Length; i++)
        {
            string item = idsSpl[i];

            lstInvitedId.Add("fbid_"+item);
        }
        ShowToastMessage("Mời chơi thành công!");
        ShowLoadingBox();
        BemContext.GetInstance().session.MissionFbInviteCompleted(lstInvitedId);
    }

    public void FacebookInvite()
    {
        // Always takes the Android path.
        AndroidInviteFacebook();
    }

    private int IosInviteFacebook()
    {
        return 0;
    }

    protected void AndroidInviteFacebook()
    {
        // Gets the current Unity activity and posts runOnUiThreadInvite to its UI thread.
        AndroidJavaClass aj = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ao = aj.GetStatic<AndroidJavaObject>("currentActivity");
        ao.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadInvite));
    }
    #endregion
    private void runOnUiThreadInvite()
    {
        // Builds a new Java object of the activity class and calls inviteFacebook with an empty
        // string; using disposes the Java reference afterwards.
        using (AndroidJavaObject activity = new AndroidJavaObject("com.game.ralvevio.UnityPlayerActivity"))
        {
            if (activity != null)
            {
                activity.Call("inviteFacebook",string.Empty);
            }
        }
    }

    #region SHARE FACEBOOK

    public void FacebookSharedByIos()
    {
        // Reads the result from the Shared key and clears it on both failure and success, so each
        // result is reported once.
        string message = PlayerPrefs.GetString("Shared");
        if (message.Equals(string.Empty))
        {
            return;
        }
        if (message.Equals("failed"))
        {
            PlayerPrefs.SetString("Shared", string.Empty);
            ShowToastMessage("Chia sẻ thất bại!!");
            return;
        }
        PlayerPrefs.SetString("Shared", string.Empty);
        ShowToastMessage("Chia sẻ thành công !");
        ShowLoadingBox();
        BemContext.GetInstance().session.MissionCompleted(FreeKoinScene.MISSION_FB_SHARE, string.Empty);
        BemContext.GetInstance().session.GetMissonNewStyle();
    }

    /// <summary>
    /// Empty input is ignored and "failed" shows a failure toast. Any other text counts as success,
    /// reports the share mission and asks for the list again.
    /// </summary>
    public void FacebookSharedByAndroid(string message)
    {
        if (message.Equals(string.Empty))
        {
            return;
        }
        if (message.Equals("failed"))
        {
            ShowToastMessage("Chia sẻ thất bại!!");
            return;
        }
        ShowToastMessage("Chia sẻ thành công !");
        ShowLoadingBox();
        BemContext.GetInstance().session.MissionCompleted(FreeKoinScene.MISSION_FB_SHARE, string.Empty);
        BemContext.GetInstance().session.GetMissonNewStyle();
    }


    /// <summary>
    /// Always takes the Android path.
    /// </summary>
    public void FacebookShare()
    {
        AndroidShareFacebook();
    }

    private int IosShareFacebook()
    {
        return 0;
    }

    protected void AndroidShareFacebook()
    {
        AndroidJavaClass aj = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ao = aj.GetStatic<AndroidJavaObject>("currentActivity");
        ao.Call("runOnUiThread", new AndroidJavaRunnable(runOnUiThreadShare));
    }


    private void runOnUiThreadShare()
    {
        using (AndroidJavaObject activity = new AndroidJavaObject("com.game.ralvevio.UnityPlayerActivity"))
        {
            if (activity != null)
            {
                // Passes the current value of linkFacebook, which TableCellClick sets before
                // calling FacebookShare.
                activity.Call("shareFacebook", linkFacebook);
            }
        }
    }
    #endregion
}
