using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The game's own reversible encoding of saved values and save-file names (it hides them from a
/// casual look, it is no protection against a determined player). The UTF-8 bytes of the text
/// are mixed with a fixed key taken from an MD5 digest and written as lowercase hex, so
/// Encode is deterministic, its result is safe in file names and PlayerPrefs keys, and
/// Decode(Encode(s)) == s for every string.
/// </summary>
public static class MD5Code
{
	static readonly byte[] key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("rowing.saved.values"));
	static readonly UTF8Encoding strictUtf8 = new UTF8Encoding(false, true);

	/// <summary>Encodes text; null stays null.</summary>
	public static string Encode(string text)
	{
		if (text == null)
			return null;
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		StringBuilder sb = new StringBuilder(bytes.Length * 2);
		for (int i = 0; i < bytes.Length; i++)
			sb.Append(Mix(bytes[i], i).ToString("x2"));
		return sb.ToString();
	}

	/// <summary>
	/// Decodes what Encode made. Text that Encode cannot have made (not an even run of hex digits,
	/// or not UTF-8 once decoded) is returned unchanged, so a value saved before it was encoded
	/// still reads back; null stays null.
	/// </summary>
	public static string Decode(string code)
	{
		if (code == null || code.Length % 2 != 0)
			return code;
		byte[] bytes = new byte[code.Length / 2];
		for (int i = 0; i < bytes.Length; i++)
		{
			int hi = Hex(code[2 * i]);
			int lo = Hex(code[2 * i + 1]);
			if (hi < 0 || lo < 0)
				return code;
			bytes[i] = Mix((byte)(hi * 16 + lo), i);
		}
		try
		{
			return strictUtf8.GetString(bytes);
		}
		catch (ArgumentException)
		{
			return code;
		}
	}

	static byte Mix(byte b, int index)
	{
		return (byte)(b ^ key[index % key.Length] ^ (byte)(index * 31));
	}

	static int Hex(char c)
	{
		if (c >= '0' && c <= '9') return c - '0';
		if (c >= 'a' && c <= 'f') return c - 'a' + 10;
		return -1;
	}
}
