/*
 * Merges entries from an earlier configuration document into a new one. Register hooks one
 * CollectionUpdate, bound to the configuration/CommTypes/Types/add collection and keyed by Name,
 * to ConfigManager.UpdatePrevious. Update selects the entries in both documents, and
 * MergeNodeLists pairs them by Name. A paired entry has the earlier values written over it, and an
 * unpaired one is copied under Types in the new document. Only the new document is changed.
 */
using System;
using System.Xml;

using Dorbevel.Logger.Objects;


namespace eTuber.Configuration
{
	public static class ConfigurationUpdate
	{
		public static void Register()
		{
			// Joined with slashes, this is an XPath from the document root. The last segment is
			// also the element name given to rebuilt entries.
			string[] collectionPath = {"configuration", "CommTypes", "Types", "add"};
			ConfigManager.UpdatePrevious +=
				new ConfigManager.UpdatePreviousDelegate(new CollectionUpdate(collectionPath, "Name").Update);
		}

		private class CollectionUpdate
		{
			private string[] _collectionPath;
			private string _identificationAttribute;

			public CollectionUpdate(string[] collectionPath, string identificationAttribute)
			{
				_collectionPath = collectionPath;
				_identificationAttribute = identificationAttribute;
			}

			/// <summary>
			/// Matching is on the exact, case-sensitive value, and only the first new entry with
			/// that value is merged. Source entries without the attribute, or with an empty value,
			/// are skipped. Example: source Name="A" Enabled="false" with new Name="A"
			/// Enabled="true" Timeout="5" gives Name="A" Enabled="false" Timeout="5", so attributes
			/// only in the new file stay.
			/// </summary>
			private void MergeNodeLists(XmlNodeList sourceNodes, XmlNodeList newNodes, ref XmlDocument newXml)
			{
				foreach (XmlNode sourceNode in sourceNodes)
				{
					bool found = false;
					if (sourceNode.Attributes[_identificationAttribute] != null)
					{
						string id = sourceNode.Attributes[_identificationAttribute].Value;
						if (!string.IsNullOrEmpty(id))
						{
							foreach (XmlNode newNode in newNodes)
							{
								if ((newNode.Attributes[_identificationAttribute] != null)
									&& (newNode.Attributes[_identificationAttribute].Value == id))
								{
									found = true;
									MergeIdentificationAttribute(sourceNode.Attributes, newNode.Attributes,
										ref newXml);
									// The entry takes every attribute of the earlier file, so the
									// user's values, such as Enabled, are kept.
									MergeAttributeLists(sourceNode.Attributes, newNode.Attributes, ref newXml);
									break;
								}
							}
							if (!found)
							{
								// A missing entry is rebuilt with its identifying attribute first and
								// then all its other attributes, so it is copied whole.
								XmlNode appendNode = newXml.CreateElement(_collectionPath[_collectionPath.Length-1]);
								MergeIdentificationAttribute(sourceNode.Attributes, appendNode.Attributes, ref newXml);
								MergeAttributeLists(sourceNode.Attributes, appendNode.Attributes, ref newXml);
								// The parent path drops the last segment, giving
								// configuration/CommTypes/Types. The entry goes under the first
								// match, and is dropped if the new document has no such node.
								string path = string.Join("/", _collectionPath, 0, _collectionPath.Length - 1);
								if (!string.IsNullOrEmpty(path))
								{
									XmlNode node = newXml.SelectSingleNode(path);
									if (node != null)
									{
										node.AppendChild(appendNode);
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Acts only on the identifying attribute, copying it when the target lacks it, then
			/// stops. A matched entry already holds it, so nothing changes; a fresh element gets
			/// the identifier first in its attribute order.
			/// </summary>
			private void MergeIdentificationAttribute(
				XmlAttributeCollection sourceAttributes, XmlAttributeCollection newAttributes,
				ref XmlDocument newXml)
			{
				foreach (XmlAttribute sourceAttribute in sourceAttributes)
				{
					bool found = false;
					string attName = sourceAttribute.Name;
					if (!string.IsNullOrEmpty(attName) && attName == _identificationAttribute)
					{
						foreach (XmlAttribute newAttribute in newAttributes)
						{
							if (newAttribute.Name == attName)
							{
								found = true;
								break;
							}
						}
						if (found)
						{
							break;
						}
						else
						{
							XmlAttribute appendAttribute = newXml.CreateAttribute(sourceAttribute.Name);
							appendAttribute.Value = sourceAttribute.Value;
							newAttributes.Append(appendAttribute);
							break;
						}
					}
				}
			}

			/// <summary>
			/// Copies every source attribute to the target: a missing one is added, one already in the
			/// target takes the source's value.
			/// </summary>
			private void MergeAttributeLists(
				XmlAttributeCollection sourceAttributes, XmlAttributeCollection newAttributes,
				ref XmlDocument newXml)
			{
				foreach (XmlAttribute sourceAttribute in sourceAttributes)
				{
					bool found = false;
					string attName = sourceAttribute.Name;
					if (!string.IsNullOrEmpty(attName))
					{
						foreach (XmlAttribute newAttribute in newAttributes)
						{
							if (newAttribute.Name == attName)
							{
								found = true;
								newAttribute.Value = sourceAttribute.Value;
								break;
							}
						}
						if (!found)
						{
							XmlAttribute appendAttribute = newXml.CreateAttribute(sourceAttribute.Name);
							appendAttribute.Value = sourceAttribute.Value;
							newAttributes.Append(appendAttribute);
						}
					}
				}
			}

			public void Update(ref XmlDocument newXml, ref XmlDocument sourceXml)
			{
				// Any exception ends the merge without reaching the caller, and changes already
				// made to newXml remain.
				try
				{
					string path = string.Join("/", _collectionPath);
					if (!string.IsNullOrEmpty(path))
					{
						XmlNodeList sourceNodes = sourceXml.SelectNodes(path);
						XmlNodeList newNodes = newXml.SelectNodes(path);
						// Both documents need at least one entry. If the new document has none,
						// nothing is copied into it.
						if ((sourceNodes != null) && (newNodes != null) && (sourceNodes.Count > 0) && (newNodes.Count > 0))
						{
							MergeNodeLists(sourceNodes, newNodes, ref newXml);
						}
					}
				}
				catch (Exception)
				{}
			}
		}		
	}
}
