using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace ExtractionWindow
{
	/// <summary>
	/// Fenêtre d'édition des filtres d'un composant, ouverte par FiltreBouton et FilterContextMenu.
	/// La sélection est modifiée directement ; Annuler remet celle d'avant l'ouverture.
	/// </summary>
	internal class FiltreFenetre : Form
	{
		private FrontEndFilterComponent _Composant;
		private string _SelectionInitiale;

		public FiltreFenetre(FrontEndFilterComponent Composant)
		{
			_Composant = Composant;
			_SelectionInitiale = Composant.XMLFilter;

			Text = LoadPack.Translate("Filtres");
			Size = new Size(640, 420);
			MinimumSize = new Size(420, 240);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;

			FiltersControl filtres = new FiltersControl();
			filtres.Dock = DockStyle.Fill;
			filtres.ExtractComponent = Composant;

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

			Controls.Add(filtres);
			Controls.Add(boutons);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
				_Composant.XMLFilter = _SelectionInitiale;
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Ouvre la fenêtre sur le composant ; vrai si l'utilisateur a validé sa sélection.
		/// </summary>
		public static bool Editer(IWin32Window Proprietaire, FrontEndFilterComponent Composant)
		{
			if (Composant == null) return false;
			using (FiltreFenetre fenetre = new FiltreFenetre(Composant))
				return fenetre.ShowDialog(Proprietaire) == DialogResult.OK;
		}
	}
}
