/*
 * Defines the sorting comparers of BListView, along with its event delegate types and the PosCol
 * column struct. IRecherCheDansUneColonne compares one list item against an array of prepared
 * keys. It first turns the item into typed criteria: one per ancestor level in tree mode, or one
 * per search column otherwise. It then walks those criteria against the array in order and returns
 * the first non-zero result, negated for descending criteria. myReverserClass compares two items
 * directly; its constructor rebuilds the list's ColonnesRecherche, and every Compare then reads
 * that shared list. Many failed conversions are caught and become zero or a comparison of
 * formatted text.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using TemplateObjet;
using TemplateObjet.API;
using MelnoBex;
using logger;
namespace Listes
{
	public partial class BListView : Control, IUpdateIU
	{
		#region contextmenu
		public delegate void ContextMenuShowedEventHandler(BListView List, VMMenuItemCollection ContextItems);
		/// <summary>
		/// Groups a column's order, width and state image index as three plain int fields.
		/// </summary>
		protected struct PosCol
		{
			public int Order;
			public int Width;
			public int StateImageIndex;
		}
		#region delegates
		public delegate void PChangeColonneDePlace(object sender, EventArgsColonneChange e);
		public delegate void PHeaderClickColumn(object sender, Int32 Index);
		public delegate void PEdit(object sender, EventArgsEdit e);
		public delegate void TreeCheckStateChangeEventHandler(BListView Parent, BListView.TreeCheckStateChangeEventArgs Args);
		public delegate void PSelectedIndexChanged(object sender, EventArgs e);
		public delegate void PRechercheChanged(object sender, System.EventArgs e);
		public delegate void RightClickEventHandler(BListView Source, BListView.RightClickEventArgs args);
		private delegate void PInvokeItems(BListViewItemCollection Items, bool OrderListAfterFill);
		#endregion delegates
		#endregion contextmenu
		#region Classe IRecherCheDansUneColonne
		public partial class IRecherCheDansUneColonne : System.Collections.IComparer
		{

			// Comparer par défaut la colonne 0.

            public int Compare(object x, object y)
			{
				// ListInfo is cleared on every call so the criteria built for the previous item
				// are not compared again.
				ListInfo.Clear();
				// y must be an object[] with one key per criterion, in the same order as the
				// criteria built below; each slot must hold the type its casing expects: a double,
				// a DateTime, a string or a nested object[].
				object[] datasY = (object[])y;
				int renvoi = 0;

				// With no search columns nothing is compared, ListInfo stays empty and the method
				// returns 0.
				if (liste._ColonnesRecherche.Count > 0)
				{
                    //on remplit listinfo le tableau avec les criteres de tri

                    BListViewItem item = (BListViewItem)x;
					#region Tre Vue
					if (liste.TreeColumn != null )
					{
						// The key is the item's path from the root. _Node links are collected leaf
						// first and then read backwards: for item C under B under root A,
						// TreeLevel is [C,B,A] and ListInfo gets A, B, C in that order.
						List<BListViewItem> TreeLevel = new List<BListViewItem>(); 
						//Ajout des items dans l'ordre hiérarchique inverse
						while (item != null)
						{
							TreeLevel.Add(item);
							item = item._Node;
						}
						int indice  = 0;
						for (int i = TreeLevel.Count - 1; i >= 0 ; i--)
						{
							
							item = TreeLevel[i];
							// Each level takes the casing and direction of the criterion at the
							// same position in _OInfoRecherches, but always reads the tree column
							// value. Levels deeper than that list become plain ascending text
							// criteria.
							if (indice < liste._OInfoRecherches.Count)
							{
								OInfoRecherche OInfoRecherche = liste._OInfoRecherches[indice];
								switch (OInfoRecherche.ColumnCasing)
								{
									case ColumnCasing.Numeric:
									case ColumnCasing.Entier:
									case ColumnCasing.Monetaire:
									case ColumnCasing.Pourcentage:
									case ColumnCasing.Numeric0:
									case ColumnCasing.Entier0:
										// If conversion fails, chiffre stays 0, so unconvertible
										// cells sort as zero.
										double chiffre = 0;
										try
										{
											// recppération de la donnée numérique
											chiffre = Convert.ToDouble(item.data[liste.TreeColumn.Index].donnee);
										}
										catch { } // la donnée ne change pas
										ListInfo.Add(new OInfoRecherche(chiffre, OInfoRecherche.ColumnCasing, OInfoRecherche.OrdreCroissant));
										break;
									case ColumnCasing.Date:
									case ColumnCasing.DateTime:
									case ColumnCasing.LocalizedDateTime:
									case ColumnCasing.DateSiFuture:
										// Date and time keys are parsed again from the displayed
										// text rather than taken from donnee.
										ListInfo.Add(new OInfoRecherche(FormatDate.GetDate(item.data[liste.TreeColumn.Index].Text),
											OInfoRecherche.ColumnCasing, OInfoRecherche.OrdreCroissant));
										break;
									case ColumnCasing.Heure:
										ListInfo.Add(new OInfoRecherche(FormatDate.GetTime(item.data[liste.TreeColumn.Index].Text),
											OInfoRecherche.ColumnCasing, OInfoRecherche.OrdreCroissant));
										break;
									default:
										ListInfo.Add(new OInfoRecherche(item.data[liste.TreeColumn.Index].donnee, OInfoRecherche.ColumnCasing, OInfoRecherche.OrdreCroissant));
										break;
								}
							}
							else
							{
								//On cherche sur le texte de la TreeViewColumn
								ListInfo.Add(new OInfoRecherche(item.data[liste.TreeColumn.Index].donnee, ColumnCasing.Normal, true));
							}
							indice++;
						}
					}
					#endregion Tre Vue
					else
					{
						// Outside tree mode there is one criterion per search column, in order. A
						// criterion without a column is bound to the first column, and that
						// assignment stays on the ORecherche object.
						foreach (ORecherche s in liste._ColonnesRecherche)
						{
							if (s.ColonneRecherche == null) s.ColonneRecherche = liste.Columns[0];
							#region ProcHasard
							// For these three casings the criterion carries the formatted cell
							// text instead of donnee; ProcNumeric later splits that text into a
							// number and a unit.
							if (s.ColonneRecherche.FormatChamp == ColumnCasing.ProcNumeric
								|| s.ColonneRecherche.FormatChamp == ColumnCasing.ProcString
								|| s.ColonneRecherche.FormatChamp == ColumnCasing.StringOrdre)
								ListInfo.Add(new OInfoRecherche(item.data[s.ColonneRecherche.Index].formatText(s.ColonneRecherche), s.ColonneRecherche.FormatChamp, s.OrdreCroissant));
							#endregion ProcHasard
							else ListInfo.Add(new OInfoRecherche(item.data[s.ColonneRecherche.Index].donnee, s.ColonneRecherche.FormatChamp, s.OrdreCroissant));
						}
					}

					
					//on parcours ensuite chaque valeur à comparer
					for (int i = 0; i < datasY.Length; i++)
					{
						//s'il y en a plus dans notre liste
                        if (i >= ListInfo.Count)
                        {
                            //en mode TreeView
                            if (liste.TreeColumn != null && liste._OInfoRecherches.Count > 0)
                            {
                                //tant qu'il y a des critères dans _OInfoRechercheColonne
                                if (i < liste._OInfoRecherches.Count)
                                {
                                    //on retourne la valeur du cirtère courant
                                    if (liste._OInfoRecherches[i].OrdreCroissant) return -1;
                                    else return 1;
                                }
                                else
                                {
                                    //autrement un retourne la valeur du dernier critère                                    
                                    if (liste._OInfoRecherches[liste._OInfoRecherches.Count - 1].OrdreCroissant) return -1;
                                    else return 1;
                                }

                            }
                            else
                            {
                                //on retourne la valeur du dernier critère
                                if (ListInfo[ListInfo.Count - 1].OrdreCroissant) return -1;
                                else return 1;
                            }
                        }

						//on recupere une valeur de la liste des infos operation
						OInfoRecherche info = ListInfo[i];
						// A criterion exists for slot i here. When y has more keys than the item
						// produced, for example a shallower tree node, the block above has already
						// returned -1 for an ascending criterion and 1 for a descending one.
						switch (info.ColumnCasing)
						{
							case ColumnCasing.Numeric:
							case ColumnCasing.Entier:
							case ColumnCasing.Monetaire:
							case ColumnCasing.Pourcentage:
							case ColumnCasing.Numeric0:
							case ColumnCasing.Entier0:
								//on recupere la valeur numerique de la donnee sur laquelle on recherche 
								double chiffre = 0;
								try
								{
									chiffre = Convert.ToDouble(info.Donnee);
								}
								catch { }
								// The slot must hold a boxed double, and this unboxing cast is
								// outside the try.
								renvoi = chiffre.CompareTo((double)datasY[i]);
								break;
							case ColumnCasing.DateTime:
							case ColumnCasing.LocalizedDateTime:
								try
								{
									System.DateTime laDate;
									laDate = DateTime.MinValue;
									// A non-DateTime key counts as DateTime.MinValue and sorts
									// first when ascending. A failed cast of the y slot is
									// swallowed and leaves renvoi at 0, so this criterion counts
									// as equal.
									if (info.Donnee != null && info.Donnee is System.DateTime) laDate = (System.DateTime)info.Donnee;
									renvoi = laDate.CompareTo((System.DateTime)datasY[i]);
								}
								catch
								{
								}
								break;
							case ColumnCasing.Date:
							case ColumnCasing.DateSiFuture:
								try
								{
									System.DateTime laDate;
									laDate = DateTime.MinValue;
									if (info.Donnee != null && info.Donnee is System.DateTime) laDate = (System.DateTime)info.Donnee;
									// Only the calendar day is compared: 10:00 and 18:30 on the
									// same date give 0.
									renvoi = laDate.Date.CompareTo(((System.DateTime)datasY[i]).Date);
								}
								catch
								{
								}
								break;
							case ColumnCasing.Heure:
								try
								{
									System.DateTime laDate;
									laDate = DateTime.MinValue;
									if (info.Donnee != null && info.Donnee is System.DateTime) laDate = (System.DateTime)info.Donnee;
									// Only the time of day is compared, so 08:00 on any date sorts
									// before 09:00 on any other date.
									renvoi = laDate.TimeOfDay.CompareTo(((System.DateTime)datasY[i]).TimeOfDay);
								}
								catch
								{
								}
								break;
							case ColumnCasing.ProcMonnaies:
								// Both the criterion and the y slot are object arrays whose first
								// element is the amount; only that element is compared.
								object[] datas = (object[])info.Donnee;
								decimal deci = 0;
								try
								{
									deci = Convert.ToDecimal(datas[0]);
								}
								catch { }
								renvoi = deci.CompareTo(Convert.ToDecimal(((object[])datasY[i])[0]));
								break;
							case ColumnCasing.ProcNumeric:



								// The text is split at spaces. The first part is the number and
								// everything after the first space is the unit: "12.5 kg" gives
								// 12.5 and "kg". The y slot is an object[] of {double, string},
								// and the unit decides only when the numbers are equal.
								string dataString = info.Donnee as string;
								string[] stringValues = dataString.Split(' ');
								chiffre = 0;
								try
								{
									chiffre = Convert.ToDouble(stringValues[0]);
								}
								catch { }

								string unite = "";
								if (stringValues.Length > 1)
									unite = dataString.Substring(dataString.IndexOf(' ') + 1);								

								renvoi = chiffre.CompareTo((double)((object[])datasY[i])[0]);
								if (renvoi == 0)
									renvoi = unite.CompareTo((string)((object[])datasY[i])[1]);
								break;
							case ColumnCasing.StringOrdre:
								int i1 = 0;
								try
								{
									// This reads the tree column of item in tree mode, and the
									// criterion's own column otherwise.
									int indexOrdre = liste.TreeColumn != null ? liste.TreeColumn.Index : liste.ColonnesRecherche[i].ColonneRecherche.Index;
									// The value comes from the first element of the cell's donnee
									// array, not from info.Donnee. If this conversion or the y
									// conversion below fails, that side is 0.
									i1 = Convert.ToInt32(((object[])item.data[indexOrdre].donnee)[0]);
								}catch { }
								int i2 = 0;
								try
								{
									i2 = Convert.ToInt32(datasY[i]);
								}catch{}
								renvoi = i1.CompareTo(i2);
								break;


							default:
								// A null key becomes the empty string. Only the item side is
								// upper-cased; the y string is compared as given, using
								// String.CompareTo's culture rules.
								if (info.Donnee == null) info.Donnee = "";
								renvoi = Convert.ToString(info.Donnee).ToUpper().CompareTo((string)datasY[i]);
								break;
						}

						// The first criterion that differs decides the result, and a descending
						// criterion flips its sign.
						if (renvoi != 0)
						{
							if (info.OrdreCroissant) return renvoi;
							else return -renvoi;
						}
					}
				}
                // All keys in y matched but the item produced more criteria. The item sorts after
                // y: with three criteria and two equal keys the result is 1, so a deeper tree row
                // follows its equal parent key.
                if (datasY.Length < ListInfo.Count)
                {
                    return 1;
                }
                // This is reached only when every compared key was equal, so it returns 0.
                return renvoi;
			}
		}
		#endregion Classe IRecherCheDansUneColonne
		#region Classe myReverserClass
		/// <summary>
		/// Compares two items column by column over the list's ColonnesRecherche. The direction of
		/// each column is read from its ImageIndex at compare time.
		/// </summary>
		public class myReverserClass : IComparer
		{
			/// <summary>
			/// Stockage de la ColonneHeader de cette ChkVueListe
			/// </summary>
			ListColumnHeader Columns;
			BListView _List = null;
			/// <summary>
			/// Constructeur
			/// </summary>
			/// <param name="list"></param>

			public myReverserClass(BListView list)
			{
				_List = list;
				Columns = list.Columns;
				// This replaces the list's existing search columns. Only auto-sortable, visible
				// columns with header image 0 (ascending) or 1 (descending) are added, in column
				// order.
				list.ColonnesRecherche.Clear();
				foreach (BColumnHeader col in Columns)
				{
					if (!col.AutoTrie || col.NonVisible) continue; // on exclue les colonnes non autorisées
					if (col.ImageIndex == 0) list.ColonnesRecherche.Add(new ORecherche(col, true));
					else if (col.ImageIndex == 1) list.ColonnesRecherche.Add(new ORecherche(col, false));
				}
			}
			int IComparer.Compare(Object x, Object y)
			{
				BListViewItem IlvX = (BListViewItem)x;
				BListViewItem IlvY = (BListViewItem)y;

				int retour = 0;
				// Columns are compared in ColonnesRecherche order, and the first non-zero result
				// decides.
				for (int i = 0; i < _List.ColonnesRecherche.Count; i++)
				{
					BColumnHeader colonne = _List.ColonnesRecherche[i].ColonneRecherche;
					switch (colonne.FormatChamp)
					{
						case ColumnCasing.Entier:
						case ColumnCasing.Entier0:

							long valeurX; long valeurY;
							try
							{
								// If either Int64 read throws, both cells are compared by their
								// formatted text instead.
								valeurX = IlvX.data[colonne.Index].Int64;
								valeurY = IlvY.data[colonne.Index].Int64;
								retour = valeurX.CompareTo(valeurY);
							}
							catch
							{
								retour = String.Compare(IlvX.data[colonne.Index].formatText(colonne), IlvY.data[colonne.Index].formatText(colonne));
							}
							break;
						case ColumnCasing.Numeric: 
						case ColumnCasing.Monetaire: 
						case ColumnCasing.Pourcentage: 
						case ColumnCasing.Numeric0:
							
							double valX; double valY;
							try
							{
								// An unconvertible donnee on either side switches this column to a
								// comparison of formatted text.
								valX = Convert.ToDouble(IlvX.data[colonne.Index].donnee);
								valY = Convert.ToDouble(IlvY.data[colonne.Index].donnee);
								retour = valX.CompareTo(valY);
							}
							catch
							{
								retour = String.Compare(IlvX.data[colonne.Index].formatText(colonne), IlvY.data[colonne.Index].formatText(colonne));
							}
							break;
						case ColumnCasing.Date:
						case ColumnCasing.DateSiFuture:
							DateTime dateX = IlvX.data[colonne.Index].DateTime;
							DateTime dateY = IlvY.data[colonne.Index].DateTime;
							retour = dateX.Date.CompareTo(dateY.Date);
							break;
						case ColumnCasing.DateTime:
						case ColumnCasing.LocalizedDateTime:
							dateX = IlvX.data[colonne.Index].DateTime;
							dateY = IlvY.data[colonne.Index].DateTime;
							retour = dateX.CompareTo(dateY);
							break;
						case ColumnCasing.Heure:
							dateX = IlvX.data[colonne.Index].DateTime;
							dateY = IlvY.data[colonne.Index].DateTime;
							retour = dateX.TimeOfDay.CompareTo(dateY.TimeOfDay);
							break;
						case ColumnCasing.ProcMonnaies:
							{
								try
								{
									// Only the first element of each cell's Donnees array is
									// compared as a decimal.
									decimal deciX = new decimal(0); deciX = Convert.ToDecimal(IlvX.data[colonne.Index].Donnees[0]);
									decimal deciY = new decimal(0); deciY = Convert.ToDecimal(IlvY.data[colonne.Index].Donnees[0]);
									retour = deciX.CompareTo(deciY);
								}
								catch
								{
									retour = String.Compare(IlvX.data[colonne.Index].formatText(colonne), IlvY.data[colonne.Index].formatText(colonne));
								}
							}
							break;
						case ColumnCasing.ProcNumeric:

							// The text is trimmed and only its first space-separated part is
							// parsed; an empty part counts as 0, so "" against "3 kg" compares 0
							// with 3. Units are ignored here.
							string strX = IlvX.data[colonne.Index].formatText(colonne).Trim();
							string[] strTabX = strX.Split(' ');
							string strY = IlvY.data[colonne.Index].formatText(colonne).Trim();
							string[] strTabY = strY.Split(' ');
							try
							{
								valX = 0;
								if (strTabX[0] != "")
								{
									valX = Convert.ToDouble(strTabX[0]);
								}
								valY = 0;
								if (strTabY[0] != "")
								{
									valY = Convert.ToDouble(strTabY[0]);
								}
								retour = valX.CompareTo(valY);
							}
							catch
							{
								retour = String.Compare(IlvX.data[colonne.Index].formatText(colonne), IlvY.data[colonne.Index].formatText(colonne));
							}
							break;
						case ColumnCasing.StringOrdre:
							long val1 = 0;
							try
							{
								// StringOrdre sorts by the first element of Donnees as a long,
								// with unconvertible values taken as 0, instead of by the
								// displayed text.
								val1 = Convert.ToInt64(IlvX.data[colonne.Index].Donnees[0]);
							}
							catch { }
							long val2 = 0;
							try
							{
								val2 = Convert.ToInt64(IlvY.data[colonne.Index].Donnees[0]);
							}catch{}
							retour = val1.CompareTo(val2);
							break;


						default:
							retour = String.Compare(IlvX.data[colonne.Index].formatText(colonne), IlvY.data[colonne.Index].formatText(colonne));
							break;
					}

					// The direction comes from the column's current ImageIndex, not from the
					// ORecherche flag. If the image has become neither 0 nor 1, the column is
					// compared but never decides.
					if (colonne.ImageIndex == 0)
					{
						if (retour != 0) return retour;
					}
					else
						if (colonne.ImageIndex == 1)
						{
							if (retour != 0) return -retour;
						}
				}
				// When all criteria are equal, or there are none, the items are treated as equal.
				return 0;
			}
		}





		#endregion Classe myReverserClass
	}
}
