/*
 * Fills one row of a friend list from a user record and wires up its buttons. SetUserGameInfo
 * stores the record and writes the name, the online tag, the vip badge and a gender placeholder
 * avatar. It also clears the load flag, so that LoadAvatarImage can later start one download
 * coroutine that replaces the placeholder with a rounded texture. The row's buttons act on the
 * stored record: opening a message panel, asking the session to delete the friend, or handing the
 * record and the downloaded texture to the friend panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CellFriend : MonoBehaviour
{
    /// <summary>
    /// Guards LoadAvatarImage so that each record set by SetUserGameInfo triggers at most one
    /// download attempt.
    /// </summary>
    public bool mIsLoadAvtImage;
    public bem.proto.User protoUser;
    public Texture2D textureAvt;
    public GameObject goAvatar, goVip;

    public void SetPosition(Vector2 vector)
    {
        this.gameObject.transform.localPosition = vector;
    }

    public void SetUserGameInfo(bem.proto.User proto)
    {
        mIsLoadAvtImage = false;
        this.protoUser = proto;
        Transform tfLabelName = this.transform.Find("LabelName");
        Transform tfOnlineStatus = this.transform.Find("SpriteOnlineStatus");

        String username = proto.screenName;
        // A null or empty screen name falls back to the username, and the chosen name is also
        // written back into protoUser.
        if (username == null || username == string.Empty)
        {
            username = proto.username;
            protoUser.screenName = username;
        }

        // Names longer than 13 characters are cut to their first 13, and protoUser keeps the cut
        // form too.
        if (username.Length > 13)
        {
            username = username.Substring(0, 13);
            protoUser.screenName = username;
        }
        int status = proto.online;
        // Only 0 counts as offline; any other value shows the online tag.
        tfOnlineStatus.GetComponent<UISprite>().spriteName = status == 0 ? "tag_offline" : "tag_online";

		BemUtil.SetVip(goVip, proto.god);

        tfLabelName.GetComponent<UILabel>().text = username;

        SetAvatar(proto.gender);
    }

    private void SetAvatar(int gender)
    {
        if (goAvatar == null)
        {
            return;
        }
        // Gender values other than 0, 1 or 2 leave the avatar sprite as it was.
        if (gender == 0)
        {
            goAvatar.GetComponent<UISprite>().spriteName = "avatar_none";
        }
        else if (gender == 1)
        {
            goAvatar.GetComponent<UISprite>().spriteName = "avatar_boy";
        }
        else if (gender == 2)
        {
            goAvatar.GetComponent<UISprite>().spriteName = "avatar_girl";
        }
    }

    public void LoadAvatarImage()
    {
        if (mIsLoadAvtImage)
        {
            return;
        }
        // The flag is set before the checks, so a missing record or an empty avatar address is not
        // retried until SetUserGameInfo clears the flag again.
        mIsLoadAvtImage = true;
        if (protoUser == null)
        {
            return;
        }

        if (protoUser.imgAvatar == null || protoUser.imgAvatar == string.Empty)
        {
            return;
        }
        Transform tfTextureAvt = this.transform.Find("TextureAvatar");
        StartCoroutine(DownloadAndShowAvatar(tfTextureAvt, protoUser.imgAvatar));
    }

    IEnumerator DownloadAndShowAvatar(Transform transform, string urlAvt)
    {
        WWW www = new WWW(urlAvt);
        yield return www;
        byte[] arr = www.bytes;
        // An empty response leaves the placeholder avatar in place.
        if (arr != null && arr.Length > 0)
        {
            // The 200 by 200 size is only a starting size, because LoadImage resizes the texture
            // to the decoded image. The unrounded texture stays in textureAvt for transfers.
            textureAvt = new Texture2D(200, 200);
            textureAvt.LoadImage(arr);
            transform.GetComponent<UITexture>().mainTexture =
                BemUtil.CalculateRoundTexture(textureAvt);
		}
    }

	public void ButtonEmailClick ()
	{
		GameObject goRoot = GameObject.Find("UI Root");
		if (goRoot == null)
		{
			return;
		}
		object obj = Resources.Load("PanelSendMessage", typeof(UnityEngine.Object));
		// Creates the message panel prefab as a child of UI Root and addresses it to this friend's
		// username.
		GameObject goMessage = NGUITools.AddChild(goRoot, (GameObject) obj);
        
		PanelSendMessage panelMsg = goMessage.GetComponent<PanelSendMessage>();
		panelMsg.SetInfo("Nhắn tin:" + protoUser.username, protoUser.username);
	}

    public void ButtonDeleteClick()
    {
        BemContext.GetInstance().session.DeleteFriend(this.protoUser.username);
    }


    public void ButtonTransferCkick()
    {
        GameObject goObj = GameObject.Find("PanelFriend");
        if (goObj != null)
        {
            PanelFriendScript panelFriend = goObj.GetComponent<PanelFriendScript>();
            // textureAvt is still null if the avatar download has not finished or never ran.
            panelFriend.TransferToUser(this.protoUser, this.textureAvt);
        }
    }

}
