/*
 * Checks the helpers in the Tools namespaces against inputs in data/tools: XSD validation, DLL
 * config files, message strings, relative paths and file time stamps, and namespace removal. The
 * assembly attribute turns off parallel runs for every test class in the assembly. This matters
 * because tests here and in the other test classes write shared files, such as Fake.dll in the
 * working directory and the offline label copy.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Tools.Config;
using Tools.Files;
using Tools.Strings;
using Tools.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LabelTools.Tests
{
    public class ToolsTests
    {
        static string Data(string name) => Path.Combine("data", "tools", name);

        [Fact]
        public void ValidatesAFileAgainstAnXsd()
        {
            TXsdValidation validation = new TXsdValidation();
            // AddSchema returns a state object, and its Status shows whether the schema was added.
            Assert.Equal(TXsdValidation.XsdState.StatusValues.NoError, validation.AddSchema(Data("sample.xsd")).Status);
            // A schema that declares root again does not compile and leaves the set as it was.
            Assert.NotEqual(TXsdValidation.XsdState.StatusValues.NoError, validation.AddSchema(Data("conflict.xsd")).Status);

            Assert.Equal(TXsdValidation.XmlState.StatusValues.NoError, validation.LoadAndValidate(Data("valid.xml")).Status);

            TXsdValidation.XmlState invalid = validation.LoadAndValidate(Data("invalid.xml"));
            Assert.Equal(TXsdValidation.XmlState.StatusValues.XmlValidationError, invalid.Status);
            // The line of the first validation error is reported, and LineNbMessage puts "Line: 2;
            // " before Message.
            Assert.Equal(2, invalid.LineNumber);
            Assert.StartsWith("Line: 2; ", invalid.LineNbMessage);
            Assert.Contains(invalid.Message, invalid.LineNbMessage);

            TXsdValidation.XmlState broken = validation.LoadAndValidate(Data("broken.xml"));
            Assert.Equal(TXsdValidation.XmlState.StatusValues.XmlError, broken.Status);
            // A file that isn't well-formed gives XmlError, and its ToString names the file.
            Assert.Contains("broken.xml", broken.ToString());

            Assert.Equal(TXsdValidation.XmlState.StatusValues.PathError, validation.LoadAndValidate(Data("missing.xml")).Status);
            Assert.Equal(TXsdValidation.XsdState.StatusValues.PathError, new TXsdValidation().AddSchema(Data("missing.xsd")).Status);
            // Without any AddSchema call, LoadAndValidate reports NoLoadedSchema.
            Assert.Equal(TXsdValidation.XmlState.StatusValues.NoLoadedSchema, new TXsdValidation().LoadAndValidate(Data("valid.xml")).Status);
        }

        [Fact]
        public void CreatesReadsAndUpdatesAConfigFile()
        {
            // The empty file only supplies a path. The config file sits at that path plus
            // ".config", and deleting it first lets the creation below succeed.
            string assembly = Path.GetFullPath("Fake.dll");
            File.WriteAllText(assembly, "");
            File.Delete(assembly + ".config");

            TConfigFile created = TConfigFile.CreateDllConfigFile(assembly);
            Assert.NotNull(created);
            // Creation returns null once the config file exists.
            Assert.Null(TConfigFile.CreateDllConfigFile(assembly));
            // Add fails on a key that already exists, and Set fails on a key that is absent.
            Assert.True(created.Add("root", "/data"));
            Assert.False(created.Add("root", "/other"));
            Assert.False(created.Set("missing", "x"));

            TConfigFile loaded = TConfigFile.LoadDllConfigFile(assembly);
            Assert.Equal("/data", loaded.Get("root"));
            Assert.Null(loaded.Get("missing"));
            // Set writes to disk, so a fresh load sees "/new".
            Assert.True(loaded.Set("root", "/new"));
            Assert.Equal("/new", TConfigFile.LoadDllConfigFile(assembly).Get("root"));
            Assert.Null(TConfigFile.LoadDllConfigFile(Path.GetFullPath("None.dll")));
        }

        [Fact]
        public void BuildsMultiLineMessages()
        {
            Assert.Equal("a\nb", TString.Messages.AddLineFeed("a", "b"));
            // The line feed is left out when either side is empty.
            Assert.Equal("b", TString.Messages.AddLineFeed("", "b"));
            Assert.Equal("a", TString.Messages.AddLineFeed("a", ""));
            Assert.Equal("Start of load file x.xml", TString.Messages.Files.LoadStart("x.xml"));
        }

        [Fact]
        public void FindsRelativePathsAndFileTimeStamps()
        {
            // The result uses '/' separators. "/database" shares the text "/data" but is not
            // inside that folder, so null comes back.
            Assert.Equal("data/x.xml", TFiles.GetRelativePath(new DirectoryInfo("/"), new FileInfo("/data/x.xml")));
            Assert.Equal("x.xml", TFiles.GetRelativePath(new DirectoryInfo("/data"), new FileInfo("/data/x.xml")));
            Assert.Null(TFiles.GetRelativePath(new DirectoryInfo("/data"), new FileInfo("/database/x.xml")));

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ar-SA");
            try
            {
                // The stamp 20230105T142530 reads as 2023-01-05 14:25:30 in the Gregorian
                // calendar, even under ar-SA.
                Assert.Equal(new DateTime(2023, 1, 5, 14, 25, 30), TFiles.GetFileTimeStamp("log_20230105T142530.ddt"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RemovesTheNamespacesOfAnElement()
        {
            XElement element = XElement.Parse("<a xmlns='urn:x'><b/></a>");
            TXml.NameSpace.Remove(element);
            // The child b inherits the default namespace, and both names lose it. The expected
            // text uses Environment.NewLine so the test passes on every platform.
            Assert.Equal("<a>\r\n  <b />\r\n</a>".Replace("\r\n", Environment.NewLine), element.ToString());
        }
    }
}
