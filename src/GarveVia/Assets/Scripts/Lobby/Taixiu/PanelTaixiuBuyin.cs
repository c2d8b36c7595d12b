using UnityEngine;

// Buy-in / cash-out popup of the tai xiu mini game (prefab "PanelTaixiuBuyIn"): the slider picks an amount between
// min and max; OK moves it into (type 1) or out of (type 0) the tai xiu balance, Xu by service 3551, Chip by 3552.
public class PanelTaixiuBuyin : PopupBase
{
	public const long TYPE_BUY_IN = 1;
	public const long TYPE_CASH_OUT = 0;

	private bool mOnXu;
	private bool mIsBuyIn;
	private long mMin;
	private long mMax;
	private long mValue;

	public void SetInfo(long miniBalance, bool onXu, bool isBuyIn)
	{
		mOnXu = onXu;
		mIsBuyIn = isBuyIn;
		transform.Find("Box/LabelBalance").GetComponent<UILabel>().text = (onXu ? "Xu: " : "Chip: ") + BemUtil.FormatCurrency(miniBalance);
	}

	public void SetSliderMinMax(string title, long min, long max)
	{
		transform.Find("Box/LabelTitle").GetComponent<UILabel>().text = title;
		mMin = min;
		mMax = max;
		transform.Find("Box/ControlSlider").GetComponent<UISlider>().value = 0f;
		ValueChanged();
	}

	// The slider's change handler.
	public void ValueChanged()
	{
		float value = transform.Find("Box/ControlSlider").GetComponent<UISlider>().value;
		mValue = mMin + (long)((mMax - mMin) * (double)value);
		transform.Find("Box/LabelValue").GetComponent<UILabel>().text = BemUtil.FormatCurrency(mValue);
	}

	public void ButtonOkClick()
	{
		if (mValue <= 0)
		{
			ShowToastMessage("Hãy chọn số tiền");
			return;
		}
		long type = mIsBuyIn ? TYPE_BUY_IN : TYPE_CASH_OUT;
		if (mOnXu)
		{
			BemContext.GetInstance().session.PutXu(mValue, type);
		}
		else
		{
			BemContext.GetInstance().session.PutXuVip(mValue, type);
		}
		ClosePopup();
	}

	public void ButtonCloseClick()
	{
		ClosePopup();
	}
}
