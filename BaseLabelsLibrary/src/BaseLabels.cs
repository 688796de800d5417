/*
 * Builds an in-memory reference base of labels and ECUs, preferring data fetched from the network
 * and falling back to a local XML copy. The constructor connects both LabelsDB_LabelBase and
 * LabelsDB_ECUTable. If neither reports Disconnected or OnLineFileError, it loads from the
 * connection and rewrites the local file through Save. Otherwise it checks the local file's root
 * name, version attribute, XSD schema and date before loading both tables from its child elements.
 * Problems are ORed into Status and appended to ErrorMessage instead of being thrown, so callers
 * inspect those after construction, then query labels through the lookup methods and Check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

using Tools.Config;
using Tools.Strings;
using Tools.Xml;

namespace BaseLabelsLibrary
{
    /// <summary>
    /// All connecting and loading happens in the constructor and no other member reloads, so a new
    /// instance is needed to pick up changed data.
    /// </summary>
    public class BaseLabels
    //===================
    {
        /// <summary>
        /// NotAvailable remains when neither source loaded; OffLine is set only after the local
        /// file passes every check and its date parses.
        /// </summary>
        public enum BaseLabelModes
        {
            NotAvailable,
            OnLine,
            OffLine
        }

        /// <summary>
        /// Each value is a separate bit, so connection, file and per-record problems from both
        /// tables and the local file can accumulate in one value; NoError means no bit is set.
        /// </summary>
        [Flags]
        public enum StatusValues 
        {
            NoError = 0x000,
            Disconnected = 0x001,
            OnLineFileError = 0x002,
            OffLineFolderError = 0x004,
            OffLineFileError = 0x008,
            OffLineFileNotExists = 0x010,
            LabelError = 0x020,
            LabelDuplicated = 0x040,
            EcuError = 0x080,
            EcuDuplicated = 0x100,
        }

        /// <summary>
        /// Result of Check: OffLine and NotAvailable describe the source, the other bits describe
        /// mismatches, and LabelError is added with every mismatch so callers can test a single
        /// bit.
        /// </summary>
        [Flags]
        public enum ReferenceLabelStatusValues
        {
            Ok = 0x000,
            OffLine = 0x001,
            NotAvailable = 0x002,
            LabelIdNotExists = 0x004,
            LabelNameNotMatch = 0x008,
            LabelCategoryNotMatch = 0x010,
            LabelEcuNotMatch = 0x020,
            LabelError = 0x100,
        }

        public BaseLabels.BaseLabelModes BaseLabelMode { get; private set; }
        public BaseLabels.StatusValues Status { get; private set; }
        public string ErrorMessage { get; private set; }

        public bool IsOffLineFileSynchronized { get; private set; }

        /// <summary>
        /// Shows the time of the last Save when data came from the network, or the parsed Date
        /// attribute when offline; while no date was obtained, it shows the resource message
        /// instead.
        /// </summary>
        public string OffLineFileUpdatedDate
            => _offLineRecordDate.HasValue ? _offLineRecordDate.Value.ToString("dd/MM/yyyy @ HH:mm:ss") + " (DD/MM/YYYY @ HH:mm:ss)" : Properties.Resources.ERR_offLineMissingOrWrong;

        /// <summary>
        /// Falls back to the resource message when the offline folder could not be set up or the
        /// file does not exist.
        /// </summary>
        public string OffLineFullPathName
            => _offLineFileInfo != null && _offLineFileInfo.Exists ? _offLineFileInfo.FullName : Properties.Resources.ERR_offLineMissingOrWrong;

        public long LabelBaseAccessTimeMs
            => _labelBase.accessTime.ElapsedMilliseconds;

        /// <summary>
        /// Wraps the table's list without copying, so callers cannot add or remove through it.
        /// </summary>
        public IList<RefLabel> RefLabels 
            => _labelBase.refLabels.AsReadOnly();

        public IList<RefLabel> WrongLabels
            => _labelBase.errorLabels.AsReadOnly();

        /// <summary>
        /// Projects into a new list on each call, so the result is a snapshot of the IDs.
        /// </summary>
        public IList<string> WrongsLabelsIDs
            => _labelBase.errorLabels.Select(x => x.Id).ToList().AsReadOnly();

        /// <summary>
        /// Starts from the resource heading and adds one "id --&gt; full name" entry per rejected
        /// label through AddLineFeed; with no rejected labels, only the heading is returned.
        /// </summary>
        public string DisplayWrongsLabels
        {
            get
            {
                string display = Properties.Resources.ERR_labelWrong;
                foreach (RefLabel lbl in _labelBase.errorLabels)
                {
                    display = TString.Messages.AddLineFeed(display, lbl.Id + " --> " + lbl.FullName);
                }

                return display;
            }
        }

        public IList<RefLabel> DuplicatedLabels
            => _labelBase.duplicatedLabels.AsReadOnly();

        public IList<string> DuplicatedLabelsIDs
            => _labelBase.duplicatedLabels.Select(x => x.Id).ToList().AsReadOnly();

        public string DisplayDuplicatedLabels
        {
            get
            {
                string display = Properties.Resources.WAR_labelDuplicated;
                foreach (RefLabel lbl in _labelBase.duplicatedLabels)
                {
                    display = TString.Messages.AddLineFeed(display, lbl.Id + " --> " + lbl.FullName);
                }

                return display;
            }
        }

        /// <summary>
        /// Measures only the ECU web request, because the ECU table starts and stops this stopwatch
        /// around GetResponse alone.
        /// </summary>
        public long EcuTableAccessTimeMs
            => _ecuTable.accessTime.ElapsedMilliseconds;

        public IList<RefEcu> RefEcus
            => _ecuTable.refEcus.AsReadOnly();

        public IList<RefEcu> WrongEcus
            => _ecuTable.errorEcus.AsReadOnly();

        public IList<string> WrongEcusNames
            => _ecuTable.errorEcus.Select(x => x.EcuName).ToList().AsReadOnly();

        /// <summary>
        /// Unlike the label versions, the ECU lists show only the ECU name per entry.
        /// </summary>
        public string DisplayWrongsEcus
        {
            get
            {
                string display = Properties.Resources.ERR_ecuWrong;
                foreach (RefEcu ecu in _ecuTable.errorEcus)
                {
                    display = TString.Messages.AddLineFeed(display, ecu.EcuName);
                }

                return display;
            }
        }

        public IList<RefEcu> DuplicatedEcus
            => _ecuTable.duplicatedEcus.AsReadOnly();

        public IList<string> DuplicatedEcusNames
            => _ecuTable.duplicatedEcus.Select(x => x.EcuName).ToList().AsReadOnly();

        public string DisplayDuplicatedEcus
        {
            get
            {
                string display = Properties.Resources.WAR_ecuDuplicated;
                foreach (RefEcu ecu in _ecuTable.duplicatedEcus)
                {
                    display = TString.Messages.AddLineFeed(display, ecu.EcuName);
                }

                return display;
            }
        }

        /// <summary>
        /// The order of steps matters: the folder is chosen first so Save has a target, then both
        /// tables connect, then the combined Status decides the mode, and only then is data loaded.
        /// </summary>
        public BaseLabels()
        //-----------------
        {
            // Settings from the DLL's own config file go to both tables; the ECU table reads its
            // web service address from them.
            TConfigFile config = TConfigFile.LoadDllConfigFile(GetType().Assembly.Location);

            // The Personal-folder location is used only if it already exists; the temp folder is
            // the one created on demand.
            DirectoryInfo diPrivate     = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), LabelsDb.Folders.DDT2000));
            DirectoryInfo diTemp        = new DirectoryInfo(Path.Combine(Path.GetTempPath(), LabelsDb.Folders.UserTemp));

            this.BaseLabelMode   = BaseLabelModes.NotAvailable;
            this.Status          = StatusValues.NoError;
            this.IsOffLineFileSynchronized = false;
            this.ErrorMessage    = string.Empty;

            _labelBase = new LabelsDB_LabelBase(config);
            _ecuTable  = new LabelsDB_ECUTable(config);

            // Picks the Personal folder first, then the temp folder, and creates the temp folder
            // only when neither exists.
            if (diPrivate.Exists)
            {
                _offLineFileInfo = new FileInfo(Path.Combine(diPrivate.FullName, LabelsDb.File.Name));
            }
            else if (diTemp.Exists)
            {
                _offLineFileInfo = new FileInfo(Path.Combine(diTemp.FullName, LabelsDb.File.Name));
            }
            else // --> !diPrivate.Exists && !diTemp.Exists
            {
                try
                {
                    // If creation fails with an IOException, _offLineFileInfo stays null; later
                    // code skips both Save and reading the local file.
                    diTemp.Create();
                    _offLineFileInfo = new FileInfo(Path.Combine(diTemp.FullName, LabelsDb.File.Name));
                }
                catch (IOException e)
                {
                    this.Status      |= StatusValues.OffLineFolderError;
                    this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, e.Message);
                    _offLineFileInfo  = null;
                }
            }

            // Connect runs on both tables before any Load, because the mode decision below needs
            // both of their statuses.
            _labelBase.Connect();
            this.Status |= _labelBase.status;

            _ecuTable.Connect();
            this.Status |= _ecuTable.status;

            bool bOnLine;

            // A single failing table sends both to the offline path: for example, if the label
            // base connects but the ECU table receives an "Error #" first line, both tables are
            // read from the local file.
            if (this.Status.HasFlag(StatusValues.Disconnected))
                bOnLine = false;
            else if (this.Status.HasFlag(StatusValues.OnLineFileError))
            {
                bOnLine = false;
                // Only the OnLineFileError case appends the tables' messages; a plain Disconnected
                // adds no text here.
                this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, _labelBase.errorMessage);
                this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, _ecuTable.errorMessage);
            }
            else
                bOnLine = true;

            if (bOnLine)
            {
                this.BaseLabelMode = BaseLabelModes.OnLine;

                // Per-record errors or duplicates found while loading set bits in Status but do
                // not change the OnLine mode.
                _labelBase.Load();
                this.Status |= _labelBase.status;

                _ecuTable.Load();
                this.Status |= _ecuTable.status;

                // Whenever the network data loaded and a local path exists, the local copy is
                // rewritten, so a later offline start uses this data.
                if (_offLineFileInfo != null)
                    Save();
            }
            // If the offline folder could not be created, _offLineFileInfo is null and the
            // status already tells OffLineFolderError; there is no offline file to read.
            else if (_offLineFileInfo != null)
            {
                try
                {
                    // SetLineInfo keeps line positions on the loaded nodes for the messages built
                    // from them.
                    XDocument xDocOffLine = XDocument.Load(_offLineFileInfo.FullName, LoadOptions.SetBaseUri | LoadOptions.SetLineInfo);
                    XElement xElemRoot = xDocOffLine.Root;

                    // The root checks run in order and the first failure stops the rest, so a
                    // wrong root name is reported without a version message.
                    if (BaseLabels.ELEMENT_NAME != xElemRoot.Name.LocalName)
                    {
                        this.Status |= StatusValues.OffLineFileError;
                        this.ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, TXml.Messages.Elements.InvalidRootName(xElemRoot, BaseLabels.ELEMENT_NAME));
                    }
                    else if (xElemRoot.Attribute(BaseLabels.ATTRIBUTES.NAMES.Version) == null)
                    {
                        this.Status |= StatusValues.OffLineFileError;
                        this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, TXml.Messages.Attributes.MissingMandatory(xElemRoot, BaseLabels.ATTRIBUTES.NAMES.Version, null));
                    }
                    else if (string.Empty == (string)xElemRoot.Attribute(BaseLabels.ATTRIBUTES.NAMES.Version))
                    {
                        this.Status |= StatusValues.OffLineFileError;
                        this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, TXml.Messages.Attributes.Empty(xElemRoot, BaseLabels.ATTRIBUTES.NAMES.Version, null));
                    }
                    else
                    {
                        // The schema is chosen by version: for XsdVersion "1.0" the path is the
                        // assembly folder plus XsdFiles\BaseLabelOffLine_V1.0.xsd, so each written
                        // version needs a matching schema beside the assembly.
                        string stApplicationFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                        TXsdValidation xsdValidation = new TXsdValidation();
                        TXsdValidation.XsdState xsdState = xsdValidation.AddSchema(Path.Combine(stApplicationFolder, @"XsdFiles\" + XsdRootName + (string)xElemRoot.Attribute(BaseLabels.ATTRIBUTES.NAMES.Version) + @".xsd"));

                        if (TXsdValidation.XsdState.StatusValues.NoError == xsdState.Status)
                        {
                            TXsdValidation.XmlState xmlState = xsdValidation.Validate(xDocOffLine);
                            if (TXsdValidation.XmlState.StatusValues.NoError != xmlState.Status)
                            {
                                this.Status |= StatusValues.OffLineFileError;
                                this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, Properties.Resources.INF_localDataBase);
                                this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, xmlState.LineNbMessage);
                            }

                            // Only OffLineFileError is tested, because Status can already carry
                            // connection bits such as Disconnected from the earlier attempt.
                            if (!this.Status.HasFlag(StatusValues.OffLineFileError))
                            {
                                string stDate = xElemRoot.Attribute(BaseLabels.ATTRIBUTES.NAMES.Date).Value;
                                DateTime dtDate;

                                // The date must match DateTimeFormat exactly under the invariant
                                // culture, the same format Save writes.
                                if (!DateTime.TryParseExact(stDate, DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dtDate))
                                {
                                    _offLineRecordDate = null;
                                    this.Status |= StatusValues.OffLineFileError;
                                    this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, TXml.Messages.Attributes.InvalidValue(xElemRoot, BaseLabels.ATTRIBUTES.NAMES.Date, null, stDate));
                                }
                                else
                                {
                                    // The mode is set to OffLine before the tables load;
                                    // per-record problems found while loading do not revert it.
                                    this.BaseLabelMode = BaseLabelModes.OffLine;
                                    _offLineRecordDate = dtDate;

                                    // Each table reads only its own child element of the root,
                                    // named by that table's ELEMENT_NAME.
                                    _labelBase.Load(xElemRoot.Element(LabelsDB_LabelBase.ELEMENT_NAME));
                                    this.Status |= _labelBase.status;

                                    _ecuTable.Load(xElemRoot.Element(LabelsDB_ECUTable.ELEMENT_NAME));
                                    this.Status |= _ecuTable.status;
                                }
                            }
                        }
                        else
                        {
                            // A schema that cannot be loaded counts as a local file error, and the
                            // document is not validated.
                            this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, xsdState.Message);
                            this.Status |= StatusValues.OffLineFileError;
                        }
                    }
                }
                catch (DirectoryNotFoundException e)
                {
                    // Exceptions other than these three are not caught here and leave the
                    // constructor.
                    this.Status       |= StatusValues.OffLineFolderError;
                    this.ErrorMessage  = TString.Messages.AddLineFeed(this.ErrorMessage, e.Message);
                }
                catch (FileNotFoundException e)
                {
                    this.Status      |= StatusValues.OffLineFileNotExists;
                    this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, e.Message);
                }
                catch (XmlException e)
                {
                    this.Status      |= StatusValues.OffLineFileError;
                    this.ErrorMessage = TString.Messages.AddLineFeed(this.ErrorMessage, e.Message);
                }
            }
        }

        /// <summary>
        /// Stamps the current local time as the record date, writes the root with Date and the
        /// current XsdVersion followed by both tables' XML, and overwrites the file at
        /// _offLineFileInfo.
        /// </summary>
        private void Save()
        //-----------------
        {
            _offLineRecordDate = DateTime.Now;

            XElement xElemRoot = new XElement(BaseLabels.ELEMENT_NAME);

            // Add Mandatory attributes.
            //--------------------------
            xElemRoot.Add(new XAttribute(ATTRIBUTES.NAMES.Date, _offLineRecordDate.Value.ToString(BaseLabels.DateTimeFormat, System.Globalization.CultureInfo.InvariantCulture)));
            // The version written here selects the XSD used when the file is read back, so it must
            // name a schema that exists.
            xElemRoot.Add(new XAttribute(ATTRIBUTES.NAMES.Version, ATTRIBUTES.DEFAULT_VALUES.Version));

            xElemRoot.Add(new XComment("File is used by LorvoFen application. Please do not delete or modify it."));
            xElemRoot.Add(new XComment("Ce fichier est utilisé par l'application LorvoFen. Veuillez ne pas l'effacer ni le modifier."));

            xElemRoot.Add(_labelBase.ToXml());
            xElemRoot.Add(_ecuTable.ToXml());

            XDocument xDoc = new XDocument();
            xDoc.Declaration = new XDeclaration("1.0", "utf-8", null);
            xDoc.Add(xElemRoot);
            xDoc.Save(_offLineFileInfo.FullName);

            // Set only after xDoc.Save returns, so it stays false whenever writing the file fails.
            this.IsOffLineFileSynchronized = true;
        }

        /// <summary>
        /// These names are both written by Save and checked when reading, and the XSD schemas must
        /// agree with them.
        /// </summary>
        internal const string ELEMENT_NAME = "LABELS-DATABASE";
        internal struct ATTRIBUTES
        {
            internal struct NAMES
            {
                internal const string Date    = "Date";
                internal const string Version = "XsdVersion";
            }
            internal struct DEFAULT_VALUES
            {
                internal const string Version = "1.0";
            }
        }

        private struct LabelsDb
        {
            internal struct Folders
            {
                internal const string DDT2000  = "DDT2000";
                internal const string UserTemp = "_5f7822b8-04b0-11ec-9a03-0242ac130003";
            }
            internal struct File
            {
                internal const string Name = "LabelsDB.xml";
            }
        }

        /// <summary>
        /// The same constant serves for writing and for parsing, so a change affects whether
        /// existing local files still load.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ss";
        private const string XsdRootName    = "BaseLabelOffLine_V";

        private FileInfo _offLineFileInfo;
        private LabelsDB_LabelBase _labelBase;
        private LabelsDB_ECUTable _ecuTable;
        private DateTime? _offLineRecordDate;

        /// <summary>
        /// Each lookup returns every matching label, or an empty list when none match.
        /// </summary>
        public IList<RefLabel> GetLabelById(string labelId)
            => _labelBase.refLabels.Where(x => x.Id == labelId).ToList().AsReadOnly();

        public IList<RefLabel> GetLabelByName(string labelName)
            => _labelBase.refLabels.Where(x => x.Name == labelName).ToList().AsReadOnly();

        /// <summary>
        /// HasFlag matches labels carrying all bits of the requested category; a category value of
        /// zero matches every label.
        /// </summary>
        public IList<RefLabel> GetByCategory(RefLabel.Categories category)
            => _labelBase.refLabels.Where(x => x.Category.HasFlag(category)).ToList().AsReadOnly();

        /// <summary>
        /// Narrows the label list step by step by ID, then by name, then by category, returning at
        /// the first empty step with that mismatch bit plus LabelError. OffLine is kept in the
        /// result even when every check passes.
        /// </summary>
        public BaseLabels.ReferenceLabelStatusValues Check(string labelId, string labelFullName, RefLabel.Categories labelCategory)
        //------------------
        {
            BaseLabels.ReferenceLabelStatusValues rlStatus = BaseLabels.ReferenceLabelStatusValues.Ok;

            // With no data source, nothing is searched and NotAvailable | LabelError is returned.
            if (BaseLabelModes.NotAvailable == this.BaseLabelMode)
            {
                rlStatus = ReferenceLabelStatusValues.NotAvailable | ReferenceLabelStatusValues.LabelError;
                return rlStatus;
            }

            if (BaseLabels.BaseLabelModes.OffLine == this.BaseLabelMode)
                rlStatus = ReferenceLabelStatusValues.OffLine;

            IEnumerable<RefLabel> lbl = _labelBase.refLabels.Where(x => x.Id == labelId);
            if (lbl.Count() <= 0)
            {
                rlStatus |= ReferenceLabelStatusValues.LabelIdNotExists | ReferenceLabelStatusValues.LabelError;
                return rlStatus;
            }

            // Matches by suffix: a full name "Engine.Speed" passes for a stored Name "Speed".
            lbl = lbl.Where(x => labelFullName.EndsWith(x.Name));
            if (lbl.Count() <= 0)
            {
                rlStatus |= ReferenceLabelStatusValues.LabelNameNotMatch | ReferenceLabelStatusValues.LabelError;
                return rlStatus;
            }

            lbl = lbl.Where(x => x.Category.HasFlag(labelCategory));
            if (lbl.Count() <= 0)
            {
                rlStatus |= ReferenceLabelStatusValues.LabelCategoryNotMatch | ReferenceLabelStatusValues.LabelError;
                return rlStatus;
            }

            // The prefix rule reads the first remaining candidate: data-saving mandatory IDs must
            // start with "DM" and optional ones with "DO", compared after ToUpper, so "dm12"
            // passes.
            if (lbl.First().Category.HasFlag(RefLabel.Categories.DataSavingMandatory) && !labelId.ToUpper().StartsWith("DM"))
            {
                rlStatus |= ReferenceLabelStatusValues.LabelCategoryNotMatch | ReferenceLabelStatusValues.LabelError;
            }
            if (lbl.First().Category.HasFlag(RefLabel.Categories.DataSavingOptional) && !labelId.ToUpper().StartsWith("DO"))
            {
                rlStatus |= ReferenceLabelStatusValues.LabelCategoryNotMatch | ReferenceLabelStatusValues.LabelError;
                return rlStatus;
            }

          return rlStatus;
        }

        /// <summary>
        /// Optional labels give their whole name; mandatory labels give the part before the first
        /// underscore, so "ABC_12" gives "ABC". Optional is tested first, so a label carrying both
        /// flags gives its whole name. An unknown ID or another category gives an empty string.
        /// </summary>
        public string GetDataSavingGroup(string labelId)
          //----------------------------
        {
            string group = string.Empty;
            RefLabel lbl = _labelBase.refLabels.Find(x => x.Id == labelId);

            if (lbl != null)
            {
                if (lbl.Category.HasFlag(RefLabel.Categories.DataSavingOptional))
                {
                    group = lbl.Name;
                }
                else if (lbl.Category.HasFlag(RefLabel.Categories.DataSavingMandatory))
                {
                    if (lbl.Name.Contains('_'))
                    {
                        group = lbl.Name.Substring(0, lbl.Name.IndexOf('_'));
                    }
                    else
                    {
                        group = lbl.Name;
                    }
                }
            }

            return group;
        }

        /// <summary>
        /// Requires exact category equality, unlike GetByCategory; List.Find returns null when
        /// nothing matches.
        /// </summary>
        public RefLabel Get(string labelId, string labelName, RefLabel.Categories categorie)
        //-----------------
        {
            return _labelBase.refLabels.Find(x => x.Id == labelId && x.Name == labelName && x.Category == categorie);
        }

    }
}
