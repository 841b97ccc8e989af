using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.IO;
using System;
using System.Xml.Serialization;

/// <summary>
/// XmlRoot fixes the root element name, so GetXML output and Init input use the same name.
/// </summary>
[XmlRoot("LocalizeData")]
public class LocalizeData  {

    /// <summary>
    /// Each TextData entry is written as a Text element inside a single List element.
    /// </summary>
    [XmlArray("List"), XmlArrayItem("Text")]
	public List<TextData> textList = new List<TextData>();





	public LocalizeData()
	{
	}

	public void Init()
    {
 	}

	public void Init(string xml)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(LocalizeData));

		XmlReaderSettings settings = new XmlReaderSettings();
		// If the input contains a DTD, the reader throws during Deserialize, and with no resolver
		// no external resources are fetched.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;

		LocalizeData data = serializer.Deserialize(XmlReader.Create(new StringReader(xml), settings)) as LocalizeData;

		// Copies the parsed fields into this instance, so existing references to it see the new
		// data.
		UpdateForType(this.GetType(), data, this);
	}

	public string GetXML()
	{
		XmlSerializer serializer = new XmlSerializer(typeof(LocalizeData));
		StringWriter writer = new StringWriter();
		serializer.Serialize(writer, this);

		return writer.ToString();
	}

	/// <summary>
	/// This is a shallow copy, so reference fields such as textList end up shared with source
	/// rather than cloned.
	/// </summary>
	public void UpdateForType(Type type, LocalizeData source, LocalizeData destination)
	{
		FieldInfo[] myObjectFields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

		foreach (FieldInfo fi in myObjectFields)
		{
			fi.SetValue(destination, fi.GetValue(source));
		}
	}
}
