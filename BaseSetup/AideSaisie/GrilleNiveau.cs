/*
 * Window that lists one of four level grids, chosen by Grille. Setting Grille sets the title from
 * the current user's label for that level and points the browse at the matching grilleniveauN
 * table and no_grilleniveauN reference field. The four subclasses only fix the level in their
 * constructors. Each browse event (create, modify, select, delete) gets the level as its
 * BrowseContext, and UpdateIU works the title out again when the interface is refreshed.
 */
using Templates;
using Listes;
using TemplateObjet;
using Browse;
using System.Windows.Forms;
using LoadResources;
using IOLicence;
using Parametre;

namespace BaseSetup.AideSaisie
{
	public partial class GrilleNiveau : ManagingWindow
	{
		public enum TypeGrille
		{
			Niveau1,
			Niveau2,
			Niveau3,
			Niveau4,
		}

		private BrowseColumnHeader browseColumnHeader1;
		/// <summary>
		/// This initializer does not run the Grille setter, so the browse table and reference field
		/// stay unset until Grille is assigned.
		/// </summary>
		private TypeGrille _Grille = TypeGrille.Niveau1;

		public TypeGrille Grille
		{
			get { return _Grille; }
			// The setter uses browse, so it works only after InitializeComponent has created it; a
			// subclass's assignment runs after the base constructor, so it meets this need. For
			// example, Niveau3 sets SqlAddTable to "grilleniveau3" and SqlChampDeReference to
			// "no_grilleniveau3".
			set
			{
				_Grille = value;

				switch (_Grille)
				{
					case TypeGrille.Niveau1:
						Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau1);
						browse.SqlAddTable = "grilleniveau1";
						browse.SqlChampDeReference = "no_grilleniveau1";
						break;
					case TypeGrille.Niveau2:
						Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau2);
						browse.SqlAddTable = "grilleniveau2";
						browse.SqlChampDeReference = "no_grilleniveau2";
						break;
					case TypeGrille.Niveau3:
						Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau3);
						browse.SqlAddTable = "grilleniveau3";
						browse.SqlChampDeReference = "no_grilleniveau3";
						break;
					case TypeGrille.Niveau4:
						Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau4);
						browse.SqlAddTable = "grilleniveau4";
						browse.SqlChampDeReference = "no_grilleniveau4";
						break;
				}
			}
		}

		public GrilleNiveau()
		{
			InitializeComponent();
		}

		public override void UpdateIU(UserConfort UserConfort)
		{
			// In design mode this returns before the base refresh, so the user's level labels are
			// not read there. Only the title is worked out again below; the browse table stays as
			// Grille set it.
			if (Parametre.Params.DesignMode) return;

			base.UpdateIU(UserConfort);

			switch (_Grille)
			{
				case TypeGrille.Niveau1:
					Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau1);
					break;
				case TypeGrille.Niveau2:
					Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau2);
					break;
				case TypeGrille.Niveau3:
					Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau3);
					break;
				case TypeGrille.Niveau4:
					Text = LoadPack.StringFormat("Grille de saisie de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau4);
					break;
			}
		}

#region Browse

		private void browse_EventCreation(object sender, BrowseEventDataArgs e)
		{
			e.BrowseContext = Grille;
		}

		private void browse_EventModification(object sender, BrowseEventDataArgs e)
		{
			e.BrowseContext = Grille;
		}

		private void browse_EventSelection(object sender, BrowseEventDataArgs e)
		{
			e.BrowseContext = Grille;
		}

		private void browse_EventSuppression(object sender, BrowseEventDataArgs e)
		{
			e.BrowseContext = Grille;
		}
#endregion
	}

	public class GrilleNiveau1 : GrilleNiveau
	{
		public GrilleNiveau1()
		{
			this.Grille = TypeGrille.Niveau1;
		}
	}
	public class GrilleNiveau2 : GrilleNiveau
	{
		public GrilleNiveau2()
		{
			this.Grille = TypeGrille.Niveau2;
		}
	}
	public class GrilleNiveau3 : GrilleNiveau
	{
		public GrilleNiveau3()
		{
			this.Grille = TypeGrille.Niveau3;
		}
	}
	public class GrilleNiveau4 : GrilleNiveau
	{
		public GrilleNiveau4()
		{
			this.Grille = TypeGrille.Niveau4;
		}
	}
}
