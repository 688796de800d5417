/*
 * Loads XSD schema files into one schema set per instance, loads XML files with line and base-URI
 * information, and validates documents against every schema added so far. With an empty set,
 * Validate reports NoLoadedSchema without checking anything, so AddSchema has to succeed before a
 * validation can give NoError. AddSchema, Load and LoadAndValidate catch exceptions and turn them
 * into XsdState or XmlState objects. These map the exception type to a status, keep its message
 * and line position, and hold the loaded document until CloseXmlDocument drops it. Both state
 * types share FileStatus for the path parts, the message and the line-prefixed message.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Tools.Xml
{
	/// <summary>
	/// Wraps one shared XmlSchemaSet. Every schema that AddSchema adds and compiles stays in it and
	/// is used by each later Validate call on this instance.
	/// </summary>
	public class TXsdValidation
	{
		#region members
		/// <summary>
		/// Created once in the constructor and never replaced, so it is not null after
		/// construction.
		/// </summary>
		private XmlSchemaSet _schemas = null;
		#endregion

		// #######################################################################################################
		#region constructor

		public TXsdValidation()
		{
			_schemas = new XmlSchemaSet();
		}
		#endregion

		// #######################################################################################################
		#region public functions
		// #################################################
		public XsdState AddSchema(string schemaFullPathFileName)
		{
			try
			{// check xml file format and generated XDocument
				// The file is parsed first on its own, so XML format errors surface here as
				// XmlException and map to XmlError, and the parsed document can be returned in the
				// state.
				XDocument xmlSchemaDocument = XDocument.Load(schemaFullPathFileName, LoadOptions.SetLineInfo);
				XmlSchema addedSchema = null;
				try
				{// could this XDocument be used as a schema
					// The schema's own targetNamespace is passed to XmlSchemaSet.Add, or an empty
					// string for a schema without one; Add reads the file again from the path
					// rather than from the parsed document.
					if (xmlSchemaDocument.Root.Attribute("targetNamespace") != null)
					{
						addedSchema = _schemas.Add(xmlSchemaDocument.Root.Attribute("targetNamespace").Value, schemaFullPathFileName);
					}
					else
					{
						addedSchema = _schemas.Add(string.Empty, schemaFullPathFileName);
					}
					// Compile checks the whole set together, so an error can come from how the new
					// schema combines with earlier ones.
					_schemas.Compile();
					return new XsdState(schemaFullPathFileName, XsdState.StatusValues.NoError, xmlSchemaDocument);
				}
				catch (Exception e)
				{
					// A schema that does not compile is taken out of the set again, so the schemas
					// added before it stay usable.
					if (addedSchema != null)
					{
						// When Add itself throws, addedSchema is still null and the set is left as
						// it was; otherwise the schema is removed and the set is compiled again
						// without it.
						_schemas.Remove(addedSchema);
						_schemas.Compile();
					}
					return new XsdState(schemaFullPathFileName, e, null);
				}
			}
			catch (Exception e)
			{
				// Reached when the file cannot be read or parsed, such as a missing file or
				// malformed XML; the state then has no document.
				return new XsdState(schemaFullPathFileName, e, null);
			}
		}
		// #################################################
		public XmlState Load(string xmlFullPathFileName)
		{
			try
			{
				// Loads without validation, keeping the line information used by TXml.GetNodeInfo
				// and the base URI that Validate(XDocument) needs to recover the path.
				return new XmlState(xmlFullPathFileName, XmlState.StatusValues.NoError, XDocument.Load(xmlFullPathFileName, LoadOptions.SetBaseUri | LoadOptions.SetLineInfo));
			}
			catch (Exception e)
			{
				return new XmlState(xmlFullPathFileName, e, null);
			}
		}
		// #################################################
		public XmlState LoadAndValidate(string xmlFullPathFileName)
		{
			try
			{
				// Load errors and any exception from Validate end in the catch below and are
				// mapped by XmlState.
				return Validate(XDocument.Load(xmlFullPathFileName, LoadOptions.SetBaseUri | LoadOptions.SetLineInfo));
			}
			catch (Exception e)
			{
				return new XmlState(xmlFullPathFileName, e, null);
			}
		}
		// #################################################
		public XmlState Validate(XDocument xmlXDocument)
		{
			// convert string URI to physical LocalPath
			return Validate(xmlXDocument, new Uri(xmlXDocument.BaseUri).LocalPath);
		}
		// #################################################
		public XmlState Validate(XDocument xmlXDocument, string fileFullPathName)
		{
			XmlState output = null;
			// With no schema, the document is not checked at all and NoLoadedSchema is returned
			// along with it.
			if (_schemas.Count <= 0)
			{// Le schéma du fichier XML n'a pas été chargé.
				output = new XmlState(fileFullPathName, XmlState.StatusValues.NoLoadedSchema, xmlXDocument);
			}
			else
			{// le schéma XML de référence a été chargé

				XmlSchemaException xmlSchemaException = null;
				// With a handler passed, XDocument.Validate reports problems through it instead of
				// throwing, so validation runs to the end. Each call overwrites the captured
				// exception, so only the last reported problem survives.
				xmlXDocument.Validate(_schemas, (o, e) =>
				{
					xmlSchemaException = e.Exception;
					output = new XmlState(fileFullPathName, xmlSchemaException, xmlXDocument);
				});

				// When the captured exception is exactly XmlSchemaValidationException, XmlState
				// maps it to XmlValidationError with its line and position; any other exact type
				// gives NotExpected.
				if (null != xmlSchemaException)
				{
					output = new XmlState(fileFullPathName, xmlSchemaException, xmlXDocument);
				}
				else
				{
					output = new XmlState(fileFullPathName, XmlState.StatusValues.NoError, xmlXDocument);
				}
			}
			return output;
		}
		#endregion

		// #######################################################################################################
		#region classes
		public abstract class FileStatus
		{
			#region public members
			// ##################################
			public string FilePath
			{
				get
				{
					// An empty path gives empty parts without calling Path; otherwise FilePath is
					// the directory part and FileName the file name with its extension.
					if (string.Empty == this.FullPathFileName)
					{
						return string.Empty;
					}
					else
					{
						return Path.GetDirectoryName(this.FullPathFileName);
					}
				}
			}
			// ##################################
			public string FileName
			{
				get
				{
					if (string.Empty == this.FullPathFileName)
					{
						return string.Empty;
					}
					else
					{
						return Path.GetFileName(this.FullPathFileName);
					}
				}
			}
			// ##################################
			public string FullPathFileName { get; private set; }
			// ##################################
			public string Message { get; private set; }
			// ##################################
			public string LineNbMessage
			{
				get
				{
					// Only a positive line number adds the line prefix. The states set -1 when no
					// position is known, and a successful XsdState leaves 0, so both give the bare
					// message.
					if (LineNumber > 0)
					{
						return string.Format(Properties.Resources.INF_line, LineNumber, Message);
					}
					else
					{
						return Message;
					}
				}
			}
			// ##################################
			public int LineNumber { get; protected set; }
			// ##################################
			public int LinePosition { get; protected set; }
			// ##################################
			public XDocument XmlDocument { get; private set; }
			// ##################################
			#endregion

			#region public function

			// ############################################################################
			internal FileStatus(string fullPathFileName, XDocument xmlDocument)
			{
				this.FullPathFileName = fullPathFileName;
				this.XmlDocument = xmlDocument;
				this.Message = string.Empty;
			}
			// ############################################################################
			internal FileStatus(string fullPathFileName, Exception exception, XDocument xmlDocument)
			{
				this.FullPathFileName = fullPathFileName;
				this.XmlDocument = xmlDocument;
				// Only the exception's message is kept; the subclass constructors read the type
				// and position themselves. A null exception throws here.
				this.Message = exception.Message;
			}
			#endregion

			// ############################################################################
			public void CloseXmlDocument()
			{
				// Drops only this reference to the document; the file path, status and message
				// stay available.
				this.XmlDocument = null;
			}
		}
		// ##########################################################################################################
		public class XmlState : FileStatus
		{
			#region public enum
			public enum StatusValues
			{
				NoError,                // No error whatsoever !
				NoLoadedSchema,         // Schemas not yet loaded !
				PathError,              // file does not exist or Path is incorrect
				XmlError,         // XML file has format or encoding problems.
				XmlValidationError,     // XML file validation/compliance against its schema has problem
				NotExpected             // for any other problems that we don't care.
			};
			#endregion

			#region public members
			public StatusValues Status { get; private set; }
			#endregion

			#region public function
			// ############################################################################
			internal XmlState(string fullPathFileName, StatusValues status, XDocument xmlDocument) :
				base(fullPathFileName, xmlDocument)
			{
				this.Status = status;
				// -1 marks no known position, which LineNbMessage treats as having no line.
				this.LineNumber = -1;
				this.LinePosition = -1;
			}
			// ############################################################################
			internal XmlState(string fullPathFileName, System.Exception exception, XDocument xmlDocument) :
				base(fullPathFileName, exception, xmlDocument)
			{
				// Types are compared exactly, so a subclass of any listed exception falls through
				// to NotExpected, and so do other failures such as an access-denied error.
				if (typeof(DirectoryNotFoundException) == exception.GetType() || typeof(FileNotFoundException) == exception.GetType())
				{
					this.Status = StatusValues.PathError;
					this.LineNumber = -1;
					this.LinePosition = -1;
				}
				else if (typeof(XmlException) == exception.GetType())
				{
					XmlException xmlException = exception as XmlException;
					this.Status = StatusValues.XmlError;
					// XmlException carries the parse position, so the line and column of the
					// format error are kept.
					this.LineNumber = xmlException.LineNumber;
					this.LinePosition = xmlException.LinePosition;
				}
				else if (typeof(XmlSchemaValidationException) == exception.GetType())
				{
					XmlSchemaValidationException xsdException = exception as XmlSchemaValidationException;
					this.Status = StatusValues.XmlValidationError;
					this.LineNumber = xsdException.LineNumber;
					this.LinePosition = xsdException.LinePosition;
				}
				else
				{
					this.Status = StatusValues.NotExpected;
					this.LineNumber = -1;
					this.LinePosition = -1;
				}
			}
			// ############################################################################
			public override string ToString()
			{
				string retValue;
				switch (Status)
				{
					// Unknown values share the NotExpected text, which names the file and adds the
					// raw message on a second line.
					default:
					case StatusValues.NotExpected:
						retValue = string.Format(Properties.Resources.ERR_xmlFileErrorUnexpected, FileName);
						retValue += Environment.NewLine;
						retValue += Message;
						break;

					case StatusValues.NoError:
						// Success produces an empty string, so ToString can be printed without
						// checking Status.
						retValue = string.Empty;
						break;

					case StatusValues.NoLoadedSchema:
						retValue = Properties.Resources.ERR_schemaNoSchemaLoaded;
						break;

					case StatusValues.PathError:
						// Path errors show only the exception message, without the file-name
						// heading.
						retValue = this.Message;
						break;

					case StatusValues.XmlError:
						retValue = string.Format(Properties.Resources.ERR_xmlFileErrorXml, FileName);
						retValue += Environment.NewLine;
						retValue += Message;
						break;

					case StatusValues.XmlValidationError:
						retValue = string.Format(Properties.Resources.ERR_xmlFileErrorValidation, FileName);
						retValue += Environment.NewLine;
						// Validation errors combine the line number and the message through
						// ERR_errorLine; the column position is not shown.
						retValue+= string.Format(Properties.Resources.ERR_errorLine, LineNumber, Message);
						break;
				}
				return retValue;
			}
			#endregion
		}
		// ##########################################################################################################
		public class XsdState : FileStatus
		{
			#region public enum
			public enum StatusValues
			{
				NoError,            // No error whatsoever !
				PathError,          // file does not exist or Path is incorrect
				XmlError,     // XML file of the Schema has format or encoding problems.
				SchemaError,        // Schema has problems
				NotExpected         // for any other problems that we don't care.
			};
			#endregion

			#region public members
			public StatusValues Status { get; private set; }
			#endregion

			#region public function
			// ############################################################################
			internal XsdState(string fullPathFileName, StatusValues status, XDocument xmlDocument) :
				base(fullPathFileName, xmlDocument)
			{
				// Leaves LineNumber and LinePosition at their default of 0.
				this.Status = status;
			}

			// ############################################################################
			internal XsdState(string fullPathFileName, System.Exception exception, XDocument xmlDocument) :
				base(fullPathFileName, exception, xmlDocument)
			{
				// Same exact-type mapping as XmlState, with XmlSchemaException in place of
				// XmlSchemaValidationException, so a validation exception falls to NotExpected
				// here.
				if (typeof(DirectoryNotFoundException) == exception.GetType() || typeof(FileNotFoundException) == exception.GetType())
				{
					this.Status = StatusValues.PathError;
					this.LineNumber = -1;
					this.LinePosition = -1;
				}
				else if (typeof(XmlException) == exception.GetType())
				{
					XmlException xmlException = exception as XmlException;
					this.Status = StatusValues.XmlError;
					this.LineNumber = xmlException.LineNumber;
					this.LinePosition = xmlException.LinePosition;
				}
				else if (typeof(XmlSchemaException) == exception.GetType())
				{
					// Only an exception of exactly type XmlSchemaException gets SchemaError, along
					// with its line and position.
					XmlSchemaException xsdException = exception as XmlSchemaException;
					this.Status = StatusValues.SchemaError;
					this.LineNumber = xsdException.LineNumber;
					this.LinePosition = xsdException.LinePosition;
				}
				else
				{
					this.Status = StatusValues.NotExpected;
					this.LineNumber = -1;
					this.LinePosition = -1;
				}
			}

			// ############################################################################
			public override string ToString()
			{
				string retValue;
				switch (Status)
				{
					default:
					// Same layout as XmlState.ToString with the schema resource texts; schemas
					// have no NoLoadedSchema case.
					case StatusValues.NotExpected:
						retValue = string.Format(Properties.Resources.ERR_schemaFileErrorUnexpected, FileName);
						retValue += Environment.NewLine;
						retValue += Message;
						break;

					case StatusValues.NoError:
						retValue = string.Empty;
						break;

					case StatusValues.PathError:
						retValue = this.Message;
						break;

					case StatusValues.XmlError:
						retValue = string.Format(Properties.Resources.ERR_schemaFileErrorXml, FileName);
						retValue += Environment.NewLine;
						retValue += Message;
						break;

					case StatusValues.SchemaError:
						retValue = string.Format(Properties.Resources.ERR_schemaFileError, FileName);
						retValue += Environment.NewLine;
						retValue += string.Format(Properties.Resources.ERR_errorLine, LineNumber, Message);
						break;
				}
				return retValue;
			}
			#endregion
		}
		#endregion
	}
}
