using System;
using System.Collections.Generic;
using System.ComponentModel;

using TemplateObjet;

namespace DocsVideo
{
	/// <summary>
	/// Niveau d'une vidéo d'aide (colonne video.niveau, en entier).
	/// </summary>
	public enum VideoAideNiveau
	{
		[Description("Débutant")]
		Debutant = 0,
		[Description("Confirmé")]
		Confirme = 1,
		[Description("Expert")]
		Expert = 2
	}

	/// <summary>
	/// Description d'une vidéo d'aide : fichier (sous videos/ du programme, d'un média amovible ou
	/// du serveur de vidéos), titre, texte, durée en secondes, niveau, mots-clés et catégorie.
	/// DateCreation date la description, pour ne remplacer que les vidéos plus anciennes.
	/// </summary>
	public class VideoAttributes
	{
		public string Filename = "";
		public string Nom = "";
		public string Description = "";
		public int Duree = 0;
		public VideoAideNiveau Niveau = VideoAideNiveau.Debutant;
		public List<string> Keywords = new List<string>();
		public string Category = "";
		public DateTime DateCreation = DateTime.MinValue;

		public VideoAttributes()
		{
		}

		public VideoAttributes(string Filename, string Nom, string Description, int Duree, VideoAideNiveau Niveau, List<string> Keywords)
		{
			this.Filename = Filename;
			this.Nom = Nom;
			this.Description = Description;
			this.Duree = Duree;
			this.Niveau = Niveau;
			this.Keywords = Keywords;
		}
	}

	/// <summary>
	/// Fichier videos.xml (dossier Videos d'un média amovible, ou serveur de vidéos) : les vidéos
	/// disponibles et leurs descriptions.
	/// </summary>
	public class VideoAttributeFile : SerializableXml<VideoAttributeFile>
	{
		public VideoAttributes[] VideosAttributes = new VideoAttributes[0];
	}
}
