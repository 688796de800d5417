/*
 * Supplies LINQ to XML helpers: a standard declaration for new documents, node location text taken
 * from line information, namespace removal and assignment across an element tree, and message
 * builders for problems found while reading elements and attributes. Every message builder that
 * takes an XElement starts with GetNodeInfo, so its text is prefixed by the node's line and name
 * when the document was loaded with line information. The overloads without a node omit that
 * prefix. Most builders then add a new line, TString.HEADERS.Error and an action text chosen from
 * the default or flag they are given, all taken from the project's resource strings. No state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Tools.Strings;

namespace Tools.Xml
{
   public struct TXml
   {
      // #######################################################################################################
      public static XDeclaration XmlFileHeader
      {
         get
         {
            // A new declaration on each read: version 1.0, UTF-8 encoding and no standalone value,
            // so the standalone attribute is left out when written.
            return new XDeclaration("1.0", "utf-8", null);
         }
      }
      // #######################################################################################################
      public static string GetNodeInfo(XElement node)
      {
         string line;
         // Null gives an empty prefix, so the message builders still work for a node that was
         // never found.
         if (node == null)
         {
            line = string.Empty;
         }
         else if (((IXmlLineInfo)node).HasLineInfo())
         {
            // Line information exists only when the document was parsed with
            // LoadOptions.SetLineInfo, as TXsdValidation.Load does; elements built in code fall
            // back to the name-only text. Only the local name is shown, without its namespace.
            line = string.Format(Properties.Resources.INF_nodeLineAndName, ((IXmlLineInfo)node).LineNumber.ToString(), node.Name.LocalName);
         }
         else
         {
            line = string.Format(Properties.Resources.INF_nodeNameOnly, node.Name.LocalName);
         }

         return line;
      }
      // #######################################################################################################
      public static string GetNodeLineNumber(XElement node)
      {
         // Empty string, not zero, when the node is null or has no line information, so a missing
         // number stays distinct from a real one.
         string outData = string.Empty;
         if (node != null)
         {
            if (((IXmlLineInfo)node).HasLineInfo())
            {
               outData = ((IXmlLineInfo)node).LineNumber.ToString();
            }
         }
         return outData;
      }
      #region classes

      #region NameSpace
      // #######################################################################################################
      public struct NameSpace
      {
         // #################################################
         public static void Remove(XElement node)
         {
            if (node != null)
            {
               // Element names lose their namespace and the namespace declarations are removed,
               // so the element can be saved; other attribute names are left as they are.
               foreach (XElement item in node.DescendantsAndSelf())
               {// process each item recursive descendants and self
                  item.Name = item.Name.LocalName;
                  // Where is evaluated lazily, but the Remove extension for attribute sequences
                  // works on a snapshot, so removing declarations while reading the element's
                  // attributes does not break the enumeration.
                  item.Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
               }
            }
         }
         // #################################################
         public static XElement Add(XElement node, XNamespace nameSpace)
         {
            // Unlike Remove there is no null check, so a null node throws. The tree is changed in
            // place and the same node is returned.
            foreach (XElement item in node.DescendantsAndSelf())
            {// for each item descendants and self

               // Snapshot taken before the attributes are removed, since the removal below would
               // otherwise leave nothing to re-add.
               List<XAttribute> attributelist = item.Attributes().ToList();

               // add the namespace to the element name
               item.Name = nameSpace.GetName(item.Name.LocalName);

               // removing all attributes
               item.Attributes().Remove();

               // re-add the attribute with the new namespace
               foreach (XAttribute att in attributelist)
               {
                  // Every attribute is re-created in nameSpace under its local name with its old
                  // value and in its old order; a declaration such as xmlns:p becomes an attribute
                  // named p in nameSpace. Two attributes that share a local name across namespaces
                  // collide here, and XElement.Add throws on a duplicate attribute name.
                  item.Add(new XAttribute(nameSpace.GetName(att.Name.LocalName), att.Value));
               }

            }
            return node;
         }
      }
      #endregion

      #region Messages
      // ##################################################################
      public struct Messages
      {
         // ################################################################
         public struct Elements
         {
            public static string NullNode(string elementName)
            {
               // Only the element name is formatted in; there is no node to locate.
               return string.Format(Properties.Resources.ERR_nodeNull, elementName);
            }
            // #################################################
            public static string InvalidRootName(XElement nodeRoot, string elementName)
            {
               // The expected element name is formatted into the message, after the line and name
               // prefix of the root found.
               return GetNodeInfo(nodeRoot) + string.Format(Properties.Resources.ERR_invalidRootNode, elementName);
            }
            // #################################################
            /// <summary>
            /// Generate message when a node is missing.
            /// </summary>
            /// <param name="node">Node the message refers to</param>
            /// <param name="elementName">Name of the element that should be missing</param>
            /// <param name="generatedNode">XML generated string that corresponds to the generated node !</param>
            public static string MissingMandatory(XElement node,  string elementName, string generatedNode)
            {
               // Output has two lines: the problem with the node location, then TString.HEADERS.Error
               // followed by the action taken.
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_nodeMissingMandatory, elementName);
               // The break before the action line uses Environment.NewLine rather than
               // TString.LINE_FEED.
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // Null and empty generatedNode both mean nothing was generated, and the action
               // reads as ignoring the node; otherwise the generated XML text is formatted into
               // the action.
               if (string.IsNullOrEmpty(generatedNode))
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_nodeGenerate, generatedNode);
               }
               return line;
            }
            // #################################################
            /// <summary>
            /// Generate message when a node is missing.
            /// </summary>
            /// <param name="elementName">Name of the element that should be missing</param>
            /// <param name="generatedNode">XML generated string that corresponds to the generated node !</param>
            public static string MissingMandatory(string elementName, string generatedNode)
            {
               // Same two lines as the overload above, without the location prefix, for cases
               // where no node is at hand.
               string line = string.Format(Properties.Resources.ERR_nodeMissingMandatory, elementName);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               if (string.IsNullOrEmpty(generatedNode))
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_nodeGenerate, generatedNode);
               }
               return line;
            }
            // #################################################
            public static string Empty(XElement node, string elementName, string defaultValue)
            {
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_nodeValueEmpty, elementName);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // Only null selects the ignore action; an empty defaultValue is reported as taking
               // a default, with empty text formatted in. In MissingMandatory, by contrast, an
               // empty string also means ignore.
               if (null == defaultValue)
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_takeDefaultValue, defaultValue);
               }
               return line;
            }
            // #################################################
            public static string MissingBothNodes(XElement node, string elementName1, string elementName2, string generatedNode)
            {
               // Both element names are formatted into the one error text, in the order given.
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_nodeNoDefine, elementName1, elementName2);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // generatedNode follows the same null-or-empty rule as MissingMandatory.
               if (string.IsNullOrEmpty(generatedNode))
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_nodeGenerate, generatedNode);
               }
               return line;
            }
            // #################################################
            public static string MissingBothNodes(string elementName1, string elementName2, string generatedNode)
            {
               // Node-less variant of MissingBothNodes with the same action rule.
               string line = string.Format(Properties.Resources.ERR_nodeNoDefine, elementName1, elementName2);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               if (string.IsNullOrEmpty(generatedNode))
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_nodeGenerate, generatedNode);
               }
               return line;
            }
            // #################################################
            public static string BothNodeDefined(XElement node, string elementName1, string elementName2, string elementToKeep)
            {
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_nodeBothDefine, elementName1, elementName2);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // Three actions: null means the node is ignored, an empty string means the first
               // occurrence is kept, and any other value is formatted in as the element taken by
               // default. For example, BothNodeDefined(node, "a", "b", "b") reports both names and
               // then names "b" as the one taken.
               if (null == elementToKeep)
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else if (string.Empty == elementToKeep)
               {
                  line += Properties.Resources.INF_nodeKeepFirst;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_nodetakeDefault, elementToKeep);
               }
               return line;
            }
            // #################################################
            public static string BothNodeDefined(string elementName1, string elementName2, string elementToKeep)
            {
               // Same three-way choice on elementToKeep, without the location prefix.
               string line = string.Format(Properties.Resources.ERR_nodeBothDefine, elementName1, elementName2);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               if (null == elementToKeep)
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else if (string.Empty == elementToKeep)
               {
                  line += Properties.Resources.INF_nodeKeepFirst;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_nodetakeDefault, elementToKeep);
               }
               return line;
            }
            // #################################################
            public static string MoreThanExpected(XElement node, string elementName, bool keepFirst)
            {
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_nodeMoreThanExpected, elementName);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // keepFirst true reports that the first occurrence is kept; false reports that the
               // node is ignored. The count found is not part of the message.
               if (keepFirst)
               {
                  line += Properties.Resources.INF_nodeKeepFirst;
               }
               else
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               return line;
            }
            // #################################################
            public static string MoreThanExpected(string elementName, bool keepFirst)
            {
               string line = string.Format(Properties.Resources.ERR_nodeMoreThanExpected, elementName);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               if (keepFirst)
               {
                  line += Properties.Resources.INF_nodeKeepFirst;
               }
               else
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               return line;
            }
            // #################################################
            public static string InvalidValue(XElement node, string information, string defaultValue, bool isInformationMessage)
            {
               // The location prefix comes first even when information replaces the standard error
               // text.
               string line = GetNodeInfo(node);

               // When isInformationMessage is true, information is appended word for word as the
               // problem text; when it is false, it is wrapped in the invalid-value resource text.
               if (isInformationMessage)
               {
                  line += information;
               }
               else
               {
                  line += string.Format(Properties.Resources.ERR_invalidValue, information);
               }

               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // Here only an exact empty string selects ignore. Null goes to the default branch,
               // where string.Format writes the null argument as empty text.
               if (string.Empty == defaultValue)
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_takeDefaultValue, defaultValue);
               }
               return line;
            }
         }
         // ################################################################
         public struct Attributes
         {
            public static string MissingMandatory(XElement node, string attributeName, string defaultValue)
            {
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_attributeMissingMandatory, attributeName);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // Null or empty defaultValue both mean ignore for a missing attribute.
               if (string.IsNullOrEmpty(defaultValue))
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_takeDefaultValue, defaultValue);
               }
               return line;
            }
            // #################################################
            public static string Empty(XElement node, string attributeName, string defaultValue)
            {
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_attributeValueEmpty, attributeName);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // Only null means ignore; an empty string is reported as the default taken, the
               // same rule as Elements.Empty.
               if (null == defaultValue)
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_takeDefaultValue, defaultValue);
               }
               return line;
            }
            // #################################################
            public static string AlreadyExists(XElement node, string attributeName, string defaultValue)
            {
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_attributeValueAlreadyExist, attributeName);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               // Null or empty defaultValue means ignore, as for MissingMandatory.
               if (string.IsNullOrEmpty(defaultValue))
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_takeDefaultValue, defaultValue);
               }
               return line;
            }
            // #################################################
            public static string InvalidValue(XElement node, string attributeName, string defaultValue, string wrongValue)
            {
               // The wrong value is formatted after the attribute name, and only a null
               // defaultValue selects ignore.
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_attributeValueInvalid, attributeName, wrongValue);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               if (null == defaultValue)
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_takeDefaultValue, defaultValue);
               }
               return line;
            }
            // #################################################
            public static string InvalidValue(string attributeName, string defaultValue, string wrongValue)
            {
               // Same text as the node overload, without the location prefix.
               string line = string.Format(Properties.Resources.ERR_attributeValueInvalid, attributeName, wrongValue);
               line += Environment.NewLine;
               line += TString.HEADERS.Error;

               if (null == defaultValue)
               {
                  line += Properties.Resources.INF_nodeIgnore;
               }
               else
               {
                  line += string.Format(Properties.Resources.INF_takeDefaultValue, defaultValue);
               }
               return line;
            }
            // #################################################
            public static string TooManyCharacters(XElement node, string attributeName, int wrongLength, int expectedMaxLength)
            {
               // Lengths are turned into text before formatting; for example, a value of 40
               // characters against a limit of 32 gives the arguments "40" and "32". The action is
               // always ignore, with no default value.
               string line = GetNodeInfo(node) + string.Format(Properties.Resources.ERR_tooLongString, attributeName, wrongLength.ToString(), expectedMaxLength.ToString());
               line += Environment.NewLine;
               line += TString.HEADERS.Error + Properties.Resources.INF_nodeIgnore;
               return line;
            }

            // #################################################
            public static string TooManyCharacters(string attributeName, int wrongLength, int expectedMaxLength)
            {
               // Unlike the node overload, this returns the single error line with no action line
               // after it.
               string line = string.Format(Properties.Resources.ERR_tooLongString, attributeName, wrongLength.ToString(), expectedMaxLength.ToString());
               return line;
            }
         }
         // ################################################################
         public struct Information
         {
            /// <summary>
            /// The same ignore text that the builders append after TString.HEADERS.Error, for
            /// callers that write their own action lines.
            /// </summary>
            public static string IgnoreNode
            {
               get { return Properties.Resources.INF_nodeIgnore; }
            }
         }
      }
      #endregion
      #endregion
   }
}
