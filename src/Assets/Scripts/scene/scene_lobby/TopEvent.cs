/*
 * Shows the ranking for one event in a scroll view, plus the local player's own point total. Start
 * asks the session for the top list and the player's event info using StaticData.eventId, and
 * shows StaticData.eventTime. Results come back through OnDispatch. Each GET_TOP_EVENT batch is
 * added below the existing cells, followed by a delayed avatar pass; tapping a cell opens a player
 * info popup, and back loads SceneEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using bem;
using bem.proto;
using LitJson;

public class TopEvent : BaseScene {
	
	/// <summary>
	/// Vertical distance between consecutive cells; also used to push a later batch below the rows
	/// already shown.
	/// </summary>
	private const float H_CELL = 106;	
	
	/// <summary>
	/// User data and the cells built from it are kept in the same order; the cell count gives each
	/// new cell its index.
	/// </summary>
	private List<User> mListUserEvent = new List<User>();
	private List<GameObject> mLstGoUserEvent = new List<GameObject>();

	public GameObject goScrollEvent;
    public GameObject goTime;
    private UIScrollView uiScrollEventView;
    
    public override void Start() {
        base.Start();
		uiScrollEventView = goScrollEvent.GetComponent<UIScrollView>();
        ShowLoadingBox();
        BemContext.GetInstance().session.GetTopEvent(StaticData.eventId);
        BemContext.GetInstance().session.GetMyEventInfo(StaticData.eventId);

        goTime.GetComponent<UILabel>().text = StaticData.eventTime;
    }
    public override void AddButtonMiniGame() {
    }
    /// <summary>
    /// Loads avatars only for cells that are active and not yet loaded, so calling it again repeats
    /// no work; inactive cells wait for a later call.
    /// </summary>
    public void ScrollPlayerEventStop() {
        foreach (GameObject go in mLstGoUserEvent) {
            if(go.activeSelf) {
                CellPlayerTopEvent cell = go.GetComponent<CellPlayerTopEvent>();
                if(!cell.mIsLoadAvtImage) {
                    cell.LoadAvatarImage();
                }
            }
        }
    }
    protected override void OnKeyBack() {
        ButtonBackClick();
    }
    public void ButtonBackClick() {
        ShowLoadingBox();
        Application.LoadLevel("SceneEvent");
    }
    public override void OnDispatch(KEvent kEvent) {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId) {
        case CommandConstant.GET_MY_EVENT_INFO:{
            CommonVectorValue valueObj = (CommonVectorValue)kEvent.dataObject;
            // Only the first integer of the reply is read, and the label named LabelMyInfo must
            // exist in the scene because Find is used unchecked.
            int point = (int)valueObj.lstIntValue[0];
            GameObject.Find("LabelMyInfo").GetComponent<UILabel>().text = "Hiện tại bạn đang được " + point + " điểm";
            break;
        }
        case CommandConstant.GET_TOP_EVENT:{
            GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;

            SetDataForTopLevel(gameTopUser);
            break;
        }
        default:
            break;
        }
    }
    protected void SetDataForTopLevel(GameTopUser gameTopUser) {
        UIPanel clipPanel = goScrollEvent.GetComponent<UIPanel>();
        float heightPanel = clipPanel.GetViewSize().y;
        
        const float firstCy = 60;
        // Each batch starts one row below the last existing cell: with no cells the first row is
        // at y 60, and after 10 cells at 60 - 1060 = -1000.
        float firstY = firstCy - mListUserEvent.Count * H_CELL;
        const float firstX = 0;
        
        foreach (User user in gameTopUser.lstUser) {
            const string CELL_PREFAB = "CellPlayerTopEvent";
            Object cellPrefab = Resources.Load(CELL_PREFAB, typeof(Object));
            
            GameObject goCell = null;
            goCell = NGUITools.AddChild(goScrollEvent, (GameObject)cellPrefab);
            
            CellPlayerTopEvent cell = goCell.GetComponent<CellPlayerTopEvent>();
            // The index equals the number of cells already built, so numbering continues across
            // batches (0..9, then 10..).
            int index = mLstGoUserEvent.Count;
            cell.SetUserGameInfo(user, index);
            cell.SetPosition(new Vector2(firstX, firstY));
            
            ButtonBaseScript buttonScript = goCell.GetComponent<ButtonBaseScript>();
            buttonScript.callback = new ButtonBaseCallback(TableCellPlayerLevelClick);
            
            firstY -= H_CELL;
            mLstGoUserEvent.Add(goCell);
        }
        
        mListUserEvent.AddRange(gameTopUser.lstUser);
        
        //--- delay first load avatar
        StartCoroutine(DelayFirstLoadAvatarLevel());
    }
    /// <summary>
    /// Half a second after a batch is placed, runs the avatar pass so visible rows get images
    /// without any scrolling.
    /// </summary>
    IEnumerator DelayFirstLoadAvatarLevel() {
        yield return new WaitForSeconds(0.5f);
        ScrollPlayerEventStop();
    }
    public void TableCellPlayerLevelClick(GameObject go) {
        CellPlayerTopEvent playerScript = go.GetComponent<CellPlayerTopEvent>();
        User protoUser = playerScript.protoUser;
        //action show popup view
        GameObject UI_Root = GameObject.Find("UI Root");
        // Without a UI Root object the tap opens nothing.
        if(UI_Root == null) {
            return;
        }
        Object panelPrefab = Resources.Load("PanelPlayerInfo", typeof(Object));
        GameObject tablePanel = NGUITools.AddChild(UI_Root, (GameObject)panelPrefab);

        PanelPlayerInfo playerInfoScript = tablePanel.GetComponent<PanelPlayerInfo>();

        // The popup gets the cell's user and whatever avatar texture the cell holds at the moment
        // of the tap.
        playerInfoScript.SetPlayerInfo(protoUser, playerScript.mTextureAvt);
    }	
}
