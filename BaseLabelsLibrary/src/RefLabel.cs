/*
 * Represents one label read from a semicolon-separated line or an XML LABEL element: ID, free
 * text, full name, ECU and a resource-type text mapped to Categories flags. The caller supplies a
 * table from configuration keys to resource-type texts; SetCategory looks up keys in it in a fixed
 * order and takes the first whose text matches the upper-cased type. The CSV constructor checks
 * every field for emptiness and gathers all problems into Status and ErrorMessage, while the XML
 * constructor checks only the category. ToXml writes the raw type text, so reloading derives the
 * category again from the table then in use.
 */
using System;
using System.Collections.Generic;

using System.Xml.Linq;
using Tools.Strings;

namespace BaseLabelsLibrary
{
	public class RefLabel
	{
		internal const string ELEMENT_NAME = "LABEL";

		/// <summary>
		/// Required header columns, checked in this order by CheckHeader; the CSV constructor
		/// indexes the header with each of them.
		/// </summary>
		static readonly string[] ColumnsNames = { BASELABEL.COLUMNS_NAMES.ID, BASELABEL.COLUMNS_NAMES.Name, BASELABEL.COLUMNS_NAMES.Category, BASELABEL.COLUMNS_NAMES.FullName, BASELABEL.COLUMNS_NAMES.ECU };

		struct ATTRIBUTES
		{
			internal struct NAMES
			{
				/// <summary>
				/// Attribute names used both by ToXml and by the XML constructor; a change to one
				/// name must hold on both sides or elements written by ToXml can no longer be read.
				/// </summary>
				internal const string ID       = "LabelID";
				internal const string Name     = "FreeText";
				internal const string FullName = "LabelName";
				internal const string Category = "RessourceType";
				internal const string ECU      = "ECU";
			}
		}
		struct BASELABEL
		{
			internal struct COLUMNS_NAMES
			{
				internal const string ID       = "LABELID";
				internal const string Name     = "FREETEXT";
				internal const string Category = "RESSOURCETYPE";
				internal const string FullName = "LABELNAME";
				internal const string ECU      = "ECU";
			}
		}
		/// <summary>
		/// Flags: one resource type can grant several abilities; a read type, for example, sets
		/// Readable, Snapshot and Extended together. Undefined (zero) marks an unmatched type.
		/// </summary>
		[Flags]
		public enum Categories
		{
			Undefined           =     0,
			Readable            = 1 << 0,
			Writable            = 1 << 1,
			IOControl           = 1 << 2,
			Routine             = 1 << 3,
			Scripts             = 1 << 4,
			Snapshot            = 1 << 5,
			Extended            = 1 << 6,
			Fault               = 1 << 7,
			DCAL                = 1 << 8,
			DataSaving          = 1 << 9,
			DataSavingMandatory = 1 << 10,
			DataSavingOptional  = 1 << 11
		}
		public struct PREFIX
		{
			public const string ReadId           = "ID";
			public const string ReadState        = "ET";
			public const string ReadParam        = "PR";
			public const string Write            = "VP";
			public const string Fault            = "FT";
			public const string DCAL             = "DC";
			public const string DataSavingMandatory = "DM";
			public const string DataSavingOptional  = "DO";
		}
		/// <summary>
		/// The Keys must match the keys of the table passed to the constructors; SetCategory
		/// indexes each one, so a missing key throws KeyNotFoundException.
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
		/// <summary>
		/// Flags, so one CSV line can report several empty fields at once.
		/// </summary>
		[Flags]
		public enum StatusValues
		{
			NoError               = 0         ,
			ErrorOnLabelId        = ( 1 << 0 ),
			ErrorOnFreeText       = ( 1 << 1 ),
			ErrorOnRessourceType  = ( 1 << 2 ),
			ErrorOnLabelName      = ( 1 << 3 ),
			ErrorOnEcu            = ( 1 << 4 )
		}

		////////////////////////////////////////////////////////////////////////////////
		readonly string _baseLabelCategory;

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
		public string Id
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		public string Name
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		public string FullName
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		public string ECU
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		public Categories Category
		{
			get;
			private set;
		}

		////////////////////////////////////////////////////////////////////////////////
		internal RefLabel(Dictionary<string, string> categoriesNames, Dictionary<string, int> header, string csvLine)
		{
			// Fields are split on every ';' with no quoting, so a value containing ';' shifts the
			// later columns. Every header index must be below the field count, or indexing throws
			// IndexOutOfRangeException.
			string[] lineContent = csvLine.Split(';');

			// Status & Error message
			Status = StatusValues.NoError;
			ErrorMessage = "";

			// Base Label Category value
			_baseLabelCategory = lineContent[header[BASELABEL.COLUMNS_NAMES.Category]].ToUpper();

			// Id value
			Id = lineContent[header[BASELABEL.COLUMNS_NAMES.ID]];

			// Only empty strings are flagged and whitespace-only values pass. Each failing field
			// appends its own message, so every problem on the line is reported.
			if (string.Empty == Id)
			{
				Status |= StatusValues.ErrorOnLabelId;
				ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, Properties.Resources.INF_onLineFile + " --> " + string.Format(Properties.Resources.ERR_emptyField, BASELABEL.COLUMNS_NAMES.ID));
			}

			// Free text value
			Name = lineContent[header[BASELABEL.COLUMNS_NAMES.Name]];

			if (string.Empty == Name)
			{
				Status |= StatusValues.ErrorOnFreeText;
				ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, Properties.Resources.INF_onLineFile + " --> " + string.Format(Properties.Resources.ERR_emptyField, BASELABEL.COLUMNS_NAMES.Name));
			}

			// Base Label Category value
			if (string.Empty == _baseLabelCategory)
			{
				Status |= StatusValues.ErrorOnRessourceType;
				ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, Properties.Resources.INF_onLineFile + " --> " + string.Format(Properties.Resources.ERR_emptyField, BASELABEL.COLUMNS_NAMES.Category));
			}

			// Full Name value
			FullName = lineContent[header[BASELABEL.COLUMNS_NAMES.FullName]];

			if (string.Empty == FullName)
			{
				Status |= StatusValues.ErrorOnLabelName;
				ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, Properties.Resources.INF_onLineFile + " --> " + string.Format(Properties.Resources.ERR_emptyField, BASELABEL.COLUMNS_NAMES.FullName));
			}

			// ECU value
			ECU = lineContent[header[BASELABEL.COLUMNS_NAMES.ECU]];

			if (string.Empty == ECU)
			{
				Status |= StatusValues.ErrorOnEcu;
				ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, Properties.Resources.INF_onLineFile + " --> " + string.Format(Properties.Resources.ERR_emptyField, BASELABEL.COLUMNS_NAMES.ECU));
			}
			
			// Define Category from Label's RessourceType
			SetCategory(categoriesNames);

			// The flag test keeps one message per cause. Example: type '' gets only the
			// empty-field message, while type 'FOO' passes the empty check, matches nothing and
			// gets the undefined-category message.
			if (Categories.Undefined == Category && !Status.HasFlag(StatusValues.ErrorOnRessourceType))
			{
				Status |= StatusValues.ErrorOnRessourceType;
				ErrorMessage = TString.Messages.AddLineFeed(ErrorMessage, Properties.Resources.INF_onLineFile + " --> " + Properties.Resources.ERR_undefinedCategory);
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		internal RefLabel(Dictionary<string, string> categoriesNames, XElement nodeLabel)
		{
			// Status & Error message
			Status = StatusValues.NoError;
			ErrorMessage = "";

			// A missing attribute makes Attribute return null and Value throw
			// NullReferenceException; empty values are accepted here without any flag.
			Id = nodeLabel.Attribute(ATTRIBUTES.NAMES.ID).Value;
			Name = nodeLabel.Attribute(ATTRIBUTES.NAMES.Name).Value;
			FullName = nodeLabel.Attribute(ATTRIBUTES.NAMES.FullName).Value;
			ECU = nodeLabel.Attribute(ATTRIBUTES.NAMES.ECU).Value;

			_baseLabelCategory = nodeLabel.Attribute(ATTRIBUTES.NAMES.Category).Value.ToUpper();

			// Category value
			SetCategory(categoriesNames);

			if ( Categories.Undefined == Category )
			{
				Status |= StatusValues.ErrorOnRessourceType;
				// Assigned rather than appended, since this is the only check on the XML path; the
				// message carries the offline-file prefix.
				ErrorMessage = Properties.Resources.INF_offLineFile + " --> " + Properties.Resources.ERR_undefinedCategory;
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		void SetCategory(Dictionary<string, string> categoriesNames)
		{
			// This is a first-match chain and the comparison is case-sensitive. _baseLabelCategory
			// is upper-cased, so a configured value in lower case never matches. If two types
			// share the same configured text, the earlier branch wins.
			if (categoriesNames[RessourceTypes.Keys.Read] == _baseLabelCategory)
				Category = Categories.Readable | Categories.Snapshot | Categories.Extended;

			else if (categoriesNames[RessourceTypes.Keys.Write] == _baseLabelCategory)
				Category = Categories.Writable | Categories.Scripts;

			else if (categoriesNames[RessourceTypes.Keys.Io] == _baseLabelCategory)
				Category = Categories.IOControl | Categories.Routine | Categories.Scripts;

			else if (categoriesNames[RessourceTypes.Keys.Routine] == _baseLabelCategory)
				Category = Categories.Routine | Categories.Scripts;

			else if (categoriesNames[RessourceTypes.Keys.Scripts] == _baseLabelCategory)
				Category = Categories.Scripts;

			else if (categoriesNames[RessourceTypes.Keys.Snapshot] == _baseLabelCategory)
				Category = Categories.Snapshot;

			else if (categoriesNames[RessourceTypes.Keys.Extended] == _baseLabelCategory)
				Category = Categories.Extended;

			else if (categoriesNames[RessourceTypes.Keys.Fault] == _baseLabelCategory)
				Category = Categories.Fault;

			else if (categoriesNames[RessourceTypes.Keys.Dcal] == _baseLabelCategory)
				Category = Categories.DCAL;

			else if (categoriesNames[RessourceTypes.Keys.DataSavingMandatory] == _baseLabelCategory)
				Category = Categories.DataSaving | Categories.DataSavingMandatory;

			else if (categoriesNames[RessourceTypes.Keys.DataSavingOptional] == _baseLabelCategory)
				Category = Categories.DataSaving | Categories.DataSavingOptional;
			else
				Category = Categories.Undefined;
		}

		////////////////////////////////////////////////////////////////////////////////
		internal static string CheckHeader(Dictionary<string, int> header)
		{
			// Returns empty when every required column is present; otherwise it names only the
			// first missing one, so fixing it may reveal the next.
			string message = "";

			foreach (string nameToCheck in ColumnsNames)
			{
				if (!header.ContainsKey(nameToCheck))
				{
					message = string.Format(Properties.Resources.ERR_onLineMissingInfo, nameToCheck);
					break;
				}
			}

			return message;
		}

		////////////////////////////////////////////////////////////////////////////////
		internal XElement ToXml()
		{
			XElement node = new XElement(ELEMENT_NAME);

			// Writes exactly the five attributes the XML constructor reads; Status and
			// ErrorMessage are not stored.
			node.Add(new XAttribute(ATTRIBUTES.NAMES.ID, Id));
			node.Add(new XAttribute(ATTRIBUTES.NAMES.Name, Name));
			node.Add(new XAttribute(ATTRIBUTES.NAMES.Category, _baseLabelCategory));
			node.Add(new XAttribute(ATTRIBUTES.NAMES.FullName, FullName));
			node.Add(new XAttribute(ATTRIBUTES.NAMES.ECU, ECU));

			return node;
		}

		////////////////////////////////////////////////////////////////////////////////
		public override string ToString()
		{
			// A combined Category prints its flag names joined by commas, for example 'Readable,
			// Snapshot, Extended', and Undefined prints as 'Undefined'.
			return Id + " --> " + Name + ": " + Category.ToString() + "  --> ECU: [" + ECU + "]";
		}

		////////////////////////////////////////////////////////////////////////////////
		public override bool Equals(object obj)
		{
			// The types must match exactly. FullName and the raw type text are not compared, so
			// two labels differing only in these are equal; LabelsDB_LabelBase finds duplicates
			// this way through List.Contains.
			if ((obj == null) || !GetType().Equals(obj.GetType()))
				return false;

			RefLabel labelToCompare = obj as RefLabel;

			if (Id       != labelToCompare.Id)        return false;
			if (Name     != labelToCompare.Name)      return false;
			if (Category != labelToCompare.Category)  return false;
			if (ECU      != labelToCompare.ECU)       return false;
			
			return true;
		}

		////////////////////////////////////////////////////////////////////////////////
		public override int GetHashCode()
		{
			// Hashes the same four fields that Equals compares, so equal labels get equal hashes;
			// each step multiplies by 7 and adds the next field's hash.
			int hash = 13;

			hash = (hash * 7) + Id.GetHashCode();
			hash = (hash * 7) + Name.GetHashCode();
			hash = (hash * 7) + Category.GetHashCode();
			hash = (hash * 7) + ECU.GetHashCode();

			return hash;
		}
	}
}
