/*
 * Downloads a semicolon-separated label table from a web service, or reads one back from XML, and
 * sorts each parsed RefLabel into valid, duplicated or erroneous lists. The constructor builds the
 * table of resource-type texts, which configuration may override. Connect fetches the body, turns
 * the header line into a column-name-to-index map and validates it. Load() then parses the
 * remaining lines with that map. A failed web request is not thrown but recorded as a status flag,
 * and header problems are OR-ed into status and described in errorMessage. ToXml writes all three
 * lists so they can be reloaded with Load(XElement).
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

using Tools.Config;
using Tools.Strings;

namespace BaseLabelsLibrary
{
	////////////////////////////////////////////////////////////////////////////////
	internal class LabelsDB_LabelBase
	{
		/// <summary>
		/// Root element name written by ToXml; Load(XElement) does not check the name of the node
		/// it receives, it only reads its RefLabel.ELEMENT_NAME children.
		/// </summary>
		internal const string ELEMENT_NAME = "LABELS-TABLE";

		////////////////////////////////////////////////////////////////////////////////
		private const string DEFAULT_WebService = "http://diag.example/labelreporting/LabelsDB_LabelBase.asp";

		/// <summary>
		/// Keys are the configuration entries that may override a resource type; Values are the
		/// default texts expected in the RESSOURCETYPE column. RefLabel.SetCategory indexes the
		/// table with its own copy of these keys, so both sets must stay identical or parsing
		/// throws KeyNotFoundException.
		/// </summary>
		struct RessourceTypes
		{
			internal struct Keys
			{
				internal const string Read = "Read";
				internal const string Write = "Write";
				internal const string Io = "Io";
				internal const string Routine = "Routine";
				internal const string Scripts = "Scripts";
				internal const string Snapshot = "Snapshot";
				internal const string Extended = "Extended";
				internal const string Fault = "Fault";
				internal const string Dcal = "Dcal";
				internal const string DataSavingMandatory = "DataSaving_mandatory";
				internal const string DataSavingOptional = "Datasaving_optional";
			}
			internal struct Values
			{
				internal const string Read = "DIDR";
				internal const string Write = "DIDW";
				internal const string Io = "IO";
				internal const string Routine = "ROUTINE";
				internal const string Scripts = "SC";
				internal const string Snapshot = "SN";
				internal const string Extended = "ED";
				internal const string Fault = "DTC";
				internal const string Dcal = "DCAL";
				internal const string DataSavingMandatory = "DATASAVING_MANDATORY";
				internal const string DataSavingOptional = "DATASAVING_OPTIONAL";
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		private readonly TConfigFile _configFile;
		/// <summary>
		/// Set only by a Connect whose request succeeded, and left positioned just after the header
		/// line; Load() reads from here, so it stays null after a WebException.
		/// </summary>
		private StreamReader _stream;
		private readonly Dictionary<string, string> _labelsDB_RessourceType;
		/// <summary>
		/// Upper-cased column name to zero-based field index, filled from the header line by
		/// Connect. Example: header 'LabelId;FreeText' gives LABELID=0 and FREETEXT=1.
		/// </summary>
		private readonly Dictionary<string, int> _header;

		////////////////////////////////////////////////////////////////////////////////
		internal BaseLabels.StatusValues status;
		/// <summary>
		/// Describes the latest online-file problem; the status flags beside it are only ever
		/// OR-ed, never cleared, so they accumulate over the instance's life.
		/// </summary>
		internal string errorMessage;

		/// <summary>
		/// CheckAndAddNewRefLabel puts each label into exactly one of these three lists.
		/// </summary>
		internal List<RefLabel> refLabels;
		internal List<RefLabel> duplicatedLabels;
		internal List<RefLabel> errorLabels;

		/// <summary>
		/// Times only the GetResponse call; it is started and stopped but never reset, so repeated
		/// Connect calls add up.
		/// </summary>
		internal Stopwatch accessTime;

		////////////////////////////////////////////////////////////////////////////////
		internal LabelsDB_LabelBase(TConfigFile configFile)
		{
			this.status      = BaseLabels.StatusValues.NoError;
			this.errorMessage = "";

			this.refLabels       = new List<RefLabel>();
			this.duplicatedLabels = new List<RefLabel>();
			this.errorLabels     = new List<RefLabel>();

			this.accessTime = new Stopwatch();

			this._header = new Dictionary<string, int>();

			this._configFile = configFile;
			this._labelsDB_RessourceType = new Dictionary<string, string>
			{
				{ RessourceTypes.Keys.Read                , RessourceTypes.Values.Read                 },
				{ RessourceTypes.Keys.Write               , RessourceTypes.Values.Write                },
				{ RessourceTypes.Keys.Io                  , RessourceTypes.Values.Io                   },
				{ RessourceTypes.Keys.Routine             , RessourceTypes.Values.Routine              },
				{ RessourceTypes.Keys.Scripts             , RessourceTypes.Values.Scripts              },
				{ RessourceTypes.Keys.Snapshot            , RessourceTypes.Values.Snapshot             },
				{ RessourceTypes.Keys.Extended            , RessourceTypes.Values.Extended             },
				{ RessourceTypes.Keys.Fault               , RessourceTypes.Values.Fault                },
				{ RessourceTypes.Keys.Dcal                , RessourceTypes.Values.Dcal                 },
				{ RessourceTypes.Keys.DataSavingMandatory , RessourceTypes.Values.DataSavingMandatory  },
				{ RessourceTypes.Keys.DataSavingOptional  , RessourceTypes.Values.DataSavingOptional   }
			};

			// Only keys already in the table and non-empty values are taken, and the default
			// dictionary comparison is case-sensitive. Example: Read=ABC replaces DIDR, Read=
			// keeps DIDR, and read=ABC is ignored.
			if (configFile != null)
				foreach (string key in configFile.Keys)
				{
					string value = configFile.Get(key);

					if (!string.IsNullOrEmpty(value) && _labelsDB_RessourceType.ContainsKey(key))
						_labelsDB_RessourceType[key] = value;
				}
		}

		////////////////////////////////////////////////////////////////////////////////
		private void CheckAndAddNewRefLabel(RefLabel newRefLabel)
		{
			// Errors take precedence: a label with a bad status goes to errorLabels with no
			// duplicate check. Contains uses RefLabel.Equals, which compares Id, Name, Category
			// and ECU but not FullName, so of two lines differing only in LABELNAME the second
			// lands in duplicatedLabels.
			if (newRefLabel.Status != RefLabel.StatusValues.NoError)
			{
				status |= BaseLabels.StatusValues.LabelError;
				errorLabels.Add(newRefLabel);
			}
			else if (refLabels.Contains(newRefLabel))
			{
				status |= BaseLabels.StatusValues.LabelDuplicated;
				duplicatedLabels.Add(newRefLabel);
			}
			else 
				refLabels.Add(newRefLabel);
		}

		////////////////////////////////////////////////////////////////////////////////
		internal void Connect()
		{
			// Uses _configFile without a null check, so Connect needs a config file even though
			// the constructor accepts null; an empty or missing entry falls back to
			// DEFAULT_WebService.
			string url = _configFile.Get("webservice_LabelBase");

			if (string.IsNullOrEmpty(url))
				url = DEFAULT_WebService;

			WebRequest request = WebRequest.Create(url);

			// Get credentials of this user
			request.Credentials = CredentialCache.DefaultCredentials;

			request.UseDefaultCredentials = true;
			request.PreAuthenticate       = true;
			request.Method                = "GET";

			try
			{
				accessTime.Start();
				WebResponse response = request.GetResponse();
				accessTime.Stop();

				// The body is copied, so the response is closed before the next request.
				Stream stream = new MemoryStream();
				response.GetResponseStream().CopyTo(stream);
				response.Close();
				stream.Position = 0;

				_stream = new StreamReader(stream, Encoding.GetEncoding("utf-8"));

				// 1st line is treat-line --> header
				string enteteLigne = _stream.ReadLine();

				// ReadLine returns null when the body is empty.
				if (enteteLigne == null)
				{
					status |= BaseLabels.StatusValues.OnLineFileError;
					errorMessage = Properties.Resources.ERR_onLineNoInfo;
				}
				else if (enteteLigne.StartsWith("Error #"))
				{
					status |= BaseLabels.StatusValues.OnLineFileError;
					errorMessage = Properties.Resources.ERR_onLineInvalidInfo;
				}
				else
				{
					string[] colonnesNames = enteteLigne.Split(';');

					for (int i = 0; i < colonnesNames.Length; i++)
					{
						// Names are upper-cased so header matching ignores case;
						// RefLabel.CheckHeader looks for upper-case constants such as LABELID.
						string colonneName = colonnesNames[i].ToUpper();

						if (!_header.ContainsKey(colonneName))
							_header.Add(colonneName, i);
						else
						{
							// The first repeated name stops the scan, leaving _header only partly
							// filled.
							status |= BaseLabels.StatusValues.OnLineFileError;
							errorMessage = string.Format(Properties.Resources.ERR_onLineDuplicatedColumnName, colonneName);
							break;
						}
					}

					// The required-column check runs only while no flag is set, so it is skipped
					// after a duplicate column.
					if (status == BaseLabels.StatusValues.NoError)
					{
						// An empty string means every required column is present; otherwise the
						// message names the first missing one.
						string messageErreur = RefLabel.CheckHeader(_header);

						if (string.Empty != messageErreur)
						{
							status |= BaseLabels.StatusValues.OnLineFileError;
							errorMessage = TString.Messages.AddLineFeed(errorMessage, messageErreur);
						}
					}
				}
			}
			catch (WebException)
			{
				// Only WebException is caught: Disconnected is set, _stream stays unset and
				// errorMessage is left unchanged.
				status |= BaseLabels.StatusValues.Disconnected;
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		internal void Load()
		{
			// Needs a successful Connect, because _stream is read directly, and a header that
			// passed CheckHeader, because RefLabel indexes _header by the required names. Each
			// remaining line, empty ones included, becomes one RefLabel.
			while (_stream.Peek() >= 0)
				CheckAndAddNewRefLabel(new RefLabel(_labelsDB_RessourceType, _header, _stream.ReadLine()));
		}

		////////////////////////////////////////////////////////////////////////////////
		internal void Load(XElement nodeLabelsTable)
		{
			// Only direct children with that element name are read and others are ignored; each
			// label goes through the same routing as on the online path.
			foreach (XElement node in nodeLabelsTable.Elements(RefLabel.ELEMENT_NAME))
				CheckAndAddNewRefLabel(new RefLabel(_labelsDB_RessourceType, node));
		}

		////////////////////////////////////////////////////////////////////////////////
		internal XElement ToXml()
		{
			XElement nodeLabelsTable = new XElement(ELEMENT_NAME);

			// Valid labels are written before duplicated and erroneous ones, so Load(XElement)
			// meets the valid copy first and files the later copy under duplicatedLabels again.
			foreach (RefLabel refLabel in refLabels)	nodeLabelsTable.Add(refLabel.ToXml());
			foreach (RefLabel refLabel in duplicatedLabels) nodeLabelsTable.Add(refLabel.ToXml());
			foreach (RefLabel refLabel in errorLabels)	nodeLabelsTable.Add(refLabel.ToXml());

			return nodeLabelsTable;
		}
	}
}
