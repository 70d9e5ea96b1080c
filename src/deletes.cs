/*
 * Maps the deletes table, keyed on last_mod, so two rows cannot share a last_mod value.
 */
using SQLite;
namespace QuickCount.Shared
{
	/// <summary>
	/// Deletes
	/// </summary>
	public class deletes
	{

		public string tablename { get; set; }
		public string key_val { get; set; }
        [Indexed]
        public int status { get; set; }
        [PrimaryKey, Indexed]
		public int last_mod { get; set; }
	}
}
