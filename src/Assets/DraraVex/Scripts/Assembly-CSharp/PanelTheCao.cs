/*
 * Unity panel that collects a card code and serial for the issuer stored by SetIssuer. SetIssuer
 * must run first: until it stores a non-empty issuer, the top-up button does nothing. Top-up trims
 * both input labels and shows a toast if either is empty; otherwise it passes them with 0 to the
 * session and closes the panel.
 */
using UnityEngine;

public class PanelTheCao : MonoBehaviour
{
    private string mIssuer = string.Empty;

    public void SetIssuer(string issuer, string issuerName)
    {
        mIssuer = issuer;
        UILabel labelNapThe = transform.Find("LabelDlgTitle").GetComponent<UILabel>();
        labelNapThe.text = "Nạp thẻ " + issuerName;
    }

    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }

    public void ButtonTopUpClick()
    {
        if (mIssuer == string.Empty)
            return;

        UILabel labelCode = transform.Find("TextCode/Label").GetComponent<UILabel>();
        string code = labelCode.text.Trim();
        UILabel labelSerial = transform.Find("TextSerial/Label").GetComponent<UILabel>();
        string serial = labelSerial.text.Trim();

        if (code == string.Empty || serial == string.Empty)
        {
            ShowToastMsg("Hãy nhập mã thẻ và số serial");
            return;
        }

        BemContext.GetInstance().session.NapTheCao(mIssuer, code, serial, 0);
        Destroy(gameObject);
    }

    private void ShowToastMsg(string msg)
    {
        // With no current scene set, the message is silently dropped.
        if (BemContext.GetInstance().mCurrentScence != null)
            BemContext.GetInstance().mCurrentScence.ShowToastMessage(msg);
    }
}
