/*
 * Stores location 10 through DbMgr and reads it back with CheckValidLocation, then runs one scan
 * through BarcodeHelpers.ParseBarcode with a single named pattern and prints what each call
 * returned.
 */
using System;
using System.Collections.Generic;
using QuickCount;
using QuickCount.Shared;

var db = new DbMgr(new QuickCountEngine());
db.WriteRecord(new i_locatn { locat_id = 10, descrip = "Back store" });
bool bValid = db.CheckValidLocation("10", out string sDescrip);
Console.WriteLine("location 10 valid: " + bValid + " (" + sDescrip + ")");

// The group name drives the parse: prepend00 puts 00 before the ten digits, and lkupI leaves
// invent set but clears matrix.
var patterns = new Dictionary<string, string> { { "upc", @"^(?<scan_prepend00_lkupI>\d{10})$" } };
string sLookup = "";
bool bInvent = true, bMatrix = true;
bool bFound = BarcodeHelpers.ParseBarcode("0123456789", ref sLookup, ref bInvent, ref bMatrix, ref patterns);
Console.WriteLine("scan 0123456789: found " + bFound + ", lookup " + sLookup + ", invent " + bInvent + ", matrix " + bMatrix);
