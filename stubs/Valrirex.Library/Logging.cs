// Stand-in for the maker's Valrirex.Library (not to be had): only the members QuickCount.Shared calls.
using System;

namespace Valrirex.Library
{
	/// <summary>
	/// Log levels the callers name
	/// </summary>
	public enum LogLevel
	{
		Error,
		Exception
	}

	/// <summary>
	/// Log to standard error
	/// </summary>
	public static class Logging
	{
		public static void Log(int iLevel, string sMessage)
		{
			Console.Error.WriteLine(((LogLevel)iLevel).ToString() + ": " + sMessage);
		}
	}
}
