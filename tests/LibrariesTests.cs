/*
 * Runs two label libraries against sample files under a relative "data" folder: EcuList reads an
 * ECU target list, and BaseLabels reads a label database. The BaseLabels tests share one file in
 * the user's personal folder, DDT2000/LabelsDB.xml. PutOffLineFile copies that file in or deletes
 * it before each BaseLabels constructor call, so every test sets it first. The assembly-level
 * switch in ToolsTests.cs turns off parallel test runs, which keeps tests from replacing the file
 * under one another.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BaseLabelsLibrary;
using EcuListLibrary;
using Xunit;

namespace LabelTools.Tests
{
    public class EcuListTests
    {
        [Fact]
        public void LoadsTargetsAndResolvesNameClashes()
        {
            // The sample list holds several files for some ECUs, and GetFileName returns the
            // single file kept for each ECU name.
            EcuList list = EcuList.Load(Path.Combine("data", "eculist.xml"));

            // Warning goes with the three clash messages checked below. An unknown ECU gives an
            // empty string rather than null.
            Assert.Equal(EcuList.StatusValues.Warning, list.Status);
            Assert.Equal("BCM_V1_20170101T080000.xml", list.GetFileName("BCM"));
            Assert.Equal("UCH_V2_20150101T000000.xml", list.GetFileName("UCH"));
            Assert.Equal("ABS_draft.xml", list.GetFileName("ABS"));
            Assert.Equal("", list.GetFileName("NONE"));
            Assert.False(list.TargetsList.Single(t => t.DdtBaseName == "DDT-Training").IsOfficial);

            // The messages keep the order of their cases: one clash settled by the most recent
            // date, one by the official flag, and one where the winner can't be determined.
            Assert.Equal(3, list.Messages.Count);
            Assert.StartsWith("Several files for the ECU 'BCM':", list.Messages[0]);
            Assert.Contains("the more recent one is kept", list.Messages[0]);
            Assert.Contains("The official file is kept", list.Messages[1]);
            Assert.Contains("can't be determined", list.Messages[2]);

            // The dates in the file names are read the same under a culture with another calendar.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The culture is restored in finally, so a failed load can't leave ar-SA on the thread
            // for later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ar-SA");
            try
            {
                list = EcuList.Load(Path.Combine("data", "eculist.xml"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal("BCM_V1_20170101T080000.xml", list.GetFileName("BCM"));
            // The date comes from the file name stamp 20170101T080000, which gives 2017-01-01
            // 08:00:00 in the Gregorian calendar under either culture.
            Assert.Equal(new DateTime(2017, 1, 1, 8, 0, 0), list.TargetsList.Single(t => t.FileName == "BCM_V1_20170101T080000.xml").Date);
        }

        [Fact]
        public void RefusesAFileWithoutEcusRoot()
        {
            // A well-formed XML file with another root raises XmlException. A missing path raises
            // FileNotFoundException.
            Assert.Throws<System.Xml.XmlException>(() => EcuList.Load(Path.Combine("data", "tools", "valid.xml")));
            Assert.Throws<FileNotFoundException>(() => EcuList.Load(Path.Combine("data", "none.xml")));
        }
    }

    public class BaseLabelsTests
    {
        /// <summary>Puts the offline copy where BaseLabels looks for it: HOME/DDT2000/LabelsDB.xml.</summary>
        internal static string PutOffLineFile(string source)
        {
            // SpecialFolder.Personal is the home folder on Unix. CreateDirectory does nothing if
            // the folder already exists.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DDT2000");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "LabelsDB.xml");
            // Passing null removes the copy so the constructor finds none. File.Delete does not
            // throw when the file is already gone.
            if (source == null)
                File.Delete(file);
            else
                File.Copy(source, file, true);
            // The path is returned so that a caller can derive the DDT2000 folder from it.
            return file;
        }

        [Fact]
        public void LoadsTheOffLineCopyThroughTheShippedXsd()
        {
            PutOffLineFile(Path.Combine("data", "base", "LabelsDB.xml"));
            BaseLabels baseLabels = new BaseLabels();

            // The message shows Status and ErrorMessage when the mode isn't OffLine.
            Assert.True(BaseLabels.BaseLabelModes.OffLine == baseLabels.BaseLabelMode, baseLabels.Status + ": " + baseLabels.ErrorMessage);
            Assert.True(baseLabels.Status.HasFlag(BaseLabels.StatusValues.Disconnected));
            Assert.False(baseLabels.Status.HasFlag(BaseLabels.StatusValues.OffLineFileError));
            Assert.Equal("01/12/2026 @ 10:20:30 (DD/MM/YYYY @ HH:mm:ss)", baseLabels.OffLineFileUpdatedDate);

            Assert.Equal(new[] { "XX0001" }, baseLabels.WrongsLabelsIDs);
            Assert.Equal(new[] { "ID0001" }, baseLabels.DuplicatedLabelsIDs);
            Assert.Equal("Duplicated labels:\nID0001 --> Vehicle.VIN", baseLabels.DisplayDuplicatedLabels);
            Assert.Equal(new[] { "BCM" }, baseLabels.DuplicatedEcusNames);
            Assert.Equal("Duplicated ECUs:\nBCM", baseLabels.DisplayDuplicatedEcus);
            Assert.Equal(2, baseLabels.RefEcus.Count);
        }

        [Fact]
        public void AnswersChecksAndQueries()
        {
            PutOffLineFile(Path.Combine("data", "base", "LabelsDB.xml"));
            BaseLabels baseLabels = new BaseLabels();
            var offLine = BaseLabels.ReferenceLabelStatusValues.OffLine;
            var error = BaseLabels.ReferenceLabelStatusValues.LabelError;

            Assert.Equal(offLine, baseLabels.Check("ID0001", "Vehicle.VIN", RefLabel.Categories.Snapshot));
            Assert.Equal(offLine | error | BaseLabels.ReferenceLabelStatusValues.LabelIdNotExists, baseLabels.Check("ID9999", "VIN", RefLabel.Categories.Readable));
            Assert.Equal(offLine | error | BaseLabels.ReferenceLabelStatusValues.LabelNameNotMatch, baseLabels.Check("ID0001", "Other", RefLabel.Categories.Readable));
            Assert.Equal(offLine | error | BaseLabels.ReferenceLabelStatusValues.LabelCategoryNotMatch, baseLabels.Check("ID0001", "VIN", RefLabel.Categories.Writable));

            Assert.Equal("Temperature", baseLabels.GetLabelById("PR0002").Single().Name);
            Assert.Equal(new[] { "IO0001" }, baseLabels.GetByCategory(RefLabel.Categories.IOControl).Select(l => l.Id));
            // The group is looked up by label ID. An ID with no group gives "" rather than null.
            Assert.Equal("ENGINE", baseLabels.GetDataSavingGroup("DM0101"));
            Assert.Equal("COMFORT", baseLabels.GetDataSavingGroup("DO0201"));
            Assert.Equal("", baseLabels.GetDataSavingGroup("ID0001"));
        }

        [Fact]
        public void IsNotAvailableWithoutTheServiceNorTheOffLineCopy()
        {
            PutOffLineFile(null);
            BaseLabels baseLabels = new BaseLabels();

            Assert.Equal(BaseLabels.BaseLabelModes.NotAvailable, baseLabels.BaseLabelMode);
            // With no service and no copy, both causes show as flags in Status.
            Assert.Equal(BaseLabels.StatusValues.Disconnected | BaseLabels.StatusValues.OffLineFileNotExists, baseLabels.Status);
            // When the mode is NotAvailable, Check answers NotAvailable with LabelError even for
            // an ID that exists in the sample.
            Assert.Equal(BaseLabels.ReferenceLabelStatusValues.NotAvailable | BaseLabels.ReferenceLabelStatusValues.LabelError, baseLabels.Check("ID0001", "VIN", RefLabel.Categories.Readable));

            // Neither the personal DDT2000 folder nor the temp folder exists, and the temp folder
            // cannot be created: a file holds its name.
            string personal = Path.GetDirectoryName(PutOffLineFile(null));
            // A plain file with this fixed name is written in the temp folder, so a folder of the
            // same name can't be created there.
            string temp = Path.Combine(Path.GetTempPath(), "_5f7822b8-04b0-11ec-9a03-0242ac130003");
            // The whole DDT2000 folder is deleted, with its contents.
            Directory.Delete(personal, true);
            if (Directory.Exists(temp))
                Directory.Delete(temp, true);
            File.WriteAllText(temp, "");
            try
            {
                baseLabels = new BaseLabels();
            }
            finally
            {
                // The blocking file is removed and the personal folder is recreated, so later
                // tests find the folder again.
                File.Delete(temp);
                Directory.CreateDirectory(personal);
            }
            Assert.Equal(BaseLabels.BaseLabelModes.NotAvailable, baseLabels.BaseLabelMode);
            // OffLineFolderError takes the place of OffLineFileNotExists when no folder can be
            // used.
            Assert.Equal(BaseLabels.StatusValues.Disconnected | BaseLabels.StatusValues.OffLineFolderError, baseLabels.Status);
        }
    }
}
