using System;
using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;

namespace ExtractionWindow
{
	/// <summary>
	/// Menu contextuel des filtres d'un composant : édition des filtres (si EnabledOwnFilters) et
	/// retrait de tous les filtres. Chaque changement validé lève SelectedFilter.
	/// </summary>
	public class FilterContextMenu : ContextMenu
	{
		public delegate void FilterCMEventHandler(FilterContextMenu FilterMenu);

		/// <summary>
		/// Levé après un changement de la sélection fait par ce menu.
		/// </summary>
		public event FilterCMEventHandler SelectedFilter = null;

		private FrontEndFilterComponent _ExtractComponent = null;
		private Control _List = null;
		private MenuItem _Editer;
		private MenuItem _Aucun;

		public FilterContextMenu()
		{
			_Editer = new MenuItem(LoadPack.Translate("Filtres..."), new EventHandler(_Editer_Click));
			_Aucun = new MenuItem(LoadPack.Translate("Aucun filtre"), new EventHandler(_Aucun_Click));
			MenuItems.Add(_Editer);
			MenuItems.Add(_Aucun);
		}

		/// <summary>
		/// Autorise l'utilisateur à définir lui-même ses filtres.
		/// </summary>
		[Category("Filtres"), DefaultValue(true)]
		public bool EnabledOwnFilters
		{
			get { return _Editer.Enabled; }
			set { _Editer.Enabled = value; }
		}

		/// <summary>
		/// Composant dont le menu modifie les filtres.
		/// </summary>
		[Category("Filtres"), DefaultValue(null)]
		public FrontEndFilterComponent ExtractComponent
		{
			get { return _ExtractComponent; }
			set { _ExtractComponent = value; }
		}

		/// <summary>
		/// Contrôle sur lequel le menu s'ouvre.
		/// </summary>
		[Category("Filtres"), DefaultValue(null)]
		public Control List
		{
			get { return _List; }
			set
			{
				if (_List != null && _List.ContextMenu == this) _List.ContextMenu = null;
				_List = value;
				if (_List != null) _List.ContextMenu = this;
			}
		}

		/// <summary>
		/// Profil pour lequel les filtres sont proposés.
		/// </summary>
		[Category("Filtres"), DefaultValue("")]
		public string No_Profil { get; set; } = "";

		private void _Editer_Click(object sender, EventArgs e)
		{
			if (FiltreFenetre.Editer(SourceControl != null ? SourceControl.FindForm() : null, _ExtractComponent, No_Profil) && SelectedFilter != null)
				SelectedFilter(this);
		}

		private void _Aucun_Click(object sender, EventArgs e)
		{
			if (_ExtractComponent == null) return;
			_ExtractComponent.ResetFilter();
			if (SelectedFilter != null)
				SelectedFilter(this);
		}
	}
}
