/*
 * Gathers news items into one list: first the server messages already held by the context, then
 * the items from a GET_NEWS reply to the notify request sent in Start. SetData then instantiates
 * one CellNews row per item, stacked downward. Clicking a row marks it read, stores its NewsInfo
 * in StaticData.selectedNews and loads the detail scene, which reads that field.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewsScene : BaseScene
{
    public GameObject goScrollEvent;
    private UIScrollView uiScrollEventView;

    /// <summary>
    /// This is the vertical distance between consecutive news rows.
    /// </summary>
    const float H_CELL = 70;

    List<NewsInfo> mListNews = new List<NewsInfo>();
    List<GameObject> mLstGoNews = new List<GameObject>();

    public override void Start()
    {
        base.Start();
        uiScrollEventView = goScrollEvent.GetComponent<UIScrollView>();

        foreach (ServerMessage sMsg in BemContext.GetInstance().lstServerMsg)
        {
            // Messages from the context get the flags true, false; items from the reply get false,
            // true.
            NewsInfo nInfo = new NewsInfo(sMsg.title, sMsg.content, true, false);
            mListNews.Add(nInfo);
        }
                
        BemContext.GetInstance().session.GetNotifyContent();
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        Application.LoadLevel("SceneGames");
    }

    public override void OnDispatch(KEvent kEvent)
    {
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {            
            case BConstant.GET_NEWS:
                bem.proto.CommonVectorValue lstNews = (bem.proto.CommonVectorValue)kEvent.dataObject;
                // The reply is a flat list of alternating title and content strings; with 5
                // strings, Count/2 is 2, so indices 0 to 3 become items and the last string is
                // unused.
                for (int i = 0; i < lstNews.lstStringValue.Count/2; i++)
                {                    
                    Debug.Log("title = " + lstNews.lstStringValue[i*2]);
                    Debug.Log("conent = " + lstNews.lstStringValue[i*2+1]);
                    NewsInfo nInfo = new NewsInfo(lstNews.lstStringValue[i*2], lstNews.lstStringValue[i*2+1], false, true);
                    mListNews.Add(nInfo);
                }
                // SetData builds cells for the whole list, including the server messages added in
                // Start.
                SetData();
                break;            
        }
    }

    protected void SetData()
    {
        UIPanel uiPanel = goScrollEvent.GetComponent<UIPanel>();
        float wView = uiPanel.GetViewSize().y;
        float wChild = 39;
        float xView = 170;
        float y2dots = 143;

        // x stays 0, and y starts at 143 and drops by H_CELL per row: 143, 73, 3, -67.
        float x = 0;
        foreach (NewsInfo news in mListNews)
        {
            Object objCell = Resources.Load("CellNews", typeof(Object));
            GameObject goCell = null;

            goCell = NGUITools.AddChild(goScrollEvent, (GameObject)objCell);
            CellNews cellNews = goCell.GetComponent<CellNews>();
            // The index is the number of cells already created, so it matches the cell's position
            // in mLstGoNews.
            int index = mLstGoNews.Count;
            cellNews.SetUserGameInfo(news,index);
            cellNews.SetPosition(new Vector2(x, y2dots));
            ButtonBaseScript btnChoose = goCell.GetComponent<ButtonBaseScript>();
            // Every cell sends its click, with its own GameObject, to TableCellPlayerVipClick.
            btnChoose.callback = new ButtonBaseCallback(TableCellPlayerVipClick);
            y2dots -= H_CELL;
            mLstGoNews.Add(goCell);
        }
    }

    public void TableCellPlayerVipClick(GameObject go)
    {
        CellNews cellNews = go.GetComponent<CellNews>();
        cellNews.Read();
        NewsInfo news = cellNews.news;
        // A static field carries the selection because LoadLevel destroys this scene's objects.
        StaticData.selectedNews = news;
        Application.LoadLevel("SceneNewsDetail");
    }

}
