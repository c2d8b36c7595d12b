/*
 * Gift message popup that closes itself once 2.5 seconds of frame time have added up.
 */
using UnityEngine;

public class PanelGift : PopupBase
{
    public GameObject goLabelContent;
    private float liveTime = 0;
    private bool close = false;
    private float LIVE = 2.5f;
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        liveTime += Time.deltaTime;
        if (liveTime >= LIVE && !close)
        {
            // The flag limits ClosePopup to a single call while Update keeps running.
            close = true;
            ClosePopup();
        }
    }

    public void SetGift(string message)
    {
        goLabelContent.GetComponent<UILabel>().text = message;
    }
}
