using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace EcuListLibrary
{
    /// <summary>
    /// Represents 'eculistlib' object
    /// </summary>
    public class EcuList
    {
        public enum StatusValues { OK, Warning, Error };

        private List<string> _messages;
        private List<Target> _targets;

        /// <summary>
        /// Get Status
        /// </summary>
        /// <value>
        /// <see cref="StatusValues"/> value : (OK, Warning, Error)
        /// </value>
        public StatusValues Status { get; private set; }

        /// <summary>
        /// Messages
        /// </summary>
        /// <value>
        /// List of <see cref="String"/> that contains eventual returned messages
        /// </value>
        public IList<string> Messages => _messages.AsReadOnly();

        /// <summary>
        /// Targets list
        /// </summary>
        /// <value>
        /// List of <see cref="Target"/> object
        /// </value>
        public IList<Target> TargetsList => _targets.AsReadOnly();

        /// <summary>
        /// Status starts as OK and can only move to Warning while the list is built.
        /// </summary>
        private EcuList(XElement ecusNode)
        {
            _messages = new List<string>();
            _targets = new List<Target>();
            Status = StatusValues.OK;
            // Descendants finds Target elements at any depth below <ecus>, not just direct
            // children.
            foreach (var ecu in ecusNode.Descendants(Target.ELEMENT_NAME))
            {
                Target _newTarget = Target.Read(ecu);
                if (_newTarget != null)
                {
                    // Targets without an href attribute have an empty FileName. They are dropped
                    // here, so they never take part in clash handling.
                    if (string.Empty != _newTarget.FileName)
                    {
                        // The name match is exact and case-sensitive. At most one target per
                        // DdtBaseName is ever held, which GetFileName relies on.
                        Target _oldTarget = _targets.Find(x => x.DdtBaseName == _newTarget.DdtBaseName);
                        if (_oldTarget == null)
                        {
                            // No target with the same DDT base name found
                            _targets.Add(_newTarget);
                        }
                        else 
                        {                           
                            // A similar target exists
                            if (_oldTarget.FileName != _newTarget.FileName)
                            {
                                //Find validity order
                                string msg = string.Format(Properties.Resources.msgTargetNameExist, _newTarget.DdtBaseName);
                                msg += Environment.NewLine + "    + '" + _oldTarget.FileName + ".";
                                msg += Environment.NewLine + "    + '" + _newTarget.FileName + ".";
                                // When two files share a unit name, official beats unofficial, and
                                // between two official files the later date wins. When neither is
                                // official, the first one read is kept. Every clash sets Status to
                                // Warning and adds exactly one message. Nothing here ever sets
                                // Error.
                                if (_oldTarget.IsOfficial)
                                {
                                    if (_newTarget.IsOfficial)
                                    {
                                        // Both files are official here, so both dates were parsed
                                        // and neither is null. If the dates are equal, this test
                                        // is false and the newer entry replaces the old one.
                                        if (_oldTarget.Date > _newTarget.Date)
                                        {
                                            // KEEP _oldTarget
                                            Status = StatusValues.Warning;
                                            msg += Environment.NewLine + " " + Properties.Resources.msgKeepMoreRecent;
                                            msg += Environment.NewLine + "    + '" + _oldTarget.FileName + "'.";
                                        }
                                        else
                                        {
                                            // KEEP _newTarget
                                            Status = StatusValues.Warning;
                                            msg += Environment.NewLine + " " + Properties.Resources.msgKeepMoreRecent;
                                            msg += Environment.NewLine + "    + '" + _newTarget.FileName + "'.";
                                            // Removing and re-adding moves the kept target to the
                                            // end of the list, so the list order is not the order
                                            // of the XML.
                                            _targets.Remove(_oldTarget);
                                            _targets.Add(_newTarget);
                                        }
                                    }
                                    else
                                    {
                                        // KEEP _oldTarget
                                        Status = StatusValues.Warning;
                                        msg += Environment.NewLine + " " + Properties.Resources.msgKeepOfficial;
                                        msg += Environment.NewLine + "    + '" + _oldTarget.FileName + "'.";
                                    }
                                }
                                else
                                {
                                    if (_newTarget.IsOfficial)
                                    {
                                        // KEEP _newTarget
                                        Status = StatusValues.Warning;
                                        msg += Environment.NewLine + " " + Properties.Resources.msgKeepOfficial;
                                        msg += Environment.NewLine + "    + '" + _newTarget.FileName + "'.";
                                        _targets.Remove(_oldTarget);
                                        _targets.Add(_newTarget);
                                    }
                                    else
                                    {
                                        // KEEP _oldTarget
                                        Status = StatusValues.Warning;
                                        msg += Environment.NewLine + " " + Properties.Resources.msgCorrectFileUndeterminate;
                                        msg += Environment.NewLine + "    + '" + _oldTarget.FileName + "'.";
                                    }
                                }
                                _messages.Add(msg);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load a predefined ecuList.xml file
        /// </summary>
        /// <remarks>
        /// 'C:\DDT2000data\ecus\eculist.xml' file will be loaded, it must exist and not be empty.
        /// </remarks>
        /// <returns>
        /// <see cref="EcuList"/> object
        /// </returns>
        public static EcuList Load()
        {
            // This overload always reads from this fixed path.
            return Load(new FileInfo(@"C:\DDT2000data\ecus\eculist.xml"));
        }

        /// <summary>
        /// Load a customized file in xml format
        /// </summary>
        /// <param name="ecuListFileFullName">
        /// Fully qualified file name
        /// </param>
        /// <returns>
        /// <see cref="EcuList"/> object
        /// </returns>
        public static EcuList Load(string ecuListFileFullName)
        {
            return Load(new FileInfo(ecuListFileFullName));
        }

        /// <summary>
        /// Load a customized file in xml format
        /// </summary>
        /// <param name="ecuListFileInfo">
        /// <see cref="FileInfo"/> object
        /// </param>
        /// <returns>
        /// <see cref="EcuList"/> object
        /// </returns>
        public static EcuList Load(FileInfo ecuListFileInfo)
        {
            FileStream _fileStream = null;
            XDocument _xdoc = null;
            EcuList _ecuList = null;

            try
            {
                // FileShare.None stops any other open of the file while it is read. Opening a
                // missing file throws here, before any XML is parsed.
                _fileStream = ecuListFileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException _ioe)
            {
                throw _ioe;
            }

            try
            {
                try
                {
                    _xdoc = XDocument.Load(_fileStream, LoadOptions.SetBaseUri | LoadOptions.SetLineInfo);
                }
                catch (DirectoryNotFoundException _dnfe)
                {
                    throw _dnfe;
                }
                catch (FileNotFoundException _fnfe)
                {
                    throw _fnfe;
                }
                catch (XmlException _xme)
                {
                    throw _xme;
                }
                catch (Exception _e)
                {
                    throw _e;
                }
                // The root element must be named exactly "ecus". Any other root is reported as an
                // XmlException.
                if (_xdoc.Element("ecus") == null)
                {
                    throw new XmlException("Invalid ecuList file. Missing <ecus>.");
                }
                else
                {
                    _ecuList = new EcuList(_xdoc.Element("ecus"));
                }
            }
            finally
            {
                // The stream is closed whether parsing succeeds or throws.
                _fileStream.Close();
            }
            return _ecuList;
        }

        /// <summary>
        /// Find the file name linked to a target using its id
        /// </summary>
        /// <param name="ddtBaseName">
        /// The Ecu name used to find the file : typically 'IC_650', 'BSI_1F'
        /// </param>
        /// <returns>
        /// The file name corresponding to the target or an empty string
        /// </returns>
        public string GetFileName(string ddtBaseName)
        {
            // The lookup is exact and case-sensitive. An unknown name gives string.Empty rather
            // than null.
            Target _t = _targets.Find(x => x.DdtBaseName == ddtBaseName);
            if (_t == null)
            {
                return string.Empty;
            }
            else
            {
                return _t.FileName;
            }
        }
    }
}
