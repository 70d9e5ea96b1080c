using SQLite;
namespace QuickCount.Shared
{
	/// <summary>
	/// Valid locations for counting
	/// </summary>
	public class i_locatn
	{
		/// <summary>
		/// No primary key, so CheckValidLocation compares locat_id itself after matching the first
		/// row returned.
		/// </summary>
		public int locat_id { get; set; }
		public string descrip { get; set; }
	}

}
