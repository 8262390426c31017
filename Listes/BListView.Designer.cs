using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Listes
{
	public partial class BListView
    {
		#region Propriété

		#region Apparences
		[Category("BListView.Apparence"), Description("Retourne ou définit la couleur de la grille"), Browsable(true)]
		public Color ColorGrille
		{
			get { return (_ColorGrille); }
			set
			{
				_ColorGrille = value;
				Invalidate();
			}
		}

		[Category("BListView.Apparence"), Description("Retourne ou définit si la grille horizontale est affiché"), Browsable(true)]
		[DefaultValue(false)]
		public bool GrillHorizontal
		{
			get { return (_GrillHorizontal); }
			set
			{
				_GrillHorizontal = value;
				Invalidate();
			}
		}

		[Category("BListView.Apparence"), Description("Retourne ou définit si la grille Verticale est affichée"), Browsable(true)]
		[DefaultValue(true)]
		public bool GrillVertical
		{
			get { return (_GrillVertical); }
			set
			{
				_GrillVertical = value;
				Invalidate();
			}
		}

		[Category("BListView.Apparence"), Description("Retourne ou définit si la sélection se fait sous la souris"), Browsable(true)]
		[DefaultValue(true)]
		public bool ActiveSelection
		{
			get { return (_ActiveSelection); }
			set
			{
				_ActiveSelection = value;
			}
		}

		[Category("BListView.Apparence"), Description("Active la pre-sélection sous la souris"), Browsable(true)]
		[DefaultValue(true)]
		public bool ActivePreSelection
		{
			get { return (_ActivePreSelection); }
			set
			{
				_ActivePreSelection = value;
			}
		}

		[Category("BListView.Apparence"), Description(" Retourne ou définit la valeur additionnel prise en compte pendant les calculs de la hauteur des entête de colonnes(en pixels)"), Browsable(true)]
		[DefaultValue(6)]
		public int TaillePlusHeader
		{
			get { return (_TaillePlusHeader); }
			set
			{
				_TaillePlusHeader = value;
				_CalTailleHeader();
				_CalSubTailleHeader();
				_SizeHeader(0);

				// Redimensionne les contrôles HeaderColonne
				foreach(BColumnHeader bColumnHeader in _Columns)
					bColumnHeader.ControlHeader.Height = _TailleHeader;

				bPanel.Invalidate();
			}
		}

		[Category("BListView.Apparence"), Description("Retourne ou définit la taille de l'entête (en pixels)"), Browsable(true)]
		[DefaultValue(30)]
		public int TailleHeader
		{
			get { return (_TailleHeader); }
			set
			{
				_TailleHeader = value;
				_SizeHeader(0);

				// Redimensionne les contrôles HeaderColonne
				foreach(BColumnHeader bColumnHeader in _Columns)
					bColumnHeader.ControlHeader.Height = _TailleHeader;

				int taille =_TailleEntete();
				benColumnHeader0.Height = taille;
				benColumnCheck0.Height  = taille;
				bPanel.Invalidate();
			}
		}

		#endregion
		#region Comportements
		[Category("BListView.Comportement"), Description("Retourne la liste des styles"), Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListStyle StyleCase
		{
			get { return (_StyleCase); }
		}

		[Category("BListView.Comportement"), Description("Retourne ou définit la liste des entêtes de colonne"), Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ListColumnHeader Columns
		{
			get { return (_Columns); }
			set { _Columns = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ControlSaisies ControlSaisies
		{
			get { return(_ControlSaisies); }
		}

		[Category("BListView.Comportement"), Description("Retourne ou définit les listes des lignes"), Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BListViewItemCollection Items
		{
			get { return (_Items); }
			set
			{
				lock(_ItemMutex)
				{
					CaseEditActivate = false;
					_ControlSaisies.SetVisibleFalse();
					BListViewItemCollection anOld = _Items;
					_Items = value;

					int nOldSelected = _ColSelect;
					_ColSelect	     = -1;
					_Items.ListView  = this;
					_ControlCheckTree(value);
					_PremierVisible = 0;
					if(_Selected > _Items.Count -1)
						Selected=_Items.Count -1;
					
					ColSelect = nOldSelected;
					if(!ReferenceEquals(anOld, value))
						anOld.Purge();
					Invalidate();
				}
			}
		}

		[Category("BListView.Comportement"), Description("Retourne ou définit la liste des icones pour l'entête de colonne. "), Browsable(true)]
		[DefaultValue((string)null)]
		public ImageList HeaderImageList
		{
			get { return (_HeaderImageList); }
			set { _HeaderImageList = value; }
		}

		[Category("BListView.Comportement"), Description("Retourne ou définit la liste des petits icones pour les lignes"), Browsable(true)]
		[DefaultValue((string)null)]
		public ImageList SmallImageList
		{
			get { return (_SmallImageList); }
			set { _SmallImageList = value; }
		}
		#endregion
		#region Résultats
		[Browsable(false)]
		public int PremierVisible
		{
			get { return(_PremierVisible);}
		}

		[Browsable(false)]
		public int DernierVisible
		{
			get 
			{
				int nResult=_PremierVisible;

				int nTaille = _TailleEntete();

				for(int i=_PremierVisible;i<_Items.Count;i++)
				{
					nTaille +=_Items[i].Height;
					if(nTaille>bPanel.ClientRectangle.Height)
					{
						break;
					}
					nResult=i;
				}
				return(nResult);
			}
		}
		#endregion
		#endregion
		#region Evenement
		#region Action 
		[Category("BListView.Action"), Description("Retourne ou définit l'événement se produisant après la lecture des options XML du browse"), Browsable(true)]
		public event EventHandler EventApresLectureXml
		{
			add { TreeClosed += value; }
			remove { TreeClosed -= value; }
		}

		[Category("BListView.Action"), Description("Retourne ou définit l'événement se produisant après la restauration des colonnes"), Browsable(true)]
		public event EventHandler ApresDefautColonne
		{
			add { SelectAllSelected += value; }
			remove { SelectAllSelected -= value; }
		}

		[Category("BListView.Action"), Description("Se produit apres la restauration des colonnes"), Browsable(true)]
		public event EventHandler EvAffichageProgress
		{
			add { AffichageProgress += value; }
			remove { AffichageProgress -= value; }
		}

		[Category("BListView.Action"), Description("Ce produit quand la multi selection par coche change"), Browsable(true)]
		public event EventHandler EvMultiSelectCheckChange
		{
			add { CheckBoxAllUnchecked += value; }
			remove { CheckBoxAllUnchecked -= value; }
		}

		[Category("BListView.Action"), Description("Ce produit quand la multi selection par coche change"), Browsable(true)]
		public event EventHandler EvMultiSelectChange
		{
			add { InverseChecked += value; }
			remove { InverseChecked -= value; }
		}

		[Category("BListView.Action"), Description("Se produit apres la restauration des colonnes"), Browsable(true)]
		public event EventHandler ApresRestaureColonnes
		{
			add { ColonnesRestaurees += value; }
			remove { ColonnesRestaurees -= value; }
		}

		[Category("BListView.Action"), Description("Se produit quand la ScrollBar verticale devient visible ou non visible"), Browsable(true)]
		public event EventHandler ChangeVisibleVScrollbar
		{
			add { InverseSelectSelected += value; }
			remove { InverseSelectSelected -= value; }
		}

		[Category("BListView.Action"), Description("Se produit quand la ScrollBar horizontale devient visible ou non visible"), Browsable(true)]
		public event EventHandler ChangeVisibleHScrollbar
		{
			add { ImpressionDemandee += value; }
			remove { ImpressionDemandee -= value; }
		}

		[Category("BListView.Action"), Description("Se produit lors d'un changement de valeur d'un CheckBox avec la souris"), Browsable(true)]
		public event EventHandler<EventArgsCheckBox>	EvCheckBoxChange
		{
			add { CheckBoxPressed += value; }
			remove { CheckBoxPressed -= value; }
		}

		[Category("BListView.Action"), Description("Se produit lors d'un changement de valeur d'un CheckBox dans un arbre"), Browsable(true)]
		public event EventHandler<EventArgsCheckBox>	EvTreeCheckBoxChange
		{
			add { CheckBoxRightPressed += value; }
			remove { CheckBoxRightPressed -= value; }
		}

		[Category("BListView.Action"), Description("Se produit après une modification sur la taille des colonnes +++"), Browsable(true)]
		public event EventHandler EventResizeColonne
		{
			add { ColonnesModifiees += value; }
			remove { ColonnesModifiees -= value; }
		}
		#endregion
		#region Comportement
		[Category("BListView.Action"), Description("Se produit quand on clic sur l'entête d'une colonne"), Browsable(true)]
		public event PHeaderClickColumn HeaderClickColumn;

		[Category("BListView.Comportement"), Description("Se produit quand l'index de sélection change"), Browsable(true)]
		public event PSelectedIndexChanged SelectedIndexChanged;

		[Category("BListView.Comportement"), Description("Se produit avant que l'index de sélection ne change"), Browsable(true)]
		public event EventHandler<System.ComponentModel.CancelEventArgs> EvAvantSelectedIndexChanged
		{
			add { ValidationLigneEv += value; }
			remove { ValidationLigneEv -= value; }
		}

		[Category("BListView.Comportement"), Description("Se produit quand la colonne change d'ordre"), Browsable(true)]
		public event PChangeColonneDePlace ChangeColonneDePlace;

		[Category("BListView.Comportement"), Browsable(true), Description("Se produit quand le champ de recherche change")]
		public event PRechercheChanged RechercheChanged;

		[Category("BListView.Comportement"), Description("Se produit à la demande de colonne à éditer"), Browsable(true)]
		public event PEdit EvColonneEdit
		{
			add { EditClavier += value; }
			remove { EditClavier -= value; }
		}

		[Category("BListView.Comportement"), Description("Se produit quand l'EditBox prend le focus"), Browsable(true)]
		public event PEdit SelectEdit
		{
			add { EditSouris += value; }
			remove { EditSouris -= value; }
		}

		[Category("BListView.Comportement"), Description("Se produit quand l'EditBox est validé. Doit retourner vrai si la saisie est valide"), Browsable(true)]
		public event PEdit ValideEdit
		{
			add { EditActionnerForceCache += value; }
			remove { EditActionnerForceCache -= value; }
		}

		[Category("BListView.Comportement"), Description("Se produit quand l'EditBox est validé et que le champs de saisie est contôlé. Doit retourner vrai si la saisie est valide"), Browsable(true)]
		public event PEdit ValideChampSaisie
		{
			add { EditActionnerForce += value; }
			remove { EditActionnerForce -= value; }
		}

		[Category("BListView.Comportement"), Description("Doit retourner vrai si une ligne peut être éditée"), Browsable(true)]
		public event PEdit CanEditLine
		{
			add { EditActionnerForceTotal += value; }
			remove { EditActionnerForceTotal -= value; }
		}

		[Category("BListView.Comportement"), Description("Se produit quand le contrôle a trouvé la fenêtre"), Browsable(true)]
		public event EventHandler FormTrouver
		{
			add { SortColumnAuto += value; }
			remove { SortColumnAuto -= value; }
		}
		#endregion
		#endregion
        #region Variable
        #endregion
	}
}
