/*
 * Shows the connected profile's mailboxes, the messages of the chosen box and the message being
 * read. The box list holds the four standard folders and then any other folder stored for the
 * profile, and _Repertoires keeps the folder codes at the same indexes as the displayed names.
 * Choosing a box reloads its messages and empties the reader; choosing a single message loads it
 * into the reader. A change reported by the reader reloads the list and keeps the selection. While
 * the form is open, a static poller reads every two seconds how many blocks of each attachment
 * have arrived locally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using RepClient.RepMessaging;
using RepGestionSQL;
using TemplateObjet;

namespace IMailer
{
	/// <summary>
	/// Système › Ma messagerie : les boîtes du profil connecté (réception, annonces, éléments
	/// envoyés, corbeille et ses dossiers), les messages de la boîte choisie et le message lu
	/// </summary>
	public class MsgReceiptBox : ObnoTor.VForm
	{
		/// <summary>
		/// These four come first, in this order, and a stored folder with one of these codes is not
		/// listed a second time.
		/// </summary>
		static readonly string[] BoitesStd = new string[] { "INBOX", "ANNOUNCE", "SENT", "TRASH" };

		readonly ListBox _Boites = new ListBox();
		readonly ListView _Messages = new ListView();
		readonly CtrlIMailReader _Lecteur = new CtrlIMailReader();
		readonly List<string> _Repertoires = new List<string>();

		public MsgReceiptBox()
		{
			Text = LoadPack.Translate("Ma messagerie");
			Size = new System.Drawing.Size(1000, 700);

			ToolStrip Outils = new ToolStrip();
			Outils.Items.Add(LoadPack.Translate("Nouveau message"), null, delegate { new IMailCompose(null, false, false).Show(this); });
			Outils.Items.Add(LoadPack.Translate("Déplacer"), null, delegate { Deplacer(); });
			Outils.Items.Add(LoadPack.Translate("Actualiser"), null, delegate { ChargeBoites(); });

			_Boites.Dock = DockStyle.Left;
			_Boites.Width = 180;
			_Boites.SelectedIndexChanged += delegate { ChargeMessages(true); };

			_Messages.Dock = DockStyle.Top;
			_Messages.Height = 250;
			_Messages.View = View.Details;
			_Messages.FullRowSelect = true;
			_Messages.HideSelection = false;
			_Messages.Columns.Add(LoadPack.Translate("De"), 200);
			_Messages.Columns.Add(LoadPack.Translate("Sujet"), 400);
			_Messages.Columns.Add(LoadPack.Translate("Date"), 150);
			_Messages.SelectedIndexChanged += delegate
			{
				// _Relecture makes this ignore the selection events raised while the list is being
				// rebuilt; selecting several rows loads nothing.
				if (_Messages.SelectedItems.Count == 1 && !_Relecture)
					_Lecteur.LoadIMail((string)_Messages.SelectedItems[0].Tag, Repertoire);
			};

			_Lecteur.Dock = DockStyle.Fill;
			// Lu, déplacé ou supprimé : la liste est relue, le message lu reste affiché et choisi
			_Lecteur.OnMsgModification = delegate(object sender, norroZo.IMail.MetierMsg e) { ChargeMessages(false); };

			Controls.Add(_Lecteur);
			Controls.Add(_Messages);
			Controls.Add(_Boites);
			Controls.Add(Outils);

			Load += delegate
			{
				ChargeBoites();
				AttachmentStatusPoller.Start();
			};
			FormClosed += delegate { AttachmentStatusPoller.Stop(); };
		}

		string Repertoire
		{
			get { return _Boites.SelectedIndex < 0 ? "INBOX" : _Repertoires[_Boites.SelectedIndex]; }
		}

		static string NomBoite(string Repertoire)
		{
			switch (Repertoire)
			{
				case "INBOX": return LoadPack.Translate("Boîte de réception");
				case "ANNOUNCE": return LoadPack.Translate("Annonces");
				case "SENT": return LoadPack.Translate("Eléments envoyés");
				case "TRASH": return LoadPack.Translate("Corbeille");
				// A folder that is not one of the standard ones is shown under its stored name.
				default: return Repertoire;
			}
		}

		void ChargeBoites()
		{
			// The current folder code is kept so the same box can be selected again after the
			// rebuild. If that folder is gone, IndexOf gives -1 and Math.Max falls back to index
			// 0, the inbox.
			string Courant = Repertoire;
			_Repertoires.Clear();
			_Repertoires.AddRange(BoitesStd);
			Lire("SELECT DISTINCT repertoire FROM imessage_profil WHERE no_profil = @p ORDER BY repertoire", null, delegate(IDataReader r)
			{
				if (!r.IsDBNull(0) && !_Repertoires.Contains(r.GetString(0))) _Repertoires.Add(r.GetString(0));
			});
			_Boites.Items.Clear();
			foreach (string Rep in _Repertoires) _Boites.Items.Add(NomBoite(Rep));
			// The list was just cleared, so setting the index raises SelectedIndexChanged, which
			// reloads the messages and empties the reader.
			_Boites.SelectedIndex = Math.Max(0, _Repertoires.IndexOf(Courant));
		}

		bool _Relecture = false;

		void ChargeMessages(bool ViderLecteur)
		{
			List<string> Choisis = new List<string>();
			// When the reader is kept, the keys of the selected rows are noted so the same rows
			// can be selected again after the reload.
			if (!ViderLecteur) foreach (ListViewItem Item in _Messages.SelectedItems) Choisis.Add((string)Item.Tag);
			_Relecture = true;
			_Messages.BeginUpdate();
			_Messages.Items.Clear();
			// Quarantined messages are left out and the newest come first. The send date is read
			// as UTC and shown in local time.
			Lire("SELECT b.no_imessage_profil, m.expediteur, m.sujet, m.date_envoi, b.lu FROM imessage_profil b INNER JOIN imessage m ON m.no_imessage = b.no_imessage " +
				"WHERE b.no_profil = @p AND b.repertoire = @r AND m.quarantaine = 0 ORDER BY m.date_envoi DESC", Repertoire, delegate(IDataReader r)
			{
				ListViewItem Item = new ListViewItem(new string[] { r.IsDBNull(1) ? "" : r.GetString(1), r.IsDBNull(2) ? "" : r.GetString(2),
					r.IsDBNull(3) ? "" : DateTime.SpecifyKind(r.GetDateTime(3), DateTimeKind.Utc).ToLocalTime().ToString("g") });
				// The row key is the profile-message number as text; the reader and the move form
				// receive this key.
				Item.Tag = Convert.ToString(r.GetInt64(0));
				// Les messages non lus sont en gras
				if (r.IsDBNull(4) || Convert.ToInt32(r.GetValue(4)) == 0)
					Item.Font = new System.Drawing.Font(_Messages.Font, System.Drawing.FontStyle.Bold);
				// The earlier selection is set while _Relecture is still true, so restoring it
				// does not reload the reader.
				_Messages.Items.Add(Item).Selected = Choisis.Contains((string)Item.Tag);
			});
			_Messages.EndUpdate();
			_Relecture = false;
			if (ViderLecteur) _Lecteur.NoMessage();
		}

		void Deplacer()
		{
			if (_Messages.SelectedItems.Count == 0) return;
			List<string> NoMails = new List<string>();
			foreach (ListViewItem Item in _Messages.SelectedItems) NoMails.Add((string)Item.Tag);
			MoveMsgTo mvto = new MoveMsgTo(NoMails);
			mvto.CurrentFolder = Repertoire;
			// The move form gets the displayed names in the same order as the box list.
			foreach (string Rep in _Repertoires) mvto.PrepareBox(NomBoite(Rep));
			// Once the move form closes, both the boxes and the messages are reloaded, whatever it
			// did.
			mvto.FormClosed += delegate { ChargeBoites(); ChargeMessages(true); };
			mvto.ShowOwned(this);
		}

		/// <summary>Lit les lignes de la requête pour le profil connecté (@p) et la boîte @r</summary>
		void Lire(string Sql, string Rep, Action<IDataReader> Ligne)
		{
			SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
			Reader.RawTraitement += delegate(SQLDirectReader Source)
			{
				using (IDbCommand cmd = Source.SQLConnection.CreateCommand())
				{
					cmd.CommandText = Sql;
					// The profile number is bound as a 64-bit value, and @r is bound only when a
					// folder is given, so the box query passes null.
					Parametre(cmd, "@p", Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil));
					if (Rep != null) Parametre(cmd, "@r", Rep);
					using (IDataReader r = cmd.ExecuteReader())
						while (r.Read()) Ligne(r);
				}
			};
			Reader.Execute(this);
		}

		static void Parametre(IDbCommand Cmd, string Nom, object Valeur)
		{
			IDbDataParameter p = Cmd.CreateParameter();
			p.ParameterName = Nom;
			p.Value = Valeur;
			Cmd.Parameters.Add(p);
		}

		/// <summary>
		/// Suivi des pièces jointes du profil connecté qu'on récupère du service superviseur : pour
		/// chacune, les blocs déjà arrivés dans la base locale sur le total. Relu toutes les deux
		/// secondes tant que la messagerie est ouverte, ou tout de suite par Flush.
		/// </summary>
		public static class AttachmentStatusPoller
		{
			static System.Threading.Timer _Timer = null;
			static readonly object _Sync = new object();

			public static PJProgression Progression = null;

			internal static void Start()
			{
				// Start does nothing when the timer already exists. The first tick fires at once,
				// then one every 2000 ms.
				lock (_Sync)
					if (_Timer == null) _Timer = new System.Threading.Timer(delegate { Flush(); }, null, 0, 2000);
			}

			internal static void Stop()
			{
				lock (_Sync)
					if (_Timer != null)
					{
						_Timer.Dispose();
						_Timer = null;
					}
			}

			public static void Flush()
			{
				// The whole read holds _Sync, so timer ticks, direct Flush calls and Stop never
				// run at the same time.
				lock (_Sync)
				{
					List<PJProfil> Progressions = new List<PJProfil>();
					string NoProfil = SGBDM.Replicateur.CurrentUser.No_Profil;
					IDbConnection cnx = SGBDM.ListeConnexions.GetConnection(null);
					try
					{
						using (IDbCommand cmd = cnx.CreateCommand())
						{
							// The LEFT JOIN with COUNT on the data key gives 0 for an attachment
							// that has no block yet. An attachment on one message with total_block
							// 10 and 4 data rows reads as 4 done out of 10.
							cmd.CommandText = "SELECT pj.no_piece_jointe, pj.total_block, COUNT(d.no_piece_jointe_data) FROM imessage_profil b " +
								"INNER JOIN piece_jointe_imessage l ON l.no_imessage = b.no_imessage INNER JOIN piece_jointe pj ON pj.no_piece_jointe = l.no_piece_jointe " +
								"LEFT JOIN piece_jointe_data d ON d.no_piece_jointe = pj.no_piece_jointe WHERE b.no_profil = @p GROUP BY pj.no_piece_jointe, pj.total_block";
							Parametre(cmd, "@p", Convert.ToInt64(NoProfil));
							using (IDataReader r = cmd.ExecuteReader())
								while (r.Read())
								{
									PJProgress Pj = new PJProgress();
									Pj.No_PieceJointe = Convert.ToString(r.GetInt64(0));
									// A missing total counts as 0 blocks.
									Pj.NbBlockTotal = r.IsDBNull(1) ? 0 : Convert.ToInt32(r.GetValue(1));
									Pj.NbBlockDone = Convert.ToInt32(r.GetValue(2));
									PJProfil Profil = new PJProfil();
									Profil.PieceJointe = Pj;
									Profil.No_Profil = NoProfil;
									Progressions.Add(Profil);
								}
						}
					}
					finally
					{
						SGBDM.ListeConnexions.Delock(cnx);
					}
					// Progression is replaced only after a full read, so readers see a whole
					// snapshot. If the query throws, the previous snapshot stays.
					PJProgression Nouvelle = new PJProgression();
					Nouvelle.Progressions = Progressions.ToArray();
					Progression = Nouvelle;
				}
			}
		}
	}
}
