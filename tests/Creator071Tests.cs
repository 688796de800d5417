/*
 * Tests drive the 0.71 label creator against a label reporting server. The server is
 * LabelReportingStub.exe, started under mono on port 8765, the port that
 * BaseLabelsLibrary.dll.config names. The V071 extern alias lets its
 * WindowsApplication1.Convertisseurs sit beside the 0.65 form of the same name. Each test builds
 * the form while the server runs, so the central base is loaded at construction, and then kills
 * the server. Later forms or saves see only what that first load left behind. The on-line pass
 * writes the off-line copy that the later off-line pass reads, so the order of steps inside a test
 * matters.
 */
extern alias V071;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using BaseLabelsLibrary;
using Xunit;

namespace LabelTools.Tests
{
    /// <summary>
    /// The label creator 0.71 (WindowsApplication1_071) with the central label base, served by the stand-in under
    /// stubs/ on the port that BaseLabelsLibrary.dll.config names.
    /// </summary>
    public class Creator071Tests
    {
        static Process StartStandIn()
        {
            // mono is run directly, with the full exe path quoted in case it holds spaces. No
            // further arguments are passed, so the server takes its default port 8765 and its data
            // folder beside the exe.
            Process stub = Process.Start(new ProcessStartInfo("mono", "\"" + Path.GetFullPath("LabelReportingStub.exe") + "\"") { UseShellExecute = false });
            // Polls at most 100 times, 100 ms apart, which gives the server about 10 seconds to
            // open its listener.
            for (int i = 0; i < 100; i++)
            {
                // A connection that succeeds proves the listener is up. It is closed at once
                // without sending a request.
                try { new TcpClient("127.0.0.1", 8765).Close(); return stub; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            // The process is killed before throwing, so a server that is slow to start is not left
            // running behind a failed test.
            stub.Kill();
            throw new TimeoutException("the label reporting stand-in did not start");
        }

        /// <summary>
        /// The form connects to the central base in its constructor. The driver shows the form, and
        /// the form is returned as well so that a caller can hand it to
        /// Creator065Tests.OpenProject.
        /// </summary>
        static Form NewForm(out FormDriver driver)
        {
            Form form = new V071::WindowsApplication1.Convertisseurs();
            driver = new FormDriver(form);
            return form;
        }

        [Fact]
        public void TheBaseIsOnLineThenOffLineThenNotAvailable()
        {
            string copy = BaseLabelsTests.PutOffLineFile(null);
            FormDriver driver;
            Process stub = StartStandIn();
            // The copy saved on line is read back off line also when the culture writes times
            // with another separator.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // InvariantCulture is read-only, so a writable clone carries the "." time separator.
            // The culture is restored before the off-line pass, so the copy is written under one
            // separator and read back under another.
            CultureInfo dots = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dots.DateTimeFormat.TimeSeparator = ".";
            Thread.CurrentThread.CurrentCulture = dots;
            try
            {
                NewForm(out driver);
                // The mode is read through reflection from the private field _centralDataBase.
                Assert.Equal(BaseLabels.BaseLabelModes.OnLine, driver.Control<BaseLabels>("_centralDataBase").BaseLabelMode);
                Assert.Equal("BaseLabel Connected", driver.Control<RadioButton>("RB_BaseLabel").Text);
                // The on-line load has written 5 LABEL elements into the off-line copy whose path
                // PutOffLineFile returned.
                Assert.Equal(5, XDocument.Load(copy).Descendants("LABEL").Count());
            }
            finally
            {
                // The culture is restored and the server is killed and awaited, so the next form
                // finds nothing listening and must fall back to the copy.
                Thread.CurrentThread.CurrentCulture = culture;
                stub.Kill();
                stub.WaitForExit();
            }

            NewForm(out driver);
            Assert.Equal(BaseLabels.BaseLabelModes.OffLine, driver.Control<BaseLabels>("_centralDataBase").BaseLabelMode);
            Assert.Equal("BaseLabel Disconnected", driver.Control<RadioButton>("RB_BaseLabel").Text);

            // Without the copy the form has neither source, so the mode becomes NotAvailable.
            File.Delete(copy);
            NewForm(out driver);
            Assert.Equal(BaseLabels.BaseLabelModes.NotAvailable, driver.Control<BaseLabels>("_centralDataBase").BaseLabelMode);
            Assert.Equal("BaseLabel OpenningError", driver.Control<RadioButton>("RB_BaseLabel").Text);
        }

        [Fact]
        public void StartSaveTakesTheDescriptionsFromTheBase()
        {
            // The base is read while the server runs. The project is opened and saved only after
            // the server is gone, so the descriptions must come from that first load.
            BaseLabelsTests.PutOffLineFile(null);
            Process stub = StartStandIn();
            Form form;
            try
            {
                FormDriver unused;
                form = NewForm(out unused);
            }
            finally
            {
                stub.Kill();
                stub.WaitForExit();
            }
            FormDriver driver = Creator065Tests.OpenProject(form, "RFQ_C");
            // The file is deleted first, so the XDocument.Load below cannot pass on a file left by
            // another test.
            File.Delete("Label_V1.xml");

            driver.Handle("StartSave_Click");

            XDocument doc = XDocument.Load("Label_V1.xml");
            // Single throws if the section lacks the label or holds it twice, so each lookup also
            // checks that the label is unique.
            Func<string, string, string> description = (section, name) => (string)Creator065Tests.Section(doc, section).Elements("Label").Single(l => (string)l.Attribute("Name") == name).Attribute("Description");
            Assert.Equal("BCM.Identification.FromBase", description("Readable", "ID0001"));
            Assert.Equal("BCM.Temperature.FromBase", description("Readable", "PR0002"));
            Assert.Equal("BCM.Calibration.FromBase", description("DCAL", "DC0008"));
            // Snapshot and IOControl labels keep descriptions without the FromBase suffix.
            Assert.Equal("Mileage", description("Snapshot", "PR0007"));
            Assert.Equal("Lamp", description("IOControl", "AC0004"));
            Assert.Equal(new[] { "DM0010", "DO0011" }, Creator065Tests.Names(doc, "DataSaving"));

            // Release 7.0 has no DCAL section: the DCAL label is left out, not put in the last file.
            driver.Pick("CB_RFQ", "RFQ_A", null);
            // The second save overwrites Label_V1.xml with the RFQ_A result.
            driver.Handle("StartSave_Click");

            doc = XDocument.Load("Label_V1.xml");
            Assert.Null(Creator065Tests.Section(doc, "DCAL"));
            Assert.Contains(driver.Control<ListBox>("LogBox").Items.Cast<string>(), l => l.Contains("DC0008 Not accepted no DCAL section in Labelxsd (7.0)"));
        }
    }
}
