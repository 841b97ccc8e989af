using System;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace NorriLix
{
	/// <summary>
	/// Base of every saved profile: saved as the XML of its runtime type.
	/// </summary>
	public class Profile
	{
		/// <summary>
		/// Reads the XML into a temporary instance and copies its fields onto this one, so every
		/// holder of this profile sees the loaded values.
		/// </summary>
		public virtual void Init(string xml)
		{
			XmlSerializer serializer = new XmlSerializer(GetType());

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;

			CopyFields(serializer.Deserialize(XmlReader.Create(new StringReader(xml), settings)));
		}

		public string GetXML()
		{
			XmlSerializer serializer = new XmlSerializer(GetType());
			StringWriter writer = new StringWriter();
			serializer.Serialize(writer, this);

			return writer.ToString();
		}

		/// <summary>
		/// Puts back the values a new instance starts with.
		/// </summary>
		public virtual void Reset()
		{
			CopyFields(Activator.CreateInstance(GetType()));
		}

		void CopyFields(object source)
		{
			for (Type type = GetType(); type != typeof(Profile); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					field.SetValue(this, field.GetValue(source));
				}
			}
		}
	}
}
