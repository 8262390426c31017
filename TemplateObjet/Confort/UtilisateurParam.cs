using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace TemplateObjet
{
	/// <summary>
	/// Paramètres de confort d'un utilisateur (positions, tailles, choix d'affichage...), rangés par section et par clé,
	/// sauvegardés dans un fichier XML local propre à l'utilisateur.
	/// </summary>
	public class UtilisateurParam
	{
		private readonly object _Verrou = new object();
		private readonly string _FileName;
		private readonly Dictionary<string, Dictionary<string, string>> _Sections = new Dictionary<string, Dictionary<string, string>>();

		/// <summary>
		/// Charge les paramètres de l'utilisateur UserKey (aucun paramètre si le fichier n'existe pas encore). Un fichier
		/// illisible lève une exception : voir <see cref="OverwriteIfError"/>.
		/// </summary>
		public UtilisateurParam(string UserKey)
			: this(UserKey, false)
		{
		}

		private UtilisateurParam(string UserKey, bool Vide)
		{
			_FileName = ReturnFileName(UserKey);
			if (!Vide && File.Exists(_FileName))
				LoadXml();
		}

		/// <summary>
		/// Charge les paramètres de l'utilisateur UserKey ; si le fichier est illisible et Overwrite est vrai, repart de
		/// paramètres vides (le fichier sera remplacé à la prochaine sauvegarde).
		/// </summary>
		public static UtilisateurParam OverwriteIfError(string UserKey, bool Overwrite)
		{
			try
			{
				return new UtilisateurParam(UserKey);
			}
			catch
			{
				if (!Overwrite)
					throw;
				return new UtilisateurParam(UserKey, true);
			}
		}

		/// <summary>
		/// Fichier local des paramètres de l'utilisateur
		/// </summary>
		private static string ReturnFileName(string UserKey)
		{
			string Nom = UserKey ?? "";
			foreach (char c in Path.GetInvalidFileNameChars())
				Nom = Nom.Replace(c, '_');
			string Repertoire = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rensaren");
			return Path.Combine(Repertoire, Nom + ".confort.xml");
		}

		/// <summary>
		/// Valeur du paramètre Key de la section Section, convertie dans le type de DefaultValue ; DefaultValue s'il n'existe
		/// pas ou ne peut être converti.
		/// </summary>
		public object GetParam(string Section, string Key, object DefaultValue)
		{
			string Texte;
			lock (_Verrou)
			{
				Dictionary<string, string> Params;
				if (!_Sections.TryGetValue(Section ?? "", out Params) || !Params.TryGetValue(Key ?? "", out Texte))
					return DefaultValue;
			}
			if (DefaultValue == null || DefaultValue is string)
				return Texte;
			try
			{
				return TypeDescriptor.GetConverter(DefaultValue.GetType()).ConvertFromInvariantString(Texte);
			}
			catch
			{
				return DefaultValue;
			}
		}

		/// <summary>
		/// Modifie le paramètre Key de la section Section (sauvegardé par <see cref="SauveXml"/>)
		/// </summary>
		public void SetParam(string Section, string Key, object Value)
		{
			string Texte = null;
			if (Value != null)
				Texte = (Value is string) ? (string)Value : TypeDescriptor.GetConverter(Value.GetType()).ConvertToInvariantString(Value);
			lock (_Verrou)
			{
				Dictionary<string, string> Params;
				if (!_Sections.TryGetValue(Section ?? "", out Params))
				{
					Params = new Dictionary<string, string>();
					_Sections.Add(Section ?? "", Params);
				}
				if (Texte == null)
					Params.Remove(Key ?? "");
				else
					Params[Key ?? ""] = Texte;
			}
		}

		private void LoadXml()
		{
			XmlDocument Document = new XmlDocument();
			Document.XmlResolver = null;
			Document.Load(_FileName);
			lock (_Verrou)
			{
				_Sections.Clear();
				foreach (XmlNode SectionNode in Document.DocumentElement.ChildNodes)
				{
					if (!(SectionNode is XmlElement) || SectionNode.LocalName != "Section")
						continue;
					Dictionary<string, string> Params = new Dictionary<string, string>();
					foreach (XmlNode ParamNode in SectionNode.ChildNodes)
						if (ParamNode is XmlElement && ParamNode.LocalName == "Param")
							Params[((XmlElement)ParamNode).GetAttribute("Key")] = ParamNode.InnerText;
					_Sections[((XmlElement)SectionNode).GetAttribute("Name")] = Params;
				}
			}
		}

		/// <summary>
		/// Sauvegarde les paramètres dans le fichier local de l'utilisateur
		/// </summary>
		public void SauveXml()
		{
			XmlDocument Document = new XmlDocument();
			XmlElement Racine = Document.CreateElement("UtilisateurParam");
			Document.AppendChild(Racine);
			lock (_Verrou)
			{
				foreach (KeyValuePair<string, Dictionary<string, string>> Section in _Sections)
				{
					XmlElement SectionNode = Document.CreateElement("Section");
					SectionNode.SetAttribute("Name", Section.Key);
					foreach (KeyValuePair<string, string> Param in Section.Value)
					{
						XmlElement ParamNode = Document.CreateElement("Param");
						ParamNode.SetAttribute("Key", Param.Key);
						ParamNode.InnerText = SerializableXml.StringXML(Param.Value);
						SectionNode.AppendChild(ParamNode);
					}
					Racine.AppendChild(SectionNode);
				}
			}
			Directory.CreateDirectory(Path.GetDirectoryName(_FileName));
			// Ecriture dans un fichier temporaire puis remplacement, pour ne jamais laisser un fichier à moitié écrit
			string Temporaire = _FileName + ".tmp";
			Document.Save(Temporaire);
			if (File.Exists(_FileName))
				File.Delete(_FileName);
			File.Move(Temporaire, _FileName);
		}
	}

	/// <summary>
	/// Paramètres de confort d'une fenêtre : les clés sont rangées dans la section de la fenêtre des paramètres de
	/// l'utilisateur.
	/// </summary>
	public class UserConfort
	{
		private readonly UtilisateurParam _Params;
		private readonly string _Section;

		/// <param name="Params">Les paramètres de l'utilisateur (null : rien n'est lu ni gardé)</param>
		/// <param name="Section">La section (nom de sauvegarde de la fenêtre)</param>
		public UserConfort(UtilisateurParam Params, string Section)
		{
			_Params = Params;
			_Section = Section;
		}

		/// <summary>
		/// Valeur de la clé Key, dans le type de DefaultValue, ou DefaultValue si elle n'a pas été sauvegardée
		/// </summary>
		public object LoadParam(string Key, object DefaultValue)
		{
			if (_Params == null)
				return DefaultValue;
			return _Params.GetParam(_Section, Key, DefaultValue);
		}

		/// <summary>
		/// Garde la valeur de la clé Key
		/// </summary>
		public void SauvParam(string Key, object Value)
		{
			if (_Params != null)
				_Params.SetParam(_Section, Key, Value);
		}
	}

	/// <summary>
	/// Fenêtre qui fournit ses paramètres de confort
	/// </summary>
	public interface IUserConfort
	{
		UserConfort UserConfort { get; }
	}

	/// <summary>
	/// Contrôle qui applique les paramètres de confort de l'utilisateur
	/// </summary>
	public interface IUpdateIU
	{
		void UpdateIU(UserConfort UserConfort);
	}
}
