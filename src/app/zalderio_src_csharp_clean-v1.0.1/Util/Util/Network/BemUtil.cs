using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BemUtil
{
	private const string KEY_DEVICE_ID = "key_device_id";

	// A stable id for this install, made once and kept in PlayerPrefs.
	public static string GetDeviceId()
	{
		string id = PlayerPrefs.GetString(KEY_DEVICE_ID, string.Empty);
		if (id == string.Empty)
		{
			id = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString(KEY_DEVICE_ID, id);
		}
		return id;
	}

	// The password as sent at login: md5 hex of the server's seed followed by the password.
	// The server stand-in computes the same to check it.
	public static string EncryptNew(string password, int seed)
	{
		byte[] digest = MD5.GetMd5Bytes(seed + password);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < digest.Length; i++)
		{
			sb.Append(digest[i].ToString("x2"));
		}
		return sb.ToString();
	}

	// 1234567 -> "1.234.567"
	public static string FormatCurrency(long value)
	{
		string digits = Math.Abs(value).ToString();
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < digits.Length; i++)
		{
			if (i > 0 && (digits.Length - i) % 3 == 0)
			{
				sb.Append('.');
			}
			sb.Append(digits[i]);
		}
		return (value < 0 ? "-" : string.Empty) + sb.ToString();
	}

	// "1234567" -> "1.234.567"; text that is not a number is returned as it is.
	public static string FormatCurrency(string value)
	{
		long n;
		return long.TryParse(value, out n) ? FormatCurrency(n) : value;
	}

	// Amounts from the threshold up are shortened to one decimal, cut not raised: 1560000 -> "1.5M", 25000 -> "25K";
	// smaller ones as FormatCurrency.
	public static string FormatCurrencyAndRoundUp(long value, long threshold)
	{
		long abs = Math.Abs(value);
		if (abs < threshold || abs < 1000)
		{
			return FormatCurrency(value);
		}
		long unit = abs >= 1000000000L ? 1000000000L : abs >= 1000000L ? 1000000L : 1000L;
		string suffix = unit == 1000000000L ? "B" : unit == 1000000L ? "M" : "K";
		long tenths = abs / (unit / 10);
		string number = (tenths / 10).ToString() + (tenths % 10 != 0 ? "." + (tenths % 10) : string.Empty);
		return (value < 0 ? "-" : string.Empty) + number + suffix;
	}

	public static string FormatCurrencyAndRoundUp(long value)
	{
		return FormatCurrencyAndRoundUp(value, 1000000L);
	}

	public static bool IsPlayingVip()
	{
		string code = BemContext.GetInstance().mInfo.currentGameCode;
		return code != null && code.StartsWith("vip");
	}

	// The blind levels the server sent (service 152) for the kind of game being played and the player's balance.
	public static List<long> GetListBlind()
	{
		return GetBlindFixedValue(BemContext.GetInstance().mInfo.GetBalance());
	}

	// The blinds offered to this balance: Vàng games take the Vàng list; Xu games the range holding the balance.
	public static List<long> GetBlindFixedValue(long balance)
	{
		if (IsPlayingVip())
		{
			return StaticData.lstblindvip ?? new List<long>();
		}
		foreach (BlindRange range in BemContext.GetInstance().mLstBlindRange)
		{
			if (balance >= range.minBalance && balance < range.maxBalance)
			{
				return range.lstFixedValue;
			}
		}
		return new List<long>();
	}

	// Shows the VIP badge for levels above 0.
	public static void SetVip(GameObject goVip, int vipLevel)
	{
		if (goVip == null)
		{
			return;
		}
		goVip.SetActive(vipLevel > 0);
		UISprite sprite = goVip.GetComponent<UISprite>();
		if (vipLevel > 0 && sprite != null)
		{
			sprite.spriteName = "vip_" + vipLevel;
		}
	}

	public const int MAX_VIP = 5;

	public static string GetVipImageNameFromLevel(int level)
	{
		return "vip_" + level;
	}

	public static int GetNextVipLevel(int level)
	{
		return Math.Min(level + 1, MAX_VIP);
	}

	public static string GetVipTittleFromLevel(int level)
	{
		return "Vip " + Math.Min(level, MAX_VIP);
	}

	// A h x w picture of the source cut to the circle of radius r around (cx, cy); transparent outside.
	public static Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D source)
	{
		Texture2D result = new Texture2D(w, h);
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				bool inside = (x - cx) * (x - cx) + (y - cy) * (y - cy) <= r * r && x < source.width && y < source.height;
				result.SetPixel(x, y, inside ? source.GetPixel(x, y) : new Color(0, 0, 0, 0));
			}
		}
		result.Apply();
		return result;
	}

	// The texture cut to the circle inside it; pixels outside become transparent.
	public static Texture2D CalculateRoundTexture(Texture2D source)
	{
		int w = source.width;
		int h = source.height;
		Color[] pixels = source.GetPixels();
		float cx = (w - 1) / 2f, cy = (h - 1) / 2f, r = Math.Min(w, h) / 2f;
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				if ((x - cx) * (x - cx) + (y - cy) * (y - cy) > r * r)
				{
					pixels[y * w + x] = new Color(0, 0, 0, 0);
				}
			}
		}
		Texture2D result = new Texture2D(w, h);
		result.SetPixels(pixels);
		result.Apply();
		return result;
	}

	// Downloads an image into the UITexture on go.
	public static IEnumerator LoadImage(GameObject go, string url)
	{
		if (go == null || string.IsNullOrEmpty(url))
		{
			yield break;
		}
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null && www.bytes.Length > 0)
		{
			Texture2D tex = new Texture2D(200, 200);
			tex.LoadImage(www.bytes);
			go.GetComponent<UITexture>().mainTexture = CalculateRoundTexture(tex);
		}
	}

	public static List<long> ConvertListIntToLong(List<int> list)
	{
		List<long> result = new List<long>();
		foreach (int i in list)
		{
			result.Add(i);
		}
		return result;
	}

	public static string GetGameTitleFromCode(string code)
	{
		if (code == null)
		{
			return string.Empty;
		}
		string baseCode = code.StartsWith("vip") ? code.Substring(3) : code.StartsWith("solo") ? code.Substring(4) : code;
		string title;
		switch (baseCode)
		{
		case "tienlenmn": title = "Tiến lên miền Nam"; break;
		case "tienlenmndc": title = "Tiến lên đếm cây"; break;
		case "tienlenmnnhatantat": title = "Tiến lên nhất ăn tất"; break;
		case "sam": title = "Sâm"; break;
		case "phom": title = "Phỏm"; break;
		case "bacay": title = "Ba cây"; break;
		case "bacaychuong": title = "Ba cây chương"; break;
		case "lieng": title = "Liêng"; break;
		case "lieng9p": title = "Liêng 9 người"; break;
		case "bing": title = "Mậu binh"; break;
		case "xocdia": title = "Xóc đĩa"; break;
		case "baucua": title = "Bầu cua"; break;
		case "poker": title = "Poker"; break;
		case "xito": title = "Xì tố"; break;
		default: return code;
		}
		if (code.StartsWith("vip"))
		{
			return title + " VIP";
		}
		return code.StartsWith("solo") ? title + " solo" : title;
	}

	// The game's name for the table header, without the VIP/solo mark: "viptienlenmn" -> "Tiến lên miền Nam".
	public static string GetShortGameTitleFromCode(string code)
	{
		if (code == null)
		{
			return string.Empty;
		}
		return GetGameTitleFromCode(code.StartsWith("vip") ? code.Substring(3) : code.StartsWith("solo") ? code.Substring(4) : code);
	}

	public static List<int> ConvertListLongToInt(List<long> list)
	{
		List<int> result = new List<int>();
		foreach (long l in list)
		{
			result.Add((int)l);
		}
		return result;
	}

	// Names longer than 12 characters are cut to 10 and "..".
	public static string FormatUsername(string name)
	{
		if (name == null || name.Length <= 12)
		{
			return name ?? string.Empty;
		}
		return name.Substring(0, 10) + "..";
	}
}
