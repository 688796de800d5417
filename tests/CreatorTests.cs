/*
 * Tests drive the 0.65 label creator through FormDriver. They set controls and call its private
 * handlers by name, as a user would, on the sample projects under data/sft. OpenProject replays
 * the steps in the order the form needs them: pick a project, select an ECU row, then choose the
 * generic type, the functional type, the release and the variant. Creator071Tests reuses
 * OpenProject, Section and Names. StartSave_Click writes Label_V1.xml into the working directory
 * and reports through the Result text box and the LogBox list. That file is shared by every save
 * test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace LabelTools.Tests
{
    /// <summary>The label creator 0.65 (WindowsApplication1), driven through its own handlers on the sample SFT project.</summary>
    public class Creator065Tests
    {
        /// <summary>
        /// The order counts. ConfigList_Click fills lvFiles, and lvFiles_Click fills the type and
        /// release combos from the selected row. The three Pick calls with a null handler only set
        /// SelectedItem, and the driver calls no handler for them.
        /// </summary>
        internal static FormDriver OpenProject(Form form, string rfq)
        {
            FormDriver driver = new FormDriver(form);
            // Sorted by Col4, a column that the listed rows lack.
            driver.Handle("lvFiles_ColumnClick", new ColumnClickEventArgs(4));
            // Project entries read "Project : " followed by the full path, as
            // ListsTheProjectsOfTheServerAndLocalFolders shows.
            driver.Pick("ConfigList", "Project : " + Path.GetFullPath("data/sft/server/PROJ1"), "ConfigList_Click");
            ListView rows = driver.Control<ListView>("lvFiles");
            // Selected is set directly and then lvFiles_Click is called. This works because
            // FormDriver has shown the form, so SelectedItems is available. Single throws if the
            // row is missing.
            rows.Items.Cast<ListViewItem>().Single(i => i.Text == "BCM|0A1B[BCM_DDT] &").Selected = true;
            driver.Handle("lvFiles_Click");
            driver.Pick("GenericLabelType", "STD", null);
            driver.Pick("CB_FunctionnalGenericLabel", "FCT", null);
            driver.Pick("CB_RFQ", rfq, null);
            // The variant V1 gives the saved file its name, Label_V1.xml, and the DDTVariant value
            // of its VariantLink elements.
            driver.Control<TextBox>("DDTVariant").Text = "V1";
            return driver;
        }

        /// <summary>
        /// Element returns null for an absent section. The Assert.Null checks rely on this, while
        /// Names would throw on such a section.
        /// </summary>
        internal static XElement Section(XDocument doc, string name) => doc.Root.Element("Labels").Element(name);

        internal static string[] Names(XDocument doc, string section)
            => Section(doc, section).Elements("Label").Select(l => (string)l.Attribute("Name")).ToArray();

        [Fact]
        public void ListsTheProjectsOfTheServerAndLocalFolders()
        {
            FormDriver driver = new FormDriver(new WindowsApplication1.Convertisseurs());
            ListBox projects = driver.Control<ListBox>("ConfigList");
            // In the default server mode only PROJ1 from data/sft/server is listed.
            Assert.Equal(new[] { "Project : " + Path.GetFullPath("data/sft/server/PROJ1") }, projects.Items.Cast<string>());

            // The list changes from the Checked change alone, because the form reacts to it
            // without any handler called through the driver.
            driver.Control<RadioButton>("BtLocal").Checked = true;
            Assert.Equal(new[] { "Project : " + Path.GetFullPath("data/sft/local/PROJ2") }, projects.Items.Cast<string>());
            driver.Control<RadioButton>("BtServer").Checked = true;
            // Switching back also restores the source folder to the server path.
            Assert.Equal(Path.GetFullPath("data/sft/server"), driver.Control<TextBox>("RepertoireSource").Text);
        }

        [Fact]
        public void AProjectClickListsFunctionsTypesAndReleases()
        {
            Form form = new WindowsApplication1.Convertisseurs();
            FormDriver driver = OpenProject(form, "RFQ_C");

            // The rows are sorted before comparing, because the test does not check the listing
            // order.
            Assert.Equal(new[] { "BCM|0A1B[BCM_DDT] &", "BCM|0A1C[BCM_DDT2] &" }, driver.Control<ListView>("lvFiles").Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            Assert.Equal(new[] { "STD" }, driver.Control<ComboBox>("GenericLabelType").Items.Cast<string>());
            Assert.Equal(new[] { "FCT" }, driver.Control<ComboBox>("CB_FunctionnalGenericLabel").Items.Cast<string>());
            Assert.Equal(new[] { "RFQ_A", "RFQ_B", "RFQ_C" }, driver.Control<ComboBox>("CB_RFQ").Items.Cast<string>());
            // RFQ_C belongs to Labelxsd 7.2. In StartSaveWritesTheLabelFile that release gives the
            // REVISION-LABEL value LabelsFile_Xsd_V30.7.2.
            Assert.Contains("Labelxsd : 7.2", driver.Control<TextBox>("InfoRFQ").Text);
            // SFT_BCM names a function UCH that the project lacks, and the click logs this without
            // stopping.
            Assert.Contains("SFT file : SFT_BCM Function not found : UCH", driver.Control<ListBox>("LogBox").Items.Cast<string>());
        }

        [Fact]
        public void StartSaveWritesTheLabelFile()
        {
            Form form = new WindowsApplication1.Convertisseurs();
            FormDriver driver = OpenProject(form, "RFQ_C");
            File.Delete("Label_V1.xml");

            driver.Handle("StartSave_Click");

            // Success is reported only through the Result text, so the prefix is checked before
            // the file is read.
            Assert.StartsWith("File Saved as ", driver.Control<TextBox>("Result").Text);
            XDocument doc = XDocument.Load("Label_V1.xml");
            Assert.Equal("LabelsFile_Xsd_V30.7.2", doc.Root.Descendants("REVISION-LABEL").Single().Value);
            // SFT_BCM2 matches the ECU in its first group only.
            Assert.Equal(new[] { "SFT_BCM", "SFT_BCM2" }, doc.Root.Descendants("REVISION-SFT").Select(e => e.Value).OrderBy(v => v));
            // Each label lands in the section of its kind, one by one, from Readable down to
            // DataSaving.
            Assert.Equal(new[] { "ID0001", "PR0002" }, Names(doc, "Readable"));
            Assert.Equal("Generic identification", (string)Section(doc, "Readable").Element("Label").Attribute("Description"));
            Assert.Equal(new[] { "V1" }, Section(doc, "Readable").Descendants("VariantLink").Take(1).Select(v => (string)v.Attribute("DDTVariant")));
            Assert.Equal(new[] { "VP0003" }, Names(doc, "Writable"));
            Assert.Equal("Functional configuration", (string)Section(doc, "Writable").Element("Label").Attribute("Description"));
            Assert.Equal(new[] { "AC0004" }, Names(doc, "IOControl"));
            Assert.Equal(new[] { "AC0005" }, Names(doc, "Routine"));
            Assert.Equal(new[] { "SC0009" }, Names(doc, "Scripts"));
            Assert.Equal(new[] { "PR0007" }, Names(doc, "Snapshot"));
            Assert.Equal(new[] { "PR0006" }, Names(doc, "Extended"));
            Assert.Equal(new[] { "DF0012" }, Names(doc, "Fault"));
            Assert.Equal(new[] { "DC0008" }, Names(doc, "DCAL"));
            Assert.Equal(new[] { "DM0010", "DO0011" }, Names(doc, "DataSaving"));

            // The log is copied to an array, so the three checks below scan the same snapshot.
            string[] log = driver.Control<ListBox>("LogBox").Items.Cast<string>().ToArray();
            // The rejected ids are matched against the messages verbatim, including the quoted id.
            Assert.Contains(log, l => l.Contains("'ID00123' Not accepted lenght not correct"));
            Assert.Contains(log, l => l.Contains("XX0013"));
            Assert.Contains(log, l => l.Contains("ID0014 Not accepted Format not correct for Type (VP)"));
        }

        [Fact]
        public void StartSaveNeedsARowAndLeavesOutWhatTheReleaseCannotHold()
        {
            Form form = new WindowsApplication1.Convertisseurs();
            FormDriver driver = OpenProject(form, "RFQ_A");
            ListView rows = driver.Control<ListView>("lvFiles");
            // With no row selected, the save must stop at "ECU Function not Defined" and write no
            // file.
            rows.SelectedItems.Clear();
            File.Delete("Label_V1.xml");

            driver.Handle("StartSave_Click");

            Assert.Equal("ECU Function not Defined", driver.Control<TextBox>("Result").Text);
            Assert.False(File.Exists("Label_V1.xml"));

            // No FCT library for 0A1C, and release 7.0 has no DCAL nor DataSaving section.
            rows.Items.Cast<ListViewItem>().Single(i => i.Text == "BCM|0A1C[BCM_DDT2] &").Selected = true;
            // The same handler now succeeds on the 0A1C row with release RFQ_A.
            driver.Handle("StartSave_Click");

            Assert.StartsWith("File Saved as ", driver.Control<TextBox>("Result").Text);
            XDocument doc = XDocument.Load("Label_V1.xml");
            Assert.Equal(new[] { "VP0003" }, Names(doc, "Writable"));
            // Without an FCT library the Writable label keeps a description other than "Functional
            // configuration".
            Assert.NotEqual("Functional configuration", (string)Section(doc, "Writable").Element("Label").Attribute("Description"));
            Assert.Null(Section(doc, "DCAL"));
            Assert.Null(Section(doc, "DataSaving"));
            string[] log = driver.Control<ListBox>("LogBox").Items.Cast<string>().ToArray();
            Assert.Contains(log, l => l.Contains("DC0008 Not accepted no DCAL section in Labelxsd (7.0)"));
            Assert.Contains(log, l => l.Contains("DM0010 Not accepted no DataSaving section in Labelxsd (7.0)"));

            // A click that leaves no row selected empties the functional types.
            rows.SelectedItems.Clear();
            // The click handler runs on an empty selection.
            driver.Handle("lvFiles_Click");
            Assert.Empty(driver.Control<ComboBox>("CB_FunctionnalGenericLabel").Items);
        }
    }
}
