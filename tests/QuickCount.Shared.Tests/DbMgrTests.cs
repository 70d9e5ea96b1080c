/*
 * Tests DbMgr against a real SQLite file. A module initializer points XDG_DATA_HOME at a new temp
 * folder before any test runs; on Linux .NET takes local application data from it, so
 * GetLocalDirectory resolves inside that folder. NewDb deletes the database and internal.ini
 * there, so each test starts from fresh files. The tests cover setup and reopening, a failed
 * setup, writes and inserts, field-by-field upserts, queries, location checks and clearing tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using QuickCount;
using QuickCount.Shared;
using SQLite;
using Xunit;

// The tests in this class share one database file, so they run one after another.
public class DbMgrTests
{
	/// <summary>
	/// Runs once when the test assembly loads, before any test reads the data folder.
	/// </summary>
	[ModuleInitializer]
	internal static void PointDataHomeAtTempFolder() =>
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("quickcount-tests").FullName);

	/// <summary>
	/// Path of a file in the same folder the engine and DbMgr use.
	/// </summary>
	static string DataFile(string sName) => Path.Combine(Valrirex.Library.Directory.GetLocalDirectory(false), sName);

	static DbMgr NewDb()
	{
		// File.Delete does nothing when the file is missing, so the first test needs no special
		// case.
		File.Delete(DataFile("quickcount.sqlite3"));
		File.Delete(DataFile("internal.ini"));
		return new DbMgr(new QuickCountEngine());
	}

	[Fact]
	public void OpenCreatesTablesAndMarkers_ReopenKeepsThem()
	{
		var db = NewDb();
		Assert.True(File.Exists(DataFile("quickcount.sqlite3")));
		Assert.Equal(7, db.ExecScalar<int>("select count(*) from sqlite_master where type='table' and name in ('tallying','tlybatch','i_locatn','items','i_mcode','i_items','deletes')"));
		// A fresh open writes one LastMod section, every marker at 0 and deletes_firstever empty,
		// in exactly this order.
		string[] markers = { "[LastMod]", "items_invent=0", "items_matrix=0", "i_mcode=0", "i_items=0", "deletes_items=0", "deletes_i_mcode=0", "deletes_i_items=0", "deletes_firstever=" };
		Assert.Equal(markers, File.ReadAllLines(DataFile("internal.ini")));

		Assert.True(db.WriteRecord(new i_locatn { locat_id = 3, descrip = "Store" }));
		// A second IniFile on the same file sets i_items, so the reopened DbMgr must keep an
		// existing marker instead of resetting it to 0.
		new QuickCountEngine().iniInternal.SetString("LastMod", "i_items", "42");

		var reopened = new DbMgr(new QuickCountEngine());
		Assert.True(reopened.CheckValidLocation("3", out string sDescrip));
		Assert.Equal("Store", sDescrip);
		Assert.Contains("i_items=42", File.ReadAllLines(DataFile("internal.ini")));
	}

	[Fact]
	public void FailedSetupMakesWritesReturnFalse()
	{
		NewDb();
		// After 8192 'x' characters the file is no longer a SQLite database, so the next DbMgr
		// cannot set it up, and WriteRecord then returns false instead of throwing.
		File.WriteAllText(DataFile("quickcount.sqlite3"), new string('x', 8192));
		var db = new DbMgr(new QuickCountEngine());
		Assert.False(db.WriteRecord(new i_locatn { locat_id = 1, descrip = "A" }));
	}

	[Fact]
	public void WriteRecordReplaces_InsertRecordRefusesExistingKey()
	{
		var db = NewDb();
		Assert.True(db.WriteRecord(new i_items { item_id = 1, item_no = "A", descrip = "old" }));
		// The same item_id replaces the row, so only the "new" description is left.
		Assert.True(db.WriteRecord(new i_items { item_id = 1, item_no = "A", descrip = "new" }));
		Assert.Equal("new", Assert.Single(db.GetTable<i_items>()).descrip);

		// InsertRecord returns false on an existing key; with true as its second argument it
		// throws the SQLiteException instead.
		Assert.False(db.InsertRecord(new i_items { item_id = 1, item_no = "B" }));
		Assert.Throws<SQLiteException>(() => db.InsertRecord(new i_items { item_id = 1, item_no = "B" }, true));
		// A new key still inserts after the failed attempts.
		Assert.True(db.InsertRecord(new i_items { item_id = 2, item_no = "B" }));
	}

	[Fact]
	public void InsertOrReplaceRecordStoresFieldsAndReplacesByKey()
	{
		var db = NewDb();
		var strings = new List<string> { "item_no", "descrip" };
		var nums = new List<string> { "item_id", "last_mod" };
		// Names in the first list are read from the dictionary as text and names in the second as
		// numbers.
		Assert.True(db.InsertOrReplaceRecord("i_items", strings, nums, new Dictionary<string, string> { { "item_no", "A1" }, { "descrip", "old" }, { "item_id", "5" }, { "last_mod", "7" } }));
		Assert.True(db.InsertOrReplaceRecord("i_items", strings, nums, new Dictionary<string, string> { { "item_no", "A2" }, { "item_id", "5" }, { "last_mod", "8" } }));

		var row = Assert.Single(db.GetTable<i_items>());
		// The second call replaced the row with item_id 5, and descrip, missing from its
		// dictionary, comes back as an empty string, not "old".
		Assert.Equal(("A2", "", 5, 8), (row.item_no, row.descrip, row.item_id, row.last_mod));
	}

	[Fact]
	public void QueriesReturnRowsScalarsAndChanges()
	{
		var db = NewDb();
		db.WriteRecord(new i_locatn { locat_id = 1, descrip = "A" });
		db.WriteRecord(new i_locatn { locat_id = 2, descrip = "B" });

		// The ? placeholders are bound in order from the object array.
		Assert.Equal("B", Assert.Single(db.ExecQuery<i_locatn>("select * from i_locatn where locat_id=?", false, new object[] { 2 })).descrip);
		Assert.Equal(2, db.ExecScalar<int>("select count(*) from i_locatn"));
		Assert.True(db.Exec("update i_locatn set descrip=? where locat_id=?", false, new object[] { "C", 1 }));
		// Exec returns false when the update changes no row.
		Assert.False(db.Exec("update i_locatn set descrip='D' where locat_id=9"));
		// A failing query returns null rather than throwing.
		Assert.Null(db.ExecQuery<i_locatn>("select * from no_such_table"));
	}

	[Fact]
	public void CheckValidLocationKnowsOnlyStoredNumericIds()
	{
		var db = NewDb();
		db.WriteRecord(new i_locatn { locat_id = 12, descrip = "Back room" });

		Assert.True(db.CheckValidLocation("12", out string sDescrip));
		Assert.Equal("Back room", sDescrip);
		// Empty, non-numeric and unknown ids all fail, and each sets sDescrip to an empty string.
		foreach (string sLocation in new[] { "", "abc", "99" })
		{
			Assert.False(db.CheckValidLocation(sLocation, out sDescrip));
			Assert.Equal("", sDescrip);
		}
	}

	[Fact]
	public void ClearTableEmptiesTable_UnknownTableFails()
	{
		var db = NewDb();
		db.WriteRecord(new i_locatn { locat_id = 1, descrip = "A" });

		Assert.True(db.ClearTable("i_locatn"));
		Assert.Empty(db.GetTable<i_locatn>());
		// An unknown table makes ClearTable return false.
		Assert.False(db.ClearTable("no_such_table"));
	}
}
