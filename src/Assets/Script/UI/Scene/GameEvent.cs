/*
 * Lists server events as clickable cells. Start asks the session for events, the GET_EVENT reply
 * in OnDispatch is unpacked into EventData records, and SetData stacks one CellEvent per record.
 * Clicking a cell either opens the wheel scene (event id 51, while turns remain) or, for events
 * with a ranking, stores the event in StaticData and opens the top-event scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using bem.proto;


public class GameEvent : BaseScene {

    public GameObject goScrollEvent;

    private UIScrollView uiScrollEventView;
    private List<EventData> mLstEvent = new List<EventData>();
    private List<GameObject> mLstGoEvent = new List<GameObject>();

    private const float H_CELL = 120f;

    public override void Start()
    {
        base.Start();
        uiScrollEventView = goScrollEvent.GetComponent<UIScrollView>();
        BemContext.GetInstance().session.GetEvent();

    }
   
    
    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    /**
	*  Press Button Back
	*/
    public void ButtonBackClick()
    {
        Application.LoadLevel("SceneGames");
    }
	
	

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case BemEvent.GET_EVENT:
                {
                    // Strings come in triples of title, detail and time, so 7 strings give 2
                    // events and the leftover string is dropped.
                    CommonVectorValue cvv = (CommonVectorValue)kEvent.dataObject;
                    for (int i = 0; i < cvv.lstStringValue.Count / 3; i++)
                    {

                        EventData data = new EventData();
                        data.title = cvv.lstStringValue[(i * 3)];
                        data.detail = cvv.lstStringValue[(i * 3) + 1];
                        data.time = cvv.lstStringValue[(i * 3) + 2];
                        Debug.Log("GET_EVENT  time " + data.time +" time remain ="+cvv.lstIntValue[i]);
                        mLstEvent.Add(data);
                    }

                    // Ints also come in triples per event: id, then a flag or count, then
                    // remaining time.
                    for (int i = 0; i < mLstEvent.Count; i++)
                    {
                        mLstEvent[i].id = (int)cvv.lstIntValue[(i * 3) ];
                        // For id 51 the middle int is a count stored in numberQuay; for other ids
                        // it is a flag, where 1 means the event has a ranking.
                        if (mLstEvent[i].id != 51)
                        {
                            mLstEvent[i].hasTop = cvv.lstIntValue[(i * 3) + 1] == 1;
                        }
                        else
                        {
                            mLstEvent[i].numberQuay = (int)cvv.lstIntValue[(i * 3) + 1];
                        }
                        mLstEvent[i].timeRemaining = cvv.lstIntValue[(i * 3) + 2]; 
                        Debug.Log("time remaining  = " + cvv.lstIntValue[(i * 3) + 2]);
                    }
                    SetData();
                }
                break;

            case BemEvent.GET_EVENT_TOP:
                {
                    // Only logs the received ranking as "name star | " pairs.
                    GameTopUser gameTop = (GameTopUser)kEvent.dataObject;
                    string toplv = string.Empty;
                    for (int i = 0; i < gameTop.lstUser.Count; i++)
                    {
                        toplv += gameTop.lstUser[i].username + " "  + gameTop.lstUser[i].star + " | ";
                    }
                    Debug.Log("event top = " + toplv);
                }
                break;
            default :
                break;
        }
    }

    /// <summary>
    /// Places the first cell at y = 143 and each next one 120 lower, giving each cell its position
    /// in mLstGoEvent as its index.
    /// </summary>
    protected void SetData()
    {
        UIPanel uiPanel = goScrollEvent.GetComponent<UIPanel>();
        float heightView = uiPanel.GetViewSize().y;
        float _px = 0;
        float _py = 143f;
        foreach (EventData eventData in mLstEvent)
        {

            UnityEngine.Object prefab = Resources.Load("CellEvent", typeof(UnityEngine.Object));
            GameObject goItem = null;
            goItem = NGUITools.AddChild(goScrollEvent, (GameObject)prefab);
            CellEventScript cellEvent = goItem.GetComponent<CellEventScript>();
            int index = mLstGoEvent.Count;
            cellEvent.SetUserGameInfo(eventData, index);
            cellEvent.SetPosition(new Vector2(_px, _py));

            ButtonBaseScript buttonBase = goItem.GetComponent<ButtonBaseScript>();
            buttonBase.callback = new ButtonBaseCallback(TableCellPlayerVipClick);

            _py -= H_CELL;
            mLstGoEvent.Add(goItem);
        }
    }
	
	
   
    /// <summary>
    /// Id 51 opens the wheel scene only while numberQuay is above 0 and otherwise shows a toast.
    /// Other events open the top-event scene only when hasTop is set, after storing the event's id
    /// and time in StaticData; events without a ranking do nothing.
    /// </summary>
    public void TableCellPlayerVipClick(GameObject go)
    {
        CellEventScript cellEvent = go.GetComponent<CellEventScript>();
        EventData data = cellEvent.eventData;
        if (data.id == 51)
        {
            Debug.Log("number quay =" + data.numberQuay);
            if (data.numberQuay > 0)
            {
                Application.LoadLevel("SceneWheelGameForItem");
            }
            else {
                ShowToastMessage("Bạn đã hết số lần quay!");
            }
            return;
        }
        if (data.hasTop)
        {
            StaticData.eventId = data.id;
            StaticData.eventTime = data.time;
            Application.LoadLevel("SceneTopEvent");
        }
    }

    
}
