using System;
using System.Windows.Forms;
using LoadResources;

namespace AvTextBox
{
	/// <summary>
	/// Fenêtre de sélection par défaut d'un AvRecherche sans BaseModifier : une liste (BSelect)
	/// que l'AvRecherche règle (tables, conditions, limite) avant MiseEnForme. Une sélection
	/// range la référence choisie dans ret et ferme la fenêtre ; fermée sans sélection, ret
	/// reste vide.
	/// </summary>
	internal class SelectForm : ObnoTor.VForm
	{
		public Browse.Browse BSelect;
		private MelnoBex.VButton vButtonSelect;
		private MelnoBex.VButton vButtonFermer;
		private Panel panelBoutons;

		/// <summary>
		/// Référence de la ligne choisie, vide tant que rien n'est sélectionné.
		/// </summary>
		public string ret = "";

		private AvRecherche _Recherche;
		private Filters.FilterComponent _FilterComponent;

		public SelectForm(string Titre, AvRecherche Recherche, Filters.FilterComponent FilterComponent)
		{
			InitializeComponent();
			Text = Titre;
			_Recherche = Recherche;
			_FilterComponent = FilterComponent;
		}

		/// <summary>
		/// Reprend les colonnes de l'AvRecherche et son filtre ; la lecture part à l'affichage.
		/// </summary>
		public void MiseEnForme()
		{
			foreach (Browse.BrowseColumnHeader Colonne in _Recherche.Columns)
				BSelect.Columns.Add(Colonne);
			if (_FilterComponent != null)
				BSelect.SetFilters(_FilterComponent.XMLFilter);
		}

		/// <summary>
		/// Une AvRecherche sans FormSize lui donne (0, 0) : la fenêtre prend alors sa taille minimale.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (Width < MinimumSize.Width || Height < MinimumSize.Height)
				Size = MinimumSize;
			base.OnLoad(e);
		}

		private void BSelect_EventSelection(object sender, Listes.BrowseEventDataArgs e)
		{
			ret = e.ChampDeSelection == null ? "" : e.ChampDeSelection.ToString();
		}

		private void vButtonFermer_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void InitializeComponent()
		{
			this.BSelect = new Browse.Browse();
			this.vButtonSelect = new MelnoBex.VButton();
			this.vButtonFermer = new MelnoBex.VButton();
			this.panelBoutons = new Panel();
			this.panelBoutons.SuspendLayout();
			this.SuspendLayout();
			//
			// BSelect
			//
			this.BSelect.Dock = DockStyle.Fill;
			this.BSelect.BSelect = this.vButtonSelect;
			this.BSelect.EventSelection += new Listes.EventData(this.BSelect_EventSelection);
			//
			// vButtonSelect
			//
			this.vButtonSelect.Text = LoadPack.Translate("Sélectionner");
			this.vButtonSelect.Dock = DockStyle.Right;
			this.vButtonSelect.Width = 100;
			//
			// vButtonFermer
			//
			this.vButtonFermer.Text = LoadPack.Translate("Fermer");
			this.vButtonFermer.Dock = DockStyle.Right;
			this.vButtonFermer.Width = 100;
			this.vButtonFermer.Click += new EventHandler(this.vButtonFermer_Click);
			//
			// panelBoutons
			//
			this.panelBoutons.Dock = DockStyle.Bottom;
			this.panelBoutons.Height = 32;
			this.panelBoutons.Controls.Add(this.vButtonSelect);
			this.panelBoutons.Controls.Add(this.vButtonFermer);
			//
			// SelectForm
			//
			this.Controls.Add(this.BSelect);
			this.Controls.Add(this.panelBoutons);
			this.StartPosition = FormStartPosition.CenterParent;
			// Taille d'une liste lisible
			this.MinimumSize = new System.Drawing.Size(500, 350);
			this.panelBoutons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
