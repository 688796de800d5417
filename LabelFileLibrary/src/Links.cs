using System.Linq;
using System.Xml.Linq;
using DdtLibrary;

namespace LabelFileLibrary
{
    /// <summary>
    /// One link of a label's VariantLink (a DataLink or RQLink element). Its values are read from
    /// and written to that element, so attributes the editor does not know are kept as they are.
    /// SubName is the 1-based position of the link in its label; Save writes it to @Subname.
    /// </summary>
    public abstract class LinkGeneric
    {
        [System.Flags]
        public enum StatusValues
        {
            Ok = 0,
            Undefined = 1 << 0,
            StagingForAdding = 1 << 1,
            StagingForUpdating = 1 << 2,
            MissingDidValue = 1 << 3,
            DidValueError = 1 << 4
        }

        internal readonly XElement Node;
        internal Label Owner;

        protected LinkGeneric(XElement node)
        {
            Node = node;
            Status = StatusValues.Undefined;
            StatusMessage = Messages.NotChecked;
        }

        protected string Get(string attribute) => (string)Node.Attribute(attribute) ?? string.Empty;

        protected void Set(string attribute, string value)
        {
            if (Get(attribute) == value) return;
            Node.SetAttributeValue(attribute, value);
            Owner?.File.Modified();
        }

        public int SubName { get; internal set; }
        public StatusValues Status { get; internal set; }
        public string StatusMessage { get; internal set; }
        public bool IsValid => StatusValues.Ok == Status;
        public string StatusOkKo => IsValid ? "OK" : "KO";
        public string DDTLink { get => Get("DDTLink"); internal set => Set("DDTLink", value); }
        public string DDTRQLink { get => Get("DDTRQLink"); internal set => Set("DDTRQLink", value); }

        /// <summary>What the link points at in the DDT file, as shown above its details.</summary>
        public virtual string LinkReference => DDTLink == string.Empty ? DDTRQLink : DDTRQLink + " / " + DDTLink;

        public bool MoveUp() => Owner.Move(this, -1);
        public bool MoveDown() => Owner.Move(this, +1);

        internal void SetStatus(StatusValues status, string message)
        {
            Status = status;
            StatusMessage = message;
        }

        protected static XElement NewNode(string name, params string[] attributes)
            => new XElement(name, attributes.Select(a => new XAttribute(a, string.Empty)));
    }

    /// <summary>A link to one data of one request (read, write, IO, routine, snapshot, extended).</summary>
    public abstract class LinkDataRequest : LinkGeneric
    {
        internal static readonly string[] Attributes = { "Subname", "DDTLink", "DDTRQLink", "SN", "DefaultValue", "Operator", "Constraints", "Conformity" };

        protected LinkDataRequest(XElement node) : base(node) { }

        public string DefaultValue => Get("DefaultValue");
        public string Operator => Get("Operator");
        public string Constraints => Get("Constraints");
        public string Conformity => Get("Conformity");
        public string ShortName => Get("SN");
    }

    public class DataLink_Rd : LinkDataRequest { internal DataLink_Rd(XElement node) : base(node) { } }
    public class DataLink_Wt : LinkDataRequest { internal DataLink_Wt(XElement node) : base(node) { } }
    public class DataLink_Io : LinkDataRequest { internal DataLink_Io(XElement node) : base(node) { } }
    public class DataLink_Rt : LinkDataRequest { internal DataLink_Rt(XElement node) : base(node) { } }
    public class DataLink_Sr : LinkDataRequest { internal DataLink_Sr(XElement node) : base(node) { } }
    public class DataLink_Ex : LinkDataRequest { internal DataLink_Ex(XElement node) : base(node) { } }

    /// <summary>A script's request link (RQLink); Time is the delay the script waits, in ms.</summary>
    public class RqLink_Sc : LinkGeneric
    {
        internal static readonly string[] Attributes = { "Subname", "DDTLink", "DDTRQLink", "SN", "Time" };

        internal RqLink_Sc(XElement node) : base(node) { }

        public string ShortName => Get("SN");

        /// <summary>The request frame of the linked DDT request, known once the DDT file is linked.</summary>
        public string Template { get; internal set; } = string.Empty;

        public int Time
        {
            get => int.TryParse(Get("Time"), out int time) ? time : 0;
            set => Set("Time", value.ToString());
        }
    }

    /// <summary>A fault link: one failure type (DTC_FT) of one DTC (ID_DTC).</summary>
    public class DataLink_Ft : LinkGeneric
    {
        internal static readonly string[] Attributes = { "Subname", "ID_DTC", "DTC_FT", "DDTLink", "SN", "Constraints", "Conformity" };

        internal DataLink_Ft(XElement node) : base(node) { }

        public string ID_DTC { get => Get("ID_DTC"); internal set => Set("ID_DTC", value); }
        public string DTC_FT { get => Get("DTC_FT"); internal set => Set("DTC_FT", value); }
        public string Constraints => Get("Constraints");
        public string Conformity => Get("Conformity");
        public string ShortName => Get("SN");
        public override string LinkReference => DDTLink + " " + ID_DTC + " - " + DTC_FT;
    }

    /// <summary>
    /// A link to a DID. DDTRQLink holds "&lt;DID name&gt;|22&lt;DID value&gt;", the form the label
    /// files use; the links of one DID share it.
    /// </summary>
    public abstract class LinkDid : LinkGeneric
    {
        internal const string DID_SEPARATOR = "|22";

        protected LinkDid(XElement node) : base(node) { }

        public string DIDValue
        {
            get
            {
                int index = DDTRQLink.IndexOf(DID_SEPARATOR, System.StringComparison.Ordinal);
                return index < 0 ? string.Empty : DDTRQLink.Substring(index + DID_SEPARATOR.Length);
            }
        }

        internal string DidName
        {
            get
            {
                int index = DDTRQLink.IndexOf(DID_SEPARATOR, System.StringComparison.Ordinal);
                return index < 0 ? DDTRQLink : DDTRQLink.Substring(0, index);
            }
        }

        internal static string RqLink(DDT_DID did) => did.Name + DID_SEPARATOR + did.Value;
    }

    /// <summary>A DCAL link: one data of a DID, with the values the calibration reads and forces.</summary>
    public class DataLink_Dc : LinkDid
    {
        internal static readonly string[] Attributes = { "Subname", "DDTLink", "DDTRQLink", "SNRead", "SNWrite", "DefaultValue", "ForcedValue" };

        internal DataLink_Dc(XElement node) : base(node) { }

        /// <summary>The DID value the label file holds for this link.</summary>
        public string LbdValue => DIDValue;
        public string ShortNameRead => Get("SNRead");
        public string ShortNameWrite => Get("SNWrite");
        public string DefaultValue { get => Get("DefaultValue"); set => Set("DefaultValue", value); }
        public string ForcedValue { get => Get("ForcedValue"); set => Set("ForcedValue", value); }

        /// <summary>The DDT file's DID of this link, once the DDT file is linked.</summary>
        public DDT_DID LinkedDid { get; internal set; }

        /// <summary>Keeps a link that the DDT file's DID has and the label lacked.</summary>
        public void ConfirmAdding()
        {
            Status &= ~(StatusValues.StagingForAdding | StatusValues.MissingDidValue);
            if (IsValid) StatusMessage = string.Empty;
            Owner.File.Modified();
        }

        /// <summary>
        /// Takes the DDT file's DID value in place of the one the label held, for every link of
        /// the DID, so that they stay one DID.
        /// </summary>
        public void ConfirmUpdating()
        {
            string oldRqLink = DDTRQLink;
            foreach (DataLink_Dc link in ((Label_Dc)Owner).GetDidDataLinks(oldRqLink))
            {
                link.DDTRQLink = RqLink(LinkedDid);
                link.Status &= ~(StatusValues.StagingForUpdating | StatusValues.DidValueError);
                if (link.IsValid) link.StatusMessage = string.Empty;
            }
        }

        public bool MoveDidUp() => ((Label_Dc)Owner).MoveDid(this, -1);
        public bool MoveDidDown() => ((Label_Dc)Owner).MoveDid(this, +1);
    }

    public class DataLink_Ds : LinkDid
    {
        internal static readonly string[] Attributes = { "Subname", "DDTLink", "DDTRQLink", "SN" };

        internal DataLink_Ds(XElement node) : base(node) { }

        public string ShortName => Get("SN");
    }

    /// <summary>The texts the library gives to links and labels.</summary>
    static class Messages
    {
        internal const string NotChecked = "Not checked against a DDT file";
        internal const string NotInDdt = "Not found in the DDT file";
        internal const string DataNotInDid = "The DID of the DDT file has no such data";
        internal const string DidValueDiffers = "The DID value differs from the DDT file's: {0}";
        internal const string DidDataMissing = "Data of the DDT file's DID missing in the label";
    }
}
