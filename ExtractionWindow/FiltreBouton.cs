using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using Parametre;

namespace ExtractionWindow
{
	/// <summary>
	/// Bouton qui ouvre l'édition des filtres de son composant et signale la sélection validée.
	/// </summary>
	public class FiltreBouton : Button
	{
		/// <summary>
		/// Présentation du bouton : _Button ne montre que le libellé, Standard y ajoute l'icône des
		/// filtres.
		/// </summary>
		public enum FilterButtonType
		{
			_Button,
			Standard
		}

		private FilterButtonType _ButtonType = FilterButtonType._Button;
		private FrontEndFilterComponent _FilterComponent = null;

		/// <summary>
		/// Levé quand l'utilisateur a validé une sélection.
		/// </summary>
		public event EventHandler SelectedFilter = null;

		public FiltreBouton()
		{
			Text = LoadPack.Translate("Filtres");
			UseVisualStyleBackColor = true;
		}

		[Category("Filtres"), DefaultValue(FilterButtonType._Button)]
		public FilterButtonType ButtonType
		{
			get { return _ButtonType; }
			set
			{
				_ButtonType = value;
				if (_ButtonType == FilterButtonType.Standard && !Params.DesignMode)
				{
					Image = LoadPack.Images("filtre");
					ImageAlign = ContentAlignment.MiddleLeft;
					TextImageRelation = TextImageRelation.ImageBeforeText;
				}
				else
					Image = null;
			}
		}

		/// <summary>
		/// Composant dont le bouton édite les filtres.
		/// </summary>
		[Category("Filtres"), DefaultValue(null)]
		public FrontEndFilterComponent FilterComponent
		{
			get { return _FilterComponent; }
			set { _FilterComponent = value; }
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (FiltreFenetre.Editer(FindForm(), _FilterComponent) && SelectedFilter != null)
				SelectedFilter(this, EventArgs.Empty);
		}
	}
}
