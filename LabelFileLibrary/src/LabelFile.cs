/*
 * Loads a label file's XML, builds one label object per Label element into the section of its
 * category, and checks each label against the central labels base. The XDocument is kept, so Save
 * only has each label write its values back into its own nodes before the whole document is
 * written. LinkDdtFile then matches every link against the lists a DDT_File derives, sets each
 * link's status, and fills that DDT file's CheckerResult with the counts. A successful Load must
 * come before Save, LinkDdtFile or an export, because each of these uses the loaded document or
 * file info. Edits reach FileChange through Modified, which the links call through their owner's
 * file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using BaseLabelsLibrary;
using DdtLibrary;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Tools.Events;

namespace LabelFileLibrary
{
    /// <summary>
    /// A label file (LabelsFile with ADMIN-DATA and Labels/&lt;section&gt;/Label), as the label
    /// creator writes it and the label merger edits it. The document is kept as loaded: the
    /// model reads and writes its elements, so what the editor does not model (the Request
    /// section, Category elements, other attributes) is saved back unchanged.
    /// </summary>
    public class LabelFile
    {
        /// <summary>
        /// Set on each Load by CheckAgainstBaseLabels, from the mode the base reports at that
        /// moment.
        /// </summary>
        public enum BaseLabelCheckingModes
        {
            /// <summary>The central base was not available: no label was checked.</summary>
            NoCheck,
            /// <summary>Checked against the off-line copy of the base.</summary>
            UnknowChecking,
            /// <summary>Checked against the base on line.</summary>
            Checked
        }

        /// <summary>
        /// May be null; DataSavingGroup and CheckAgainstBaseLabels both treat null like a base
        /// whose mode is NotAvailable.
        /// </summary>
        BaseLabels _baseLabels;
        /// <summary>
        /// Null until a Load succeeds, and reset to null by Clear.
        /// </summary>
        XDocument _document;
        /// <summary>
        /// Slot i belongs to the section named Labels.SectionNames[i] and to category
        /// (Labels.Categories)i, so the name array and the enum must stay in the same order.
        /// </summary>
        readonly LabelsSection[] _sections = new LabelsSection[Labels.SectionNames.Length];

        public LabelFile(BaseLabels baseLabels)
        {
            _baseLabels = baseLabels;
            // Fills every slot at once, so the section accessors never return null, even before a
            // file is loaded.
            Clear();
        }

        /// <summary>The base that the next Load checks the labels against.</summary>
        public BaseLabels BaseLabels { set => _baseLabels = value; }

        /// <summary>
        /// Set by Modified; cleared when a load or a save completes.
        /// </summary>
        public TEventsModify FileChange { get; } = new TEventsModify();
        public bool IsLabelFileLoaded { get; private set; }
        public FileInfo LabelFileInfo { get; private set; }
        public string DdtVariant { get; private set; }
        public DDT_File DdtFile { get; private set; }
        public BaseLabelCheckingModes BaseLabelCheckingMode { get; private set; }
        public AdminData AdminData { get; private set; }
        /// <summary>
        /// Every label of every section, in load order, one section after the other. Clear replaces
        /// the collection, so a holder of the old reference keeps the previous file's labels.
        /// </summary>
        public ObservableCollection<Label> Alls { get; private set; }

        public LabelsSection Readable => _sections[(int)Labels.Categories.Read];
        public LabelsSection Writable => _sections[(int)Labels.Categories.Write];
        public LabelsSection IOControl => _sections[(int)Labels.Categories.Io];
        public LabelsSection Routine => _sections[(int)Labels.Categories.Routine];
        public LabelsSection Scripts => _sections[(int)Labels.Categories.Scripts];
        public LabelsSection Snapshot => _sections[(int)Labels.Categories.Snapshot];
        public LabelsSection Extended => _sections[(int)Labels.Categories.Extended];
        /// <summary>
        /// This cast holds because Clear creates a FaultSection in this slot and a plain
        /// LabelsSection in every other one.
        /// </summary>
        public FaultSection Fault => (FaultSection)_sections[(int)Labels.Categories.Fault];
        public LabelsSection DCAL => _sections[(int)Labels.Categories.DataCalibration];
        public LabelsSection DataSaving => _sections[(int)Labels.Categories.DataSaving];

        /// <summary>
        /// Called through Owner.File by link setters when an attribute value actually changes.
        /// </summary>
        internal void Modified() => FileChange.SetModify();

        /// <summary>
        /// Returns an empty string when there is no base or the base is unavailable; otherwise the
        /// base answers.
        /// </summary>
        internal string DataSavingGroup(string labelId)
            => _baseLabels == null || BaseLabels.BaseLabelModes.NotAvailable == _baseLabels.BaseLabelMode ? string.Empty : _baseLabels.GetDataSavingGroup(labelId);

        void Clear()
        {
            // The Fault slot needs its own section type; every other category shares
            // LabelsSection.
            for (int i = 0; i < _sections.Length; i++)
                _sections[i] = i == (int)Labels.Categories.Fault ? new FaultSection() : new LabelsSection();
            Alls = new ObservableCollection<Label>();
            IsLabelFileLoaded = false;
            LabelFileInfo = null;
            DdtFile = null;
            DdtVariant = string.Empty;
            AdminData = null;
            _document = null;
        }

        /// <summary>
        /// Reads the file; throws XmlException when it is not a label file (no LabelsFile root
        /// with a Labels element), and what XDocument throws on an unreadable one. A refused file
        /// leaves the loaded one in place.
        /// </summary>
        public void Load(FileInfo labelFileInfo)
        {
            XDocument document = XDocument.Load(labelFileInfo.FullName);
            // Both the XDocument.Load call and this check run before Clear, so a refused or
            // unreadable file leaves the current one untouched.
            XElement labels = document.Root.Name.LocalName == "LabelsFile" ? document.Root.Element("Labels") : null;
            if (labels == null)
                throw new XmlException("<LabelsFile><Labels> not found in " + labelFileInfo.Name);
            Clear();

            // Takes the DDTVariant of the first VariantLink anywhere under Labels, in document
            // order, or an empty string when there is none. Save later hands this value to every
            // label.
            DdtVariant = (string)labels.Descendants("VariantLink").Attributes("DDTVariant").FirstOrDefault() ?? string.Empty;
            for (int i = 0; i < _sections.Length; i++)
            {
                XElement section = labels.Element(Labels.SectionNames[i]);
                // A section missing from the file simply stays empty.
                if (section == null) continue;
                foreach (XElement node in section.Elements("Label"))
                {
                    Label label = NewLabel((Labels.Categories)i, node);
                    _sections[i].Labels.Add(label);
                    Alls.Add(label);
                }
            }
            // Reads only Alls, so it can run before the document and the file info are stored.
            CheckAgainstBaseLabels();

            AdminData = new AdminData(document.Root);
            _document = document;
            LabelFileInfo = labelFileInfo;
            IsLabelFileLoaded = true;
            // Done last, so the freshly loaded file counts as unmodified whatever the steps above
            // signalled.
            FileChange.ClearModify();
        }

        Label NewLabel(Labels.Categories category, XElement node)
        {
            // Any category not listed, DataSaving among them, gets a Label_Ds.
            switch (category)
            {
                case Labels.Categories.Read: return new Label_Rd(this, node);
                case Labels.Categories.Write: return new Label_Wt(this, node);
                case Labels.Categories.Io: return new Label_Io(this, node);
                case Labels.Categories.Routine: return new Label_Rt(this, node);
                case Labels.Categories.Scripts: return new Label_Sc(this, node);
                case Labels.Categories.Snapshot: return new Label_Sr(this, node);
                case Labels.Categories.Extended: return new Label_Ex(this, node);
                case Labels.Categories.Fault: return new Label_Ft(this, node);
                case Labels.Categories.DataCalibration: return new Label_Dc(this, node);
                default: return new Label_Ds(this, node);
            }
        }

        /// <summary>Each label against the central base (BaseLabels.Check, by id, name and category).</summary>
        void CheckAgainstBaseLabels()
        {
            // No base or NotAvailable gives NoCheck; OffLine gives UnknowChecking; any other mode
            // gives Checked.
            if (_baseLabels == null || BaseLabels.BaseLabelModes.NotAvailable == _baseLabels.BaseLabelMode)
                BaseLabelCheckingMode = BaseLabelCheckingModes.NoCheck;
            else
                BaseLabelCheckingMode = BaseLabels.BaseLabelModes.OffLine == _baseLabels.BaseLabelMode ? BaseLabelCheckingModes.UnknowChecking : BaseLabelCheckingModes.Checked;

            foreach (Label label in Alls)
            {
                if (BaseLabelCheckingModes.NoCheck == BaseLabelCheckingMode)
                {
                    // When nothing can be checked, every label gets both flags and the same
                    // message.
                    label.ReferenceLabelStatus = BaseLabels.ReferenceLabelStatusValues.NotAvailable | BaseLabels.ReferenceLabelStatusValues.LabelError;
                    label.BaseLabelStatusMessage = "Central labels base not available: not checked";
                    continue;
                }
                // The category is passed as a bit, 1 shifted left by its index: a category whose
                // value is 3 becomes 8. RefLabel.Categories must therefore use the same order as
                // Labels.Categories.
                BaseLabels.ReferenceLabelStatusValues status = _baseLabels.Check(label.LabelId, label.LabelName, (RefLabel.Categories)(1 << (int)label.Category));
                label.ReferenceLabelStatus = status;
                // Only the first flag in this order shapes the message: a missing id hides a name
                // mismatch, and a name mismatch hides a category mismatch.
                if (status.HasFlag(BaseLabels.ReferenceLabelStatusValues.LabelIdNotExists))
                    label.BaseLabelStatusMessage = "Label id not in the central labels base";
                else if (status.HasFlag(BaseLabels.ReferenceLabelStatusValues.LabelNameNotMatch))
                    label.BaseLabelStatusMessage = "Description differs from the central labels base";
                else if (status.HasFlag(BaseLabels.ReferenceLabelStatusValues.LabelCategoryNotMatch))
                    label.BaseLabelStatusMessage = "Category differs from the central labels base";
                else
                    label.BaseLabelStatusMessage = "Label found in the central labels base";
                // The off-line suffix is added to whichever message was chosen above.
                if (status.HasFlag(BaseLabels.ReferenceLabelStatusValues.OffLine))
                    label.BaseLabelStatusMessage += " (off-line copy)";
            }
        }

        /// <summary>
        /// Saves to the path last loaded or saved.
        /// </summary>
        public void Save() => SaveAs(LabelFileInfo);

        /// <summary>Writes the labels back into the document and saves it; the file becomes the one saved.</summary>
        public void SaveAs(FileInfo labelFileInfo)
        {
            // Every label writes its values, together with the current variant, into its nodes
            // first. A variant changed by LinkDdtFile reaches the file only through this step.
            foreach (Label label in Alls) label.Write(DdtVariant);
            _document.Save(labelFileInfo.FullName);
            // Later calls to Save go to this new path.
            LabelFileInfo = new FileInfo(labelFileInfo.FullName);
            FileChange.ClearModify();
        }

        /// <summary>
        /// Links the DDT file and checks every link against it, by the pairs the editor matches:
        /// read and snapshot (DDTLink, DDTRQLink) against the read list of the label's type, write
        /// and extended likewise against theirs, IO, routine and scripts DDTRQLink against the
        /// request names, faults (ID_DTC, DTC_FT) against the devices' failure types, DCAL links
        /// by DID name, data and value, data saving by DID value or name. A DDT file of another
        /// ECU makes its name the label file's variant.
        /// </summary>
        public void LinkDdtFile(DDT_File ddtFile)
        {
            DdtFile = ddtFile;
            // Marks the file modified only when the ECU name differs from the variant it already
            // holds.
            if (ddtFile.EcuInfos.Name != DdtVariant)
            {
                DdtVariant = ddtFile.EcuInfos.Name;
                Modified();
            }
            DDT_Services services = ddtFile.Services;
            foreach (Label label in Alls)
            {
                switch (label.Category)
                {
                    case Labels.Categories.Read:
                    case Labels.Categories.Snapshot:
                        // A Parameter label is checked against ReadParams and a State label
                        // against ReadStates; any other type is checked against ReadAll. Snapshot
                        // labels share the read lists.
                        CheckServiceData(label, label.LabelType == Labels.Types.Parameter ? services.DisplayServiceDataReadParams
                            : label.LabelType == Labels.Types.State ? services.DisplayServiceDataReadStates : services.DisplayServiceDataReadAll);
                        break;
                    case Labels.Categories.Write:
                        CheckServiceData(label, services.DisplayServiceDataWriteAll);
                        break;
                    case Labels.Categories.Extended:
                        CheckServiceData(label, services.DisplayServiceDataExtendeds);
                        break;
                    case Labels.Categories.Io:
                        CheckService(label, services.DisplayServiceIo);
                        break;
                    case Labels.Categories.Routine:
                        CheckService(label, services.DisplayServiceRoutine);
                        break;
                    case Labels.Categories.Scripts:
                        CheckService(label, services.DisplayServiceScripts);
                        break;
                    case Labels.Categories.Fault:
                        // A fault link is found when one device's value and one of its failure
                        // types equal ID_DTC and DTC_FT exactly. The comparison is ordinal, so
                        // "4A" does not match "4a".
                        foreach (DataLink_Ft link in label.DataLinks)
                            Found(link, ddtFile.Devices.DTCs.Any(d => d.DeviceValue == link.ID_DTC && d.FailureTypeValue == link.DTC_FT));
                        break;
                    case Labels.Categories.DataCalibration:
                        // Covers every Dcal DID with at least one data; a Dcal DID with no data is
                        // in neither list.
                        CheckDcal((Label_Dc)label, services.DisplayDidDCALSimple.Concat(services.DisplatDidDCALComplexe).ToList());
                        break;
                    case Labels.Categories.DataSaving:
                        // Found when a DataSaving DID's value equals the part after "|22", or its
                        // name equals the whole DDTRQLink or the part before "|22".
                        foreach (DataLink_Ds link in label.DataLinks)
                            Found(link, services.DisplayDidDataSaving.Any(d => d.Value == link.DIDValue || d.Name == link.DDTRQLink || d.Name == link.DidName));
                        break;
                }
            }

            // Errors are links flagged Undefined. Staged links are those not Ok but not Undefined.
            // With links Ok, Ok, Undefined and DidValueError|StagingForUpdating, there is 1 error
            // and 1 staged link, so both HasError and HasWarning become true.
            List<LinkGeneric> links = Alls.SelectMany(l => l.DataLinks).ToList();
            int errors = links.Count(l => l.Status.HasFlag(LinkGeneric.StatusValues.Undefined));
            int staged = links.Count(l => !l.IsValid && !l.Status.HasFlag(LinkGeneric.StatusValues.Undefined));
            ddtFile.CheckerResult.IsDone = true;
            ddtFile.CheckerResult.HasError = errors > 0;
            ddtFile.CheckerResult.HasWarning = staged > 0;
            ddtFile.CheckerResult.ResultMessage = string.Format("{0} labels, {1} links checked: {2} not found in the DDT file, {3} to confirm", Alls.Count, links.Count, errors, staged);
        }

        static void Found(LinkGeneric link, bool found)
        {
            if (found) link.SetStatus(LinkGeneric.StatusValues.Ok, string.Empty);
            else link.SetStatus(LinkGeneric.StatusValues.Undefined, Messages.NotInDdt);
        }

        static void CheckServiceData(Label label, IEnumerable<DDT_DisplayServiceData> rows)
        {
            // Turned into a list once, because each DisplayServiceData property builds a fresh
            // query on every access.
            List<DDT_DisplayServiceData> list = rows.ToList();
            // Needs both the data name and the request name to match a single row.
            foreach (LinkGeneric link in label.DataLinks)
                Found(link, list.Any(r => r.DataName == link.DDTLink && r.ServiceName == link.DDTRQLink));
        }

        static void CheckService(Label label, IEnumerable<DDT_DisplayService> rows)
        {
            List<DDT_DisplayService> list = rows.ToList();
            foreach (LinkGeneric link in label.DataLinks)
            {
                // Only the request name is compared; DDTLink plays no part for IO, routine and
                // script links.
                DDT_DisplayService row = list.FirstOrDefault(r => r.ServiceName == link.DDTRQLink);
                Found(link, row != null);
                if (row != null && link is RqLink_Sc script) script.Template = row.Frame;
            }
        }

        /// <summary>
        /// A DID the DDT file lacks leaves its links undefined; a data the DID lacks likewise. A
        /// value that differs is staged for updating; a data of the DID that the label lacks is
        /// added, staged for adding, after the DID's links.
        /// </summary>
        static void CheckDcal(Label_Dc label, List<DDT_DID> dids)
        {
            // Drops links added by an earlier check, so linking again does not add them twice. The
            // ToList lets the list be changed while the loop runs.
            foreach (LinkGeneric staged in label.DataLinks.Where(l => l.Status.HasFlag(LinkGeneric.StatusValues.StagingForAdding)).ToList())
                label.DataLinks.Remove(staged);
            // Groups links by the DID name before "|22", in order of first appearance. ToList is
            // needed because the loop below inserts into DataLinks.
            foreach (IGrouping<string, DataLink_Dc> group in label.DataLinks.Cast<DataLink_Dc>().GroupBy(l => l.DidName).ToList())
            {
                // The DID is matched by name only; each link's value is compared below.
                DDT_DID did = dids.FirstOrDefault(d => d.Name == group.Key);
                foreach (DataLink_Dc link in group)
                {
                    link.LinkedDid = did;
                    // For DID "X" with data A and B and value 1234: link "X|221234"/A is Ok, link
                    // "X|221200"/A is staged for updating, and link "X|221234"/C is Undefined
                    // because the DID has no such data.
                    if (did == null || !did.DataNames.Contains(link.DDTLink))
                        link.SetStatus(LinkGeneric.StatusValues.Undefined, did == null ? Messages.NotInDdt : Messages.DataNotInDid);
                    else if (link.LbdValue != did.Value)
                        link.SetStatus(LinkGeneric.StatusValues.DidValueError | LinkGeneric.StatusValues.StagingForUpdating, string.Format(Messages.DidValueDiffers, did.Value));
                    else
                        link.SetStatus(LinkGeneric.StatusValues.Ok, string.Empty);
                }
                // When the DDT file has no DID of this name, nothing is added and the label is not
                // renumbered.
                if (did == null) continue;
                // New links go right after the group's last link. If the group sits at positions 2
                // and 3 and two data are missing, they are inserted at 4 and 5, in the DID's
                // order.
                int index = label.DataLinks.IndexOf(group.Last());
                foreach (string dataName in did.DataNames.Where(n => group.All(l => l.DDTLink != n)))
                {
                    // The node starts with every DCAL attribute present and empty. DDTRQLink is
                    // copied from the group's first link, so the new link joins the same DID.
                    DataLink_Dc link = new DataLink_Dc(new XElement("DataLink", DataLink_Dc.Attributes.Select(a => new XAttribute(a, string.Empty)))) { LinkedDid = did, Owner = label };
                    link.Node.SetAttributeValue("DDTRQLink", group.First().DDTRQLink);
                    link.Node.SetAttributeValue("DDTLink", dataName);
                    // These flags count the link as staged, not as an error; ConfirmAdding clears
                    // them.
                    link.SetStatus(LinkGeneric.StatusValues.MissingDidValue | LinkGeneric.StatusValues.StagingForAdding, Messages.DidDataMissing);
                    label.DataLinks.Insert(++index, link);
                }
                label.Renumber();
            }
        }

        /// <summary>
        /// Header row of both exports; its order must match the order of the values in ExportRows.
        /// </summary>
        static readonly string[] ExportColumns = { "Category", "LabelId", "LabelName", "SubName", "DDTRQLink", "DDTLink", "ShortName", "Status" };

        /// <summary>One row per link: category, label id and description, order, request, data, short name, status.</summary>
        IEnumerable<string[]> ExportRows()
            => Alls.SelectMany(label => label.DataLinks.Select(link => new[]
            {
                label.Category.ToString(), label.LabelId, label.LabelName, link.SubName.ToString(), link.DDTRQLink, link.DDTLink,
                (string)link.Node.Attribute("SN") ?? (string)link.Node.Attribute("SNRead") ?? string.Empty, link.StatusOkKo
            }));

        /// <summary>Semicolon text, a header line then one line per link; a ';' inside a value cuts it there.</summary>
        public void ExportToCsv(FileInfo csvFileInfo)
        {
            IEnumerable<string> lines = new[] { ExportColumns }.Concat(ExportRows())
                .Select(row => string.Join(";", row.Select(value => value.Split(';')[0])));
            // Encoding.UTF8 makes File.WriteAllLines start the file with a byte-order mark.
            File.WriteAllLines(csvFileInfo.FullName, lines, Encoding.UTF8);
        }

        /// <summary>An .xlsx workbook, sheet "Labels": the tool version, then the header and one row per link.</summary>
        public void ExportToExcel(FileInfo excelFileInfo, string toolVersion)
        {
            using (SpreadsheetDocument workbook = SpreadsheetDocument.Create(excelFileInfo.FullName, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbookPart = workbook.AddWorkbookPart();
                workbookPart.Workbook = new Workbook();
                WorksheetPart sheetPart = workbookPart.AddNewPart<WorksheetPart>();
                SheetData data = new SheetData();
                // The first row holds the tool version and the loaded file's name, so a file must
                // be loaded first.
                IEnumerable<string[]> rows = new[] { new[] { "Tool", toolVersion, LabelFileInfo.Name }, ExportColumns }.Concat(ExportRows());
                foreach (string[] row in rows)
                    data.AppendChild(new Row(row.Select(value => new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(value)) })));
                sheetPart.Worksheet = new Worksheet(data);
                // The sheet's Id links it to the worksheet part added above; it is the only sheet.
                workbookPart.Workbook.AppendChild(new Sheets(new Sheet { Id = workbookPart.GetIdOfPart(sheetPart), SheetId = 1, Name = "Labels" }));
                // Disposing the document at the end of the using block writes the package to disk.
                workbookPart.Workbook.Save();
            }
        }
    }
}
