/*
 * Chat popup with three tabs: fixed quick phrases, a grid of emotion buttons and a log of
 * messages. Start builds the quick and emotion lists, and the log grows through AddLogChat. Every
 * send path works the same way: it hands the text to the optional callback, sends it with
 * SendChatMessage, then closes the popup. Emotions travel as plain messages named "EmoD_1" to
 * "EmoD_19", and the log tells them apart from text by that name.
 */
using UnityEngine;
using System.Collections.Generic;

using bem.proto;

public class PanelChat : PopupBase
{
    /// <summary>
    /// Optional listener told of each message before it is sent; may be null.
    /// </summary>
    public delegate void PanelChatDelegate(string msg);
    public PanelChatDelegate callback;
    /// <summary>
    /// Row spacing for quick phrases.
    /// </summary>
    private float CELL_HEIGHT = 68f;
    /// <summary>
    /// Row spacing for log rows; also used to place new rows below existing ones and to decide when
    /// to scroll.
    /// </summary>
    private float CELL_LOG_HEIGHT = 75f;

    public GameObject goScrollQuickChat;
    public GameObject goScrollLogChat;
    public GameObject goScrollEmotionChat;

    public GameObject goFocusChatLog;
    public GameObject goFocusChatQuick;
    public GameObject goFocusChatEmotion;

    public GameObject goGroupChatLog;
    public GameObject goGroupChatQuick;
    public GameObject goGroupChatEmotion;

    public GameObject goLabelChat;

    /// <summary>
    /// Messages already placed in the log; its count positions the next batch.
    /// </summary>
    private List<ChatInfo> mLstLogChat = new List<ChatInfo>();


    // Use this for initialization
    static float mLastUseDefaultChat = 0;
    public void Start()
    {
        InitEmotionChat();
        InitQuickChat();
    }

    /// <summary>
    /// Panel position captured when the log tab opens; AddLogChat adds its scroll target to it.
    /// </summary>
    Vector3 startingScrollPosition = new Vector2(0, 0);
    /// <summary>
    /// Names of the emotion messages, used to recognise emotions in the log.
    /// </summary>
    List<string> lstEmotion = new List<string>();
    /// <summary>
    /// Number of emotion prefabs, loaded as Dog/EmoD_1 to Dog/EmoD_19.
    /// </summary>
    int TOTAL = 19;
    /// <summary>
    /// Appends rows for new messages below the existing log. Once the log is taller than the view,
    /// it springs the panel so the newest rows come into view.
    /// </summary>
    public void AddLogChat(List<ChatInfo> lstLogChat)
    {
        // Fills the name list if it is still empty, so emotion messages are recognised even if
        // InitEmotionChat has not run yet.
        if (lstEmotion.Count == 0)
        {
            
            for (int i = 0; i < TOTAL; i++)
            {
                lstEmotion.Add("EmoD_" + (i + 1));
            }
        }
        UIPanel p = goScrollLogChat.GetComponent<UIPanel>();
        float vheight = p.GetViewSize().y;

        // The next row goes after all earlier ones: with a view height of 300 and 2 rows already
        // shown, Py = 150 - 37.5 - 150 = -37.5.
        float Py = vheight / 2 - CELL_LOG_HEIGHT / 2 - mLstLogChat.Count * CELL_LOG_HEIGHT;
        float Py_child = Py;
        float cx = 0f;

        foreach (ChatInfo chatInfo in lstLogChat)
        {
            Debug.Log(" --- EMOTION" + lstEmotion.Count);
            // Messages matching an emotion name get an emotion cell; everything else gets a text
            // cell with sender and message labels.
            if (lstEmotion.Contains(chatInfo.message))
            {
                Object prefabCell = Resources.Load("CellChatEmotionLog", typeof(Object));
                GameObject goCell = null;
                goCell = NGUITools.AddChild(goScrollLogChat, (GameObject)prefabCell);
                CellChatEmotionLog script = goCell.GetComponent<CellChatEmotionLog>();
               
                goCell.transform.localPosition = new Vector2(cx, Py_child);
                
                script.SetEmotion(chatInfo.sender, chatInfo.message);
            }
            else
            {
                Object prefabCell = Resources.Load("CellChatLog", typeof(Object));
                GameObject goCell = null;
                ButtonBaseScript script = null;
                goCell = NGUITools.AddChild(goScrollLogChat, (GameObject)prefabCell);
                script = goCell.GetComponent<ButtonBaseScript>();
                script.SetPostion(new Vector2(cx, Py_child));

                GameObject goLabel = goCell.transform.Find("LabelTitle").gameObject;
                goLabel.GetComponent<UILabel>().text = chatInfo.message;

                GameObject goLabel2 = goCell.transform.Find("LabelUsername").gameObject;
                goLabel2.GetComponent<UILabel>().text = chatInfo.sender + ":";
            }
            
            Py_child -= CELL_LOG_HEIGHT;

        }

        // Added only after the loop, so the offset above counted earlier rows alone.
        mLstLogChat.AddRange(lstLogChat);
        // Scrolls only when the whole log no longer fits; Py_child now sits one row below the last
        // new row and sets the target offset.
        if (mLstLogChat.Count * CELL_LOG_HEIGHT > vheight)
        {
            Vector3 to;
            // A batch of several messages and a single message use different targets; the single
            // case also shifts by half a row.
            if (lstLogChat.Count > 1)
            {
                to = new Vector3(47, -vheight / 2 - Py_child, 0);
            }
            else
            {
                to = new Vector3(0, -vheight / 2 - Py_child - CELL_LOG_HEIGHT / 2, 0);
            }
            // Every link in the chain is checked before SpringPanel.Begin, which animates the
            // panel toward the target with strength 10.
            if (goScrollLogChat != null && goScrollLogChat.GetComponent<UIScrollView>() != null && goScrollLogChat.GetComponent<UIScrollView>().panel != null
                && goScrollLogChat.GetComponent<UIScrollView>().panel.cachedGameObject != null)
                SpringPanel.Begin(goScrollLogChat.GetComponent<UIScrollView>().panel.cachedGameObject,
                    startingScrollPosition + to,
                    10);
        }

    }

    /// <summary>
    /// Lays the emotion buttons out in rows of four, starting at (-170, 125) and stepping 100
    /// across. After every fourth button x resets and y drops 100, so the 5th button starts the
    /// second row at (-170, 25).
    /// </summary>
    public void InitEmotionChat()
    {
        float Py = 125;
        float Px = -170;
        float height = 100;
        for (int i = 0; i < TOTAL; i++)
        {
            lstEmotion.Add("EmoD_" + (i + 1));
            Object prefabCell = Resources.Load("Dog/EmoD_" + (i + 1), typeof(Object));
            GameObject goCell = null;
            ButtonBaseScript script = null;
            goCell = NGUITools.AddChild(goScrollEmotionChat, (GameObject)prefabCell);
            // The object name is what ButtonDefaultEmotionClick sends, so it must match the names
            // in lstEmotion.
            goCell.name = "EmoD_" + (i + 1);
            script = goCell.GetComponent<ButtonBaseScript>();
            script.callback = new ButtonBaseCallback(ButtonDefaultEmotionClick);
            script.SetPostion(new Vector2(Px, Py));
            if ((i + 1) % 4 == 0)
            {
                Py -= height;
                Px = -170;
            }
            else
            {
                Px += 100;
            }
        }
    }

    public void ButtonDefaultEmotionClick(GameObject goBtn)
    {
        string chatMsg = goBtn.name;
        if (callback != null)
        {
            callback(chatMsg);
        }
        BemContext.GetInstance().session.SendChatMessage(chatMsg);
        ClosePopup();
    }

    /// <summary>
    /// The six phrases are fixed; clicking a row sends the text read back from that row's own
    /// label.
    /// </summary>
    public void InitQuickChat()
    {
        List<string> lstChat = new List<string>();
        lstChat.Add("Chào mọi người!");
        lstChat.Add("Kết bạn chơi cùng nhé!");
        lstChat.Add("Tưởng thế nào!");
        lstChat.Add("Nhanh đi đợi dài cả cổ!");
        lstChat.Add("Được đấy!");
        lstChat.Add("Cược to lên,sao phải xoắn!");
        UIPanel p = goScrollQuickChat.GetComponent<UIPanel>();
        float vheight = p.GetViewSize().y;


        float Py = vheight / 2  - CELL_HEIGHT / 2;
        float Py_child = Py;
        float cx = 0f;

        foreach (string kStr in lstChat)
        {
            Object prefabCell = Resources.Load("CellChatQuick", typeof(Object));
            GameObject goCell = null;
            ButtonBaseScript script = null;
            goCell = NGUITools.AddChild(goScrollQuickChat, (GameObject)prefabCell);
            script = goCell.GetComponent<ButtonBaseScript>();
            script.callback = new ButtonBaseCallback(ButtonDefaultChatClick);
            script.SetPostion(new Vector2(cx, Py_child));


            GameObject goLabel = goCell.transform.Find("LabelTitle").gameObject;
            goLabel.GetComponent<UILabel>().text = kStr;
            Py_child -= CELL_HEIGHT;

        }
    }

    public void ButtonDefaultChatClick(GameObject goBtn)
    {
        string chatMsg = goBtn.transform.Find("LabelTitle").GetComponent<UILabel>().text;
        if (callback != null)
        {
            callback(chatMsg);
        }
        BemContext.GetInstance().session.SendChatMessage(chatMsg);
        ClosePopup();
    }

    /// <summary>
    /// Sends the sprite name of the clicked object as the message.
    /// </summary>
    public void ButtonEmtionChatClick(GameObject goBtn)
    {
        string chatMsg = goBtn.GetComponent<UISprite>().spriteName;
        if (callback != null)
        {
            callback(chatMsg);
        }
        BemContext.GetInstance().session.SendChatMessage(chatMsg);
        ClosePopup();
    }
    public void BackgroundClick()
    {
        Debug.Log("Background click");
        ClosePopup();
    }

    public void ButtonSendClick()
    {
        // Looks the input label up by path across the whole scene; empty text is not sent, but the
        // popup closes either way.
        GameObject go = GameObject.Find("TextChat/Label");
        UILabel label = go.GetComponent<UILabel>();
        string chatMsg = label.text;

        if (chatMsg != string.Empty)
        {
            if (callback != null)
            {
                callback(chatMsg);

            }
            BemContext.GetInstance().session.SendChatMessage(chatMsg);
        }
        ClosePopup();

    }

    /// <summary>
    /// Tab handlers: the chosen tab's focus object is hidden and the other two are shown, while
    /// only the chosen group is shown.
    /// </summary>
    public void ButtonChatQuickClick()
    {
        goFocusChatQuick.SetActive(false);
        goFocusChatLog.SetActive(true);
        goFocusChatEmotion.SetActive(true);

        goGroupChatQuick.SetActive(true);
        goGroupChatLog.SetActive(false);
        goGroupChatEmotion.SetActive(false);
    }

    public void ButtonChatLogClick()
    {
        goFocusChatQuick.SetActive(true);
        goFocusChatLog.SetActive(false);
        goFocusChatEmotion.SetActive(true);

        goGroupChatQuick.SetActive(false);
        goGroupChatLog.SetActive(true);
        goGroupChatEmotion.SetActive(false);

        // Records the panel position now, as the base that AddLogChat adds its scroll target to.
        startingScrollPosition = goScrollLogChat.GetComponent<UIScrollView>().panel.cachedTransform.localPosition;
    }
    public void ButtonChatEmotionClick()
    {
        goFocusChatQuick.SetActive(true);
        goFocusChatLog.SetActive(true);
        goFocusChatEmotion.SetActive(false);

        goGroupChatQuick.SetActive(false);
        goGroupChatLog.SetActive(false);
        goGroupChatEmotion.SetActive(true);
    }
    public void ButtonChatClick()
    {
        string chatMsg = goLabelChat.GetComponent<UILabel>().text;
        // Empty text and this one fixed string are not sent; the popup closes in every case.
        if (chatMsg != string.Empty && !chatMsg.Equals("Nhập nội dung"))
        {
            if (callback != null)
            {
                callback(chatMsg);

            }
            BemContext.GetInstance().session.SendChatMessage(chatMsg);
        }
        ClosePopup();
    }
}

/// <summary>
/// Sender name and message text of one log entry; an emotion is stored as its EmoD name in message.
/// </summary>
public class ChatInfo
{
    public string sender = string.Empty;
    public string message = string.Empty;
    public ChatInfo(string sender, string mess)
    {
        this.sender = sender;
        this.message = mess;
    }
}
