using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace TemplateObjet.SerializableRessouces
{
	/// <summary>
	/// Donnée lue depuis une ressource XML, identifiée par son nom
	/// </summary>
	public interface IRessourceXML
	{
		string Name { get; }
	}

	/// <summary>
	/// Lecteur de ressources XML
	/// </summary>
	public interface ILecteurXML
	{
		/// <summary>
		/// Message de la dernière anomalie de lecture (doublon)
		/// </summary>
		string MessageErr { get; }
	}

	/// <summary>
	/// Catalogue de données lues dans les ressources XML incorporées des assemblies. Chaque élément XML du nom du type T
	/// (ou de son XmlRoot) est désérialisé ; une donnée dont le nom existe déjà n'est pas ajoutée et lève
	/// <see cref="EvDoublon"/>.
	/// </summary>
	public class LecteurXML<T> : ILecteurXML where T : IRessourceXML
	{
		/// <summary>
		/// Données par nom
		/// </summary>
		public readonly Dictionary<string, T> DicDonnee = new Dictionary<string, T>();
		/// <summary>
		/// Données dans l'ordre de lecture
		/// </summary>
		public readonly List<T> List = new List<T>();

		/// <summary>
		/// Levé pour chaque donnée dont le nom a déjà été lu (le message est dans MessageErr)
		/// </summary>
		public event EventHandler EvDoublon;

		private string _MessageErr = "";

		public string MessageErr
		{
			get { return _MessageErr; }
		}

		public LecteurXML()
		{
		}

		/// <summary>
		/// Lit les ressources XML de l'assembly dont le nom contient Filtre
		/// </summary>
		public void AddAssembly(Assembly Assembly, string Filtre)
		{
			foreach (string Ressource in Assembly.GetManifestResourceNames())
			{
				if (Ressource.IndexOf(Filtre, StringComparison.OrdinalIgnoreCase) < 0
					|| !Ressource.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
					continue;
				using (Stream st = Assembly.GetManifestResourceStream(Ressource))
					AddStream(st, Ressource);
			}
		}

		private void AddStream(Stream Source, string NomSource)
		{
			XmlDocument Document = new XmlDocument();
			Document.XmlResolver = null;
			XmlReaderSettings Settings = new XmlReaderSettings();
			Settings.DtdProcessing = DtdProcessing.Prohibit;
			Settings.XmlResolver = null;
			using (XmlReader Reader = XmlReader.Create(Source, Settings))
				Document.Load(Reader);

			string NomElement = typeof(T).Name;
			object[] Roots = typeof(T).GetCustomAttributes(typeof(XmlRootAttribute), true);
			if (Roots.Length > 0 && !string.IsNullOrEmpty(((XmlRootAttribute)Roots[0]).ElementName))
				NomElement = ((XmlRootAttribute)Roots[0]).ElementName;

			XmlSerializer Serializer = new XmlSerializer(typeof(T), new XmlRootAttribute(NomElement));
			List<XmlElement> Elements = new List<XmlElement>();
			if (Document.DocumentElement.LocalName == NomElement)
				Elements.Add(Document.DocumentElement);
			else
				foreach (XmlNode Node in Document.DocumentElement.ChildNodes)
					if (Node is XmlElement && Node.LocalName == NomElement)
						Elements.Add((XmlElement)Node);

			foreach (XmlElement Element in Elements)
			{
				T Donnee;
				using (XmlNodeReader NodeReader = new XmlNodeReader(Element))
					Donnee = (T)Serializer.Deserialize(NodeReader);
				if (DicDonnee.ContainsKey(Donnee.Name))
				{
					_MessageErr = LoadResources.LoadPack.StringFormat("La donnée «{0}» de la ressource «{1}» existe déjà, elle est ignorée.", Donnee.Name, NomSource);
					if (EvDoublon != null)
						EvDoublon(this, EventArgs.Empty);
					continue;
				}
				DicDonnee.Add(Donnee.Name, Donnee);
				List.Add(Donnee);
				AddOK(Donnee);
			}
		}

		/// <summary>
		/// Appelé après l'ajout de chaque donnée
		/// </summary>
		protected virtual void AddOK(T Donnee)
		{
		}
	}
}
