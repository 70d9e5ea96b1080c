/*
 * Defines the message classes that two sides exchange, together with the plain record types nested
 * inside them. Every message derives from JsonMsg, which supplies a type name taken from the
 * runtime class and an id generated on first read. Most commands have a matching response class,
 * for example GetIniCmd with GetIniResponse and NewBatch with NewBatchResponse. The classes hold
 * data only, apart from a few Add helpers that append to their lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuickCount.Shared {
    #region Generic
    public abstract class JsonMsg {
        /// <summary>
        /// An empty string marks "no id yet". The MsgId getter replaces it with a new GUID the
        /// first time it is read.
        /// </summary>
        private string sId = "";

        /// <summary>
        /// The value comes from the runtime type, not from a stored field, so it cannot be set. A
        /// ScanResponse instance reports "ScanResponse", and renaming a class changes the value it
        /// sends.
        /// </summary>
        public string MsgType { get { return this.GetType().Name; } }

        /// <summary>
        /// The id is created lazily and then stays fixed, so repeated reads return the same GUID.
        /// Setting it to "" makes the next read generate a fresh GUID. Setting it to null leaves it
        /// null, because null does not equal "".
        /// </summary>
        public string MsgId {
            get { if (this.sId == "") this.sId = Guid.NewGuid().ToString(); return sId; }
            set { this.sId = value; }
        }
    }

    public class SimpleCmd:JsonMsg {
        public string CmdName { get; set; }

        /// <summary>
        /// The private setter keeps this one dictionary instance for the life of the command.
        /// Callers fill it through AddArg.
        /// </summary>
        public Dictionary<string, string> args { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException if sName is already present, so each argument
        /// name can be added only once per command.
        /// </summary>
        public void AddArg(string sName, string sValue) {
            args.Add(sName, sValue);
        }
    }


    public class SimpleCmdResponse : JsonMsg {
        public Boolean Success { get; set; }
        public string Msg { get; set; }
    }


    #endregion

    #region Setting Ini and get Ini
    public class SetIniCmd : JsonMsg {
        public bool ReloadIni { get; set; }
        /// <summary>
        /// This defaults to true, while ReloadIni defaults to false. A sender that never sets
        /// either gets the sound but no reload.
        /// </summary>
        public bool PlaySpecialScanSound { get; set; } = true;

        public List<IniSetting> settings { get; set; } = new List<IniSetting>();

        /// <summary>
        /// Appends without checking, so the same Section/Key pair can appear more than once in
        /// settings.
        /// </summary>
        public void AddSetting(IniSetting setting) {
            settings.Add(setting); 
        }

    }

    public class IniSetting {
        public string Section { get; set; }
        public string Key { get;set;}
        public string Value { get; set; }
    }

    public class GetIniCmd:JsonMsg {
        /// <summary>
        /// Defaults to an empty string rather than null, so a sender that never sets it still sends
        /// a non-null Section.
        /// </summary>
        public string Section { get; set; } = "";
    }

    public class SetIniResponse:JsonMsg {
        public Boolean Success { get; set; }
        public string Msg { get; set; }
    }

    public class GetIniResponse : JsonMsg {
        public List<IniSetting> settings { get; set; } = new List<IniSetting>();

        public void AddSetting(IniSetting setting) {
            settings.Add(setting);
        }
    }
    #endregion

    #region Files
    public class GetFileListCmd:JsonMsg {
        public string SubDir { get; set; }
    }

    public class GetFileListResponse:JsonMsg {
        public List<string> Files { get; set; } = new List<string>();
    }

    #endregion

    #region GetTable and Search

    public class GetTableCmd:JsonMsg {
        public string Table { get; set; }
        public bool Group { get; set; }
        public bool ForceRefresh { get; set; }
    }

    public class GetTableResponse:JsonMsg {
        public string Message { get; set; }
        /// <summary>
        /// Typed as Object so the response can carry records of any shape, depending on which table
        /// was requested.
        /// </summary>
        public Object Recs { get; set; }
    }

    public class SearchItemsCmd:JsonMsg {
        public string Lookup { get; set; }
        public string FieldList { get; set; }
        public bool Exact { get; set; }
    }

    public class SearchItemsResponse:JsonMsg {
        public List<items> Recs { get; set; } = new List<items>();

    }
    #endregion

    #region SubmitTallying
    public class SubmitTallying:JsonMsg {
        /// <summary>
        /// Starts at -1 and an empty Ids list, so a freshly built message carries no batch number
        /// and no ids until the caller sets them.
        /// </summary>
        public int BatchNo { get; set; } = -1;
        public List<int> Ids { get; set; } = new List<int>();
    }

    public class SubmitTallyingResponse:JsonMsg {
        public string Message { get; set; }
    }
    #endregion

    #region System Info
    public class ErrorResponse:JsonMsg {
        public string Msg { get; set; }
    }

    public class GetStatus:JsonMsg {
        public bool UseScanResponse { get; set; }
    }


    public class StatusResponse:JsonMsg {
        
        public bool MiddlewareConnected { get; set; }
        public string ErrorCodes { get; set; }

        public string Operator { get; set; }
        public string Location { get; set; }
        public string LocationDescrip { get; set; }
        public tlybatch ActiveBatch { get; set; }
        public int ActiveBatchItems { get; set; }
        public int ActiveBatchTotal { get; set; }
        public int TotalLookups { get; set; }

        public bool SingleScanMode { get; set; }
        public int PercentSynced { get; set; }
        public DateTime LastFullSync { get; set; }

    }

    /// <summary>
    /// Has no fields of its own. The inherited MsgType and MsgId are the only data it carries.
    /// </summary>
    public class GetConfig : JsonMsg {

    }

    public class ConfigResponse:JsonMsg {
        public string Version { get; set; }
        public string Location { get; set; }
        public string Operator { get; set; }
        public int Verbosity { get; set; }
    }

    #endregion

    #region Scan
    public class ScanManualEntry : JsonMsg {
        public string Scan { get; set; }
        /// <summary>
        /// Has no initializer, so it is null unless the sender sets it.
        /// </summary>
        public ScanInfo scanInfo { get; set; }   
    }

    public class ScanResponse:JsonMsg {
        public string Message { get; set; }
        public int TallyingId { get; set; }
        public string Scan { get; set; }
        public bool SpecialScan { get; set; }
        public ItemInfo itemInfo { get; set; }

        /// <summary>
        /// Embeds a full StatusResponse inside the scan reply, so one message returns both the scan
        /// result and the current status.
        /// </summary>
        public StatusResponse StatusResponse { get; set; }
    }
    #endregion

    #region BatchManagement
    public class NewBatch:JsonMsg {
        public int Type { get; set; }
        public int FromLocation { get; set; }
        public int ToLocation { get; set; }
    }

    public class NewBatchResponse:JsonMsg {
        public bool Success { get; set; }
        public string Batch_no { get; set; }

        public string Message { get; set; }
    }

    public class BatchSessions:JsonMsg {
        public bool GroupByDay { get; set; }
        public bool Detail { get; set; }
        public DateTime UploadDate { get; set; }
        public string Operator { get; set; }
        public string UnitId { get; set; }
    }

    public class BatchSessionsResponse : JsonMsg {
        public string Message { get; set; }

        public Object Recs { get; set; }
    }



    #endregion

    #region Item structures
    /// <summary>
    /// This and the record classes below do not derive from JsonMsg, so they have no MsgType or
    /// MsgId. They appear only as contents of other messages or of the Object-typed Recs fields.
    /// </summary>
    public class BatchSessionInfo {
        public string op { get; set; }
        public string unit_id { get; set; }
        public DateTime uplddate { get; set; }
        public int items { get; set; }
        public int scans { get; set; }
    }

    public class BatchSessionDetail {
        public string department { get; set; }
        public string category { get; set; }
        public string item { get; set; }
        public int item_id { get; set; }
        public string descrip { get; set; }
        public string m_descrip { get; set; }
        public int invent_id { get; set; }
        public string hint { get; set; }
        public int quantity { get; set; }
        public bool is_matrix { get; set; }
        public DateTime scandate { get; set; }
        public DateTime uplddate { get; set; }
    }

    public class MatrixInfo {
        public int invent_id { get; set; }
        public string descrip { get; set; }
    }

    public class ItemInfo {
        public string department { get; set; }
        public string category { get; set; }
        public string item { get; set; }
        public int item_id { get; set; }
        public string descrip { get; set; }
        public string m_descrip { get; set; }
        public int invent_id { get; set; }
        public int i_matrix { get; set; }
        public int inventory { get; set; }

        /// <summary>
        /// Unlike the other lists in this file, this one has no initializer, so it is null unless
        /// the sender fills it.
        /// </summary>
        public List<MatrixInfo> MatrixInfoList { get; set; } 
    }

    public class ScanInfo {
        public string department { get; set; }
        public string category { get; set; }
        public string item { get; set; }
        public int invent_id { get; set; }
        public int TallyingId { get; set; }
        public string hint { get; set; }
        public int quantity { get; set; }
    }

    #endregion

}
