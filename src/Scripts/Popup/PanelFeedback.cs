/*
 * Feedback popup. Start shows the support phone numbers. ButtonSendClick sends text of at least 10
 * characters through the session with a fixed prefix and confirms with a toast. ButtonPhoneClick
 * dials the context's phone number.
 */
using System;
using UnityEngine;

public class PanelFeedback : PopupBase
{
    public GameObject labelHotline;

    void Start()
    {
        labelHotline.GetComponent<UILabel>().text = "Hoặc liên hệ số điện thoại: " + CommonPreference.GetInstance().GetSupportPhones().Replace("Mobile:",string.Empty);
        
    }

    public void ButtonCloseClick()
    {
        ClosePopup();
    }

    public void ButtonSendClick()
    {
        UIInput text = transform.Find("Box/TextFeedback").GetComponent<UIInput>();
        string value = text.value;
        // Text that is null or shorter than 10 characters only shows a toast and leaves the popup
        // open.
        if (value == null || value.Length < 10)
        {
            BaseScene scene = BemContext.GetInstance().mCurrentScence;
            if (scene != null)
            {
                scene.ShowToastMessage("Nội dung góp ý quá ngắn. Bạn hãy nhập ít nhất 10 kí tự");
            }
            return;
        }
        value = "[android - 4.2.0] " + value;
        BemContext.GetInstance().session.SendFeedback(value);

        BaseScene scene1 = BemContext.GetInstance().mCurrentScence;
        if (scene1 != null)
        {
            scene1.ShowToastMessage("Đã gửi tin nhắn góp ý");
        }
        ClosePopup();
    }

    public void ButtonPhoneClick()
    {
        string phone = BemContext.GetInstance().phone;
        phone = phone.Replace("Mobile: ", string.Empty);
        phone = phone.Replace(" ", string.Empty);

        Debug.Log("ButtonPhoneClick =" + phone);
        Application.OpenURL("tel://" + phone);
    }
}
