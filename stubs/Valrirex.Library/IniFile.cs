// Stand-in for the maker's Valrirex.Library (not to be had): only the members QuickCount.Shared calls.
using System.Collections.Generic;
using System.IO;

namespace Valrirex.Library
{
	/// <summary>
	/// A plain INI file, written at once on every change
	/// </summary>
	public class IniFile
	{
		string m_sPath;
		List<string> m_lines = new List<string>();

		public IniFile(string sPath)
		{
			m_sPath = sPath;
			if (File.Exists(sPath))
				m_lines.AddRange(File.ReadAllLines(sPath));
		}

		/// <summary>
		/// Sets key=value under [section], keeping the file's other sections and keys.
		/// </summary>
		public void SetString(string sSection, string sKey, string sValue)
		{
			int iLine = m_lines.FindIndex(l => l.Trim() == "[" + sSection + "]");
			if (iLine < 0)
			{
				m_lines.Add("[" + sSection + "]");
				iLine = m_lines.Count - 1;
			}
			// Look through the section for the key; a new key goes at the section's end.
			for (iLine++; iLine < m_lines.Count && !m_lines[iLine].TrimStart().StartsWith("["); iLine++)
			{
				if (m_lines[iLine].Split('=')[0].Trim() == sKey)
				{
					m_lines.RemoveAt(iLine);
					break;
				}
			}
			m_lines.Insert(iLine, sKey + "=" + sValue);
			File.WriteAllLines(m_sPath, m_lines);
		}
	}
}
