/*
 * Edits the selection of a FrontEndFilterComponent: the left list shows its categories, and
 * choosing one fills either a checked list of its items or, for keys starting with "Date.", a
 * period panel. Checking an item or changing the period writes straight into the component. The
 * category list is rebuilt whenever the component raises QueryFilterChanged, and _Remplissage
 * stops the handlers from writing back values the control is itself loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Filters.Extractor;
using LoadResources;
using TemplateObjet;

namespace ExtractionWindow
{
	/// <summary>
	/// Edition de la sélection d'un FrontEndFilterComponent : à gauche les catégories que le composant
	/// sait filtrer, à droite les éléments de la catégorie choisie ; un élément coché est inclus, un
	/// élément décoché est exclu.
	/// </summary>
	public class FiltersControl : UserControl
	{
		private FrontEndFilterComponent _ExtractComponent = null;
		private ListBox _Categories;
		private CheckedListBox _Elements;
		private Button _ToutCocher;
		private Button _ToutDecocher;
		private Panel _Periode;
		private ComboBox _Mode;
		private DateTimePicker _Du;
		private DateTimePicker _Au;
		/// <summary>
		/// True while the control sets check states or date values itself, so ItemCheck and
		/// Periode_Changed ignore those changes.
		/// </summary>
		private bool _Remplissage = false;
		/// <summary>
		/// Thread that created the control, used to decide whether a QueryFilterChanged
		/// notification may refill the lists directly.
		/// </summary>
		private System.Threading.Thread _ThreadGraph = System.Threading.Thread.CurrentThread;
		/// <summary>
		/// Maps each listed category to the key it had in the component's enumeration; IdCourant
		/// reads through it, so it is cleared and rebuilt with the list.
		/// </summary>
		private Dictionary<SQLExtractedCategory, string> _Cles = new Dictionary<SQLExtractedCategory, string>();

		public FiltersControl()
		{
			_Categories = new ListBox();
			_Categories.Dock = DockStyle.Left;
			_Categories.Width = 180;
			_Categories.IntegralHeight = false;
			_Categories.SelectedIndexChanged += new EventHandler(_Categories_SelectedIndexChanged);

			_Elements = new CheckedListBox();
			_Elements.Dock = DockStyle.Fill;
			_Elements.CheckOnClick = true;
			_Elements.IntegralHeight = false;
			_Elements.ItemCheck += new ItemCheckEventHandler(_Elements_ItemCheck);

			_ToutCocher = new Button();
			_ToutCocher.Text = LoadPack.Translate("Tout cocher");
			_ToutCocher.AutoSize = true;
			_ToutCocher.Click += delegate(object sender, EventArgs e) { ToutSelectionner(true); };
			_ToutDecocher = new Button();
			_ToutDecocher.Text = LoadPack.Translate("Tout décocher");
			_ToutDecocher.AutoSize = true;
			_ToutDecocher.Click += delegate(object sender, EventArgs e) { ToutSelectionner(false); };

			FlowLayoutPanel boutons = new FlowLayoutPanel();
			boutons.Dock = DockStyle.Bottom;
			boutons.AutoSize = true;
			boutons.FlowDirection = FlowDirection.RightToLeft;
			boutons.Controls.Add(_ToutDecocher);
			boutons.Controls.Add(_ToutCocher);

			// Une catégorie de dates (Filters.CreateFilter : « Date. ») se filtre par période (DateFilter) et non par éléments.
			_Mode = new ComboBox();
			_Mode.DropDownStyle = ComboBoxStyle.DropDownList;
			_Mode.SetBounds(8, 8, 240, 21);
			// Items are added in Enum.GetValues order, so a combo index and a FilterDateData value
			// match by position.
			foreach (FilterDateData Mode in Enum.GetValues(typeof(FilterDateData)))
				_Mode.Items.Add(EnumDescription.ReturnDescription(Mode));
			_Du = new DateTimePicker();
			_Du.Format = DateTimePickerFormat.Short;
			_Du.SetBounds(8, 40, 116, 21);
			_Au = new DateTimePicker();
			_Au.Format = DateTimePickerFormat.Short;
			_Au.SetBounds(132, 40, 116, 21);
			_Mode.SelectedIndexChanged += new EventHandler(Periode_Changed);
			_Du.ValueChanged += new EventHandler(Periode_Changed);
			_Au.ValueChanged += new EventHandler(Periode_Changed);
			_Periode = new Panel();
			_Periode.Dock = DockStyle.Fill;
			// Shares the fill area with _Elements; after a category is chosen exactly one of the
			// two is visible.
			_Periode.Visible = false;
			_Periode.Controls.AddRange(new Control[] { _Mode, _Du, _Au });

			// Fill controls go in first because WinForms docks the collection in reverse order,
			// letting the category list and button bar, added last, claim their edges.
			Controls.Add(_Elements);
			Controls.Add(_Periode);
			Controls.Add(boutons);
			Controls.Add(_Categories);
		}

		/// <summary>
		/// Composant de filtre dont la sélection est éditée.
		/// </summary>
		[Category("Filtres"), DefaultValue(null)]
		public FrontEndFilterComponent ExtractComponent
		{
			get { return _ExtractComponent; }
			set
			{
				// A new delegate on the same instance and method compares equal, so this removes
				// the earlier subscription.
				if (_ExtractComponent != null) _ExtractComponent.QueryFilterChanged -= new EventHandler(Composant_QueryFilterChanged);
				_ExtractComponent = value;
				// La requête filtrée choisit les catégories : elles sont relues quand elle change.
				if (_ExtractComponent != null) _ExtractComponent.QueryFilterChanged += new EventHandler(Composant_QueryFilterChanged);
				// Called even when value is null, so the lists are emptied.
				RemplitCategories();
			}
		}

		private void Composant_QueryFilterChanged(object sender, EventArgs e)
		{
			// Une liste (Browse) donne sa requête dans le fil de sa lecture : les catégories se relisent dans celui
			// du contrôle, et pas avant qu'il soit montré (sa fenêtre les met en page)
			if (System.Threading.Thread.CurrentThread == _ThreadGraph) RemplitCategories();
			else if (IsHandleCreated) BeginInvoke(new MethodInvoker(RemplitCategories));
		}

		private void RemplitCategories()
		{
			_Categories.Items.Clear();
			_Elements.Items.Clear();
			_Cles.Clear();
			// In the designer the lists stay empty.
			if (_ExtractComponent == null || DesignMode) return;
			List<SQLExtractedCategory> categories = new List<SQLExtractedCategory>();
			foreach (KeyValuePair<string, SQLExtractedCategory> Pair in _ExtractComponent)
			{
				categories.Add(Pair.Value);
				_Cles[Pair.Value] = Pair.Key;
			}
			// Sorted with the categories' own comparison.
			categories.Sort();
			_Categories.Items.AddRange(categories.ToArray());
		}

		private SQLExtractedCategory CategorieCourante
		{
			get { return _Categories.SelectedItem as SQLExtractedCategory; }
		}

		/// <summary>
		/// Identifiant de la catégorie choisie, tel que le composant l'emploie pour sa sélection.
		/// </summary>
		private string IdCourant
		{
			// The dictionary indexer throws when no category is selected, so callers check
			// CategorieCourante first.
			get { return _Cles[CategorieCourante]; }
		}

		private void _Categories_SelectedIndexChanged(object sender, EventArgs e)
		{
			_Elements.Items.Clear();
			SQLExtractedCategory categorie = CategorieCourante;
			// The period panel and the item list swap on the key prefix, not on the category's
			// type.
			_Periode.Visible = categorie != null && IdCourant.StartsWith("Date.");
			_Elements.Visible = !_Periode.Visible;
			if (categorie == null) return;
			if (_Periode.Visible)
			{
				// A missing or non-date filter gives null, shown as NoFilter with today's dates.
				DateFilter Filtre = _ExtractComponent.GetRawFilter(IdCourant) as DateFilter;
				_Remplissage = true;
				try
				{
					_Mode.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(FilterDateData)), Filtre == null ? FilterDateData.NoFilter : Filtre.DateMode);
					_Du.Value = Filtre == null || !Filtre.HaveActiveFilter() ? DateTime.Today : Filtre.FirstDate;
					_Au.Value = Filtre == null || !Filtre.HaveActiveFilter() ? DateTime.Today : Filtre.LastDate;
					// Pickers are editable only in Personalized mode.
					_Du.Enabled = _Au.Enabled = Filtre != null && Filtre.DateMode == FilterDateData.Personalized;
				}
				finally
				{
					_Remplissage = false;
				}
				return;
			}

			// Les données d'une catégorie sont chargées à la première consultation.
			categorie.Category.Load(new ProgressTraitment(), _ExtractComponent);

			_Remplissage = true;
			try
			{
				// Each item starts checked when the component currently includes it under this
				// key.
				string id = IdCourant;
				foreach (ExtractItem item in categorie.Category)
					_Elements.Items.Add(new Element(item, item.GetTitre(categorie.UserParams)), _ExtractComponent[id, item.Identifier]);
				// Mono ne redessine cochés que les éléments ajoutés avant le premier dessin
				_Elements.Invalidate();
			}
			finally
			{
				_Remplissage = false;
			}
		}

		private void Periode_Changed(object sender, EventArgs e)
		{
			// Ignores changes made while loading, with no category, or before a mode is chosen.
			if (_Remplissage || CategorieCourante == null || _Mode.SelectedIndex < 0) return;
			FilterDateData Mode = (FilterDateData)Enum.GetValues(typeof(FilterDateData)).GetValue(_Mode.SelectedIndex);
			DateFilter Filtre = _ExtractComponent.GetRawDateFilter(IdCourant, true);
			Filtre.DateMode = Mode;
			_Du.Enabled = _Au.Enabled = Mode == FilterDateData.Personalized;
			// Dates are copied only in Personalized mode; other modes leave the filter's dates
			// unchanged.
			if (Mode == FilterDateData.Personalized)
			{
				Filtre.FirstDate = _Du.Value;
				Filtre.LastDate = _Au.Value;
			}
			_ExtractComponent.Invalidate();
		}

		private void _Elements_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_Remplissage || CategorieCourante == null) return;
			Element element = (Element)_Elements.Items[e.Index];
			// NewValue is the state after the click, so a checked box includes the item and an
			// unchecked one excludes it.
			_ExtractComponent[IdCourant, element.Item.Identifier] = e.NewValue == CheckState.Checked;
		}

		private void ToutSelectionner(bool Inclure)
		{
			SQLExtractedCategory categorie = CategorieCourante;
			if (categorie == null) return;
			if (Inclure)
				_ExtractComponent.IncludeAll(IdCourant);
			else
				_ExtractComponent.ExcludeAll(IdCourant);
			// For a date category the panel is reloaded from the component instead of ticking
			// boxes.
			if (_Periode.Visible)
			{
				_Categories_SelectedIndexChanged(this, EventArgs.Empty);
				return;
			}
			// IncludeAll or ExcludeAll has already updated the component, so the boxes are only
			// redrawn, not written back one by one.
			_Remplissage = true;
			try
			{
				for (int i = 0; i < _Elements.Items.Count; i++)
					_Elements.SetItemChecked(i, Inclure);
			}
			finally
			{
				_Remplissage = false;
			}
		}

		/// <summary>
		/// Elément affiché dans la liste : l'élément extrait et son libellé.
		/// </summary>
		private class Element
		{
			public readonly ExtractItem Item;
			private readonly string _Titre;

			public Element(ExtractItem Item, string Titre)
			{
				this.Item = Item;
				_Titre = Titre;
			}

			/// <summary>
			/// Gives the list its displayed text, computed once when the item is added.
			/// </summary>
			public override string ToString()
			{
				return _Titre;
			}
		}
	}
}
