/*
 * Counting batch row keyed by batch_no, the number tallying rows also carry.
 */
using SQLite;
namespace QuickCount.Shared
{
	/// <summary>
	/// Counting batch
	/// </summary>
	public class tlybatch
	{
		[PrimaryKey]
		public int batch_no { get; set; }
		public int type { get; set; }
		public int from_locat { get; set; }
		public int to_locat { get; set; }
	}
}
