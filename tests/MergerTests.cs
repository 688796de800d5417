/*
 * Runs the LabelMergerSA program in-process through its entry point, then checks the merged label
 * file and the log it writes. Each test runs on its own temporary copy of data/merger, so the
 * merger's renames and outputs never touch the shared sample. Links opens the merged document,
 * picks one label by Name inside a section of Labels, and returns the children of its VariantLink
 * except Category. Attr reads one attribute as a string, or null if it is absent.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace LabelTools.Tests
{
    public class MergerTests
    {
        /// <summary>
        /// The int cast relies on the entry point returning int: 0 on success, 1 on refusal. An
        /// exception thrown inside Main arrives wrapped in TargetInvocationException.
        /// </summary>
        static int RunMain(params string[] args)
            => (int)Assembly.Load("LabelMergerSA").EntryPoint.Invoke(null, new object[] { args });

        static string CopySample()
        {
            // "N" formats the Guid as 32 hex digits with no hyphens, which makes a new folder for
            // each call. The folder is not deleted afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "merger-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only top-level files are copied; subfolders are not.
            foreach (string file in Directory.GetFiles(Path.Combine("data", "merger")))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            return folder;
        }

        /// <summary>
        /// Single throws if the label is missing or repeated. A missing level in the Element chain
        /// throws NullReferenceException.
        /// </summary>
        static XElement[] Links(XDocument doc, string section, string label)
            => doc.Root.Element("Labels").Element(section).Elements("Label").Single(l => (string)l.Attribute("Name") == label)
                  .Element("Variants").Element("VariantLink").Elements().Where(e => e.Name != "Category").ToArray();

        static string Attr(XElement e, string name) => (string)e.Attribute(name);

        [Fact]
        public void MergesEachSectionWithTheReferenceFileAndSavesTheLog()
        {
            string folder = CopySample();

            Assert.Equal(0, RunMain(Path.Combine(folder, "Label_BCM_OLD.xml")));

            // The old label file is replaced by a copy prefixed with Src_, and the result is
            // written as Label_BCM_NEW.xml.
            Assert.False(File.Exists(Path.Combine(folder, "Label_BCM_OLD.xml")));
            Assert.True(File.Exists(Path.Combine(folder, "Src_Label_BCM_OLD.xml")));
            XDocument doc = XDocument.Load(Path.Combine(folder, "Label_BCM_NEW.xml"));
            Assert.Equal("BCM", (string)doc.Root.Attribute("familyName"));
            Assert.Equal("0x40", (string)doc.Root.Attribute("ecuID"));
            Assert.StartsWith("Contoso LabelMerger V", doc.Root.Descendants("TOOL").Single().Value);
            // Parent.Parent.Parent walks from VariantLink through Variants and Label up to the
            // section element, so this check skips only Request.
            Assert.All(doc.Descendants("VariantLink").Where(v => v.Parent.Parent.Parent.Name != "Request"), v => Assert.Equal("SN_BCM_V1", Attr(v, "EVariantName")));

            Assert.Equal("DOP_VIN", Attr(Links(doc, "Readable", "ID0001")[0], "SN"));
            Assert.Equal("DataRead.ReadTemp", Attr(Links(doc, "Readable", "PR0002")[0], "DDTRQLink"));
            Assert.Equal("FDOP_OLD", Attr(Links(doc, "Readable", "PR0003")[0], "SN"));
            Assert.Equal("DOPW_VIN", Attr(Links(doc, "Writable", "VP0001")[0], "SN"));
            Assert.Equal("DOPW_CFGB", Attr(Links(doc, "Writable", "VP0003")[0], "SN"));
            XElement request = doc.Root.Element("Labels").Element("Request").Element("Label");
            Assert.Equal("WriteCfg", Attr(request, "Description"));
            // The DataLink elements of the Request label keep their order, and the third has an
            // empty LabelLink.
            Assert.Equal(new[] { "VP0002", "VP0003", "" }, request.Descendants("DataLink").Select(d => Attr(d, "LabelLink")));
            Assert.Equal("DOP_MILEAGE", Attr(Links(doc, "Snapshot", "SN0001")[0], "SN"));
            Assert.Equal(new[] { "DOP_LAMPCMD", "DOP_HORN", "DOP_LAMPDUR" }, Links(doc, "IOControl", "IO0001").Select(d => Attr(d, "SN")));
            Assert.Equal("DOP_SELFRES", Attr(Links(doc, "Routine", "RC0001")[0], "SN"));
            Assert.Equal("DOP_ODO", Attr(Links(doc, "Extended", "ED0001")[0], "SN"));
            Assert.Equal("ST_SCRIPT1_RQ", Attr(Links(doc, "Scripts", "SC0001")[0], "SN"));
            Assert.Equal("DTC_9A01_1A", Attr(Links(doc, "Fault", "FT0001")[0], "SN"));
            Assert.Equal("DTC_9A01_NOFT", Attr(Links(doc, "Fault", "FT0002")[0], "SN"));

            XElement dc1 = Links(doc, "DCAL", "DC0001")[0];
            Assert.Equal("DOP_TEMP", Attr(dc1, "SNRead"));
            Assert.Equal("DOPW_TEMP", Attr(dc1, "SNWrite"));
            // DC0009 keeps two links, and only the first carries a Category element.
            XElement[] dc9 = Links(doc, "DCAL", "DC0009");
            Assert.Equal(new[] { "CalA", "CalB" }, dc9.Select(d => Attr(d, "DDTLink")));
            Assert.Equal(new[] { "DOP_CALA", "DOP_CALB" }, dc9.Select(d => Attr(d, "SNRead")));
            Assert.Equal("CalA", dc9[0].Element("Category").Value);
            Assert.Null(dc9[1].Element("Category"));
            XElement[] dc10 = Links(doc, "DCAL", "DC0010");
            Assert.Equal(new[] { "FDOP_CALA", "FDOP_CALB" }, dc10.Select(d => Attr(d, "SNRead")));
            Assert.Equal("FCalB", dc10[1].Element("Category").Value);

            Assert.Equal(new[] { "DOP_SPEED", "DOP_ODOM" }, Links(doc, "DataSaving", "DM0001").Select(d => Attr(d, "SN")));
            // DM0002 has exactly one link, which holds SN and no SNRead.
            XElement dm2 = Links(doc, "DataSaving", "DM0002").Single();
            Assert.Equal("FDOP_SPEED", Attr(dm2, "SN"));
            Assert.Null(dm2.Attribute("SNRead"));

            XDocument log = XDocument.Load(Path.Combine(folder, "LabelLog_BCM_NEW.xml"));
            // Each log Label becomes "Name Comment". For example, ID0001 with comment SN=DOP_VIN
            // gives "ID0001 SN=DOP_VIN".
            Func<string, string[]> comments = section => log.Root.Element(section).Elements("Label").Select(l => Attr(l, "Name") + " " + Attr(l, "Comment")).ToArray();
            Assert.Equal(new[] { "ID0001 SN=DOP_VIN", "PR0002 SN=DOP_TEMP", "PR0003 SN_KO in Table", "PR0004 SN_KO in Table" }, comments("Readable"));
            Assert.Equal(new[] { "SN0001 SN=DOP_MILEAGE" }, comments("Snapshot"));
            // The log section is spelled Writeable, while the label file uses Writable.
            Assert.Equal(3, comments("Writeable").Length);
            // DC0001 is logged twice: once for its write SN and once for its read SN.
            Assert.Contains("DC0001 SN=DOPW_TEMP", comments("DCAL"));
            Assert.Contains("DC0001 SN=DOP_TEMP", comments("DCAL"));
        }

        [Fact]
        public void RefusesAWrongArgumentCountOrAFolderWithoutLabelFile()
        {
            Assert.Equal(1, RunMain());
            Assert.Equal(1, RunMain("a", "b"));
            Assert.Equal(1, RunMain(Path.Combine("data", "tools", "valid.xml")));
        }

        [Fact]
        public void ASecondMergeOfItsOwnOutputEnds()
        {
            string folder = CopySample();
            Assert.Equal(0, RunMain(Path.Combine(folder, "x")));
            string again = CopySample();
            File.Delete(Path.Combine(again, "Label_BCM_OLD.xml"));
            // The first run's output is placed as Label_BCM_MERGED.xml in a fresh copy with its
            // OLD file removed, so the second run takes merged output as input.
            File.Copy(Path.Combine(folder, "Label_BCM_NEW.xml"), Path.Combine(again, "Label_BCM_MERGED.xml"));

            Assert.Equal(0, RunMain(Path.Combine(again, "x")));
            // IO0001 has 5 links after this second run, against 3 after the first run.
            Assert.Equal(5, Links(XDocument.Load(Path.Combine(again, "Label_BCM_NEW.xml")), "IOControl", "IO0001").Length);
        }
    }
}
