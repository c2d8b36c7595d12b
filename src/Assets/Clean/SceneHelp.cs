/*
 * Builds a horizontal row of toggle buttons inside the "ScrollViewGame" panel, one per game code,
 * and selects "dieukhoan" at startup. A click turns the chosen button on and every other one off,
 * shows a delay loading box and asks the session for that code's help text. The reply arrives in
 * OnDispatch as a GET_HELP event: the text is put into the content label, the label's collider is
 * sized to the text height, and the content scroll view is reset so the whole text can be
 * scrolled. The back key and the back button both load "SceneGames".
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpScene : BaseScene
{
    GameObject goScrollUser;
    UIScrollView uiScroll;
    List<GameObject> mLstBtnGame = new List<GameObject>();

    public override void Start()
    {
        base.Start();
        InitScrollTab();
    }

    public void InitScrollTab()
    {
        // Clearing the list means ButtonGameClick only loops over the buttons added by this call.
        mLstBtnGame.Clear();

        GameObject goScroll = GameObject.Find("ScrollViewGame");
        UIScrollView uiScroll = goScroll.GetComponent<UIScrollView>();
        float wScroll = uiScroll.GetComponent<UIPanel>().width;
        // All buttons share this fixed y in the scroll panel's local coordinates.
        float ySelf = 157;
        float y2dots = ySelf;
        Debug.Log("--- width scroll :" + wScroll);
        Debug.Log("--- y scroll :" + ySelf);

        // The first button sits 45 units right of the panel's left edge, and each later one is 85
        // further right; with a width of 800, x runs -355, -270, -185 and so on, up to 665 for the
        // thirteenth button.
        float x = -wScroll / 2 + 40 + 5;//Khoang cach cac ptu
        AddGameButton("icon_monaco", "icon_monaco", x, y2dots, "dieukhoan");
        x += 85f;
        AddGameButton("game_phom", "game_phom", x, y2dots, "phom");
        x += 85f;
        AddGameButton("game_poker", "game_poker", x, y2dots, "poker");
        x += 85f;
        AddGameButton("game_tlmn", "game_tlmn", x, y2dots, "tienlenmn");
        x += 85f;
        AddGameButton("game_tlmn_dl", "game_tlmn_dl", x, y2dots, "tienlenmndc");
        x += 85f;
        AddGameButton("game_3cay", "game_3cay", x, y2dots, "bacay");
        x += 85f;
        AddGameButton("game_3cay_chuong", "game_3cay_chuong", x, y2dots, "bacaychuong");
        x += 85f;
        AddGameButton("game_maubinh", "game_maubinh", x, y2dots, "bing");
        x += 85f;
        AddGameButton("game_lieng", "game_lieng", x, y2dots, "lieng");
        x += 85f;
        AddGameButton("game_sam", "game_sam", x, y2dots, "sam");
        x += 85f;
        AddGameButton("game_xocdia", "game_xocdia", x, y2dots, "xocdia");
        x += 85f;
        AddGameButton("game_baucua", "game_baucua", x, y2dots, "baucua");
        x += 85f;
        AddGameButton("game_xito", "game_xito", x, y2dots, "xito");
        x += 85f;

        // Selecting the first code here both highlights its button and requests its help text, so
        // the content area is filled when the scene opens.
        ButtonGameClick("dieukhoan");
    }

    private void AddGameButton(string spriteOn, string spriteOff, float xBtn, float yBtn, string gameCode)
    {
        Object objBtnTab = Resources.Load("ButtonToggle", typeof(Object));
        GameObject goBtnTab = null;
        ButtonToggle btnTab = null;
        GameObject goScroll = GameObject.Find("ScrollViewGame");

        // NGUITools.AddChild instantiates the loaded prefab as a child of the scroll view, so the
        // button moves with the scrolled content.
        goBtnTab = NGUITools.AddChild(goScroll, (GameObject)objBtnTab);
        btnTab = goBtnTab.GetComponent<ButtonToggle>();
        // ButtonGameClick is the callback, and gameCode is the tag it receives; ButtonGameClick
        // also compares each button's mTag against the selected code.
        btnTab.SetSprite(spriteOn, spriteOff, ButtonGameClick, gameCode);
        btnTab.SetPostion(new Vector2(xBtn, yBtn));
        mLstBtnGame.Add(goBtnTab);
    }

    private void ButtonGameClick(object tag)
    {
        // The tag is cast to string, so a non-string tag throws InvalidCastException.
        string selectedGameCode = (string)tag;
        Debug.Log("---- Click on: " + selectedGameCode);
        foreach (GameObject game in mLstBtnGame)
        {
            ButtonToggle btnGame = game.GetComponent<ButtonToggle>();
            string gameCode = (string)btnGame.mTag;

            // Every code in the row is different, so exactly one button ends up on.
            if (selectedGameCode == gameCode)
            {
                btnGame.SetOn();
            }
            else
            {
                btnGame.SetOff();
            }
        }
        // The toggles are updated first, so the highlight changes before the help request goes
        // out.
        RequestListTopLevel(selectedGameCode);
    }

    public void RequestListTopLevel(string gameCode)
    {
        ShowDelayLoadingBox();
        BemContext.GetInstance().session.RequestHelp(gameCode);
    }

    protected override void OnKeyBack()
    {
        ButtonBackClick();
    }

    public void ButtonBackClick()
    {
        ShowLoadingBox();
        Application.LoadLevel("SceneGames");
    }

    public override void OnDispatch(KEvent kEvent)
    {
        // The base class handles the event first, and only GET_HELP is handled here.
        base.OnDispatch(kEvent);
        switch (kEvent.eventId)
        {
            case BConstant.GET_HELP:
                bem.proto.CommonString commonStr = (bem.proto.CommonString)kEvent.dataObject;
                string message = commonStr.value;
                // Thiet lap va tinh lai kich co khung cuon
                GameObject goScrollViewContent = GameObject.Find("ScrollViewContent/LabelContent");
                UILabel uiLabel = goScrollViewContent.GetComponent<UILabel>();
                uiLabel.text = message;
                // The height is read after the text is assigned, so it belongs to the new message.
                float height = uiLabel.height;
                Debug.Log("------ h label: " + height);
                BoxCollider boxCollider = goScrollViewContent.GetComponent<BoxCollider>();
                boxCollider.size = new Vector3(boxCollider.size.x, height);
                // With a height of 600, the size is 600 and the center is -300, so the collider
                // runs from the label's top down to -600.
                boxCollider.center = new Vector3(boxCollider.center.x, -height / 2);
                GameObject goScrollView = GameObject.Find("ScrollViewContent");
                UIScrollView uiScrollView = goScrollView.GetComponent<UIScrollView>();
                // Resetting makes the scroll view start again at its initial position, using the
                // new content bounds.
                uiScrollView.ResetPosition();
                break;
        }
    }
}
