/*
 * Fills one poker table row from a GambTable message. SetTableInfo stores the message and looks up
 * named child objects. It toggles the lock and quick icons and writes the id, blinds, buy-in range
 * and seat count into labels. SetPostion only places the row inside its parent, so the two methods
 * can be called in either order.
 */
using UnityEngine;

public class CellGambPokerTable : MonoBehaviour {
	public bem.proto.GambTable tableProto;
	public int mRowIndex = -1;

	public void SetPostion(Vector2 vector)
    {
		this.gameObject.transform.localPosition = vector;
	}
	public void SetTableInfo(bem.proto.GambTable proto){
		int tableId = proto.id;
		int maxPlayer = proto.maxPlayer;
		int numPlayer = proto.numPlayer;
		tableProto = proto;
		bool isPlaying = proto.isPlaying == 1;
		bool isLocked = proto.isLocked == 1;
		bool isQuick = proto.isQuick == 1;
		string strBlind = BemUtil.FormatCurrency(proto.blind);
		
		Transform tfLabelTableId = this.transform.Find("LabelTableId");
		Transform tfLabelBlind = this.transform.Find("LabelBlind");
		Transform tfLabelMinMax = this.transform.Find("LabelMinMax");
		Transform tfLabelNumPlayer = this.transform.Find("LabelNumPlayer");
		Transform tfSpriteLock = this.transform.Find("SpriteLock");
		Transform tfSpriteQuick = this.transform.Find("SpriteQuick");
		Transform tfProgressNumPlayer = this.transform.Find("ProgressNumPlayer");
		
		if (!isLocked)
        {
			tfSpriteLock.gameObject.SetActive(false);
		}
        else
        {
			tfSpriteLock.gameObject.SetActive(true);
		}
		
		if (!isQuick)
        {
			tfSpriteQuick.gameObject.SetActive(false);
		}
        else
        {
			tfSpriteQuick.gameObject.SetActive(true);
		}
		
		// Displayed id is one-based: a proto id of 0 shows as 1.
		tfLabelTableId.GetComponent<UILabel>().text = (tableId + 1) + "";
		// The label shows the blind and double the blind. The 1L and 2L factors make the products
		// long, so a large int blind cannot overflow before formatting. For example, blind 500
		// gives 500 and 1000, which are then rounded with step 1000 by the helper.
		tfLabelBlind.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp((1L * proto.blind), 1000) + " / " + BemUtil.FormatCurrencyAndRoundUp((2L * proto.blind), 1000);
		// Buy-in range is 20 and 400 times the blind, computed in long. Blind 100 gives 2000 /
		// 40000 before formatting.
		tfLabelMinMax.GetComponent<UILabel>().text = BemUtil.FormatCurrencyAndRoundUp((20L * proto.blind), 1000) + " / " + BemUtil.FormatCurrencyAndRoundUp((400L * proto.blind), 1000);
		tfLabelNumPlayer.GetComponent<UILabel>().text = string.Format("{0}/{1}", numPlayer, maxPlayer);
		// Defaults to a full bar so that a table reporting zero or negative max players never
		// divides by zero.
		float per = 1;
		if (maxPlayer > 0)
        {
			per = ((float) numPlayer) / maxPlayer;
		}
		tfProgressNumPlayer.GetComponent<UIProgressBar>().value = per;
		// Playing tables swap the bar fill to the bar_line_full sprite.
		if (isPlaying)
        {
			Transform childSprite = this.transform.Find("ProgressNumPlayer/SpriteForeground");
			childSprite.GetComponent<UISprite>().spriteName = "bar_line_full";
		}

		Debug.Log ("---update table info =" + tableId + "||" + numPlayer);
	}
}
