/*
 * Shows a single wealth ranking list. Start finds the object named Scroll View and calls Reload,
 * which clears the data and cell lists and requests the list. Each GET_TOP_LEVEL reply is added as
 * CellPlayerTopRich cells below any existing ones, followed by a delayed avatar pass. ScrollUpdate
 * hides middle rows outside a window around the scroll offset, and tapping a cell opens a player
 * info popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using bem;
using bem.proto;
using LitJson;

public class TopRichScene : BaseScene {
	
	private const float H_CELL = 100;
	
	private GameObject goScroll;
	private UIScrollView uiScroll;

	private List<User> mListUser = new List<User>();
	public List<GameObject> lstGoUser = new List<GameObject>();

	public override void Start() {
		base.Start();

		goScroll = GameObject.Find("Scroll View");
		uiScroll = goScroll.GetComponent<UIScrollView>();

		ReloadListTopRichUser();
	}

	/// <summary>
	/// Loads avatars for active cells that have none yet, so rows hidden by ScrollUpdate are
	/// skipped.
	/// </summary>
	public void ScrollStop() {
		foreach (GameObject go in lstGoUser) {
			if(go.activeSelf) {
				CellTopRich cell = go.GetComponent<CellTopRich>();
				if(!cell.mIsLoadAvtImage) {
					cell.LoadAvatarImage();
				}
			}
		}
	}
	/// <summary>
	/// Row i spans offsets i*100 to i*100 + 100. It is hidden when its end is more than 100 above
	/// yScroll, or its start is more than 640 past it. With yScroll 500, row 2 gives d_top = 200 +
	/// 100 - 500 = -200 and is hidden. With yScroll 0, row 7 gives d_bot = 700 &gt; 640 and is
	/// hidden. The first and last rows are never changed.
	/// </summary>
	public void ScrollUpdate(float xScroll, float yScroll) {
		const float wDevice = 640;
		const float Y_STEP = H_CELL;
		float DY_1 = 0;
		int row = 0;
		float yScroll_1 = yScroll;
		foreach (GameObject go in lstGoUser) {
			if(row == 0 || row == lstGoUser.Count -1) {
				//--- do not kill first item and last item;

			} else {
				float d_top = DY_1 + Y_STEP - yScroll_1;
				float d_bot = DY_1 - yScroll_1;

				if(d_top < -100 || d_bot > wDevice) {
					go.SetActive(false);
				} else {
					go.SetActive(true);
				}
			}
			DY_1 += Y_STEP;

			row ++;
		}
	}

	public void ReloadListTopRichUser() {
		mListUser.Clear();
		lstGoUser.Clear();

		BemContext.GetInstance().session.RequestTopRich();
	}

	protected override void OnKeyBack() {
		ButtonBackClick();
	}
	public void ButtonBackClick() {
		ShowLoadingBox();
		Application.LoadLevel("SceneGames");
	}
	public override void OnDispatch(KEvent kEvent) {
		base.OnDispatch(kEvent);
		switch ( kEvent.eventId)
		{
			case CommandConstant.GET_TOP_LEVEL:{
				GameTopUser gameTopUser = (GameTopUser)kEvent.dataObject;

				GameObject goScroll = GameObject.Find("Scroll View");
				
				UIPanel clipPanel = goScroll.GetComponent<UIPanel>();
				float heightPanel = clipPanel.GetViewSize().y;
				
				float extraYScroll = -73;

				const float firstCy = 50;
				// With a 600-high panel and no cells, the first row is at 300 - 50 - 73 = 177;
				// each later batch starts 100 lower per existing cell.
				float firstY = heightPanel / 2 - firstCy + extraYScroll - mListUser.Count * H_CELL;
				const float firstX = 0;
				
				foreach (User user in gameTopUser.lstUser) {
					const string CELL_PREFAB = "CellPlayerTopRich";
					Object cellPrefab = Resources.Load(CELL_PREFAB, typeof(Object));
					
					GameObject table_cell = null;
					table_cell = NGUITools.AddChild(goScroll, (GameObject)cellPrefab);
					
					CellTopRich cell = table_cell.GetComponent<CellTopRich>();
					// The index continues from the cells already in the list, so ranks run on
					// across batches.
					int index = lstGoUser.Count;
					cell.SetUserGameInfo(user, index);
					cell.SetPosition(new Vector2(firstX, firstY));
					
					ButtonBaseScript buttonScript = table_cell.GetComponent<ButtonBaseScript>();
					buttonScript.callback = new ButtonBaseCallback(TableCellPlayerClick);
					
					firstY -= H_CELL;
					lstGoUser.Add(table_cell);
				}
				mListUser.AddRange(gameTopUser.lstUser);

				//--- delay first load avatar
				StartCoroutine(DelayFirstLoadAvatar());
			break;
			}
			default:
				break;
		}
	}

	/// <summary>
	/// Half a second after a batch is placed, runs the avatar pass so visible rows get images.
	/// </summary>
	IEnumerator DelayFirstLoadAvatar() {
		yield return new WaitForSeconds(0.5f);
		ScrollStop();
	}
	public void TableCellPlayerClick(GameObject go) {
		CellTopRich playerScript = go.GetComponent<CellTopRich>();
		User protoUser = playerScript.protoUser;
		//action show popup view
		GameObject UI_Root = GameObject.Find("UI Root");
		// With no UI Root in the scene the tap opens nothing.
		if(UI_Root == null) {
			return;
		}
		Object panelPrefab = Resources.Load("PanelPlayerInfo", typeof(Object));
		GameObject tablePanel = NGUITools.AddChild(UI_Root, (GameObject)panelPrefab);
		
		PanelPlayerInfo playerInfoScript = tablePanel.GetComponent<PanelPlayerInfo>();
		
		playerInfoScript.SetPlayerInfo(protoUser, playerScript.mTextureAvt);
	}	
	
}
