/*
 * Ints are stored as their decimal text and parsed back. A key with no entry, or an empty one,
 * gives the default without any decryption, and int.Parse throws if the decrypted text is not an
 * integer.
 */
using UnityEngine;

// PlayerPrefs whose values are stored AES-encrypted (FenvotroEncrypt), under the key as given.
public class SecurityPlayerPrefs
{
	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, FenvotroEncrypt.AesEncrypt(value));
	}

	public static string GetString(string key, string defaultValue)
	{
		string value = PlayerPrefs.GetString(key, string.Empty);
		return value.Length == 0 ? defaultValue : FenvotroEncrypt.AesDecrypt(value);
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}

	public static int GetInt(string key, int defaultValue)
	{
		return int.Parse(GetString(key, defaultValue.ToString()));
	}
}
