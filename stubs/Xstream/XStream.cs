// Stand-in for Xstream.Core.XStream: object <-> XML string, handing on to System.Xml.Serialization.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Xstream.Core
{
	public class XStream
	{
		// <xstream type="assembly-qualified name">the XmlSerializer form of value</xstream>, on one line;
		// null gives <xstream />.
		public string ToXml(object value)
		{
			StringWriter text = new StringWriter();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(text, settings))
			{
				writer.WriteStartElement("xstream");
				if (value != null)
				{
					writer.WriteAttributeString("type", value.GetType().AssemblyQualifiedName);
					XmlSerializerNamespaces none = new XmlSerializerNamespaces();
					none.Add(string.Empty, string.Empty);
					new XmlSerializer(value.GetType()).Serialize(writer, value, none);
				}
				writer.WriteEndElement();
			}
			return text.ToString();
		}

		public object FromXml(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(xml);
			XmlElement root = document.DocumentElement;
			string typeName = root.GetAttribute("type");
			if (typeName == string.Empty)
			{
				return null;
			}
			Type type = Type.GetType(typeName, true);
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node is XmlElement)
				{
					return new XmlSerializer(type).Deserialize(new XmlNodeReader(node));
				}
			}
			return null;
		}
	}
}
