// Replacement for the EncryptedPlayerPrefs plug-in: values are stored through PlayerPrefs next to
// a checksum made with one of `keys`; a value whose checksum no longer fits (edited by hand)
// reads as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	static string Check(string key, string value)
	{
		int index = 0;
		foreach (char c in key) index += c;
		string secret = keys[index % keys.Length];
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(key + "\u0001" + value + "\u0001" + secret));
		return Convert.ToHexString(hash);
	}
	static string Read(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return null;
		string value = PlayerPrefs.GetString(key);
		return PlayerPrefs.GetString(key + "_check") == Check(key, value) ? value : null;
	}
	static void Write(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + "_check", Check(key, value));
	}

	public static string GetString(string key) { return GetString(key, ""); }
	public static string GetString(string key, string defaultValue) { return Read(key) ?? defaultValue; }
	public static void SetString(string key, string value) { Write(key, value); }

	public static int GetInt(string key) { return GetInt(key, 0); }
	public static int GetInt(string key, int defaultValue)
	{
		return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
	}
	public static void SetInt(string key, int value) { Write(key, value.ToString(CultureInfo.InvariantCulture)); }

	public static bool GetBool(string key) { return GetBool(key, false); }
	public static bool GetBool(string key, bool defaultValue)
	{
		string v = Read(key);
		return v == "1" ? true : v == "0" ? false : defaultValue;
	}
	public static void SetBool(string key, bool value) { Write(key, value ? "1" : "0"); }
}
