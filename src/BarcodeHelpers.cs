/*
 * Turns a scanned barcode string into a lookup value by trying configured regex patterns in order
 * until one matches. The names of each pattern's named groups that start with "scan" carry
 * instructions: append or prepend text, pass the value through Functions encryption or decryption,
 * or clear one of two caller flags. The result and the flags return through ref parameters, and
 * the bool reports whether a pattern matched.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using QuickCount;
using Valrirex.Library;

namespace QuickCount.Shared
{
    public static class BarcodeHelpers
    {
        public static bool ParseBarcode(string sScan, ref string sLookup, ref bool bInvent, ref bool bMatrix, ref Dictionary<string, string> dictBarcodeRegex)
        {
            // An empty scan returns false at once and leaves every ref argument untouched.
            if (sScan == "")
            {
                return false;
            }

            bool bRet = false;

            try
            {
                // Keys are ignored and patterns are tried in dictionary enumeration order; the
                // first match wins. A null dictionary throws inside the try and yields false.
                foreach (KeyValuePair<string, string> kvp in dictBarcodeRegex)
                {
                    bRet = ParseBarcode2(sScan, kvp.Value, ref sLookup, ref bInvent, ref bMatrix);
                    if (bRet == true)
                    {
                        break;
                    }
                }

            }
            catch (Exception)
            {

            }

            return bRet;
        }

        public static bool ParseBarcode2(string sScan, string sRegex, ref string sLookup, ref bool bInvent, ref bool bMatrix)
        {
            try
            {
                Regex rx = new Regex(sRegex);
                Match m = rx.Match(sScan);
                if (m.Success)
                {
                    foreach (string s in rx.GetGroupNames())
                    {
                        // A matching pattern with no "scan" groups still returns true and leaves
                        // sLookup unchanged.
                        if ((s == "0") || (!s.StartsWith("scan")))
                        {
                            continue;
                        }

                        // Keywords come from the group name itself, and each argument runs to the
                        // next underscore or the end. For example, "scan_prepend00_dec" gives
                        // prepend with "00", then dec with no argument.
                        Regex rxParams = new Regex(@"(lkupM|lkupI|enc|dec|append|prepend)(.*?)(?=$|_)");
                        MatchCollection mcParams = rxParams.Matches(s);
                        string sLookupTmp = m.Groups[s].Value;

                        foreach (Match mParam in mcParams)
                        {
                            if (mParam.Groups.Count >= 2)
                            {
                                string sKeyword = mParam.Groups[1].Value;
                                string sArg = "";
                                if (mParam.Groups.Count > 2)
                                {
                                    sArg = mParam.Groups[2].Value;
                                }

                                if (sKeyword == "lkupI")
                                {
                                    bMatrix = false;
                                }
                                else if (sKeyword == "lkupM")
                                {
                                    bInvent = false;
                                }
                                else if (sKeyword == "append")
                                {
                                    sLookupTmp = sLookupTmp + sArg;
                                }
                                else if (sKeyword == "prepend")
                                {
                                    sLookupTmp = sArg + sLookupTmp;
                                }
                                else if (sKeyword == "dec")
                                {
                                    // With no argument the key is 38. A non-numeric argument makes
                                    // TryParse set it to 0.
                                    int i = 38;
                                    if (sArg != "") { int.TryParse(sArg, out i); }
                                    sLookupTmp = Functions.DecryptNumber(sLookupTmp, i).ToString();
                                }
                                else if (sKeyword == "enc")
                                {                                    
                                    int i = 38;
                                    if (sArg != "") { int.TryParse(sArg, out i); }
                                    ulong iCoId = 0U;
                                    // A non-numeric value becomes 0 before it is encrypted.
                                    ulong.TryParse(sLookupTmp, out iCoId);
                                    sLookupTmp = Functions.EncryptNumber(iCoId, (ulong)i).ToString();
                                }
                            }
                        }



                        // With several scan groups, the last one overwrites sLookup, and flags
                        // cleared by earlier groups stay cleared.
                        sLookup = sLookupTmp;
                    }
                    return true;
                }
            }
            catch (Exception)
            {
            }
            // An invalid pattern or a throwing Functions call ends here, but values and flags
            // already written by earlier groups stay.
            return false;
        }
    }
}
