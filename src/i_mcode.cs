/*
 * Maps the i_mcode table keyed by pri_key. code is indexed so rows can be found by code, and each
 * row carries a last_mod number.
 */
using SQLite;
namespace QuickCount.Shared
{
	/// <summary>
	/// Item Matrix Barcodes
	/// </summary>
	public class i_mcode
	{
		[PrimaryKey, Indexed]
		public int pri_key { get; set; }
		public string department { get; set; }
		public string category { get; set; }
		public string item { get; set; }
		public int invent_id { get; set; }
		public int i_matrix { get; set; }
        [Indexed]
        public string code { get; set; }
		public int last_mod { get; set; }
	}
}
