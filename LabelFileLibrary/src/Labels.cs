/*
 * Wraps the label file's XML as editable labels, sections and admin data: each object keeps its
 * XElement and reads and writes through it, so changes land in the document itself. A Label
 * collects the link elements of its first VariantLink into DataLinks, sorted by Subname. Every
 * add, insert, move or remove renumbers SubName as 1..n and calls File.Modified. Write later puts
 * the link nodes back under the VariantLink in that order. DCAL labels treat links that share a
 * DDTRQLink as one DID, and move or remove them together.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using BaseLabelsLibrary;
using DdtLibrary;

namespace LabelFileLibrary
{
    public static class Labels
    {
        /// <summary>In the order of RefLabel.Categories (002): category n is the flag 1 &lt;&lt; n.</summary>
        public enum Categories
        {
            Read,
            Write,
            Io,
            Routine,
            Scripts,
            Snapshot,
            Extended,
            Fault,
            DataCalibration,
            DataSaving
        }

        /// <summary>
        /// Parameter and State by the id prefix (RefLabel.PREFIX ReadParam "PR", ReadState "ET");
        /// DcalComplex for a DCAL label one of whose DIDs has several data.
        /// </summary>
        public enum Types
        {
            Other,
            Parameter,
            State,
            DcalComplex
        }

        /// <summary>The section element of each category under LabelsFile/Labels.</summary>
        internal static readonly string[] SectionNames = { "Readable", "Writable", "IOControl", "Routine", "Scripts", "Snapshot", "Extended", "Fault", "DCAL", "DataSaving" };
    }

    /// <summary>Requirement/@Name, @Comment, @Constraints, @Conformity, and the label's @Group, @Mandatory.</summary>
    public class Requirement
    {
        /// <summary>
        /// Each value falls back to an empty string when the Requirement child or the attribute is
        /// absent. Group takes defaultGroup when the label's Group is absent or empty; only
        /// DataSaving labels pass a non-empty default, from file.DataSavingGroup.
        /// </summary>
        internal Requirement(XElement label, string defaultGroup)
        {
            XElement requirement = label.Element("Requirement");
            Name = (string)requirement?.Attribute("Name") ?? string.Empty;
            Comment = (string)requirement?.Attribute("Comment") ?? string.Empty;
            Constraints = (string)requirement?.Attribute("Constraints") ?? string.Empty;
            Conformity = (string)requirement?.Attribute("Conformity") ?? string.Empty;
            Group = (string)label.Attribute("Group") ?? string.Empty;
            if (Group == string.Empty) Group = defaultGroup;
            Mandatory = (string)label.Attribute("Mandatory") ?? string.Empty;
        }

        public string Name { get; }
        public string Comment { get; }
        public string Constraints { get; }
        public string Conformity { get; }
        public string Group { get; }
        public string Mandatory { get; }
    }

    /// <summary>
    /// One Label element of a section. Its links are those of its first VariantLink, kept in their
    /// Subname order.
    /// </summary>
    public abstract class Label
    {
        internal readonly LabelFile File;
        internal readonly XElement Node;
        internal readonly XElement VariantLink;

        /// <summary>
        /// Loading changes the XML: when Variants or VariantLink is missing, it is created and
        /// attached to the node. A new VariantLink has empty DDTVariant and EVariantName.
        /// </summary>
        protected Label(LabelFile file, XElement node, Labels.Categories category)
        {
            File = file;
            Node = node;
            Category = category;
            XElement variants = node.Element("Variants") ?? new XElement("Variants");
            if (variants.Parent == null) node.Add(variants);
            VariantLink = variants.Element("VariantLink") ?? new XElement("VariantLink", new XAttribute("DDTVariant", string.Empty), new XAttribute("EVariantName", string.Empty));
            if (VariantLink.Parent == null) variants.Add(VariantLink);

            // Links with a missing or non-numeric Subname sort last through int.MaxValue. OrderBy
            // is stable, so ties keep document order.
            DataLinks = new ObservableCollection<LinkGeneric>(VariantLink.Elements()
                .Where(e => e.Name == "DataLink" || e.Name == "RQLink" || e.Name == "RspLink")
                .Select(CreateLink)
                .OrderBy(l => int.TryParse((string)l.Node.Attribute("Subname"), out int subName) ? subName : int.MaxValue));
            // Owner must be set before any setter runs, so that Set and Move can reach the label
            // and its File.
            foreach (LinkGeneric link in DataLinks) link.Owner = this;
            // Replaces whatever Subname values the file held with positions, e.g. Subnames 3, 7
            // and "x" become SubName 1, 2, 3.
            Renumber();

            // LabelType stays Other, the enum default, when neither prefix matches. Label_Dc can
            // still set DcalComplex after this base constructor returns.
            string id = LabelId;
            if (id.StartsWith(RefLabel.PREFIX.ReadParam)) LabelType = Labels.Types.Parameter;
            else if (id.StartsWith(RefLabel.PREFIX.ReadState)) LabelType = Labels.Types.State;
            Requirement = new Requirement(node, category == Labels.Categories.DataSaving ? file.DataSavingGroup(id) : string.Empty);
        }

        /// <summary>
        /// Called from the base constructor before a derived constructor body runs, so overrides
        /// can use only the node they are given.
        /// </summary>
        protected abstract LinkGeneric CreateLink(XElement node);

        public Labels.Categories Category { get; }
        public Labels.Types LabelType { get; protected set; }
        public string LabelId => (string)Node.Attribute("Name") ?? string.Empty;
        public string LabelName => (string)Node.Attribute("Description") ?? string.Empty;
        public Requirement Requirement { get; }
        public ObservableCollection<LinkGeneric> DataLinks { get; }
        /// <summary>
        /// A label with no links is valid, since All on an empty collection is true.
        /// </summary>
        public bool IsValid => DataLinks.All(l => l.IsValid);

        /// <summary>The statuses of all its links together; Ok when every link is.</summary>
        public LinkGeneric.StatusValues Status => DataLinks.Aggregate(LinkGeneric.StatusValues.Ok, (status, link) => status | link.Status);

        public BaseLabels.ReferenceLabelStatusValues ReferenceLabelStatus { get; internal set; }
        public string BaseLabelStatusMessage { get; internal set; } = string.Empty;

        /// <summary>
        /// Only the collection changes here; the XML node leaves the VariantLink when Write
        /// rebuilds it.
        /// </summary>
        public bool RemoveLink(LinkGeneric link)
        {
            if (!DataLinks.Remove(link)) return false;
            Renumber();
            File.Modified();
            return true;
        }

        /// <summary>Adds the link at the end (subName 0) or at the position subName, shifting the later ones.</summary>
        internal T Place<T>(T link, int subName) where T : LinkGeneric
        {
            // A placed link starts as Ok with no message, replacing the Undefined status set by
            // the link constructor.
            link.Owner = this;
            link.SetStatus(LinkGeneric.StatusValues.Ok, string.Empty);
            // Example with 3 links: subName 2 inserts at index 1, and the old 2nd and 3rd become 3
            // and 4. A subName of 0 or of 4 or more appends.
            if (subName <= 0 || subName > DataLinks.Count) DataLinks.Add(link);
            else DataLinks.Insert(subName - 1, link);
            Renumber();
            File.Modified();
            return link;
        }

        internal bool Move(LinkGeneric link, int step)
        {
            int index = DataLinks.IndexOf(link);
            // Returns false when the link is not in this label or the move would pass either end.
            if (index < 0 || index + step < 0 || index + step >= DataLinks.Count) return false;
            DataLinks.Move(index, index + step);
            Renumber();
            File.Modified();
            return true;
        }

        internal void Renumber()
        {
            for (int i = 0; i < DataLinks.Count; i++) DataLinks[i].SubName = i + 1;
        }

        /// <summary>Puts the links back under the VariantLink, in order; links still staged for adding are left out.</summary>
        internal void Write(string ddtVariant)
        {
            // Every existing link element is detached first, then the kept ones are re-added, so
            // the XML order matches DataLinks.
            VariantLink.SetAttributeValue("DDTVariant", ddtVariant);
            VariantLink.Elements().Where(e => e.Name == "DataLink" || e.Name == "RQLink" || e.Name == "RspLink").Remove();
            int subName = 0;
            // Subname is counted only over written links, so a skipped staged link leaves no gap.
            // The XML number can then differ from the SubName property, which counts staged links
            // too.
            foreach (LinkGeneric link in DataLinks.Where(l => !l.Status.HasFlag(LinkGeneric.StatusValues.StagingForAdding)))
            {
                link.Node.SetAttributeValue("Subname", (++subName).ToString());
                VariantLink.Add(link.Node);
            }
        }

        /// <summary>
        /// Every listed attribute is created with an empty value, so a new link carries the full
        /// attribute set of its kind.
        /// </summary>
        protected static XElement NewLinkNode(string name, string[] attributes)
            => new XElement(name, attributes.Select(a => new XAttribute(a, string.Empty)));
    }

    /// <summary>A label whose links name one data of one DDT request.</summary>
    public abstract class LabelServiceData : Label
    {
        protected LabelServiceData(LabelFile file, XElement node, Labels.Categories category) : base(file, node, category) { }

        protected abstract LinkDataRequest NewLink(XElement node);

        protected override LinkGeneric CreateLink(XElement node) => NewLink(node);

        /// <summary>
        /// Owner is still null while DDTRQLink and DDTLink are set, so Set does not call Modified;
        /// Place calls it once. A null data gives an empty DDTLink.
        /// </summary>
        internal void Link(DDT_Service service, DDT_Data data, int subName)
        {
            LinkDataRequest link = NewLink(NewLinkNode("DataLink", LinkDataRequest.Attributes));
            link.DDTRQLink = service.Name;
            link.DDTLink = data == null ? string.Empty : data.Name;
            Place(link, subName);
        }
    }

    public class Label_Rd : LabelServiceData
    {
        internal Label_Rd(LabelFile file, XElement node) : base(file, node, Labels.Categories.Read) { }
        protected override LinkDataRequest NewLink(XElement node) => new DataLink_Rd(node);
        public void AddNewDataLink(DDT_Service service, DDT_Data data) => Link(service, data, 0);
        public void InsertNewDataLink(DDT_Service service, DDT_Data data, int subName) => Link(service, data, subName);
    }

    public class Label_Wt : LabelServiceData
    {
        internal Label_Wt(LabelFile file, XElement node) : base(file, node, Labels.Categories.Write) { }
        protected override LinkDataRequest NewLink(XElement node) => new DataLink_Wt(node);
        public void InsertNewDataLink(DDT_Service service, DDT_Data data, int subName) => Link(service, data, subName);
    }

    public class Label_Io : LabelServiceData
    {
        internal Label_Io(LabelFile file, XElement node) : base(file, node, Labels.Categories.Io) { }
        protected override LinkDataRequest NewLink(XElement node) => new DataLink_Io(node);
        /// <summary>
        /// IO control links name only the request, so data is null and DDTLink stays empty.
        /// </summary>
        public void InsertNewDataLink(DDT_Service service, int subName) => Link(service, null, subName);
    }

    public class Label_Rt : LabelServiceData
    {
        internal Label_Rt(LabelFile file, XElement node) : base(file, node, Labels.Categories.Routine) { }
        protected override LinkDataRequest NewLink(XElement node) => new DataLink_Rt(node);
        public void InsertNewDataLink(DDT_Service service, int subName) => Link(service, null, subName);
    }

    public class Label_Sr : LabelServiceData
    {
        internal Label_Sr(LabelFile file, XElement node) : base(file, node, Labels.Categories.Snapshot) { }
        protected override LinkDataRequest NewLink(XElement node) => new DataLink_Sr(node);
        public void AddNewDataLink(DDT_Service service, DDT_Data data) => Link(service, data, 0);
        public void InsertNewDataLink(DDT_Service service, DDT_Data data, int subName) => Link(service, data, subName);
    }

    public class Label_Ex : LabelServiceData
    {
        internal Label_Ex(LabelFile file, XElement node) : base(file, node, Labels.Categories.Extended) { }
        protected override LinkDataRequest NewLink(XElement node) => new DataLink_Ex(node);
        public void InsertNewDataLink(DDT_Service service, DDT_Data data, int subName) => Link(service, data, subName);
    }

    public class Label_Sc : Label
    {
        internal Label_Sc(LabelFile file, XElement node) : base(file, node, Labels.Categories.Scripts) { }
        protected override LinkGeneric CreateLink(XElement node) => new RqLink_Sc(node);

        public void AddNewRqLink(DDT_Service service) => InsertNewRqLink(service, 0);

        public void InsertNewRqLink(DDT_Service service, int subName)
        {
            // Template holds the request frame; DDTLink is left empty because a script links a
            // whole request.
            RqLink_Sc link = new RqLink_Sc(NewLinkNode("RQLink", RqLink_Sc.Attributes)) { Template = service.Frame };
            link.DDTRQLink = service.Name;
            Place(link, subName);
        }
    }

    public class Label_Ft : Label
    {
        internal Label_Ft(LabelFile file, XElement node) : base(file, node, Labels.Categories.Fault) { }
        protected override LinkGeneric CreateLink(XElement node) => new DataLink_Ft(node);

        public void AddNewDataLink(DDT_Device device, DDT_FailureType failureType) => InsertNewDataLink(device, failureType, 0);

        public void InsertNewDataLink(DDT_Device device, DDT_FailureType failureType, int subName)
        {
            // DDTLink takes the device name, ID_DTC the device's DTC id and DTC_FT the failure
            // type value.
            DataLink_Ft link = new DataLink_Ft(NewLinkNode("DataLink", DataLink_Ft.Attributes));
            link.DDTLink = device.Name;
            link.ID_DTC = device.Value;
            link.DTC_FT = failureType.Value;
            Place(link, subName);
        }
    }

    public class Label_Ds : Label
    {
        internal Label_Ds(LabelFile file, XElement node) : base(file, node, Labels.Categories.DataSaving) { }
        protected override LinkGeneric CreateLink(XElement node) => new DataLink_Ds(node);

        public void AddNewDataLink(DDT_DID did) => InsertNewDataLink(did, 0);

        public void InsertNewDataLink(DDT_DID did, int subName)
        {
            DataLink_Ds link = new DataLink_Ds(NewLinkNode("DataLink", DataLink_Ds.Attributes));
            // DDTRQLink takes the "name|22value" form built by LinkDid.RqLink; DDTLink stays
            // empty.
            link.DDTRQLink = LinkDid.RqLink(did);
            Place(link, subName);
        }
    }

    /// <summary>A DCAL label: its links come by DID, one link per data of the DID, sharing DDTRQLink.</summary>
    public class Label_Dc : Label
    {
        internal Label_Dc(LabelFile file, XElement node) : base(file, node, Labels.Categories.DataCalibration)
        {
            // Runs after the base constructor has read the links. Any DDTRQLink shared by two or
            // more links, adjacent or not, marks the label DcalComplex, overriding Parameter or
            // State.
            if (DataLinks.GroupBy(l => l.DDTRQLink).Any(g => g.Count() > 1)) LabelType = Labels.Types.DcalComplex;
        }

        protected override LinkGeneric CreateLink(XElement node) => new DataLink_Dc(node);

        /// <summary>
        /// The ToList snapshot lets callers such as RemoveDid remove items from DataLinks while
        /// iterating.
        /// </summary>
        public IEnumerable<DataLink_Dc> GetDidDataLinks(string ddtRqLink)
            => DataLinks.Cast<DataLink_Dc>().Where(l => l.DDTRQLink == ddtRqLink).ToList();

        /// <summary>
        /// Starting from Count makes every subName exceed the current count, so each data link is
        /// appended in order.
        /// </summary>
        public void AddNewDid(DDT_DID did) => PlaceDid(did, DataLinks.Count);

        /// <summary>Puts the DID's links in front of the DID that holds the given link.</summary>
        public void InsertNewDid(DDT_DID did, DataLink_Dc before)
            => PlaceDid(did, DataLinks.IndexOf(GetDidDataLinks(before.DDTRQLink).First()));

        public bool RemoveDid(DataLink_Dc link)
        {
            List<DataLink_Dc> did = GetDidDataLinks(link.DDTRQLink).ToList();
            // Returns false when the given link does not belong to this label under its DDTRQLink.
            // Otherwise every link sharing that DDTRQLink is removed, even one that is not
            // adjacent.
            if (did.Count == 0 || !did.Contains(link)) return false;
            foreach (DataLink_Dc item in did) DataLinks.Remove(item);
            Renumber();
            File.Modified();
            return true;
        }

        /// <summary>
        /// index is the 0-based position of the first new link; ++index turns it into the 1-based
        /// subName. Example: the next DID starts at index 2, so its data links go to subNames 3 and
        /// 4, and that DID shifts behind them.
        /// </summary>
        void PlaceDid(DDT_DID did, int index)
        {
            foreach (string dataName in did.DataNames)
            {
                // LinkedDid is set here, since this link comes straight from the DDT file's DID.
                DataLink_Dc link = new DataLink_Dc(NewLinkNode("DataLink", DataLink_Dc.Attributes)) { LinkedDid = did };
                link.DDTRQLink = LinkDid.RqLink(did);
                link.DDTLink = dataName;
                Place(link, ++index);
            }
        }

        /// <summary>Moves the links of the DID past the whole DID before (step -1) or after (+1) it.</summary>
        internal bool MoveDid(DataLink_Dc link, int step)
        {
            List<List<LinkGeneric>> dids = new List<List<LinkGeneric>>();
            foreach (LinkGeneric item in DataLinks)
            {
                // A new group starts whenever DDTRQLink differs from the current run's first link,
                // so a DID here is a run of consecutive links.
                if (dids.Count == 0 || dids.Last()[0].DDTRQLink != item.DDTRQLink) dids.Add(new List<LinkGeneric>());
                dids.Last().Add(item);
            }
            int index = dids.FindIndex(d => d.Contains(link));
            // Example: runs A, B, C; moving a link of B with step +1 gives A, C, B. Step -1 on A
            // returns false.
            if (index + step < 0 || index + step >= dids.Count) return false;
            List<LinkGeneric> moved = dids[index];
            dids.RemoveAt(index);
            dids.Insert(index + step, moved);
            // The collection is rebuilt with the same link objects, so links keep their status and
            // nodes while only their order and SubName change.
            DataLinks.Clear();
            foreach (LinkGeneric item in dids.SelectMany(d => d)) DataLinks.Add(item);
            Renumber();
            File.Modified();
            return true;
        }
    }

    /// <summary>The labels of one section of the file.</summary>
    public class LabelsSection
    {
        internal LabelsSection() { }
        public ObservableCollection<Label> Labels { get; } = new ObservableCollection<Label>();
    }

    public class FaultSection : LabelsSection
    {
        internal FaultSection() { }

        /// <summary>Every DTC and failure type pair that the fault labels link.</summary>
        public IEnumerable<DTC_Info> LinkedDTC
            => Labels.SelectMany(l => l.DataLinks).Cast<DataLink_Ft>().Select(l => new DTC_Info(l.ID_DTC, l.DTC_FT)).ToList();
    }

    public class DTC_Info
    {
        internal DTC_Info(string id, string failureType) { DTC_ID = id; DTC_FT = failureType; }
        public string DTC_ID { get; }
        public string DTC_FT { get; }
    }

    /// <summary>ADMIN-DATA: its DOC-REVISION elements.</summary>
    public class AdminData
    {
        readonly XElement _node;

        /// <summary>
        /// Loading makes sure ADMIN-DATA exists as the root's first child, with a DOC-REVISIONS
        /// holding at least one DOC-REVISION, so DocRevisions is never empty.
        /// </summary>
        internal AdminData(XElement root)
        {
            _node = root.Element("ADMIN-DATA");
            if (_node == null)
            {
                _node = new XElement("ADMIN-DATA");
                root.AddFirst(_node);
            }
            XElement revisions = _node.Element("DOC-REVISIONS") ?? new XElement("DOC-REVISIONS");
            if (revisions.Parent == null) _node.Add(revisions);
            if (!revisions.Elements("DOC-REVISION").Any()) revisions.Add(new XElement("DOC-REVISION"));
            // A snapshot of the revisions: DOC-REVISION elements added to the XML later do not
            // appear in DocRevisions.
            DocRevisions = revisions.Elements("DOC-REVISION").Select(r => new DocRevision(r)).ToList().AsReadOnly();
        }

        public IEnumerable<DocRevision> DocRevisions { get; }

        /// <summary>One line for every element of ADMIN-DATA with a text: "NAME: text".</summary>
        public override string ToString()
            => string.Join(System.Environment.NewLine, _node.Descendants().Where(e => !e.HasElements).Select(e => e.Name.LocalName + ": " + e.Value));
    }

    public class DocRevision
    {
        readonly XElement _node;

        internal DocRevision(XElement node) { _node = node; }

        /// <summary>The TOOL element, created when the revision has none.</summary>
        public string Tool
        {
            // A missing TOOL reads as an empty string.
            get => (string)_node.Element("TOOL") ?? string.Empty;
            // SetElementValue creates TOOL when absent and removes it when the value is null.
            set => _node.SetElementValue("TOOL", value);
        }
    }
}
