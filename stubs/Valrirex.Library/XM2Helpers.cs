// Stand-in for the maker's Valrirex.Library (not to be had): only the members QuickCount.Shared calls.
using System.Collections.Generic;

namespace Valrirex.Library
{
	/// <summary>
	/// Typed reads from a record's fields
	/// </summary>
	public static class XM2Helpers
	{
		/// <summary>
		/// The value, or null when the key is missing.
		/// </summary>
		public static string GetString(Dictionary<string, string> rec, string sKey)
		{
			string sValue;
			return rec.TryGetValue(sKey, out sValue) ? sValue : null;
		}

		/// <summary>
		/// The value as an int, 0 when the key is missing or its value is no whole number.
		/// </summary>
		public static int GetInt32(Dictionary<string, string> rec, string sKey)
		{
			int iValue;
			return int.TryParse(GetString(rec, sKey), out iValue) ? iValue : 0;
		}
	}
}
