using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace DdtLibrary
{
    /// <summary>
    /// One ECU description (DDT) file, the file that an eculist.xml Target's href names.
    ///
    /// The form read here is the plainest XML that carries what the label file editor reads:
    ///   &lt;DdtFile&gt;
    ///     &lt;EcuInfos Name="ecu name"/&gt;
    ///     &lt;Request Name="service name" Frame="request frame, hex"&gt;
    ///       &lt;Data Name="data name" Kind="Parameter|State"/&gt; ...
    ///     &lt;/Request&gt; ...
    ///     &lt;Did Value="DID, hex" Name="service name" Use="Dcal|DataSaving"&gt;
    ///       &lt;Data Name="data name"/&gt; ...
    ///     &lt;/Did&gt; ...
    ///     &lt;Device Name="device name" Value="DTC id"&gt;
    ///       &lt;FailureType Name="failure type name" Value="failure type, hex"/&gt; ...
    ///     &lt;/Device&gt; ...
    ///   &lt;/DdtFile&gt;
    /// Every attribute shown is required; Kind is Parameter when absent.
    ///
    /// The lists are derived from the request frame's first byte (the diagnostic service):
    ///   21, 22   read: one row per Data; LidDidValue is the LID (21) or DID (22) that follows;
    ///            ReadParams and ReadStates split them by Kind, ReadAll has both;
    ///   2E, 3B   write: one row per Data, LidDidValue as for read;
    ///   2F       input/output control, 31 routine: one row per request;
    ///   any other service: Extended when the request has Data (one row per Data), else Scripts.
    /// A DID with one Data is a simple DCAL DID, with several a complex one.
    /// </summary>
    public class DDT_File
    {
        public DDT_EcuInfos EcuInfos { get; private set; }
        public DDT_Services Services { get; private set; }
        public DDT_Devices Devices { get; private set; }
        public DDT_CheckerResult CheckerResult { get; private set; }

        /// <summary>Throws on a file it can't read (missing, not XML, or not of the form above).</summary>
        public static DDT_File Load(FileInfo ddtFileInfo)
        {
            XElement root = XDocument.Load(ddtFileInfo.FullName, LoadOptions.SetLineInfo).Root;
            if (root.Name.LocalName != "DdtFile")
                throw new XmlException("Invalid DDT file " + ddtFileInfo.Name + ": missing <DdtFile>.");

            DDT_File file = new DDT_File { CheckerResult = new DDT_CheckerResult() };
            XElement ecu = root.Element("EcuInfos") ?? throw new XmlException("Invalid DDT file " + ddtFileInfo.Name + ": missing <EcuInfos>.");
            file.EcuInfos = new DDT_EcuInfos(Required(ecu, "Name"));
            file.Services = new DDT_Services(
                root.Elements("Request").Select(r => new DDT_Service(Required(r, "Name"), Required(r, "Frame"),
                    r.Elements("Data").Select(d => new DDT_Data(Required(d, "Name"), (string)d.Attribute("Kind") == "State")))).ToList(),
                root.Elements("Did").Select(d => new DDT_DID(Required(d, "Value"), Required(d, "Name"), Required(d, "Use"),
                    d.Elements("Data").Select(x => Required(x, "Name")))).ToList());
            file.Devices = new DDT_Devices(root.Elements("Device").Select(d =>
            {
                DDT_Device device = new DDT_Device(Required(d, "Name"), Required(d, "Value"));
                return d.Elements("FailureType").Select(f => new DDT_DisplayDevice(device, new DDT_FailureType(Required(f, "Name"), Required(f, "Value"))));
            }).SelectMany(x => x).ToList());
            return file;
        }

        static string Required(XElement element, string attribute)
            => (string)element.Attribute(attribute)
               ?? throw new XmlException("Invalid DDT file: <" + element.Name.LocalName + "> without " + attribute + " (line " + ((IXmlLineInfo)element).LineNumber + ").");
    }

    public class DDT_EcuInfos
    {
        public string Name { get; }
        internal DDT_EcuInfos(string name) { Name = name; }
    }

    /// <summary>What LabelFileLibrary sets when it links a label file to this DDT file.</summary>
    public class DDT_CheckerResult
    {
        public bool IsDone { get; set; }
        public bool HasError { get; set; }
        public bool HasWarning { get; set; }
        public string ResultMessage { get; set; } = string.Empty;
    }

    public class DDT_Service
    {
        public string Name { get; }
        public string Frame { get; }
        internal IList<DDT_Data> Datas { get; }

        internal DDT_Service(string name, string frame, IEnumerable<DDT_Data> datas)
        {
            Name = name;
            Frame = frame;
            Datas = datas.ToList().AsReadOnly();
        }

        /// <summary>The diagnostic service: the frame's first byte, upper case.</summary>
        internal string ServiceId => Frame.Length >= 2 ? Frame.Substring(0, 2).ToUpperInvariant() : string.Empty;

        /// <summary>The LID (service 21, 3B) or DID (22, 2E) that follows the service byte.</summary>
        internal string LidDid
        {
            get
            {
                int length = ServiceId == "21" || ServiceId == "3B" ? 2 : 4;
                return Frame.Length >= 2 + length ? Frame.Substring(2, length).ToUpperInvariant() : string.Empty;
            }
        }
    }

    public class DDT_Data
    {
        public string Name { get; }
        internal bool IsState { get; }
        internal DDT_Data(string name, bool isState) { Name = name; IsState = isState; }
    }

    public class DDT_Device
    {
        public string Name { get; }
        public string Value { get; }
        internal DDT_Device(string name, string value) { Name = name; Value = value; }
    }

    public class DDT_FailureType
    {
        public string Name { get; }
        public string Value { get; }
        internal DDT_FailureType(string name, string value) { Name = name; Value = value; }
    }

    /// <summary>A row of the link candidates: one data of one request.</summary>
    public class DDT_DisplayServiceData
    {
        public DDT_Service Service { get; }
        public DDT_Data Data { get; }
        public string ServiceName => Service.Name;
        public string DataName => Data.Name;
        public string LidDidValue => Service.LidDid;
        public string Frame => Service.Frame;
        internal DDT_DisplayServiceData(DDT_Service service, DDT_Data data) { Service = service; Data = data; }
    }

    /// <summary>A row of the link candidates: one request.</summary>
    public class DDT_DisplayService
    {
        public DDT_Service Service { get; }
        public string ServiceName => Service.Name;
        public string Frame => Service.Frame;
        internal DDT_DisplayService(DDT_Service service) { Service = service; }
    }

    /// <summary>A row of the DTC candidates: one failure type of one device.</summary>
    public class DDT_DisplayDevice
    {
        public DDT_Device Device { get; }
        public DDT_FailureType FailureType { get; }
        public string DeviceName => Device.Name;
        public string DeviceValue => Device.Value;
        public string FailureTypeValue => FailureType.Value;
        internal DDT_DisplayDevice(DDT_Device device, DDT_FailureType failureType) { Device = device; FailureType = failureType; }
    }

    public class DDT_DID
    {
        public string Value { get; }
        public string Name { get; }
        public IList<string> DataNames { get; }
        internal string Use { get; }

        internal DDT_DID(string value, string name, string use, IEnumerable<string> dataNames)
        {
            Value = value;
            Name = name;
            Use = use;
            DataNames = dataNames.ToList().AsReadOnly();
        }
    }

    public class DDT_Devices
    {
        public IEnumerable<DDT_DisplayDevice> DTCs { get; }
        internal DDT_Devices(IList<DDT_DisplayDevice> dtcs) { DTCs = dtcs; }
    }

    public class DDT_Services
    {
        readonly IList<DDT_Service> _services;
        readonly IList<DDT_DID> _dids;

        internal DDT_Services(IList<DDT_Service> services, IList<DDT_DID> dids)
        {
            _services = services;
            _dids = dids;
        }

        IEnumerable<DDT_Service> Of(params string[] serviceIds) => _services.Where(s => serviceIds.Contains(s.ServiceId));

        IEnumerable<DDT_Service> Others => _services.Where(s => !new[] { "21", "22", "2E", "3B", "2F", "31" }.Contains(s.ServiceId));

        static IEnumerable<DDT_DisplayServiceData> Rows(IEnumerable<DDT_Service> services, Func<DDT_Data, bool> keep)
            => services.SelectMany(s => s.Datas.Where(keep).Select(d => new DDT_DisplayServiceData(s, d)));

        public IEnumerable<DDT_DisplayServiceData> DisplayServiceDataReadParams => Rows(Of("21", "22"), d => !d.IsState);
        public IEnumerable<DDT_DisplayServiceData> DisplayServiceDataReadStates => Rows(Of("21", "22"), d => d.IsState);
        public IEnumerable<DDT_DisplayServiceData> DisplayServiceDataReadAll => Rows(Of("21", "22"), d => true);
        public IEnumerable<DDT_DisplayServiceData> DisplayServiceDataWriteAll => Rows(Of("2E", "3B"), d => true);
        public IEnumerable<DDT_DisplayServiceData> DisplayServiceDataExtendeds => Rows(Others, d => true);
        public IEnumerable<DDT_DisplayService> DisplayServiceIo => Of("2F").Select(s => new DDT_DisplayService(s));
        public IEnumerable<DDT_DisplayService> DisplayServiceRoutine => Of("31").Select(s => new DDT_DisplayService(s));
        public IEnumerable<DDT_DisplayService> DisplayServiceScripts => Others.Where(s => s.Datas.Count == 0).Select(s => new DDT_DisplayService(s));
        public IEnumerable<DDT_DID> DisplayDidDCALSimple => _dids.Where(d => d.Use == "Dcal" && d.DataNames.Count == 1);
        public IEnumerable<DDT_DID> DisplatDidDCALComplexe => _dids.Where(d => d.Use == "Dcal" && d.DataNames.Count > 1);
        public IEnumerable<DDT_DID> DisplayDidDataSaving => _dids.Where(d => d.Use == "DataSaving");
    }
}
