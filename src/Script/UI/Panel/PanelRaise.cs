/*
 * Popup that picks a bet amount with a slider, either linearly between koinMin and koinMax or
 * snapped to lstFixedValue entries. The result is kept in mKoinValue and shown through
 * goLabelMoney. Callers configure it with SetSliderMinMax or SetSliderFixedValue and read the
 * amount with GetSliderValue. BtnBetClick hands control to the GamePoker9 component on UI Root.
 * The help flag decides whether a tap on the blank space closes the popup.
 */
using System.Collections.Generic;
using com.alvibex.IAP;
using bem.proto;
using com.bemxh.util;
using com.bemxh.proto;
using com.oh.processor;
using ExitGames.Client.Photon;
using UnityEngine;

public class PanelRaise : PopupBase
{
	public delegate void HidePanelCallBack();
	
	const int MODE_FIXED_VALUE = 1;
	const int MODE_SLIDER_VALUE = 2;
	
	public GameObject TextInput;
	public List<long> lstFixedValue;
	public long koinMin = 1000;
	public long koinMax = 1000000;
	public long mKoinValue = 0;
	public HidePanelCallBack hidePanelCallBack;
	
	int mMode = MODE_SLIDER_VALUE;
	float sliderStep = 1f;
	
	/// <summary>
	/// When true, WidgetSpace is hidden and a blank-space tap doesn't close the popup.
	/// </summary>
	private bool onHelp;
	public GameObject widgetSpace;
	public GameObject goControlSlider;
	public GameObject goLabelMoney;
	public GameObject goLabel;
	
	// Use this for initialization
	public void Start ()
	{
		// Reapplies onHelp so WidgetSpace matches it once the object starts.
		widgetSpace = transform.Find("Box/WidgetSpace").gameObject;
		SetOnHelp(onHelp);
	}
	
	public void SetOnHelp(bool help)
	{
		onHelp = help;
		widgetSpace = transform.Find("Box/WidgetSpace").gameObject;
		if (onHelp) 
		{
			widgetSpace.SetActive(false);
		}
		else
		{
			widgetSpace.SetActive(true);
		}
	}
	
	/// <summary>
	/// In slider mode the amount is koinMin + value * sliderStep, rounded down to tens when koinMax
	/// is below 1000 and to hundreds otherwise, then raised to koinMin and pinned at the ends.
	/// Example: range 500..900 at value 0.33 gives 632, which rounds to 630.
	/// </summary>
	public void ValueChanged()
	{
		Debug.Log ("value changed = " + mMode);
		
		UISlider mSlider = goControlSlider.GetComponent<UISlider> ();
		
		if (mSlider == null) {
			return;	
		}
		
		if (mMode == MODE_SLIDER_VALUE) {
			
			float val = mSlider.value;
						
			float koin = koinMin + val * sliderStep;
			
			float roundValue = 0;
			
			if(koinMax < 1000)
			{
				roundValue = ((int)koin / 10) * 10;
			}
			else
			{
				roundValue = ((int)koin / 100) * 100;
			}
			
			if(roundValue < koinMin)
			{
				roundValue = koinMin;
			}
			if(val == 0)
			{
				roundValue = koinMin;
			}
			else if(val == 1)
			{
				roundValue = koinMax; 
			}
			
			mKoinValue = (long)roundValue;
			
			UILabel lb=goLabelMoney.GetComponent <UILabel> ();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}		
		} else {	
			if (lstFixedValue.Count == 0) {
				return;	
			}
			
			// The slider is split into numValue-1 equal ranges; with 3 entries rangeUnit is 0.5,
			// and value 0.7 gives index 1.
			int numValue = lstFixedValue.Count;
			int numRange = numValue - 1;
			if (numRange <= 0) {
				numRange = 1;	
			}
			float rangeUnit = 1.0f / numRange;
			
			float value = mSlider.value;
			int rangeIndex = (int)(value / rangeUnit);
			if (rangeIndex > (numValue - 1)) {
				rangeIndex = (numValue - 1);	
			}	
			
			long koin = lstFixedValue [rangeIndex];
			if (value == 0) {
				koin = lstFixedValue [0];	
			} else if (value == 1) {
				koin = lstFixedValue [lstFixedValue.Count - 1];
			}
			
			mKoinValue = koin;	
			
			UILabel lb=goLabelMoney.GetComponent <UILabel> ();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}		
		}
	}
	
	public void SetSliderFixedValue(string title, List<long> lstFixedValue, HidePanelCallBack callback)
	{
		this.lstFixedValue = lstFixedValue;
		hidePanelCallBack = callback;
		// The title sits at LabelTitle directly under this object, not under Box.
		transform.Find("LabelTitle").GetComponent<UILabel>().text = title;
		mMode = MODE_FIXED_VALUE;
		UISlider mSlider = goControlSlider.GetComponent<UISlider> ();		
		if (mSlider == null) {
			return;	
		}	
		mSlider.value = 0;
		
	}
	
	public void SetSliderMinMax(long koinMin, long koinMax, HidePanelCallBack callback)
	{
		this.koinMin = koinMin;
		this.koinMax = koinMax;
		hidePanelCallBack = callback;
		sliderStep = koinMax - koinMin;	
		UISlider mSlider = goControlSlider.GetComponent<UISlider> ();		
		if (mSlider == null) {
			return;	
		}
		mSlider.value = 0;
		// The mode switches only when the slider component exists.
		mMode = MODE_SLIDER_VALUE;		
	}
	
	/// <summary>
	/// Only moves the slider; mKoinValue isn't updated here.
	/// </summary>
	public void SetMax()
	{
		UISlider mSlider = goControlSlider.GetComponent<UISlider> ();		
		if (mSlider == null) {
			return;	
		}
		mSlider.value = 1;
	}
	
	/// <summary>
	/// Changes the label without touching mKoinValue, so GetSliderValue can differ from the text
	/// shown.
	/// </summary>
	public void SetText(string txt)
	{
		UILabel lb=goLabelMoney.GetComponent <UILabel> ();
		if(lb!=null)
		{
			lb.text = txt;	
		}
	}
	
	public long GetSliderValue()
	{
		return mKoinValue;
	}
	
	public void BtnBetClick()
	{
		// If UI Root isn't found, no bet is sent and the popup stays open.
		GameObject goRoot = GameObject.Find("UI Root");
		if(goRoot != null)
		{
			GamePoker9 gp9 = goRoot.GetComponent<GamePoker9>();
			gp9.ButtonBetCallback();
			ClosePopup();
		}
	}
	
	public void SetTextButton(string text)
	{
		goLabel.GetComponent<UILabel>().text = text;
	}
	
	/// <summary>
	/// The callback runs in both modes, but the popup closes only outside help mode.
	/// </summary>
	public void WhiteSpaceCloseClick()
	{
		if (hidePanelCallBack != null) {
			hidePanelCallBack();	
		}
		if (!onHelp) 
		{
			ClosePopup ();
		}	
	}
}
