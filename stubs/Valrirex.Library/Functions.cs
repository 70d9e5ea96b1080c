// Stand-in for the maker's Valrirex.Library (not to be had): only the members QuickCount.Shared calls.
using System;
using System.Text;

namespace Valrirex.Library
{
	/// <summary>
	/// Barcode number encoding: a number written in base key (2 to 38) with the digits 0-9, A-Z, '-', '.'
	/// </summary>
	public static class Functions
	{
		const string sDigits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-.";

		static void CheckKey(ulong key)
		{
			if (key < 2 || key > (ulong)sDigits.Length)
				throw new ArgumentOutOfRangeException("key");
		}

		public static string EncryptNumber(ulong value, ulong key)
		{
			CheckKey(key);
			StringBuilder sb = new StringBuilder();
			do
			{
				sb.Insert(0, sDigits[(int)(value % key)]);
				value /= key;
			} while (value > 0);
			return sb.ToString();
		}

		public static ulong DecryptNumber(string text, int key)
		{
			CheckKey((ulong)key);
			ulong value = 0;
			foreach (char c in text)
			{
				int iDigit = sDigits.IndexOf(c);
				if (iDigit < 0 || iDigit >= key)
					throw new FormatException("'" + c + "' is no digit of base " + key);
				value = checked(value * (ulong)key + (ulong)iDigit);
			}
			return value;
		}
	}
}
