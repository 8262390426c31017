/*
 * Searches a video catalogue by keywords and plays the selected video, with the database work done
 * in the background through Traitment. Each search word becomes SQL queries that give a video
 * points for a match in its keywords, title or description. The points are summed per video,
 * details are fetched, and the videos are grouped into categories sorted by score to fill the tree
 * view. After the first search completes, an update pass runs once: it reads videos.xml from ready
 * CD or removable drives and from a web server, keeps entries newer than the database, sends them
 * to the replicator, then searches again. Selecting a video shows its details and loads the media
 * player from a local folder, a drive or the web.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DalvaFen;
using RepGestionSQL;
using LienSGBDM;
using DesignProgress;
using TemplateObjet;
using LoadResources;
using System.IO;
using System.Net.Cache;
using System.Net;
using Microsoft.Win32;

namespace DocsVideo
{
	public partial class Windoc : ObnoTor.VForm
	{
		#region Constructeur

		/// <summary>
		/// QueryHelp sets this to true when at least one keyword query was built, and the
		/// completion handler then expands every category node.
		/// </summary>
		bool _bISearching = false;
		/// <summary>
		/// Guards LookForUpdates so it runs only after the first completed search; because the
		/// update's completion calls QueryHelp again, the search and update would otherwise
		/// alternate endlessly.
		/// </summary>
		bool _bUpdatedOnlyOnce = false;

		public Windoc()
		{
			InitializeComponent();

			// The waiting indicator stays hidden until LookForUpdates shows it.
			HideUpdateControls();

			// The first search starts once the form is displayed, with focus on the keyword box.
			Shown += new EventHandler(Windoc_Shown);
		}

		void Windoc_Shown(object sender, EventArgs e)
		{
			vTextBoxKeyword.Focus();

			QueryHelp();
		}

		/// <summary>
		/// Merges the entries of one videos.xml into vidToUpdate keyed by filename; a later source
		/// overwrites an earlier entry with the same filename, so the web list, read last, wins
		/// over drive lists. A null load adds nothing.
		/// </summary>
		void ManageUpdates(StreamReader videoFile, Dictionary<string, VideoAttributes> vidToUpdate)
		{
			VideoAttributeFile attrs = SerializableXml<VideoAttributeFile>.LoadFromXML(videoFile);

			if (attrs != null)
			{
				foreach (VideoAttributes va in attrs.VideosAttributes)
				{
					if (vidToUpdate.ContainsKey(va.Filename))
						vidToUpdate[va.Filename] = va;
					else
						vidToUpdate.Add(va.Filename, va);
				}
			}
		}

		/// <summary>
		/// Shows the indicator and runs the update pass in the background; on completion the
		/// indicator is hidden and the search reruns so updated videos appear.
		/// </summary>
		void LookForUpdates()
		{
			ShowUpdateControls();

			Traitment traitment = new Traitment();

			traitment.QuietTime = -1;
			traitment.TraitmentProc += new Traitment.TraitmentEventHandler(getUpdatesTraitement_TraitmentProc);
			traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getUpdatesTraitement_TraitmentComplete);

			traitment.BeginExecute(this);
		}

		void getUpdatesTraitement_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			HideUpdateControls();

			QueryHelp();
		}

		/// <summary>
		/// Collects candidate videos from drives and then the web, removes those the database
		/// already has at the same or a later date, and queues one instruction per remaining video.
		/// </summary>
		void getUpdatesTraitement_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			Dictionary<string, VideoAttributes> videoList = new Dictionary<string, VideoAttributes>();

			#region gestion locale

			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				if (drive.IsReady && (drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Removable))
				{
					string sep = Convert.ToString(Path.DirectorySeparatorChar);

					string path = drive.RootDirectory + sep + "Videos";

					// A missing or unreadable file on one drive is ignored so the remaining drives
					// are still read.
					try
					{
						using (StreamReader videoFile = new StreamReader(path + sep + "videos.xml"))
							ManageUpdates(videoFile, videoList);
						continue; // videos.xml trouvé et lu
					}
					catch { continue; } // erreur ou pas de videos.xml dans le dossier Videos du lecteur
				}
			}

			#endregion

			#region gestion web

			// Any failure of the download, such as no network, is swallowed, leaving only the
			// drive entries.
			try
			{
				WebClient web = new WebClient();

				try
				{
					// The cache is bypassed so the current list is fetched; failing to set this is
					// ignored.
					web.CachePolicy = new System.Net.Cache.RequestCachePolicy(RequestCacheLevel.BypassCache);
				}
				catch { }

				using (StreamReader videoFile = new StreamReader(web.OpenRead(new Uri("http://media-server.example/videos/videos.xml")), Encoding.UTF8))
					ManageUpdates(videoFile, videoList);
			}
			catch { } // rien à faire

			#endregion

			#region etude de la liste a mettre a jour

			string sql = "SELECT filename, datecreation FROM video";

			// The reader callback receives videoList through ContextData and removes from it every
			// video that needs no update.
			SQLDirectReader readerVids = new SQLDirectReader(SGBDM.ListeConnexions, sql);

			readerVids.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readerVids_DatasTraitment);
			readerVids.ContextData = videoList;
			readerVids.Execute(Source);

			foreach (VideoAttributes v in videoList.Values)
			{
				RepGestionBase.Replication.Instruction instruction;
				// The category, identified by its label, is the parent instruction, and the video
				// row is nested in its Instructions list.
				instruction = new RepGestionBase.Replication.InstInsToUpdate("video_category", new RepGestionBase.Replication.Field("libelle", v.Category));

				// Keywords are stored wrapped in commas, e.g. menu and print give ",menu,print,",
				// so the search pattern %,word,% matches whole keywords only, the first and last
				// included.
				string keywordslist = ",";

				foreach (string kw in v.Keywords)
					keywordslist += kw + ",";

				// The level enum is stored as its integer value.
				instruction.Instructions.Add(new RepGestionBase.Replication.InstInsToUpdate("video",
					new RepGestionBase.Replication.Field("filename", v.Filename),
					new RepGestionBase.Replication.Field("libelle", v.Nom),
					new RepGestionBase.Replication.Field("datecreation", v.DateCreation),
					new RepGestionBase.Replication.Field("description", v.Description),
					new RepGestionBase.Replication.Field("duree", v.Duree),
					new RepGestionBase.Replication.Field("niveau", Convert.ToInt32(v.Niveau)),
					new RepGestionBase.Replication.Field("keywords", keywordslist)
					)); 

				SGBDM.SendToReplicateur(Source, instruction);
			}

			#endregion
		}

		/// <summary>
		/// Runs over the rows of the filename and creation-date query while Source's cancellation
		/// is checked on each row.
		/// </summary>
		void readerVids_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Dictionary<string, VideoAttributes> videoList = (Dictionary<string, VideoAttributes>)Reader.ContextData;

			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				string name = SqlDataResult.DataReader.GetString(0);
				DateTime datecreation = SqlDataResult.DataReader.GetDateTime(1);

				if (videoList.ContainsKey(name))
				{
					// The listed date is cut to its day before comparing, so a listed video on the
					// same day as the database value or earlier is dropped; only a later day
					// counts as an update. Videos absent from the database stay in the list.
					if (new DateTime(videoList[name].DateCreation.Year, videoList[name].DateCreation.Month, videoList[name].DateCreation.Day) <= datecreation)
						videoList.Remove(name);
				}
			}
		}

		void HideUpdateControls()
		{
			vPanelWaiter1.Hide();
			vLabelVideoUpdate.Hide();
		}

		void ShowUpdateControls()
		{
			vPanelWaiter1.Show();
			vLabelVideoUpdate.Show();
		}

		#endregion

		#region Gestion rapatriement des infos vidéos

		/// <summary>
		/// One search hit: the video number with its summed points; Attributes is filled later by
		/// getVids_DatasTraitment.
		/// </summary>
		class FoundVideo
		{
			public readonly string NoVideo = "";
			public int Points = 0;

			public VideoAttributes Attributes = new VideoAttributes();

			public FoundVideo(string NoVideo, int Points)
			{
				this.NoVideo = NoVideo;
				this.Points = Points;
			}

			/// <summary>
			/// Higher points come first; equal points are ordered by name ascending.
			/// </summary>
			public static int SorterByPoints(FoundVideo a, FoundVideo b)
			{
				if (a.Points == b.Points) return a.Attributes.Nom.CompareTo(b.Attributes.Nom);
				else if (a.Points > b.Points) return -1;
				else return 1;
			}
		}

		/// <summary>
		/// The Points getter returns the highest score among FoundedVideos, or 0 when there are
		/// none, cached on first read, so it must be read only after the list is filled, as the
		/// sort at the end of getVids_DatasTraitment does.
		/// </summary>
		class VideoByCategory
		{
			#region points

			private int _points = -1;

			public int Points
			{
				get
				{
					if (_points < 0)
					{
						int maxPoints = 0;
						foreach (FoundVideo fv in FoundedVideos)
						{
							if (fv.Points > maxPoints) maxPoints = fv.Points;
						}

						_points = maxPoints;
					}

					return _points;
				}
			}

			#endregion

			#region attributes

			public string No_Category = "", CategoryTitle = "";
			public List<FoundVideo> FoundedVideos = new List<FoundVideo>();

			#endregion

			public void Sort()
			{
				FoundedVideos.Sort(FoundVideo.SorterByPoints);
			}

			/// <summary>
			/// Categories with the best-scoring video come first; ties are ordered by title.
			/// </summary>
			public static int SorterByPoints(VideoByCategory a, VideoByCategory b)
			{
				if (a.Points == b.Points) return a.CategoryTitle.CompareTo(b.CategoryTitle);
				else if (a.Points > b.Points) return -1;
				else return 1;
			}
		}

		/// <summary>
		/// Shared by both readers of one search: the scoring pass fills FoundVideos, and the detail
		/// pass attaches attributes to those same objects.
		/// </summary>
		class SearchVideo
		{
			public Dictionary<string, FoundVideo> FoundVideos = new Dictionary<string, FoundVideo>();
		}

		/// <summary>
		/// Filled in the background by getVids_DatasTraitment and cleared at the start of each
		/// search; vTreeView1_AfterSelect reads it to find a video's attributes by category number
		/// and filename.
		/// </summary>
		Dictionary<string, VideoByCategory> _ListVideosCategories = new Dictionary<string, VideoByCategory>();

		public void QueryHelp()
		{
			ClearSelection();

			List<SQLQuery> Queries = new List<SQLQuery>();

			string frmSelect = "SELECT {0}, v.no_video FROM video AS v ";

			string question = vTextBoxKeyword.Text;

			if (question.Trim() != "")
			{
				// Lowercased and split on space, comma, semicolon and apostrophe; empty pieces
				// from repeated separators are skipped below.
				string[] words = question.ToLower().Split(new char[] { ' ', ',', ';', '\'' });

				foreach (string word in words)
				{
					if (word != "")
					{
						string req = "WHERE v.keywords LIKE " + LikeLiteral("%," + word + ",%");

						// Each query selects a constant score with the video number: 3 for a
						// keyword, 2 for the title, 1 for the description, all tagged UID 1. A
						// word found in both keywords and title gives that video 5 points.
						Queries.Add(new SQLQuery(1, string.Format(frmSelect, 3) + req));

						// Words of one or two letters are matched only as whole keywords, never as
						// substrings of titles or descriptions.
						if (word.Length > 2)
						{
							req = "WHERE v.libelle ILIKE " + LikeLiteral("%" + word + "%");

							Queries.Add(new SQLQuery(1, string.Format(frmSelect, 2) + req));

							req = "WHERE v.description ILIKE " + LikeLiteral("%" + word + "%");

							Queries.Add(new SQLQuery(1, string.Format(frmSelect, 1) + req));
						}
					}
				}
			}

			// Without words, a single UID 0 query gives every video 1 point, so the whole
			// catalogue is listed.
			if (Queries.Count == 0)
			{
				_bISearching = false;
				Queries.Add(new SQLQuery(0, string.Format(frmSelect, 1)));
			}
			else _bISearching = true;

			// Declares the two progress steps shown while the search and detail fetch run.
			Traitment Attente = new Traitment(LoadPack.Translate("Recherche des vidéos pouvant convenir..."));
			Attente.Stats.AddStep(new ProgressStep(LoadPack.Translate("Recherche des vidéos..."), LoadPack.Translate("Le programme cherche dans sa base la liste des vidéos ayant un rapport avec votre question..."), false));
			Attente.Stats.AddStep(new ProgressStep(LoadPack.Translate("Rapatriement des informations de vidéos..."), LoadPack.Translate("Le programme interroge la base de données pour rapatrier les informations sur les vidéos trouvées..."), false));

			Attente.TraitmentProc += new Traitment.TraitmentEventHandler(lookVideo_TraitmentProc);
			Attente.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(lookVideo_TraitmentComplete);

			Attente.ContextData = Queries; // Liste des requêtes pour rechercher des vidéos
			Attente.BeginExecute(this);
		}

		/// <summary>
		/// Builds a PostgreSQL escape-string literal by doubling backslashes and single quotes,
		/// e.g. %,o'k,% becomes E'%,o''k,%'.
		/// </summary>
		private static string LikeLiteral(string pattern)
		{
			return "E'" + pattern.Replace("\\", "\\\\").Replace("'", "''") + "'";
		}

		/// <summary>
		/// Rebuilds the tree from the sorted categories; on error or with no result the tree stays
		/// empty. Category nodes are tagged with the category number and video nodes with the
		/// filename, which vTreeView1_AfterSelect relies on.
		/// </summary>
		void lookVideo_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			this.vTreeView1.Nodes.Clear();

			if (Error == null)
			{
				List<VideoByCategory> cats = (List<VideoByCategory>)Source.ContextReturnData;

				if (cats != null)
				{
					foreach (VideoByCategory cat in cats)
					{
						TreeNode cat_node = new TreeNode(cat.CategoryTitle);
						cat_node.Tag = cat.No_Category;
						vTreeView1.Nodes.Add(cat_node);

						foreach (FoundVideo vid in cat.FoundedVideos)
						{
							TreeNode vid_node = new TreeNode(vid.Attributes.Nom);
							vid_node.Tag = vid.Attributes.Filename;
							cat_node.Nodes.Add(vid_node);
						}

						// Results of a keyword search are expanded; the full listing stays
						// collapsed.
						if (_bISearching) cat_node.Toggle(); // déploiement de la catégorie
					}
				}
			}

			vTextBoxKeyword.Focus();

			if (!_bUpdatedOnlyOnce)
			{
				LookForUpdates();
				_bUpdatedOnlyOnce = true;
			}
		}

		/// <summary>
		/// The first reader sums points per video number; the second fetches details only for those
		/// videos and returns the sorted categories.
		/// </summary>
		void lookVideo_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			SearchVideo sv = new SearchVideo();

			List<SQLQuery> Queries = (List<SQLQuery>)Source.ContextData;

			_ListVideosCategories.Clear();

			if (Queries.Count > 0)
			{
				SQLReader Reader = new SQLReader(Queries.ToArray());

				Reader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(searchVids_DatasTraitment);
				Reader.ContextData = sv;

				Reader.Execute(Source);

				SQLReader Reader2;

				// UID 0 marks the full listing, so details are fetched for every video without a
				// filter.
				if (Queries[0].UID == 0)
				{
					Reader2 = new SQLReader("SELECT v.no_video, v.filename, v.libelle, v.description, v.duree, v.niveau, v.keywords, c.no_video_category, c.libelle " +
						"FROM video AS v LEFT JOIN video_category AS c ON (v.no_video_category = c.no_video_category)");
					Reader2.DatasTraitment += new SQLReader.DataTraitmentEventHandler(getVids_DatasTraitment);
					Reader2.ContextData = sv;
					Reader2.Execute(Source);

					Source.ContextReturnData = Reader2.ContextReturnData;
				}
				else
				{
					// With no hits no detail query runs and ContextReturnData stays unset, which
					// leaves the tree empty.
					if (sv.FoundVideos.Count > 0)
					{
						Reader2 = new SQLReader("SELECT v.no_video, v.filename, v.libelle, v.description, v.duree, v.niveau, v.keywords, c.no_video_category, c.libelle " +
							"FROM video AS v LEFT JOIN video_category AS c ON (v.no_video_category = c.no_video_category) " +
							"WHERE v.no_video IN (" + StringSQL.GenerationIN(sv.FoundVideos.Keys) + ")");

						Reader2.DatasTraitment += new SQLReader.DataTraitmentEventHandler(getVids_DatasTraitment);
						Reader2.ContextData = sv;
						Reader2.Execute(Source);

						// The sorted list stored by getVids_DatasTraitment on Reader2 is passed on
						// to the completion handler.
						Source.ContextReturnData = Reader2.ContextReturnData;
					}
				}
			}
		}

		void searchVids_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
		{
			SearchVideo sv = (SearchVideo)Reader.ContextData;

			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				int points = SqlDataResult.DataReader.GetInt32(0);
				string no_video = SqlDataResult.DataReader.GetString(1);

				// A video matched by several queries accumulates their points.
				if (sv.FoundVideos.ContainsKey(no_video))
					sv.FoundVideos[no_video].Points += points;
				else sv.FoundVideos.Add(no_video, new FoundVideo(no_video, points));
			}
		}

		/// <summary>
		/// Creates each category on first sight of its number and attaches a video only if it was
		/// scored, then sorts videos within categories and categories against each other.
		/// </summary>
		void getVids_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
		{
			SearchVideo sv = (SearchVideo)Reader.ContextData;

			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				string no_video = SqlDataResult.DataReader.GetString(0),
					filename = SqlDataResult.DataReader.GetString(1),
					nom = SqlDataResult.DataReader.GetString(2),
					description = SqlDataResult.DataReader.GetString(3);
				int duree = SqlDataResult.DataReader.GetInt32(4);
				VideoAideNiveau niveau = (VideoAideNiveau)SqlDataResult.DataReader.GetInt32(5);

				string keywords = SqlDataResult.DataReader.GetString(6);
				string no_category = SqlDataResult.DataReader.GetString(7);

				if (!_ListVideosCategories.ContainsKey(no_category))
				{
					VideoByCategory cat = new VideoByCategory();

					cat.No_Category = no_category;
					cat.CategoryTitle = SqlDataResult.DataReader.GetString(8);
					_ListVideosCategories.Add(no_category, cat);
				}

				string[] kw = keywords.Split(',');
				List<string> kws = new List<string>();

				// Pieces of one character or less are dropped, which removes the empty pieces left
				// by the surrounding commas.
				for (int i = 0; i < kw.Length; i++) if (kw[i].Length > 1) kws.Add(kw[i]);

				if (sv.FoundVideos.ContainsKey(no_video))
				{
					FoundVideo fv = sv.FoundVideos[no_video];
					fv.Attributes = new VideoAttributes(filename, nom, description, duree, niveau, kws);

					_ListVideosCategories[no_category].FoundedVideos.Add(fv);
				}
			}

			foreach (VideoByCategory cat in _ListVideosCategories.Values)
			{
				Reader.CancelCheck();
				cat.Sort();
			}

			List<VideoByCategory> listc = new List<VideoByCategory>();

			listc.AddRange(_ListVideosCategories.Values);

			listc.Sort(VideoByCategory.SorterByPoints);

			Reader.ContextReturnData = listc;
		}

		#endregion

		#region Gestion de l'affichage de la video

		private void vTreeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Category nodes have no parent; selecting one clears the detail panel.
			if (e.Node.Parent == null) ClearSelection(); // un noeud de catégorie
			else
			{
				try
				{
					this.SuspendLayout();

					VideoAttributes va = null;

					string No_Category = Convert.ToString(e.Node.Parent.Tag);

					foreach (FoundVideo fv in _ListVideosCategories[No_Category].FoundedVideos)
					{
						if (fv.Attributes.Filename == Convert.ToString(e.Node.Tag))
							va = fv.Attributes;
					}

					vLabelNomVid2.Text = va.Nom;
					vLabelDesc2.Text = va.Description;
					vLabelDuree2.Text = LoadPack.FormatDuration(va.Duree);
					vLabelNiveau2.Text = EnumDescription.ReturnDescription(va.Niveau);

					// The video is loaded without playing until the user starts it.
					axWindowsMediaPlayer1.settings.autoStart = false;
					axWindowsMediaPlayer1.Visible = true;

					// Looks first in the videos folder beside the executable, then on the first
					// ready CD or removable drive holding the file, and otherwise uses the web
					// server.
					string url = "file://" + Path.GetDirectoryName(Application.ExecutablePath) + "/videos/" + va.Filename;
					bool bFoundDrive, bFoundMedia;

					if (!File.Exists(Path.GetDirectoryName(Application.ExecutablePath) + "/videos/" + va.Filename))
					{
						bFoundDrive = false;
						bFoundMedia = false;

						foreach (DriveInfo drive in DriveInfo.GetDrives())
						{
							if (drive.IsReady && (drive.DriveType == DriveType.CDRom || drive.DriveType == DriveType.Removable))
							{
								bFoundDrive = true;
								url = "file://" + drive.RootDirectory + "/videos/" + va.Filename;

								bFoundMedia = File.Exists(drive.RootDirectory + "/videos/" + va.Filename);

								if (bFoundMedia) break;
							}
						}

						if (!bFoundDrive || !bFoundMedia)
						{
							url = "http://media-server.example/videos/" + va.Filename;
						}
					}

					axWindowsMediaPlayer1.URL = url;

					vGroupBox1.Enabled = true;
				}
				finally
				{
					this.ResumeLayout();
				}
			}
		}

		#endregion

		private void vButtonOk_Click(object sender, EventArgs e)
		{
			QueryHelp();
		}

		/// <summary>
		/// Resets the labels to "-", unloads and hides the player and disables the detail group;
		/// called before each search and when a category is selected.
		/// </summary>
		private void ClearSelection()
		{
			try
			{
				this.SuspendLayout();

				vLabelNomVid2.Text = "-";
				vLabelDesc2.Text = "-";
				vLabelDuree2.Text = "-";
				vLabelNiveau2.Text = "-";

				axWindowsMediaPlayer1.URL = "";
				axWindowsMediaPlayer1.Visible = false;

				vGroupBox1.Enabled = false;
			}
			finally
			{
				this.ResumeLayout();
			}
		}

		/// <summary>
		/// Closes the form.
		/// </summary>
		private void vButtonTemplate1_Click(object sender, EventArgs e)
		{
			Close();
		}

	}
}
