/*
 * Lets the player pick a coin amount with an NGUI slider, either mapped linearly between koinMin
 * and koinMax or snapped to entries of lstFixedValue. SetSliderMinMax or SetSliderFixedValue must
 * run first to set the mode, the bounds and the callback. ValueChanged then turns the slider
 * position into mKoinValue and writes it, currency-formatted, into the Label child of TextInput.
 * The two step buttons build on the roundValue, rangeIndex, rangeUnit and value fields that
 * ValueChanged leaves behind. ButtonOkClick parses the label text back into a number, passes it to
 * the callback and closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PanelKoinSlider : PopupBase
{
	/// <summary>
	/// Receives the parsed amount when OK is pressed.
	/// </summary>
	public delegate void KoinSelectDelegate(long koin);
	
	/// <summary>
	/// MODE_FIXED_VALUE snaps to list entries; MODE_SLIDER_VALUE maps the 0..1 slider linearly onto
	/// koinMin..koinMax.
	/// </summary>
	const int MODE_FIXED_VALUE = 1;
	const int MODE_SLIDER_VALUE = 2;
	
	/// <summary>
	/// Its Label child both shows the amount and is what ButtonOkClick parses, so the label text is
	/// the value actually submitted.
	/// </summary>
	public GameObject TextInput;
	public List<long> lstFixedValue;
	public long koinMin = 1000;
	public long koinMax = 1000000;
	public long mKoinValue = 0;
	public KoinSelectDelegate koinSelectCallback;
	
	int mMode = MODE_SLIDER_VALUE;
	/// <summary>
	/// Span koinMax - koinMin, set by SetSliderMinMax; it stays 1 until then.
	/// </summary>
	float sliderStep = 1f;
	
	// Use this for initialization
	public void Start () {
		
	}
	
	/// <summary>
	/// In slider mode koin = koinMin + value * sliderStep, rounded down to a multiple of 10 when
	/// koinMax is below 1000, else 100. Example: range 1000..1000000 at value 0.25 gives 1000 +
	/// 249750 = 250750, which rounds to 250700.
	/// </summary>
	public void ValueChanged()
	{
		UISlider mSlider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
		if (mSlider == null) 
		{
			return;
		}
		if (mMode == MODE_SLIDER_VALUE) 
		{
			float val = mSlider.value;
			float koin = koinMin + val * sliderStep;
			// This writes the shared field, not a local, so the step buttons can start from the
			// last computed value.
			roundValue = 0;
			if(koinMax < 1000)
			{
				roundValue = ((int)koin / 10) * 10;
			}
			else
			{
				roundValue = ((int)koin / 100) * 100;
			}
			// Rounding down can fall below koinMin when koinMin isn't a multiple of the step; for
			// example, with koinMin 1050 a koin of 1059 rounds to 1000, so it is raised back to
			// 1050.
			if(roundValue < koinMin)
			{
				roundValue = koinMin;
			}
			
			// The exact ends are pinned so both extremes stay reachable despite rounding; a
			// koinMax of 1000050 would otherwise round to 1000000.
			if(val == 0)
			{
				roundValue = koinMin;
			}
			else if(val == 1)
			{
				roundValue = koinMax; 
			}
			
			mKoinValue = (long)roundValue;
			
			if (TextInput == null) {
				return;	
			}		
			UILabel lb=TextInput.transform.Find ("Label").GetComponent<UILabel>();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}	
		}
		else
		{				
			// An empty list leaves mKoinValue and the label unchanged.
			if(lstFixedValue.Count == 0)
			{
				return;
			}
			
			// The slider is split into numValue-1 equal ranges, with numRange forced to 1 for a
			// single entry to avoid dividing by zero. Example: 5 entries give rangeUnit 0.25, and
			// value 0.6 gives index 2.
			numValue = lstFixedValue.Count;
			numRange = numValue - 1;
			if(numRange <= 0)
			{
				numRange = 1;
			}
			rangeUnit = 1.0f/numRange;
			value = mSlider.value;
			rangeIndex = (int)(value / rangeUnit);
			// With one entry, value 1 gives index 1, which is clamped back to 0.
			if(rangeIndex > (numValue - 1))
			{
				rangeIndex = (numValue - 1);
			}
			
			long koin = lstFixedValue[rangeIndex];
			if(value == 0)
			{
				koin = lstFixedValue[0];
			}
			else if(value == 1)
			{
				koin = lstFixedValue[lstFixedValue.Count - 1];
			}
			
			mKoinValue = koin;	
			
			if (TextInput == null) {
				return;	
			}		
			UILabel lb=TextInput.transform.Find ("Label").GetComponent<UILabel>();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}	
		}
	}
	
	/// <summary>
	/// Shared state written by ValueChanged and read by setCongClick and setTruClick; it holds
	/// whatever the last ValueChanged call left.
	/// </summary>
	int numValue = 0;
	int numRange = 0;
	float rangeUnit = 0;
	int rangeIndex = 0;
	float value = 0;
	float roundValue = 0;
	
	/// <summary>
	/// In slider mode it places the slider at roundValue / sliderStep and caps roundValue at
	/// koinMax. In fixed mode it advances one list entry, stopping at the last one.
	/// </summary>
	public void setCongClick()
	{
		if (mMode == MODE_SLIDER_VALUE) 
		{
			UISlider mSlider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
			Debug.LogError("--------values = "+roundValue);
			mSlider.value = roundValue/sliderStep;
			if(roundValue > koinMax)
			{
				mSlider.value = 1.0f;
				roundValue = koinMax;
			}
			
			mKoinValue = (long)roundValue;
			
			if (TextInput == null) {
				return;	
			}		
			UILabel lb=TextInput.transform.Find ("Label").GetComponent<UILabel>();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}	
		}
		else
		{
			UISlider mSlider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
			Debug.LogError("--------values = "+rangeIndex + " | " + mKoinValue);
			// Example with 5 entries and rangeIndex 2: the index becomes 3, the slider moves to
			// 0.75 and koin is lstFixedValue[3].
			rangeIndex = rangeIndex + 1;
			if(rangeIndex > (numValue - 1))
			{
				rangeIndex = (numValue - 1);
			}
			long koin = lstFixedValue[rangeIndex];
			
			mSlider.value = rangeIndex * rangeUnit;
			Debug.LogError("--------value = "+mSlider.value +" | "+ koin + " | " + lstFixedValue[lstFixedValue.Count - 1]);
			
			// These checks read the value field stored by the last ValueChanged, so if that was
			// exactly 0 or 1, the first or last entry replaces the stepped one.
			if(value == 0)
			{
				koin = lstFixedValue[0];
			}
			else if(value == 1)
			{
				koin = lstFixedValue[lstFixedValue.Count - 1];
			}
			
			mKoinValue = koin;	
			
			if (TextInput == null) {
				return;	
			}		
			UILabel lb=TextInput.transform.Find ("Label").GetComponent<UILabel>();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}	
		}
	}
	
	/// <summary>
	/// In slider mode it lowers roundValue by twice koinMin (5000 with koinMin 1000 becomes 3000)
	/// and floors it at koinMin with the slider at 0. In fixed mode it moves back one entry,
	/// stopping at 0.
	/// </summary>
	public void setTruClick()
	{
		if (mMode == MODE_SLIDER_VALUE) 
		{
			UISlider mSlider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
			Debug.LogError("--------values = "+roundValue);
			roundValue = roundValue - 2*(float)koinMin;
			mSlider.value = roundValue/sliderStep;
			if(roundValue < koinMin)
			{
				mSlider.value = 0;
				roundValue = koinMin;
			}
			
			mKoinValue = (long)roundValue;
			
			if (TextInput == null) {
				return;	
			}		
			UILabel lb=TextInput.transform.Find ("Label").GetComponent<UILabel>();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}	
		}
		else
		{
			UISlider mSlider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
			Debug.LogError("--------values = "+rangeIndex + " | " + mKoinValue);
			// With the slider at its far end, the index is first reset to the last entry, so the
			// step lands on the entry before it.
			if(mSlider.value == 1)
			{
				rangeIndex = numValue - 1;
			}
			rangeIndex = rangeIndex - 1;
			if(rangeIndex < 0)
			{
				rangeIndex = 0;
			}
			long koin = lstFixedValue[rangeIndex];
			
			mSlider.value = rangeIndex * rangeUnit;
			
			if(value == 0)
			{
				koin = lstFixedValue[0];
			}
			else if(value == 1)
			{
				koin = lstFixedValue[lstFixedValue.Count - 1];
			}
			
			mKoinValue = koin;	
			
			if (TextInput == null) {
				return;	
			}		
			UILabel lb=TextInput.transform.Find ("Label").GetComponent<UILabel>();
			if(lb!=null)
			{
				lb.text = BemUtil.FormatCurrency (mKoinValue);	
			}	
		}
	}
	
	/// <summary>
	/// The mode is set before the slider check, so it applies even when no UISlider is present.
	/// </summary>
	public void SetSliderFixedValue(string title, List<long> lstFixedValue, KoinSelectDelegate callback)
	{
		this.lstFixedValue = lstFixedValue;
		this.koinSelectCallback = callback;
		transform.Find("Box/LabelTitle").GetComponent<UILabel>().text = title;
		mMode = MODE_FIXED_VALUE;
		UISlider mSlider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
		if (mSlider == null) 
		{
			return;
		}
		mSlider.value = 0;
	}
	
	/// <summary>
	/// sliderStep becomes the span, e.g. 999000 for 1000..1000000. The mode switch comes after the
	/// slider check, so a missing UISlider keeps the previous mode.
	/// </summary>
	public void SetSliderMinMax(string title, long koinMin, long koinMax, KoinSelectDelegate callback)
	{
		this.koinMin = koinMin;
		this.koinMax = koinMax;
		this.koinSelectCallback = callback;
		transform.Find("Box/LabelTitle").GetComponent<UILabel>().text = title;
		sliderStep = koinMax - koinMin;
		UISlider mSlider = gameObject.transform.Find("Box/ControlSlider").GetComponent<UISlider>();
		if (mSlider == null) 
		{
			return;
		}
		mSlider.value = 0;
		mMode = MODE_SLIDER_VALUE;
	}
	
	/// <summary>
	/// Dots are removed before parsing, so "1.000.000" parses as 1000000. A parse failure is
	/// swallowed: the callback isn't called, but the popup still closes.
	/// </summary>
	public void ButtonOkClick()
	{
		UILabel lb=TextInput.transform.Find ("Label").GetComponent<UILabel>();
		string val = lb.text;
		val = val.Replace (".", string.Empty);
		try
		{
			long koin = long.Parse (val);
			if (koinSelectCallback != null) 
			{
				koinSelectCallback (koin);	
			}
			
		}
		catch(Exception)
		{
			
		}
		
		ClosePopup ();
	}

	/// <summary>
	/// Closes without calling the callback.
	/// </summary>
	public void ButtonCloseClick()
	{
		ClosePopup ();	
	}
}
