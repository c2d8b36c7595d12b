/*
 * Runs a change-password popup: both inputs are trimmed and checked, and only a password passing
 * every check is encrypted with the context's seed code, handed to the session's ChangePassword,
 * and the popup closed.
 */
using UnityEngine;

using bem.proto;

public class PanelChangePwd : PopupBase
{
    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void ButtonChangePwdClick()
    {
        UIInput input1 = transform.Find("Box/TextPwd1").GetComponent<UIInput>();
        string ps1 = input1.value.Trim();

        UIInput input2 = transform.Find("Box/TextPwd2").GetComponent<UIInput>();
        string ps2 = input2.value.Trim();

        // Each failing check shows a toast and returns, so nothing is sent.
        if (ps1 == string.Empty)
        {
            ShowToastMessage("Hãy nhập mật khẩu");
            return;
        }
        if (ps1 != ps2)
        {
            ShowToastMessage("Mật khẩu nhập lại không khớp");
            return;
        }

        // Trim already removed outer spaces, so this catches inner ones.
        if (ps1.Contains(" "))
        {
            ShowToastMessage("Có kí tự không hợp lệ");
            return;
        }

        if (ps1.Length < 6)
        {
            ShowToastMessage("Mật khẩu phải dài hơn 6 kí tự");
            return;
        }
        string nps1 = BemUtil.EncryptNew(ps1, BemContext.GetInstance().seedCode);
        BemContext.GetInstance().session.ChangePassword(nps1);
        ClosePopup();
    }


}
