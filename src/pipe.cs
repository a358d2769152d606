using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Number, money, time and MD5 helpers of every game. Amounts are shown with thousands
/// separators ("1,234,567", 0 as "0"). Text from the server is parsed leniently: an empty or
/// malformed figure counts as 0.
/// </summary>
public static class pipe
{
	public static string GetStringFromNumber(long number)
	{
		return number.ToString("N0", CultureInfo.InvariantCulture);
	}

	public static int StringToInt(string text)
	{
		int value;
		return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static long GetLongFromString(string text)
	{
		long value;
		return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static float StringToFloat(string text)
	{
		float value;
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static string GetStringFromFloat(float number, string format = "0")
	{
		return number.ToString(format, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Splits a keep time given in seconds (KeepTimePipe has already divided the milliseconds by
	/// 1000): part 1 = hours, 2 = minutes of the hour, 3 = seconds of the minute.
	/// </summary>
	public static int GetTimeFromMS(string seconds, int part)
	{
		int total = (int)StringToFloat(seconds);
		switch (part)
		{
		case 1: return total / 3600;
		case 2: return total % 3600 / 60;
		case 3: return total % 60;
		}
		return 0;
	}

	/// <summary>A random ordinary symbol (0..7: no Wild, JP, Bonus or question mark) for the fake reel strips.</summary>
	public static int GetRandomPrize()
	{
		return Random.Range(0, 8);
	}

	public static bool[] falseGroup(int length)
	{
		return new bool[length];
	}

	/// <summary>Lower-case hex MD5 of the UTF-8 text (the password sent at login).</summary>
	public static string Md5Sum(string text)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
		StringBuilder hex = new StringBuilder(32);
		foreach (byte b in hash)
		{
			hex.Append(b.ToString("x2"));
		}
		return hex.ToString();
	}
}
