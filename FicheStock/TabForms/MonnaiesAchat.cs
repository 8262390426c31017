using System;
using System.Windows.Forms;
using MelnoBex;

namespace FicheStock.TabForms
{
	/// <summary>
	/// Choix d'une monnaie d'achat pour montrer les prix d'achat dans cette monnaie : une case à
	/// cocher et la monnaie (no_monnaies) choisie. EvChangement se produit à chaque changement de
	/// l'une ou de l'autre.
	/// </summary>
	public class MonnaiesAchat : VUserControl
	{
		private VCheckBox vCheckBoxMonnaie;
		private AvTextBox.AvRecherche avRechercheMonnaie;
		private Browse.BrowseColumnHeader bNom;
		private Browse.BrowseColumnHeader bSymbole;

		public event EventHandler EvChangement;

		public MonnaiesAchat()
		{
			vCheckBoxMonnaie = new VCheckBox();
			avRechercheMonnaie = new AvTextBox.AvRecherche();
			bNom = new Browse.BrowseColumnHeader();
			bSymbole = new Browse.BrowseColumnHeader();
			SuspendLayout();
			vCheckBoxMonnaie.Location = new System.Drawing.Point(0, 2);
			vCheckBoxMonnaie.Name = "vCheckBoxMonnaie";
			vCheckBoxMonnaie.Size = new System.Drawing.Size(140, 17);
			vCheckBoxMonnaie.Text = "PA en monnaie d'achat";
			vCheckBoxMonnaie.CheckedChanged += Changement;
			bNom.ChampSQL = "nom";
			bNom.Text = "Nom";
			bNom.Width = 150;
			bSymbole.ChampSQL = "symbole";
			bSymbole.Text = "Symbole";
			bSymbole.Width = 60;
			avRechercheMonnaie.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			avRechercheMonnaie.Columns.AddRange(new Listes.BColumnHeader[] { bNom, bSymbole });
			avRechercheMonnaie.FormSize = new System.Drawing.Size(300, 250);
			avRechercheMonnaie.Location = new System.Drawing.Point(145, 0);
			avRechercheMonnaie.Name = "avRechercheMonnaie";
			avRechercheMonnaie.Size = new System.Drawing.Size(160, 21);
			avRechercheMonnaie.SqlAddColSelect = "nom, symbole";
			avRechercheMonnaie.SqlAddTable = "monnaies";
			avRechercheMonnaie.SqlChampDeReference = "no_monnaies";
			avRechercheMonnaie.Titre = "Monnaies";
			avRechercheMonnaie.DataChanged += Changement;
			Controls.Add(vCheckBoxMonnaie);
			Controls.Add(avRechercheMonnaie);
			Name = "MonnaiesAchat";
			Size = new System.Drawing.Size(305, 21);
			ResumeLayout(false);
		}

		/// <summary>
		/// Montre ou non les prix d'achat dans la monnaie choisie
		/// </summary>
		public bool Check
		{
			get { return vCheckBoxMonnaie.Checked; }
			set { vCheckBoxMonnaie.Checked = value; }
		}

		/// <summary>
		/// Numéro de la monnaie choisie, vide sans choix
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		public string Choix
		{
			get { return avRechercheMonnaie.Choix; }
			set { avRechercheMonnaie.Choix = value; }
		}

		private void Changement(object sender, EventArgs e)
		{
			if (EvChangement != null) EvChangement(this, EventArgs.Empty);
		}
	}
}
