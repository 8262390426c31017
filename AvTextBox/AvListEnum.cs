using System;
using System.ComponentModel;
using Listes;
using TemplateObjet;

namespace AvTextBox
{
	/// <summary>
	/// Liste des valeurs d'une énumération (Enumeration : nom de type qualifié par l'assembly) :
	/// une ligne par valeur, avec sa description (EnumDescription) dans la colonne et la valeur elle-même
	/// dans la cellule qui suit les colonnes (data[Columns.Count]).
	/// </summary>
	public class AvListEnum : BListView
	{
		private BColumnHeader bColumnLibelle;
		private string _Enumeration = "";
		private object _SelectedItem = null;

		public AvListEnum()
		{
			bColumnLibelle = new BColumnHeader();
			bColumnLibelle.Text = LoadResources.LoadPack.Translate("Libellé");
			bColumnLibelle.Width = 200;
			Columns.Add(bColumnLibelle);
		}

		[Category("Données")]
		[DefaultValue("")]
		[Description("Nom du type de l'énumération à lister (qualifié par l'assembly)")]
		public string Enumeration
		{
			get { return _Enumeration; }
			set
			{
				_Enumeration = value ?? "";
				if (!Parametre.Params.DesignMode) RemplitListe();
			}
		}

		/// <summary>
		/// Action d'un double clic sur une ligne (aucune si null)
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public EventHandler DoubleClic { get; set; }

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (DoubleClic != null) DoubleClic(this, e);
		}

		/// <summary>
		/// Valeur de la ligne choisie
		/// </summary>
		[Browsable(false)]
		public object SelectedItem
		{
			get
			{
				if (Selected >= 0 && Selected < Items.Count) return Items[Selected].data[Columns.Count].donnee;
				return _SelectedItem;
			}
			set
			{
				_SelectedItem = value;
				Selectionne();
			}
		}

		private void RemplitListe()
		{
			Items.Clear();
			Type Type = _Enumeration == "" ? null : Type.GetType(_Enumeration) ?? typeof(AvListEnum).Assembly.GetType(_Enumeration.Split(',')[0].Trim());
			if (Type != null && Type.IsEnum)
			{
				foreach (object Valeur in Enum.GetValues(Type))
					Items.Add(new BListViewItem(EnumDescription.ReturnDescription(Valeur), Valeur));
			}
			Selectionne();
			Invalidate();
		}

		private void Selectionne()
		{
			if (_SelectedItem == null) return;
			for (int i = 0; i < Items.Count; i++)
			{
				if (Equals(Items[i].data[Columns.Count].donnee, _SelectedItem))
				{
					Selected = i;
					return;
				}
			}
		}
	}
}
