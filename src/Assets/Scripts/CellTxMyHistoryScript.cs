/*
 * Fills one history row from a TaixiuMyHistory record. SetData finds seven child labels by name
 * and writes the record into them, turning the millisecond time into local time with FromMS and
 * passing the three money amounts through BemUtil.
 */
using UnityEngine;

public class CellTxMyHistoryScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetData(TaixiuMyHistory h) {
        // Transform.Find returns null when no child has that name, so all seven children must
        // exist or the GetComponent calls below throw.
        var labelIndex = this.transform.Find("LabelIndex");
        var labelTime = this.transform.Find("LabelTime");
        var labelBet = this.transform.Find("LabelBet");
        var labelResult = this.transform.Find("LabelResult");
        var labelMoneyBet = this.transform.Find("LabelMoneyBet");
        var labelRefund = this.transform.Find("LabelRefund");
        var labelReceive = this.transform.Find("LabelReceive");

        var d = FromMS(h.time);
        var s = d.ToString("HH:mm - dd/MM/yyyy");

        labelIndex.GetComponent<UILabel>().text = h.count + "";
        labelTime.GetComponent<UILabel>().text = s;
        labelBet.GetComponent<UILabel>().text = h.bet;
        labelResult.GetComponent<UILabel>().text = h.result;
        // The three money columns pass 1000 as a second argument, unlike the single-argument call
        // in the top-list cell.
        labelMoneyBet.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(h.betmoney, 1000);
        labelRefund.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(h.refund, 1000);
        labelReceive.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(h.diffmoney, 1000);
    }

    System.DateTime FromMS(long milliSec)
    {
        // The epoch value has an unspecified kind, which ToLocalTime treats as UTC, so 0 ms yields
        // the epoch itself shifted to the device's time zone.
        System.DateTime date = new System.DateTime(1970, 1, 1);
        System.TimeSpan timeValue = System.TimeSpan.FromMilliseconds(milliSec);
        return date.Add(timeValue).ToLocalTime();
    }


}
