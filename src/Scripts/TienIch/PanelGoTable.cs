/*
 * Join-by-number popup: reads a table number and an optional password from labels and asks the
 * session to join that table.
 */
using UnityEngine;

public class PanelGoTable : PopupBase
{
    public BaseScene mScene;
    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void ButtonGoToClick()
    {
        UILabel textTableId = transform.Find("Box/TextTblId/Label").GetComponent<UILabel>();
        string tableId = textTableId.text.Trim();

        UILabel textPwd = transform.Find("Box/TextPwd/Label").GetComponent<UILabel>();
        string password = textPwd.text.Trim();
        // The prompt text left in the label counts as no password.
        if (password.Equals("Mật khẩu"))
        {
            password = string.Empty;
        }


        if (tableId == string.Empty)
        {
            if (mScene != null)
            {
                mScene.ShowToastMessage("Hãy nhập số bàn");
            }
            return;
        }

        try
        {
            // The number is parsed as a short and sent minus one, e.g. "12" joins table 11. A
            // parse failure is swallowed, and the popup closes either way.
            int tblId = short.Parse(tableId);
            BemContext.GetInstance().session.JoinTable(tblId-1, password);
        }
        catch (System.Exception)
        {
        }
        ClosePopup();
    }
}
