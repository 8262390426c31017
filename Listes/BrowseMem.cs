using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Listes
{
	/// <summary>
	/// Browse chargé à partir d'une List générique de la platforme .NET
	/// </summary>
	/// <typeparam name="T">Type des éléments dans la liste</typeparam>
	/// <remarks>
	/// Pour l'utiliser, il suffit de le poser sur une feuille, de l'initialiser grâce à ses entêtes de colonnes 
	/// comme pour un browse standard. Il faut maintenant le lier à une liste d'instances, par sa propriété Liste. A chaque
	/// affectation de valeur, le browse se rebafraichit. Il faut déclarer un évènement pour dire comment
	/// représenter une instance de la liste sur une ligne du browse<br></br>
	/// <example>
	/// Voici un exemple de liste d'éléments :
	/// <code>
	/// public class UneDonne 
	/// {
	///		public string UnTexte;
	///		public decimal UnParametrable;
	///		public int Quantite;
	///		public string UneIcone;
	///		public DateTime UneDate;
	///		public int Montant {get { return Quantite * (decimal)UnParametrable;}}
	/// }
	/// </code>
	/// Pour ajouter un élément à la liste, il suffit d'utiliser la méthode 
	/// <see cref="AddLigne(T)">AddLigne(T)</see>
	/// Il y a deux manières de gérer les évènements :
	/// <code>
	///		browseMem1.Action  = ChargementDesDonnes;
	///		browseMem1.Liste = new List&lt;UneDonne&gt;();
	/// </code>
	/// ou
	/// <code>
	///		browseMem1.ControleLigneParLigne += new BrowseMem&lt;UneDonne&gt;.TControleLigneParLigne(UnBrowse_ControleLigneParLigne);
	///		browseMem1.AppelLigneParLigne += new BrowseMem&lt;UneDonne&gt;.TAppelLigneParLigne(UnBrowse_AppelLigneParLigne);
	///		browseMem1.Liste = new List&lt;UneDonne&gt;();
	/// </code>
	/// Les méthodes appelées sont :
	/// <code>
	///		private void ChargementDesDonnes(List&lt;UneDonne&gt; Liste)
	///		{
	///			UneDonne U = new UneDonne();
	///			U.Quantite = 12;
	///			UnBrowse.Liste.Add(U);
	///			U = new UneDonne();
	///			U.Quantite = 1;
	///			UnBrowse.Liste.Add(U);
	///			U = new UneDonne();
	///			U.Quantite = 120;
	///			UnBrowse.Liste.Add(U);
	///		}
	///		
	///		private void UneDonne_AppelLigneParLigne(List&lt;UneDonne&gt; Liste, UneDonne DonneeDansListe, BListViewItem Ligne)
	///		{
	///		}
	///		
	///		public void UneDonne_ControleLigneParLigne(List&lt;UneDonne&gt; Liste, UneDonne DonneeDansListe, ref bool AfficherLigne)
	///		{
	///		}
	/// </code>
	/// </example>
	/// </remarks>
	public class BrowseMem<T> : ListeAvecBouton
	{
		private List<T> _Liste = null;

		/// <summary>La donnée de la liste affichée sur la ligne Index (null hors des lignes).</summary>
		public new T GetChampDeReference(int Index) { return (T)base.GetChampDeReference(Index); }

		/// <summary>La donnée de la liste affichée sur la ligne Item.</summary>
		public new T GetChampDeReference(BListViewItem Item) { return (T)base.GetChampDeReference(Item); }
		/// <summary>
		/// liste des objets à afficher dans le browse 
		/// </summary>
		[Description("Obtient ou définit l'objet ITClassWrites à lister")]
		[Category("Browse")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<T> Liste 
		{
			get { return _Liste; }
			set
			{
				lock(this)
				{
					//L'utilisateur n'a pas besoin de définir "Liste" autrement qu'en la créant.
					_Liste = value;
				}
			}
		}

		/// <summary>
		/// Représente le prototype d'un evènement qui demande l'affichage d'une ligne dans le browse.
		/// Il s'utilise au déclenchement de l'affichage des données de chargement de la liste sous forme
		/// de browse.<br></br> Pour plus d'information à ce sujet, on
		/// se reportera à la section <see cref="BrowseMem&lt;T&gt;">cette classe</see>
		/// </summary>
		/// <param name="Liste">Liste qui alimente le browse.</param>
		/// <param name="DonneeDansListe">Donnée ajoutée dans la liste pour le contrôle.</param>
		/// <param name="AfficherLigne">Donnée qui est à true si la ligne doit être affichée</param>
		/// <include file="..\Doc\DocBrowse.xml" path="Doc/Members[@name=&quot;TControleLigneParLigne&quot;]/*"/>
		public delegate void TControleLigneParLigne(List<T> Liste, T DonneeDansListe, ref bool AfficherLigne);

		/// <summary>
		/// Se déclenche à chaque ligne d'affichage du browse. Il sert à décider s'il convient d'afficher ou masquer
		/// la ligne en cours. Pour plus d'information voir la 
		/// <see cref="BrowseMem&lt;T&gt;">la classe BrowseMem</see>
		/// </summary>
		[Category("Browse")]
		[Description("Se déclenche à chaque ligne d'affichage du browse")]
		[Browsable(true)]
		public event TControleLigneParLigne ControleLigneParLigne = null;

		/// <summary>
		/// Représente le prototype d'un evènement qui demande la définition d'une ligne dans le browse.
		/// Il s'utilise au déclenchement de l'affichage des données de chargement de la liste sous forme
		/// de browse.<br></br> Pour plus d'information à ce sujet, on
		/// se reportera à la section <see cref="BrowseMem&lt;T&gt;">cette classe</see>
		/// </summary>
		/// <param name="Liste">Liste qui alimente le browse.</param>
		/// <param name="DonneeDansListe">Donnée ajoutée dans la liste pour le contrôle.</param>
		/// <param name="Ligne">Ligne du browse où doit s'afficher la donnée de la liste</param>
		/// <include file="..\Doc\DocBrowse.xml" path="Doc/Members[@name=&quot;TAppelLigneParLigne&quot;]/*"/>
		public delegate void TAppelLigneParLigne(List<T> Liste, T DonneeDansListe, BListViewItem Ligne);

		/// <summary>
		/// event pour se déclenche chaque appel d'un élément à faire figurer dans le browse.
		/// Il permet de formater la ligne comme l'on souhaite.
		/// <include file="..\doc\DocBrowse.xml" path="Doc/Members[@name=&quot;AppelLigneParLigne&quot;]/*"/>
		/// </summary>
		[Category("Browse")]
		[Description("Se déclenche à chaque appel d'un élément à faire figurer dans le browse")]
		[Browsable(true)]
		public event TAppelLigneParLigne AppelLigneParLigne = null;

		/// <summary>
		/// Représente le prototype d'un evènement qui demande la définition d'une ligne dans le browse.
		/// Il s'utilise au déclenchement de l'affichage des données d'une liste organisée en arbre.<br></br>Pour plus d'information voir la 
		/// <see cref="BrowseMem&lt;T&gt;">la classe BrowseMem</see>
		/// </summary>
		/// <param name="Liste">Liste qui sert pour le browse</param>
		/// <param name="DonneeDansListe">Donnée ajoutée dans la liste pour le contrôle.</param>
		/// <param name="Ligne">Ligne en cours pour l'affichage</param>
		/// <param name="Items">Arbre des lignes d'affichage.</param>
		/// <include file="..\Doc\DocBrowse.xml" path="Doc/Members[@name=&quot;TAppelLigneParLigneArbre&quot;]/*"/>
		public delegate void TAppelLigneParLigneArbre(List<T> Liste, T DonneeDansListe, BListViewItem Ligne, BListViewItemCollection Items);
		
		/// <summary>
		/// Se déclenche à chaque appel d'un élément à faire figurer dans le browse organisé en arbre.
		/// Il permet de formater la ligne comme l'on souhaite.
		/// Pour plus d'information voir la 
		/// <see cref="BrowseMem&lt;T&gt;">classe</see>
		/// <include file="..\doc\DocBrowse.xml" path="Doc/Members[@name=&quot;AppelLigneParLigne&quot;]/*"/>
		/// </summary>
		[Category("Browse")]
		[Description("Se déclenche à chaque appel d'un élément à faire figurer dans le browse organisé en arbre")]
		[Browsable(true)]
		public event TAppelLigneParLigneArbre AppelLigneParLigneArbre = null;

		private int _NBColonne = 0;
		/// <summary>
		/// Retourne ou définit le nombre de colonnes dans la liste. Ce nombre est automatiquement calculé
		/// </summary>
		[Description("Retourne ou définit le nombre de colonnes dans la liste. Ce nombre est automatiquement calculé")]
		[Category("Browse")]
		[Browsable(true)]
		[DefaultValue(0)]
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
		public BrowseMem():base()
		{
			this.InitializeComponent();
			// The base class calls Construction whenever it rebuilds the rows.
			ThreadStart = new ListDelegateOrder(this.Construction);
			_LongTime = false;
		}
		/// <summary>
		/// Action pour déclencher le chargement des données de la liste sous forme de browse
		/// <include file="..\doc\DocBrowse.xml" path="Doc/Members[@name=&quot;TAction&quot;]/*"/>
		/// </summary>
		/// <param name="Liste"></param>
		public delegate void TAction(List<T> Liste);
		/// <summary>
		/// Action appelée lors du remplissage par défaut du browse.
		/// Pour plus d'information voir la 
		/// <see cref="BrowseMem&lt;T&gt;">la classe BrowseMem</see>
		/// </summary>
		public TAction Action = null;
		/// <summary>
		/// Procédure de construction d'un browse en mémoire à partir d'une liste d'objets
		/// </summary>
		/// <param name="IndexDeSelection">Donnée récupérée comme étant la ligne en cours</param>
		/// <param name="ItemsTrie">Collection des lignes du browse à remplir</param>
		private void Construction(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
		{
			// Without a bound list there is nothing to build, so the browse keeps whatever rows
			// the base class already holds.
			if(_Liste == null) return;
			//Construction d'une liste d'une colonne de plus que prévu pour associer à chaque ligne,
			//l'élément auquel elle renvoie
			int ColonnesEnPlus = Columns.Count + 1;

			//Si les quarantaines sont gérées, il faut rajouter une colonne supplémentaire
			if (_Quarantaine) ColonnesEnPlus++;

			// NBColonne can only widen rows, never narrow them below columns + reference (+
			// quarantine flag). For example, 4 columns with quarantine give 6 cells; an NBColonne
			// of 8 raises that to 8, while an NBColonne of 3 is ignored.
			if(ColonnesEnPlus < _NBColonne)
				ColonnesEnPlus = _NBColonne;

			// The control is locked first and the list second; AddLigne takes them in the same
			// order. Changing that order in either method risks a deadlock between two threads.
			lock (this)
			{
				// This holds one running sum per visible column, indexed by column Index, so Index
				// must stay below Columns.Count.
				decimal[] dataTotal = new decimal[Columns.Count];
				int i = 0;
				for(; i < dataTotal.Length ; i++)
				{
					dataTotal[i] = 0;
				}
				//Définition des données à afficher

				lock (_Liste)
				{
					//On appelle Action pour la liste
					if (Action != null) Action(_Liste);

					// Action has just been given the chance to fill _Liste. Adding to or removing
					// from _Liste inside the per-row events would throw from this foreach.
					foreach (T D in _Liste)
					{
						//Appel d'un évènement pour savoir s'il convient d'afficher la ligne
						bool AfficherLigne = true;

						if(this.ControleLigneParLigne != null)
						{
							ControleLigneParLigne(_Liste, D, ref AfficherLigne);
						}

						if(AfficherLigne)
						{
							//Ajout de la ligne
							BListViewItem item = new BListViewItem(ColonnesEnPlus);
							// The item is added before it is filled, so AppelLigneParLigneArbre
							// already finds it in ItemsTrie when it places child rows.
							if (TreeColumn != null) ItemsTrie.AddTree(item, null, true);
							else ItemsTrie.Add(item);

							// The selection is matched twice, once against the raw element and
							// again after the fill events. An event may replace the reference
							// cell, and the later match wins.
							if (_SelectReference == (object)D)
							{
								IndexDeSelection = item;
							}

							// The cell just after the last visible column holds the source
							// element. Code that looks up the object behind a row relies on this
							// slot.
							item.data[Columns.Count].donnee = D;
							// "0" means not quarantined. The fill events may overwrite it; any
							// other value greys the whole row below.
							if (_Quarantaine) item.data[Columns.Count + 1].donnee = "0";

							//Appel d'un évènement pour savoir comment remplir la ligne
							if (this.AppelLigneParLigne != null)
							{
								AppelLigneParLigne(_Liste, D, item);
							}
							if (this.AppelLigneParLigneArbre != null)
							{
								AppelLigneParLigneArbre(_Liste, D, item, ItemsTrie);
							}

							if (_SelectReference == item.data[Columns.Count].donnee)
							{
								IndexDeSelection = item;
							}

							if (Quarantaine)
							{
								// This calls ToString with no null check, so a fill event that
								// sets the flag cell to null makes this line throw.
								if (item.data[Columns.Count + 1].donnee.ToString() != "0")
								{
									for (int indice = 0; indice < item.data.Length; indice++)
									{
										item.data[indice].Apparence = 1;
									}
								}
							}

							// Only the cells that the fill events left non-null are summed. A
							// value Convert.ToDecimal cannot parse throws and aborts the build.
							if (LigneTotal)
							{
								i = 0;
								for (; i < Columns.Count; i++)
								{
									switch (Columns[i].FormatChamp)
									{
										case ColumnCasing.Numeric:
										case ColumnCasing.Entier:
										case ColumnCasing.Monetaire:
										case ColumnCasing.Numeric0:
										case ColumnCasing.Entier0:
											if (item.data[Columns[i].Index].donnee != null)
											{
												dataTotal[Columns[i].Index] += Convert.ToDecimal(item.data[Columns[i].Index].donnee);
											}
											break;
										case ColumnCasing.ProcMonnaies:
											if (item.data[Columns[i].Index].donnee != null)
												AddMonnaies((object[])item.data[Columns[i].Index].donnee, Columns[i].Index);
											break;
									}
								}
							}
						}
					}
					// A full build overwrites the total row with the sums of this pass only;
					// AddLigne adds to it instead.
					if (LigneTotal)
					{
						if (donneeTotal == null)
							InitTotal();

						i = 0;
						for (; i < Columns.Count; i++)
						{
							BColumnHeader colonne = Columns[i];
							if (colonne.AutoTotal)
							{
								switch (Columns[i].FormatChamp)
								{
									case ColumnCasing.Entier:
									case ColumnCasing.Entier0:
										// Entier columns are stored as Int64 so the total shows
										// without decimals. Convert.ToInt64 rounds, for example
										// 2.5 becomes 2 and 3.5 becomes 4.
										donneeTotal.data[colonne.Index].Donnee = Convert.ToInt64(dataTotal[colonne.Index]);
										break;
									case ColumnCasing.Numeric:
									case ColumnCasing.Monetaire:
									case ColumnCasing.Numeric0:
										donneeTotal.data[colonne.Index].Donnee = dataTotal[colonne.Index];
										break;
									case ColumnCasing.ProcMonnaies:
										// Currency totals are not stored here; they are only fed
										// through AddMonnaies.
										donneeTotal.data[colonne.Index].Donnee = null;
										break;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Ajoute une ligne dans le browse, retourne la ligne BListViewItem 
		/// </summary>
		public BListViewItem AddLigne(T DonneeDansListe)
		{
			// AddLigne returns null with no bound list and adds nothing, not even to a list.
			if(_Liste==null) return null;
			//Construction d'une liste d'une colonne de plus que prévu pour associer à chaque ligne,
			//l'élément auquel elle renvoie
			int ColonnesEnPlus=Columns.Count+1;
			//Si les quarantaines sont gérées, il faut rajouter une colonne supplémentaire
			if(_Quarantaine) ColonnesEnPlus++;
			if(ColonnesEnPlus<_NBColonne) ColonnesEnPlus=_NBColonne;
			
			// The item is built even when the control event later hides it, and it is returned
			// either way. A hidden row's item is never added to Items and has no reference cell
			// set.
			BListViewItem item = new BListViewItem(ColonnesEnPlus);
			//
			BListViewItemCollection bl = this.Items;

			lock(this)
			{
				decimal[] dataTotal;
				//Définition des données à afficher
				dataTotal= new decimal[Columns.Count];
				int i=0;
				for(;i<dataTotal.Length;i++)
				{
					dataTotal[i]=0;
				}

				// The element is added to _Liste before the visibility check, so it stays in the
				// list even when its row is hidden.
				_Liste.Add(DonneeDansListe);
				
				lock (_Liste)
				{
					//Appel d'un évènement pour savoir s'il convient d'afficher la ligne
					bool AfficherLigne = true;
				
					if(this.ControleLigneParLigne != null)
					{
						ControleLigneParLigne(_Liste, DonneeDansListe, ref AfficherLigne);
					}

					if(AfficherLigne)
					{
						if (TreeColumn != null) bl.AddTree(item, null, true);
						else bl.Add(item);

						item.data[Columns.Count].donnee=DonneeDansListe;
						if(_Quarantaine) item.data[Columns.Count+1].donnee="0";

		//				 Appel d'un évènement pour savoir comment remplir la ligne
						if(this.AppelLigneParLigne!=null)
						{
							AppelLigneParLigne(_Liste, DonneeDansListe, item);
						}
						if (this.AppelLigneParLigneArbre != null)
						{
							AppelLigneParLigneArbre(_Liste, DonneeDansListe, item, bl);
						}

						if (Quarantaine)
						{
							if (item.data[Columns.Count + 1].donnee.ToString() != "0")
							{
								for (int indice = 0; indice < item.data.Length; indice++)
								{
									item.data[indice].Apparence = 1;
								}
							}
						}

						if (LigneTotal)
						{
							i = 0;
							for (; i < Columns.Count; i++)
							{
								switch (Columns[i].FormatChamp)
								{
									case ColumnCasing.Numeric:
									case ColumnCasing.Entier:
									case ColumnCasing.Monetaire:
									case ColumnCasing.Numeric0:
									case ColumnCasing.Entier0:
										if (item.data[Columns[i].Index].donnee != null)
										{
											dataTotal[Columns[i].Index] += Convert.ToDecimal(item.data[Columns[i].Index].donnee);
										}
										break;
									case ColumnCasing.ProcMonnaies:
										if (item.data[Columns[i].Index].donnee != null)
											AddMonnaies((object[])item.data[Columns[i].Index].donnee, Columns[i].Index);
										break;
								}
							}
						}
					}
				}
				// The sums of this single row are added to the current total row, so the total
				// grows with each call without going back over the whole list. For example, a
				// total of 10 plus a row of 5 gives 15.
				if (LigneTotal)
				{
					if (donneeTotal == null)
						InitTotal();

					i = 0;
					for (; i < Columns.Count; i++)
					{
						BColumnHeader colonne = Columns[i];
						if (colonne.AutoTotal)
						{
							switch (Columns[i].FormatChamp)
							{
								case ColumnCasing.Entier:
								case ColumnCasing.Entier0:
									// The previous total cell is converted back from its stored
									// value, so it must hold something Convert.ToInt64 accepts; a
									// null cell converts to 0.
									donneeTotal.data[colonne.Index].Donnee = Convert.ToInt64(donneeTotal.data[colonne.Index].Donnee) + Convert.ToInt64(dataTotal[colonne.Index]);
									break;
								case ColumnCasing.Numeric:
								case ColumnCasing.Monetaire:
								case ColumnCasing.Numeric0:
									donneeTotal.data[colonne.Index].Donnee = Convert.ToDecimal(donneeTotal.data[colonne.Index].Donnee) + dataTotal[colonne.Index];
									break;
								case ColumnCasing.ProcMonnaies:
									donneeTotal.data[colonne.Index].Donnee = null;
									break;
							}
						}
					}
				}
            }
			// The control is redrawn so the new row and the updated total appear without a full
			// rebuild.
			Invalidate();
			return item;
		}

		/// <summary>
		/// This raises only the flat fill event, not the tree variant, for callers outside the
		/// class.
		/// </summary>
		public void OnAppelLigneParLigne(List<T> Liste, T DonneeDansListe, BListViewItem Ligne)
		{
			if (AppelLigneParLigne != null)
				AppelLigneParLigne(Liste, DonneeDansListe, Ligne);
		}


		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BrowseMem
			// 
			this.FenetrePop = false;
			this.Controls.SetChildIndex(this.vPanelRecherche, 0);
			this.ResumeLayout(false);

		}
	}
}
