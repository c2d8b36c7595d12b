/*
 * Daily-mission popup. SetCode displays a code, and ButtonDone reports the trimmed typed code as
 * completion of the daily mission, requests the mission list again and destroys the popup.
 */
using System;
using UnityEngine;

public class PanelGetKoinDaily : MonoBehaviour
{
    public PanelGetKoinDaily()
    {
    }

    void Start()
    {

    }

    public void ButtonDone()
    {
        // GameObject.Find searches the whole scene by name or path, not only this popup's
        // children.
        GameObject goText = GameObject.Find("TextInput/Label");
        string verifyCode = goText.GetComponent<UILabel>().text.Trim();
        BemContext.GetInstance().session.MissionCompleted(CellMission.MISSION_DAILY, verifyCode);
        BemContext.GetInstance().session.GetMissonNewStyle();

        Destroy(gameObject);
    }

    public void SetCode(string code)
    {
        GameObject labelCode = GameObject.Find("LabelCode");
        if (labelCode != null)
        {
            labelCode.GetComponent<UILabel>().text = code;
        }

    }
    public void ButtonCloseClick()
    {
        Destroy(gameObject);
    }
}
