using System.Collections.Specialized;
using System.IO;
using System.Xml;

namespace SyvonixCommon
{
	/// <summary>Keys and values kept in the order they were added, written as XML: &lt;hashlist&gt;&lt;item key="..."&gt;value&lt;/item&gt;...&lt;/hashlist&gt;.</summary>
	public class HashList : OrderedDictionary
	{
		public string ToXml()
		{
			StringWriter oText = new StringWriter();
			using (XmlWriter oWriter = XmlWriter.Create(oText, new XmlWriterSettings { OmitXmlDeclaration = true }))
			{
				oWriter.WriteStartElement("hashlist");
				foreach (System.Collections.DictionaryEntry oEntry in this)
				{
					oWriter.WriteStartElement("item");
					oWriter.WriteAttributeString("key", oEntry.Key.ToString());
					oWriter.WriteString(oEntry.Value == null ? string.Empty : oEntry.Value.ToString());
					oWriter.WriteEndElement();
				}
				oWriter.WriteEndElement();
			}
			return oText.ToString();
		}
	}
}
