/*
 * Tests load ECU description files from data/ddt with DDT_File.Load. On a good file, every
 * service, DID and DTC list comes out in file order. Files it cannot read raise XmlException, and
 * an absent file raises FileNotFoundException.
 */
using System.IO;
using System.Linq;
using System.Xml;
using DdtLibrary;
using Xunit;

namespace LabelTools.Tests
{
    public class DdtTests
    {
        /// <summary>
        /// Paths are relative to the working directory.
        /// </summary>
        static FileInfo Data(string name) => new FileInfo(Path.Combine("data", "ddt", name));

        [Fact]
        public void LoadsTheEcuDescriptionIntoItsLists()
        {
            DDT_File ddt = DDT_File.Load(Data("BCM_V1.xml"));
            DDT_Services services = ddt.Services;

            Assert.Equal("BCM_V1", ddt.EcuInfos.Name);
            // Loading alone does not run the checker. It runs only once a label file links this
            // DDT file, as LinkingTheDdtFileChecksEveryLink shows.
            Assert.False(ddt.CheckerResult.IsDone);
            Assert.Equal(new[] { "ReadVIN/VIN/F190", "ReadStatus/Temp/D001", "ReadLid/Speed/01" },
                         services.DisplayServiceDataReadParams.Select(r => r.ServiceName + "/" + r.DataName + "/" + r.LidDidValue));
            Assert.Equal(new[] { "DoorOpen", "LampOn" }, services.DisplayServiceDataReadStates.Select(r => r.DataName));
            // ReadAll holds 3 parameters plus 2 states, which makes 5.
            Assert.Equal(5, services.DisplayServiceDataReadAll.Count());
            Assert.Equal(new[] { "WriteVIN/F190", "WriteCfg/02" }, services.DisplayServiceDataWriteAll.Select(r => r.ServiceName + "/" + r.LidDidValue));
            Assert.Equal(new[] { "Odo", "Trip" }, services.DisplayServiceDataExtendeds.Select(r => r.DataName));
            Assert.Equal(new[] { "IoLamp", "IoHorn" }, services.DisplayServiceIo.Select(r => r.ServiceName));
            Assert.Equal(new[] { "3101FF00", "3101FF01" }, services.DisplayServiceRoutine.Select(r => r.Frame));
            Assert.Equal(new[] { "Script1", "Script2" }, services.DisplayServiceScripts.Select(r => r.Service.Name));
            Assert.Equal(new[] { "F1A0", "F1A2" }, services.DisplayDidDCALSimple.Select(d => d.Value));
            // The two complex DCAL DIDs carry 2 and 3 data names.
            Assert.Equal(new[] { 2, 3 }, services.DisplatDidDCALComplexe.Select(d => d.DataNames.Count));
            Assert.Equal(new[] { "ReadDS", "ReadDS2" }, services.DisplayDidDataSaving.Select(d => d.Name));
            Assert.Equal(new[] { "Lamp 9A01 13", "Lamp 9A01 11", "Horn 9A02 00" },
                         ddt.Devices.DTCs.Select(d => d.DeviceName + " " + d.DeviceValue + " " + d.FailureTypeValue));
        }

        [Fact]
        public void RefusesAFileItCannotRead()
        {
            Assert.Throws<XmlException>(() => DDT_File.Load(Data("NoEcuInfos.xml")));
            // The message carries the line number of the element that failed.
            Assert.Contains("(line 4)", Assert.Throws<XmlException>(() => DDT_File.Load(Data("NoFrame.xml"))).Message);
            // Files from data/tools are refused as well.
            Assert.Throws<XmlException>(() => DDT_File.Load(new FileInfo(Path.Combine("data", "tools", "valid.xml"))));
            Assert.Throws<XmlException>(() => DDT_File.Load(new FileInfo(Path.Combine("data", "tools", "broken.xml"))));
            // An absent file gives FileNotFoundException rather than XmlException.
            Assert.Throws<FileNotFoundException>(() => DDT_File.Load(Data("missing.xml")));
        }
    }
}
