/*
 * Shows the entries of a ClassWrite.TClassWrites collection as rows of a ListeAvecBouton list, one
 * row per entry that passes an optional filter callback. Construction builds rows for every entry
 * into the sorted collection it is handed, since the base class receives it as ThreadStart, while
 * AddLigne adds a single entry both to the collection and to Items. Both paths lay rows out the
 * same way, let AppelLigneParLigne fill the cells, mark quarantined rows, and keep per-column
 * totals in donneeTotal when LigneTotal is on. They share the lock on this instance, which the
 * ClassWrites setter also takes.
 */
using System;
using System.Runtime;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;

using Listes;
using logger;
using GestionBase;
using ClassWrite = GestionBase.ClassWrite;

namespace Browse
{
	public class BrowseClassWrites : ListeAvecBouton
    {
		/// <summary>
		/// Filter called once per entry before a row is made; setting AfficherLigne to false skips
		/// the row, though in AddLigne the entry has already been added to the collection by then.
		/// </summary>
		public delegate void TControleLigneParLigne(ClassWrite.TClassWrites ClassWrites, ClassWrite.TClassWrite ClassWrite, ref bool AfficherLigne);
		/// <summary>
		/// Called after the row is created and the entry stored in it, so it can fill the display
		/// cells and, when quarantine is on, replace the "0" marker to flag the row.
		/// </summary>
		public delegate void TAppelLigneParLigne(ClassWrite.TClassWrites ClassWrites, ClassWrite.TClassWrite ClassWrite, BListViewItem Ligne);
        /// <summary>
        /// Called once at the start of each Construction run, with the collection locked, before
        /// any row is built.
        /// </summary>
        public delegate void TAction(ClassWrite.TClassWrites ClassWrites);
        
		private ClassWrite.TClassWrites _ClassWrites;

		[Browsable(false)]
		[Description("Obtient ou définit l'objet ITClassWrites à lister")]
		[Category("Browse"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ClassWrite.TClassWrites ClassWrites
		{
			get
			{
				return _ClassWrites;
			}
			set
			{
				// Uses the same lock as AddLigne and Construction, so swapping the collection
				// waits until a running build or insertion finishes.
				lock (this)
				{
					_ClassWrites = value;
				}
			}
		}

		/// <summary>
		/// Minimum row width: a row is given this many cells whenever it is larger than the size
		/// computed from the columns.
		/// </summary>
		private int _NBColonne = 0;
		/// <summary>
		/// Retourne ou définit le nombre de colonnes dans la liste. Ce nombre est automatiquement calculé
		/// </summary>
		[DefaultValue(0),
		Category("Browse")]
		[Browsable(true),
		Description("Retourne ou définit le nombre de colonnes dans la liste. Ce nombre est automatiquement calculé")]		
		public int NBColonne
		{
			get
			{
				return _NBColonne;
			}
			set
			{
				_NBColonne = value;
			}
		}

		public TAppelLigneParLigne AppelLigneParLigne = null;
		public TControleLigneParLigne ControleLigneParLigne = null;
		public TAction Action = null;

		public BrowseClassWrites()
			:
			base()
		{
			// The base list runs Construction to build its rows, passing the sorted item
			// collection and receiving the row to select.
			ThreadStart = new ListeAvecBouton.ListDelegateOrder(Construction);
			_LongTime = false;
		}

		public void AddLigne(ClassWrite.TClassWrite ClassWrite, bool Select)
		{
			AddLigne(ClassWrite, Select, -1);
		}

		public void AddLigne(ClassWrite.TClassWrite ClassWrite, bool Select, int Index)
		{
			if (ClassWrite == null)
				return;

			// Row layout: cells 0 to Columns.Count-1 are displayed, cell Columns.Count holds the
			// entry object and, with quarantine, cell Columns.Count+1 holds a marker. With 3
			// columns and quarantine Taille is 5; if NBColonne is 8 it becomes 8.
			int Taille = Columns.Count + 1;
			if (_Quarantaine)
				Taille++;

			if (Taille < _NBColonne)
				Taille = _NBColonne;

			lock (this)
			{
				double[] TotalValeurColonne = new double[Columns.Count];
				
				// Starts from the totals already shown, so this row is added to them instead of
				// recomputing them from all rows.
				if (donneeTotal != null && LigneTotal)
				{
					for (int i = 0; i < TotalValeurColonne.Length; i++)
					{
						TotalValeurColonne[i] = donneeTotal.data[i].Double;
					}
				}

				// The entry goes into the collection before filtering, so an entry whose row is
				// hidden is still stored.
				_ClassWrites.AddClassWrite(ClassWrite, Index);

				bool AfficherLigne = true;
				if (ControleLigneParLigne != null)
				{
					ControleLigneParLigne(_ClassWrites, ClassWrite, ref AfficherLigne);
				}

				if (AfficherLigne)
				{
					BListViewItem Ligne = new BListViewItem(Taille);
					if (Index >= 0)
					{
						Items.Insert(Index, Ligne);
					}
					else
					{
						Items.Add(Ligne);
					}

					// The marker is set to "0" before the callback runs; any other value left
					// there by AppelLigneParLigne makes the block below give every cell Apparence
					// 1.
					if (_Quarantaine)
						Ligne.data[Columns.Count + 1].donnee = "0";

					Ligne.data[Columns.Count].donnee = ClassWrite;

					if (AppelLigneParLigne != null)
					{
						AppelLigneParLigne(_ClassWrites, ClassWrite, Ligne);
					}
					if (Select)
					{
						// This selects the row just added, at Index when one was given.
						Selected = Index >= 0 ? Index : Items.Count - 1;
						SelectReference = ClassWrite;
					}

					if (Quarantaine)
					{
						if (Ligne.data[Columns.Count + 1].donnee.ToString() != "0")
						{
							for (int i = 0; i < Ligne.data.Length; i++)
							{
								Ligne.data[i].Apparence = 1;
							}
						}
					}

					// Numeric formats are summed as doubles by their column Index; ProcMonnaies
					// cells must hold an object[] and go to AddMonnaies instead; other formats are
					// not totalled.
					if (LigneTotal)
					{
						for (int i = 0; i < Columns.Count; i++)
						{
							switch (Columns[i].FormatChamp)
							{
								case ColumnCasing.Monetaire:
								case ColumnCasing.Entier:
								case ColumnCasing.Numeric:
								case ColumnCasing.Pourcentage:
								case ColumnCasing.Entier0:
									if (Ligne.data[Columns[i].Index].donnee != null)
									{
										TotalValeurColonne[(Columns[i]).Index] += Convert.ToDouble(Ligne.data[Columns[i].Index].donnee);
									}
									break;
								case ColumnCasing.ProcMonnaies:
									if (Ligne.data[Columns[i].Index].donnee != null)
									{
										AddMonnaies((object[])Ligne.data[Columns[i].Index].donnee, Columns[i].Index);
									}
									break;
								case ColumnCasing.ProcString:
									break;
								case ColumnCasing.Heure:
									break;
							}
						}
					}

					// Only AutoTotal columns are written back. Integer formats go through
					// Convert.ToInt64, which rounds to nearest, so 41.6 gives 42; ProcMonnaies
					// totals are set to null.
					if (LigneTotal)
					{
						for (int i = 0; i < Columns.Count; i++)
						{
							BColumnHeader col = Columns[i];
							if (col.AutoTotal)
							{
								switch (Columns[i].FormatChamp)
								{
									case ColumnCasing.Entier:
									case ColumnCasing.Entier0:
										donneeTotal.data[col.Index].Donnee = Convert.ToInt64(TotalValeurColonne[col.Index]);
										break;
									case ColumnCasing.Monetaire:
									case ColumnCasing.Pourcentage:
									case ColumnCasing.Numeric:
										donneeTotal.data[col.Index].Donnee = TotalValeurColonne[col.Index];
										break;
									case ColumnCasing.ProcMonnaies:
										donneeTotal.data[col.Index].Donnee = null;
										break;
									case ColumnCasing.ProcString:
										break;
									case ColumnCasing.Heure:
										break;
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Unlike AddLigne, totals start from zero and are rebuilt from every shown entry; rows go
		/// to ItemsTrie, not Items, and the row whose entry is the same object as _SelectReference
		/// is returned through IndexDeSelection.
		/// </summary>
		private void Construction(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
		{
			try
			{
				int Taille = Columns.Count + 1;
				if (_Quarantaine)
					Taille++;

				if (Taille < _NBColonne)
					Taille = _NBColonne;

				lock (this)
				{
					double[] TotalValeurColonne = new double[Columns.Count];
					for (int i = 0; i < TotalValeurColonne.Length; i++)
					{
						TotalValeurColonne[i] = 0.0;
					}

					// Created before the null check, so a total row exists even when there is no
					// collection to list.
					if (donneeTotal == null)
						donneeTotal = new BListViewItem(Columns.Count);

					if (_ClassWrites == null)
						return;

					// Holding the collection's own lock during Action and the enumeration keeps
					// other code that locks it from changing it while rows are built.
					lock (_ClassWrites)
					{
						if (Action != null)
							Action(_ClassWrites);

						foreach (ClassWrite.TClassWrite ClassWrite in _ClassWrites)
						{
							bool AfficherLigne = true;
							if (ControleLigneParLigne != null)
							{
								ControleLigneParLigne(_ClassWrites, ClassWrite, ref AfficherLigne);
							}

							if (AfficherLigne)
							{
								BListViewItem Ligne = new BListViewItem(Taille);
								ItemsTrie.Add(Ligne);

								if (_SelectReference == ClassWrite)
								{
									IndexDeSelection = Ligne;
								}

								Ligne.data[Columns.Count].donnee = ClassWrite;
								if (_Quarantaine)
									Ligne.data[Columns.Count + 1].donnee = "0";

								if (AppelLigneParLigne != null)
								{
									AppelLigneParLigne(_ClassWrites, ClassWrite, Ligne);
								}

								if (Quarantaine)
								{
									if (Ligne.data[Columns.Count + 1].donnee.ToString() != "0")
									{
										for (int i = 0; i < Ligne.data.Length; i++)
										{
											Ligne.data[i].Apparence = 1;
										}
									}
								}

								if (LigneTotal)
								{
									for (int i = 0; i < Columns.Count; i++)
									{
										switch (Columns[i].FormatChamp)
										{
											case ColumnCasing.Monetaire:
											case ColumnCasing.Entier:
                                            case ColumnCasing.Numeric:
                                            case ColumnCasing.Pourcentage:
											case ColumnCasing.Entier0:
												if (Ligne.data[Columns[i].Index].donnee != null) TotalValeurColonne[(Columns[i]).Index] += Convert.ToDouble(Ligne.data[Columns[i].Index].donnee);
												break;
											case ColumnCasing.ProcMonnaies:
												if (Ligne.data[Columns[i].Index].donnee != null) AddMonnaies((object[])Ligne.data[Columns[i].Index].donnee, Columns[i].Index);
												break;
											case ColumnCasing.ProcString:
												break;
											case ColumnCasing.Heure:
												break;
										}
									}
								}
							}
						}

						// Errors while writing totals are caught here so the rows already built
						// stay in ItemsTrie; any other error leaves the method through the outer
						// handler, which only logs it.
						try
						{
							if (LigneTotal)
							{
								for (int i = 0; i < Columns.Count; i++)
								{
									BColumnHeader col = Columns[i];
									if (col.AutoTotal)
									{
										switch (Columns[i].FormatChamp)
										{
											case ColumnCasing.Entier:
											case ColumnCasing.Entier0:
												donneeTotal.data[col.Index].Donnee = Convert.ToInt64(TotalValeurColonne[col.Index]);
												break;
                                            case ColumnCasing.Monetaire:
                                            case ColumnCasing.Pourcentage:
                                            case ColumnCasing.Numeric:
												donneeTotal.data[col.Index].Donnee = TotalValeurColonne[col.Index];
												break;
											case ColumnCasing.ProcMonnaies:
												donneeTotal.data[col.Index].Donnee = null;
												break;
											case ColumnCasing.ProcString:
												break;
											case ColumnCasing.Heure:
												break;
										}
									}
								}
							}
						}
						catch (Exception e)
						{
							MessageBox.Show("1");
							RensarenLogs.logs.AddError(e);
						}
					}
				}
			}
			catch (Exception exp)
			{
				RensarenLogs.logs.AddError(exp);
			}
		}
	}
}
