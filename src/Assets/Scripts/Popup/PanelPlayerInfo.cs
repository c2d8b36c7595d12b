/*
 * Popup showing another player's profile, filled either from an in-game BasePlayer or from a User
 * proto, and offering friend, kick and emote actions. The SetPlayerInfo overload used decides
 * whether mPlayer or mUserProto is set, and the buttons read those fields, so SetPlayerInfo must
 * run before any click. Each action button builds an "Action_N_start@" text with the target's
 * username, hands it to the optional local callback, sends it as chat through the session and
 * closes. Actions 2, 4, 6 and 7 first require the local user's VIP level to be above zero.
 */
using UnityEngine;
using bem.proto;
using System;
public class PanelPlayerInfo : PopupBase {
	public delegate void PanelChatDelegate(string msg);
	//bien toan cuc
	private BasePlayer mPlayer;
	private User mUserProto;
	public GameObject goMakeFriend;
	public GameObject btnKick;
	public GameObject goVip;
	/// <summary>
	/// Receives each action message just before it is sent as chat, so the owner can react locally;
	/// may be null.
	/// </summary>
	public PanelChatDelegate callback;
	/// <summary>
	/// Target's username, set by either SetPlayerInfo overload and appended to every action
	/// message.
	/// </summary>
	string username = string.Empty;
	static float mLastTimeSendMakeFriend = 0;
	public void SetPlayerInfo(BasePlayer player, bool amIHost, Texture2D textureAvt){
		UILabel usernameLabel = transform.Find ("Box/LabelName").GetComponent<UILabel>();
		UILabel goldLabel = transform.Find ("Box/LabelKoin").GetComponent<UILabel>();
		UILabel chipLabel = transform.Find ("Box/LabelChip").GetComponent<UILabel>();
		UILabel playingLabel = transform.Find ("Box/LabelPlaying").GetComponent<UILabel>();

		// The kick button is only ever hidden here, so for a host it keeps whatever active state
		// it already had.
		if (!amIHost) {
			btnKick.SetActive(false);		
		}
		mPlayer = player;
		username = mPlayer.username;
		string tempScreenName = player.screenName;
		// A null or empty screen name falls back to the username.
		if (tempScreenName == null || tempScreenName == string.Empty){
			tempScreenName = player.username;
		}
		usernameLabel.text = tempScreenName;
		Debug.Log ("Balance Chip =" + player.balanceChip);

		goldLabel.text = BemUtil.FormatCurrency (player.balance);
		chipLabel.text = BemUtil.FormatCurrency(player.balanceChip);

		// The game named here comes from the local user's context, not from the player object.
		playingLabel.text = "Đang chơi: " + BemUtil.GetGameTitleFromCode(BemContext.GetInstance().mInfo.currentGameCode);

		if (textureAvt != null) {
			UITexture uiTexture = transform.Find ("Box/TextureAvt").GetComponent<UITexture> ();
			// The texture is rounded by CalculateRoundTexture before display; with a null texture
			// the existing texture stays.
			uiTexture.mainTexture = BemUtil.CalculateRoundTexture(textureAvt);
		}
		BemUtil.SetVip (goVip, player.vipLevel);
		SetAvatar (player.gender);
		// In VIP play the gold label and its icon are hidden, leaving the chip label.
		if (BemUtil.IsPlayingVip ()) {
			transform.Find ("Box/LabelKoin").gameObject.SetActive(false);
			transform.Find ("Box/SpriteKoin").gameObject.SetActive(false);
		}
	}
	public void HideBtnMakeFriend(){
		goMakeFriend.SetActive (false);
	}
	public void SetPlayerInfo(User proto, Texture2D textureAvt){
		UILabel usernameLabel = transform.Find ("Box/LabelName").GetComponent<UILabel>();
		UILabel goldLabel = transform.Find ("Box/LabelKoin").GetComponent<UILabel>();
		UILabel vipLabel = transform.Find ("Box/LabelVip").GetComponent<UILabel>();
		UILabel chipLabel = transform.Find ("Box/LabelChip").GetComponent<UILabel>();
		UILabel playingLabel = transform.Find ("Box/LabelPlaying").GetComponent<UILabel>();
		// Presence priority: a non-empty game name wins, then online == 1, otherwise offline.
		// gameName must not be null, since Equals is called on it.
		if (!proto.gameName.Equals(string.Empty)) {
			playingLabel.text =  "Đang chơi: " + BemUtil.GetGameTitleFromCode(proto.gameName);
		} else if (proto.online == 1) {
			playingLabel.text = "Đang online";
		} else {
			playingLabel.text = "Đang offline";
		}
		// The VIP badge comes from proto.god here, whereas the BasePlayer overload uses vipLevel.
		BemUtil.SetVip (goVip, proto.god);
		SetAvatar (proto.gender);
		// Kick is always hidden for a proto-filled panel; KickPlayer below only acts on mPlayer
		// anyway.
		btnKick.SetActive(false);

		mUserProto = proto;
		username = mUserProto.username;
		string tempScreenName = proto.screenName;
		if (tempScreenName == null || tempScreenName == string.Empty){
			tempScreenName = proto.username;
		}

		usernameLabel.text = tempScreenName;
		
		goldLabel.text = BemUtil.FormatCurrency (proto.balance);	
		// For this source the chip label shows balancevip.
		chipLabel.text = BemUtil.FormatCurrency(proto.balancevip);
		
		if (textureAvt != null) {
			UITexture uiTexture = transform.Find ("Box/TextureAvt").GetComponent<UITexture> ();
			uiTexture.mainTexture = BemUtil.CalculateRoundTexture(textureAvt);
		}
	}
	/// <summary>
	/// Gender 0, 1 and 2 map to the none, boy and girl sprites; other values, or a missing
	/// SpriteAvatar child, leave the sprite unchanged.
	/// </summary>
	void SetAvatar(int gender){
		Transform spriteAvatar = transform.Find("Box/SpriteAvatar");
		if (spriteAvatar == null){
			return;		
		}
		if (gender == 0) {			
			spriteAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
		} else if (gender == 1) {
			spriteAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
		} else if (gender == 2) {
			spriteAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
			Debug.Log("gender girl");
		}
	}
	/// <summary>
	/// Overload without an avatar texture, so the current texture is kept.
	/// </summary>
	public void SetPlayerInfo(BasePlayer player, bool amIHost){
		SetPlayerInfo (player, amIHost, null);
	}
	// su kien button
	public void ButtonCloseClick(){
		ClosePopup ();
	}
	// make friend

	public void ButtonMakeFriendClick(){

		// mPlayer is checked first, so if both sources were set the BasePlayer's username wins.
		if (mPlayer != null) {
			BemContext.GetInstance ().session.MakeFriend (mPlayer.username);
		} else if (mUserProto != null){
			BemContext.GetInstance ().session.MakeFriend (mUserProto.username);		
		}
		ClosePopup ();
	}
	public void ButtonKickClick(){
		// Kicking needs a BasePlayer; for a proto-filled panel this only closes the popup.
		if (mPlayer != null) {
			BemContext.GetInstance().session.KickPlayer(mPlayer.username);
		}
		ClosePopup ();
	}
	public void ButtonAction_1_Click(){
		// Action 1 has no VIP check; the callback gets the same text that then goes to the session
		// as chat.
		string msg = "Action_1_start@"+username;
		if (callback != null) {
			callback(msg);
		}
		BemContext.GetInstance().session.SendChatMessage(msg);
		ClosePopup();
	}

	public void ButtonAction_2_Click(){
        // Without VIP the user sees a toast and the popup closes; neither the callback nor the
        // chat message is sent.
        if (!checkvip())
        {
            ShowToastMessage("Lên VIP để sử dụng bạn nhé!");
            ClosePopup();
            return;
        }
		string msg = "Action_2_start@"+username;
		Debug.Log ("chat = " + (callback == null ? "null" : "not null"));
		if (callback != null) {
			callback(msg);
		}
		BemContext.GetInstance().session.SendChatMessage(msg);
		ClosePopup();
	}

	public void ButtonAction_3_Click(){
		string msg = "Action_3_start@"+username;
		Debug.Log ("chat = " + (callback == null ? "null" : "not null"));
		if (callback != null) {
			callback(msg);
		}
		BemContext.GetInstance().session.SendChatMessage(msg);
		ClosePopup();
	}

	public void ButtonAction_4_Click(){
        if (!checkvip())
        {
            ShowToastMessage("Lên VIP để sử dụng bạn nhé!");
            ClosePopup();
            return;
        }
		string msg = "Action_4_start@"+username;
		Debug.Log ("chat = " + (callback == null ? "null" : "not null"));
		if (callback != null) {
			callback(msg);
		}
		BemContext.GetInstance().session.SendChatMessage(msg);
		ClosePopup();
	}

	public void ButtonAction_5_Click(){
		string msg = "Action_5_start@"+username;
		Debug.Log ("chat = " + (callback == null ? "null" : "not null"));
		if (callback != null) {
			callback(msg);
		}
		BemContext.GetInstance().session.SendChatMessage(msg);
		ClosePopup();
	}

	public void ButtonAction_6_Click(){
        if (!checkvip())
        {
            ShowToastMessage("Lên VIP để sử dụng bạn nhé!");
            ClosePopup();
            return;
        }
		string msg = "Action_6_start@"+username;
		Debug.Log ("chat = " + (callback == null ? "null" : "not null"));
		if (callback != null) {
			callback(msg);
		}
		BemContext.GetInstance().session.SendChatMessage(msg);
		ClosePopup();
	}
	
	public void ButtonAction_7_Click(){
                if (!checkvip())
        {
            ShowToastMessage("Lên VIP để sử dụng bạn nhé!");
            ClosePopup();
            return;
        }
		string msg = "Action_7_start@"+username;
		Debug.Log ("chat = " + (callback == null ? "null" : "not null"));
		if (callback != null) {
			callback(msg);
		}
		BemContext.GetInstance().session.SendChatMessage(msg);
		ClosePopup();
	}

    /// <summary>
    /// True only when the local user's vipLevel is above zero; the target player's VIP level plays
    /// no part.
    /// </summary>
    private bool checkvip()
    {
        if (BemContext.GetInstance().mInfo.vipLevel>0)
        {
            return true;
        }
        return false;
    }
}
