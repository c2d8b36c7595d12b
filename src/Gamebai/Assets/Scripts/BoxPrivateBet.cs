using UnityEngine;

// The side-bet box (cược biên) beside another player's seat at a Ba cây chương table (objects BoxPrivateBet2..9):
// an offer button, or the amount waiting for an answer, or an incoming offer to accept, or the agreed amount.
public class BoxPrivateBet : MonoBehaviour
{
	public delegate void ButtonPBetClickDelegate(long cPos);
	public delegate void ButtonPConfirmClickDelegate(long cPos);

	public int clientPos;
	public bool confirmed;
	public GameObject ButtonBet;
	public GameObject ButtonConfirm;
	public UILabel LabelMoney;

	ButtonPBetClickDelegate mBetCallback;
	ButtonPConfirmClickDelegate mConfirmCallback;

	void Start()
	{
		UIEventListener.Get(ButtonBet).onClick = go => ButtonBetClick();
		UIEventListener.Get(ButtonConfirm).onClick = go => ButtonConfirmClick();
	}

	public void SetPBetCallback(ButtonPBetClickDelegate callback)
	{
		mBetCallback = callback;
	}

	public void SetPBetConfirmCallback(ButtonPConfirmClickDelegate callback)
	{
		mConfirmCallback = callback;
	}

	// Offer a side bet to this player.
	public void ShowBoxBet()
	{
		Show(true, false, "Cược biên");
	}

	// My offer, waiting for the other player.
	public void ShowBoxWait(long money)
	{
		Show(false, false, "Chờ " + BemUtil.FormatCurrency(money));
	}

	// The other player offers: accept?
	public void ShowBoxConfirm(long money)
	{
		Show(false, true, "Nhận " + BemUtil.FormatCurrency(money));
	}

	public void ShowBoxConfirmed(long money)
	{
		Show(false, false, BemUtil.FormatCurrency(money));
	}

	void Show(bool bet, bool confirm, string text)
	{
		gameObject.SetActive(true);
		ButtonBet.SetActive(bet);
		ButtonConfirm.SetActive(confirm);
		LabelMoney.text = text;
	}

	public void ButtonBetClick()
	{
		if (mBetCallback != null)
		{
			mBetCallback(clientPos);
		}
	}

	public void ButtonConfirmClick()
	{
		ButtonConfirm.SetActive(false);
		if (mConfirmCallback != null)
		{
			mConfirmCallback(clientPos);
		}
	}
}
