/*
 * Defines what sits behind each BListView cell: a struct holding a raw value, a display style
 * number and a tag, plus small wrappers and the event arguments for check-box changes.
 * BListViewModule.formatText turns the raw value into display text according to the column's
 * ColumnCasing. Numeric, date, currency and percentage formatting go to BListView static helpers,
 * and custom styles go to the column's procStyle delegate. The typed accessors all read the one
 * donnee field with type checks and fall back to default values instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DesignProgress;
using ObnoTor;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;
using DalvaFen;

using Parametre;


using LoadResources;

using logger;

using MelnoBex;
using AvControl;


namespace Listes
{
	/// <summary>
	/// Carries the items whose check box changed and the column involved; the list overload keeps
	/// the caller's list reference as given, so later changes to that list show through.
	/// </summary>
	public class EventArgsCheckBox : EventArgs 
	{
		public readonly List<BListViewItem> Items = null;
		public readonly BColumnHeader Column = null;

		public EventArgsCheckBox(List<BListViewItem> Items , BColumnHeader Column) 
		{
			this.Column = Column;
			this.Items = Items;
		}
		/// <summary>
		/// Copies the collection into a new list, so the arguments keep the same items even if the
		/// collection changes afterward.
		/// </summary>
		public EventArgsCheckBox(BListViewItemCollection Items, BColumnHeader Column)
		{
			this.Column = Column;
			this.Items = new List<BListViewItem>();
			foreach (BListViewItem item in Items)
			{
				this.Items.Add( item );
			}
		}
		public EventArgsCheckBox(BListViewItem Item, BColumnHeader Column)
		{
			this.Column = Column;
			Items = new List<BListViewItem>();
			Items.Add(Item);
		}
	}
	/// <summary>
	/// Wraps a value converted to double so that ToString shows it as a percentage through
	/// BListView.ReturnPourcentage; TMonnaie does the same as currency.
	/// </summary>
	public class TPourcent
	{
		public double donnee ;
		public TPourcent( object o ) 
		{
			donnee = BListView.ConvertDouble(o);
		}
		public override string ToString()
		{
			return BListView.ReturnPourcentage(donnee);
		}
	}
	public class TMonnaie
	{
		public double donnee ;
		public TMonnaie(object o) 
		{
			donnee = BListView.ConvertDouble(o);
		}
		public override string ToString()
		{
			return BListView.ReturnMonetaire(donnee);
		}
	}
	
	/// <summary>
	/// As a struct, each assignment copies the cell, so changing a copy's donnee or Tag leaves the
	/// stored cell unchanged.
	/// </summary>
	public struct BListViewModule
	{
		public object donnee ;
		public int Apparence;
		public object Tag ;
		 
		/// <summary>
		/// Returns "" when donnee is null; otherwise the column's _FormatChamp picks the
		/// formatting. Type-testing cases (Lower, Upper, Style, StylePrenom, DateSiFuture) yield ""
		/// for a mismatched type, while casting cases such as DateTime or Heure throw, and any such
		/// exception is rethrown wrapped as SAE_ERR_FORMATE_COLONNE.
		/// </summary>
		public string formatText( BColumnHeader Column)
		{
			string Text = "";
			if (!(donnee == null))
			{
				try
				{
					switch (Column._FormatChamp)
					{
						case ColumnCasing.Lower:
							if (Donnee is string)
							{
								Text = ((string)Donnee).ToLower();
							}
							break;
						case ColumnCasing.Upper:
							if (Donnee is string)
							{
								Text = ((string)Donnee).ToUpper();
							}
							break;
						case ColumnCasing.Style:							
							if (Donnee is string)
							{																						
								Text = FormatString.Style((string)Donnee);
							}
							break;
						case ColumnCasing.StylePrenom:							
							if (Donnee is string)
							{																						
								Text = FormatString.StylePrenom((string)Donnee);
							}
							break;
						case ColumnCasing.Duree:
							Text = LoadPack.FormatDuration( Convert.ToInt32(Donnee)) ;
							break;
						// Past dates are blanked: a value of yesterday gives "", while a later
						// date gives its short date in the current culture, trimmed.
						case ColumnCasing.DateSiFuture:
							if (Donnee is DateTime)
							{
								if ((DateTime)Donnee < DateTime.Now)
									Text = "";
								else
									Text = String.Format(LoadPack.CurrentCulture, "{0:d}", (DateTime)Donnee).Trim();
							}
							else
								Text = "";
							break;
						case ColumnCasing.Date:
							Text = BListView.ReturnDate( Donnee ) ;
							break;
						case ColumnCasing.DateTime:
							Text = String.Format(LoadPack.CurrentCulture, "{0:d} {0:T}", (DateTime)Donnee);
							break;
						case ColumnCasing.LocalizedDateTime:
							Text = String.Format(LoadPack.CurrentCulture, "{0:d} {0:T}", ((DateTime)Donnee).ToLocalTime() );
							break;
						case ColumnCasing.Heure:
							Text = String.Format(LoadPack.CurrentCulture, "{0:T}", (DateTime)Donnee);
							break;
						case ColumnCasing.Entier:
							Text = BListView.ReturnEntier(Donnee);
							break;
						case ColumnCasing.Numeric:
							Text = BListView.ReturnDouble(Donnee);					
							break;
						case ColumnCasing.Entier0:
							Text = BListView.ReturnEntier0(Donnee);
							break;
						case ColumnCasing.Numeric0:
							Text = BListView.ReturnDouble0(Donnee);					
							break;

						case ColumnCasing.Monetaire:
							Text = BListView.ReturnMonetaire(Donnee);
							break;
						case ColumnCasing.Pourcentage:
							Text = BListView.ReturnPourcentage(Donnee);
							break;
						// With no procStyle the cell stays empty. An object[] is passed as the
						// procedure's argument list, and any other value is wrapped in a
						// one-element array; a failing procedure is logged and shown as the
						// translated "Err." instead of aborting the formatting.
						case ColumnCasing.ProcString:
						case ColumnCasing.ProcNumeric:
						case ColumnCasing.StringOrdre:
						case ColumnCasing.ProcMonnaies:
							if (Column.procStyle != null)
							{
								if (donnee is object[])
								{
									try
									{
										Text = Column.procStyle(Parametre.CurrentUser.Params, (object[])donnee);
									}
									catch (Exception ex)
									{
										Text = LoadResources.LoadPack.Translate("Err.");
										RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(ex, Errors.SAE_ERR_PROCEDURE));
									}
								}
								else
								{
									try
									{
										Text = Column.procStyle(Parametre.CurrentUser.Params, new object[] { donnee });
									}
									catch (Exception ex)
									{
										Text = LoadResources.LoadPack.Translate("Err.");
										RensarenLogs.logs.AddEntry(LogType.Error, new UEG_Exception(ex, Errors.SAE_ERR_PROCEDURE));
									}
								}
							}
							break;
						case ColumnCasing.SelonType:
						case ColumnCasing.ProcGT:
							Text = BListView.ReturnFormat(Donnee);
							break;
						// A check-box column shows no text; otherwise the value is converted to
						// bool and shown as the translated "Oui" or "Non".
						case ColumnCasing.Boolean:
							if (Column._CheckBox)
							{
								Text = "";
							}
							else
							{
								if (Convert.ToBoolean(Donnee))
									Text = LoadResources.LoadPack.Translate("Oui");
								else
									Text = LoadResources.LoadPack.Translate("Non");
							}
							break;
						default:
							Text = Donnee.ToString();
							break;
					}
				}
				catch (Exception ex)
				{
					throw new UEG_Exception(ex , Errors.SAE_ERR_FORMATE_COLONNE);
				}
			}
			return Text;
		}

		/// <summary>
		/// Gives the raw ToString of the value, without the column formatting that formatText
		/// applies.
		/// </summary>
		public string Text
		{
			get
			{
				if (!(donnee == null))
					return donnee.ToString();

				return "";
			}
			set
			{
				donnee = value;
			}
		}
		public System.DateTime DateTime
		{
			get
			{
				if (donnee is System.DateTime)
					return (System.DateTime)Donnee;
				return System.DateTime.MinValue;
			}
			set
			{
				donnee = value;
			}
		}
		/// <summary>
		/// Only Int16, Int32 and Int64 values convert; any other type, including double, returns 0.
		/// </summary>
		public Int64 Int64
		{
			get
			{
				if ( donnee is Int32 || donnee is Int64 || donnee is Int16)
					return Convert.ToInt64(donnee);
				return 0 ;
			}
			set
			{
				donnee = value ;				
			}
		}
		/// <summary>
		/// Only a boxed double is returned; an integer value gives 0 rather than being converted.
		/// </summary>
		public double Double
		{
			get
			{
				if (donnee is double)
					return (double)donnee;
				return 0;
			}
			set
			{
				donnee = value;
			}
		}
        /// <summary>
        /// Unlike Double, converts other types through Convert.ToDecimal and returns 0 when
        /// conversion fails; a null value converts to 0.
        /// </summary>
        public decimal Decimal
        {
            get
            {
                if (donnee is decimal)
                    return (decimal)donnee;
                try
                {
                    return Convert.ToDecimal(donnee);
                }
                catch
                {
                    return 0;
                }
            }
            set
            {
                donnee = value;
            }
        }

		/// <summary>
		/// Never returns null: a missing value reads as an empty string.
		/// </summary>
		public Object Donnee
		{
			get
			{
				if (donnee != null)
					return donnee;
				return "";
			}
			set
			{
				donnee = value;
			}
		}

		/// <summary>
		/// Returns null both for a null value and for a value that is not an object[], since the
		/// failed cast is caught.
		/// </summary>
		public object[] Donnees
		{
			get
			{
				try
				{
                    return (object[])donnee;
				}
				catch
				{
					return null;
				}
			}
			set
			{
				donnee = value;
			}
		}

		/// <summary>
		/// The check state is stored in Tag, so setting it replaces whatever Tag held, and a Tag of
		/// any other type reads as Unchecked.
		/// </summary>
		public CheckState Check
		{
			get
			{
				if (Tag is CheckState)
					return (CheckState)Tag;
				return CheckState.Unchecked;
			}
			set
			{
				Tag = value;
			}
		}

		/// <summary>
		/// Donnée    
		/// </summary>
		/// <param name="donnee">Donnée à ajouter</param>
		public BListViewModule(Object donnee)
		{
			this.donnee = donnee;
			Apparence = 0;
			Tag = null;
		}
		public BListViewModule(Object donnee, int apparance)
		{
            Apparence = apparance;
			this.donnee = donnee ;
			Tag = null ;
		}
	}
}
