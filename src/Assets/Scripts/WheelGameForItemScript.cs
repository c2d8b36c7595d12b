/*
 * Runs the prize-wheel scene. Start requests wheel info, and OnDispatch handles two replies. The
 * first builds the wheel and sets the spin count. The second spends a spin and hands the winning
 * index to WheelForItemScript, which reads it mid-spin. That reply's message is kept until the
 * wheel calls ShowMessageGift after stopping.
 */
using UnityEngine;
using System.Collections.Generic;

public class WheelGameForItemScript : BaseScene
{

    public GameObject goWheel;

    public GameObject goNumberQuay;
    
    private WheelForItemScript wheelScript;

    private long moneyAdded;
    private long moneyAddedByLogn;
    private long moneyAddedByFriend;
    private long moneyAddedByQuay;
    private int numberQuay;

    List<string> mLstItem = new List<string>();

    string message = string.Empty;

    // Use this for initialization
    new void Start()
    {
        base.Start();
        // goWheel must carry a WheelForItemScript, since both event handlers use wheelScript.
        wheelScript = goWheel.GetComponent<WheelForItemScript>();
        BemContext.GetInstance().session.GetNapQuayInfo();
    }

    // Update is called once per frame
    new void Update()
    {
        base.Update();
    }

    public override void OnDispatch(KEvent kEvent)
    {
        // The base class sees every event first, and only the two ids below are acted on here.
        base.OnDispatch(kEvent);

        switch (kEvent.eventId)
        {
            case 3541:
                bem.proto.CommonVectorValue result = (bem.proto.CommonVectorValue)kEvent.dataObject;
                // Item names are appended to mLstItem before the wheel is built from the whole
                // list. lstIntValue must hold at least one value, read as the spin count.
                for (int i = 0; i < result.lstStringValue.Count; i++)
                {
                    mLstItem.Add(result.lstStringValue[i]);
                }
                this.numberQuay = (int)result.lstIntValue[0];
                goNumberQuay.GetComponent<UILabel>().text = numberQuay + "";
                wheelScript.InitWheelPiece(mLstItem);
                wheelScript.numberQuay = numberQuay;
                break;
            case 3542:
                // Both the label and the wheel's copy of the count are updated, so StartQuay
                // refuses further spins once the count reaches zero.
                this.numberQuay --;
                wheelScript.numberQuay = numberQuay;
                goNumberQuay.GetComponent<UILabel>().text = numberQuay + "";
                bem.proto.CommonVectorValue result_2 = (bem.proto.CommonVectorValue)kEvent.dataObject;
                for (int i = 0; i < result_2.lstIntValue.Count; i++)
                {
                    Debug.Log("GET_QUAY " + result_2.lstIntValue[i]);
                }
                // Setting result lets the spinning wheel start its stop calculation, and until
                // then it keeps turning. lstIntValue and lstStringValue must each hold at least
                // one entry.
                wheelScript.result = (int)result_2.lstIntValue[0];
                message = result_2.lstStringValue[0];
                break;
        }
    }

    // call pub
    public void BtnQuayClick()
    {
        wheelScript.StartQuay();
    }

    // call pub
    public void BtnGoTpGame()
    {
        // Application.LoadLevel replaces this scene with SceneEvent.
        Application.LoadLevel("SceneEvent");
    }

    public void ShowMessageGift()
    {
        ShowMessageBox(message);
    }

    public void ShowMessageQuayXong()
    {
        GameObject root = GameObject.Find("UI Root");
        // Nothing is shown when no object named UI Root exists.
        if (root == null)
            return;
        var prefab = Resources.Load("PanelQuayXong",
                typeof(Object));
        GameObject g = null;
        g = NGUITools.AddChild(root, (GameObject)prefab);
        // The text reports moneyAdded, the sum of moneyAdded and the balance in BemContext's
        // mInfo, and then the three per-source amounts moneyAddedByQuay, moneyAddedByFriend and
        // moneyAddedByLogn on separate lines.
        g.GetComponent<PanelQuayXong>().SetMessage("Bạn đã thực hiện hết số lượt quay may mắn, bạn đã được cộng " +
            BemUtil.FormatCurrency(this.moneyAdded) + " vào tài khoản, tài khoản hiện tại của bạn là:" + BemUtil.FormatCurrency(this.moneyAdded + BemContext.GetInstance().mInfo.balance) + "" +
            "\n-Tiền thưởng vòng quay: " + BemUtil.FormatCurrency(this.moneyAddedByQuay) +
            "\n-Tiền thưởng số lượng bạn: " + BemUtil.FormatCurrency(this.moneyAddedByFriend) +
            "\n-Tiền thưởng đăng nhập hàng ngày: " + BemUtil.FormatCurrency(this.moneyAddedByLogn)
            );


    }

}
