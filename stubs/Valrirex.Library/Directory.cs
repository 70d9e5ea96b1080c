// Stand-in for the maker's Valrirex.Library (not to be had): only the members QuickCount.Shared calls.
using System;
using System.Reflection;

namespace Valrirex.Library
{
	/// <summary>
	/// The program's own data folders
	/// </summary>
	public static class Directory
	{
		/// <summary>
		/// The folder named after the running program under the user's local application data, or
		/// under the machine's common application data when bCommon is set; created when missing.
		/// </summary>
		public static string GetLocalDirectory(bool bCommon)
		{
			string sRoot = Environment.GetFolderPath(bCommon ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData);
			string sPath = System.IO.Path.Combine(sRoot, Assembly.GetEntryAssembly().GetName().Name);
			System.IO.Directory.CreateDirectory(sPath);
			return sPath;
		}
	}
}
