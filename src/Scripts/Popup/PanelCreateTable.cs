/*
 * Drives a table-creation popup. Start fills the player-count dropdown with a list chosen by the
 * current game code. A slider and plus/minus buttons pick one entry from an ordered list of blind
 * values, and a checkbox toggles a quick flag. ValueSliderChanged turns the slider position into
 * an index and stores step values that ButtonCongClick and ButtonTruClick reuse, so it has to have
 * run before those buttons are used. ButtonCreateClick reads the dropdown, password label and
 * displayed blind back, derives a seat count, asks the session to create the table, then closes
 * the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelCreateTable : PopupBase
{
    /// <summary>
    /// Last blind value chosen by the slider or button handlers; ButtonCreateClick reads the
    /// formatted label text rather than this field.
    /// </summary>
    long mKoinValue = 0;
    public GameObject mGoTextBlind;
    GameObject goPopList;

    /// <summary>
    /// Ordered blind values the slider steps through, with the slider's 0..1 range split evenly
    /// over them; SetSliderFixedValue1 replaces the list.
    /// </summary>
    private List<long> lstFixedValue = new List<long>(new long[]{1,2,3,4,5});
    public GameObject goCheckQuick;
    /// <summary>
    /// Step state computed by ValueSliderChanged and reused by ButtonCongClick and ButtonTruClick:
    /// the value count, the number of gaps, the slider width of one gap, the current index and the
    /// last slider reading.
    /// </summary>
    private int numValue = 0;
    private int numRange = 0;
    private float rangeUnit = 0;
    private int rangeIndex = 0;
    private float value = 0;
    /// <summary>
    /// Toggled by CheckQuick and passed to CreateGambTable as its last argument.
    /// </summary>
    private bool isCheckQuick = false;


    void Start()
    {
        // The options depend on the game code, checked in order xocdia or baucua, then xito, then
        // poker, else the default list; the last option of the chosen list is preselected, e.g.
        // index 2 of lstItems.
        goPopList = transform.Find("Box/ControlPopupList").gameObject;
        UIPopupList popUpList = goPopList.GetComponent<UIPopupList>();
        if (goPopList != null)
        {
            if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xocdia") || BemContext.GetInstance().mInfo.currentGameCode.Contains("baucua"))
            {
                popUpList.items = lstItemsForXocdia;
                popUpList.value = lstItemsForXocdia[lstItemsForXocdia.Count - 1];
            }
            else if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xito")) 
            {
                popUpList.items = lstItemsForXiTo;
                popUpList.value = lstItemsForXiTo[lstItemsForXiTo.Count - 1];
            }
            else if (BemContext.GetInstance().mInfo.currentGameCode.Contains("poker"))
            {
                popUpList.items = lstItemsForPoker;
                popUpList.value = lstItemsForPoker[lstItemsForPoker.Count - 1];
            }
            else
            {
                popUpList.items = lstItems;
                popUpList.value = lstItems[lstItems.Count - 1];
            }
        }

        // The lookup here overwrites whatever was assigned to the public field beforehand.
        mGoTextBlind = transform.Find("Box/TextBlind").gameObject;
    }

    /// <summary>
    /// Swaps in a new list of blind values and moves the slider back to its start; the step fields
    /// are recomputed only the next time ValueSliderChanged runs.
    /// </summary>
    public void SetSliderFixedValue1(List<long> lstFixedValue)
    {
        this.lstFixedValue = lstFixedValue;

        UISlider slider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
        if (slider == null)
        {
            return;
        }
        slider.value = 0f;
    }


    /// <summary>
    /// Maps the slider position to a list entry: with 5 values there are 4 gaps and rangeUnit is
    /// 0.25, so a reading of 0.6 gives index (int)(0.6 / 0.25) = 2, the third value.
    /// </summary>
    public void ValueSliderChanged()
    {
        UISlider slider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
        if (slider == null)
        {
            return;
        }

        if (lstFixedValue.Count == 0)
        {
            return;
        }
        numValue = lstFixedValue.Count;
        numRange = numValue - 1;
        // A single-value list would give zero gaps and a division by zero. Forcing one gap makes
        // rangeUnit 1, so a reading of 1 gives index 1, which the clamp below pulls back to 0.
        if (numRange <= 0)
        {
            numRange = 1;
        }
        rangeUnit = 1f / ((float)numRange);

        value = slider.value;
        rangeIndex = (int)(value / rangeUnit);
        if (rangeIndex > numValue - 1)
        {
            rangeIndex = numValue - 1;
        }

        long value2 = lstFixedValue[rangeIndex];

        // The two ends are pinned to the first and last values, so rounding in the division cannot
        // move them off those entries.
        if (value == 0f)
        {
            value2 = lstFixedValue[0];
        }
        else if (value == 1f)
        {
            value2 = lstFixedValue[lstFixedValue.Count - 1];
        }

        mKoinValue = value2;
        if (mGoTextBlind == null)
        {
            return;
        }

        // The label shows BemUtil.FormatCurrency output, and ButtonCreateClick parses that text
        // back after stripping dots.
        UILabel textBlind = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
        if (textBlind != null)
        {
            textBlind.text = BemUtil.FormatCurrency(mKoinValue);
        }
    }

    /// <summary>
    /// Steps up one value. The index is advanced, clamped to the last entry, and the slider is
    /// moved to index × rangeUnit, e.g. index 3 of 5 values gives 0.75. It relies on the numValue,
    /// rangeUnit and rangeIndex left by ValueSliderChanged.
    /// </summary>
    public void ButtonCongClick()
    {
        UISlider slider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();

        Debug.LogError("--------values = " + rangeIndex + " | " + mKoinValue);

        rangeIndex += 1;
        if (rangeIndex > numValue - 1)
        {
            rangeIndex = numValue - 1;
        }

        var value2 = lstFixedValue[rangeIndex];

        slider.value = (rangeIndex * rangeUnit);

        // value is the slider reading stored by the last ValueSliderChanged, not the position just
        // set, so these end overrides follow that earlier reading.
        if (value == 0f)
        {
            value2 = lstFixedValue[0];
        }
        else if (value == 1f)
        {
            value2 = lstFixedValue[lstFixedValue.Count - 1];
        }

        mKoinValue = value2;
        if (mGoTextBlind == null)
        {
            return;
        }

        UILabel textBlind = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
        if (textBlind != null)
        {
            textBlind.text = BemUtil.FormatCurrency(mKoinValue);
        }
    }

    /// <summary>
    /// Steps down one value, clamping at index 0 and moving the slider to index × rangeUnit.
    /// </summary>
    public void ButtonTruClick()
    {
        UISlider slider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();

        Debug.LogError("--------values = " + rangeIndex + " | " + mKoinValue);


        // At the top end the index is first set to the last entry, so the decrement lands on the
        // second-to-last. With 5 values, index 4 becomes 3 and the slider moves to 0.75.
        if (slider.value == 1f)
        {
            rangeIndex = numValue - 1;  
        }
        rangeIndex -= 1;

        

        if (rangeIndex < 0)
        {
            rangeIndex = 0;
        }

        var value2 = lstFixedValue[rangeIndex];

        slider.value = (rangeIndex * rangeUnit);

        if (value == 0f)
        {
            value2 = lstFixedValue[0];
        }
        else if (value == 1f)
        {
            value2 = lstFixedValue[lstFixedValue.Count - 1];
        }

        mKoinValue = value2;
        if (mGoTextBlind == null)
        {
            return;
        }

        UILabel textBlind = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
        if (textBlind != null)
        {
            textBlind.text = BemUtil.FormatCurrency(mKoinValue);
        }
    }

    public void ButtonCloseClick()
    {
        ClosePopup();
    }


    /// <summary>
    /// Sets both the sprite and the button's normal sprite, so the chosen look stays when the
    /// button returns to its normal state.
    /// </summary>
    public void CheckQuick()
    {
        isCheckQuick = !isCheckQuick;
        if (isCheckQuick)
        {
            goCheckQuick.GetComponent<UISprite>().spriteName = "checkbox_on";
            goCheckQuick.GetComponent<UIButton>().normalSprite = "checkbox_on";
        }
        else
        {
            goCheckQuick.GetComponent<UISprite>().spriteName = "checkbox_off";
            goCheckQuick.GetComponent<UIButton>().normalSprite = "checkbox_off";
        }
    }
	/// <summary>
	/// Dropdown option texts. ButtonCreateClick matches the selected text against these lists, so
	/// each entry's position decides the seat count.
	/// </summary>
	static List<string> lstItems = new List<string>(new string[]{"2 người chơi", "3 người chơi", "4 người chơi"});
	static List<string> lstItemsForPoker	 = new List<string>(new string[]{"5 người chơi", "9 người chơi"});
	static List<string> lstItemsForXiTo = new List<string>(new string[]{"5 người chơi"});
	static List<string> lstItemsForXocdia = new List<string>(new string[]{"9 người chơi"});

    public void ButtonCreateClick()
    {
        goPopList = transform.Find("Box/ControlPopupList").gameObject;
        UIPopupList popUpList = goPopList.GetComponent<UIPopupList>();
        string selectStr = popUpList.value;

        // The seat count starts at 4 and is overridden by game: 9 for xocdia or baucua, 5 for
        // xito, and for poker 5 on the first option and 9 otherwise. Other games use the matched
        // index plus 2, e.g. index 1 gives 3, and an unmatched selection keeps 4.
        int numSlot = 4;

        if (goPopList != null)
        {
            if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xocdia") || BemContext.GetInstance().mInfo.currentGameCode.Contains("baucua"))
            {
                numSlot = 9;
            }
            else if (BemContext.GetInstance().mInfo.currentGameCode.Contains("xito"))
            {
                numSlot = 5;
            }
            else if (BemContext.GetInstance().mInfo.currentGameCode.Contains("poker"))
            {
                numSlot = 9;
                for (int i = 0; i < lstItemsForPoker.Count; i++)
                {
                    if (selectStr == lstItemsForPoker[i])
                    {
                        if (i == 0)
                        {
                            numSlot = 5;
                        }
                        else
                        { 
                            numSlot = 9;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < lstItems.Count; i++)
                {
                    if (selectStr == lstItems[i])
                    {
                        numSlot = i + 2;
                    }
                }
            }
        }


        UILabel passwordText = transform.Find("Box/TextPassword/Label").GetComponent<UILabel>();
        string pass = passwordText.text;
        // A label still showing this prompt text means nothing was typed, so an empty password is
        // sent.
        if (pass.Equals("Mật khẩu"))
        {
            pass = string.Empty;
        }

        Debug.Log("------create table =" + selectStr + "-" + numSlot + " pass = " + pass + "  " + isCheckQuick);



        // The blind comes from the label text, not mKoinValue: dots are stripped and the rest is
        // parsed, e.g. "1.000" becomes 1000.
        UILabel textBlind = mGoTextBlind.transform.Find("Label").GetComponent<UILabel>();
        string tempStr = textBlind.text;
        tempStr = tempStr.Replace(".", string.Empty);
        // A parse or send exception is swallowed, so no request goes out, but the popup still
        // closes below.
        try
        {
            long koin = long.Parse(tempStr);

            BemContext.GetInstance().session.CreateGambTable(numSlot, koin, 
                BemContext.GetInstance().mInfo.currentGameCode, pass, isCheckQuick);
        }
        catch (Exception)
        {

        }

        ClosePopup();
    }

}
