/*
 * Fills one VIP ranking row for a User: SetUserGameInfo writes rank, name, online and gender tags,
 * clears the star sprite and lights a number of VIP sprites that drops as rank grows.
 * LoadAvatarImage is separate and downloads the avatar once per SetUserGameInfo call into
 * TextureAvatar, reshaped by BemUtil.CalculateTexture.
 */
using UnityEngine;
using System.Collections;
using bem.proto;

public class CellTopVip : MonoBehaviour 
{
	public bool mIsLoadAvtImage = false;
	public User protoUser = null;
	
	public Texture2D mTextureAvt;
	
	public void SetPosition(Vector2 vector)
	{
		gameObject.transform.localPosition = vector;
	}
	
	public void SetUserGameInfo(User proto, int count)
	{
		mIsLoadAvtImage = false;
		protoUser = proto;
		
		Transform tfSpriteGender = transform.Find("SpriteGender");
		Transform tfLabelName = transform.Find("LabelName");
	    Transform tfLabelIndex = transform.Find("LabelIndex");
	    
	    Transform tfLabelOnlinestatus = transform.Find("SpriteOnlineStatus");
	    Transform tfSpriteStar = transform.Find("SpriteStar");
	    
		int gender = proto.gender;
	    string screenName = proto.screenName;
		
		if(screenName == null || screenName == string.Empty)
		{
			screenName = proto.username;
		}
		
		// Names longer than 13 characters are cut to their first 13.
		if(screenName.Length > 13)
		{
			screenName = screenName.Substring(0, 13);
		}
		
		int online = proto.online;
		
		int vip = proto.god;
		
		tfLabelIndex.GetComponent<UILabel>().text = (count+1).ToString();
		
		tfLabelOnlinestatus.GetComponent<UISprite>().spriteName = online==0?"tag_offline":"tag_online";
		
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
		
		tfSpriteStar.GetComponent<UISprite>().spriteName = string.Empty;
		
		tfLabelName.GetComponent<UILabel>().text = screenName;
		
		Transform[] tfVip = new Transform[]{
			transform.Find("SpriteVip1"), transform.Find("SpriteVip2"), transform.Find("SpriteVip3"), transform.Find("SpriteVip4"), transform.Find("SpriteVip5")
		};
		
		GameObject[] goVip = new GameObject[]{
			tfVip[0].gameObject, tfVip[1].gameObject, tfVip[2].gameObject, tfVip[3].gameObject, tfVip[4].gameObject
		};
		
		// temp counts down from 5 - count, so the first 5 - count sprites stay on: count 0 shows
		// all five, count 2 shows three, count 5 or more shows none.
		int temp = goVip.Length - count;
		
		for(int i = 0; i < goVip.Length; i++)
		{
			if(temp > 0)
			{
				goVip[i].SetActive(true);	
			}
			else
			{
				goVip[i].SetActive(false);
			}
			
			temp --;
		}
	}
	
	
	
	/// <summary>
	/// Unlike the leaderboard row, this sets no placeholder; it returns early once tried, with no
	/// user, or with no avatar URL.
	/// </summary>
	public void LoadAvatarImage()
	{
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
	
	IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt)
	{
		WWW www = new WWW(urlAvt);

		yield return www;

		byte[] arr  = www.bytes;

		// Only a non-empty response replaces the texture; CalculateTexture receives fixed
		// arguments 200, 200, 100, 100, 100 alongside the loaded image.
		if(arr != null && arr.Length > 0)
		{	
			mTextureAvt = new Texture2D(200,200);
		
			mTextureAvt.LoadImage(arr);
		
			transform.GetComponent<UITexture>().mainTexture = BemUtil.CalculateTexture(200,200,100,100,100, mTextureAvt);
		}
	}
}
