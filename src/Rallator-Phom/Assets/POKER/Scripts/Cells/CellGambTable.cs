/*
 * Fills one row of a table list from a GambTable message, a row index and a vip flag. It caches
 * the message, finds named children, and sets the background, lock, play-mode icon, currency icon,
 * id, blind, seat count, progress and status. The row index only drives background striping. The
 * current game code in BemContext decides whether the blind label also shows a buy-in range.
 * SetPosition places the row.
 */
using UnityEngine;

public class CellGambTable : MonoBehaviour {
	public bem.proto.GambTable tableProto;
	public GameObject spriteVip;
	public int mRowIndex = -1;
	
	public void SetPostion(Vector2 vector)
    {
		this.gameObject.transform.localPosition = vector;
	}
	
	public void SetTableInfo(int index,  bem.proto.GambTable proto, bool isVip){
		int tableId = proto.id;
		int maxPlayer = proto.maxPlayer;
		int numPlayer = proto.numPlayer;
		tableProto = proto;
		bool isPlaying = proto.isPlaying == 1;
		bool isLocked = proto.isLocked == 1;
		bool isQuick = proto.isQuick == 1;
		string strBlind = BemUtil.FormatCurrency(proto.blind);

		Transform tfSpriteBgr = this.transform.Find("SpriteBgr");
		Transform tfLabelTableId = this.transform.Find("LabelTableId");
		Transform tfLabelBlind = this.transform.Find("LabelBlind");
		Transform tfLabelNumPlayer = this.transform.Find("LabelNumPlayer");
		Transform tfSpriteLock = this.transform.Find("SpriteLock");
		Transform tfSpriteStatus = this.transform.Find("SpriteStatus");
		Transform tfSpriteQuick = this.transform.Find("SpriteQuick");
		Transform tfProgressNumPlayer = this.transform.Find("ProgressNumPlayer");

		// Even rows get a fully transparent background, so rows 0, 2 and 4 are clear and odd rows
		// keep the prefab colour, giving a striped list.
		if (index % 2 == 0)
        {
			tfSpriteBgr.GetComponent<UISprite>().color = new Color (0, 0, 0, 0);
		}
		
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
			tfSpriteQuick.gameObject.GetComponent<UISprite>().spriteName = "play_normal";
		}
        else
        {
			tfSpriteQuick.gameObject.GetComponent<UISprite>().spriteName = "play_quick";
		}
	
		// Vip tables show the chip icon and others the coin icon. spriteVip is read directly, so
		// it must be assigned on the component.
		if (isVip) {
			spriteVip.GetComponent<UISprite>().spriteName = "home_icon_chip";
		} else {
			spriteVip.GetComponent<UISprite>().spriteName = "home_icon_coin";
		}

		tfLabelTableId.GetComponent<UILabel>().text = (tableId + 1) + "";
		// Only game codes containing "xito" add a second line with the 20x and 400x buy-in range.
		// For example, blind 100 gives 2000/40000 before formatting.
		if (BemContext.GetInstance ().mInfo.currentGameCode.Contains ("xito")) {
			tfLabelBlind.GetComponent<UILabel>().text = strBlind + "\n" + BemUtil.FormatCurrencyAndRoundUp((20L * proto.blind), 1000) + "/" + BemUtil.FormatCurrencyAndRoundUp((400L * proto.blind), 1000);
		} else {
			tfLabelBlind.GetComponent<UILabel>().text = strBlind;
		}
		tfLabelNumPlayer.GetComponent<UILabel>().text = string.Format("{0}/{1}", numPlayer, maxPlayer);
		// Stays at a full bar when maxPlayer is zero or less, avoiding a division by zero.
		float per = 1;
		if (maxPlayer > 0)
        {
			per = ((float) numPlayer) / maxPlayer;
		}
		tfProgressNumPlayer.GetComponent<UIProgressBar>().value = per;
		// Playing tables set the status icon to lobby_run.
		if (isPlaying)
        {
			tfSpriteStatus.GetComponent<UISprite>().spriteName = "lobby_run";
		}
	}
}
