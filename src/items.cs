/*
 * SQLite row for looking up an item, keyed and indexed by invent_id; item_id, i_matrix and
 * inventory are plain columns beside the item's names and descriptions.
 */
using SQLite;
namespace QuickCount.Shared
{
	/// <summary>
	/// Item lookup
	/// </summary>
	public class items
	{
		public string department { get; set; }
		public string category { get; set; }
		public string item { get; set; }
		public int item_id { get; set; }
		public string descrip { get; set; }
		public string m_descrip { get; set; }
		[PrimaryKey, Indexed]
		public int invent_id { get; set; }
		public int i_matrix { get; set; }
		public int inventory { get; set; }
	}
}
