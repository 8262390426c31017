using System;
using System.Text;
using System.Windows.Forms;
using Listes;
using MelnoBex;

namespace FicheStock
{
	/// <summary>
	/// En-tête des onglets de la fiche stock : le modèle choisi dans la liste de la fiche (FSMere),
	/// chaque colonne de cette liste en « intitulé : valeur ». Les deux premières colonnes de la liste
	/// sont le code et le libellé du modèle.
	/// </summary>
	public class IModele : VUserControl
	{
		private VLabel vLabelModele;
		private Browse.Browse _BrowseRef = null;
		private string _CodeModele = "";
		private string _NomDuModele = "";

		public IModele()
		{
			vLabelModele = new VLabel();
			vLabelModele.Dock = DockStyle.Fill;
			vLabelModele.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			vLabelModele.AutoEllipsis = true;
			Controls.Add(vLabelModele);
			Name = "IModele";
			Size = new System.Drawing.Size(545, 21);
		}

		/// <summary>
		/// Liste des modèles d'où viennent les valeurs et leur mise en forme
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public Browse.Browse BrowseRef
		{
			set { _BrowseRef = value; }
		}

		/// <summary>
		/// Code du modèle affiché, vide sans modèle
		/// </summary>
		public string CodeModele
		{
			get { return _CodeModele; }
		}

		/// <summary>
		/// Affiche le modèle de la ligne donnée (la ligne choisie dans BrowseRef) ; null l'efface.
		/// </summary>
		public void ModifInfo(BListViewItem Modele)
		{
			_CodeModele = "";
			_NomDuModele = "";
			StringBuilder Texte = new StringBuilder();
			if (Modele != null && _BrowseRef != null)
			{
				for (int i = 0; i < _BrowseRef.Columns.Count && i < Modele.data.Length; i++)
				{
					BColumnHeader Colonne = _BrowseRef.Columns[i];
					string Valeur = Modele.data[i].formatText(Colonne);
					if (i == 0) _CodeModele = Convert.ToString(Modele.data[i].donnee);
					else if (i == 1) _NomDuModele = (_CodeModele + " " + Valeur).Trim();
					if (Colonne.Width > 0 && Valeur != "")
						Texte.Append(Colonne.Text).Append(" : ").Append(Valeur).Append("   ");
				}
			}
			vLabelModele.Text = Texte.ToString().TrimEnd();
		}

		/// <summary>
		/// Code et libellé du modèle affiché, pour le titre des listes des onglets
		/// </summary>
		public string NomDuModele()
		{
			return _NomDuModele;
		}
	}
}
