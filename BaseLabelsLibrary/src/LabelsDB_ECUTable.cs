/*
 * Fetches the ECU reference table over HTTP as semicolon-separated text, or rebuilds it from an
 * XML element, and sorts each record into accepted, duplicated or erroneous lists. Connect must
 * run before the parameterless Load: it performs the request, buffers the body, reads and checks
 * the header row and leaves the reader at the first data row. Problems are ORed into status and
 * described in errorMessage for the owning BaseLabels to merge. ToXml writes all three lists back
 * out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;


using Tools.Config;

namespace BaseLabelsLibrary
{
    internal class LabelsDB_ECUTable
    //==========================
    {
        /// <summary>
        /// Used when the config key webservice_EcuTable is missing or empty.
        /// </summary>
        private const string DEFAULT_WebService = "http://diag-server.example/labelreporting/LorvoFenDB_EcuTable.asp";

        internal const string ELEMENT_NAME = "ECUS-TABLE";

        internal BaseLabels.StatusValues     status        = BaseLabels.StatusValues.NoError;
        /// <summary>
        /// Each problem assigns rather than appends, so this holds only the latest message.
        /// </summary>
        internal string                      errorMessage  = string.Empty;

        internal List<RefEcu> refEcus       = new List<RefEcu>();
        internal List<RefEcu> duplicatedEcus = new List<RefEcu>();
        internal List<RefEcu> errorEcus     = new List<RefEcu>();

        /// <summary>
        /// Times only the GetResponse call.
        /// </summary>
        internal Stopwatch accessTime = new Stopwatch();

        private StreamReader _stream = null;
        /// <summary>
        /// Maps each upper-cased column name to its index: a header "ecu;Name" gives ECU at 0 and
        /// NAME at 1; every RefEcu built from a CSV line receives this map.
        /// </summary>
        private Dictionary<string, int> _header = new Dictionary<string, int>();

        private TConfigFile _configFile;

        internal LabelsDB_ECUTable(TConfigFile configFile)
        {
            _configFile = configFile;
        }

        /// <summary>
        /// Erroneous records are sorted out first, then duplicates by List.Contains (RefEcu's
        /// equality), so the first valid occurrence is the one kept.
        /// </summary>
        private void CheckAndAddNewRefEcu(RefEcu newRefEcu)
        //------------------------------
        {
            if (RefEcu.StatusValues.NoError != newRefEcu.Status)
            {
                this.status |= BaseLabels.StatusValues.EcuError;
                errorEcus.Add(newRefEcu);
            }
            else if (refEcus.Contains(newRefEcu))
            {
                this.status |= BaseLabels.StatusValues.EcuDuplicated;
                duplicatedEcus.Add(newRefEcu);
            }
            else
            {
                refEcus.Add(newRefEcu);
            }
        }

        internal void Connect()
          //----------------
        {
            string webService = _configFile.Get("webservice_EcuTable");
            if (String.IsNullOrEmpty(webService))
                webService = DEFAULT_WebService;

            // Sends the current user's default credentials with the request.
            WebRequest request = WebRequest.Create(webService);
            request.Credentials = CredentialCache.DefaultCredentials;
            request.UseDefaultCredentials = true;
            request.PreAuthenticate = true;
            request.Method = "GET";

            String retVal;

            try
            {
                accessTime.Start();
                WebResponse response = request.GetResponse();
                accessTime.Stop();
                // The body is copied, so the response is closed before the next request.
                Stream data = new MemoryStream();
                response.GetResponseStream().CopyTo(data);
                response.Close();
                data.Position = 0;

                _stream = new StreamReader(data, Encoding.GetEncoding("utf-8"));

                //-- Header
                if (null == (retVal = _stream.ReadLine()))
                {
                    this.status |= BaseLabels.StatusValues.OnLineFileError;
                    this.errorMessage = Properties.Resources.ERR_onLineNoInfo;
                }
                else if (retVal.StartsWith("Error #"))
                {
                    this.status |= BaseLabels.StatusValues.OnLineFileError;
                    this.errorMessage = Properties.Resources.ERR_onLineInvalidInfo;
                }
                else
                {
                    // Column names are compared case-insensitively through ToUpper; on the first
                    // repeated name the loop stops, so later columns never enter the map.
                    string[] splittedHeaderLine = retVal.Split(';');   // --> [CSV]
                    for (int i = 0; i < splittedHeaderLine.Length; i++)
                    {
                        string columnName = splittedHeaderLine[i].ToUpper();
                        if (!_header.ContainsKey(columnName))
                        {
                            _header.Add(columnName, i);
                        }
                        else
                        {
                            this.status |= BaseLabels.StatusValues.OnLineFileError;
                            this.errorMessage = string.Format(Properties.Resources.ERR_onLineDuplicatedColumnName, columnName);
                            break;
                        }
                    }

                    // The header is checked against RefEcu's requirements only when no earlier
                    // problem was flagged; a non-empty result is the failure message.
                    if (BaseLabels.StatusValues.NoError == this.status)
                    {
                        string headerCheck = RefEcu.CheckHeader(_header);
                        if (String.Empty != headerCheck)
                        {
                            this.status |= BaseLabels.StatusValues.OnLineFileError;
                            this.errorMessage = headerCheck;
                        }
                    }
                }
            }
            catch (WebException)
            {
                // Only a WebException is treated as a lost connection; no body is buffered then,
                // so Load must not be called.
                this.status |= BaseLabels.StatusValues.Disconnected;
            }
        }

        internal void Load()
        //--------------
        {
            // Reads from the position Connect left, right after the header, until the buffered
            // body ends, turning each line into one record.
            while (_stream.Peek() >= 0)
            {
                string csvLine = _stream.ReadLine();
                RefEcu newRefEcu = new RefEcu(_header, csvLine);
                CheckAndAddNewRefEcu(newRefEcu);
            }
        }

        internal void Load(XElement nodeEcuTable)
        //------------------
        {
            foreach (XElement e in nodeEcuTable.Elements(RefEcu.ELEMENT_NAME))
            {
                RefEcu newRefEcu = new RefEcu(e);
                CheckAndAddNewRefEcu(newRefEcu);
            }
        }

        /// <summary>
        /// Writes accepted ECUs, then duplicates, then erroneous ones, so reloading through
        /// Load(XElement) sorts them again by the same rules.
        /// </summary>
        internal XElement ToXml()
        //--------------
        {
            XElement xElem = new XElement(LabelsDB_ECUTable.ELEMENT_NAME);

            // Add elements
            //-------------
            foreach (RefEcu ecu in refEcus)
            {
                xElem.Add(ecu.ToXml());
            }

            foreach (RefEcu ecu in duplicatedEcus)
            {
                xElem.Add(ecu.ToXml());
            }

            foreach (RefEcu ecu in errorEcus)
            {
                xElem.Add(ecu.ToXml());
            }

            return xElem;
        }
    }
}
