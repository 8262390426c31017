/*
 * Shows rayons, familles and sous-familles as a three-level tree in one browse list, and sends
 * create, modify and delete actions to the edit form for the right level. ParamRFS_TreeFormat
 * turns each SQL row into three tree labels and tags rayon and famille nodes with "R" or "F"
 * references. After the browse builds an edit control, the handlers strip those prefixes to pass
 * the parent's number to it. ParamToCall runs from the browse's creation, modification and
 * deletion events and sets TypeFormSaisie and SelectNiveauTree from the selected row's absolute
 * level; the rayon button sets both itself. Changing tab moves the browse onto the chosen page and
 * opens or closes the tree to that depth, and selecting a rayon or famille row is cancelled.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Listes;
using Browse;
using MelnoBex;
using LoadResources;

namespace BaseSetup
{
	/// <summary>
	/// Window for the rayon/famille/sous-famille tree. It uses browse, the standard buttons,
	/// vTabControl and vTabPageMain from Templates.ManagingWindow and only configures them and
	/// reacts to their events.
	/// </summary>
	public class ParamRFS : Templates.ManagingWindow
	{

		#region Constructions associées
		public ParamRFS()
		{
			InitializeComponent();
			// Hooks the row formatter and the browse events after InitializeComponent, so browse
			// and its columns already exist.
			browse.TreeFormat = new TTreeFormat(this.ParamRFS_TreeFormat);
			this.browse.EventCreation += new Listes.EventData(this.browse_EventCreation);
			this.browse.EventModification +=new EventData(browse_EventModification);
			this.browse.EventSuppression +=new EventData(browse_EventSuppression);
			this.browse.EventApresCreation +=new PEventArpreConstructeur(browse_EventApresCreation);
			AutoFormat.ForceFormat(browseColumnHeader2, FormatHeaderType.Saison,"s");			
		}

		/// <summary>
		/// After the browse builds an edit control for a creation, passes it the parent's number.
		/// Rayon references look like "R12" and famille references like "F7" (built in
		/// ParamRFS_TreeFormat), so TrimStart leaves "12" or "7". A new famille takes its rayon
		/// from the selected row. A new sous-famille takes its famille from the selected row at
		/// level 2, or through GetNodeChampDeReference when a level 3 row is selected. Nothing is
		/// set when the selection is not valid.
		/// </summary>
		private void browse_EventApresCreation(object sender, Listes.EventRecord e)
		{
			if (this.browse.SelectValide())
			{
				//  s'il s'agit d'une création de famille, configure le rayon
				if (e.CtrlModif is ParamRFSFamilleModif)
				{
					(e.CtrlModif as ParamRFSFamilleModif).No_Rayon = (this.browse.ChampDeReference).ToString().TrimStart('R');
				}
				// s'il s'agit d'une création de sous-famille, configure la famille
				else if ((e.CtrlModif is ParamRFSRFSModif) && ( browse.Items[browse.Selected].NiveauAbs == 2 ))
				{
					(e.CtrlModif as ParamRFSRFSModif).No_Famille = ((this.browse.ChampDeReference).ToString().TrimStart('R','F'));
				}
				// s'il s'agit d'une création de code marchandise, configure la famille
				else if ((e.CtrlModif is ParamRFSRFSModif) && ( browse.Items[browse.Selected].NiveauAbs == 3 ))
				{
					(e.CtrlModif as ParamRFSRFSModif).No_Famille = ((this.browse.GetNodeChampDeReference()).TrimStart('R','F'));
				}
			}
		}

		/// <summary>
		/// After an edit control is built for a modification, fills in the parent number of the
		/// selected node. At level 2 a famille gets its rayon from the node reference with "R"
		/// trimmed. At level 3 a sous-famille gets its famille with "F" trimmed. Rayons at level 1
		/// have no parent. The type checks skip controls of any other type.
		/// </summary>
		private void browse_EventApresModification(object sender, Listes.EventRecord e)
		{
			if (this.browse.SelectValide())
			{
				switch (browse.Items[browse.Selected].NiveauAbs)
				{
					case 1 :
						break;
					case 2 :
						if (e.CtrlModif is ParamRFSFamilleModif)
						{
							(e.CtrlModif as ParamRFSFamilleModif).No_Rayon = (this.browse.GetNodeChampDeReference()).TrimStart('R');
						}
						break;
					case 3 :
						if (e.CtrlModif is ParamRFSRFSModif)
						{
							(e.CtrlModif as ParamRFSRFSModif).No_Famille = ((this.browse.GetNodeChampDeReference()).TrimStart('F'));
						}
						break;
					default :
						break;
				}
			}
		}
		#endregion
		#region Manipulation de l'arbre FamilleRayon

		/// <summary>
		/// Deletion and modification act on the selected node itself, so they pass firstLvl true.
		/// Creation passes false because the new record goes one level below the selection.
		/// </summary>
		private void browse_EventSuppression(object sender, BrowseEventDataArgs e)
		{
			ParamToCall(sender, true);
		}
		
		private void browse_EventModification(object sender, BrowseEventDataArgs e)
		{
			ParamToCall(sender, true);
		}

		private void browse_EventCreation(object sender, BrowseEventDataArgs e)
		{
			ParamToCall(sender, false);
		}
		
		/// <summary>
		/// Sets the edit form the browse opens (TypeFormSaisie, an assembly-qualified type name)
		/// and the tree level it works on. With firstLvl true the form matches the selected level:
		/// 1 rayon, 2 famille, 3 sous-famille. With false a child is created: a selected rayon
		/// gives a famille at level 2, and a selected famille or sous-famille gives a sous-famille
		/// at level 3. Any other level shows a translated message and leaves the form type as it
		/// was.
		/// </summary>
		private void ParamToCall( object sender, bool firstLvl )
		{
            // When the sender is the rayon button, vButtonCreateRayon_Click has already set the
            // rayon form and level 1. Returning here stops those values from being replaced by
            // ones based on the current selection.
            if (sender as Control == vButtonCreateRayon) return;

            if (this.browse.SelectValide())
			{
				int Niv = 0;
				
				Niv = browse.Items[browse.Selected].NiveauAbs;

				if(firstLvl)
				{
					switch(Niv)
					{
						case 1 :
							this.browse.TypeFormSaisie = "BaseSetup.ParamRFSRayonModif, BaseSetup";
							break;
						case 2 :
							this.browse.TypeFormSaisie = "BaseSetup.ParamRFSFamilleModif, BaseSetup";
							break;
						case 3 :
							this.browse.TypeFormSaisie = "BaseSetup.ParamRFSRFSModif, BaseSetup";
							break;
						default :
							MessageBox.Show(this.FindForm(), LoadPack.Translate("Mauvais enregistrement sélectionné"));
							break;
					}
					// The target level is the selected node's own level. It is set after the
					// switch, even when the default case has shown its message.
					this.browse.SelectNiveauTree = browse.Items[browse.Selected].NiveauAbs;
				}
				else
				{
					switch(Niv)
					{
						case 1 :
							this.browse.TypeFormSaisie = "BaseSetup.ParamRFSFamilleModif, BaseSetup";
							this.browse.SelectNiveauTree = 2;
							break;
						case 2 :
						case 3 :
							this.browse.TypeFormSaisie = "BaseSetup.ParamRFSRFSModif, BaseSetup";
							this.browse.SelectNiveauTree = 3;
							break;
						default :
							MessageBox.Show(this.FindForm(), LoadPack.Translate("Mauvais enregistrement sélectionné"));
							break;
					}
				}
			}
			else
			{
				LoadPack.Translate ("Mauvais enregistrement sélectionné");
			}
		}

		#endregion
		#region Code généré par le Concepteur Windows Form
		private BrowseColumnHeader browseColumnHeader1;
		private BrowseColumnHeader browseColumnHeader2;
		private BrowseColumnHeader browseColumnHeader3;
		private BrowseColumnHeader browseColumnHeader4;
		private BrowseColumnHeader browseColumnHeader5;
		private BrowseColumnHeader browseColumnHeader6;
		private MelnoBex.VButton vButtonCreateRayon;
        private MelnoBex.VTabPage vTabPage1;
        private MelnoBex.VTabPage vTabPage2;
        private MelnoBex.VTabPage vTabPage3;
		
		private void InitializeComponent ( )
		{
			Listes.ORecherche orecherche2 = new Listes.ORecherche();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamRFS));
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
			this.vButtonCreateRayon = new MelnoBex.VButton();
            this.vTabPage1 = new MelnoBex.VTabPage();
            this.vTabPage2 = new MelnoBex.VTabPage();
            this.vTabPage3 = new MelnoBex.VTabPage();
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
			this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// vSeparator1
			// 
			this.vSeparator1.Size = new System.Drawing.Size(681, 16);
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// vSeparator2
			// 
			this.vSeparator2.Location = new System.Drawing.Point (8, 328);
			this.vSeparator2.Size = new System.Drawing.Size(737, 16);
			this.vToolTip.SetToolTip(this.vSeparator2, "");
			// 
			// vLabelTxt
			// 
			this.vLabelTxt.Size = new System.Drawing.Size(681, 40);
			this.vLabelTxt.Text = "Cette fenêtre vous permet d\'éditer vos rayons / familles / sous-familles.";
			this.vToolTip.SetToolTip(this.vLabelTxt, "");
			// 
			// vButtonClose
			// 
			this.vButtonClose.Location = new System.Drawing.Point(670, 344);
			this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
			// 
			// vButtonSelect
			// 
			this.vButtonSelect.Location = new System.Drawing.Point(561, 344);
			this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
			// 
			// vButtonCreate
			// 
			this.vButtonCreate.Location = new System.Drawing.Point(118, 344);
			this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
			// 
			// vButtonModify
			// 
			this.vButtonModify.Location = new System.Drawing.Point(198, 344);
			this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
			// 
			// vButtonDelete
			// 
			this.vButtonDelete.Location = new System.Drawing.Point(278, 344);
			this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");

			// 
			// vPictureBox
			// 
            this.vPictureBox.ImageFromIconPack = "paramRFS";
			this.vPictureBox.ImageLocation = "";
			this.vToolTip.SetToolTip(this.vPictureBox, "");
			// 
			// vTabControl
			// 
			this.vTabControl.Controls.Add(this.vTabPage1);
			this.vTabControl.Controls.Add(this.vTabPage2);
			this.vTabControl.Controls.Add(this.vTabPage3);
			this.vTabControl.Size = new System.Drawing.Size(737, 266);
			this.vToolTip.SetToolTip(this.vTabControl, "");
			this.vTabControl.SelectedIndexChanged += new System.EventHandler(this.vTabControl_SelectedIndexChanged);
			// Each call moves a page to the front. After all four, the order is vTabPageMain,
			// vTabPage1 (Rayon), vTabPage2 (Famille), vTabPage3 (Sous famille).
			// vTabControl_SelectedIndexChanged relies on indexes 1 and 2 being Rayon and Famille.
			this.vTabControl.Controls.SetChildIndex(this.vTabPage3, 0);
			this.vTabControl.Controls.SetChildIndex(this.vTabPage2, 0);
			this.vTabControl.Controls.SetChildIndex(this.vTabPage1, 0);
			this.vTabControl.Controls.SetChildIndex(this.vTabPageMain, 0);
			// 
			// vTabPageMain
			// 
            this.vTabPageMain.Size = new System.Drawing.Size(729, 240);
			this.vToolTip.SetToolTip(this.vTabPageMain, "");
			// 
			// orecherche2
			// 
			orecherche2.ColonneRecherche = this.browseColumnHeader1;
			orecherche2.OrdreCroissant = true;
			// 
			// browse
			// 
			this.browse.ColonnesRecherche.Add(orecherche2);
			this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeader5,
            this.browseColumnHeader6});
			this.browse.HeaderCliquable = false;
			this.browse.Size = new System.Drawing.Size(729, 240);
			// Sorting by rayon code, then famille code, then sous-famille code puts rows of the
			// same rayon and famille next to each other.
			this.browse.SqlAddOrder = "r.code_rayon,f.code_rf,sf.code_rfs";
            this.browse.SqlAddTable = resources.GetString("browse.SqlAddTable");
            // COALESCE turns NULL into 'null', which passes the != '' test. A row with a NULL
            // f.code_famille is therefore kept, while a row whose code is an empty string is
            // dropped. Filtre replaces this whole condition.
            this.browse.SqlAddWhere = "COALESCE(r.code_rayon,\'null\') != \'\' AND COALESCE(f.code_famille,\'null\') !=\'\' AND COA" +
                "LESCE(sf.code_rfs,\'null\') !=\'\'";
			// A row's reference is the sous-famille number. Rayon and famille nodes carry the
			// "R"/"F" references from ParamRFS_TreeFormat instead, and browse_EventSelection uses
			// the prefix to tell them apart.
			this.browse.SqlChampDeReference = "sf.no_sous_famille";
			this.browse.TailleHeader = 20;
			this.browse.TailleSupHeader = 20;
			this.vToolTip.SetToolTip(this.browse, "");
			this.browse.TreeColumn = this.browseColumnHeader1;
			this.browse.Tailleligne = 18;
			// The rayon form is the starting value. ParamToCall and vButtonCreateRayon_Click
			// overwrite it before each action.
			this.browse.TypeFormSaisie = "BaseSetup.ParamRFSRayonModif, BaseSetup";
			this.browse.EventApresCreation +=new Listes.PEventArpreConstructeur(this.browse_EventApresCreation);
			this.browse.EventApresModification +=new Listes.PEventArpreConstructeur(this.browse_EventApresModification);
			this.browse.EventAvantSelection +=new Listes.EventData(this.browse_EventSelection);
			this.browse.EventAvantGesliste +=new EventHandler(browse_EventAvantGesliste);
			// 
			// browseColumnHeader1
			// 
			this.browseColumnHeader1.AutoTrie = false;
            // These ten fields line up with the Champ indexes read in ParamRFS_TreeFormat: 0–1 are
            // the rayon code and label, 2–3 the famille code and label, 4–5 the sous-famille code
            // and label, 6 the rayon number, 7 the famille number, and 8 and 9 the rayon and
            // famille quarantine flags, with NULL read as 0.
            this.browseColumnHeader1.ChampSQL = "r.code_rayon,r.libelle,f.code_rf,f.libelle,sf.code_rfs,sf.libelle,r.no_rayon,f.no_fa" +
                "mille,COALESCE(r.quarantaine,0),COALESCE(f.quarantaine,0)";
			this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader1.FormatChamp = Listes.ColumnCasing.Style;
			this.browseColumnHeader1.IconPackImg = null;
			this.browseColumnHeader1.ListView = this.browse;
			this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.Text = "Liste Rayons/Familles/Sous-familles";
			this.browseColumnHeader1.Width = 255;
			// 
			// browseColumnHeader2
			// 
			this.browseColumnHeader2.ChampSQL = "s.libelle";
			this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader2.IconPackImg = null;
			this.browseColumnHeader2.ListView = this.browse;
			this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.Text = "Saison";
			this.browseColumnHeader2.Width = 66;
			// 
			// browseColumnHeader3
			// 
			this.browseColumnHeader3.ChampSQL = "et.libelle";
			this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader3.IconPackImg = null;
			this.browseColumnHeader3.ListView = this.browse;
			this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader3.Text = "Etiquette";
			this.browseColumnHeader3.Width = 97;
			// 
			// browseColumnHeader4
			// 
			this.browseColumnHeader4.ChampSQL = "gt.libelle";
			this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader4.IconPackImg = null;
			this.browseColumnHeader4.ListView = this.browse;
			this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader4.Text = "TVA";
			this.browseColumnHeader4.Width = 66;
			// 
			// browseColumnHeader5
			// 
			this.browseColumnHeader5.ChampSQL = "gp.libelle";
			this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader5.IconPackImg = null;
			this.browseColumnHeader5.ListView = this.browse;
			this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader5.Text = "Gamme de prix";
			this.browseColumnHeader5.Width = 110;
			// 
			// browseColumnHeader6
			// 
			this.browseColumnHeader6.ChampSQL = "gtt.libelle";
			this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader6.IconPackImg = null;
			this.browseColumnHeader6.ListView = this.browse;
			this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader6.Text = "Grille de taille";
			this.browseColumnHeader6.Width = 105;
			// 
			// vButtonCreateRayon
			// 
            this.vButtonCreateRayon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonCreateRayon.IconSize = 32;
            this.vButtonCreateRayon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonCreateRayon.ImageFromIconPack = null;
			this.vButtonCreateRayon.Location = new System.Drawing.Point(8, 344);
			this.vButtonCreateRayon.MultiLineLabel = true;
			this.vButtonCreateRayon.Name = "vButtonCreateRayon";
			this.vButtonCreateRayon.Size = new System.Drawing.Size(104, 23);
			this.vButtonCreateRayon.TabIndex = 6012;
			this.vButtonCreateRayon.Text = "Créer un rayon";
			this.vToolTip.SetToolTip(this.vButtonCreateRayon, "");
			this.vButtonCreateRayon.UseVisualStyleBackColor = true;
			// This button is the only way to create a rayon, because ParamToCall never chooses the
			// rayon form for a creation.
			this.vButtonCreateRayon.Click += new System.EventHandler(this.vButtonCreateRayon_Click);
			// 
			// vTabPage1
			// 
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(424, 151);
			this.vTabPage1.TabIndex = 1;
            this.vTabPage1.Text = "Rayon";
			this.vToolTip.SetToolTip(this.vTabPage1, "");
			// 
			// vTabPage2
			// 
            this.vTabPage2.Location = new System.Drawing.Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new System.Drawing.Size(424, 151);
			this.vTabPage2.TabIndex = 2;
            this.vTabPage2.Text = "Famille";
			this.vToolTip.SetToolTip(this.vTabPage2, "");
			// 
			// vTabPage3
			// 
            this.vTabPage3.Location = new System.Drawing.Point(4, 22);
            this.vTabPage3.Name = "vTabPage3";
            this.vTabPage3.Size = new System.Drawing.Size(424, 151);
			this.vTabPage3.TabIndex = 3;
            this.vTabPage3.Text = "Sous famille";
			this.vToolTip.SetToolTip(this.vTabPage3, "");
			// 
			// ParamRFS
			// 
			this.ClientSize = new System.Drawing.Size(757, 379);
			this.Controls.Add(this.vButtonCreateRayon);
			this.Intro = "Cette fenêtre vous permet d\'éditer vos rayons / familles / sous-familles.";
			this.Name = "ParamRFS";
			this.Picture = "paramRFS";
			// Ties the window to the Params_WriteRFS right.
			this.Rights = IOLicence.CSTRights.Params_WriteRFS;
			this.Text = "Fenêtre des sous-familles";
			this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.vButtonDelete, 0);
            this.Controls.SetChildIndex(this.vButtonModify, 0);
            this.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.Controls.SetChildIndex(this.vButtonCreateRayon, 0);
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vTabControl, 0);
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
			this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region arbre
		/// <summary>
		/// Row formatter for the tree column. It returns three labels, one per level, each written
		/// "CODE Libelle" with the code in upper case and the label lowercased with its first
		/// letter capitalised. For example, code "fr" and label "FRUITS SECS" give "FR Fruits
		/// secs". A level with an empty code keeps a null label. It also returns node references in
		/// Reftree and quarantine flags as strings in Quarantaine.
		/// </summary>
		private object [] ParamRFS_TreeFormat (object sender , object [] Champ , out object [] Reftree ,out object [] Quarantaine  )
		{
			string [] temp = new string[3];
			string valref;
			string champ;
			Reftree = new string [3];
            Reftree[0] = "";
            Reftree[1] = "";
            Reftree[2] = "";
			// Every quarantine flag starts at "0". A level with no flag reads as not quarantined,
			// and the famille step always has a number for the rayon.
			Quarantaine = new string [3];
			Quarantaine[0] = "0";
			Quarantaine[1] = "0";
			Quarantaine[2] = "0";

			// Rayon
			if (Champ[0].ToString().Length > 0)
			{
				// Only non-empty labels are capitalised, so champ[0] is never read on an empty
				// string.
				champ = Champ[1].ToString().ToLower();
				if (champ.Length > 0) champ = champ[0].ToString().ToUpper() + champ.Substring(1);
				temp[0] = Champ[0].ToString().ToUpper() + " " + champ;
				// The rayon reference is "R" plus the rayon number, or empty when there is no
				// number.
				if (Champ[6].ToString().Length > 0) valref = "R" + Champ[6].ToString(); 
				else valref = "";
				Reftree[0] = valref;
				// The rayon's flag is copied only when present; otherwise it stays "0".
				if (Champ[8].ToString().Length > 0) Quarantaine[0] = Champ[8].ToString(); 
			}

			// Famille
			if (Champ[2].ToString().Length > 0)
			{
				champ = Champ[3].ToString().ToLower();
				if (champ.Length > 0) champ = champ[0].ToString().ToUpper() + champ.Substring(1);
				temp[1] = Champ[2].ToString().ToUpper() + " " + champ;
				// The famille reference is "F" plus the famille number. The handlers trim this
				// prefix to get the number back.
				if (Champ[7].ToString().Length > 0) valref = "F" + Champ[7].ToString(); 
				else valref = "";
				Reftree[1] = valref;
				// The famille starts from the rayon's flag in Champ[8].
				if (Champ[8].ToString().Length > 0) Quarantaine[1] = Champ[8].ToString();
				// A famille is quarantined when it or its rayon is. For example, famille 0 and
				// rayon 1 give 0 | 1 = "1". Quarantaine[0] is still "0" when the rayon code was
				// empty, so the conversion always has a value.
				if (Champ[9].ToString().Length > 0) Quarantaine[1] = (Convert.ToInt32(Champ[9]) | Convert.ToInt32(Quarantaine[0])).ToString(); 
			}

			// Sous famille
			if (Champ[4].ToString().Length > 0)
			{
				champ = Champ[5].ToString().ToLower();
				if (champ.Length > 0) champ = champ[0].ToString().ToUpper() + champ.Substring(1);
				// The sous-famille level gets a label but keeps its empty reference and "0" flag.
				temp[2] = Champ[4].ToString().ToUpper() + " " + champ;
			}
			return temp;
		}

		/// <summary>
		/// Sets the rayon form and tree level 1, then starts a creation directly. The button is
		/// passed as sender so that ParamToCall leaves these settings alone.
		/// </summary>
		private void vButtonCreateRayon_Click(object sender, System.EventArgs e)
		{
			this.browse.TypeFormSaisie = "BaseSetup.ParamRFSRayonModif, BaseSetup";
			this.browse.SelectNiveauTree = 1;
			
			this.browse.AppelCreation(sender);
		}
		#endregion

		#region Filtre d'accès
		/// <summary>
		/// A non-null filter replaces SqlAddWhere completely, including the empty-code condition
		/// set in InitializeComponent. A null filter keeps the current condition.
		/// </summary>
		public override void Filtre(object Filtre)
		{
			if (Filtre != null)
			{
				this.browse.SqlAddWhere = (string)Filtre;
			}
		}
		#endregion

		/// <summary>
		/// Turns off ActiveLimite each time, just before the browse runs its list handling.
		/// </summary>
		private void browse_EventAvantGesliste(object sender, System.EventArgs e)
		{
			this.browse.ActiveLimite =  false;
		}
		
		/// <summary>
		/// Moves browse onto the newly selected page, since a control has only one parent and Add
		/// takes it from the previous page. It then sets the tree depth for that tab. A positive
		/// Niveau counts as expanded and a negative one as collapsed.
		/// </summary>
		private void vTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            TabControl tabctrl = this.vTabControl;
            tabctrl.SelectedTab.Controls.Add(browse);
            
            switch (tabctrl.SelectedIndex)
			{
				// Rayon tab: closes every open node, so only rayons show.
				case 1 :
					for (int i = 0; i < browse.Items.Count; i++)
					{
						if (browse.Items[i].Niveau > 0)
						{
							browse.Items[i].CloseTree();
						}
					}
					break;
				// Famille tab: opens closed rayon nodes (absolute level below 2) and closes deeper
				// open nodes, so rayons and familles show.
				case 2 :
					for (int i = 0; i < browse.Items.Count; i++)
					{
						if (browse.Items[i].NiveauAbs < 2)
						{
							if (browse.Items[i].Niveau < 0)
							{
								browse.Items[i].OpenTree();
							}
						}
						else
						{
							if (browse.Items[i].Niveau > 0)
							{
								browse.Items[i].CloseTree();
							}
						}
					}
					break;
				// Main and sous-famille tabs: opens every closed node, showing the full tree.
				default :
					for (int i = 0; i < browse.Items.Count; i++)
					{
						if (browse.Items[i].Niveau < 0)
						{
							browse.Items[i].OpenTree();
						}
					}
					break;
			}
		}
		/// <summary>
		/// Cancels selection when the row's reference starts with "F" or "R", meaning a famille or
		/// rayon node from ParamRFS_TreeFormat. Only sous-famille rows, whose reference is the
		/// plain sous-famille number, can be picked.
		/// </summary>
		private void browse_EventSelection(object sender, BrowseEventDataArgs e)
		{
			if (this.browse.SelectValide())
			{
				string valref = ((this.browse.ChampDeReference).ToString());
				if (valref[0]=='F' || valref[0]=='R') e.Cancel = true;
			}
		}
	}
}
