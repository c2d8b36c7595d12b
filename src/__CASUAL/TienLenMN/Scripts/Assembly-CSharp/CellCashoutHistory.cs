/*
 * Fills in one row of a cashout-history list. SetData looks up four child labels by name and sets
 * the status text and colour from the status code. It converts the millisecond timestamp to a
 * local date string and builds the content line from the issuer's display name and the formatted
 * amount. GetNameByIssuer finds that display name in a flat shared list where each issuer code is
 * followed by its name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CellCashoutHistory : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetData(int index, long time, string issuer, long value, long stt)
	{
		Transform objIndex = transform.Find ("LabelIndex");
		Transform objStatus = transform.Find ("LabelStatus");
		Transform objContent = transform.Find ("LabelContent");
		Transform objTime = transform.Find ("LabelTime");

		// Only codes 0, 1 and 2 are handled; any other value leaves the status label with whatever
		// text and colour it already had.
		if (stt == 0) {
			objStatus.GetComponent<UILabel>().text = "Chờ duyệt";
			objStatus.GetComponent<UILabel>().color = Color.yellow;
		} else if (stt == 1) {
			objStatus.GetComponent<UILabel>().text = "Đã duyệt";
			objStatus.GetComponent<UILabel>().color = Color.green;
		} else if (stt == 2) {
			objStatus.GetComponent<UILabel>().text = "Từ chối";
			objStatus.GetComponent<UILabel>().color = Color.red;
		}

		Debug.Log ("time cashout =" + time);
		DateTime dt = FromMS (time);
		string strTime = dt.ToString ("HH:mm - dd/MM/yyyy");

		// Appending string.Empty turns the int into its decimal text, e.g. 3 becomes "3".
		objIndex.GetComponent<UILabel>().text = index + string.Empty;
		objContent.GetComponent<UILabel>().text = "Thẻ " + GetNameByIssuer (issuer)+ " - " + BemUtil.FormatCurrencyAndRoundUp (value);
		objTime.GetComponent<UILabel>().text =  strTime ;
	}

	private DateTime FromMS(long milliSec)
	{
		// Treats the value as milliseconds since 1970-01-01; ToLocalTime reads this
		// unspecified-kind DateTime as UTC, so 86400000 becomes 1970-01-02 00:00 UTC shifted to
		// the device's zone.
		DateTime time = new DateTime(1970,1,1);
		TimeSpan ttime = TimeSpan.FromMilliseconds(milliSec);
		return time.Add(ttime).ToLocalTime();
	}

	private string  GetNameByIssuer(string name)
	{
		List<string> lstIssuer = BemContext.GetInstance ().lstCashoutIssuer;
		for (int i = 0; i < lstIssuer.Count; i++) {
			if(lstIssuer[i].Equals(name))
			{
				// The list holds pairs in sequence, code then name, so the name is the element
				// right after the matched code; when nothing matches, the result is an empty
				// string.
				return lstIssuer[i+1];
			}
		}
		return string.Empty;
	}
}
