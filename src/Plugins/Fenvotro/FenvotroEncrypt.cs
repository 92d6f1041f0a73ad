/*
 * Numbers are written in invariant-culture text, XORed byte by byte with a repeating fixed key and
 * Base64-encoded, and are read back by the same XOR and a parse. Strings go through AES with PKCS7
 * padding into Base64. Each decrypt method accepts only what its own encrypt partner produced,
 * since the XOR, ECB and CBC paths use different keys.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

// XOR obfuscation of values held in memory, and AES of the data tables (ECB) and the coupon messages (CBC).
// The stand-in game server uses it too, for the coupon path.
public class FenvotroEncrypt
{
	private static readonly byte[] XOR_KEY = Encoding.ASCII.GetBytes("FvXorKey");
	private static readonly byte[] AES_KEY = Encoding.ASCII.GetBytes("FenvotroBlockPuzzleRpgStageKey01");
	private static readonly byte[] CBC_KEY = Encoding.ASCII.GetBytes("FenvotroCouponCbcKey000000000001");
	private static readonly byte[] CBC_IV = Encoding.ASCII.GetBytes("FenvotroCouponIV");

	public static string XorEncrypt(int value) { return Xor(value.ToString(CultureInfo.InvariantCulture)); }
	public static string XorEncrypt(long value) { return Xor(value.ToString(CultureInfo.InvariantCulture)); }
	/// <summary>
	/// The "R" format keeps enough digits that parsing gives back the same double, so a saved 0.1
	/// reloads as exactly 0.1.
	/// </summary>
	public static string XorEncrypt(double value) { return Xor(value.ToString("R", CultureInfo.InvariantCulture)); }

	public static int XorDecryptInt(string value)
	{
		string text = Unxor(value);
		int n;
		// Text that is not an integer is parsed as a double and truncated toward zero, so a value
		// written by XorEncrypt(double) as 12.7 reads back as 12. Text that is no number at all
		// makes double.Parse throw FormatException.
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : (int)ParseDouble(text);
	}

	public static long XorDecryptLong(string value)
	{
		string text = Unxor(value);
		long n;
		return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : (long)ParseDouble(text);
	}

	public static double XorDecryptDouble(string value)
	{
		return ParseDouble(Unxor(value));
	}

	public static string AesEncrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = AES_KEY;
			return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(text), PaddingMode.PKCS7));
		}
	}

	public static string AesDecrypt(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = AES_KEY;
			// Trim drops whitespace or line breaks around the Base64 before it is decoded.
			return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromBase64String(text.Trim()), PaddingMode.PKCS7));
		}
	}

	public static string AesEncrypt_CBC(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = CBC_KEY;
			// With a fixed key and IV, the same text always encrypts to the same Base64.
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), CBC_IV, PaddingMode.PKCS7));
		}
	}

	public static string AesDecrypt_CBC(string text)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = CBC_KEY;
			return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text.Trim()), CBC_IV, PaddingMode.PKCS7));
		}
	}

	private static string Xor(string text)
	{
		byte[] bytes = Encoding.ASCII.GetBytes(text);
		for (int i = 0; i < bytes.Length; i++)
			bytes[i] ^= XOR_KEY[i % XOR_KEY.Length];
		return Convert.ToBase64String(bytes);
	}

	// A field never set decrypts as 0.
	private static string Unxor(string value)
	{
		if (string.IsNullOrEmpty(value))
			return "0";
		byte[] bytes = Convert.FromBase64String(value);
		for (int i = 0; i < bytes.Length; i++)
			bytes[i] ^= XOR_KEY[i % XOR_KEY.Length];
		return Encoding.ASCII.GetString(bytes);
	}

	private static double ParseDouble(string text)
	{
		return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
	}
}
