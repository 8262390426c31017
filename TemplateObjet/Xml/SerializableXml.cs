using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace TemplateObjet
{
	/// <summary>
	/// Classe de base des objets sauvegardés en XML (XmlSerializer) : <c>class X : SerializableXml&lt;X&gt;</c>.
	/// Les méthodes LoadFrom... retournent null si le XML ne peut pas être lu ; les méthodes ...WithError laissent
	/// remonter l'erreur de lecture.
	/// </summary>
	[Serializable]
	public abstract class SerializableXml<T> : ICloneable where T : class
	{
		#region Lecture
		/// <summary>
		/// Lecteur XML sans traitement de DTD ni résolution d'entités externes
		/// </summary>
		private static XmlTextReader CreateSafeReader(XmlTextReader reader)
		{
			reader.WhitespaceHandling = WhitespaceHandling.Significant;
			reader.Normalization = true;
			reader.DtdProcessing = DtdProcessing.Prohibit;
			reader.XmlResolver = null;
			return reader;
		}

		private static T Deserialize(XmlTextReader reader)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			return (T)serializer.Deserialize(CreateSafeReader(reader));
		}

		public static T LoadFromXML(string DonneeXml)
		{
			try
			{
				return LoadFromXMLWithError(DonneeXml);
			}
			catch { return null; }
		}

		public static T LoadFromXML(Stream s)
		{
			try
			{
				return Deserialize(new XmlTextReader(s));
			}
			catch { return null; }
		}

		public static T LoadFromXML(TextReader s)
		{
			try
			{
				return Deserialize(new XmlTextReader(s));
			}
			catch { return null; }
		}

		public static T LoadFromXMLWithError(string DonneeXml)
		{
			using (StringReader reader = new StringReader(DonneeXml))
				return Deserialize(new XmlTextReader(reader));
		}

		public static T LoadFromXmlFile(string FileName)
		{
			try
			{
				return LoadFromXmlFileWithError(FileName);
			}
			catch { return null; }
		}

		public static T LoadFromXmlFileWithError(string FileName)
		{
			using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				return Deserialize(new XmlTextReader(fs));
		}
		#endregion

		#region Ecriture
		// Sérialise avec le type réel de l'objet, pour qu'une classe dérivée écrive ses propres champs
		public void SaveAsXML(Stream s)
		{
			XmlTextWriter writer = new XmlTextWriter(s, Encoding.UTF8);
			writer.Indentation = 0;
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			serializer.Serialize(writer, this);
			writer.Flush();
		}

		public void SaveAsXML(TextWriter s)
		{
			XmlTextWriter writer = new XmlTextWriter(s);
			writer.Indentation = 0;
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			serializer.Serialize(writer, this);
			writer.Flush();
		}

		public string ToXml()
		{
			StringWriter writer = new StringWriter();
			this.SaveAsXML(writer);
			return writer.ToString();
		}

		public void SaveToXmlFile(string FileName)
		{
			using (FileStream fs = new FileStream(FileName, FileMode.Create, FileAccess.Write))
				SaveAsXML(fs);
		}

		/// <summary>
		/// Sauvegarde indentée, lisible et modifiable à la main
		/// </summary>
		public void SaveToHumanXmlFile(string FileName, Encoding Encoding)
		{
			XmlDocument document = new XmlDocument();
			document.LoadXml(ToXml());

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = Encoding;
			settings.NewLineOnAttributes = false;
			settings.Indent = true;
			settings.IndentChars = "    ";

			using (XmlWriter writer = XmlWriter.Create(FileName, settings))
				document.Save(writer);
		}
		#endregion

		/// <summary>
		/// Copie par passage en XML
		/// </summary>
		public virtual object Clone()
		{
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, this);
				using (StringReader reader = new StringReader(writer.ToString()))
					return serializer.Deserialize(CreateSafeReader(new XmlTextReader(reader)));
			}
		}
	}

	/// <summary>
	/// Utilitaires XML non typés
	/// </summary>
	public static class SerializableXml
	{
		/// <summary>
		/// Retire d'une chaîne les caractères interdits en XML 1.0 (caractères de contrôle, surrogates isolés), pour
		/// qu'elle puisse être écrite dans un document XML.
		/// </summary>
		public static string StringXML(string Texte)
		{
			if (Texte == null)
				return null;
			StringBuilder Result = null;
			for (int i = 0; i < Texte.Length; i++)
			{
				char c = Texte[i];
				bool Valide;
				if (char.IsHighSurrogate(c) && i + 1 < Texte.Length && char.IsLowSurrogate(Texte[i + 1]))
				{
					if (Result != null)
						Result.Append(c).Append(Texte[i + 1]);
					i++;
					continue;
				}
				Valide = XmlConvert.IsXmlChar(c);
				if (!Valide && Result == null)
					Result = new StringBuilder(Texte, 0, i, Texte.Length);
				if (Valide && Result != null)
					Result.Append(c);
			}
			return Result == null ? Texte : Result.ToString();
		}
	}
}
