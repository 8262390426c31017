using System;

namespace Listes
{
	#region BrowseEventColonnneTaille
	public class BrowseEventColonnneTaille : EventArgs
	{
		public BColumnHeader ColonneTaille = null;

		public BrowseEventColonnneTaille()
			: base()
		{
		}

		public BrowseEventColonnneTaille(BColumnHeader ColonneTaille)
			: this()
		{
			this.ColonneTaille = ColonneTaille;
		}
	}
	#endregion

	#region BrowseEventDataArgs
	public class BrowseEventDataArgs : EventArgs
	{
		public bool Cancel = false;
		/// <summary>
		/// The default is an empty string rather than null, so readers can call methods on it
		/// without a null check.
		/// </summary>
		public object ChampDeSelection = "";
		public object[] ChampsDeSelection = null;
		public object[] Quarantaines = null;
		public object BrowseContext = null;

		public BrowseEventDataArgs()
			: base()
		{
		}

		public BrowseEventDataArgs(bool cancel, object champDeSelection)
			: this()
		{
			Cancel = cancel;
			ChampDeSelection = champDeSelection;
			// The single-key form also fills the array, so readers of ChampsDeSelection see one
			// element.
			ChampsDeSelection = new object[] { champDeSelection };
		}

		public BrowseEventDataArgs(bool cancel, object[] champsDeSelection)
			: this()
		{
			Cancel = cancel;
			// With a null or empty array, ChampDeSelection keeps "" and ChampsDeSelection stays
			// null.
			if (champsDeSelection != null && champsDeSelection.Length > 0)
			{
				ChampsDeSelection = champsDeSelection;
				// The last key of a multi-key selection becomes the single ChampDeSelection. For
				// example, {a, b, c} gives c.
				ChampDeSelection = champsDeSelection[champsDeSelection.Length - 1];
			}
		}

		public BrowseEventDataArgs(bool cancel, object[] champsDeSelection, object[] quarantaines)
			: this(cancel, champsDeSelection)
		{
			Cancel = cancel;
			Quarantaines = quarantaines;
		}
	}
	#endregion

	#region EventDataTotalArgs
	public class EventDataTotalArgs : EventArgs
	{
		/// <summary>
		/// These totals are double, unlike the decimal sums BrowseMem builds.
		/// </summary>
		public double[] DataTotal;
		public BListViewItem LigneTotal;
		public BListViewItemCollection Items;

		/// <summary>
		/// Constructeur par défaut de densemble des paramètres nécessaires pour calculer 
		/// le total de chaque colonne
		/// </summary>
		public EventDataTotalArgs()
			: base()
		{
		}

		/// <summary>
		///  Ensemble des paramètres nécessaires pour calculer le 
		///  total de chaque colonne
		/// </summary>
		/// <param name="dataTotal"> Tableau des totaux de chaque colonnes d'une liste</param>
		/// <param name="ligneTotal"> Ligne de total sert pour ajouter des données</param>
		/// <param name="Items">Collection des données</param>
		public EventDataTotalArgs( double[] dataTotal, BListViewItem ligneTotal, BListViewItemCollection Items)
			: this()
		{
			this.DataTotal = dataTotal;
			this.LigneTotal = ligneTotal;
			this.Items = Items;
		}
	}
	#endregion

	#region EventBrowseArgs
	public class EventBrowseArgs : EventArgs
	{
		public BListViewItemCollection Items;

		/// <summary>
		/// Constructeur par défaut de densemble des paramètres nécessaires pour parcourir un browse
		/// </summary>
		public EventBrowseArgs()
			: base()
		{
		}

		/// <summary>
		/// Ensemble des paramètres nécessaires pour parcourir un browse
		/// </summary>
		/// <param name="Items">Collection des données</param>
		public EventBrowseArgs(BListViewItemCollection Items)
			: this()
		{
			this.Items = Items;
		}
	}
	#endregion

	#region EventRecord
	public class EventRecord : EventArgs
	{
		public IBrowseRecordFormTemplate CtrlModif;

		public EventRecord()
			: base()
		{
		}

		public EventRecord(IBrowseRecordFormTemplate CtrlModif)
			: this()
		{
			this.CtrlModif = CtrlModif;
		}
	}
	#endregion

	#region BrowseDeleteFormTemplate
	/// <summary>
	/// This is a do-nothing record template. Only deletion and the browse context are meant to be
	/// overridden, and every other member returns an empty or fixed answer.
	/// </summary>
	public abstract class BrowseDeleteFormTemplate : IBrowseRecordFormTemplate
	{
		public ObnoTor.VForm CreateRecordWindow(System.Windows.Forms.Form Parent)
		{
			return null;
		}

		public ObnoTor.VForm GetWindow() { return null; }

		public void LoadData(object Reference, bool Clone = false)
		{
		}

		public bool GetIfRecordValidated()
		{
			// Validation always succeeds, so callers treat the record as confirmed without showing
			// a window.
			return true;
		}

		public bool GetIfWantToBeRecalled()
		{
			return false;
		}

		public object GetActiveReference()
		{
			return null;
		}

		public void SetAgainFlag(bool Value)
		{
		}
        public virtual void SetBrowseContext(object Data)
        {
        }
        public virtual void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
		{
			// The completion callback runs at once and with no sender, so callers continue even
			// when a subclass deletes nothing.
			if (WhenFinishCall != null) WhenFinishCall(null, EventArgs.Empty);
		}

        public virtual string[] No_Magasins
        {
            get { return null; }
        }
    }
	#endregion
}
