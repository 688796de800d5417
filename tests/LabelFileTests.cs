/*
 * Tests LabelFile the way LorvoFen uses it. Each test works on its own copy of a creator-format
 * sample, so saves never touch data/. Open places the off-line base, builds a LabelFile over a new
 * BaseLabels and records each FileChange event. It then loads the file, which checks every label
 * against the base, and links the DDT sample, which checks every link and fills the DDT checker
 * result. Edits raise FileChange with true, and Save raises it with false. Save, SaveAs and the
 * exports write files whose contents the tests read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BaseLabelsLibrary;
using DdtLibrary;
using DocumentFormat.OpenXml.Packaging;
using LabelFileLibrary;
using Xunit;
using Label = LabelFileLibrary.Label;

namespace LabelTools.Tests
{
    /// <summary>LabelFile as LorvoFen uses it, on a label file of the creator's format and the DDT sample.</summary>
    public class LabelFileTests
    {
        /// <summary>
        /// A Guid in "N" form, 32 hex digits, names a fresh folder per call. The file name
        /// Label_BCM_V1.xml is kept.
        /// </summary>
        static string CopyOfSample()
        {
            string file = Path.Combine(Path.GetTempPath(), "labelfile-" + Guid.NewGuid().ToString("N"), "Label_BCM_V1.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Copy(Path.Combine("data", "labelfile", "Label_BCM_V1.xml"), file);
            return file;
        }

        /// <summary>Loaded as LorvoFen does: with the base it holds (off line here), then linked to the DDT file.</summary>
        static LabelFile Open(string file, List<bool> changes, bool link = true)
        {
            // This must come before new BaseLabels, because the base mode is fixed at
            // construction. ChecksEachLabelAgainstTheBaseOffLine switches it the same way.
            BaseLabelsTests.PutOffLineFile(Path.Combine("data", "base", "LabelsDB.xml"));
            LabelFile labelFile = new LabelFile(new BaseLabels());
            // The handler is attached before Load, so events from loading and linking are recorded
            // too. A null list simply drops them.
            labelFile.FileChange.TEventModify += (sender, e) => changes?.Add(e.IsModify);
            labelFile.Load(new FileInfo(file));
            if (link)
                labelFile.LinkDdtFile(DDT_File.Load(new FileInfo(Path.Combine("data", "ddt", "BCM_V1.xml"))));
            return labelFile;
        }

        /// <summary>
        /// Single throws on a missing or repeated id.
        /// </summary>
        static Label Find(LabelFile file, string id) => file.Alls.Single(l => l.LabelId == id);

        static XElement SavedLabel(string file, string id)
            => XDocument.Load(file).Descendants("Label").Single(l => (string)l.Attribute("Name") == id);

        /// <summary>
        /// Each child of a VariantLink becomes "Subname:value", and a missing attribute leaves an
        /// empty value, as in "2:".
        /// </summary>
        static string[] SavedLinks(string file, string id, string attribute)
            => SavedLabel(file, id).Descendants("VariantLink").Elements().Select(e => (string)e.Attribute("Subname") + ":" + (string)e.Attribute(attribute)).ToArray();

        [Fact]
        public void LoadsSectionsTypesVariantAndAdminData()
        {
            string file = CopyOfSample();
            LabelFile labelFile = Open(file, null, link: false);

            Assert.True(labelFile.IsLabelFileLoaded);
            Assert.Equal("BCM_V1", labelFile.DdtVariant);
            // The ten section counts 4+1+1+1+1+1+1+1+3+2 add up to the 16 labels in Alls.
            Assert.Equal(16, labelFile.Alls.Count);
            Assert.Equal(new[] { 4, 1, 1, 1, 1, 1, 1, 1, 3, 2 }, new[] { labelFile.Readable, labelFile.Writable, labelFile.IOControl, labelFile.Routine, labelFile.Scripts,
                labelFile.Snapshot, labelFile.Extended, labelFile.Fault, labelFile.DCAL, labelFile.DataSaving }.Select(s => s.Labels.Count));
            Assert.Equal(Labels.Types.Parameter, Find(labelFile, "PR0002").LabelType);
            Assert.Equal(Labels.Types.State, Find(labelFile, "ET0003").LabelType);
            Assert.Equal(Labels.Types.DcalComplex, Find(labelFile, "DC0008").LabelType);
            // DC0010 sits in the DCAL section yet is typed Other.
            Assert.Equal(Labels.Types.Other, Find(labelFile, "DC0010").LabelType);
            // The second link, Unknown, is the one that fails once the DDT file is linked.
            Assert.Equal(new[] { "Temp", "Unknown" }, Find(labelFile, "PR0004").DataLinks.Select(l => l.DDTLink));
            Assert.Equal("C_PR0002", ((Label_Rd)Find(labelFile, "PR0002")).Requirement.Constraints);
            Assert.Equal(new[] { "9A01 13", "9A01 77" }, labelFile.Fault.LinkedDTC.Select(d => d.DTC_ID + " " + d.DTC_FT));
            Assert.Contains("REVISION-SFT: SFT_BCM", labelFile.AdminData.ToString());
            Assert.IsType<Label_Sc>(Find(labelFile, "SC0009"));
            // The Time of 100 is read from the file.
            Assert.Equal(100, ((RqLink_Sc)Find(labelFile, "SC0009").DataLinks[0]).Time);
        }

        [Fact]
        public void ChecksEachLabelAgainstTheBaseOffLine()
        {
            LabelFile labelFile = Open(CopyOfSample(), null, link: false);
            var offLine = BaseLabels.ReferenceLabelStatusValues.OffLine;

            // An off-line base gives UnknowChecking rather than a full check.
            Assert.Equal(LabelFile.BaseLabelCheckingModes.UnknowChecking, labelFile.BaseLabelCheckingMode);
            Assert.Equal(offLine, Find(labelFile, "ID0001").ReferenceLabelStatus);
            Assert.Equal(offLine, Find(labelFile, "VP0001").ReferenceLabelStatus);
            // The status is a flag set, so HasFlag tests one reason among several.
            Assert.True(Find(labelFile, "PR0004").ReferenceLabelStatus.HasFlag(BaseLabels.ReferenceLabelStatusValues.LabelIdNotExists));
            Assert.StartsWith("Label id not in", Find(labelFile, "PR0004").BaseLabelStatusMessage);
            Assert.Equal("ENGINE", ((Label_Ds)Find(labelFile, "DM0101")).Requirement.Group);
            Assert.Equal("true", ((Label_Ds)Find(labelFile, "DM0101")).Requirement.Mandatory);

            // The base is switched to unavailable and the same file is reloaded, so the labels are
            // checked again against the new base.
            BaseLabelsTests.PutOffLineFile(null);
            labelFile.BaseLabels = new BaseLabels();
            labelFile.Load(labelFile.LabelFileInfo);
            Assert.Equal(LabelFile.BaseLabelCheckingModes.NoCheck, labelFile.BaseLabelCheckingMode);
            Assert.True(Find(labelFile, "ID0001").ReferenceLabelStatus.HasFlag(BaseLabels.ReferenceLabelStatusValues.NotAvailable));
        }

        [Fact]
        public void LinkingTheDdtFileChecksEveryLink()
        {
            LabelFile labelFile = Open(CopyOfSample(), null);
            // LinkDdtFile has run the checker, so IsDone is now true, unlike right after
            // DDT_File.Load.
            DDT_CheckerResult result = labelFile.DdtFile.CheckerResult;

            Assert.True(result.IsDone);
            Assert.True(result.HasError);
            Assert.True(result.HasWarning);
            Assert.Contains("3 not found in the DDT file, 2 to confirm", result.ResultMessage);
            // The id passed as the message names the label that failed.
            foreach (string valid in new[] { "ID0001", "PR0002", "ET0003", "VP0001", "AC0004", "AC0005", "SC0009", "PR0007", "PR0006", "DM0101", "DO0201" })
                Assert.True(Find(labelFile, valid).IsValid, valid);
            Assert.Equal(new[] { true, false }, Find(labelFile, "PR0004").DataLinks.Select(l => l.IsValid));
            Assert.Equal(new[] { true, false }, Find(labelFile, "DF0012").DataLinks.Select(l => l.IsValid));
            Assert.Equal("1001", ((RqLink_Sc)Find(labelFile, "SC0009").DataLinks[0]).Template);

            DataLink_Dc[] dcal8 = Find(labelFile, "DC0008").DataLinks.Cast<DataLink_Dc>().ToArray();
            Assert.Equal(new[] { "CalD1", "CalD2", "CalD3" }, dcal8.Select(l => l.DDTLink));
            // The third DCAL link waits for a confirmed add. Its DID carries the 3 data names of
            // the second complex DID.
            Assert.Equal(LinkDid.StatusValues.MissingDidValue | LinkDid.StatusValues.StagingForAdding, dcal8[2].Status);
            Assert.Equal(3, dcal8[2].LinkedDid.DataNames.Count);
            DataLink_Dc dcal10 = (DataLink_Dc)Find(labelFile, "DC0010").DataLinks.Single();
            // DC0010 waits for a confirmed update. EachEditChangesTheSavedFileAndRaisesFileChange
            // confirms it, and the save then writes 22F1A0 where SaveAs without confirming keeps
            // 22F1A9.
            Assert.Equal(LinkDid.StatusValues.DidValueError | LinkDid.StatusValues.StagingForUpdating, dcal10.Status);
            Assert.Equal(LinkDid.StatusValues.Undefined, ((LinkDid)Find(labelFile, "DC0011").DataLinks.Single()).Status);
        }

        [Fact]
        public void EachEditChangesTheSavedFileAndRaisesFileChange()
        {
            string file = CopyOfSample();
            List<bool> changes = new List<bool>();
            LabelFile labelFile = Open(file, changes);
            DDT_Services services = labelFile.DdtFile.Services;
            // Events from loading and linking are cleared, so only the edits below are counted.
            changes.Clear();

            Label_Rd pr4 = (Label_Rd)Find(labelFile, "PR0004");
            DDT_DisplayServiceData door = services.DisplayServiceDataReadStates.First();
            // The position is a 1-based sub name. Temp and Unknown become DoorOpen, Temp and
            // Unknown. Removing the last link and moving the second up leaves Temp and DoorOpen,
            // as the saved file shows.
            pr4.InsertNewDataLink(door.Service, door.Data, 1);
            Assert.True(pr4.RemoveLink(pr4.DataLinks.Last()));
            // A link belonging to another label is refused with false.
            Assert.False(pr4.RemoveLink(Find(labelFile, "PR0002").DataLinks[0]));
            Assert.True(pr4.DataLinks[1].MoveUp());
            // The first link cannot move up.
            Assert.False(pr4.DataLinks[0].MoveUp());
            Label_Sc script = (Label_Sc)Find(labelFile, "SC0009");
            // The added link has no time, so the script saves as "1:250" and "2:".
            script.AddNewRqLink(services.DisplayServiceScripts.Last().Service);
            ((RqLink_Sc)script.DataLinks[0]).Time = 250;
            Label_Ft fault = (Label_Ft)Find(labelFile, "DF0012");
            DDT_DisplayDevice horn = labelFile.DdtFile.Devices.DTCs.Last();
            // The horn DTC goes in at position 2, between the two lamp entries, so the order
            // becomes 13, 00 and 77.
            fault.InsertNewDataLink(horn.Device, horn.FailureType, 2);
            ((Label_Ds)Find(labelFile, "DO0201")).AddNewDataLink(services.DisplayDidDataSaving.First());

            Label_Dc dcal8 = (Label_Dc)Find(labelFile, "DC0008");
            // The staged third link is confirmed. Without this, SaveAs writes only CalD1 and
            // CalD2.
            dcal8.DataLinks.Cast<DataLink_Dc>().Last().ConfirmAdding();
            dcal8.AddNewDid(services.DisplayDidDCALSimple.First());
            // The added ReadCalA DID moves up to the front, so RemoveDid on the first link drops
            // it again. The final order places ReadCalC ahead of the whole ReadCalD group.
            Assert.True(((DataLink_Dc)dcal8.DataLinks.Last()).MoveDidUp());
            Assert.Single(dcal8.GetDidDataLinks("ReadCalA|22F1A0"));
            dcal8.InsertNewDid(services.DisplayDidDCALSimple.Last(), (DataLink_Dc)dcal8.DataLinks.Last());
            Assert.True(dcal8.RemoveDid((DataLink_Dc)dcal8.DataLinks[0]));
            ((DataLink_Dc)dcal8.DataLinks[0]).DefaultValue = "12";
            ((DataLink_Dc)dcal8.DataLinks[0]).ForcedValue = "3";
            ((DataLink_Dc)Find(labelFile, "DC0010").DataLinks.Single()).ConfirmUpdating();

            Assert.Equal(new[] { "ReadCalC|22F1A2", "ReadCalD|22F1A3", "ReadCalD|22F1A3", "ReadCalD|22F1A3" }, dcal8.DataLinks.Select(l => l.DDTRQLink));
            // Sub names are renumbered 1 to 4 after the inserts and removals.
            Assert.Equal(new[] { 1, 2, 3, 4 }, dcal8.DataLinks.Select(l => l.SubName));
            // At least ten edits, each raising FileChange with true.
            Assert.True(changes.Count >= 10 && changes.All(c => c));

            // A file that is not a label file is refused and leaves the edited one in place.
            Assert.Throws<XmlException>(() => labelFile.Load(new FileInfo(Path.Combine("data", "ddt", "BCM_V1.xml"))));
            // The failed Load left all 16 labels in place.
            Assert.Equal(16, labelFile.Alls.Count);
            labelFile.Save();
            // Save reports the file as no longer modified.
            Assert.False(changes.Last());
            Assert.Equal(new[] { "1:Temp", "2:DoorOpen" }, SavedLinks(file, "PR0004", "DDTLink"));
            // The added link has no time, so it saves as "2:".
            Assert.Equal(new[] { "1:250", "2:" }, SavedLinks(file, "SC0009", "Time"));
            Assert.Equal(new[] { "1:13", "2:00", "3:77" }, SavedLinks(file, "DF0012", "DTC_FT"));
            Assert.Equal(new[] { "1:ReadDS2", "2:ReadDS|22F1B0" }, SavedLinks(file, "DO0201", "DDTRQLink"));
            // Only the first link holds the default value of 12.
            Assert.Equal(new[] { "1:12", "2:", "3:", "4:" }, SavedLinks(file, "DC0008", "DefaultValue"));
            Assert.Equal(new[] { "1:CalC", "2:CalD1", "3:CalD2", "4:CalD3" }, SavedLinks(file, "DC0008", "DDTLink"));
            // The confirmed update writes the new DID, 22F1A0.
            Assert.Equal(new[] { "1:ReadCalA|22F1A0" }, SavedLinks(file, "DC0010", "DDTRQLink"));
        }

        [Fact]
        public void SaveAsKeepsWhatTheEditorDoesNotModel()
        {
            string file = CopyOfSample();
            LabelFile labelFile = Open(file, null);
            string copy = Path.Combine(Path.GetDirectoryName(file), "Label_BCM_V1_copy.xml");

            // Only the tool of the first document revision is changed.
            labelFile.AdminData.DocRevisions.First().Tool = "LorvoFen 1.0";
            labelFile.SaveAs(new FileInfo(copy));

            // After SaveAs the LabelFile points at the copy.
            Assert.Equal(copy, labelFile.LabelFileInfo.FullName);
            XDocument saved = XDocument.Load(copy);
            Assert.Equal("LorvoFen 1.0", saved.Descendants("TOOL").Single().Value);
            // Elements the editor does not model, such as this Request DataLink and the comment
            // inside ID0001, come through the save unchanged.
            Assert.Equal("VP0001", (string)saved.Descendants("Request").Single().Descendants("DataLink").Single().Attribute("LabelLink"));
            Assert.Single(SavedLabel(copy, "ID0001").DescendantNodes().OfType<XComment>());
            // Staged changes are not written until confirmed. The unconfirmed third DCAL link is
            // left out, and DC0010 keeps 22F1A9.
            Assert.Equal(new[] { "1:CalD1", "2:CalD2" }, SavedLinks(copy, "DC0008", "DDTLink"));
            Assert.Equal(new[] { "1:ReadCalA|22F1A9" }, SavedLinks(copy, "DC0010", "DDTRQLink"));

            // Reloading the copy gives the same labels in the same order.
            LabelFile again = Open(copy, null, link: false);
            Assert.Equal(labelFile.Alls.Select(l => l.LabelId), again.Alls.Select(l => l.LabelId));
        }

        [Fact]
        public void ExportsCsvAndExcel()
        {
            string file = CopyOfSample();
            LabelFile labelFile = Open(file, null);
            string folder = Path.GetDirectoryName(file);

            labelFile.ExportToCsv(new FileInfo(Path.Combine(folder, "Export.csv")));
            string[] csv = File.ReadAllLines(Path.Combine(folder, "Export.csv"));
            // The CSV header is fixed and separated by semicolons.
            Assert.Equal("Category;LabelId;LabelName;SubName;DDTRQLink;DDTLink;ShortName;Status", csv[0]);
            Assert.Equal("Read;ID0001;Vehicle.VIN;1;ReadVIN;VIN;DOP_VIN;OK", csv[1]);
            // One header row plus one row per data link of every label.
            Assert.Equal(1 + labelFile.Alls.Sum(l => l.DataLinks.Count), csv.Length);

            string xlsx = Path.Combine(folder, "Export.xlsx");
            // The version string goes into the first sheet row, together with the label file name.
            labelFile.ExportToExcel(new FileInfo(xlsx), "1.2.3.4");
            using (SpreadsheetDocument workbook = SpreadsheetDocument.Open(xlsx, false))
            {
                // Each row's cell texts are joined with ";", so that sheet rows compare directly
                // with the CSV lines.
                var rows = workbook.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Row>()
                    .Select(r => string.Join(";", r.Descendants<DocumentFormat.OpenXml.Spreadsheet.Text>().Select(t => t.Text))).ToArray();
                Assert.Equal("Tool;1.2.3.4;Label_BCM_V1.xml", rows[0]);
                // Below that row the sheet holds exactly the CSV lines.
                Assert.Equal(csv, rows.Skip(1).ToArray());
            }
        }
    }
}
