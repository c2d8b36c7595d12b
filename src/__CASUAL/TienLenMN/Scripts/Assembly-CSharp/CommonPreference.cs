/*
 * Wraps Unity PlayerPrefs behind one lazily created shared instance, giving each saved setting its
 * own key. Boolean settings are stored as the ints 1 and 0. Each default server takes up four
 * keys, and it reads back as null unless both a host and a non-zero port were saved. Every getter
 * falls back to a fixed default when its key was never written, so callers get a value even on
 * first launch.
 */
using System;
using UnityEngine;

public class CommonPreference
{
	/// <summary>
	/// Flag values for the boolean settings; when reading, any stored int other than VALUE_ON
	/// counts as off.
	/// </summary>
	private const int VALUE_ON = 1;
	private const int VALUE_OFF = 0;

	private const string KEY_TOPUP = "key_topup";
	private const string KEY_SOUND = "key_sound";
	private const string KEY_VIBRATION = "key_vibration";
	private const string KEY_RECEIVE_MSG = "key_receive_msg";

	private const string KEY_USERNAME = "key_username";
	private const string KEY_PASSWORD = "key_password";

	private const string KEY_CONFIG_VERSION = "key_config_vs";
	private const string KEY_SUPPORT_PHONES = "key_support_phone";
	private const string KEY_URL_ERROR_FB = "key_fb_error";
	private const string KEY_URL_PREFIX_AVATAR = "key_pfx_avt";

	private const string KEY_USERID_FB = "key_usid_fb";
	private const string KEY_USERID_QUICK = "key_usid_quick";
	private const string KEY_PASS_FB = "key_pass_fb";

	private const string KEY_SRV_DEFAULT_1_IP = "key_srv_default_1_ip";
	private const string KEY_SRV_DEFAULT_1_PORT = "key_srv_default_1_port";
	private const string KEY_SRV_DEFAULT_1_NAME = "key_srv_default_1_name";
	private const string KEY_SRV_DEFAULT_1_ID = "key_srv_default_1_id";
	private const string KEY_SRV_DEFAULT_2_IP = "key_srv_default_2_ip";
	private const string KEY_SRV_DEFAULT_2_PORT = "key_srv_default_2_port";
	private const string KEY_SRV_DEFAULT_2_NAME = "key_srv_default_2_name";
	private const string KEY_SRV_DEFAULT_2_ID = "key_srv_default_2_id";

	private CommonPreference () {}
	
	/// <summary>
	/// Created on the first GetInstance call; the private constructor makes that call the only way
	/// to obtain an instance.
	/// </summary>
	private static CommonPreference mInstance = null;
	public static CommonPreference GetInstance()
	{
		if(mInstance ==   null)
			mInstance = new CommonPreference();
		return mInstance;
	}

	/// <summary>
	/// Writes host, port, name and id under four separate keys; GetServerDefault_1 reads back the
	/// same four.
	/// </summary>
	public void SaveServerDefault_1(ServerInfo si)
	{
		PlayerPrefs.SetString(KEY_SRV_DEFAULT_1_IP,si.mHost);
		PlayerPrefs.SetInt(KEY_SRV_DEFAULT_1_PORT,si.mPort);
		PlayerPrefs.SetString(KEY_SRV_DEFAULT_1_NAME,si.mServerName);
		PlayerPrefs.SetInt(KEY_SRV_DEFAULT_1_ID,si.mServerId);
	}

	public void SaveServerDefault_2(ServerInfo si)
	{
		PlayerPrefs.SetString(KEY_SRV_DEFAULT_2_IP,si.mHost);
		PlayerPrefs.SetInt(KEY_SRV_DEFAULT_2_PORT,si.mPort);
		PlayerPrefs.SetString(KEY_SRV_DEFAULT_2_NAME,si.mServerName);
		PlayerPrefs.SetInt(KEY_SRV_DEFAULT_2_ID,si.mServerId);
	}

	public ServerInfo GetServerDefault_1()
	{
		string host = PlayerPrefs.GetString(KEY_SRV_DEFAULT_1_IP,string.Empty);
		int port = PlayerPrefs.GetInt(KEY_SRV_DEFAULT_1_PORT,0);
		string name = PlayerPrefs.GetString(KEY_SRV_DEFAULT_1_NAME,string.Empty);
		int id = PlayerPrefs.GetInt(KEY_SRV_DEFAULT_1_ID,0);

		// A missing host or port 0 means no usable server was saved, so null is returned instead
		// of a half-filled ServerInfo; name and id alone do not count.
		if(host.Equals(string.Empty) || port == 0)
			return null;
		// The name and id fall back to empty and 0 when they were never saved.
		return new ServerInfo (host,port,id,name,0);
	}

	public ServerInfo GetServerDefault_2()
	{
		string host = PlayerPrefs.GetString(KEY_SRV_DEFAULT_2_IP,string.Empty);
		int port = PlayerPrefs.GetInt(KEY_SRV_DEFAULT_2_PORT,0);
		string name = PlayerPrefs.GetString(KEY_SRV_DEFAULT_2_NAME,string.Empty);
		int id = PlayerPrefs.GetInt(KEY_SRV_DEFAULT_2_ID,0);

		// Same rule as the first default server: no host or port 0 returns null.
		if(host.Equals(string.Empty) || port == 0)
			return null;
		return new ServerInfo (host,port,id,name,0);
	}

	public void SaveUsername(string usn)
	{
		PlayerPrefs.SetString(KEY_USERNAME,usn);
	}

	public string GetUsername()
	{
		return PlayerPrefs.GetString(KEY_USERNAME,string.Empty);
	}

	public void SavePassword(string pwd)
	{
		PlayerPrefs.SetString(KEY_PASSWORD,pwd);
	}

	public string GetPassword()
	{
		return PlayerPrefs.GetString(KEY_PASSWORD,string.Empty);
	}

	public void SaveSoundSetting(bool soundOn)
	{
		PlayerPrefs.SetInt(KEY_SOUND, soundOn?VALUE_ON:VALUE_OFF);
	}

	public bool GetSoundSetting()
	{
		// Sound is on by default: with no stored key the result is 1, which gives true.
		int value = PlayerPrefs.GetInt(KEY_SOUND, VALUE_ON);
		return value == VALUE_ON;
	}

	public void SaveVibrationSetting(bool vOn)
	{
		PlayerPrefs.SetInt(KEY_VIBRATION, vOn?VALUE_ON:VALUE_OFF);
	}

	public bool GetVibrationSetting()
	{
		// Vibration also defaults to on when nothing was saved.
		int value = PlayerPrefs.GetInt(KEY_VIBRATION, VALUE_ON);
		return value == VALUE_ON;
	}

	public void SaveReceiveMsgSetting(bool vOn)
	{
		PlayerPrefs.SetInt(KEY_RECEIVE_MSG, vOn?VALUE_ON:VALUE_OFF);
	}
	
	public int GetReceiveMsgSetting()
	{
		// Returns -1 when never saved, so callers can tell an unset preference apart from the
		// saved values 0 and 1.
		int value = PlayerPrefs.GetInt(KEY_RECEIVE_MSG, -1);
		return value;
	}

	public void SaveTopupType(int topupType)
	{
		PlayerPrefs.SetInt(KEY_TOPUP, topupType);
	}

	public int GetTopupType()
	{
		// Defaults to 0 when no topup type has been stored.
		return PlayerPrefs.GetInt(KEY_TOPUP, 0);
	}

	public void SaveConfigVersion(string configVersion)
	{
		PlayerPrefs.SetString(KEY_CONFIG_VERSION,configVersion);
	}

	public string GetConfigVersion()
	{
		// The default is the text "0", built from VALUE_OFF, so a fresh install reports config
		// version "0".
		return PlayerPrefs.GetString(KEY_CONFIG_VERSION,VALUE_OFF+"");
	}
	
	public void SaveSupportPhones(string strLstPhones)
	{
		PlayerPrefs.SetString(KEY_SUPPORT_PHONES,strLstPhones);
	}

	public string GetSupportPhones()
	{
		// Empty when nothing was saved; the string is stored as given, with no splitting into
		// separate numbers.
		return PlayerPrefs.GetString(KEY_SUPPORT_PHONES,string.Empty);
	}

	public void SaveUrlFbError(string strUrl)
	{
		PlayerPrefs.SetString(KEY_URL_ERROR_FB,strUrl);
	}
	
	public string GetUrlFbError()
	{
		// Falls back to a built-in URL when no value has been saved.
		return PlayerPrefs.GetString(KEY_URL_ERROR_FB,"http://gameportal.example/fb");
	}

	public void SavePrefixUrlAvatar(string strUrl)
	{
		PlayerPrefs.SetString(KEY_URL_PREFIX_AVATAR,strUrl);
	}
	
	public string GetPrefixUrlAvatar()
	{
		// Falls back to a built-in avatar URL prefix when none was saved.
		return PlayerPrefs.GetString(KEY_URL_PREFIX_AVATAR,"http://pi.gameportal.example");
	}

	public void SavePassFb(string userId)
	{
		// Stores the given string under the Facebook pass key, whatever its parameter name
		// suggests.
		PlayerPrefs.SetString(KEY_PASS_FB,userId);
	}

	public string GetPassFb()
	{
		return PlayerPrefs.GetString(KEY_PASS_FB,string.Empty);
	}

	public void SaveUserIdFb(string userId)
	{
		PlayerPrefs.SetString(KEY_USERID_FB,userId);
	}

	public string GetUserIdFb()
	{
		return PlayerPrefs.GetString(KEY_USERID_FB,string.Empty);
	}

	public void SaveUserIdQuick(string userId)
	{
		PlayerPrefs.SetString(KEY_USERID_QUICK,userId);
	}
	
	public string GetUserIdQuick()
	{
		return PlayerPrefs.GetString(KEY_USERID_QUICK,string.Empty);
	}

}
