using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Resources;

namespace LabelMergerSA
{
	/// <summary>
	/// Every pass is a private static method that receives the label document, a list of reference
	/// nodes and a list of Label nodes. The class has no fields, so passes share state only through
	/// the XML documents they are given.
	/// </summary>
	class Program
	{
		/// <summary>
		/// Flat read/write pass. It handles only DataLinks whose SN is still empty, so entries
		/// linked by an earlier pass are left untouched. type is not used.
		/// </summary>
		private static void LabelLinkFlatS(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String type,String NomVariantDDT,String NomVariantODX)
		{
			// Each Label is handled on its own. Nothing found for one label carries over to the
			// next, and this pass writes no log entry whether or not a DataLink was linked.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				int blnTrouve = 0;

				// Every Label, VariantLink and DataLink read here must carry the attributes looked
				// up (Name, DDTVariant, EVariantName, SN, DDTLink, DDTRQLink). A missing one makes
				// GetNamedItem return null and the .Value access throw.
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				// strRsc and strRqLink live for the whole label, but each DataLink with an empty
				// SN overwrites both before they are compared, so no value from one DataLink
				// reaches the matching of another.
				String strRsc = "";
				String strRqLink = "";
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				// A label without any Variants/VariantLink is left exactly as it was.
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						String VariantName = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
						// Only the VariantLink for the first reference variant is touched;
						// VariantLinks naming other variants keep their EVariantName and
						// DataLinks. Unlike the non-flat passes, an empty DDTVariant is not filled
						// from EVariantName first, so such a VariantLink is processed only if
						// NomVariantDDT is empty as well.
						if (VariantName == NomVariantDDT)
						{
							// EVariantName is set before any DataLink is examined, so the
							// VariantLink takes the new variant name even when all its DataLinks
							// already have an SN or none of them matches a service.
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								String strSN = NodeLabelDataLink.Attributes.GetNamedItem("SN").Value;
								// A non-empty SN keeps this DataLink out of the flat lookup,
								// whether the value came from the input file or from a non-flat
								// pass run earlier in Main.
								if (strSN.Length == 0)
								{
									strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
									strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
									// Cuts the request link at its first "|22" or, failing that,
									// "|2E", keeping the service part, e.g. "SRV|22F190" gives
									// "SRV". A value of just "|" is treated as no service at all.
									if(strRqLink.Contains("|22"))
									{
										strRqLink = strRqLink.Substring(0, strRqLink.IndexOf("|22"));
									}
									else if(strRqLink.Contains("|2E"))
									{
										// The "|2E" cut is reached only when the value has no
										// "|22" at all, e.g. "SRV|2E0100" gives "SRV", while
										// "SRV|22A|2EB" is cut at the "|22" and also gives "SRV".
										strRqLink = strRqLink.Substring(0, strRqLink.IndexOf("|2E"));
									}
									if(strRqLink == "|")
									{
										strRqLink = "";
									}

									// Every service in the flat list is visited with no early
									// exit, so when several services match, each one rewrites SN
									// in turn and the last one in list order is what stays in the
									// file.
									foreach (XmlNode NodeRsrc in NodeRsc)
									{
										XmlNodeList NodeRsrcDatas = NodeRsrc.SelectNodes("Data");

										// Every service and every Data needs a Name attribute, and
										// matching ones an OdxRef; a missing attribute makes the
										// .Value read throw and ends the run.
										String RscServiceName = NodeRsrc.Attributes.GetNamedItem("Name").Value;
										// A service with no Data children is matched on its name
										// alone, and its own OdxRef becomes the SN.
										if (NodeRsrcDatas.Count == 0)
										{
											if (RscServiceName == strRqLink)
											{
												// This branch sets SN alone: DDTRQLink and any
												// Category are left as they were, whereas the Data
												// branch below also rewrites DDTRQLink and copies
												// the Category.
												String strODXRef = NodeRsrc.Attributes.GetNamedItem("OdxRef").Value;
												NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = strODXRef;
											}
										}
										else
										{
											foreach (XmlNode NodeRsrcData in NodeRsrcDatas)
											{
												String RscDataName = NodeRsrcData.Attributes.GetNamedItem("Name").Value;

												// An empty request link accepts the data name in any
												// service. A non-empty one also requires the service
												// name to match. No break follows a match, so the
												// last matching service in the list decides SN and
												// DDTRQLink.
												if ((strRsc == RscDataName) & (strRqLink == ""))
												{
													blnTrouve = 1;
													String strODXRef = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
													XmlNode NodeRsrcDataCategory = NodeRsrcData.SelectSingleNode("Category");
													// The Category is deep-cloned and imported so that
													// it belongs to the label document. Every match
													// appends one, so a data name matched in two
													// services ends up with two Category children.
													if (NodeRsrcDataCategory != null)
														NodeLabelDataLink.AppendChild(xmlLabel.ImportNode(NodeRsrcDataCategory.Clone(), true));
													NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = strODXRef;
													// DDTRQLink is replaced by the bare service name, so
													// the "|22…" or "|2E…" tail that was read earlier no
													// longer appears in the attribute once a match is
													// found.
													NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
												}
												else if ((strRsc == RscDataName) & (strRqLink == RscServiceName))
												{
													// Same effects as the branch above. A DataLink with
													// a non-empty normalised request link can be linked
													// only by the service of that exact name, e.g.
													// request link "SRV" with data "D1" links only
													// through a Data "D1" inside the service named
													// "SRV".
													blnTrouve = 1;
													String strODXRef = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
													XmlNode NodeRsrcDataCategory = NodeRsrcData.SelectSingleNode("Category");
													if (NodeRsrcDataCategory != null)
														NodeLabelDataLink.AppendChild(xmlLabel.ImportNode(NodeRsrcDataCategory.Clone(), true));
													NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = strODXRef;
													NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Flat DCAL write pass. It fills SNWrite only where it is still empty, and pubTrouve stops
		/// the search at the first service holding a Data with the same name as DDTLink.
		/// </summary>
		private static void LabelLinkFlatDCALWrite(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String type,String NomVariantDDT,String NomVariantODX)
		{
			// pubTrouve is reset per label and again per DataLink, so in practice it only decides,
			// for the current DataLink, whether further services are still searched.
			int pubTrouve = 0;
			foreach (XmlNode NodeLb in NodeLabel)
			{
				// strSN keeps the last OdxRef written to SNWrite; this pass writes no log, so the
				// value is not reported anywhere.
				String strSN = "";
				pubTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// Cas d'erreur : pas de valeur dans NomVariantDDT
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							// An empty DDTVariant is filled from EVariantName before the
							// comparison below, e.g. DDTVariant "" with EVariantName equal to
							// NomVariantDDT is then processed. The copied value is saved with the
							// file even when the two names differ and the VariantLink is not
							// processed.
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							// The new variant name is written before the DataLinks are examined,
							// so it is applied even when no SNWrite ends up being filled.
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								pubTrouve = 0;
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strSN_RQLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								// Every DataLink of a matched VariantLink must carry DDTLink,
								// DDTRQLink and SNWrite. A non-empty SNWrite, for example one set
								// by LabelLinkWriteDCal earlier in Main, keeps the DataLink out of
								// the search entirely.
								String strWrite = NodeLabelDataLink.Attributes.GetNamedItem("SNWrite").Value;

								// Services are scanned in list order, and the guard below turns
								// every service after the first matching one into a no-op, e.g.
								// with data "D1" present in services S1 and S3, SNWrite comes from
								// S1.
								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
									XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
									// Condition is re-checked per service. Once pubTrouve is 1 the
									// remaining services are skipped, but further Data nodes of
									// the matching service are still scanned and the last matching
									// one wins.
									if ((strRsc != "") && (pubTrouve == 0) && (strWrite == ""))
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											if (RscDataName == strRsc)
											{
												String strODXRef = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												NodeLabelDataLink.Attributes.GetNamedItem("SNWrite").Value = strSN;
												pubTrouve = 1;
											}
										}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Request-based flat DCAL read. Not called from Main. Each service named "DataRead." +
		/// DDTRQLink expands into one new DataLink per Data, and the expanded VariantLink then
		/// replaces the original.
		/// </summary>
		private static void LabelLinkFlatDCALReadByRequest(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String type,String NomVariantDDT,String NomVariantODX)
		{
			// Each Label is processed independently; pubTrouve and strSN start over for every
			// label.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int pubTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");

				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
                        // Variants is looked up per VariantLink; it is the parent from which a
                        // matched VariantLink is removed and under which its replacement is
                        // appended.
                        XmlNode nVariants = NodeLb.SelectSingleNode("Variants");
						// No fallback from an empty DDTVariant here: only VariantLinks whose
						// DDTVariant already equals NomVariantDDT are considered for rebuilding.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							// The replacement VariantLink is assembled in a scratch document, and
							// the finished copy is imported into xmlLabel below.
							XmlDocument NewDoc = new XmlDocument();
							// Create child element
							NewDoc.LoadXml("<?xml version='1.0' encoding='iso-8859-1' ?>\r\n\t\t\t\t\t\t\t\t<VariantLink/>");
							// NewElem0 and NewElem both refer to the same VariantLink root element
							// of the scratch document.
							XmlElement NewElem0 = NewDoc.DocumentElement;
							XmlNode NewElem = NewDoc.SelectSingleNode("VariantLink");

							// Create attribute 
							XmlNode VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
							// The replacement starts with the same DDTVariant value as the
							// original VariantLink.
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
							// EVariantName was set to NomVariantODX a few lines up, so the
							// replacement receives the new variant name, not the original one.
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							// The outgoing EVariantName is captured on the new element before this
							// second assignment. Both assignments store the same value.
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							// Numbering starts at 1 for each rebuilt VariantLink and is shared by
							// every DataLink added to it, e.g. two matched services with 2 and 3
							// Data give Subnames 1 and 2, then 3, 4 and 5.
							int pubSubNameIndex = 1;
							// pubTrouve is reset per VariantLink so that replacing one depends
							// only on matches found for its own DataLinks.
							pubTrouve = 0;
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								// Labels store the bare service name; the flat reference names
								// read services with a "DataRead." prefix, e.g. "SRV" is looked up
								// as "DataRead.SRV".
								String strRqLink = "DataRead." + NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								// Every DataLink examined here must carry DDTLink, DDTRQLink and
								// SNRead, or the attribute read throws.
								String strRead = NodeLabelDataLink.Attributes.GetNamedItem("SNRead").Value;

								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
									// DataLinks with an existing SNRead do not expand.
									// pubSubNameIndex runs across all expanded services, so
									// Subname numbers are 1, 2, 3 … over the whole VariantLink.
									if ((RscServiceName == strRqLink) && (strRead == ""))
									{
										// A matching service marks the VariantLink for replacement
										// even when it has no Data, in which case the replacement
										// gains no DataLink from that service.
										pubTrouve = 1;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;

											// DataLink nodes are made by the scratch document and
											// appended in service-then-Data order, e.g. DDTRQLink
											// "SRV" against a service "DataRead.SRV" holding Data
											// "A" and "B" gives DataLinks A and B, both with
											// DDTRQLink "DataRead.SRV".
											XmlNode NewElem2 = NewDoc.CreateNode(XmlNodeType.Element, "DataLink", null);
											NewElem.AppendChild(NewElem2);

											XmlNode VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "Subname", null);
											VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
											VariantLinkAttr2.Value = RscDataName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
											// DDTRQLink keeps the prefixed service name, so the
											// rebuilt entry no longer holds the bare name the
											// label started with.
											VariantLinkAttr2.Value = RscServiceName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNRead", null);
											VariantLinkAttr2.Value = strSN;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNWrite", null);
											// SNWrite, DefaultValue and ForcedValue are created
											// empty, so a pass that later reads SNWrite, such as
											// LabelLinkFlatDCALWrite, finds the attribute present
											// on every rebuilt DataLink.
											VariantLinkAttr2.Value = "";
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
											VariantLinkAttr2.Value = "";
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "ForcedValue", null);
											VariantLinkAttr2.Value = "";
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
										   if (ndDataLinkCategory != null)
										   {
											   // The Category is cloned and imported into the
											   // scratch document before being appended to the new
											   // DataLink there.
											   XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
											   NewElem2.AppendChild(NewDoc.ImportNode(ndNewElemCategory, true));
										   }
										   pubSubNameIndex++;
										}
									}
								}
							}
							// Replacement happens only if at least one service matched. Otherwise
							// the original VariantLink with its DataLinks stays. A replaced
							// VariantLink moves to the end of Variants.
							if (pubTrouve == 1)
							{
								// The replacement holds only DataLinks built from matched
								// services, so DataLinks of the original that matched nothing, or
								// that already had SNRead set, are not carried over.
								nVariants.RemoveChild(NodeLabelVariantLink);
								// The scratch element is cloned and imported into xmlLabel because
								// a node owned by another document cannot be appended to Variants
								// directly.
								XmlNode TestElem = NewElem.Clone();
								nVariants.AppendChild(xmlLabel.ImportNode(TestElem, true));
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Data-based flat DCAL read. DataLinks whose DDTLink names a Data are updated in place. A
		/// DataLink with empty DDTLink is replaced by one DataLink per Data of its whole service.
		/// </summary>
		private static void LabelLinkFlatDCALReadByData(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String type,String NomVariantDDT,String NomVariantODX)
		{
			// Each label is handled on its own; pubTrouve and strSN start over per label.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int pubTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");

				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
                        XmlNode nVariants = NodeLb.SelectSingleNode("Variants");
						// Only VariantLinks whose DDTVariant equals NomVariantDDT are touched;
						// unlike the non-flat passes, an empty DDTVariant is not filled in first.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlDocument NewDoc = new XmlDocument();
							// Create child element
							NewDoc.LoadXml("<?xml version='1.0' encoding='iso-8859-1' ?>\r\n\t\t\t\t\t\t\t\t<VariantLink/>");
							XmlElement NewElem0 = NewDoc.DocumentElement;
							XmlNode NewElem = NewDoc.SelectSingleNode("VariantLink");

							// Create attribute 
							XmlNode VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							// Subname numbering runs across all DataLinks of this VariantLink,
							// updated and expanded alike, e.g. a first DataLink updated in place
							// gets 1, and a second one expanded from a service with three Data
							// yields 2, 3 and 4.
							int pubSubNameIndex = 1;
							pubTrouve = 0;
							// The DataLinks are copied into a list first because the loop inserts
							// new DataLinks and removes expanded ones under the same VariantLink;
							// the copy fixes the set visited to the DataLinks present at the
							// start.
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks.Cast<XmlNode>().ToList())
							{
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								// The "DataRead." prefix is used only by the expansion branch,
								// which compares it with service names; the in-place branch
								// compares DDTLink with data names alone.
								String strRqLink = "DataRead." + NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								String strRead = NodeLabelDataLink.Attributes.GetNamedItem("SNRead").Value;
								// Only DataLinks with empty SNRead are considered, so values set
								// by the non-flat DCAL pass are kept.
								if (strRead == "")
								{
									foreach (XmlNode NodeRsc0 in NodeRsc)
									{
										String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{

										   String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											// No break after a match. A data name present in
											// several services is rewritten by each, so the last
											// one wins, and Subname grows by one per match.
											if (RscDataName == strRsc)
											{
												pubTrouve = 1;
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												// Subname, DDTLink, DDTRQLink and SNRead must
												// already exist on the DataLink; each is overwritten
												// in place rather than created.
												NodeLabelDataLink.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(pubSubNameIndex);
												NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value = RscDataName;
												// DDTRQLink receives the full service name as it
												// stands in the flat list, prefix included.
												NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
												NodeLabelDataLink.Attributes.GetNamedItem("SNRead").Value = strSN;
                                                XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
                                                if (ndDataLinkCategory != null)
                                                {
                                                    XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
                                                    // Each match appends a Category, so a data name
                                                    // found in two services ends with two Category
                                                    // children on the same DataLink.
                                                    NodeLabelDataLink.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
                                                }
                                                pubSubNameIndex++;
											}
											else if ((RscServiceName == strRqLink) && (strRsc == ""))
											{
												// This branch is tested per Data of the service, so
												// it fires at the first Data whose name differs from
												// the empty DDTLink, and the whole service is then
												// expanded at once.
												pubTrouve = 1;
												XmlNodeList diagRscDatas = NodeRsc0.SelectNodes("Data");
												foreach (XmlNode diagRscData in diagRscDatas)
												{
													String diagRscDataName = diagRscData.Attributes.GetNamedItem("Name").Value;
													strSN = diagRscData.Attributes.GetNamedItem("OdxRef").Value;

													XmlNode NewElem2 = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
													// Each new DataLink is inserted before the original,
													// so the expansion keeps the original's place, e.g.
													// an original at position 2 and Data A, B and C
													// yield A, B and C at positions 2 to 4 once the
													// original is removed.
													NodeLabelVariantLink.InsertBefore(NewElem2, NodeLabelDataLink);

													XmlNode VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
													VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
													NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

													VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
													VariantLinkAttr2.Value = diagRscDataName;
													NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

													VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
													VariantLinkAttr2.Value = RscServiceName;
													NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

													VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNRead", null);
													VariantLinkAttr2.Value = strSN;
													NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

													VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNWrite", null);
													VariantLinkAttr2.Value = "";
													NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

													VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
													VariantLinkAttr2.Value = "";
													NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

													VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "ForcedValue", null);
													VariantLinkAttr2.Value = "";
													NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

													XmlNode ndDataLinkCategory = diagRscData.SelectSingleNode("Category");
													if (ndDataLinkCategory != null)
													{
														XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
														NewElem2.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
													}
													pubSubNameIndex++;
												}
												// The expanded DataLinks take the place of the one that named the service.
												NodeLabelVariantLink.RemoveChild(NodeLabelDataLink);
												// break ends the scan of this service's Data, all of
												// which were just expanded; the loop over the
												// remaining services then continues.
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Flat data-saving read pass. It matches services named "DataRead." + DDTRQLink, or whose
		/// OdxRef is "ST_FS22_" + that same prefixed name, e.g. DDTRQLink "X" matches OdxRef
		/// "ST_FS22_DataRead.X_00_PR". The result replaces the label's VariantLink.
		/// </summary>
		private static void LabelLinkFlatDataSavingRead(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String type,String NomVariantDDT,String NomVariantODX)
		{
			// Each label is processed independently; pubTrouve and strSN start over per label.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int pubTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");

				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
                        XmlNode nVariants = NodeLb.SelectSingleNode("Variants");
						// Only VariantLinks already naming the target variant are rebuilt; an
						// empty DDTVariant is not filled in by this pass.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlDocument NewDoc = new XmlDocument();
							// Create child element
							NewDoc.LoadXml("<?xml version='1.0' encoding='iso-8859-1' ?>\r\n\t\t\t\t\t\t\t\t<VariantLink/>");
							XmlElement NewElem0 = NewDoc.DocumentElement;
							XmlNode NewElem = NewDoc.SelectSingleNode("VariantLink");

							// Create attribute 
							XmlNode VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							// Subname numbering is shared by every DataLink the rebuilt
							// VariantLink receives, across all matching services and both kinds of
							// match.
							int pubSubNameIndex = 1;
							pubTrouve = 0;
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								// Unlike the DCAL passes, there is no check for an existing SNRead
								// here, so every matching DataLink is rebuilt.
								String strRqLink = "DataRead." + NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;

								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
									// Every service in the flat read list must carry OdxRef, since
									// it is read for each service before either test is made.
									String RscServiceOdxRef = NodeRsc0.Attributes.GetNamedItem("OdxRef").Value;

									// The name test takes precedence: the OdxRef form is checked
									// only for services whose name differs from "DataRead." +
									// DDTRQLink.
									if (RscServiceName == strRqLink)
									{
										pubTrouve = 1;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;

											// The rebuilt DataLinks carry Subname, DDTLink,
											// DDTRQLink and SN only, unlike the DCAL rebuilds,
											// which add SNRead, SNWrite, DefaultValue and
											// ForcedValue.
											XmlNode NewElem2 = NewDoc.CreateNode(XmlNodeType.Element, "DataLink", null);
											NewElem.AppendChild(NewElem2);

											XmlNode VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "Subname", null);
											VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
											VariantLinkAttr2.Value = RscDataName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
											// DDTRQLink takes the service's own name, which for an
											// OdxRef match may differ from "DataRead." + the
											// original request link.
											VariantLinkAttr2.Value = RscServiceName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
											VariantLinkAttr2.Value = strSN;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
										   if (ndDataLinkCategory != null)
										   {
											   XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
											   NewElem2.AppendChild(NewDoc.ImportNode(ndNewElemCategory, true));
										   }
										   pubSubNameIndex++;
										}
									}
									else if (RscServiceOdxRef == "ST_FS22_" +  strRqLink + "_00_PR")
									{
										// Same rebuild as in the name branch above, reached only
										// through the OdxRef test.
										pubTrouve = 1;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;

											XmlNode NewElem2 = NewDoc.CreateNode(XmlNodeType.Element, "DataLink", null);
											NewElem.AppendChild(NewElem2);

											XmlNode VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "Subname", null);
											VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
											VariantLinkAttr2.Value = RscDataName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
											VariantLinkAttr2.Value = RscServiceName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "SN", null);
											VariantLinkAttr2.Value = strSN;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
										   if (ndDataLinkCategory != null)
										   {
											   XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
											   NewElem2.AppendChild(NewDoc.ImportNode(ndNewElemCategory, true));
										   }
										   pubSubNameIndex++;
										}
									}
								}
							}
							// The VariantLink is replaced only when something matched. The
							// replacement is appended last under Variants.
							if (pubTrouve == 1)
							{
								nVariants.RemoveChild(NodeLabelVariantLink);
								XmlNode TestElem = NewElem.Clone();
								nVariants.AppendChild(xmlLabel.ImportNode(TestElem, true));
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Flat scripts pass over RQLink children. A link matches a service named exactly
		/// DDTRQLink, or DDTRQLink + ".RQ". On a match SN is taken from the service, DDTLink is
		/// cleared, and Subname is the RQLink's 1-based position.
		/// </summary>
		private static void LabelLinkFlatScripts(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String type,String NomVariantDDT,String NomVariantODX)
		{
			// Each label is handled on its own; this pass writes no log.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				int blnTrouve = 0;

				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				String strRqLink = "";
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						String VariantName = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
						// No fallback from an empty DDTVariant here; the VariantLink must already
						// name NomVariantDDT to be processed.
						if (VariantName == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							// Subname restarts at 1 in each matched VariantLink.
							int pubSubNameIndex = 1;
							// Only RQLink children are linked; DataLink entries of script labels
							// are not touched by this pass.
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("RQLink");
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								// Each RQLink must carry DDTRQLink, SN, DDTLink and Subname, or
								// the attribute access throws.
								strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								// All services are checked without stopping, so if both "X" and
								// "X.RQ" appear in the list, whichever comes later decides SN and
								// Subname.
								foreach (XmlNode NodeRsrc in NodeRsc)
								{
									String RscServiceName = NodeRsrc.Attributes.GetNamedItem("Name").Value;
									// For one service at most one branch can hold, since a name
									// cannot equal both "X.RQ" and "X", e.g. DDTRQLink "X" matches
									// a service named either "X.RQ" or "X".
									if (RscServiceName == strRqLink +".RQ")
									{
										NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = NodeRsrc.Attributes.GetNamedItem("OdxRef").Value;
										// DDTLink is emptied on a match, leaving SN and the
										// unchanged DDTRQLink as the entry's links.
										NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value = "";
										blnTrouve = 1;
										NodeLabelDataLink.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(pubSubNameIndex);
									}
									else if (RscServiceName == strRqLink + "")
									{
										NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = NodeRsrc.Attributes.GetNamedItem("OdxRef").Value;
										NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value = "";
										blnTrouve = 1;
										NodeLabelDataLink.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(pubSubNameIndex);
									}
								}
								// Subname counts RQLinks, not matches, so an unmatched RQLink
								// still uses up a number.
								pubSubNameIndex++;
							}
						}
						blnTrouve = 1;
					}
				}
			}
		}

		/// <summary>
		/// Flat extended pass. Only the first DataLink, or failing that the first RQLink, is used,
		/// and only while its SN is empty. It is matched against the service named DDTRQLink +
		/// ".PR".
		/// </summary>
		private static void LabelLinkFlatExtended(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String type,String NomVariantDDT,String NomVariantODX)
		{
			// Each label is handled on its own; this pass writes no log.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				int blnTrouve = 0;

				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				String strRsc = "";
				String strRqLink = "";
				String strServiceName = "";
				// labSubnameIndex is declared per label, not per VariantLink: if two VariantLinks
				// of one label both match, the second continues the count, so its first Data is
				// appended as a new DataLink rather than overwriting its own entry.
				int labSubnameIndex = 1;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						String VariantName = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
						if (VariantName == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							// SelectSingleNode returns the first DataLink in document order; any
							// further DataLinks or RQLinks of the VariantLink are not read by this
							// pass.
							XmlNode NodeLabelDataLinks = NodeLabelVariantLink.SelectSingleNode("DataLink");
							if (NodeLabelDataLinks == null)
							{
								NodeLabelDataLinks = NodeLabelVariantLink.SelectSingleNode("RQLink");
							}
							

							// A VariantLink with neither a DataLink nor an RQLink keeps only its
							// new EVariantName.
							if (NodeLabelDataLinks != null)
							{
								String strSN = NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value;

								if (strSN.Length == 0)
								{
									strRsc = NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value;
									strServiceName = strRsc + ".RQ";
									// Only the ".PR" name is searched here, e.g. DDTRQLink "EXT1"
									// looks for a service named "EXT1.PR".
									strRqLink = strRsc + ".PR";
									foreach (XmlNode NodeRsrc in NodeRsc)
									{
										String RscServiceName = NodeRsrc.Attributes.GetNamedItem("Name").Value;
										// Every service with the matching name is processed, not
										// just the first one in the list.
										if (strRqLink == RscServiceName)
										{
											XmlNode NodeRsrcDatas = NodeRsrc.SelectSingleNode("Data");
											// Service without Data: the entry is replaced by a
											// fresh RQLink with Subname "1" that carries the
											// service OdxRef. Its DDTLink and DDTRQLink are kept.
											if (NodeRsrcDatas == null)
											{
												String RscODXRef = NodeRsrc.Attributes.GetNamedItem("OdxRef").Value;
												String RscDDTLink = NodeLabelDataLinks.Attributes.GetNamedItem("DDTLink").Value;
												String RscDDTRQLink = NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value;

												// The fresh entry is created by xmlLabel, so it can
												// be placed in the label document without importing.
												XmlNode NewElem = xmlLabel.CreateNode(XmlNodeType.Element, "RQLink", null);

												XmlNode NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
												NewAttr.Value = "1";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
												NewAttr.Value = RscDDTLink;
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
												NewAttr.Value = RscDDTRQLink;
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
												NewAttr.Value = RscODXRef;
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Operator", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												// The new RQLink takes the original's position. If
												// the original was a DataLink, it becomes an RQLink,
												// and its Category children and any other attributes
												// are not carried over.
												NodeLabelVariantLink.ReplaceChild(NewElem, NodeLabelDataLinks);
											}
											else
											{
												XmlNodeList NodeRsrcDatas2 = NodeRsrc.SelectNodes("Data");
												String RscServiceName2 = NodeRsrc.Attributes.GetNamedItem("Name").Value;
												foreach (XmlNode NodeRsrcData in NodeRsrcDatas2)
												{
													// The first Data overwrites the existing entry. Each
													// further Data appends a new DataLink with the next
													// Subname, e.g. three Data give Subnames 1, 2, 3.
													if (labSubnameIndex == 1)
													{
														// The existing entry keeps its element name: an
														// RQLink found first stays an RQLink and only its
														// attributes change, while any further Data are
														// appended as DataLink elements.
														NodeLabelDataLinks.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(labSubnameIndex);
														String RscDataName = NodeRsrcData.Attributes.GetNamedItem("Name").Value;
														NodeLabelDataLinks.Attributes.GetNamedItem("DDTLink").Value = RscDataName;
														String RscODXRef = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
														NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value = RscODXRef;
														// DDTRQLink becomes the full service name, e.g.
														// "EXT1" becomes "EXT1.PR". SN is now non-empty, so
														// a later call of this pass on the same document
														// skips this VariantLink.
														NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName2;

														XmlNode NodeRsrcDataCategory = NodeRsrcData.SelectSingleNode("Category");
														if (NodeRsrcDataCategory != null)
															NodeLabelDataLinks.AppendChild(xmlLabel.ImportNode(NodeRsrcDataCategory.Clone(), true));
														labSubnameIndex++;
													}
													else
													{
														XmlNode NewElem = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
														// Additional DataLinks are appended after all
														// existing children of the VariantLink, not next to
														// the entry they extend.
														NodeLabelVariantLink.AppendChild(NewElem);

														XmlNode NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
														NewAttr.Value = System.Convert.ToString(labSubnameIndex);
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
														NewAttr.Value = NodeRsrcData.Attributes.GetNamedItem("Name").Value;
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
														NewAttr.Value = RscServiceName2;
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
														NewAttr.Value = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Operator", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														XmlNode NodeRsrcDataCategory = NodeRsrcData.SelectSingleNode("Category");
														if (NodeRsrcDataCategory != null)
															NewElem.AppendChild(xmlLabel.ImportNode(NodeRsrcDataCategory.Clone(), true));
														labSubnameIndex++;
													}
												}
											}
											blnTrouve = 1;
											
										}
									}
								}
								else
								{
									blnTrouve = 0;
								}
								
							}
							else
							{
								blnTrouve = 0;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Flat IO and routine pass. The request service DDTRQLink + ".RQ" fills the first DataLink
		/// or RQLink, as in LabelLinkFlatExtended. Then the response service DDTRQLink + ".PR" adds
		/// one RspLink per Data.
		/// </summary>
		private static void LabelLinkFlatRoutineIO(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String type,String NomVariantDDT,String NomVariantODX)
		{
			// Each label is handled on its own; this pass writes no log.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				int blnTrouve = 0;

				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				String strRsc = "";
				String strRqLink = "";
				String strServiceName = "";
				// As in LabelLinkFlatExtended, the count is per label, so a second matching
				// VariantLink of the same label continues it instead of restarting at 1.
				int labSubnameIndex = 1;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						String VariantName = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
						if (VariantName == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNode NodeLabelDataLinks = NodeLabelVariantLink.SelectSingleNode("DataLink");
							if (NodeLabelDataLinks == null)
							{
								NodeLabelDataLinks = NodeLabelVariantLink.SelectSingleNode("RQLink");
							}


							if (NodeLabelDataLinks != null)
							{
								String strSN = NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value;
								// A non-empty SN means this VariantLink was already linked, and
								// both request and response lookups are skipped.
								if (strSN.Length == 0)
								{
									// The request link names both services, e.g. "IO1" leads to
									// "IO1.RQ" for the request and "IO1.PR" for the response.
									strRsc = NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value;
									strServiceName = strRsc + ".RQ";
									strRqLink = strRsc + ".PR";

									// Request lookup: every service named exactly with the ".RQ"
									// form is processed, in list order.
									foreach (XmlNode NodeRsrc in NodeRsc)
									{
										String RscServiceName = NodeRsrc.Attributes.GetNamedItem("Name").Value;
										if (strServiceName == RscServiceName)
										{
											XmlNode NodeRsrcDatas = NodeRsrc.SelectSingleNode("Data");
											// A request service with no Data replaces the entry
											// with an RQLink carrying the service's OdxRef; that
											// RQLink's Subname is fixed at "1" and labSubnameIndex
											// does not advance.
											if (NodeRsrcDatas == null)
											{
												String RscODXRef = NodeRsrc.Attributes.GetNamedItem("OdxRef").Value;
												String RscDDTLink = NodeLabelDataLinks.Attributes.GetNamedItem("DDTLink").Value;
												String RscDDTRQLink = NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value;

												XmlNode NewElem = xmlLabel.CreateNode(XmlNodeType.Element, "RQLink", null);

												XmlNode NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
												NewAttr.Value = "1";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
												NewAttr.Value = RscDDTLink;
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
												NewAttr.Value = RscDDTRQLink;
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
												NewAttr.Value = RscODXRef;
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Operator", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
												NewAttr.Value = "";
												NewElem.Attributes.SetNamedItem(NewAttr);

												// ReplaceChild swaps the node while its reference is
												// still held. Later attribute reads here still hit
												// the detached old node, whose values are the ones
												// copied.
												NodeLabelVariantLink.ReplaceChild(NewElem, NodeLabelDataLinks);
											}
											else
											{
												XmlNodeList NodeRsrcDatas2 = NodeRsrc.SelectNodes("Data");
												String RscServiceName2 = NodeRsrc.Attributes.GetNamedItem("Name").Value;
												foreach (XmlNode NodeRsrcData in NodeRsrcDatas2)
												{
													// With Data, the first one fills the existing entry,
													// which keeps its element name, and each further one
													// appends a DataLink, e.g. request Data A and B give
													// Subnames 1 and 2, and DDTRQLink becomes "IO1.RQ".
													if (labSubnameIndex == 1)
													{
														NodeLabelDataLinks.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(labSubnameIndex);
														String RscDataName = NodeRsrcData.Attributes.GetNamedItem("Name").Value;
														NodeLabelDataLinks.Attributes.GetNamedItem("DDTLink").Value = RscDataName;
														String RscODXRef = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
														NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value = RscODXRef;
														NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName2;

														XmlNode NodeRsrcDataCategory = NodeRsrcData.SelectSingleNode("Category");
														if (NodeRsrcDataCategory != null)
															NodeLabelDataLinks.AppendChild(xmlLabel.ImportNode(NodeRsrcDataCategory.Clone(), true));
														labSubnameIndex++;
													}
													else
													{
														XmlNode NewElem = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
														// New request DataLinks go after all existing
														// children of the VariantLink.
														NodeLabelVariantLink.AppendChild(NewElem);

														XmlNode NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
														NewAttr.Value = System.Convert.ToString(labSubnameIndex);
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
														NewAttr.Value = NodeRsrcData.Attributes.GetNamedItem("Name").Value;
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
														NewAttr.Value = RscServiceName2;
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
														NewAttr.Value = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Operator", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
														NewAttr.Value = "";
														NewElem.Attributes.SetNamedItem(NewAttr);

														XmlNode NodeRsrcDataCategory = NodeRsrcData.SelectSingleNode("Category");
														if (NodeRsrcDataCategory != null)
															NewElem.AppendChild(xmlLabel.ImportNode(NodeRsrcDataCategory.Clone(), true));
														labSubnameIndex++;
													}
												}
											}
											blnTrouve = 1;

										}
									}

									// labSubnameIndex continues from the request pass, so response
									// entries number on after the request data, e.g. two request
									// Data then three response Data give 1, 2 then 3, 4, 5. A
									// request with no Data leaves the index at 1.
									foreach (XmlNode NodeRsrc in NodeRsc)
									{
										String RscServiceName = NodeRsrc.Attributes.GetNamedItem("Name").Value;
										// Response lookup: each service named with the ".PR" form
										// adds entries. This runs for every VariantLink whose
										// first entry had an empty SN, whether or not a request
										// service was found.
										if (strRqLink == RscServiceName)
										{

											XmlNode NodeRsrcDatas = NodeRsrc.SelectSingleNode("Data");
											String RscServiceName2 = NodeRsrc.Attributes.GetNamedItem("Name").Value;
											// A response service without Data adds nothing to the
											// VariantLink.
											if (NodeRsrcDatas != null)
											{
												XmlNodeList NodeRsrcDatas2 = NodeRsrc.SelectNodes("Data");

												foreach (XmlNode NodeRsrcData in NodeRsrcDatas2)
												{

													// Response entries are RspLink elements appended at
													// the end of the VariantLink, each with SN from its
													// Data's OdxRef and empty DefaultValue, Operator,
													// Constraints and Conformity.
													XmlNode NewElem = xmlLabel.CreateNode(XmlNodeType.Element, "RspLink", null);
													NodeLabelVariantLink.AppendChild(NewElem);

													XmlNode NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
													NewAttr.Value = System.Convert.ToString(labSubnameIndex);
													NewElem.Attributes.SetNamedItem(NewAttr);

													NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
													NewAttr.Value = NodeRsrcData.Attributes.GetNamedItem("Name").Value;
													NewElem.Attributes.SetNamedItem(NewAttr);

													NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
													// DDTRQLink on each RspLink is the ".PR" service
													// name, e.g. "IO1.PR".
													NewAttr.Value = RscServiceName2;
													NewElem.Attributes.SetNamedItem(NewAttr);

													NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
													NewAttr.Value = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
													NewElem.Attributes.SetNamedItem(NewAttr);

													NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
													NewAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewAttr);

													NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Operator", null);
													NewAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewAttr);

													NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
													NewAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewAttr);

													NewAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
													NewAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewAttr);

													XmlNode NodeRsrcDataCategory = NodeRsrcData.SelectSingleNode("Category");
													if (NodeRsrcDataCategory != null)
														NewElem.AppendChild(xmlLabel.ImportNode(NodeRsrcDataCategory.Clone(), true));
													labSubnameIndex++;
												}
											}
											blnTrouve = 1;

										}
									}
								}
								else
								{
									blnTrouve = 0;
								}

							}
							else
							{
								blnTrouve = 0;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Entry point. The single argument is used only for its folder; every file name in that
		/// folder is checked for the "Label_" and "RF_" prefixes. Returns 0 after saving the merged
		/// labels, and 1 when the argument count is wrong or no "Label_" file is found.
		/// </summary>
		static int Main(string[] args)
		{
			// Any argument count other than one, including none, prints a message and returns 1
			// before any file is read.
			if (args.Length != 1)
			{
				System.Console.WriteLine("Please enter 1 arguments");
				return (1);
			}

			String strPathLabel = "";
			String strPathRF = "";
			// Only the directory part of the argument is used, e.g. "in\any.xml" leads to a scan
			// of "in"; the named file itself is never opened.
			String strLastPathLabel = args[0];

			// A bare file name gives an empty directory string, and Directory.GetFiles then
			// throws, so the argument must include a folder part.
			String strDirectory = Path.GetDirectoryName(strLastPathLabel);
			String[] Files = System.IO.Directory.GetFiles(strDirectory);
			// If several files share a prefix, the one enumerated last by Directory.GetFiles wins.
			// That order is whatever the file system returns, so keep only one label file and one
			// reference file in the folder.
			foreach (String strFile in Files)
			{
				// The prefix test is ordinal and case-sensitive, so "label_x.xml" is ignored.
				// Files this program writes, "Src_Label_…" and "LabelLog_…", do not start with
				// "Label_" and are not picked up.
				if (Path.GetFileName(strFile).StartsWith("Label_", StringComparison.Ordinal))
				{
					// Any extension is accepted; the chosen file must still load as XML below.
					strPathLabel = strFile;
				}
				if (Path.GetFileName(strFile).StartsWith("RF_", StringComparison.Ordinal))
				{
					strPathRF = strFile;
				}
			}

			XmlDocument DocLabel = new XmlDocument();
			XmlDocument DocRF = new XmlDocument();
			// Only the label file is checked here. If the label file exists and no "RF_" file
			// does, strPathRF stays empty and DocRF.Load throws before anything is written.
			if (strPathLabel.Length != 0)
			{
				// With no resolver, neither document fetches external DTDs or entities while
				// loading.
				DocLabel.XmlResolver = null;
				DocRF.XmlResolver = null;
				// The label file is loaded first. An XML error in either file throws and ends the
				// program before anything is copied, deleted or saved.
				DocLabel.Load(strPathLabel);
				DocRF.Load(strPathRF);

				XmlDocument DocLabelLog = new XmlDocument();
				// Log skeleton with one section per label family. Each LabelLink* pass appends a
				// Label entry under the section it is given.
				DocLabelLog.LoadXml("<?xml version='1.0' encoding='iso-8859-1' ?>\r\n\t\t\t\t\t\t\t\t<LabelLog>\r\n\t\t\t\t\t\t\t\t\t<Readable/>\r\n\t\t\t\t\t\t\t\t\t<Writeable/>\r\n\t\t\t\t\t\t\t\t\t<IOControl/>\r\n\t\t\t\t\t\t\t\t\t<Routine/>\r\n\t\t\t\t\t\t\t\t\t<Scripts/>\r\n\t\t\t\t\t\t\t\t\t<Snapshot/>\r\n\t\t\t\t\t\t\t\t\t<Extended/>\r\n\t\t\t\t\t\t\t\t\t<Fault/>\r\n\t\t\t\t\t\t\t\t\t<Request/>\r\n                                    <DCAL/>\r\n                                    <DataSaving/>\r\n\t\t\t\t\t\t\t\t</LabelLog>");
				XmlElement rootLabelLog = DocLabelLog.DocumentElement;

				// Each log section is found by name under the root; the passes append to these
				// nodes, which all belong to DocLabelLog as WriteLog requires.
				XmlNode ndLabelLogReadable = rootLabelLog.SelectSingleNode("descendant::Readable");
				XmlNode ndLabelLogWriteable = rootLabelLog.SelectSingleNode("descendant::Writeable");
				XmlNode ndLabelLogIOControl = rootLabelLog.SelectSingleNode("descendant::IOControl");
				XmlNode ndLabelLogRoutine = rootLabelLog.SelectSingleNode("descendant::Routine");
				XmlNode ndLabelLogScripts = rootLabelLog.SelectSingleNode("descendant::Scripts");
				XmlNode ndLabelLogDCAL = rootLabelLog.SelectSingleNode("descendant::DCAL");
                XmlNode ndLabelLogDataSaving = rootLabelLog.SelectSingleNode("descendant::DataSaving");
				XmlNode ndLabelLogSnapshot = rootLabelLog.SelectSingleNode("descendant::Snapshot");
				XmlNode ndLabelLogExtended = rootLabelLog.SelectSingleNode("descendant::Extended");
				XmlNode ndLabelLogFault = rootLabelLog.SelectSingleNode("descendant::Fault");
				XmlNode ndLabelLogRequest = rootLabelLog.SelectSingleNode("descendant::Request");

				XmlElement LabelRoot = DocLabel.DocumentElement;
				XmlElement RFRoot = DocRF.DocumentElement;

				// The reference file must have BASE/FUNCTION/NAME, BASE/FUNCTION/ADDRESS/HEX-VALUE
				// and BASE/PROTOCOL. A missing one leaves the node null, and the InnerText read
				// below throws.
				XmlNode RFvariantFuncNameNode = RFRoot.SelectSingleNode("BASE/FUNCTION/NAME");
				XmlNode RFvariantFuncAddressNode = RFRoot.SelectSingleNode("BASE/FUNCTION/ADDRESS/HEX-VALUE");
				XmlNode RFvariantNameProtocolNode = RFRoot.SelectSingleNode("BASE/PROTOCOL");
				String strRFVariantNameFunc = RFvariantFuncNameNode.InnerText;
				String strRFVariantFuncAddress = RFvariantFuncAddressNode.InnerText;
				String strRFVariantNameProtocol = RFvariantNameProtocolNode.InnerText;


				// The label root must already carry familyName, ecuID and protocolID. GetNamedItem
				// returns null for a missing attribute, so the assignment would throw; these
				// attributes are never created here.
				LabelRoot.Attributes.GetNamedItem("familyName").Value = strRFVariantNameFunc;
				LabelRoot.Attributes.GetNamedItem("ecuID").Value = strRFVariantFuncAddress;
				LabelRoot.Attributes.GetNamedItem("protocolID").Value = strRFVariantNameProtocol;

				// The revision block is optional; without it no date, tool or merger text is
				// written.
				XmlNode nlDocRevisions = LabelRoot.SelectSingleNode("ADMIN-DATA/DOC-REVISIONS");

				XmlNode nRevisionLabel = null;
				XmlNode nRevisionDate = null;
				XmlNode nRevisionTool = null;
				XmlNode nRevisionLabelMerger = null;
				// Revision details are filled only when ADMIN-DATA/DOC-REVISIONS exists, and then
				// only in its first DOC-REVISION. That first DOC-REVISION must exist, or the next
				// lookup throws.
				if (nlDocRevisions != null)
				{
					XmlNode nDocRevision = nlDocRevisions.SelectSingleNode("DOC-REVISION");
					nRevisionLabel = nDocRevision.SelectSingleNode("REVISION-LABEL");

					nRevisionDate = nDocRevision.SelectSingleNode("DATE");
					// DATE gets the local time, with a literal T between the date part and the
					// time part.
					if (nRevisionDate != null)
						nRevisionDate.InnerText = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

					nRevisionTool = nDocRevision.SelectSingleNode("TOOL");
					// The assembly version is written into the TOOL and REVISION-LABEL-MERGER
					// texts, each only if that element is present.
					String strVersion =  System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
					if (nRevisionTool != null)
						nRevisionTool.InnerText = "Contoso LabelMerger V" + strVersion;

					nRevisionLabelMerger = nDocRevision.SelectSingleNode("REVISION-LABEL-MERGER");
					if (nRevisionLabelMerger != null)
						nRevisionLabelMerger.InnerText = "Contoso LabelMerger V" + strVersion;
				}

				// Label sections are read by path under the root element. The writable labels live
				// under "Labels/Writable" while their log section is "Writeable"; each spelling
				// must stay as it is for its own document.
				XmlNodeList Lb_Readable = LabelRoot.SelectNodes("Labels/Readable/Label");
				XmlNodeList Lb_Writable = LabelRoot.SelectNodes("Labels/Writable/Label");
				XmlNodeList Lb_Faults = LabelRoot.SelectNodes("Labels/Fault/Label");
				XmlNodeList Lb_Snapshot = LabelRoot.SelectNodes("Labels/Snapshot/Label");
				XmlNodeList Lb_IO = LabelRoot.SelectNodes("Labels/IOControl/Label");
				XmlNodeList Lb_Routine = LabelRoot.SelectNodes("Labels/Routine/Label");
				XmlNodeList Lb_Extended = LabelRoot.SelectNodes("Labels/Extended/Label");
				XmlNodeList Lb_Request = LabelRoot.SelectNodes("Labels/Request/Label");
                XmlNodeList Lb_Scripts = LabelRoot.SelectNodes("Labels/Scripts/Label");
				XmlNodeList Lb_DCAL = LabelRoot.SelectNodes("Labels/DCAL/Label");
                XmlNodeList Lb_DataSaving = LabelRoot.SelectNodes("Labels/DataSaving/Label");

				// Each list gathers Service nodes from every BASE/VARIANT. Variant matching,
				// however, is done against the name of the first VARIANT only (see below).
				XmlNodeList nReadable = RFRoot.SelectNodes("BASE/VARIANT/READ/Service");
				XmlNodeList nWriteable = RFRoot.SelectNodes("BASE/VARIANT/WRITE/Service");
				XmlNodeList nSnapshot = RFRoot.SelectNodes("BASE/VARIANT/SNAPSHOT/Service");
				XmlNodeList nCnC = RFRoot.SelectNodes("BASE/VARIANT/IOCTRL/Service");
				XmlNodeList nExtended = RFRoot.SelectNodes("BASE/VARIANT/EXTENDED/Service");
				XmlNodeList nRoutine = RFRoot.SelectNodes("BASE/VARIANT/ROUTINE/Service");
				// The FLAT-* sections feed the flat passes run later; FLAT-OTHERS is used only for
				// Scripts labels.
				XmlNodeList nReadable2 = RFRoot.SelectNodes("BASE/VARIANT/FLAT-READ/Service");
				XmlNodeList nWriteable2 = RFRoot.SelectNodes("BASE/VARIANT/FLAT-WRITE/Service");
				XmlNodeList nCnC2 = RFRoot.SelectNodes("BASE/VARIANT/FLAT-IO/Service");
				XmlNodeList nRoutine2 = RFRoot.SelectNodes("BASE/VARIANT/FLAT-ROUTINE/Service");
				XmlNodeList nScript2 = RFRoot.SelectNodes("BASE/VARIANT/FLAT-OTHERS/Service");
				XmlNodeList nExtended2 = RFRoot.SelectNodes("BASE/VARIANT/FLAT-EXTENDED/Service");

				// Fault labels are matched against DTC devices, not against services.
				XmlNodeList NodeDtcsDevices = RFRoot.SelectNodes("BASE/VARIANT/DTCS/Device");


				XmlNode NodeBase = RFRoot.SelectSingleNode("BASE");
				// The BASE Name is used only to build the output file names at the end.
				String strNomVariantBase = NodeBase.Attributes.GetNamedItem("Name").Value;

				// Both the old and new variant names come from the first BASE/VARIANT, so they are
				// always equal. Labels are matched on this name through their DDTVariant
				// attribute.
				XmlNode NodeOldVariantRf = RFRoot.SelectSingleNode("BASE/VARIANT");
				String strNomOldVariantRf = NodeOldVariantRf.Attributes.GetNamedItem("Name").Value;

				XmlNode NodeNewVariantRf = RFRoot.SelectSingleNode("BASE/VARIANT");
				String strNomNewVariantRf = NodeNewVariantRf.Attributes.GetNamedItem("Name").Value;

				// OdxSnRef of the first variant becomes the new EVariantName on every matched
				// VariantLink. OdxIdRef is read but not used.
				String strOdxIdRef = NodeNewVariantRf.Attributes.GetNamedItem("OdxIdRef").Value;
				String strOdxSnRef = NodeNewVariantRf.Attributes.GetNamedItem("OdxSnRef").Value;

				// Non-flat passes run first and fill SN, SNRead or SNWrite. Most flat passes below
				// skip entries whose identifier is already set, so this order decides which source
				// wins.
				LabelLinkRead(DocLabel,nReadable,Lb_Readable,"Read1",strNomOldVariantRf,strOdxSnRef, ndLabelLogReadable, DocLabelLog);
				// Writable labels may add or extend entries under Labels/Request. Both this pass
				// and LabelLinkWriteDCal query the request section again per label, so a section
				// created by one label is seen by the next.
				LabelLinkWrite(DocLabel,nWriteable,Lb_Writable,"Write",strNomOldVariantRf,strOdxSnRef,Lb_Request, ndLabelLogWriteable,DocLabelLog);
				// Snapshot labels are linked against the SNAPSHOT services, by data name.
				LabelLinkSnapshot(DocLabel,nSnapshot,Lb_Snapshot,"Snapshot",strNomOldVariantRf,strOdxSnRef, ndLabelLogSnapshot, DocLabelLog);
				// IO and routine labels share one pass, each call with its own service list and
				// log section.
				LabelLinkIORoutine(DocLabel, nCnC,Lb_IO,"IO",strNomOldVariantRf,strOdxSnRef, ndLabelLogIOControl, DocLabelLog);
				LabelLinkExtended(DocLabel, nExtended,Lb_Extended,"EXT",strNomOldVariantRf,strOdxSnRef, ndLabelLogExtended, DocLabelLog);
				LabelLinkIORoutine(DocLabel, nRoutine,Lb_Routine,"Routine",strNomOldVariantRf,strOdxSnRef, ndLabelLogRoutine, DocLabelLog);

				// DCAL read linking runs before DCAL write linking. The two passes fill different
				// attributes (SNRead and SNWrite) on the same DataLinks.
				LabelLinkReadDCALByData(DocLabel, nReadable,Lb_DCAL,"DCal",strNomOldVariantRf,strOdxSnRef, ndLabelLogDCAL, DocLabelLog);
				LabelLinkWriteDCal(DocLabel, nWriteable,Lb_DCAL,"DCal",strNomOldVariantRf,strOdxSnRef,Lb_Request, ndLabelLogDCAL, DocLabelLog);

				// LabelLinkDTC writes no log entries, so the Fault section of the log stays empty.
				LabelLinkDTC(DocLabel, NodeDtcsDevices,Lb_Faults,"dtc", strNomOldVariantRf, strOdxSnRef, ndLabelLogFault, DocLabelLog);
                // Data-saving labels use the non-flat READ services, matched by service name or by
                // OdxRef.
                LabelLinkReadDS(DocLabel, nReadable, Lb_DataSaving, "DataSaving", strNomOldVariantRf,strOdxSnRef, ndLabelLogDataSaving, DocLabelLog);

				// From here on, the flat sections of the reference file are used. A label already
				// linked by a pass above keeps its identifier wherever the flat pass checks for an
				// empty SN, SNRead or SNWrite.
				LabelLinkFlatS(DocLabel,nReadable2,Lb_Readable,"Read",strNomOldVariantRf,strOdxSnRef);
				// Writable labels go through the same flat read-style linking as readable ones,
				// but against the FLAT-WRITE list.
				LabelLinkFlatS(DocLabel,nWriteable2,Lb_Writable,"Write",strNomOldVariantRf,strOdxSnRef);
				// The flat IO and routine passes skip a VariantLink whose first DataLink or RQLink
				// already has an SN, such as one linked by LabelLinkIORoutine above.
				LabelLinkFlatRoutineIO(DocLabel, nCnC2,Lb_IO,"IO",strNomOldVariantRf,strOdxSnRef);
				LabelLinkFlatRoutineIO(DocLabel, nRoutine2,Lb_Routine,"Routine",strNomOldVariantRf,strOdxSnRef);
				LabelLinkFlatExtended(DocLabel, nExtended2,Lb_Extended,"Extended",strNomOldVariantRf,strOdxSnRef);
				// Scripts labels are tried against four service lists in turn. A later list that
				// also matches overwrites SN and Subname set by an earlier one.
				LabelLinkFlatScripts(DocLabel, nWriteable2,Lb_Scripts,"Scripts",strNomOldVariantRf,strOdxSnRef);
				LabelLinkFlatScripts(DocLabel, nCnC2,Lb_Scripts,"Scripts",strNomOldVariantRf,strOdxSnRef);
				LabelLinkFlatScripts(DocLabel, nRoutine2,Lb_Scripts,"Scripts",strNomOldVariantRf,strOdxSnRef);
				LabelLinkFlatScripts(DocLabel, nScript2,Lb_Scripts,"Scripts",strNomOldVariantRf,strOdxSnRef);

				// Flat DCAL read runs before flat DCAL write, in the same order as the non-flat
				// DCAL passes.
				LabelLinkFlatDCALReadByData(DocLabel, nReadable2,Lb_DCAL,"DCAL",strNomOldVariantRf,strOdxSnRef);
				LabelLinkFlatDCALWrite(DocLabel, nWriteable2,Lb_DCAL,"DCAL",strNomOldVariantRf,strOdxSnRef);
                // The flat data-saving pass rebuilds matching VariantLinks without checking SN, so
                // it can replace entries built by the non-flat data-saving pass above.
                LabelLinkFlatDataSavingRead(DocLabel, nReadable2, Lb_DataSaving, "DataSaving", strNomOldVariantRf,strOdxSnRef);

				// The copy is placed next to the label file, in the folder that was scanned.
				String strLabelDirName = Path.GetDirectoryName(strPathLabel);
				String strLabelFileName = Path.GetFileName(strPathLabel);
				// File.Copy without overwrite throws if the "Src_" copy already exists. Because
				// the copy comes before the delete, a second run in the same folder fails with the
				// original label file still in place.
				System.IO.File.Copy(strPathLabel,strLabelDirName + "\\Src_" + strLabelFileName);
				// The input label file is deleted only after its copy has succeeded.
				System.IO.File.Delete(strPathLabel);

				// Spaces in the base name become underscores, e.g. base "ECU A" gives
				// "Label_ECU_A.xml". When the base name equals the old name, this recreates the
				// file just deleted.
				strNomVariantBase = strNomVariantBase.Replace(' ', '_');
				// Output paths are joined with a backslash; the label and the log share the same
				// base-name suffix.
				DocLabel.Save(strDirectory + "\\Label_" + strNomVariantBase + ".xml");
				DocLabelLog.Save(strDirectory + "\\LabelLog_" + strNomVariantBase + ".xml");
                
				return (0);
			}
			// Reached when no file starting with "Label_" exists in the folder; nothing is loaded
			// or written.
			return(1);
		}
		/// <summary>
		/// Appends &lt;Label Name=... Comment=...&gt; under PartNode. All nodes are created from
		/// LogFile, so PartNode must belong to that same document.
		/// </summary>
		static void WriteLog(XmlDocument LogFile, XmlNode PartNode, string LabelName, string Comment)
		{
			// The Label element is appended before its attributes are set; both attributes are
			// created even when LabelName or Comment is empty.
			XmlNode LabelNode = LogFile.CreateNode(XmlNodeType.Element, "Label", null);
			PartNode.AppendChild(LabelNode);

			XmlNode NameAttr = LogFile.CreateNode(XmlNodeType.Attribute, "Name", null);
			NameAttr.Value = LabelName;
			LabelNode.Attributes.SetNamedItem(NameAttr);

			XmlNode CommentAttr = LogFile.CreateNode(XmlNodeType.Attribute, "Comment", null);
			CommentAttr.Value = Comment;
			LabelNode.Attributes.SetNamedItem(CommentAttr);
		}
		/// <summary>
		/// DTC pass. A label DataLink matches a Device whose DeviceRecord OdxRef, minus its first
		/// four characters, equals ID_DTC. Within it, a DtcRecord matches on failure type; its
		/// OdxRef then becomes the SN.
		/// </summary>
		private static void LabelLinkDTC(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String type,String NomVariantDDT,String NomVariantODX, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Each label's DataLinks are linked to DTC records; no log entry is written for any
			// label.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				String strRsc = "";
				String strIDDTC = "";
				String strFT = "";
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// Cas d'erreur : pas de valeur dans NomVariantDDT
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							// An empty DDTVariant is filled from EVariantName before the variant
							// comparison, as in the other non-flat passes.
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								// Each DataLink must carry DDTLink, ID_DTC, DTC_FT and SN, or the
								// attribute access throws.
								strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								strIDDTC = NodeLabelDataLink.Attributes.GetNamedItem("ID_DTC").Value;
								strFT = NodeLabelDataLink.Attributes.GetNamedItem("DTC_FT").Value;
								// Every device is checked for every DataLink with no early exit,
								// so a later device with a matching ID and failure type overwrites
								// SN.
								foreach (XmlNode NodeRsrc in NodeRsc)
								{
									XmlNodeList NodeRsrcDatas = NodeRsrc.SelectNodes("DtcRecord");
									// Every Device must have a DeviceRecord whose OdxRef is at
									// least four characters long, or SelectSingleNode or
									// Substring(4) throws.
									String strRscID_DTC = NodeRsrc.SelectSingleNode("DeviceRecord").Attributes.GetNamedItem("OdxRef").Value;
									strRscID_DTC = strRscID_DTC.Substring(4); // On enleve "IDE_"
									String RscDataName = NodeRsrc.Attributes.GetNamedItem("Name").Value;

									// The lower-cased names are computed but not used in matching.
									String strRscLC = strRsc.ToLower();
									String strRscDataNameLC = RscDataName.ToLower();

									// Example: ID_DTC "1234" matches a DeviceRecord OdxRef
									// "XXXX1234", whose first four characters are dropped before
									// the comparison.
									if (strIDDTC == strRscID_DTC)
									{
										foreach (XmlNode NodeRsrcData in NodeRsrcDatas)
										{
											// strMode stays empty when DTC_FT is empty, so such a
											// DataLink can link only to records whose compared
											// value is empty as well.
											String strMode = "";
											String[] strValeur;
											String strRscValue = NodeRsrcData.Attributes.GetNamedItem("Value").Value;
											if (strFT != "")
											{
												// DTC_FT is parsed as hex and turned into decimal
												// text padded to two digits, e.g. "1A" gives "26"
												// and "05" gives "05". Input outside one byte, or
												// non-hex, throws.
												strMode = Convert.ToString(Convert.ToByte(strFT, 16));
												if (strMode.Length == 1)
													strMode = "0" + strMode;
											}
											// Values longer than four characters must contain '-';
											// the trimmed text after the first '-' is compared.
											// Values of four characters or fewer are compared
											// whole, so an empty one matches only a label without
											// failure type.
											if (strRscValue.Length > 4)
											{
												String strRscValue2 = NodeRsrcData.Attributes.GetNamedItem("Value").Value;
												strValeur = strRscValue2.Split('-');
												// With more than one '-', only the part between the
												// first and second is kept, e.g. "A - 34 - B" gives
												// "34".
												strRscValue = strValeur[1];
												strRscValue = strRscValue.Trim();
											}
											if (strRscValue == strMode)
											{
												blnTrouve = 1;
												String strODXRef = NodeRsrcData.Attributes.GetNamedItem("OdxRef").Value;
												// SN is overwritten by every matching record; the
												// last match across all devices is what stays.
												NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = strODXRef;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Non-flat read pass. typeLabel "Read1" relinks every DataLink; "Read2" relinks only those
		/// with empty SN. One log line per label is then written.
		/// </summary>
		private static void LabelLinkRead(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String typeLabel, String NomVariantDDT, String NomVariantODX, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			foreach (XmlNode NodeLb in NodeLabel)
			{
				// strSN holds the SN of the last DataLink examined in a matched VariantLink and is
				// the value reported in the log line.
				String strSN = "";
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// Cas d'erreur : pas de valeur dans NomVariantDDT
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							// Subname is the DataLink's 1-based position in its VariantLink and is
							// assigned even when several DataLinks match.
							int pubSubNameIndex = 0;
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								pubSubNameIndex++;
								// blnTrouve is reset per DataLink; it stops the service loop below
								// and, after all loops, decides the log text.
								blnTrouve = 0;
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								// Request link is normalised in order: cut at the first "|22",
								// drop nine characters when it contains "DataRead.", then treat a
								// lone "|" as empty, e.g. "DataRead.SRV|22F190" gives "SRV". The
								// nine-character drop assumes "DataRead." is at the start.
								if (strRqLink.Contains("|22"))
								{
									strRqLink = strRqLink.Substring(0, strRqLink.IndexOf("|22"));
								}
								if (strRqLink.Contains("DataRead."))
								{
									strRqLink = strRqLink.Substring(9);
								}
								if (strRqLink == "|")
								{
									strRqLink = "";
								}
								// strtest is read before linking and matters only for "Read2";
								// Main calls this pass with "Read1", so every DataLink is relinked
								// regardless of its SN.
								String strtest = NodeLabelDataLink.Attributes.GetNamedItem("SN").Value;
								if (typeLabel == "Read1" || (typeLabel == "Read2" && strtest == ""))
								{
									foreach (XmlNode NodeRsc0 in NodeRsc)
									{
										// Once a service yields a match, later services are
										// skipped for this DataLink. All Data within the matching
										// service are still checked, so the last matching Data
										// wins.
										if (blnTrouve == 0)
										{
											String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
											XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
											foreach (XmlNode NodeRscData in NodeRscDatas)
											{
												String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
												// Matching needs the same data name plus either an
												// empty normalised request link or one equal to the
												// service name, e.g. an empty DDTRQLink or a lone
												// "|" accepts the data name in any service.
												if ((strRsc == RscDataName) & (strRqLink == ""))
												{
													// The stored request link is written back with the
													// "DataRead." prefix that was removed above.
													ApplyLinkData(NodeRscData,NodeLabelDataLink,xmlLabel,typeLabel,"DataRead." + RscServiceName,pubSubNameIndex);
													blnTrouve = 1;
												}
												else if ((strRsc == RscDataName) & (strRqLink == RscServiceName))
												{
													ApplyLinkData(NodeRscData,NodeLabelDataLink,xmlLabel,typeLabel,"DataRead." + RscServiceName,pubSubNameIndex);
													blnTrouve = 1;
												}
											}
										}
									}
									// For a DataLink that matched nothing, strSN takes whatever SN
									// it already had, while the log still reports KO if it is the
									// last DataLink examined.
									strSN = NodeLabelDataLink.Attributes.GetNamedItem("SN").Value;
								}
							}
						}
					}
				}
				// blnTrouve is reset for every DataLink, so the log outcome for a label reflects
				// only the last DataLink examined.
				if (blnTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}
		/// <summary>
		/// Copies one reference Data onto a label DataLink. "DCal" labels get the reference in
		/// SNRead and all others in SN; DDTRQLink and Subname are overwritten as well. The target
		/// must already have SNRead or SN, DDTRQLink and Subname.
		/// </summary>
		private static void ApplyLinkData(XmlNode RscDataNode,XmlNode NodeDataLink,XmlDocument xmlLabel,String typeLabel,String RscServiceName,int IntSubName)
		{
			// OdxRef is read before anything is written, so a Data without it throws with the
			// DataLink still unchanged.
			String strODXRef = RscDataNode.Attributes.GetNamedItem("OdxRef").Value;
			XmlNode XmlCategory = RscDataNode.SelectSingleNode("Category");
			if (XmlCategory != null)
			{
				XmlNode NodeCategoryClone = XmlCategory.Clone();
				// A Category is appended on each call, so repeated matches add repeated Category
				// children.
				NodeDataLink.AppendChild(xmlLabel.ImportNode(NodeCategoryClone, true));
			}
			// The "DCal" test is exact and case-sensitive; LabelLinkRead passes "Read1" from Main,
			// so SN is the attribute written there.
			if (typeLabel == "DCal")
				NodeDataLink.Attributes.GetNamedItem("SNRead").Value = strODXRef;
			else
				NodeDataLink.Attributes.GetNamedItem("SN").Value = strODXRef;

			NodeDataLink.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
			// Subname is written as plain decimal text, e.g. 3 gives "3".
			NodeDataLink.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(IntSubName);
		}

		/// <summary>
		/// Non-flat request-based DCAL read. Not called from Main. It works like
		/// LabelLinkFlatDCALReadByRequest but compares DDTRQLink with service names directly,
		/// without the "DataRead." prefix, and logs the outcome.
		/// </summary>
		private static void LabelLinkReadDCALByRequest(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String typeLabel,String NomVariantDDT,String NomVariantODX,XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Each label is processed on its own and gets one log line at the end.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
                XmlNode nVariants = NodeLb.SelectSingleNode("Variants");
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// An empty DDTVariant is filled from EVariantName before the comparison,
						// as in the other non-flat passes.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							XmlDocument NewDoc = new XmlDocument();
							// Create child element
							NewDoc.LoadXml("<?xml version='1.0' encoding='iso-8859-1' ?>\r\n\t\t\t\t\t\t\t\t<VariantLink/>");
							XmlElement NewElem0 = NewDoc.DocumentElement;
							XmlNode NewElem = NewDoc.SelectSingleNode("VariantLink");

							// Create attribute 
							XmlNode VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							int pubSubNameIndex = 1;
							// blnTrouve is reset per matched VariantLink, so the log reflects the
							// last matched VariantLink of the label.
							blnTrouve = 0;
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								String strRead = NodeLabelDataLink.Attributes.GetNamedItem("SNRead").Value;

								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
									// DDTRQLink is compared with the service name as written, e.g.
									// "DataRead.SRV" matches only a service of exactly that name.
									if ((RscServiceName == strRqLink) && (strRead == ""))
									{
										blnTrouve = 1;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;

											// The rebuilt DataLinks use the same attribute set as
											// in the flat request-based pass: Subname, DDTLink,
											// DDTRQLink, SNRead and empty SNWrite, DefaultValue
											// and ForcedValue.
											XmlNode NewElem2 = NewDoc.CreateNode(XmlNodeType.Element, "DataLink", null);
											NewElem.AppendChild(NewElem2);

											XmlNode VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "Subname", null);
											VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
											VariantLinkAttr2.Value = RscDataName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
											VariantLinkAttr2.Value = RscServiceName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNRead", null);
											VariantLinkAttr2.Value = strSN;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNWrite", null);
											VariantLinkAttr2.Value = "";
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
											VariantLinkAttr2.Value = "";
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "ForcedValue", null);
											VariantLinkAttr2.Value = "";
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
										   if (ndDataLinkCategory != null)
										   {
											   XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
											   NewElem2.AppendChild(NewDoc.ImportNode(ndNewElemCategory, true));
										   }
										   pubSubNameIndex++;
										}
									}
								}
							}
							// nVariants is taken once per label, before the loop. The replacement
							// is appended at the end of it, and the original node is removed.
							if (blnTrouve == 1)
							{
								nVariants.RemoveChild(NodeLabelVariantLink);
								XmlNode TestElem = NewElem.Clone();
								nVariants.AppendChild(xmlLabel.ImportNode(TestElem, true));
							}
						}
					}
				}
				if (blnTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}
		/// <summary>
		/// Non-flat data-based DCAL read. DataLinks are updated in place when DDTLink names a Data
		/// in any service. A DataLink with empty DDTLink is replaced by one DataLink per Data of
		/// its DDTRQLink service.
		/// </summary>
		private static void LabelLinkReadDCALByData(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel,String typeLabel,String NomVariantDDT,String NomVariantODX,XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Main calls this pass with the non-flat READ services and the DCAL labels, before the
			// non-flat DCAL write pass.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
                XmlNode nVariants = NodeLb.SelectSingleNode("Variants");
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// As in the other non-flat passes, an empty DDTVariant is filled from
						// EVariantName before the comparison.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							XmlDocument NewDoc = new XmlDocument();
							// Create child element
							NewDoc.LoadXml("<?xml version='1.0' encoding='iso-8859-1' ?>\r\n\t\t\t\t\t\t\t\t<VariantLink/>");
							XmlElement NewElem0 = NewDoc.DocumentElement;
							XmlNode NewElem = NewDoc.SelectSingleNode("VariantLink");

							// Create attribute 
							XmlNode VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							// EVariantName takes the new variant name before the DataLinks are
							// examined, so it changes even when nothing matches.
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							// Subname counts across updated and expanded DataLinks of this
							// VariantLink, starting at 1.
							int pubSubNameIndex = 1;
							blnTrouve = 0;
							// Copied into a list first, because DataLinks are inserted and removed
							// under this VariantLink inside the loop.
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks.Cast<XmlNode>().ToList())
							{
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								// DDTRQLink is compared with service names directly, without any
								// "DataRead." prefix.
								String strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;

								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
									XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
									
									foreach (XmlNode NodeRscData in NodeRscDatas)
									{
										String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
										// No break: a data name present in several services is
										// rewritten by each, the last one wins, and Subname rises
										// by one per match.
										if (RscDataName == strRsc)
										{
											blnTrouve = 1;
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
											NodeLabelDataLink.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(pubSubNameIndex);
											NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value = RscDataName;
											NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
											// SNRead is set here, which later keeps
											// LabelLinkFlatDCALReadByData from relinking this
											// DataLink.
											NodeLabelDataLink.Attributes.GetNamedItem("SNRead").Value = strSN;
											XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
											if (ndDataLinkCategory != null)
											{
												XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
												NodeLabelDataLink.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
											}
											pubSubNameIndex++;
										}
										else if ((RscServiceName == strRqLink) && (strRsc == ""))
										{
											// Expansion applies to a DataLink with empty DDTLink
											// whose DDTRQLink names this service; it triggers at
											// the first Data whose name is not empty.
											blnTrouve = 1;
											XmlNodeList diagRscDatas = NodeRsc0.SelectNodes("Data");
											foreach (XmlNode diagRscData in diagRscDatas)
											{
												String diagRscDataName = diagRscData.Attributes.GetNamedItem("Name").Value;
												strSN = diagRscData.Attributes.GetNamedItem("OdxRef").Value;

												XmlNode NewElem2 = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
												// Created by xmlLabel and inserted before the
												// original, so the expansion stays in the original's
												// place within the VariantLink.
												NodeLabelVariantLink.InsertBefore(NewElem2, NodeLabelDataLink);

												XmlNode VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
												VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
												NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

												VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
												VariantLinkAttr2.Value = diagRscDataName;
												NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

												VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
												VariantLinkAttr2.Value = RscServiceName;
												NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

												VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNRead", null);
												VariantLinkAttr2.Value = strSN;
												NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

												VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "SNWrite", null);
												VariantLinkAttr2.Value = "";
												NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

												VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
												VariantLinkAttr2.Value = "";
												NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

												VariantLinkAttr2 = xmlLabel.CreateNode(XmlNodeType.Attribute, "ForcedValue", null);
												VariantLinkAttr2.Value = "";
												NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

												XmlNode ndDataLinkCategory = diagRscData.SelectSingleNode("Category");
												if (ndDataLinkCategory != null)
												{
													XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
													NewElem2.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
												}
												pubSubNameIndex++;
											}
											// The expanded DataLinks take the place of the one that named the service.
											NodeLabelVariantLink.RemoveChild(NodeLabelDataLink);
											break;
										}
									}
								}
							}
						}
					}
				}
				// blnTrouve is reset per matched VariantLink, and strSN is the last OdxRef seen in
				// the label.
				if (blnTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}
		/// <summary>
		/// Non-flat data-saving read. It matches a service by name equal to DDTRQLink, or by OdxRef
		/// equal to "ST_S22_" + DDTRQLink. The VariantLink is rebuilt from the service's Data with
		/// SN attributes, and the result replaces the original.
		/// </summary>
		private static void LabelLinkReadDS(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String typeLabel, String NomVariantDDT, String NomVariantODX, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Each label is processed on its own and gets one log line at the end.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
                XmlNode nVariants = NodeLb.SelectSingleNode("Variants");
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// As in the other non-flat passes, an empty DDTVariant is filled from
						// EVariantName before the comparison.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							XmlDocument NewDoc = new XmlDocument();
							// Create child element
							NewDoc.LoadXml("<?xml version='1.0' encoding='iso-8859-1' ?>\r\n\t\t\t\t\t\t\t\t<VariantLink/>");
							XmlElement NewElem0 = NewDoc.DocumentElement;
							XmlNode NewElem = NewDoc.SelectSingleNode("VariantLink");

							// Create attribute 
							XmlNode VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							VariantLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
							VariantLinkAttr.Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
							NewElem.Attributes.SetNamedItem(VariantLinkAttr);

							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;

							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							int pubSubNameIndex = 1;
							// blnTrouve is reset per matched VariantLink, so both the replacement
							// decision and the log follow the last matched VariantLink.
							blnTrouve = 0;
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;

								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
									// Every READ service must carry OdxRef, since this pass reads
									// it for each service before either test.
									String RscServiceOdxRef = NodeRsc0.Attributes.GetNamedItem("OdxRef").Value;

									// Every matching service adds its Data, so one DataLink
									// matched by both name and OdxRef in different services
									// contributes twice.
									if (RscServiceName == strRqLink)
									{
										blnTrouve = 1;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;

											XmlNode NewElem2 = NewDoc.CreateNode(XmlNodeType.Element, "DataLink", null);
											NewElem.AppendChild(NewElem2);

											XmlNode VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "Subname", null);
											VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
											VariantLinkAttr2.Value = RscDataName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
											VariantLinkAttr2.Value = RscServiceName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "SN", null);
											VariantLinkAttr2.Value = strSN;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
											if (ndDataLinkCategory != null)
											{
												XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
												NewElem2.AppendChild(NewDoc.ImportNode(ndNewElemCategory, true));
											}
											pubSubNameIndex++;
										}
									}
									else if (RscServiceOdxRef == "ST_S22_" + strRqLink)
									{
										// No "DataRead." prefix or "_00_PR" suffix is added here,
										// e.g. DDTRQLink "X" matches a service whose OdxRef is
										// "ST_S22_X".
										blnTrouve = 1;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;

											XmlNode NewElem2 = NewDoc.CreateNode(XmlNodeType.Element, "DataLink", null);
											NewElem.AppendChild(NewElem2);

											XmlNode VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "Subname", null);
											VariantLinkAttr2.Value = System.Convert.ToString(pubSubNameIndex);
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
											VariantLinkAttr2.Value = RscDataName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
											VariantLinkAttr2.Value = RscServiceName;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											VariantLinkAttr2 = NewDoc.CreateNode(XmlNodeType.Attribute, "SN", null);
											VariantLinkAttr2.Value = strSN;
											NewElem2.Attributes.SetNamedItem(VariantLinkAttr2);

											XmlNode ndDataLinkCategory = NodeRscData.SelectSingleNode("Category");
											if (ndDataLinkCategory != null)
											{
												XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
												NewElem2.AppendChild(NewDoc.ImportNode(ndNewElemCategory, true));
											}
											pubSubNameIndex++;
										}
									}
								}
							}
							// On a match the original is removed and the rebuilt VariantLink is
							// appended last under Variants; DataLinks that matched no service are
							// not carried into it.
							if (blnTrouve == 1)
							{
								nVariants.RemoveChild(NodeLabelVariantLink);
								XmlNode TestElem = NewElem.Clone();
								nVariants.AppendChild(xmlLabel.ImportNode(TestElem, true));
							}
						}
					}
				}
				// The log reports the last OdxRef added, or KO when the last matched VariantLink
				// found no service.
				if (blnTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}
		/// <summary>
		/// IO and routine pass (non-flat). A DataLink matches the service whose name equals
		/// DDTRQLink. The service's first Data fills that DataLink and each further Data appends a
		/// new DataLink under the same VariantLink.
		/// </summary>
		private static void LabelLinkIORoutine(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String type, string NomVariantDDT, string NomVariantODX, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Each label is processed on its own and gets one log line at the end.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// As in the other non-flat passes, an empty DDTVariant is filled from
						// EVariantName before the comparison.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							// pubSubNameIndex is counted but not written. Subnames come from
							// rscSubNameIndex, which restarts at 1 for each matched service.
							int pubSubNameIndex = 0;

							// A copy of the list: the DataLinks appended below are not visited again.
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks.Cast<XmlNode>().ToList())
							{
								pubSubNameIndex++;
								// blnTrouve is reset per DataLink, so the log line reflects the
								// last DataLink of the label.
								blnTrouve = 0;
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									// Only the first service with a matching name is used for each
									// DataLink.
									if (blnTrouve == 0)
									{
										String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										// Exact equality: DDTRQLink must name the service exactly
										// as it is written in the list.
										if (RscServiceName == strRqLink)
										{
											int rscSubNameIndex = 1;
											foreach (XmlNode NodeRscData in NodeRscDatas)
											{
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;

												// Example: a service with Data A, B and C fills the
												// existing DataLink with A and Subname 1, then
												// appends new DataLinks B and C with Subnames 2 and
												// 3.
												if (rscSubNameIndex == 1)
												{
													// On renseigne la variable existante
													XmlNode NodeRscDataCategory = NodeRscData.SelectSingleNode("Category");
													if (NodeRscDataCategory != null)
													{
														XmlNode NewElem = NodeRscDataCategory.Clone();
														NodeLabelDataLink.AppendChild(xmlLabel.ImportNode(NewElem, true));
													}
													NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
													NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value = RscDataName;
													NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = strSN;
													NodeLabelDataLink.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(rscSubNameIndex);

													blnTrouve = 1;
												}
												else
												{
													// On ajoute une nouvelle dataLink 
													XmlNode NewElem = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
													// New DataLinks are appended after every existing
													// child of the VariantLink.
													NodeLabelVariantLink.AppendChild(NewElem);

													XmlNode NewSubNameAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
													NewSubNameAttr.Value = System.Convert.ToString(rscSubNameIndex);
													NewElem.Attributes.SetNamedItem(NewSubNameAttr);

													XmlNode NewDDTLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
													NewDDTLinkAttr.Value = RscDataName;
													NewElem.Attributes.SetNamedItem(NewDDTLinkAttr);

													XmlNode NewDDTRQLinkAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
													NewDDTRQLinkAttr.Value = RscServiceName;
													NewElem.Attributes.SetNamedItem(NewDDTRQLinkAttr);

													XmlNode NewSNAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
													NewSNAttr.Value = strSN;
													NewElem.Attributes.SetNamedItem(NewSNAttr);

													XmlNode NewDefaultValAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
													NewDefaultValAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewDefaultValAttr);

													XmlNode NewOperatorAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Operator", null);
													NewOperatorAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewOperatorAttr);

													XmlNode NewConstraintAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
													NewConstraintAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewConstraintAttr);

													XmlNode NewConformityAttr = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
													NewConformityAttr.Value = "";
													NewElem.Attributes.SetNamedItem(NewConformityAttr);

													XmlNode RscDataCategory = NodeRscData.SelectSingleNode("Category");
													if (RscDataCategory != null)
													{
														// The Category is selected again for the clone; it
														// is the same node as RscDataCategory.
														XmlNode RscDataCategoryClone = NodeRscData.SelectSingleNode("Category").Clone();
														if (RscDataCategoryClone != null)
															NewElem.AppendChild(xmlLabel.ImportNode(RscDataCategoryClone, true));
													}
												}
												rscSubNameIndex++;
											}
										}
									}
								}
							}
						}
					}
				}
				// strSN is the OdxRef of the last Data of the last matched service in the label.
				if (blnTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}

		/// <summary>
		/// Extended pass (non-flat). For each DataLink, the first service named DDTRQLink supplies
		/// its first Data only; Subname is always "1". A matching service must have at least one
		/// Data.
		/// </summary>
		private static void LabelLinkExtended(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String type, String NomVariantDDT, String NomVariantODX, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Each label is processed on its own and gets one log line at the end.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// As in the other non-flat passes, an empty DDTVariant is filled from
						// EVariantName before the comparison.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							int pubSubNameIndex = 0;
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								pubSubNameIndex++;
								// blnTrouve is reset per DataLink, so the log line reflects the
								// last DataLink of the label.
								blnTrouve = 0;
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									if (blnTrouve == 0)
									{
										String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
										// SelectSingleNode gives the service's first Data; any
										// further Data of the service are ignored by this pass.
										XmlNode NodeRscDatas = NodeRsc0.SelectSingleNode("Data");
										if (RscServiceName == strRqLink)
										{
											strSN = NodeRscDatas.Attributes.GetNamedItem("OdxRef").Value;

											String RscDataName = NodeRscDatas.Attributes.GetNamedItem("Name").Value;
											XmlNode NodeRscDataCategory = NodeRscDatas.SelectSingleNode("Category");
											if (NodeRscDataCategory != null)
											{
												XmlNode NewElem = NodeRscDataCategory.Clone();
												NodeLabelDataLink.AppendChild(xmlLabel.ImportNode(NewElem, true));
											}
											NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
											NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value = RscDataName;
											NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = strSN;
											// Subname is "1" on every linked DataLink, e.g. three
											// DataLinks each matched to a different service all
											// get "1".
											NodeLabelDataLink.Attributes.GetNamedItem("Subname").Value = "1";

											blnTrouve = 1;

										}
									}
								}
							}
						}
					}
				}
				// The log reports the OdxRef of the last linked DataLink, or KO when the last
				// DataLink found no service.
				if (blnTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}

		/// <summary>
		/// Snapshot pass. Services are found by data name alone; the normalised request link is
		/// computed but not used in the match. The first service holding the name wins, and
		/// DDTRQLink is rewritten with a "DataRead." prefix.
		/// </summary>
		private static void LabelLinkSnapshot(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String type, String NomVariantDDT, String NomVariantODX, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Each label is processed on its own and gets one log line at the end.
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				int blnTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// As in the other non-flat passes, an empty DDTVariant is filled from
						// EVariantName before the comparison.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							int pubSubNameIndex = 0;
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								pubSubNameIndex++;
								blnTrouve = 0;
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strRqLink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								// Here "DataRead." is dropped before the "|22" cut, and the cut
								// uses the last "|22", e.g. "SRV|22A|22B" keeps "SRV|22A".
								if (strRqLink.Contains("DataRead."))
								{
									strRqLink = strRqLink.Substring(9);
								}
								if (strRqLink.Contains("|22"))
								{
									strRqLink = strRqLink.Substring(0, strRqLink.LastIndexOf("|22"));
								}
								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									if (blnTrouve == 0)
									{
										String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
										XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
										// Within the first service holding the name, every Data
										// with that name is applied, so a repeated name overwrites
										// SN again and appends another Category.
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											if (RscDataName == strRsc)
											{
												String strODXRef = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												XmlNode NodeRscDataCategory = NodeRscData.SelectSingleNode("Category");
												if (NodeRscDataCategory != null)
												{
													XmlNode NewElem = NodeRscDataCategory.Clone();
													NodeLabelDataLink.AppendChild(xmlLabel.ImportNode(NewElem, true));
												}

												NodeLabelDataLink.Attributes.GetNamedItem("SN").Value = strODXRef;
												// DDTRQLink is rebuilt with the prefix, e.g. service
												// "SRV" gives "DataRead.SRV", whatever the attribute
												// held before.
												NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value = "DataRead." + RscServiceName;
												// Subname is the DataLink's 1-based position within
												// its VariantLink.
												NodeLabelDataLink.Attributes.GetNamedItem("Subname").Value = System.Convert.ToString(pubSubNameIndex);
												strSN = strODXRef;

												blnTrouve = 1;

											}
										}
									}
								}
							}
						}
					}
				}
				if (blnTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}

		/// <summary>
		/// Non-flat write pass. Only the first DataLink of a matched VariantLink is linked. When
		/// the matching service holds more than one Data, the service is also recorded as a Request
		/// label so its other parameters are kept alongside this label.
		/// </summary>
		private static void LabelLinkWrite(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String typeLabel, String NomVariantDDT, String NomVariantODX, XmlNodeList Lb_Request, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// The label root must be LabelsFile with a Labels child; otherwise ndLabels is null
			// and the Fault lookup throws.
			XmlNode ndLabels = xmlLabel.SelectSingleNode("LabelsFile/Labels");
			// The Fault section is used only as an anchor: a new Request section goes right after
			// it, or at the end of Labels when there is no Fault.
			XmlNode ndLabelsFault = ndLabels.SelectSingleNode("Fault");
			int pubTrouve = 0;
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				// Re-queried per label because an earlier label in this loop may already have
				// created the Request section. Lb_Request arguments passed in are ignored.
				Lb_Request = xmlLabel.SelectNodes("LabelsFile/Labels/Request");
				pubTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// Cas d'erreur : pas de valeur dans NomVariantDDT
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						// Main passes "Write" as typeLabel, so SN, not SNWrite, is the attribute
						// filled from there.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							// A matched VariantLink must have at least one DataLink, or the
							// attribute reads below throw.
							XmlNode NodeLabelDataLinks = NodeLabelVariantLink.SelectSingleNode("DataLink");
							// Only the first DataLink's DDTLink and DDTRQLink are read; other
							// DataLinks of the VariantLink are not linked by this pass.
							String strRsc = NodeLabelDataLinks.Attributes.GetNamedItem("DDTLink").Value;
							String strRqLink = NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value;
							foreach (XmlNode NodeRsc0 in NodeRsc)
							{
								String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
								XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
								// pubTrouve is reset per label but not per VariantLink, so after
								// the first match no further services or VariantLinks of this
								// label are linked.
								if ((strRsc != "") && (pubTrouve == 0))
									foreach (XmlNode NodeRscData in NodeRscDatas)
									{

										// Cas d'une variable avec rootine de Request order
										String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
										// strVerifService depends only on the request link, e.g.
										// "ABCDEFGHIJSRV" gives "SRV", and is recomputed for each
										// Data.
										String strVerifService = "";
										// Request links longer than ten characters lose their
										// first ten before comparison with the service name.
										// Shorter values give an empty string, which matches only
										// an unnamed service.
										if (strRqLink.Length > 10)
											strVerifService = strRqLink.Substring(10);
										// Both the data name and the trimmed request link must
										// match for this branch; the branch further below handles
										// an empty request link.
										if ((RscDataName == strRsc) && (RscServiceName == strVerifService))
										{
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
											// A service with one Data links directly. A service
											// with several Data also links here, and its Data set
											// is mirrored into a Request label.
											if (NodeRscDatas.Count > 1)
											{
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												XmlNode NodeRscDataCategory = NodeRscData.SelectSingleNode("Category");
												// For a multi-Data service the label's own Category
												// is copied only for non-"DCal" labels.
												if (NodeRscDataCategory != null && typeLabel != "DCal")
												{
													XmlNode NewElem = NodeRscDataCategory.Clone();
													NodeLabelDataLinks.AppendChild(xmlLabel.ImportNode(NewElem, true));
												}
												if (typeLabel == "DCal")
													NodeLabelDataLinks.Attributes.GetNamedItem("SNWrite").Value = strSN;
												else
													NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value = strSN;
												// DDTRQLink is replaced by the matched service name
												// and Subname is fixed at "1" for the label's
												// DataLink.
												NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
												NodeLabelDataLinks.Attributes.GetNamedItem("Subname").Value = "1";
												pubTrouve = 1;
												// First Request label in the file: it is always
												// named "RQ0001" and its Description holds the
												// service name. Its DataLink list follows the
												// service's Data order with Subnames 1, 2, 3 …
												if (Lb_Request.Count == 0)
												{
													XmlNode ndLabelRqLink = xmlLabel.CreateNode(XmlNodeType.Element, "Request", null);
													if (ndLabelsFault != null)
														ndLabels.InsertAfter(ndLabelRqLink, ndLabelsFault);
													else
														ndLabels.AppendChild(ndLabelRqLink);

													XmlNode ndLabelRqLinkContent = xmlLabel.CreateNode(XmlNodeType.Element, "Label", null);
													ndLabelRqLink.AppendChild(ndLabelRqLinkContent);

													XmlNode ndLabelRqLinkContentName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Name", null);
													ndLabelRqLinkContentName.Value = "RQ0001";
													ndLabelRqLinkContent.Attributes.SetNamedItem(ndLabelRqLinkContentName);

													XmlNode ndLabelRqLinkContentDesc = xmlLabel.CreateNode(XmlNodeType.Attribute, "Description", null);
													ndLabelRqLinkContentDesc.Value = RscServiceName;
													ndLabelRqLinkContent.Attributes.SetNamedItem(ndLabelRqLinkContentDesc);

													XmlNode ndLabelRqLinkContentVariants = xmlLabel.CreateNode(XmlNodeType.Element, "Variants", null);
													ndLabelRqLinkContent.AppendChild(ndLabelRqLinkContentVariants);

													XmlNode ndLabelRqLinkContentVariantsVariantLink = xmlLabel.CreateNode(XmlNodeType.Element, "VariantLink", null);
													ndLabelRqLinkContentVariants.AppendChild(ndLabelRqLinkContentVariantsVariantLink);

													XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrDDT = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
													ndLabelRqLinkContentVariantsVariantLinkAttrDDT.Value = NomVariantDDT;
													ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrDDT);

													XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrODX = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
													ndLabelRqLinkContentVariantsVariantLinkAttrODX.Value = NomVariantODX;
													ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrODX);

													// Subnames of the Request label's DataLinks follow
													// the Data order of the service, starting at 1.
													int i = 1;
													foreach (XmlNode FonctionData in NodeRscDatas)
													{
														String FcdataName = FonctionData.Attributes.GetNamedItem("Name").Value;
														String FcdataOdxRef = FonctionData.Attributes.GetNamedItem("OdxRef").Value;

														XmlNode ndChild = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
														ndLabelRqLinkContentVariantsVariantLink.AppendChild(ndChild);
														XmlNode nlChildSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
														nlChildSubName.Value = System.Convert.ToString(i);
														ndChild.Attributes.SetNamedItem(nlChildSubName);
														i++;

														// Attributes are created without values and filled
														// by the branch below, so each DataLink gets the
														// same eight attributes in the same order.
														XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
														ndChild.Attributes.SetNamedItem(nlLabelLink);

														XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
														ndChild.Attributes.SetNamedItem(nlDDTLink);

														XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
														ndChild.Attributes.SetNamedItem(nlDDTRqLink);

														XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
														ndChild.Attributes.SetNamedItem(nlSN);

														XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
														ndChild.Attributes.SetNamedItem(nlDefaultValue);

														XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
														ndChild.Attributes.SetNamedItem(nlConstraints);

														XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
														ndChild.Attributes.SetNamedItem(nlConformity);

														// The Data this label stands for is recorded as a
														// back-reference (LabelLink = label name, other
														// fields empty). Every other Data keeps its own
														// name, service and reference.
														if (FcdataName == strRsc)
														{
															// The Data this label stands for points back through
															// LabelLink, with its own name, service and
															// reference left empty.
															nlLabelLink.Value = NameLabel;

															nlDDTLink.Value = "";

															nlDDTRqLink.Value = "";

															nlSN.Value = "";
															// strSN follows the last Data processed, so the
															// logged "SN=" value is that of the service's last
															// Data, or empty if the label's own Data came last.
															strSN = "";
															nlDefaultValue.Value = "";

															nlConstraints.Value = "";

															nlConformity.Value = "";
														}
														else
														{
															nlLabelLink.Value = "";

															nlDDTLink.Value = FcdataName;

															nlDDTRqLink.Value = RscServiceName;

															nlSN.Value = FcdataOdxRef;
															strSN = FcdataOdxRef;
															nlDefaultValue.Value = "";

															nlConstraints.Value = "";

															nlConformity.Value = "";
															XmlNode ndDataLinkCategory = FonctionData.SelectSingleNode("Category");
															if (ndDataLinkCategory != null)
															{
																XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
																ndChild.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
															}
														}
													}
												}
												else
												{
													Boolean blnTrouveTestLabel = false;
													// An existing Request label is recognised by its
													// Description equal to the service name, not by its
													// RQ number.
													XmlNodeList nlLabelRqLink = xmlLabel.SelectNodes("LabelsFile/Labels/Request/Label");

													foreach (XmlNode ndLabelRqLinkRead in nlLabelRqLink)
													{
														String LabelRqLinkReadName = ndLabelRqLinkRead.Attributes.GetNamedItem("Name").Value;
														String LabelRqLinkReadDesc = ndLabelRqLinkRead.Attributes.GetNamedItem("Description").Value;
														// Description is compared exactly with the service
														// name; with no break, every Request label carrying
														// this Description is updated.
														if (LabelRqLinkReadDesc == RscServiceName)
														{
															blnTrouveTestLabel = true;
															Boolean blnTrouveTestLabelVariant = false;
															XmlNodeList nlLabelRqLinkVariant = ndLabelRqLinkRead.SelectNodes("Variants/VariantLink");
															XmlNode ndLabelRqLinkReadVariants = ndLabelRqLinkRead.SelectSingleNode("Variants");
															foreach (XmlNode ndLabelRqLinkVariant in nlLabelRqLinkVariant)
															{
																String ndLabelRqLinkVariantDDT = ndLabelRqLinkVariant.Attributes.GetNamedItem("DDTVariant").Value;
																if (ndLabelRqLinkVariantDDT == NomVariantDDT)
																{
																	blnTrouveTestLabelVariant = true;
																	XmlNodeList nlLabelRqLinkVariantlink = ndLabelRqLinkVariant.SelectNodes("DataLink");
																	// SousLink is the 1-based position of the DataLink
																	// within that Request VariantLink and becomes its
																	// Subname when rebuilt.
																	int SousLink = 1;
																	foreach (XmlNode ndLabelRqLinkVariantLink in nlLabelRqLinkVariantlink)
																	{
																		String ndLabelRqLinkVariantLinkDDTLink = ndLabelRqLinkVariantLink.Attributes.GetNamedItem("DDTLink").Value;
																		if (ndLabelRqLinkVariantLinkDDTLink == strRsc)
																		{
																			// RemoveAll clears all attributes and children,
																			// including any Category. The entry is then rebuilt
																			// as a back-reference to this label, with its
																			// position as Subname.
																			ndLabelRqLinkVariantLink.RemoveAll();

																			XmlNode ndLabelReqSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
																			ndLabelReqSubName.Value = System.Convert.ToString(SousLink);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(ndLabelReqSubName);

																			XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlLabelLink);

																			XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlDDTLink);

																			XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlDDTRqLink);

																			XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlSN);

																			XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlDefaultValue);

																			XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlConstraints);

																			XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlConformity);

																			nlLabelLink.Value = NameLabel;
																			nlDDTLink.Value = "";
																			nlDDTRqLink.Value = "";
																			nlSN.Value = "";
																			strSN = "";
																			nlDefaultValue.Value = "";
																			nlConstraints.Value = "";
																			nlConformity.Value = "";

																		}
																		// SousLink advances for every DataLink, matched or
																		// not, so positions stay aligned with the existing
																		// order.
																		SousLink++;
																	}
																}
															}
															// The Request label exists but has no VariantLink
															// for this variant, so one is added with the full
															// Data list.
															if (!blnTrouveTestLabelVariant)
															{
																XmlNode ndLabelRqLinkContentVariantsVariantLink = xmlLabel.CreateNode(XmlNodeType.Element, "VariantLink", null);
																ndLabelRqLinkReadVariants.AppendChild(ndLabelRqLinkContentVariantsVariantLink);

																XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrDDT = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
																ndLabelRqLinkContentVariantsVariantLinkAttrDDT.Value = NomVariantDDT;
																ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrDDT);

																XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrODX = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
																ndLabelRqLinkContentVariantsVariantLinkAttrODX.Value = NomVariantODX;
																ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrODX);

																int i = 1;
																// The added VariantLink lists every Data of the
																// service in order, built as in the first-label
																// case.
																foreach (XmlNode FonctionData in NodeRscDatas)
																{
																	String FcdataName = FonctionData.Attributes.GetNamedItem("Name").Value;
																	String FcdataOdxRef = FonctionData.Attributes.GetNamedItem("OdxRef").Value;

																	XmlNode ndChild = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
																	ndLabelRqLinkContentVariantsVariantLink.AppendChild(ndChild);
																	XmlNode nlChildSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
																	nlChildSubName.Value = System.Convert.ToString(i);
																	ndChild.Attributes.SetNamedItem(nlChildSubName);
																	i++;

																	XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
																	ndChild.Attributes.SetNamedItem(nlLabelLink);

																	XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
																	ndChild.Attributes.SetNamedItem(nlDDTLink);

																	XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
																	ndChild.Attributes.SetNamedItem(nlDDTRqLink);

																	XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
																	ndChild.Attributes.SetNamedItem(nlSN);

																	XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
																	ndChild.Attributes.SetNamedItem(nlDefaultValue);

																	XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
																	ndChild.Attributes.SetNamedItem(nlConstraints);

																	XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
																	ndChild.Attributes.SetNamedItem(nlConformity);

																	if (FcdataName == strRsc)
																	{
																		nlLabelLink.Value = NameLabel;

																		nlDDTLink.Value = "";

																		nlDDTRqLink.Value = "";

																		nlSN.Value = "";
																		strSN = "";
																		nlDefaultValue.Value = "";

																		nlConstraints.Value = "";

																		nlConformity.Value = "";
																	}
																	else
																	{
																		nlLabelLink.Value = "";

																		nlDDTLink.Value = FcdataName;

																		nlDDTRqLink.Value = RscServiceName;

																		nlSN.Value = FcdataOdxRef;
																		strSN = FcdataOdxRef;
																		nlDefaultValue.Value = "";

																		nlConstraints.Value = "";

																		nlConformity.Value = "";
																		XmlNode ndDataLinkCategory = FonctionData.SelectSingleNode("Category");
																		// In this branch Category copying is skipped for
																		// "DCal" labels; the first-label branch above copies
																		// it for every type.
																		if (ndDataLinkCategory != null && typeLabel != "DCal")
																		{
																			XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
																			ndChild.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
																		}
																	}
																}
															}
														}
													}
													// No Request label for this service yet, so a new
													// one is numbered after the current count, padded to
													// four digits, e.g. three existing labels give
													// "RQ0004". The number is based on the count, so it
													// can repeat an existing name if earlier ones were
													// not numbered consecutively.
													if (!blnTrouveTestLabel)
													{
														// Relies on a Request section already existing. This
														// branch is reached only when Lb_Request was
														// non-empty for this label.
														XmlNode nlLabelRqLinkContent = ndLabels.SelectSingleNode("Request");

														XmlNode nlLabelRqLinkContentVariantsReadName = xmlLabel.CreateNode(XmlNodeType.Element, "Label", null);
														nlLabelRqLinkContent.AppendChild(nlLabelRqLinkContentVariantsReadName);

														XmlNode nlLabelRqLinkContentVariantsReadAttrName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Name", null);
														String labelRqCount = System.Convert.ToString(nlLabelRqLink.Count + 1);
														for (int k = labelRqCount.Length; k < 4; k++)
															labelRqCount = "0" + labelRqCount;
														nlLabelRqLinkContentVariantsReadAttrName.Value = "RQ" + labelRqCount;
														nlLabelRqLinkContentVariantsReadName.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadAttrName);

														XmlNode nlLabelRqLinkContentVariantsReadAttrDescription = xmlLabel.CreateNode(XmlNodeType.Attribute, "Description", null);
														nlLabelRqLinkContentVariantsReadAttrDescription.Value = RscServiceName;
														nlLabelRqLinkContentVariantsReadName.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadAttrDescription);

														XmlNode nlLabelRqLinkContentVariantsRead = xmlLabel.CreateNode(XmlNodeType.Element, "Variants", null);
														nlLabelRqLinkContentVariantsReadName.AppendChild(nlLabelRqLinkContentVariantsRead);

														XmlNode nlLabelRqLinkContentVariantsReadVL = xmlLabel.CreateNode(XmlNodeType.Element, "VariantLink", null);
														nlLabelRqLinkContentVariantsRead.AppendChild(nlLabelRqLinkContentVariantsReadVL);
														
														XmlNode nlLabelRqLinkContentVariantsReadVLAttrDDT = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
														nlLabelRqLinkContentVariantsReadVLAttrDDT.Value = NomVariantDDT;
														nlLabelRqLinkContentVariantsReadVL.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadVLAttrDDT);

														XmlNode nlLabelRqLinkContentVariantsReadVLAttrODX = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
														nlLabelRqLinkContentVariantsReadVLAttrODX.Value = NomVariantODX;
														nlLabelRqLinkContentVariantsReadVL.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadVLAttrODX);

														int i = 1;
														foreach (XmlNode FonctionData in NodeRscDatas)
														{
															String FcdataName = FonctionData.Attributes.GetNamedItem("Name").Value;
															String FcdataOdxRef = FonctionData.Attributes.GetNamedItem("OdxRef").Value;

															XmlNode ndChild = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
															nlLabelRqLinkContentVariantsReadVL.AppendChild(ndChild);
															XmlNode nlChildSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
															nlChildSubName.Value = System.Convert.ToString(i);
															ndChild.Attributes.SetNamedItem(nlChildSubName);
															i++;

															XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
															ndChild.Attributes.SetNamedItem(nlLabelLink);

															XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
															ndChild.Attributes.SetNamedItem(nlDDTLink);

															XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
															ndChild.Attributes.SetNamedItem(nlDDTRqLink);

															XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
															ndChild.Attributes.SetNamedItem(nlSN);

															XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
															ndChild.Attributes.SetNamedItem(nlDefaultValue);

															XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
															ndChild.Attributes.SetNamedItem(nlConstraints);

															XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
															ndChild.Attributes.SetNamedItem(nlConformity);

															if (FcdataName == strRsc)
															{
																nlLabelLink.Value = NameLabel;

																nlDDTLink.Value = "";

																nlDDTRqLink.Value = "";

																nlSN.Value = "";
																strSN = "";
																nlDefaultValue.Value = "";

																nlConstraints.Value = "";

																nlConformity.Value = "";
															}
															else
															{
																nlLabelLink.Value = "";

																nlDDTLink.Value = FcdataName;

																nlDDTRqLink.Value = RscServiceName;

																nlSN.Value = FcdataOdxRef;
																strSN = FcdataOdxRef;
																
																nlDefaultValue.Value = "";

																nlConstraints.Value = "";

																nlConformity.Value = "";
																XmlNode ndDataLinkCategory = FonctionData.SelectSingleNode("Category");
																if (ndDataLinkCategory != null && typeLabel != "DCal")
																{
																	XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
																	ndChild.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
																}
															}
														}
													}
												}
											}
											else
											{
												// Single-Data service: SN and Subname are set and
												// DDTRQLink keeps its original value, while the
												// multi-Data case above replaces it with the service
												// name.
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												XmlNode NodeRscDataCategory = NodeRscData.SelectSingleNode("Category");
												if (NodeRscDataCategory != null)
												{
													XmlNode NewElem = NodeRscDataCategory.Clone();
													NodeLabelDataLinks.AppendChild(xmlLabel.ImportNode(NewElem, true));
												}
												if (typeLabel == "DCal")
													NodeLabelDataLinks.Attributes.GetNamedItem("SNWrite").Value = strSN;
												else
													NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value = strSN;
												NodeLabelDataLinks.Attributes.GetNamedItem("Subname").Value = "1";

											}
											pubTrouve = 1;
										}
										else if ((RscDataName == strRsc) & (strRqLink == ""))
										{
											// Handles a label DataLink with an empty DDTRQLink:
											// the first service holding a Data of that name links
											// it, with the same effects as the branch above.
											strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
											if (NodeRscDatas.Count > 1)
											{
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												XmlNode NodeRscDataCategory = NodeRscData.SelectSingleNode("Category");
												if (NodeRscDataCategory != null && typeLabel != "DCal")
												{
													XmlNode NewElem = NodeRscDataCategory.Clone();
													NodeLabelDataLinks.AppendChild(xmlLabel.ImportNode(NewElem, true));
												}
												if (typeLabel == "DCal")
													NodeLabelDataLinks.Attributes.GetNamedItem("SNWrite").Value = strSN;
												else
													NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value = strSN;
												NodeLabelDataLinks.Attributes.GetNamedItem("DDTRQLink").Value = RscServiceName;
												NodeLabelDataLinks.Attributes.GetNamedItem("Subname").Value = "1";
												pubTrouve = 1;
												if (Lb_Request.Count == 0)
												{
													XmlNode ndLabelRqLink = xmlLabel.CreateNode(XmlNodeType.Element, "Request", null);
													if (ndLabelsFault != null)
														ndLabels.InsertAfter(ndLabelRqLink, ndLabelsFault);
													else
														ndLabels.AppendChild(ndLabelRqLink);

													XmlNode ndLabelRqLinkContent = xmlLabel.CreateNode(XmlNodeType.Element, "Label", null);
													ndLabelRqLink.AppendChild(ndLabelRqLinkContent);

													XmlNode ndLabelRqLinkContentName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Name", null);
													ndLabelRqLinkContentName.Value = "RQ0001";
													ndLabelRqLinkContent.Attributes.SetNamedItem(ndLabelRqLinkContentName);

													XmlNode ndLabelRqLinkContentDesc = xmlLabel.CreateNode(XmlNodeType.Attribute, "Description", null);
													ndLabelRqLinkContentDesc.Value = RscServiceName;
													ndLabelRqLinkContent.Attributes.SetNamedItem(ndLabelRqLinkContentDesc);

													XmlNode ndLabelRqLinkContentVariants = xmlLabel.CreateNode(XmlNodeType.Element, "Variants", null);
													ndLabelRqLinkContent.AppendChild(ndLabelRqLinkContentVariants);

													XmlNode ndLabelRqLinkContentVariantsVariantLink = xmlLabel.CreateNode(XmlNodeType.Element, "VariantLink", null);
													ndLabelRqLinkContentVariants.AppendChild(ndLabelRqLinkContentVariantsVariantLink);

													XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrDDT = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
													ndLabelRqLinkContentVariantsVariantLinkAttrDDT.Value = NomVariantDDT;
													ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrDDT);

													XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrODX = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
													ndLabelRqLinkContentVariantsVariantLinkAttrODX.Value = NomVariantODX;
													ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrODX);

													int i = 1;
													foreach (XmlNode FonctionData in NodeRscDatas)
													{
														String FcdataName = FonctionData.Attributes.GetNamedItem("Name").Value;
														String FcdataOdxRef = FonctionData.Attributes.GetNamedItem("OdxRef").Value;

														XmlNode ndChild = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
														ndLabelRqLinkContentVariantsVariantLink.AppendChild(ndChild);
														XmlNode nlChildSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
														nlChildSubName.Value = System.Convert.ToString(i);
														ndChild.Attributes.SetNamedItem(nlChildSubName);
														i++;

														XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
														ndChild.Attributes.SetNamedItem(nlLabelLink);

														XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
														ndChild.Attributes.SetNamedItem(nlDDTLink);

														XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
														ndChild.Attributes.SetNamedItem(nlDDTRqLink);

														XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
														ndChild.Attributes.SetNamedItem(nlSN);

														XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
														ndChild.Attributes.SetNamedItem(nlDefaultValue);

														XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
														ndChild.Attributes.SetNamedItem(nlConstraints);

														XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
														ndChild.Attributes.SetNamedItem(nlConformity);

														if (FcdataName == strRsc)
														{
															nlLabelLink.Value = NameLabel;

															nlDDTLink.Value = "";

															nlDDTRqLink.Value = "";

															nlSN.Value = "";
															strSN = "";
															nlDefaultValue.Value = "";

															nlConstraints.Value = "";

															nlConformity.Value = "";
														}
														else
														{
															nlLabelLink.Value = "";

															nlDDTLink.Value = FcdataName;

															nlDDTRqLink.Value = RscServiceName;

															nlSN.Value = FcdataOdxRef;
															strSN = FcdataOdxRef;
															nlDefaultValue.Value = "";

															nlConstraints.Value = "";

															nlConformity.Value = "";
															XmlNode ndDataLinkCategory = FonctionData.SelectSingleNode("Category");
															if (ndDataLinkCategory != null && typeLabel != "DCal")
															{
																XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
																ndChild.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
															}
														}
													}
												}
												else
												{
													Boolean blnTrouveTestLabel = false;
													// Same search as in the branch above: existing
													// Request labels are recognised by a Description
													// equal to the service name.
													XmlNodeList nlLabelRqLink = xmlLabel.SelectNodes("LabelsFile/Labels/Request/Label");
													foreach (XmlNode ndLabelRqLinkRead in nlLabelRqLink)
													{
														String LabelRqLinkReadName = ndLabelRqLinkRead.Attributes.GetNamedItem("Name").Value;
														String LabelRqLinkReadDesc = ndLabelRqLinkRead.Attributes.GetNamedItem("Description").Value;
														if (LabelRqLinkReadDesc == RscServiceName)
														{
															blnTrouveTestLabel = true;
															Boolean blnTrouveTestLabelVariant = false;
															XmlNodeList nlLabelRqLinkVariant = ndLabelRqLinkRead.SelectNodes("Variants/VariantLink");
															XmlNode ndLabelRqLinkReadVariants = ndLabelRqLinkRead.SelectSingleNode("Variants");
															foreach (XmlNode ndLabelRqLinkVariant in nlLabelRqLinkVariant)
															{
																String ndLabelRqLinkVariantDDT = ndLabelRqLinkVariant.Attributes.GetNamedItem("DDTVariant").Value;
																if (ndLabelRqLinkVariantDDT == NomVariantDDT)
																{
																	blnTrouveTestLabelVariant = true;
																	XmlNodeList nlLabelRqLinkVariantlink = ndLabelRqLinkVariant.SelectNodes("DataLink");
																	int SousLink = 1;
																	foreach (XmlNode ndLabelRqLinkVariantLink in nlLabelRqLinkVariantlink)
																	{
																		String ndLabelRqLinkVariantLinkDDTLink = ndLabelRqLinkVariantLink.Attributes.GetNamedItem("DDTLink").Value;
																		if (ndLabelRqLinkVariantLinkDDTLink == strRsc)
																		{
																			// As above, the matching entry is cleared and
																			// rebuilt as a back-reference to this label, with
																			// its position as Subname.
																			ndLabelRqLinkVariantLink.RemoveAll();

																			XmlNode ndLabelReqSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
																			ndLabelReqSubName.Value = System.Convert.ToString(SousLink);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(ndLabelReqSubName);

																			XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlLabelLink);

																			XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlDDTLink);

																			XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlDDTRqLink);

																			XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlSN);

																			XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlDefaultValue);

																			XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlConstraints);

																			XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
																			ndLabelRqLinkVariantLink.Attributes.SetNamedItem(nlConformity);

																			nlLabelLink.Value = NameLabel;
																			nlDDTLink.Value = "";
																			nlDDTRqLink.Value = "";
																			nlSN.Value = "";
																			strSN = "";
																			nlDefaultValue.Value = "";
																			nlConstraints.Value = "";
																			nlConformity.Value = "";

																		}
																		SousLink++;
																	}
																}
															}
															if (!blnTrouveTestLabelVariant)
															{
																XmlNode ndLabelRqLinkContentVariantsVariantLink = xmlLabel.CreateNode(XmlNodeType.Element, "VariantLink", null);
																ndLabelRqLinkReadVariants.AppendChild(ndLabelRqLinkContentVariantsVariantLink);

																XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrDDT = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
																ndLabelRqLinkContentVariantsVariantLinkAttrDDT.Value = NomVariantDDT;
																ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrDDT);

																XmlNode ndLabelRqLinkContentVariantsVariantLinkAttrODX = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
																ndLabelRqLinkContentVariantsVariantLinkAttrODX.Value = NomVariantODX;
																ndLabelRqLinkContentVariantsVariantLink.Attributes.SetNamedItem(ndLabelRqLinkContentVariantsVariantLinkAttrODX);

																int i = 1;
																foreach (XmlNode FonctionData in NodeRscDatas)
																{
																	String FcdataName = FonctionData.Attributes.GetNamedItem("Name").Value;
																	String FcdataOdxRef = FonctionData.Attributes.GetNamedItem("OdxRef").Value;

																	XmlNode ndChild = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
																	ndLabelRqLinkContentVariantsVariantLink.AppendChild(ndChild);
																	XmlNode nlChildSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
																	nlChildSubName.Value = System.Convert.ToString(i);
																	ndChild.Attributes.SetNamedItem(nlChildSubName);
																	i++;

																	XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
																	ndChild.Attributes.SetNamedItem(nlLabelLink);

																	XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
																	ndChild.Attributes.SetNamedItem(nlDDTLink);

																	XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
																	ndChild.Attributes.SetNamedItem(nlDDTRqLink);

																	XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
																	ndChild.Attributes.SetNamedItem(nlSN);

																	XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
																	ndChild.Attributes.SetNamedItem(nlDefaultValue);

																	XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
																	ndChild.Attributes.SetNamedItem(nlConstraints);

																	XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
																	ndChild.Attributes.SetNamedItem(nlConformity);

																	if (FcdataName == strRsc)
																	{
																		nlLabelLink.Value = NameLabel;

																		nlDDTLink.Value = "";

																		nlDDTRqLink.Value = "";

																		nlSN.Value = "";
																		strSN = "";
																		nlDefaultValue.Value = "";

																		nlConstraints.Value = "";

																		nlConformity.Value = "";
																	}
																	else
																	{
																		nlLabelLink.Value = "";

																		nlDDTLink.Value = FcdataName;

																		nlDDTRqLink.Value = RscServiceName;

																		nlSN.Value = FcdataOdxRef;
																		strSN = FcdataOdxRef;
																		nlDefaultValue.Value = "";

																		nlConstraints.Value = "";

																		nlConformity.Value = "";
																		XmlNode ndDataLinkCategory = FonctionData.SelectSingleNode("Category");
																		if (ndDataLinkCategory != null && typeLabel != "DCal")
																		{
																			XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
																			ndChild.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
																		}
																	}
																}
															}
														}
													}
													if (!blnTrouveTestLabel)
													{
														// Unlike the branch above, this one creates the
														// Request section if it is missing, again placed
														// after Fault when present.
														XmlNode nlLabelRqLinkContent = ndLabels.SelectSingleNode("Request");
														if (nlLabelRqLinkContent == null)
														{
															nlLabelRqLinkContent = xmlLabel.CreateNode(XmlNodeType.Element, "Request", null);
															if (ndLabelsFault != null)
																ndLabels.InsertAfter(nlLabelRqLinkContent, ndLabelsFault);
															else
																ndLabels.AppendChild(nlLabelRqLinkContent);
														}


														XmlNode nlLabelRqLinkContentVariantsReadName = xmlLabel.CreateNode(XmlNodeType.Element, "Label", null);
														nlLabelRqLinkContent.AppendChild(nlLabelRqLinkContentVariantsReadName);

														XmlNode nlLabelRqLinkContentVariantsReadAttrName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Name", null);
														// Same count-based numbering as above, e.g. a
														// freshly created empty Request section gives
														// "RQ0001".
														String labelRqCount = System.Convert.ToString(nlLabelRqLink.Count + 1);
														for (int k = labelRqCount.Length; k < 4; k++)
															labelRqCount = "0" + labelRqCount;
														nlLabelRqLinkContentVariantsReadAttrName.Value = "RQ" + labelRqCount;
														nlLabelRqLinkContentVariantsReadName.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadAttrName);

														XmlNode nlLabelRqLinkContentVariantsReadAttrDescription = xmlLabel.CreateNode(XmlNodeType.Attribute, "Description", null);
														nlLabelRqLinkContentVariantsReadAttrDescription.Value = RscServiceName;
														nlLabelRqLinkContentVariantsReadName.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadAttrDescription);

														XmlNode nlLabelRqLinkContentVariantsRead = xmlLabel.CreateNode(XmlNodeType.Element, "Variants", null);
														nlLabelRqLinkContentVariantsReadName.AppendChild(nlLabelRqLinkContentVariantsRead);

														XmlNode nlLabelRqLinkContentVariantsReadVL = xmlLabel.CreateNode(XmlNodeType.Element, "VariantLink", null);
														nlLabelRqLinkContentVariantsRead.AppendChild(nlLabelRqLinkContentVariantsReadVL);

														XmlNode nlLabelRqLinkContentVariantsReadVLAttrDDT = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTVariant", null);
														nlLabelRqLinkContentVariantsReadVLAttrDDT.Value = NomVariantDDT;
														nlLabelRqLinkContentVariantsReadVL.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadVLAttrDDT);

														XmlNode nlLabelRqLinkContentVariantsReadVLAttrODX = xmlLabel.CreateNode(XmlNodeType.Attribute, "EVariantName", null);
														nlLabelRqLinkContentVariantsReadVLAttrODX.Value = NomVariantODX;
														nlLabelRqLinkContentVariantsReadVL.Attributes.SetNamedItem(nlLabelRqLinkContentVariantsReadVLAttrODX);

														int i = 1;
														foreach (XmlNode FonctionData in NodeRscDatas)
														{
															String FcdataName = FonctionData.Attributes.GetNamedItem("Name").Value;
															String FcdataOdxRef = FonctionData.Attributes.GetNamedItem("OdxRef").Value;

															XmlNode ndChild = xmlLabel.CreateNode(XmlNodeType.Element, "DataLink", null);
															nlLabelRqLinkContentVariantsReadVL.AppendChild(ndChild);
															XmlNode nlChildSubName = xmlLabel.CreateNode(XmlNodeType.Attribute, "Subname", null);
															nlChildSubName.Value = System.Convert.ToString(i);
															ndChild.Attributes.SetNamedItem(nlChildSubName);
															i++;

															XmlNode nlLabelLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "LabelLink", null);
															ndChild.Attributes.SetNamedItem(nlLabelLink);

															XmlNode nlDDTLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTLink", null);
															ndChild.Attributes.SetNamedItem(nlDDTLink);

															XmlNode nlDDTRqLink = xmlLabel.CreateNode(XmlNodeType.Attribute, "DDTRQLink", null);
															ndChild.Attributes.SetNamedItem(nlDDTRqLink);

															XmlNode nlSN = xmlLabel.CreateNode(XmlNodeType.Attribute, "SN", null);
															ndChild.Attributes.SetNamedItem(nlSN);

															XmlNode nlDefaultValue = xmlLabel.CreateNode(XmlNodeType.Attribute, "DefaultValue", null);
															ndChild.Attributes.SetNamedItem(nlDefaultValue);

															XmlNode nlConstraints = xmlLabel.CreateNode(XmlNodeType.Attribute, "Constraints", null);
															ndChild.Attributes.SetNamedItem(nlConstraints);

															XmlNode nlConformity = xmlLabel.CreateNode(XmlNodeType.Attribute, "Conformity", null);
															ndChild.Attributes.SetNamedItem(nlConformity);

															if (FcdataName == strRsc)
															{
																nlLabelLink.Value = NameLabel;

																nlDDTLink.Value = "";

																nlDDTRqLink.Value = "";

																nlSN.Value = "";
																strSN = "";
																nlDefaultValue.Value = "";

																nlConstraints.Value = "";

																nlConformity.Value = "";
															}
															else
															{
																nlLabelLink.Value = "";

																nlDDTLink.Value = FcdataName;

																nlDDTRqLink.Value = RscServiceName;

																nlSN.Value = FcdataOdxRef;
																strSN = FcdataOdxRef;

																nlDefaultValue.Value = "";

																nlConstraints.Value = "";

																nlConformity.Value = "";
																XmlNode ndDataLinkCategory = FonctionData.SelectSingleNode("Category");
																if (ndDataLinkCategory != null && typeLabel != "DCal")
																{
																	XmlNode ndNewElemCategory = ndDataLinkCategory.Clone();
																	ndChild.AppendChild(xmlLabel.ImportNode(ndNewElemCategory, true));
																}
															}
														}
													}
												}
											}


											else
											{
												// In this single-Data case, a Category is copied
												// only for non-"DCal" labels, whereas the matching
												// branch above copies it for every type.
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												XmlNode NodeRscDataCategory = NodeRscData.SelectSingleNode("Category");
												if (NodeRscDataCategory != null && typeLabel != "DCal")
												{
													XmlNode NewElem = NodeRscDataCategory.Clone();
													NodeLabelDataLinks.AppendChild(xmlLabel.ImportNode(NewElem, true));
												}
												if (typeLabel == "DCal")
													NodeLabelDataLinks.Attributes.GetNamedItem("SNWrite").Value = strSN;
												else
													NodeLabelDataLinks.Attributes.GetNamedItem("SN").Value = strSN;
												// DDTRQLink is not rewritten in this case, so it
												// stays empty as it was read.
												NodeLabelDataLinks.Attributes.GetNamedItem("Subname").Value = "1";
											}
											pubTrouve = 1;
										}

									}


							}
						}
					}
				}
				// The log reports the last strSN, which may be empty when the label's own Data was
				// the last one mirrored into a Request label.
				if (pubTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}

		/// <summary>
		/// Non-flat DCAL write. Each DataLink with a non-empty DDTLink takes SNWrite from the first
		/// service holding a Data of the same name. Only that service is scanned; within it the
		/// last matching Data wins.
		/// </summary>
		private static void LabelLinkWriteDCal(XmlDocument xmlLabel, XmlNodeList NodeRsc, XmlNodeList NodeLabel, String typeLabel, String NomVariantDDT, String NomVariantODX, XmlNodeList Lb_Request, XmlNode LogNode, System.Xml.XmlDocument LogFile)
		{
			// Links DCAL labels to the non-flat WRITE services; Main runs it after the non-flat
			// DCAL read pass.
			int pubTrouve = 0;
			foreach (XmlNode NodeLb in NodeLabel)
			{
				String strSN = "";
				Lb_Request = xmlLabel.SelectNodes("LabelsFile/Labels/Request");
				pubTrouve = 0;
				String NameLabel = NodeLb.Attributes.GetNamedItem("Name").Value;
				XmlNodeList NodeLabelVariantLinks = NodeLb.SelectNodes("Variants/VariantLink");
				if (NodeLabelVariantLinks.Count > 0)
				{
					foreach (XmlNode NodeLabelVariantLink in NodeLabelVariantLinks)
					{
						// As in the other non-flat passes, an empty DDTVariant is filled from
						// EVariantName before the comparison.
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == "")
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value = NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value;
						}
						if (NodeLabelVariantLink.Attributes.GetNamedItem("DDTVariant").Value == NomVariantDDT)
						{
							NodeLabelVariantLink.Attributes.GetNamedItem("EVariantName").Value = NomVariantODX;
							XmlNodeList NodeLabelDataLinks = NodeLabelVariantLink.SelectNodes("DataLink");
							foreach (XmlNode NodeLabelDataLink in NodeLabelDataLinks)
							{
								// pubTrouve is reset per DataLink, so the log outcome reflects the
								// last DataLink of the label.
								pubTrouve = 0;
								String strRsc = NodeLabelDataLink.Attributes.GetNamedItem("DDTLink").Value;
								String strsn_rqlink = NodeLabelDataLink.Attributes.GetNamedItem("DDTRQLink").Value;
								foreach (XmlNode NodeRsc0 in NodeRsc)
								{
									String RscServiceName = NodeRsc0.Attributes.GetNamedItem("Name").Value;
									XmlNodeList NodeRscDatas = NodeRsc0.SelectNodes("Data");
									// A DataLink with an empty DDTLink is not linked by this pass
									// and leaves pubTrouve at 0.
									if ((strRsc != "") && (pubTrouve == 0))
										foreach (XmlNode NodeRscData in NodeRscDatas)
										{
											String RscDataName = NodeRscData.Attributes.GetNamedItem("Name").Value;
											if (RscDataName == strRsc)
											{
												String strODXRef = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												strSN = NodeRscData.Attributes.GetNamedItem("OdxRef").Value;
												// SNWrite is written whenever a Data matches,
												// replacing any value from the input file;
												// LabelLinkFlatDCALWrite, by contrast, fills only an
												// empty SNWrite.
												NodeLabelDataLink.Attributes.GetNamedItem("SNWrite").Value = strSN;
												pubTrouve = 1;
											}
										}
								}
							}
						}
					}
				}
				// The log line uses the last OdxRef written in the label, while its OK or KO
				// status follows the last DataLink only.
				if (pubTrouve == 0)
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN_KO in Table");
				}
				else
				{
					WriteLog(LogFile, LogNode, NameLabel, "SN=" + strSN);
				}
			}
		}

	}
}
