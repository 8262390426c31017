/*
 * Describes one column of a BListView as a component that wraps a BenColumnHeader control, which
 * the constructor creates. Header settings (text, width, fonts, images, tooltip, margins) are
 * passed straight to that control. Row display settings (ColFont, ColAlign, CheckBox, FormatChamp
 * and so on) are kept in internal fields for the list view to read. Many setters repaint either
 * the header or the list's bPanel, but only when a list view is attached and its
 * _ImediateModification flag is set. Hiding works through the width: Cacher sets it to 0, Montrer
 * restores SauvWidth, and NonVisible holds it at 0; PosIndex reorders the list's _Columns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Listes
{
	/// <summary>
	/// Description résumée de BColumnHeaders.
	/// </summary>
	[DesignTimeVisible(false)]
	public class BColumnHeader : System.ComponentModel.Component
	{
		/// <summary>
		/// Element de la procédure de formatage
		/// </summary>
		public DalvaFen.ProcedureFormatage.PTransform procStyle = null;

		/// <summary>
		/// Permet d'accrocher ses propres objets de données
		/// </summary>
		
		public object Tag;
		private bool _AutoTotal=false;


		/// <summary>
		/// The header control created in the constructor; most header properties dereference it
		/// directly, so it must stay non-null for them to work.
		/// </summary>
		internal	BenColumnHeader					ControlHeader=null;
		internal	bool							_CheckBox = false;
		internal	ColumnCasing					_FormatChamp = ColumnCasing.Style;
		internal	bool							_ColorFix = false;
		/// <summary>
		/// -1 means the column has no display position yet; the first assignment through PosIndex
		/// then stores the value without shifting any other column.
		/// </summary>
		internal	int								_PosIndex = -1;
		internal	int								_Index;
		internal	BListView						_ListView=null;
		internal	System.Drawing.Font				_ColFont=System.Windows.Forms.Control.DefaultFont;
		internal	System.Drawing.Color			_ColForeColor=System.Drawing.Color.Black;
		internal	System.Drawing.ContentAlignment _ColAlign=System.Drawing.ContentAlignment.MiddleLeft;
		internal	bool							_ReturnLigneCol=false;
		private		bool							_ColonneEdit=false;
		internal	System.Drawing.ContentAlignment _CheckAlign=System.Drawing.ContentAlignment.MiddleLeft;
		/// <summary>
		/// Index into ListView.ControlSaisies, which GetColonneEdit uses to pick the input control
		/// passed to the edit event.
		/// </summary>
		internal	int								_TypeSaisie=0;
		internal	bool							_VideSiDouble=false;
		private		bool							_AutoTrie=true;


		/// <summary>
		/// Evenement déclancher quand une des proprits est modifier (que je sache dans les colonnes sinon probleme de pointeur)
		/// </summary>
		public event EventHandler Comportement;
		/// <summary>
		/// Méthode lancher quand l'une des propriétés est modifier (dans ce cas la propriété NonVisible)
		/// </summary>
		public void OnModificationComportement()
		{ 
			// The event is raised only while the header control exists and is not disposed;
			// otherwise the call does nothing.
			if(ControlHeader!=null)
				if(!ControlHeader.IsDisposed)
					if(Comportement!=null)Comportement(this,System.EventArgs.Empty);
		}

		/// <summary>
		///		Permet d'ajouter un control dans le header d'une colonne
		/// </summary>
		public void AddControl(Control Control)
		{
			this.ControlHeader.Controls.Add(Control);
			// Brings the added control in front of the header's existing children so it is drawn
			// on top of them.
			Control.BringToFront();
		}
		bool _NonVisible=false;
		/// <summary>
		/// Montre ou cache une colonne de manière définitive
		/// </summary>
		[DefaultValue(false),
		Description("Vraix force la colonne è rester caché"),
		Category("Visible"),
		Browsable(true)]
		public bool NonVisible
		{
			get{return _NonVisible;}
			set
			{
				// Order matters here. When hiding, Cacher runs before the flag is set, and the
				// Width setter applies 0 either way. When showing, the flag is cleared first so
				// that Montrer restores SauvWidth instead of calling Cacher again.
				if(value)
				{
					Cacher();
					_NonVisible=value;
				}
				else
				{
					_NonVisible=value;
					Montrer();
				}
			}
		}
	

		private string _TitreSuperieur="";
		/// <summary>
		/// Raised by GetColonneEdit so a handler can veto editing of a given row through
		/// EventArgsEdit.Valide.
		/// </summary>
		internal event BListView.PEdit _EvColonneEdit;


		private Font _SFont=System.Windows.Forms.Control.DefaultFont;
		private System.Drawing.ContentAlignment _SAlign=System.Drawing.ContentAlignment.MiddleLeft;

		[Description("Retourne ou définit le lien entre les colonnes")]
		[DefaultValue(0),
		Category("TitreSuperieur"),
		Browsable(true)]
		public int Lieur
		{
			get{return _Lieur;}
			// Changing the link value repaints the whole list panel, not only this header.
			set{_Lieur=value;if(this._ListView!=null)if(this._ListView._ImediateModification)this._ListView.bPanel.Invalidate();}
		}

		private int _Lieur=0;

		[Category("TitreSuperieur"),
		DefaultValue(ContentAlignment.MiddleLeft),
		Browsable(true),Description("Retourne ou définit la possition du titre sur la barre de Colonne supérieur")]
		public System.Drawing.ContentAlignment SAlign
		{
			get{return _SAlign;}
			set{_SAlign=value;if(this._ListView!=null)if(this._ListView._ImediateModification)this._ListView.bPanel.Invalidate();}
		}

		[Browsable(true),Description("Retourne ou définit la font du titre sur la barre de Colonne supérieur"),
		Category("TitreSuperieur")]
		public Font SFont
		{
			get{return _SFont;}
			set{_SFont=value;if(this._ListView!=null)if(this._ListView._ImediateModification)this._ListView.bPanel.Invalidate();}
		}

		[Browsable(true),Description("Retourne ou définit le titre sur la barre de Colonne supérieur"),
		Category("TitreSuperieur"),
		DefaultValue("")]
		public string TitreSuperieur
		{
			get{return _TitreSuperieur;}
			// Unlike SFont and SAlign, setting the title causes no repaint.
			set{_TitreSuperieur=value;}
		}

		[Category("Colonne"),
		DefaultValue(false),
		Browsable(true),Description("Retourne ou définit les lignes n'affiche pas la même chose deux fois de suite")]
		public bool VideSiDouble
		{
			get{return _VideSiDouble;}
			set{_VideSiDouble=value;}
		}

		[Browsable(true),Description("Retourne ou définit si la colonne est totalisée automatiquement"),
		DefaultValue(false)]
		public bool AutoTotal
		{
			get{return this._AutoTotal;}
			set{this._AutoTotal=value;}
		}

		/// <summary>
		/// Retourne le control qui gère cette colonne
		/// </summary>
		[Browsable(false)]
		public Control Control
		{
			get{return ControlHeader;}
		}

		[Browsable(false),DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public int SauvWidth
		{
			// The saved width lives on the header control and is kept out of designer
			// serialization; Montrer uses it to bring back the width after a hide.
			get{return ControlHeader._SauvWidth;}
			set{ControlHeader._SauvWidth=value;}
		}

		[Description("Autorise le tri de la colonne"),Browsable(true)
		   ,DefaultValue(true)]
		public bool AutoTrie
		{
			get{return _AutoTrie;}
			set{_AutoTrie=value;}
		}

		[Browsable(true),Description("Retourne ou définit la position du type de champ de saisie utilisé dans la liste des ControlSaisies"),
		Category("Colonne"),DefaultValue(0)]
		public int TypeSaisie
		{get{return _TypeSaisie;}
			 set{_TypeSaisie=value;}
		}

		[Description("Retourne et définit si une case à cochée apparait dans tous les éléments de la colonne")
		,DefaultValue(false),
		Category("Colonne"),
		Browsable(true)]
		public bool CheckBox
		{
			get{return _CheckBox ;}
			set{_CheckBox=value;}
		}

		[Browsable(true),DefaultValue(ColumnCasing.Style),
		Description("Retourne ou définit le type d'affichage des lignes de la colonne")]
		public ColumnCasing FormatChamp
		{
			get{return _FormatChamp;}
			set{_FormatChamp=value;}
		}

		[Description("Retourne ou définit le ToolTip de la colonnne"),
		DefaultValue(""),
		Category("Entête"),
		Browsable(true)]
		public string InfoToolTip
		{
			get{return ControlHeader.InfoToolTip;}
			set{ControlHeader.InfoToolTip=value;
			if(this._ListView!=null)
				if(this._ListView._ImediateModification)
				ControlHeader.Invalidate();}
		}

		/// <summary>
		/// Uses the header's separate _IInfoToolTip field, not the one behind InfoToolTip.
		/// </summary>
		protected internal string IInfoToolTip
		{
			get{return ControlHeader._IInfoToolTip;}
			set{ControlHeader._IInfoToolTip=value;
				if(this._ListView!=null)
					if(this._ListView._ImediateModification)
					ControlHeader.Invalidate();}
		}

		[
		Category("Colonne"),
		DefaultValue(false),
		Description("Retourne ou définit si la colonne doit tenir compte des couleurs de thème"),
		Browsable(true)]
		public bool ColorFix
		{
			get{return _ColorFix;}
			set{_ColorFix=value;}
		}

		[Category("Colonne"),DefaultValue(false),
		Description("Retourne ou définit si on peut saisie des données dans cette colonne"),
		Browsable(true)]
		public bool ColonneEdit
		{
			get
			{
				// A hidden column (width 0) always reports false, whatever was set. The stored
				// flag is left unchanged, so showing the column again brings back its earlier
				// value.
				if(IsCacher())return false;
				else return _ColonneEdit;
			}
			set
			{
				_ColonneEdit=value;
			}
		}

		[
		Description("Retourne ou définit si le texte dans les lignes de la colonnne doivent retourner à la ligne en cas de débordement"),
		Category("Colonne"),
		Browsable(true),
		DefaultValue(false)]
		public bool ReturnLigneCol
		{
			get{return _ReturnLigneCol;}
			set{_ReturnLigneCol=value;if(this._ListView!=null)
											 if(this._ListView._ImediateModification)
											 this._ListView.bPanel.Invalidate();}
		}

		[Category("Colonne"),
		Browsable(true),
		Description("Retourne et définit la this._Font d'affichage des lignes dans la colonne")]
		public System.Drawing.Font  ColFont
		{
			get{return _ColFont;}
			set{_ColFont=value;if(this._ListView!=null)
										  if(this._ListView._ImediateModification)
				this._ListView.bPanel.Invalidate();}
		}

		[Description("Retourne et définit la couleur d'écriture des lignes dans la colonne"),
		Category("Colonne"),
		DefaultValue(0),
		Browsable(true)]
		public System.Drawing.Color ColForeColor
		{
			get{return _ColForeColor;}
			set{_ColForeColor=value;if(this._ListView!=null)
										if(this._ListView._ImediateModification)
										this._ListView.bPanel.Invalidate();}
		}

		[Category("Colonne"),DefaultValue(ContentAlignment.MiddleLeft),
		Description("Retourne ou définit l'alignement de la checkbox dans les lignes des la colonne"),
		Browsable(true)]
		public System.Drawing.ContentAlignment CheckAlign
		{
			get{return _CheckAlign;}
			set{_CheckAlign=value;
				if(this._ListView!=null)
					if(this._ListView._ImediateModification)
					this._ListView.bPanel.Invalidate();}
		}
	
		[DefaultValue(ContentAlignment.MiddleLeft),
		Description("Retourne ou définit l'aligement du texte dans les lignes de la colonne"),
		Browsable(true),Category("Colonne")]
		public System.Drawing.ContentAlignment ColAlign
		{
			get{return _ColAlign;}
			set{_ColAlign=value;if(this._ListView!=null)
										if(this._ListView._ImediateModification)
										this._ListView.bPanel.Invalidate();}
		}

		[Description("Retourne ou définit les liens avec le control liste"),
		Browsable(true),
		DefaultValue(null),
		Category("Lien")]
		public BListView ListView
		{
			get{return _ListView;}
			set{_ListView=value;}
		}
		/// <summary>
		/// Marge du texte par rapport au bord de la colonne
		/// </summary>
		[Browsable(true),Category("Entête"),
		Description("Retourne ou définit la marge à appliqué au texte de la colonne pour laisser de la place un object(Voir Calcul)")]
		public System.Drawing.Rectangle MargeColumn
		{
			get{return ControlHeader.MargeColumn;}
			set{
				   ControlHeader.MargeColumn=value;
				   if(this._ListView!=null)
					  if(this._ListView._ImediateModification)
					   ControlHeader.Invalidate();}
		}

		[Browsable(true),Category("Entête"),DefaultValue(false),
		Description("Retourne ou définit si le texte de la colonne retourne à la ligne")]
		public bool ReturnLigne
		{
			get{return ControlHeader.ReturnLigne;}
			set{ControlHeader.ReturnLigne=value;
			if(this._ListView!=null)
				if(this._ListView._ImediateModification)
					ControlHeader.Invalidate();}
		}

		

		[Browsable(true),Category("Entête"),
		Description("Retourne ou définit les libellés de la colonne"),
		DefaultValue("")]
		public string Text
		{
			get{return ControlHeader.Text;}
			set{
				   ControlHeader.Text=value;
				      if(this._ListView!=null)
						   if(this._ListView._ImediateModification)
								ControlHeader.Invalidate();}
		}

		/// <summary>The width last asked for is 0: the column is hidden, whatever width the window system gives back.</summary>
		internal bool Cachee=false;
		[DefaultValue(30),
		Browsable(true),Category("Entête"),
		Description("Retourne ou définit la largeur de la colonne")]
		public int Width
		{
			// Reads the header control's actual width, which can be 0 while NonVisible is set even
			// if a larger width was requested.
			get{return ControlHeader.Width;}
			set
			{
				// Records the requested width, not the applied one, and does so even when nothing
				// else changes. Width=0 sets Cachee to true, while Width=120 on a NonVisible
				// column sets it to false although the header stays at 0.
				Cachee=value==0;
				// A request equal to the current width skips the relayout and the repaint
				// entirely.
				if(ControlHeader.Width!=value)
				{
					if(_NonVisible)ControlHeader.Width=0;
					else ControlHeader.Width=value;
					if(this._ListView!=null)
						this._ListView._CalculPosHeader(-this._ListView.bhScrollBar.Value);
					if(this._ListView!=null)
						if(this._ListView._ImediateModification)
							ControlHeader.Invalidate();
				}
			}
		}

		[Browsable(true),Category("Entête"),DefaultValue(ContentAlignment.MiddleLeft),
		Description("Alignement du test")]
		public ContentAlignment TextAlign
		{
			get{return ControlHeader.TextAlign;}
			// These image and alignment setters repaint the header every time, without checking
			// _ImediateModification.
			set{ControlHeader.TextAlign=value;ControlHeader.Invalidate();}
		}

		[Browsable(true),Category("Entête"),
		Description("Alignement de l'image"),DefaultValue(ContentAlignment.MiddleLeft)]
		public ContentAlignment ImageAlign
		{
			get{return ControlHeader.ImageAlign;}
			set{ControlHeader.ImageAlign=value;ControlHeader.Invalidate();}
		}

		[Browsable(true),Category("Entête"),DefaultValue(""),
		Description("Image puisée dans l'IconPack")]
		public string IconPackImg
		{
			get{return ControlHeader.IconPackImg;}
			set{ControlHeader.IconPackImg=value;ControlHeader.Invalidate();}
		}

		[Browsable(false),
		Category("Entête"),
		Description("Retourne ou définit la postion de la colonne dans la liste"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PosIndex
		{
			get
			{
				return _PosIndex;
			}
			set
			{
				// Assigning the current position does nothing.
				if(_PosIndex==value)return;
				if(this._ListView!=null)
				{
					ListColumnHeader.TrieDansLOdreDAffichage trie=new ListColumnHeader.TrieDansLOdreDAffichage();
					// Sorting by display order first lets the loops below treat _Columns[i] as the
					// column at position i.
					this._ListView._Columns.Sort(trie);
					// A target past the end of the list, or a column not yet placed, takes no
					// shifting.
					if(value>=this._ListView._Columns.Count || this._PosIndex==-1)
					{
						this._PosIndex=value;
					}
					else
					{
						if(value<this._PosIndex)
						{
							// on pousse les autres vers la droite
							for(int i=value;i<this._PosIndex;i++)
							{
								this._ListView._Columns[i]._PosIndex=i+1;
							}
						}
						else
							if(value>this._PosIndex)
						{
							// on pousse les autres vers la gauche
							for(int i=this._PosIndex+1;i<=value;i++)
							{
								this._ListView._Columns[i]._PosIndex=i-1;
							}
						}
					}
					this._PosIndex=value;
					// Sorting again after the assignment puts _Columns back in the new display
					// order.
					this._ListView._Columns.Sort(trie);
				}
				else
					this._PosIndex=value;
			}
		}
		[Browsable(true),Category("Entête"),DefaultValue(HorizontalAlignment.Left),
		Description("Retourne l'this._Index de départ")]
		public int Index
		{get{return _Index;}}

		[Description("Retourne ou définit l'index dans la liste des images"),
		Browsable(true),Category("Entête"),DefaultValue(-1)]
		public int ImageIndex
		{
			get{
				   return ControlHeader.ImageIndex;
			   }
			set{
				   ControlHeader.ImageIndex=value;
				   ControlHeader.Invalidate();
			   }
		}

		[Browsable(true),Category("Entête"),
		Description("Retourne ou définit la this._Font de la colonne")]
		public System.Drawing.Font  Font
		{
			get{return ControlHeader.Font;}
			set{ControlHeader.Font=value;ControlHeader.Invalidate();}
		}

		[Browsable(true),Category("Entête"),
		Description("Retourne ou définit la couleur d'écriture de la colonne")]
		public System.Drawing.Color ForeColor
		{
			get{return ControlHeader.ForeColor;}
			set{ControlHeader.ForeColor=value;ControlHeader.Invalidate();}
		}

		[Description("Image en direct"),
		Browsable(true),
		DefaultValue(null),
		Category("Entête")]
		public System.Drawing.Image Image
		{
			get{return ControlHeader.Image;}
			set{ControlHeader.Image=value;ControlHeader.Invalidate();}
		}
		public object ContextData=null;


		public BColumnHeader()
		{
			ControlHeader=new BenColumnHeader();
			// The starting width of 30 matches the DefaultValue declared on Width.
			ControlHeader.Width=30;
		}

		public void Montrer()
		{
			// Restores the saved width unless the column is forced hidden, in which case it is set
			// back to 0.
			if(!_NonVisible)
			Width=SauvWidth;
			else Cacher();
		}

		public void Cacher()
		{
			// Going through Width makes Cachee true, relays out the headers and repaints if
			// needed.
			Width=0;
		}

		public bool IsCacher()
		{
			// Checks the applied width, so a NonVisible column counts as hidden even when Cachee
			// is false.
			return Width==0;
		}

		public bool IsColumn()
		{
			// Returns the negation of the header's _BoisMort flag.
			return !ControlHeader._BoisMort;
		}

		public bool GetColonneEdit(int Ligne)
		{
			// Without a list view, or when the list's SaisieBox is off, no cell can be edited.
			if(_ListView!=null)
			{
				if(!_ListView.SaisieBox)return false;
				else
				{
					// Only columns flagged editable ask the handler; others go straight to
					// returning false from _ColonneEdit.
					if(_ColonneEdit)
					{
						if(this._EvColonneEdit!=null)
						{
							// The arguments carry SensValidation.Aucun, the column's display
							// position, the row, the input control chosen by _TypeSaisie and this
							// column. A handler that leaves Valide false blocks the edit.
							EventArgsEdit EE=new EventArgsEdit(EventArgsEdit.SensValidation.Aucun,this.PosIndex,Ligne,ListView.ControlSaisies[_TypeSaisie],this);
							this._EvColonneEdit(this,EE);
							if(!EE.Valide)return false;
						}
					}
				}
				// This reads the field, not the ColonneEdit property, so a column hidden by width
				// 0 is not refused at this point.
				return _ColonneEdit;
			}
			else return false;
		}

		/// <summary>
		/// Simulation d'un click sur le collone header
		/// </summary>
		public void PerformClick()
		{
			// Forwards the simulated click to the header control, if there is one.
			if(ControlHeader!=null)ControlHeader.PerformClick();
		}
	}
}
