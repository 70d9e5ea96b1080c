/*
 * Maps the i_items table with one row per item_id. item_no must be non-null and is indexed for
 * lookup.
 */
using SQLite;
namespace QuickCount.Shared
{
	/// <summary>
	/// Inventory
	/// </summary>
	public class i_items
	{
		[NotNull, PrimaryKey, Indexed]
		public int item_id { get; set; }
		[NotNull, Indexed]
		public string item_no { get; set; }
		public string descrip { get; set; }
		public string upc_cd { get; set; }
		public double qty_on_hand { get; set; }
		public int last_mod { get; set; }
	}

}
