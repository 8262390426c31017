using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IOLicence;
using MelnoBex;
using TemplateObjet.Interfaces;

namespace AvControl
{
	/// <summary>
	/// Liste d'éléments rangés par catégories (dossiers), affichée en icônes (VListViewIcones) :
	/// on y ajoute les éléments permis par les droits, puis GenListe affiche le dossier courant.
	/// RefreshListe répond à la demande de rafraîchissement de la liste, OnModify aux éléments
	/// déplacés d'une catégorie à l'autre.
	/// </summary>
	public class Categoriseur : VUserControl
	{
		private VListViewIcones _Liste;

		/// <summary>
		/// Se produit quand l'élément choisi change
		/// </summary>
		public event EventHandler SelectedChange = null;
		/// <summary>
		/// Se produit sur un double-clic sur un élément
		/// </summary>
		public event EventHandler DoubleClic = null;

		public Categoriseur()
		{
			_Liste = new VListViewIcones();
			_Liste.Dock = DockStyle.Fill;
			_Liste.SelectedChanged += delegate(object sender, EventArgs e)
			{
				if (SelectedChange != null) SelectedChange(this, e);
			};
			_Liste.SelectedChangedDoubleClick += delegate(object sender, EventArgs e)
			{
				if (DoubleClic != null) DoubleClic(this, e);
			};
			_Liste.RefreshRequested += delegate(object sender, EventArgs e)
			{
				RefreshListe();
			};
			_Liste.ModifiedElement += delegate(VListViewIcones Source, VListViewIcones.ModificationEventArgs Args)
			{
				OnModify(Args.EditedItems);
			};
			Controls.Add(_Liste);
		}

		/// <summary>
		/// Image des dossiers
		/// </summary>
		[System.ComponentModel.Category("Apparence")]
		[System.ComponentModel.DefaultValue("Dossier")]
		public string ImgDefaultDossier
		{
			get { return _Liste.ImgDossier; }
			set { _Liste.ImgDossier = value; }
		}

		/// <summary>
		/// Elément choisi (null pour un dossier ou sans choix)
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public ICategorizableItem SelectedItem
		{
			get { return _Liste.SelectedItem; }
			set { _Liste.SelectedItem = value; }
		}

		public bool SelectedEntry(string EntryName)
		{
			return _Liste.SelectedEntry(EntryName);
		}

		public void AddItem(Rights CurrentRights, ICategorizableItem Item)
		{
			_Liste.AddItem(CurrentRights, Item);
		}

		public void AddItems(Rights CurrentRights, List<ICategorizableItem> Items)
		{
			_Liste.AddItems(CurrentRights, Items);
		}

		public void ClearItems()
		{
			_Liste.ClearItems();
		}

		public void GenListe()
		{
			_Liste.GenListe();
		}

		/// <summary>
		/// Rafraîchit la liste ; réaffiche le dossier courant par défaut.
		/// </summary>
		protected virtual void RefreshListe()
		{
			GenListe();
		}

		/// <summary>
		/// Eléments déplacés d'une catégorie à l'autre ; rien à faire par défaut.
		/// </summary>
		protected virtual void OnModify(ICategorizableItem[] ModifiedItems)
		{
		}
	}
}
