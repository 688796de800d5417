/*
 * Holds one ECU name, read either from the ECUVALUE column of a semicolon-separated line or from
 * the Name attribute of an XML ECU element, and writes it back as that element. Only the CSV path
 * validates, flagging an empty name in Status and ErrorMessage. Equality and hashing use the name
 * alone.
 */
using System.Collections.Generic;

using System.Xml.Linq;
using Tools.Strings;

namespace BaseLabelsLibrary
{
	public class RefEcu
	{
		internal const string ELEMENT_NAME = "ECU";

		static readonly string[] ColumnsNames = { BASELABEL.COLUMNS_NAMES.Name };

		struct ATTRIBUTES
		{
			internal struct NAMES
			{
				internal const string Name = "Name";
			}
		}
		struct BASELABEL
		{
			internal struct COLUMNS_NAMES
			{
				internal const string Name = "ECUVALUE";
			}
		}

		[System.Flags]
		public enum StatusValues
		{
			NoError         = 0 ,
			ErrorOnEcuValue = ( 1 << 0 ),
		}

		////////////////////////////////////////////////////////////////////////////////
		public StatusValues Status
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		public string ErrorMessage
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		public string EcuName
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		internal RefEcu(Dictionary<string, int> header, string csvLine)
		{
			string[] lineContent = csvLine.Split(';');

			Status = StatusValues.NoError;
			ErrorMessage = "";

			// The header must hold ECUVALUE, which CheckHeader verifies; otherwise the lookup
			// throws KeyNotFoundException, and a line with too few fields throws
			// IndexOutOfRangeException.
			EcuName = lineContent[header[BASELABEL.COLUMNS_NAMES.Name]];

			// Only an empty field is flagged; a name made of spaces passes.
			if (string.Empty == EcuName)
			{
				Status |= StatusValues.ErrorOnEcuValue;
				ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, Properties.Resources.INF_onLineFile + " --> " + string.Format(Properties.Resources.ERR_emptyField, BASELABEL.COLUMNS_NAMES.Name));
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		internal RefEcu(XElement nodeEcu)
		{
			Status = StatusValues.NoError;
			ErrorMessage = "";

			// XElement.Attribute returns null when Name is absent, so reading Value then throws;
			// this path checks nothing for emptiness.
			EcuName = nodeEcu.Attribute(ATTRIBUTES.NAMES.Name).Value;
		}

		////////////////////////////////////////////////////////////////////////////////
		internal static string CheckHeader(Dictionary<string, int> header)
		{
			string message = "";

			// Returns an empty string when all required columns are present, otherwise a message
			// naming only the first one missing.
			foreach (string checkName in ColumnsNames)
			{
				if (!header.ContainsKey(checkName))
				{
					message = string.Format(Properties.Resources.ERR_onLineMissingInfo, checkName);
					break;
				}
			}

			return message;
		}

		////////////////////////////////////////////////////////////////////////////////
		internal XElement ToXml()
		{
			XElement node = new XElement(ELEMENT_NAME);

			node.Add(new XAttribute(ATTRIBUTES.NAMES.Name, EcuName));

			return node;
		}

		////////////////////////////////////////////////////////////////////////////////
		public override string ToString()
		{
			return EcuName;
		}

		////////////////////////////////////////////////////////////////////////////////
		public override bool Equals(object obj)
		{
			// Because the types must match exactly, a RefEcu never equals an instance of a derived
			// type.
			if ((obj == null) || !GetType().Equals(obj.GetType()))
				return false;

			RefEcu refToCompare = obj as RefEcu;

			if (EcuName != refToCompare.EcuName) return false;

			return true;
		}

		////////////////////////////////////////////////////////////////////////////////
		public override int GetHashCode()
		{
			int hash = 13;

			// The result is 91 plus the hash of the name, so equal names give equal hashes, as
			// Equals requires.
			hash = (hash * 7) + EcuName.GetHashCode();

			return hash;
		}
	}
}
