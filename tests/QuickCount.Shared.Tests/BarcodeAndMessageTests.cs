/*
 * Tests barcode parsing and socket messages. The Parse helper presets the lookup to "before" and
 * sets both flags, then returns all four results, so each test can see which outputs a pattern
 * changed. The message test sends commands through Json.NET and back.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using QuickCount.Shared;
using Xunit;

public class BarcodeTests
{
	static (bool, string, bool, bool) Parse(string sScan, Dictionary<string, string> patterns)
	{
		string sLookup = "before";
		bool bInvent = true, bMatrix = true;
		bool bRet = BarcodeHelpers.ParseBarcode(sScan, ref sLookup, ref bInvent, ref bMatrix, ref patterns);
		return (bRet, sLookup, bInvent, bMatrix);
	}

	[Fact]
	public void GroupParametersShapeLookupAndFlags()
	{
		// The captured 12345 gets 00 in front, and lkupI keeps invent but clears matrix; lkupM
		// does the opposite and leaves the number unchanged.
		Assert.Equal((true, "0012345", true, false), Parse("12345", new() { { "a", @"^(?<scan_prepend00_lkupI>\d+)$" } }));
		Assert.Equal((true, "12345", false, true), Parse("12345", new() { { "a", @"^(?<scan_lkupM>\d+)$" } }));
	}

	[Fact]
	public void FirstMatchingPatternWins_InvalidPatternPassedOver()
	{
		var patterns = new Dictionary<string, string> { { "bad", "(" }, { "first", @"^(?<scan_append1>\d+)$" }, { "second", @"^(?<scan_append2>\d+)$" } };
		// The unparsable "(" pattern is passed over, and only the first matching pattern applies,
		// so 123 gains a 1 and not a 2.
		Assert.Equal((true, "1231", true, true), Parse("123", patterns));
	}

	[Fact]
	public void EncThenDecBringsNumberBack_AppendAfterDec()
	{
		// enc turns the number into some other text; in the second parse dec turns that text back
		// into 987654321 before append9 adds the 9.
		var (bEnc, sEncoded, _, _) = Parse("987654321", new() { { "a", @"^(?<scan_enc>\d+)$" } });
		Assert.True(bEnc);
		Assert.NotEqual("987654321", sEncoded);
		Assert.Equal((true, "9876543219", true, true), Parse(sEncoded, new() { { "a", @"^(?<scan_dec_append9>.+)$" } }));
	}

	[Fact]
	public void EmptyOrUnmatchedScanLeavesLookup()
	{
		var patterns = new Dictionary<string, string> { { "a", @"^(?<scan>\d+)$" } };
		// With no match the call returns false and leaves sLookup and both flags as they were.
		Assert.Equal((false, "before", true, true), Parse("", patterns));
		Assert.Equal((false, "before", true, true), Parse("ABC", patterns));
	}
}

public class SocketMessageTests
{
	[Fact]
	public void MessagesGoThroughJsonAndRepliesMatchById()
	{
		var cmd = new SimpleCmd { CmdName = "Sync" };
		cmd.AddArg("table", "items");
		string sJson = JsonConvert.SerializeObject(cmd);
		// The serialized JSON names its MsgType, here SimpleCmd.
		Assert.Contains("\"MsgType\":\"SimpleCmd\"", sJson);

		var back = JsonConvert.DeserializeObject<SimpleCmd>(sJson);
		Assert.Equal((cmd.MsgId, "Sync", "items"), (back.MsgId, back.CmdName, back.args["table"]));
		// MsgId survives the round trip, so a response that carries it can be matched to its
		// command.
		Assert.Equal(cmd.MsgId, new SimpleCmdResponse { MsgId = back.MsgId, Success = true }.MsgId);
		// A second arg under the same name throws rather than replacing the first.
		Assert.Throws<ArgumentException>(() => cmd.AddArg("table", "i_items"));

		var set = new SetIniCmd();
		set.AddSetting(new IniSetting { Section = "Scan", Key = "Beep", Value = "1" });
		var setBack = JsonConvert.DeserializeObject<SetIniCmd>(JsonConvert.SerializeObject(set));
		Assert.Equal("1", Assert.Single(setBack.settings).Value);
	}
}
