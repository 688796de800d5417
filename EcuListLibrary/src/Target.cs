using System;
using System.Xml.Linq;

namespace EcuListLibrary
{
    /// <summary>
    /// Represents 'target' element
    /// </summary>
    public class Target
    {
        // Element
        internal const string ELEMENT_NAME = "Target";

        // Attributes
        internal const string ATTRIBUTE_DDT_BASE_NAME = "Name";
        internal const string ATTRIBUTE_FILE_NAME = "href";

        internal const int DATE_LENGTH = 15;
        internal const int END_OF_FILENAME_LENGTH = 20;

        /// <summary>
        /// DDT Base Name
        /// </summary>
        public readonly string DdtBaseName;

        /// <summary>
        /// Target file name : without path
        /// </summary>
        public readonly string FileName;

        /// <summary>
        /// Is an official target ?
        /// </summary>
        /// <remarks>
        /// targets like 'DDT-Training' or fake definitions, ex : 'IC_650.xml' are not considered as official
        /// </remarks>
        public readonly bool IsOfficial;

        /// <summary>
        /// Official target date
        /// </summary>
        /// <remarks>
        /// Value can exist only if the target file is official (a date should be present in its name)
        /// </remarks>
        public readonly DateTime? Date;

        private Target(string ddtBaseName)
        {
            DdtBaseName = ddtBaseName;
            FileName = string.Empty;
            IsOfficial = false;
            Date = null;
        }

        private Target(string ddtBaseName, string fileName)
        {
            string _fakeName = ddtBaseName + ".xml";

            DdtBaseName = ddtBaseName;
            FileName = fileName;
            // A name can only hold a date if it is at least the unit name plus 15 date characters
            // plus 5 more. For example, with base "IC_650" (6 characters) the file name needs at
            // least 26 characters.
            if (FileName.Length < DdtBaseName.Length + DATE_LENGTH + 5)
            {
                IsOfficial = false;
            }
            else
            {
                // The date is taken as the 15 characters that end 4 characters before the end of
                // the name, just ahead of a 4-character extension such as ".xml". For a
                // 40-character name, it starts at index 21.
                string _str = FileName.Substring(FileName.Length + 1 - END_OF_FILENAME_LENGTH, DATE_LENGTH);
                try
                {
                    // ParseExact throws if the text is not in exactly this shape, which lands in
                    // the catch below and marks the target unofficial. The invariant culture keeps
                    // the year Gregorian whatever the current calendar.
                    Date = DateTime.ParseExact(_str, "yyyyMMddTHHmmss", System.Globalization.CultureInfo.InvariantCulture);
                    // 14262_DDT_BSI_OD_Petrol_O3_R3_B3_E24_20160510T132448

                    if (_fakeName == FileName)
                    {
                        IsOfficial = false;
                    }
                    else if (FileName.StartsWith("DDT-Training"))
                    {
                        IsOfficial = false;
                    }
                    else
                    {
                        IsOfficial = true;
                    }
                }
                catch
                {
                    // Any parse failure leaves the target with no date and marks it unofficial.
                    Date = null;
                    IsOfficial = false;
                }
            }
        }

        internal static Target Read(XElement target)
        {
            Target _t = null;
            // The local name is compared without its namespace. An element without a Name
            // attribute yields null, which the caller skips.
            if ((ELEMENT_NAME == target.Name.LocalName)
                && (target.Attribute(ATTRIBUTE_DDT_BASE_NAME) != null))
            {
                if (target.Attribute(ATTRIBUTE_FILE_NAME) == null)
                {
                    // With no href, the target gets an empty FileName and no date.
                    _t = new Target(target.Attribute(ATTRIBUTE_DDT_BASE_NAME).Value);
                }
                else 
                {
                    _t = new Target(target.Attribute(ATTRIBUTE_DDT_BASE_NAME).Value, 
                        target.Attribute(ATTRIBUTE_FILE_NAME).Value);
                }
            }
            return _t;
        }
    }
}
