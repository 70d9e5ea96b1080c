using Valrirex.Library;
namespace QuickCount
{
	/// <summary>
	/// Engine settings shared by the program's parts
	/// </summary>
	public class QuickCountEngine
	{
		/// <summary>
		/// The engine's internal ini, beside the database in the local app directory; DbMgr keeps
		/// its LastMod markers here.
		/// </summary>
		public IniFile iniInternal { get; private set; }

		public QuickCountEngine()
		{
			iniInternal = new IniFile(System.IO.Path.Combine(Directory.GetLocalDirectory(false), "internal.ini"));
		}
	}
}
