/*
 * Edits a filter component's selection in a modal dialog, and lets the user store it under a name
 * in mr_filtre or load one stored earlier. The constructor snapshots the component's XML selection
 * and its owned-filter number and name, builds the layout, then Lire fills _Gardes and the name
 * box in matching order. Picking a name runs Reprendre, which writes that row into the component;
 * Enregistrer sends an insert or update through the replicator and reloads the list when it
 * succeeds. Closing without OK puts the snapshot back, but rows already saved stay in the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using RepGestionBase.Replication;

namespace ExtractionWindow
{
	/// <summary>
	/// Fenêtre d'édition des filtres d'un composant, ouverte par FiltreBouton et FilterContextMenu.
	/// La sélection est modifiée directement ; Annuler remet celle d'avant l'ouverture. Elle se garde
	/// sous un nom pour le profil (mr_filtre, sur les tables de la requête filtrée : concerned_tables),
	/// et un filtre gardé se reprend par son nom (le filtre « possédé » du composant).
	/// </summary>
	internal class FiltreFenetre : Form
	{
		private FrontEndFilterComponent _Composant;
		/// <summary>
		/// Captured at opening so OnFormClosed can restore the component when the dialog is not
		/// confirmed.
		/// </summary>
		private string _SelectionInitiale, _NoInitial, _NomInitial;
		private FiltersControl _Filtres;
		private ComboBox _Nom;
		private string _No_Profil, _Tables;
		/// <summary>Les filtres gardés du profil sur ces tables : {no_mr_filtre, nom, xml_def}</summary>
		private List<string[]> _Gardes = new List<string[]>();

		public FiltreFenetre(FrontEndFilterComponent Composant, string No_Profil)
		{
			_Composant = Composant;
			_SelectionInitiale = Composant.XMLFilter;
			_NoInitial = Composant.No_OwnedFilter;
			_NomInitial = Composant.Name_OwnedFilter;
			// An empty profile number falls back to the current user's profile; the value must
			// parse as a 64-bit integer, because Lire passes it through Convert.ToInt64.
			_No_Profil = No_Profil != "" ? No_Profil : Parametre.CurrentUser.Params.No_Profil;
			// The query's tables joined with ", " form the concerned_tables key, and both Lire and
			// Enregistrer use this same string; a query on two tables gives, e.g., "critmod,
			// modele".
			_Tables = string.Join(", ", Array.ConvertAll(Filters.FilterComponent.ExtractTablesFromQuery(Composant.FilteredSQLQuery), t => t.ToString()));

			Text = LoadPack.Translate("Filtres");
			Size = new Size(640, 420);
			MinimumSize = new Size(420, 240);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;

			_Filtres = new FiltersControl();
			_Filtres.Dock = DockStyle.Fill;
			_Filtres.ExtractComponent = Composant;

			Label nom = new Label();
			nom.Text = LoadPack.Translate("Nom du filtre");
			nom.AutoSize = true;
			nom.Margin = new Padding(3, 8, 3, 0);
			_Nom = new ComboBox();
			_Nom.Width = 260;
			Button enregistrer = new Button();
			enregistrer.Text = LoadPack.Translate("Enregistrer");
			enregistrer.AutoSize = true;
			enregistrer.Click += delegate { Enregistrer(); };
			FlowLayoutPanel haut = new FlowLayoutPanel();
			haut.Dock = DockStyle.Top;
			haut.AutoSize = true;
			haut.Controls.AddRange(new Control[] { nom, _Nom, enregistrer });

			Button ok = new Button();
			ok.Text = LoadPack.Translate("Ok");
			ok.DialogResult = DialogResult.OK;
			Button annuler = new Button();
			annuler.Text = LoadPack.Translate("Annuler");
			annuler.DialogResult = DialogResult.Cancel;
			AcceptButton = ok;
			CancelButton = annuler;

			FlowLayoutPanel boutons = new FlowLayoutPanel();
			boutons.Dock = DockStyle.Bottom;
			boutons.AutoSize = true;
			boutons.FlowDirection = FlowDirection.RightToLeft;
			boutons.Controls.Add(annuler);
			boutons.Controls.Add(ok);

			// WinForms docks controls from the last added to the first, so adding the Fill control
			// first lets the top and bottom panels take their space before it fills the rest.
			Controls.Add(_Filtres);
			Controls.Add(boutons);
			Controls.Add(haut);
			Lire();
			// Subscribed only after Lire has filled the list, so building the form does not apply
			// a stored filter.
			_Nom.SelectedIndexChanged += delegate { Reprendre(); };
		}

		private void Lire()
		{
			_Gardes.Clear();
			IDbConnection Connexion = SGBDM.ListeConnexions.GetConnection(null);
			try
			{
				using (IDbCommand Cmd = Connexion.CreateCommand())
				{
					Cmd.CommandText = "SELECT no_mr_filtre, nom, xml_def FROM mr_filtre WHERE no_profil = @p AND concerned_tables = @t AND quarantaine = 0 ORDER BY nom";
					foreach (KeyValuePair<string, object> Valeur in new Dictionary<string, object> { { "@p", Convert.ToInt64(_No_Profil) }, { "@t", _Tables } })
					{
						IDbDataParameter p = Cmd.CreateParameter();
						p.ParameterName = Valeur.Key;
						p.Value = Valeur.Value;
						Cmd.Parameters.Add(p);
					}
					using (IDataReader r = Cmd.ExecuteReader())
						while (r.Read()) _Gardes.Add(new string[] { Convert.ToString(r[0]), Convert.ToString(r[1]), Convert.ToString(r[2]) });
				}
			}
			finally
			{
				// In finally so the connection is handed back even when the query throws.
				SGBDM.ListeConnexions.Delock(Connexion);
			}
			_Nom.Items.Clear();
			// Names are added in _Gardes order, so a combo index is also an index into _Gardes.
			foreach (string[] Garde in _Gardes) _Nom.Items.Add(Garde[1]);
		}

		/// <summary>Le filtre gardé choisi devient la sélection du composant</summary>
		private void Reprendre()
		{
			// Index -1 occurs when the list is cleared or no name matches; in that case the
			// component is left unchanged.
			if (_Nom.SelectedIndex < 0) return;
			string[] Garde = _Gardes[_Nom.SelectedIndex];
			_Composant.XMLFilter = Garde[2];
			_Composant.No_OwnedFilter = Garde[0];
			_Composant.Name_OwnedFilter = Garde[1];
			_Filtres.ExtractComponent = _Composant;
		}

		/// <summary>La sélection gardée sous le nom saisi : un nom déjà gardé est mis à jour</summary>
		private void Enregistrer()
		{
			string Nom = _Nom.Text.Trim();
			if (Nom == "")
			{
				new ObnoTor.VCtrlHotSpot(_Nom, 150994945);
				return;
			}
			// Matched ignoring case, so saving "Hiver" when "hiver" exists updates that row
			// instead of adding a new one.
			int Rang = _Gardes.FindIndex(g => string.Equals(g[1], Nom, StringComparison.OrdinalIgnoreCase));
			Instructions Instructions = new Instructions();
			Instructions.Add(Rang < 0 ? GestionBase.Add.Filtre(_No_Profil, Nom, _Composant.XMLFilter, _Tables)
				: GestionBase.Update.Filtre(_Gardes[Rang][0], _No_Profil, Nom, _Composant.XMLFilter, _Tables));
			Traitment Envoi = new Traitment(LoadPack.Translate("Enregistrement du filtre"));
			Envoi.TraitmentProc += delegate(Traitment Source, TemplateObjet.ProgressStats Stats)
			{
				// A reply other than OK is thrown as a RepException, so the completion handler
				// sees Error and skips the reload.
				RepClient.RepMessage Reponse = SGBDM.SendToReplicateur(Source, Instructions);
				if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
					throw new RepGestionBase.RepException(Reponse);
			};
			Envoi.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error != null) return;
				Lire();
				// Selecting the saved name fires Reprendre, which sets the component's
				// owned-filter number from the reloaded row; for a new filter, this is how the
				// component gets its no_mr_filtre.
				_Nom.SelectedIndex = _Gardes.FindIndex(g => string.Equals(g[1], Nom, StringComparison.OrdinalIgnoreCase));
			};
			Envoi.BeginExecute(this);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Annuler, Escape and the close box all leave a result other than OK, so any change
			// made by the grid or by Reprendre is undone.
			if (DialogResult != DialogResult.OK)
			{
				_Composant.XMLFilter = _SelectionInitiale;
				_Composant.No_OwnedFilter = _NoInitial;
				_Composant.Name_OwnedFilter = _NomInitial;
			}
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Ouvre la fenêtre sur le composant, les filtres gardés de No_Profil (l'utilisateur s'il est vide)
		/// proposés ; vrai si l'utilisateur a validé sa sélection.
		/// </summary>
		public static bool Editer(IWin32Window Proprietaire, FrontEndFilterComponent Composant, string No_Profil = "")
		{
			// A null component returns false without opening anything; the using block disposes
			// the dialog once ShowDialog returns.
			if (Composant == null) return false;
			using (FiltreFenetre fenetre = new FiltreFenetre(Composant, No_Profil))
				return fenetre.ShowDialog(Proprietaire) == DialogResult.OK;
		}
	}
}
