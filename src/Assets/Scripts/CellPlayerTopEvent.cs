/*
 * Fills one leaderboard row for a User and fetches its avatar. SetUserGameInfo resets the download
 * flag, stores the user and writes rank, name, online tag, gender tag, star count, level and
 * win/loss text, then calls LoadAvatarImage. That method first sets a gender-based placeholder
 * through SetAvatar, then starts the DownloadAndShowAvatar coroutine once until SetUserGameInfo
 * resets mIsLoadAvtImage.
 */
using UnityEngine;
using System.Collections;
using bem.proto;

public class CellPlayerTopEvent : MonoBehaviour 
{
	/// <summary>
	/// Set once a download has been tried for protoUser; SetUserGameInfo clears it so a newly
	/// assigned user can load.
	/// </summary>
	public bool mIsLoadAvtImage = false;
	public User protoUser = null;
	
	public Texture2D mTextureAvt;
	public GameObject goVip;
	
	public void SetPosition(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetUserGameInfo(User proto, int count)
	{
		mIsLoadAvtImage = false;
		protoUser = proto;
		
		Transform tfBgr = transform.Find("SpriteBgr");
		Transform tfSpriteGender = transform.Find("SpriteGender");
	    Transform tfLabelLevel = transform.Find("LabelLevel");
	    Transform tfLabelStt = transform.Find("LabelStt");
	    Transform tfLabelLoose = transform.Find("LabelLoose");
	    Transform tfLabelName = transform.Find("LabelName");
	    Transform tfLabelIndex = transform.Find("LabelIndex");
	    Transform tfLabelEvent = transform.Find("LabelEvent");
		
	    Transform tfLabelOnlinestatus = transform.Find("SpriteOnlineStatus");
	    
		int gender = proto.gender;
	    string screenName = proto.screenName;
		
		// A null or empty screen name falls back to username; the result is then cut to 13
		// characters, so a 16-letter name keeps its first 13.
		if(screenName == null || screenName == string.Empty)
		{
			screenName = proto.username;
		}
		
		if(screenName.Length > 13)
		{
			screenName = screenName.Substring(0, 13);
		}
		
		int online = proto.online;
		
		int vip = proto.god;
		
		BemUtil.SetVip(goVip, vip);
		
		// count is zero-based: count 0 shows rank "1".
		tfLabelIndex.GetComponent<UILabel>().text = (count+1).ToString();
		
		// Online 0 picks the offline tag; any other value shows online.
		tfLabelOnlinestatus.GetComponent<UISprite>().spriteName = online==0?"tag_offline":"tag_online";
		
		if(count %2== 1)
		{
			tfBgr.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);	
		}
		
		if(gender == 0)
		{	
			tfSpriteGender.gameObject.SetActive(false);
		}
		else if(gender == 1)
		{
			tfSpriteGender.GetComponent<UISprite>().spriteName = "tag_boy";
		}
		else
		{	
			tfSpriteGender.GetComponent<UISprite>().spriteName = "tag_girl";
		}
		
		// The event label is written only for a positive star count; otherwise it keeps its
		// current text.
		if(proto.star > 0)
		{
			tfLabelEvent.GetComponent<UILabel>().text = proto.star+string.Empty;
		}
		
		tfLabelName.GetComponent<UILabel>().text = screenName;
		Debug.Log("player level = " + proto.level);
		// Level 0 blanks the label; level 5 shows "Level 5".
		tfLabelLevel.GetComponent<UILabel>().text = proto.level == 0 ? string.Empty : "Level " + proto.level;
		tfLabelStt.GetComponent<UILabel>().text = "Thắng\n" + BemUtil.FormatCurrency(proto.winMatch);
		tfLabelLoose.GetComponent<UILabel>().text = "Thua\n" + BemUtil.FormatCurrency(proto.looseMatch);
		
		LoadAvatarImage();
	}
	
	public void LoadAvatarImage()
	{
		SetAvatar();
		
		// SetAvatar above runs on every call, while the download below runs only once per flag
		// reset.
		if(mIsLoadAvtImage)
		{
			return;
		}
		mIsLoadAvtImage = true;
		
		if(protoUser == null)
		{
			return;
		}
		
		if(protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty)
		{
			return;
		}
		
		Transform tf = transform.Find("TextureAvatar");
		
		StartCoroutine(DownloadAndShowAvatar(tf, protoUser.imgAvatar));
	}
	
	 
	
	void SetAvatar()
	{
		Transform tfGoAvatar = transform.Find("SpriteAvatar");
		
		Debug.Log("gender =" + protoUser.username + "  " + protoUser.gender + "   goAvatar =" + (tfGoAvatar == null ? "null" : "not null"));
		
		if(tfGoAvatar == null)
		{
			return;
		}	
		
		if(protoUser.gender == 0)
		{
			tfGoAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
		}
		else if(protoUser.gender == 1)
		{
			tfGoAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
		}
		else if(protoUser.gender == 2)
		{
			tfGoAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
			
			Debug.Log("gender girl");
		}
		
	}
	
	IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt)
	{
		WWW www = new WWW(urlAvt);

		yield return www;

		byte[] arr  = www.bytes;

		// An empty response leaves the placeholder sprite in place; LoadImage replaces the 200x200
		// size with the image's own dimensions.
		if(arr != null && arr.Length > 0)
		{	
			mTextureAvt = new Texture2D(200,200);
		
			mTextureAvt.LoadImage(arr);
		
			transform.GetComponent<UITexture>().mainTexture = BemUtil.CalculateRoundTexture(mTextureAvt);
		}
	}
}
