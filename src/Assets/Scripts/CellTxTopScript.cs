/*
 * Fills one ranking row: SetData writes the index, the screen name and the BemUtil-formatted money
 * into child labels found by name, all of which must exist.
 */
using UnityEngine;

public class CellTxTopScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetData(long index, string screename, long money) {
        var labelIndex = this.transform.Find("LabelIndex");
        var labelName = this.transform.Find("LabelName");
        var labelMoney = this.transform.Find("LabelMoney");

        labelIndex.GetComponent<UILabel>().text = index + "";
        labelName.GetComponent<UILabel>().text = screename;
        labelMoney.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp(money);
    }


}
