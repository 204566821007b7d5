using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web.UI.WebControls;
using System.Xml;
using Dundas.Charting.WebControl;
using Dundas.Charting.WebControl.Utilities;

namespace ChartCommands
{
	internal class XmlObjectSerializer : ObjectSerializer
	{
		#region ************Visitor Pattern Interface Implementation**************

		// Overloaded Serialize methods for each recognized stream type

		/// <summary>
		/// Serializes the object to a Stream.
		/// </summary>
		/// <param name="objectToSerialize">The object to serialize.</param>
		/// <param name="stream">The stream to write to.</param>
		public void Save(object objectToSerialize, Stream stream)
		{
			this.Serialize(objectToSerialize, stream);
		}

		/// <summary>
		/// Serializes the object to an XmlWriter.
		/// </summary>
		/// <param name="objectToSerialize">The object to serialize.</param>
		/// <param name="xmlWriter">The XmlWriter to use.</param>
		public void Save(object objectToSerialize, XmlWriter xmlWriter)
		{
			this.Serialize(objectToSerialize, xmlWriter);
		}

		/// <summary>
		/// Serializes the object to a TextWriter.
		/// </summary>
		/// <param name="objectToSerialize">The object to serialize.</param>
		/// <param name="textWriter">The TextWriter to use.  </param>
		public void Save(object objectToSerialize, TextWriter textWriter)
		{
			this.Serialize(objectToSerialize, textWriter);
		}

		/// <summary>
		/// Serializes the object to a file.
		/// </summary>
		/// <param name="objectToSerialize">The object to serialize.</param>
		/// <param name="fileName">The name of the file to write the XML to.</param>
		public void Save(object objectToSerialize, String fileName)
		{
			this.Serialize(objectToSerialize, fileName);
		}

		#endregion
		#region************Serializers Implementations***************

		// documentation comment (inherited from ObjectSerializer)
		public override void Serialize(object objectToSerialize, object writer)
		{
			if (objectToSerialize == null)
			{
				throw new ArgumentNullException(StringDecoder.Decode("ᓘᓋᓓᓎᓌᓝᒽᓘᒼᓎᓛᓒᓊᓕᓒᓣᓎ"));
			}
			if (writer == null)
			{
				throw new ArgumentNullException(StringDecoder.Decode("ᓠᓛᓒᓝᓎᓛ"));
			}

			// check if the writer is of one of recognized types
			if ((!(writer is Stream)) &&
				(!(writer is TextWriter)) &&
				(!(writer is XmlWriter)) &&
				(!(writer is String)))
			{
				throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓝᓢᓙᓎᒉᓘᓏᒉᓠᓛᓒᓝᓎᓛᒉᓘᓋᓓᓎᓌᓝᒗᒉᒬᓊᓗᒉᓋᓎᒉᒼᓝᓛᓎᓊᓖᒕᒉᒽᓎᓡᓝᓀᓛᓒᓝᓎᓛᒕᒉᓁᓖᓕᓀᓛᓒᓝᓎᓛᒉᓘᓛᒉᒼᓝᓛᓒᓗᓐᒉᒑᓏᓒᓕᓎᒉᓗᓊᓖᓎᒒ"),
					StringDecoder.Decode("ᓠᓛᓒᓝᓎᓛ"));
			}

			// create the doc and the root element then append the object
			// to serialize to the fragment and append the fragment to doc
			XmlDocument xmlDocument = new XmlDocument();
			compactIdLimit = 300;
			XmlDocumentFragment xmlFragment = xmlDocument.CreateDocumentFragment();
			// The root element is named by the object's short type name. Load starts from the same
			// name.
			SerializeObject(objectToSerialize, null, this.GetTypeShortName(objectToSerialize), xmlFragment, xmlDocument);
			xmlDocument.AppendChild(xmlFragment); 

			// Get rid of all elements that are not necessary to keep because they don't
			// have attributes nor childs
			this.RemoveEmptyElements(xmlDocument);

			// write the xmlDocument to the writer
			if (writer is Stream)
			{
				// Afterwards the stream is flushed and rewound to the start so the caller can read
				// the XML straight away. Seek throws on a stream that cannot seek, so only
				// seekable streams work here.
				xmlDocument.Save((Stream)writer);
				((Stream)writer).Flush();
				((Stream)writer).Seek(0, SeekOrigin.Begin);
			}

			if (writer is String)
			{
				xmlDocument.Save((String)writer);
			}

			if (writer is XmlWriter)
			{
				xmlDocument.Save((XmlWriter)writer);
			}

			// These are separate ifs, but the type check above makes the writer match only one of
			// them. An object that is both a Stream and a TextWriter cannot exist, so the XML is
			// saved once.
			if (writer is TextWriter)
			{
				xmlDocument.Save((TextWriter)writer);
			}
		}


		//Serializes the specified object to an xml node and appends it to the supplied XMLDocument
		/// <param name="objectToSerialize">The object to serialize.</param>
		/// <param name="parent">The parent of the object to serialize. Only use for ICollection objects. Can be set to null.</param>
		/// <param name="elementName">The tag name of the xmlNode.</param>
		/// <param name="xmlParentNode">The xmlParentNode where the serialized object will be appended.</param>
		/// <param name="xmlDocument">The xmlDocument containing the xmlParentNode where the serialized object will be appended.</param>
		protected virtual void SerializeObject(object objectToSerialize, object parent, string elementName, XmlNode xmlParentNode,
			XmlDocument xmlDocument)
		{
			// if object to serialize is null do nothing...
			if (objectToSerialize == null)
			{
				return;
			}

			// serialization visibility check
			if (parent != null)
			{
				// The visibility check uses the parent's descriptor under elementName. For
				// collection items elementName is a type short name, so usually no property
				// matches.
				PropertyDescriptor property = TypeDescriptor.GetProperties(parent)[elementName];
				if (property != null)
				{
					SerializationVisibilityAttribute serializationVisibilityAttribute =
						(SerializationVisibilityAttribute)property.Attributes[typeof(SerializationVisibilityAttribute)];
					if (serializationVisibilityAttribute != null)
					{
						if (serializationVisibilityAttribute.Visibility == SerializationVisibility.Hidden)
						{
							return;
						}
					}
				}
			}

			// is objectToSerialize a ICollection?
			if (objectToSerialize is ICollection)
			{
				// Collections create their own element in SerializeCollection, so no element is
				// created for them here.
				SerializeCollection(objectToSerialize, elementName, xmlParentNode,xmlDocument);
				return;
			}

			// create the node for the object
			XmlNode currentElement = xmlDocument.CreateElement(elementName);
			xmlParentNode.AppendChild(currentElement);

			// mark the node if it is a member of a collection
			bool memberOfCollection = false;
			if (this.SerializeAsElement && parent is IList)
			{
				XmlAttribute attribute = xmlDocument.CreateAttribute(StringDecoder.Decode("ᓈᒽᓎᓖᓙᓕᓊᓝᓎᓈ"));
				// A list with exactly one item gets a fixed marker value. Otherwise the value is
				// the item's position, so in a three-item list the second item is marked "1".
				if (((IList)parent).Count == 1)
				{
					attribute.Value = StringDecoder.Decode("ᒪᓕᓕ");
				}
				else
				{
					// IndexOf returns the first match, so equal items in one list share the same
					// index.
					int index = ((IList)parent).IndexOf(objectToSerialize);
					attribute.Value = index.ToString();
				}
				currentElement.Attributes.Append(attribute);

				memberOfCollection = true;
			}
 

			// serialize properties

			PropertyInfo[] properties = objectToSerialize.GetType().GetProperties();
			if (properties != null)
			{
				foreach (PropertyInfo p in properties)
				{
					// Do not serialize the Name property of those objects that are part of a collection.
					// After all objects are deserialized the XmlReader will restore the element
					// name by a call to the setter of the Name property.
					if (!(memberOfCollection && p.Name == StringDecoder.Decode("ᒷᓊᓖᓎ")) || this.skipEmpty)
					{
						if (this.IsInheritedFrameworkProperty(objectToSerialize, parent, p))
						{
							continue;
						}

						// a property can be serialized via:
						//   1.- SerializeCollection(): if the propertie is an ICollection 
						//   2.- SerializeProperty()  : if the propertie is a simple property (int,string,etc) (also if it's old-style)
						//   3.- SerializeObject()    : else
						// -----------------------------------------------------------------------
						if (p.CanRead && 
							p.PropertyType.GetInterface(StringDecoder.Decode("ᒲᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗ"), true)!= null &&
							!this.IsAttributeOnlyProperty(p,objectToSerialize))
						{
							// check that the property is visible for serialization
							bool include = true;
							if (objectToSerialize != null)
							{
								PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(objectToSerialize)[p.Name];
								if (propertyDescriptor != null)
								{
									SerializationVisibilityAttribute serializationVisibilityAttribute =
										(SerializationVisibilityAttribute)propertyDescriptor.Attributes[
										typeof(SerializationVisibilityAttribute)];
									if (serializationVisibilityAttribute != null)
									{
										if (serializationVisibilityAttribute.Visibility == SerializationVisibility.Hidden)
										{
											include = false;
										}
									}
								}
							}

							// check if the property has a shouldSerialize method and it returns false
							if (include && !this.omitDefaults)
							{
								// ShouldSerialize methods are only consulted when defaults are not
								// being omitted.
								MethodInfo shouldSerializeMethod = objectToSerialize.GetType().GetMethod(StringDecoder.Decode("ᒼᓑᓘᓞᓕᓍᒼᓎᓛᓒᓊᓕᓒᓣᓎ")+p.Name);
								if (shouldSerializeMethod != null)
								{
									object result = shouldSerializeMethod.Invoke(objectToSerialize, null);
									if (result is bool)
									{
										if (!((bool)result))
										{
											include = false;
										}
									}
								}
							}

							// serialize only the property if ICollection is visible
							if (include)
							{
								SerializeCollection(p.GetValue(objectToSerialize,null), p.Name, currentElement, xmlDocument);
							}

							// This stops a collection property from falling through to the
							// attribute or object branches below.
							continue;
						}
						else if (p.CanRead && p.CanWrite && p.Name != StringDecoder.Decode("ᒲᓝᓎᓖ"))
						{
							// When ShouldSerializeProperty returns false, the value is written as
							// a nested element. Otherwise it becomes an attribute, after the
							// filters.
							if (!this.ShouldSerializeProperty(p, objectToSerialize))
							{
								SerializeObject(p.GetValue(objectToSerialize,null), objectToSerialize, p.Name, currentElement, xmlDocument);
							}
							else
							{
								// serialize only if the property has "normal" value
								if (this.PassesFilters(p.Name, objectToSerialize))
								{
									SerializeProperty(p.GetValue(objectToSerialize,null), objectToSerialize, p.Name, currentElement, xmlDocument);
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Serializes an object implementing ICollection and appends it to the specified xmlParentNode.
		/// </summary>
		/// <param name="objectToSerialize">The ICollection object to serialize.</param>
		/// <param name="elementName">The tag name of the xmlNode.</param>
		/// <param name="xmlParentNode">The xmlParentNode where the serialized object will be appended.</param>
		/// <param name="xmlDocument">The xmlDocument containing the xmlParentNode where the serialized object will be appended.</param>
		protected virtual void SerializeCollection(object objectToSerialize, string elementName, XmlNode xmlParentNode, XmlDocument xmlDocument)
		{
			if (objectToSerialize is ICollection)
			{
				// create node for the collection and add it to xmlParentNode
				XmlNode currentElement = xmlDocument.CreateElement(elementName);
				xmlParentNode.AppendChild(currentElement);

				// serialize every object of the collection
				foreach (object obj in (ICollection)objectToSerialize)
				{
					// Each item is given the collection as its parent, which turns on the marker
					// logic for IList items.
					SerializeObject(obj, objectToSerialize, this.GetTypeShortName(obj), currentElement, xmlDocument);
				}
			}
		}


		/// <summary>
		/// Serializes a simple property of an object and appends it to the specified xmlParentNode.
		/// </summary>
		/// <param name="objectToSerialize">The object's property to serialize.</param>
		/// <param name="parent">The object parent of the property to serialize.</param>
		/// <param name="elementName">The name of the xml element to serialize to.</param>
		/// <param name="xmlParentNode">The xmlParentNode where the serialized object will be appended.</param>
		/// <param name="xmlDocument">The xmlDocument containing the xmlParentNode where the serialized object will be appended.</param>
		protected virtual void SerializeProperty(object objectToSerialize, object parent, string elementName, XmlNode xmlParentNode,
			XmlDocument xmlDocument)
		{
			// skip the property if object to deserialize is null or if parent is null
			if (objectToSerialize == null || parent == null)
			{
				return;
			}

			// skip the attribute if it has a defaultValue that matches the one of the object to serialize
			// skip the attribute if the shouldSerialize<PropertName> returns false
			// skip the attribute if it is labeled as hidden
			PropertyDescriptor property = TypeDescriptor.GetProperties(parent)[elementName];
			if (property != null)
			{
				if (!this.omitDefaults)
				{
					DefaultValueAttribute defaultValueAttribute =
						(DefaultValueAttribute)property.Attributes[typeof(DefaultValueAttribute)];
					if (defaultValueAttribute != null)
					{
						// Equals compares boxed values, so the types must match. A DefaultValue of
						// int 0 does not equal a double 0.0, and the value is written.
						if (objectToSerialize.Equals(defaultValueAttribute.Value))
						{
							return;
						}
					}
					else
					{
						// check if the property has a shouldSerialize method and it returns false
						MethodInfo shouldSerializeMethod = parent.GetType().GetMethod(StringDecoder.Decode("ᒼᓑᓘᓞᓕᓍᒼᓎᓛᓒᓊᓕᓒᓣᓎ") + elementName);
						if (shouldSerializeMethod != null)
						{
							object result = shouldSerializeMethod.Invoke(parent, null);
							if (result is bool)
							{
								if (!((bool)result))
								{
									return;
								}
							}
						}
					}
				}

				// The Hidden check runs even when omitDefaults is set.
				SerializationVisibilityAttribute serializationVisibilityAttribute =
					(SerializationVisibilityAttribute)property.Attributes[typeof(SerializationVisibilityAttribute)];
				if (serializationVisibilityAttribute != null)
				{
					if (serializationVisibilityAttribute.Visibility == SerializationVisibility.Hidden)
					{
						return;
					}
				}
			}

			// serialize the attribute
			XmlAttribute attribute = xmlDocument.CreateAttribute(elementName);
			attribute.Value = this.FormatValue(objectToSerialize,parent, elementName);
			xmlParentNode.Attributes.Append(attribute);     
		}


		/// <summary>
		/// Get the string value of a property.
		/// </summary>
		/// <param name="objectToParse">Object whose string value should be returned.</param>
		/// <param name="parent">Object's parent.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <returns></returns>
		protected string FormatValue(object objectToParse, object parent, string propertyName)
		{
			// check for special cases
			if (objectToParse is string)
			{
				// These special types come before the type converter, so their text format stays
				// fixed whatever converter the property declares.
				return (string)objectToParse;
			}
			else if (objectToParse is Font)
			{
				return ObjectSerializer.FontToInvariantString((Font)objectToParse);
			}
			else if (objectToParse is Color)
			{
				return ObjectSerializer.ColorTypeConverter.ConvertToString(null, CultureInfo.InvariantCulture, objectToParse);
			}
			else if (objectToParse is Color[])
			{
				return ColorArrayConverter.ColorsToString((Color[])objectToParse);
			}
			else if (objectToParse is Unit)
			{
				// Only the number is written and the unit type is dropped, so 50% is saved as
				// "50".
				return ((Unit)objectToParse).Value.ToString(CultureInfo.InvariantCulture);
			}
			else if( objectToParse is System.Drawing.Image )
			{
				return ObjectSerializer.ImageToBase64((System.Drawing.Image) objectToParse);
			}

			// use type converter?
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(parent)[propertyName];
			if (propertyDescriptor != null)
			{
				if (propertyDescriptor.Converter != null && propertyDescriptor.Converter.CanConvertTo(typeof(string)))
				{
					// The invariant culture keeps numbers and dates readable on any server
					// culture.
					return propertyDescriptor.Converter.ConvertToString(null, CultureInfo.InvariantCulture, objectToParse);
				}
			}

			// in the rest of cases use it's ToString() method
			return objectToParse.ToString();
		}

		/// <summary>
		/// Bottom up elimination of anonymous elements (with no attributes).
		/// </summary>
		/// <param name="node">Xml node to iterate through.</param>
		private void RemoveEmptyElements(XmlNode node)
		{
			// Children are cleaned first, so a parent left empty by their removal is removed in
			// the same pass.
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				// bottom up
				this.RemoveEmptyElements(node.ChildNodes[i]);

				// check the node
				XmlNode workNode = node.ChildNodes[i];
				// Elements directly under the document are kept even when empty, so the root
				// element always survives.
				if (workNode.ParentNode != null &&
					!(workNode.ParentNode is XmlDocument) &&
					!workNode.HasChildNodes)
				{
					if (workNode.Attributes == null || workNode.Attributes.Count == 0)
					{
						node.RemoveChild(node.ChildNodes[i]);
						// The next sibling has shifted into slot i, so the index is moved back so
						// it is not skipped.
						i--;
					}
				}

				// An element whose only attribute is the collection marker carries no data and is
				// removed too.
				if (!workNode.HasChildNodes && 
					workNode.Attributes.Count == 1 &&
					workNode.Attributes[StringDecoder.Decode("ᓈᒽᓎᓖᓙᓕᓊᓝᓎᓈ")] != null)
				{
					node.RemoveChild(node.ChildNodes[i]);
					i--;
				}
			}
		}

		#endregion


		#region************DeSerializers Implementations***************

		/// <summary>
		/// Deserializes a Stream into an object.
		/// </summary>
		/// <param name="objectToDeserialize">The object to deserialize.</param>
		/// <param name="stream">The stream to read XML from.</param>
		public void Load(object objectToDeserialize, Stream stream)
		{
			this.Deserialize(objectToDeserialize, stream);
		}

		/// <summary>
		/// Deserializes an XmlReader into an object.
		/// </summary>
		/// <param name="objectToDeserialize">The object to deserialize.</param>
		/// <param name="xmlReader">The XmlReader to use.</param>
		public void Load(object objectToDeserialize, XmlReader xmlReader)
		{
			this.Deserialize(objectToDeserialize, xmlReader);
		}

		/// <summary>
		/// Deserializes a TextReader into an object.
		/// </summary>
		/// <param name="objectToDeserialize">The object to deserialize.</param>
		/// <param name="textReader">The TextReader to use.</param>
		public void Load(object objectToDeserialize, TextReader textReader)
		{
			this.Deserialize(objectToDeserialize, textReader);
		}

		/// <summary>
		/// Deserializes a file into an object.
		/// </summary>
		/// <param name="objectToDeserialize">The object to deserialize.</param>
		/// <param name="fileName">The name of the file containing the xml.</param>
		public void Load(object objectToDeserialize, String fileName)
		{
			this.Deserialize(objectToDeserialize, fileName);
		}


		// documentation comment (inherited from ObjectSerializer)
		public override void Deserialize(object objectToDeserialize, object reader)
		{
			if (objectToDeserialize == null)
			{
				throw new ArgumentNullException(StringDecoder.Decode("ᓘᓋᓓᓎᓌᓝᒽᓘᒭᓎᓜᓎᓛᓒᓊᓕᓒᓣᓎ"));
			}
			if (reader == null)
			{
				throw new ArgumentNullException(StringDecoder.Decode("ᓛᓎᓊᓍᓎᓛ")); 
			}

			// check if the writer is of one of recognized types
			if ((!(reader is Stream)) &&
				(!(reader is TextReader)) &&
				(!(reader is XmlReader)) &&
				(!(reader is String)))
			{
				throw new ArgumentException(StringDecoder.Decode("ᒲᓗᓟᓊᓕᓒᓍᒉᓝᓢᓙᓎᒉᓘᓏᒉᓛᓎᓊᓍᓎᓛᒉᓘᓋᓓᓎᓌᓝᒗᒉᒬᓊᓗᒉᓋᓎᒉᒼᓝᓛᓎᓊᓖᒕᒉᒽᓎᓡᓝᒻᓎᓊᓍᓎᓛᒕᒉᓁᓖᓕᒻᓎᓊᓍᓎᓛᒉᓘᓛᒉᒼᓝᓛᓒᓗᓐᒉᒑᓏᓒᓕᓎᒉᓗᓊᓖᓎᒒ"),
					StringDecoder.Decode("ᓛᓎᓊᓍᓎᓛ"));
			}

			// load the stream on the xmlDocument
			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, external DTDs and entities named in the loaded XML are not
			// fetched.
			xmlDocument.XmlResolver = null;
			compactIdLimit = 300;
			if (reader is Stream)
			{
				xmlDocument.Load((Stream)reader);
			}
			if (reader is String)
			{
				xmlDocument.Load((String)reader);
			}
			if (reader is XmlReader)
			{
				xmlDocument.Load((XmlReader)reader);
			}
			if (reader is TextReader)
			{
				xmlDocument.Load((TextReader)reader);
			}

			// reset object properties if necessary
			if (this.IsEnabled)
			{
				// Reset runs before any value from the XML is applied.
				this.ResetObjectProperties(objectToDeserialize);
			}

			// deserialize the document into the object
			this.DeserializeObject(objectToDeserialize, null, this.GetTypeShortName(objectToDeserialize), xmlDocument.DocumentElement, xmlDocument);
		}


		/// <summary>
		/// Deserializes an xml node into an existing object.
		/// </summary>
		/// <param name="objectToDeserialize">The object to deserialize. Can be simple type, ICollection, IList or an any other kind of object</param>
		/// <param name="parent">The parent of the object to deserialize. Only use for ICollection objects. Can be set to null.</param>
		/// <param name="elementName">The name of the element to deserialize. Use for IList objects.</param>
		/// <param name="xmlParentNode">The XmlNode to deserialize from.</param>
		/// <param name="xmlDocument">The xmldoucment containing the node.</param>
		/// <returns>Number of properties deserialized</returns>
		protected virtual int DeserializeObject(object objectToDeserialize, object parent, string elementName,
			XmlNode xmlParentNode, XmlDocument xmlDocument)
		{
			// number of properties deserialized by this function
			int numOfProperties = 0;

			// skip if the objectToDeserialize is null
			if (objectToDeserialize == null)
			{
				return numOfProperties;
			}


			// handle attributes of xmlParentNode
			foreach (XmlAttribute attribute in xmlParentNode.Attributes)
			{
				// skip the collection marker attribute and also
				// skip the attribute if it is not a valid
				if (attribute.Name !=  StringDecoder.Decode("ᓈᒽᓎᓖᓙᓕᓊᓝᓎᓈ") &&
					this.PassesFilters(attribute.Name, objectToDeserialize))
				{   
					this.SetPropertyValue(objectToDeserialize, attribute.Name, attribute.Value);
					numOfProperties++;
				}
			}

			// handle objects within xmlParentNode: at this point we have (in order):
			// - an ilist to serialize
			// - an icollection to serialize
			// - an object to serialize
			// - serialize the set/get properties of the ilist/icollection/object
			if (this.SerializeAsElement && objectToDeserialize is IList && xmlParentNode.FirstChild.Attributes[StringDecoder.Decode("ᓈᒽᓎᓖᓙᓕᓊᓝᓎᓈ")] != null)
			{
				// ------------------------------IList (deals with out-of-order xml elements)-------------------------------------------- 

				// to keep track of which collection element we have to serialize (useful for LineMarkerCollection,etc.)
				int collectionElementIndex = 0;

				// process all the objects of IList.
				foreach (object elementOfIList in (IList)objectToDeserialize)
				{
					// find the xmlNode corresponding to the Object
					XmlNode correspondingNode = null;
					foreach (XmlNode currentXmlNode in xmlParentNode.ChildNodes)
					{
						string collectionName = currentXmlNode.Attributes[StringDecoder.Decode("ᓈᒽᓎᓖᓙᓕᓊᓝᓎᓈ")].Value;
						if (collectionName != null && collectionName.Length > 0)
						{
							// found a list of "only one" elements
							if (
								collectionName == StringDecoder.Decode("ᒪᓕᓕ"))
							{
								correspondingNode = currentXmlNode;
								break;
							}
							else // found a list of "N" collection elements
							{
								// The item index is matched to the node marker as it is. With 5
								// list items and 3 nodes, item 4 only matches a node marked "4".
								// The marker must be numeric text here, or int.Parse throws
								// FormatException. A list item with no matching index is left
								// unchanged.
								int xmlElementIndex = int.Parse(collectionName);
								if (xmlElementIndex == collectionElementIndex)
								{
									correspondingNode = currentXmlNode;
									break;
								}
							}
						}
					}

					// handle the element only if a corresponding node was found
					if (correspondingNode != null)
					{
						// The empty element name keeps the parent's visibility check from matching
						// any property.
						this.DeserializeObject(elementOfIList, objectToDeserialize, "", correspondingNode, xmlDocument);
					}

					// increment index
					++collectionElementIndex;
				}

				// Always returns 0, so items restored by position do not add to the caller's
				// property count.
				return 0;
			}
			else
			{
				// ------------------------------ICollection && Single Object-------------------------------------------- 
				int insertedObjectCount = 0;
				foreach (XmlNode childNode in xmlParentNode.ChildNodes)
				{
					if (objectToDeserialize is IList)
					{
						string name = null;
						if (childNode.Attributes[StringDecoder.Decode("ᒷᓊᓖᓎ")] != null)
						{
							name = childNode.Attributes[StringDecoder.Decode("ᒷᓊᓖᓎ")].Value;
						}

						// get the ICollection or single object we are going to serialize
						bool needsAdd = false;
						object objectToAdd = GetOrCreateListItem((IList)objectToDeserialize, childNode.Name, ref name, ref needsAdd);

						// serialize the ICollection or single object
						int numberOfProperties = this.DeserializeObject(objectToAdd, objectToDeserialize, "", childNode, xmlDocument);
						numOfProperties += numberOfProperties;

						// add the object to the list
						if (numberOfProperties > 0 || needsAdd == true)
						{
							// Items of a CommandCollection are appended after the existing items.
							// Other lists take loaded items at the front, in document order. With
							// two child nodes they go to positions 0 and 1, ahead of any items
							// already there.
							if (objectToDeserialize is CommandCollection)
							{
								// commands should go at the end of the collection
								((IList)objectToDeserialize).Add(objectToAdd);
							}
							else
							{
								((IList)objectToDeserialize).Insert(insertedObjectCount, objectToAdd);
								insertedObjectCount++;
							}
						}
					}
					else
					{
						// ------------------------------ICollection && Single Object-------------------------------------------- 
						PropertyDescriptor pd = TypeDescriptor.GetProperties(objectToDeserialize)[childNode.Name];
						if (pd != null)
						{
							object obj = pd.GetValue(objectToDeserialize);
							numOfProperties += this.DeserializeObject(obj, objectToDeserialize, childNode.Name, childNode, xmlDocument);
						}
						else
						{
							// An element with no matching property is ignored when
							// SerializeAsAttribute is true. Otherwise it throws.
							if (!this.SerializeAsAttribute)
							{
								throw new InvalidOperationException(StringDecoder.Decode("ᒬᓊᓗᒐᓝᒉᓍᓎᓜᓎᓛᓒᓊᓕᓒᓣᓎᒉᓙᓛᓘᓙᓎᓛᓝᓢᒗᒉᒾᓗᓔᓗᓘᓠᓗᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓗᓊᓖᓎᒉᒋ")
									 + childNode.Name + StringDecoder.Decode("ᒋᒉᓒᓗᒉᓘᓋᓓᓎᓌᓝᒉ") + objectToDeserialize.GetType().ToString());
							}
						}
					}
				}
				return numOfProperties;
			}
		}

		/// <summary>
		/// Assigns a value to the property indicated by its name.
		/// </summary>
		/// <param name="objectToDeserialize">The object whose property should be assigned by value.</param>
		/// <param name="name">Name of the property.</param>
		/// <param name="value">Value of the property.</param>
		private void SetPropertyValue(object objectToDeserialize, string name, string value)
		{
			PropertyInfo info = objectToDeserialize.GetType().GetProperty(name);
			if (info != null)
			{
				object convertedValue = value;

				if (info.PropertyType == typeof(string))
				{
					convertedValue = value;
				}
				else if (info.PropertyType == typeof(Font))
				{
					convertedValue = ObjectSerializer.ParseFont((string)value);
				}
				else if( info.PropertyType == typeof(Color) )
				{
					convertedValue = (Color) ObjectSerializer.ColorTypeConverter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
				}
				else if (info.PropertyType == typeof(Unit))
				{
					// The saved text must be a whole number in invariant format. The value is
					// restored as a pixel Unit.
					convertedValue = new Unit(int.Parse(value, CultureInfo.InvariantCulture));
				}
				else if (info.PropertyType == typeof(System.Drawing.Image))
				{
					convertedValue = ObjectSerializer.ImageFromBase64(value);
				}
				else
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(objectToDeserialize)[name];
					bool converted = false;
					if (pd != null)
					{
						try
						{
							TypeConverterAttribute converterAttribute = (TypeConverterAttribute)pd.Attributes[typeof(TypeConverterAttribute)];
							// Only the text before the first comma of the converter type name is
							// used. The converter is created from this class's assembly, not the
							// one named in the attribute.
							if (converterAttribute != null && converterAttribute.ConverterTypeName.Length > 0)
							{
								Assembly assembly = System.Reflection.Assembly.GetAssembly(this.GetType());
								string typeName = converterAttribute.ConverterTypeName;
								string[] typeParts = typeName.Split( new Char[1]{','});

								TypeConverter typeConverter = (TypeConverter)assembly.CreateInstance(typeParts[0]);
								if (typeConverter != null && typeConverter.CanConvertFrom(typeof(string)))
								{
									convertedValue = typeConverter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
									converted = true;
								}
							}
						}
						catch( Exception )
						{
							// intentionally left blank
						}
						if (!converted)
						{
							if (pd.Converter != null && pd.Converter.CanConvertFrom(typeof(string)))
							{
								convertedValue = pd.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
							}
						}
					}
				}
				// If no converter applied, the raw string is passed to SetValue, which throws when
				// the property type is not string-compatible.
				info.SetValue(objectToDeserialize, convertedValue, null);
			}
			else
			{
				// An unknown attribute throws only when SerializeAsAttribute is false, and never
				// for the single name exempted below.
				if (!this.SerializeAsAttribute)
				{
					String ss = StringDecoder.Decode("ᒪᓕᓠᓊᓢᓜᒻᓎᓌᓛᓎᓊᓝᓎᒱᓘᓝᓛᓎᓐᓒᓘᓗᓜ");
					if (name != ss)
					{
						throw new InvalidOperationException(StringDecoder.Decode("ᒬᓊᓗᒐᓝᒉᓍᓎᓜᓎᓛᓒᓊᓕᓒᓣᓎᒉᓙᓛᓘᓙᓎᓛᓝᓢᒗᒉᒾᓗᓔᓗᓘᓠᓗᒉᓙᓛᓘᓙᓎᓛᓝᓢᒉᓗᓊᓖᓎᒉᒋ") + name + StringDecoder.Decode("ᒋᒉᓒᓗᒉᓘᓋᓓᓎᓌᓝᒉ") + objectToDeserialize.GetType().ToString());
					}
				}
			}
		}

		#endregion


	}
}
