/*
 * Two-tab inbox popup. On start it asks the session for the player's messages and incoming coin
 * transfers, then fills scrolling lists of CellMessage cells from the events passed to Dispatch.
 * Messages of type 0 go to the personal tab; every other type, including transfers, goes to the
 * system tab. Clicking a cell records it as that tab's current message, may open a
 * PanelReadMessage under UI Root and mark it read. The reader's delete action calls back here to
 * delete the message on the server and remove its cell, shifting the cells below it up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelMessageScript :  PopupBase
{

	/// <summary>
	/// Scene references: the two tab buttons, their content groups, the scroll panels that parent
	/// the cells, and the placeholders shown while a tab has no messages.
	/// </summary>
	public GameObject goBtnPersonal;
	public GameObject goBtnSystem;
	public GameObject goGroupSystem;
	public GameObject goGroupPersonal;
	public GameObject goScrollSystem;
	public GameObject goScrollPersonal;
	public GameObject goNoSystemMess;
	public GameObject goNoPersonalMess;
	
	/// <summary>
	/// Vertical spacing between cells, and also how far the remaining cells move up after a delete.
	/// </summary>
	private const float H_CELL_MESSAGE = 130f;
	/// <summary>
	/// Message kinds, read from the sender string or set locally. Only TYPE_NORMAL counts as
	/// personal, and only TYPE_SYSTEM opens the reader from the system tab.
	/// </summary>
	public static int TYPE_NORMAL = 0;
    public static int TYPE_SYSTEM = 1;
    public static int TYPE_RECEIVE = 2;
    public static int TYPE_RECEIVE_TRANSFER = 3;
	
	/// <summary>
	/// The last clicked message of each tab, kept so the reader's delete callback knows which one
	/// to remove.
	/// </summary>
	private Msg mCurrentSystemMsg;
	private Msg mCurrentMsg;
	/// <summary>
	/// The data lists only grow here and decide where the next batch starts. The cell lists hold
	/// the live cell objects that deletion walks and shrinks.
	/// </summary>
	private List<Msg> lstPersonalMsg = new List<Msg>();
	private List<GameObject> lstCellPersonalMsg = new List<GameObject>();	
	private List<GameObject> lstCellSystmMsg = new List<GameObject>();	
	private List<Msg> lstSystmMsg = new List<Msg>();
	// Use this for initialization
	void Start ()
	{
		// Dispatch handles the matching events. Each reply appends below the existing cells, so
		// the two can be handled in either order.
		BemContext.GetInstance().session.RequestListMessage();
		BemContext.GetInstance().session.ListTransferXu(1);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Dispatch(KEvent kEvent){
		switch(kEvent.eventId){
			case KEvent.EVENT_RECEIVE_XU_FROM_PLAYER:
				break;
				
			// Transfer notices carry the coin amount in the title field. The sender name is cut at
			// the first '@' when there is one, and the shown text and title are built here, not
			// taken from the server.
			case KEvent.EVENT_RECEIVE_XU_FROM_PLAYER_LISTED:
            	bem.proto.ListMessageResponse responseReceiveXu = (bem.proto.ListMessageResponse)kEvent.dataObject;
				List<Msg> lstMsgReceiveXu = new List<Msg>();
				foreach(bem.proto.Message mes in responseReceiveXu.lstMessage){
					Msg msg = new Msg();
					msg.date = mes.date;
					msg.xu = mes.title;
					msg.message = "Bạn nhận được " + msg.xu + " Xu từ người chơi "+ (mes.sender.Contains("@")? mes.sender.Substring(0,mes.sender.IndexOf("@")):mes.sender) + ". Click vào nhận xu để nhận!";
					msg.title = "Nhận tiền chuyển từ người chơi";
					msg.id = mes.id;
						msg.senderscreenname = (mes.sender.Contains("@")? mes.sender.Substring(0,mes.sender.IndexOf("@")):mes.sender);
						msg.type = TYPE_RECEIVE_TRANSFER;
					lstMsgReceiveXu.Add(msg);
				}
				
				ShowMoreSystemMessage(lstMsgReceiveXu);
				break;
				
		// The sender is expected as four '@'-separated parts: username, screen name, numeric type
		// and link. Example: 'a@b@1@x' gives type 1 and lands in the system tab. Any other part
		// count leaves type at 0, so the message counts as personal. A non-numeric third part
		// makes int.Parse throw.
		case KEvent.EVENT_LIST_MESSAGE_RECEIVED:
			bem.proto.ListMessageResponse response = (bem.proto.ListMessageResponse)kEvent.dataObject;
			Debug.Log("EVENT_LIST_MESSAGE_RECEIVED = " + response.lstMessage.Count);

			List<Msg> lstMsgNormal = new List<Msg>();
			List<Msg> lstMsgSystem = new List<Msg>();
			foreach(bem.proto.Message mes in response.lstMessage){
				Msg msg = new Msg();
				msg.date = mes.date;
				msg.message = mes.message;
				msg.title = mes.title; 
				msg.id = mes.id;
				msg.status = mes.status;
				string[] sen = mes.sender.Split('@');
				if(sen.Length == 4){
					msg.senderusername = sen[0];
					msg.senderscreenname = sen[1];
					msg.type = int.Parse(sen[2]);
					msg.link = sen[3];
				}
				
				if(msg.type == TYPE_NORMAL){
					lstMsgNormal.Add(msg);
				}else{
					lstMsgSystem.Add(msg);
				}
			}	
			
			ShowMorePersonalMessage(lstMsgNormal);
			ShowMoreSystemMessage(lstMsgSystem);
			break;
		}
		
	}
	
	/// <summary>
	/// Appends a batch below the cells already shown. The first row sits at half the view height
	/// minus 65; a 500-high view gives 185. With two messages already added, the batch starts at
	/// 185 - 2 * 130 = -75, and each further cell sits 130 lower. The index passed to SetMessage
	/// restarts at 0 for every batch.
	/// </summary>
	private void ShowMoreSystemMessage(List<Msg> lstMessage){
		// An empty batch leaves the no-messages placeholder as it is; this method never turns it
		// back on.
		if(lstMessage.Count > 0){
			goNoSystemMess.SetActive(false);
		}
		
		UIPanel panel = goScrollSystem.GetComponent<UIPanel>();
		Vector2 sizeView = panel.GetViewSize();
		float topy = sizeView.y/ 2 - 65;
		
		float nextY = topy - lstSystmMsg.Count * H_CELL_MESSAGE;
		float nextX = 0;
		int cell = 0;
		foreach(Msg msg in lstMessage){
        	object objPrefab = Resources.Load("CellMessage", typeof(GameObject));
			GameObject goInstance = null;
			goInstance = NGUITools.AddChild(goScrollSystem, (GameObject)objPrefab);
			lstCellSystmMsg.Add(goInstance);
			CellMessage cellScript = goInstance.GetComponent<CellMessage>();
			cellScript.SetMessage(msg, cell);
			cellScript.SetPosition(new Vector2(nextX, nextY));
			ButtonBaseScript buttonScript = goInstance.GetComponent<ButtonBaseScript>();
			buttonScript.callback = new ButtonBaseCallback(this.TableCellSystemMessageClick);
			nextY -= H_CELL_MESSAGE;
			cell++;
		}
		// Added after the loop so the next batch's starting row counts these messages.
		lstSystmMsg.AddRange(lstMessage);
	}
	
	public void TableCellSystemMessageClick(GameObject go){
		Debug.Log("------- Click on message");
		CellMessage cellScript = go.GetComponent<CellMessage>();
		Msg mes = cellScript.msg;
		mCurrentSystemMsg = mes;
		// Other system-tab types, such as coin transfers, only become the current message: no
		// reader opens and nothing is marked read.
		if(mes.type == TYPE_SYSTEM){
	        GameObject goRoot = GameObject.Find("UI Root");
	        if(goRoot == null){
	            return;
	        }
			    
	        object objPrefab = Resources.Load("PanelReadMessage", typeof(GameObject));
	        GameObject goInstance = NGUITools.AddChild(goRoot, (GameObject)objPrefab);
	        PanelReadMessage readMess = goInstance.GetComponent<PanelReadMessage>();
			// The reader's delete calls DeleteCurrentSystemMessage, which acts on whatever
			// mCurrentSystemMsg holds when it fires.
			EventDelegate onDelete = new EventDelegate(this.DeleteCurrentSystemMessage);
			
			readMess.SetInfo(mes.title, mes.message, mes.senderusername, mes.senderscreenname, mes.type == TYPE_SYSTEM, onDelete);
			
			BemContext.GetInstance().session.readMessage(mes.id);
		}
	}
	
	/// <summary>
	/// Does nothing until a system message has been clicked. Cells after the first one whose id
	/// matches move up one row. The matched cell is destroyed and dropped from the cell list only
	/// after the loop, because removing from a List during foreach throws. The message itself stays
	/// in lstSystmMsg.
	/// </summary>
	public void DeleteCurrentSystemMessage(){
		if(mCurrentSystemMsg != null){
			BemContext.GetInstance().session.DeleteMessage(mCurrentSystemMsg.id);
			
			GameObject goRemove = null;
			bool isMove = false;
			foreach(GameObject go1 in lstCellSystmMsg){
				CellMessage cellScript1 = go1.GetComponent<CellMessage>();
				if(isMove){
					Vector3 pos = go1.transform.localPosition;
					pos.y += H_CELL_MESSAGE;
					cellScript1.SetPosition(pos);
				}else{
					Msg temp1 = cellScript1.msg;
					if(mCurrentSystemMsg.id == temp1.id){
						isMove = true;
						goRemove = go1;
					}
				}
			}
			
			if(goRemove != null){
				GameObject.Destroy(goRemove);
				lstCellSystmMsg.Remove(goRemove);	
			}
		}
	}
	
	
	/// <summary>
	/// Same layout rules as ShowMoreSystemMessage, applied to the personal scroll panel and lists.
	/// </summary>
	private void ShowMorePersonalMessage(List<Msg> lstMessage){
		if(lstMessage.Count > 0){
			goNoPersonalMess.SetActive(false);
		}
		UIPanel panel = goScrollPersonal.GetComponent<UIPanel>();
		Vector2 sizeView = panel.GetViewSize();
		float topy = sizeView.y/ 2 - 65;
		
		float nextY = topy - lstPersonalMsg.Count * H_CELL_MESSAGE;
		float nextX = 0;
		int cell = 0;
		foreach(Msg msg in lstMessage){
        	object objPrefab = Resources.Load("CellMessage", typeof(GameObject));
			GameObject goInstance = null;
			goInstance = NGUITools.AddChild(goScrollPersonal, (GameObject)objPrefab);
			lstCellPersonalMsg.Add(goInstance);
			CellMessage cellScript = goInstance.GetComponent<CellMessage>();
			cellScript.SetMessage(msg, cell);
			cellScript.SetPosition(new Vector2(nextX, nextY));
			ButtonBaseScript buttonScript = goInstance.GetComponent<ButtonBaseScript>();
			buttonScript.callback = new ButtonBaseCallback(this.TableCellPersonalMessageClick);
			nextY -= H_CELL_MESSAGE;
			cell++;
		}
		lstPersonalMsg.AddRange(lstMessage);
	}
	
	/// <summary>
	/// Unlike the system tab, every personal message opens the reader and is marked read, whatever
	/// its type.
	/// </summary>
	public void TableCellPersonalMessageClick(GameObject go){
		Debug.Log("------- Click on message");
		CellMessage cellScript = go.GetComponent<CellMessage>();
		Msg mes = cellScript.msg;
		mCurrentMsg = mes;
        GameObject goRoot = GameObject.Find("UI Root");
        if(goRoot == null){
            return;
        }
		    
        object objPrefab = Resources.Load("PanelReadMessage", typeof(GameObject));
        GameObject goInstance = NGUITools.AddChild(goRoot, (GameObject)objPrefab);
        PanelReadMessage readMess = goInstance.GetComponent<PanelReadMessage>();
		EventDelegate onDelete = new EventDelegate(this.DeleteCurrentMessage);
		
		readMess.SetInfo(mes.title, mes.message, mes.senderusername, mes.senderscreenname, mes.type == TYPE_SYSTEM, onDelete);
		
		BemContext.GetInstance().session.readMessage(mes.id);
	}
	
	/// <summary>
	/// Mirrors DeleteCurrentSystemMessage for the personal tab, using mCurrentMsg.
	/// </summary>
	public void DeleteCurrentMessage(){
		if(mCurrentMsg != null){
			BemContext.GetInstance().session.DeleteMessage(mCurrentMsg.id);
			
			GameObject goRemove = null;
			bool isMove = false;
			foreach(GameObject go1 in lstCellPersonalMsg){
				CellMessage cellScript1 = go1.GetComponent<CellMessage>();
				if(isMove){
					Vector3 pos = go1.transform.localPosition;
					pos.y += H_CELL_MESSAGE;
					cellScript1.SetPosition(pos);
				}else{
					Msg temp1 = cellScript1.msg;
					if(mCurrentMsg.id == temp1.id){
						isMove = true;
						goRemove = go1;
					}
				}
			}
			
			if(goRemove != null){
				GameObject.Destroy(goRemove);
				lstCellPersonalMsg.Remove(goRemove);	
			}
		}
	}
	
	// Event Click
	public void ButtonPersonalClick(){
		// Both spriteName and the UIButton's normalSprite are set, so the button's own state
		// changes keep the new tab look instead of restoring the old one.
		goBtnPersonal.GetComponent<UISprite>().spriteName = "tab-active";
		goBtnPersonal.GetComponent<UIButton>().normalSprite = "tab-active";
		goBtnSystem.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnSystem.GetComponent<UIButton>().normalSprite = "tab-nomal";
		
		goGroupPersonal.SetActive(true);
		goGroupSystem.SetActive(false);
		
	}
	
	public void ButtonSystemClick(){
		goBtnSystem.GetComponent<UISprite>().spriteName = "tab-active";
		goBtnSystem.GetComponent<UIButton>().normalSprite = "tab-active";
		goBtnPersonal.GetComponent<UISprite>().spriteName = "tab-nomal";
		goBtnPersonal.GetComponent<UIButton>().normalSprite = "tab-nomal";
		
		goGroupPersonal.SetActive(false);
		goGroupSystem.SetActive(true);
		
	}
}

/// <summary>
/// Client-side message record filled from server replies. Unset strings stay null except link, and
/// type defaults to 0, which counts as TYPE_NORMAL.
/// </summary>
public class Msg{
	public string title;
	public string date;
	public string message;
	public string senderusername;
	public string senderscreenname;
	public string xu;
	public int status;
	public int id;
	public int type;
	public string link = string.Empty;
}
