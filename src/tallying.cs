/*
 * SQLite row for one counted scan, with an auto-numbered tallying_id key, the indexed batch_no of
 * its batch, the item fields and the quantity.
 */
using SQLite;
namespace QuickCount.Shared
{
	/// <summary>
	/// Counted scans
	/// </summary>
	public class tallying
	{
		[PrimaryKey, AutoIncrement]
		public int tallying_id { get; set; }
		[Indexed]
		public int batch_no { get; set; }
		public string department { get; set; }
		public string category { get; set; }
		public string item { get; set; }
		public int invent_id { get; set; }
		public string hint { get; set; }
		public int quantity { get; set; }
	}
}
