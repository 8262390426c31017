/*
 * Edits one accounting account through a MetierCptCompte business object. CreationMetier or
 * ModificationMetier supplies that object, DataLoaded copies it into the controls, PrepareData
 * copies the controls back, and CheckData hands validation to the object and highlights the field
 * tied to each error code. The level combo chooses whether avRechNiveaux searches sociétés or
 * magasins. The link combo and the generic checkbox together decide, in _SelecteRecherche, whether
 * avLieur or the sub-family list is enabled and whether the direction is forced. _MetierCptCompte
 * is the shared state, and the base record must set it before any of the other overrides run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AvTextBox;
using AvControl;
using DalvaFen;	//	On utilise la referentiel que l'on a mis dans la réference des projets !!!

using RepGestionBase;
using RepMetier;
using RepGestionSQL;
using norteRo.Metier.BaseSetup;
using LienSGBDM;
using ObnoTor;
using TelleLio;

namespace BaseSetup
{
	/// <summary>
	/// Fiche de création / modification d'un compte de comptabilité.
	/// </summary>
	public class ParamComptaModif : TemplateRecord.RecordMetier
	{
		private  LienSGBDM.UIs.SchemaTextBox vCompte;
		private  Browse.BrowseColumnHeader browseColumnHeaderMarque1;
		private  Browse.BrowseColumnHeader browseColumnHeaderContact1;
        private MelnoBex.VLabel vLCompte;
        private MelnoBex.VGroupBox vGroupMain;
        private MelnoBex.VLabel vLCatgorie;
		private	MelnoBex.AvComboBoxEnum avNiveaux;
		private MelnoBex.VLabel vLTable;
		private MelnoBex.VCheckBox vGenerique;
        private AvTextBox.AvRechFile avLieur;
		private MelnoBex.VLabel vLLien;
		private MelnoBex.AvComboBoxEnum avLien;
        private AvTextBox.AvRechFile avRechNiveaux;
		private MelnoBex.VLabel vLNiveau;
        private AvRfsListe avRfsListe1;
        private MelnoBex.AvComboBoxEnum avSens;
        private MelnoBex.VLabel vLabel1;
        private LienSGBDM.UIs.SchemaTextBox slibelle;
        private MelnoBex.VLabel vLabel2;

		/// <summary>
		/// Set only by ModificationMetier or CreationMetier; PrepareData, DataLoaded and CheckData
		/// dereference it without a null check, so one of those two must have run first.
		/// </summary>
		MetierCptCompte _MetierCptCompte = null;

		#region Constructeur

		/// <summary>
		/// Constructeur standard
		/// </summary>
		public ParamComptaModif()
        {
            InitializeComponent();
        }

        #endregion Constructeur

        #region Operation/Chargement d'une fiche

        protected override RepMetier.CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Loads the existing account whose key is _Reference converted to a string, read
            // through a front-end context wrapping the loading reader.
            _MetierCptCompte = MetierCptCompte.LoadFromCptCompte(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
            return _MetierCptCompte;
        }

        protected override RepMetier.CMetier CreationMetier()
        {
            _MetierCptCompte = new MetierCptCompte();
            return _MetierCptCompte;
        }

		protected override void PrepareData()
		{
	        // Fills the business object from the controls; only the setters matching the current
	        // combo selections are called, so values for other levels or link types are left as
	        // the object already had them.
	        base.PrepareData();
            // Compte
			_MetierCptCompte.SetCptCompteCompte(vCompte.Text);
			// --- Niveaux
			switch ((LienCompte)avNiveaux.SelectedItem)
			{
				// Only the level selected in avNiveaux receives avRechNiveaux.ChoixNo; any other
				// value of LienCompte stores no level number.
				case LienCompte.Societe:
					_MetierCptCompte.SetCptCompteNoSociete(avRechNiveaux.ChoixNo);
					break;
				case LienCompte.Magasin:
					_MetierCptCompte.SetCptCompteNoMagasin(avRechNiveaux.ChoixNo);
					break;
			}
            // --- Sens
            _MetierCptCompte.SetCptCompteSens((SensCompta)avSens.SelectedItem);
			// A generic account, or a link of Aucun, stores just the link type and no linked
			// record number or sub-family list.
			if ( vGenerique.Checked || (LienCompta)avLien.SelectedItem==LienCompta.Aucun )
			{
                _MetierCptCompte.SetCptCompteLien((LienCompta)avLien.SelectedItem);
			}
			else
			{
                // --- Lien
				switch ((LienCompta)avLien.SelectedItem)
				{
					// Each table-backed link type writes the same avLieur.ChoixNo into its own
					// setter, so avLieur.TableToUse, chosen in _SelecteRecherche, must match the
					// selected link.
					case LienCompta.Client:
						_MetierCptCompte.SetCptCompteNoFamilleClient(avLieur.ChoixNo);
						break;
					case LienCompta.Fournisseur:
						_MetierCptCompte.SetCptCompteNoFournisseur(avLieur.ChoixNo);
						break;
					case LienCompta.Membre:
						_MetierCptCompte.SetCptCompteNoMembre(avLieur.ChoixNo);
						break;
					case LienCompta.GroupeTaxe:
						_MetierCptCompte.SetCptCompteNoGroupeTaxe(avLieur.ChoixNo);
						break;
					case LienCompta.Reglements:
						_MetierCptCompte.SetCptCompteNoReglement(avLieur.ChoixNo);
						break;
                    case LienCompta.SousFamille:
                        // Sub-family links take their value from the list control instead of
                        // avLieur.
                        _MetierCptCompte.SetCptLienComptaRFS(avRfsListe1.GetSousFamille());
                        break;
				}

			}

			_MetierCptCompte.SetCptCompteLibelle (slibelle.Text);
		}

        protected override string GetSQLTableName()
		{
			return "cpt_compte";
		}

	    protected override string GetTitleOnCreate()
	    {
	        return LoadResources.LoadPack.Translate( "Création d'un compte de comptabilité" );
	    }

	    protected override string GetTitleOnUpdate()
        {
            return LoadResources.LoadPack.Translate( "Modification d'un compte de comptabilité" );
	    }

		protected override void DataLoaded(Object LoadedData)
        {
            // The loaded account number is appended to the group box caption, for example "Compte
            // de comptabilité 411000".
            vGroupMain.Text = vGroupMain.Text + " " + _MetierCptCompte.GetCptCompteCompte();

            vCompte.Text = _MetierCptCompte.GetCptCompteCompte();

            // Link is assigned before the direction: when the link selection raises
            // SelectedIndexChanged, _SelecteRecherche may force avSens, and assigning avSens
            // afterwards keeps the stored direction.
            avLien.SelectedItem = _MetierCptCompte.GetCptCompteLien();
            avSens.SelectedItem = _MetierCptCompte.GetCptCompteSens();

            // Société is tested before magasin; when neither holds, avNiveaux keeps its current
            // selection.
            if (_MetierCptCompte.IsSociete())
            {
                avNiveaux.SelectedItem = LienCompte.Societe;
                avRechNiveaux.ChoixNo = (long)_MetierCptCompte.GetCptCompteNoSociete();
            }
            else if (_MetierCptCompte.IsMagasin())
            {
                avNiveaux.SelectedItem = LienCompte.Magasin;
                avRechNiveaux.ChoixNo = (long)_MetierCptCompte.GetCptCompteNoMagasin();
            }


            // Linked accounts clear the generic flag, except sub-family links, where
            // IsLienComptaRFS decides it; every other account is shown as generic.
            if (_MetierCptCompte.IsFamilleClient() || _MetierCptCompte.IsFournisseur() || _MetierCptCompte.IsGroupeTaxe() || _MetierCptCompte.IsReglement() ||
                _MetierCptCompte.IsMembre() || _MetierCptCompte.GetCptCompteLien() == LienCompta.SousFamille)
            {
                if (_MetierCptCompte.GetCptCompteLien() != LienCompta.SousFamille)
                    vGenerique.Checked = false;

                switch (_MetierCptCompte.GetCptCompteLien())
                {
                    case LienCompta.Client:
                        avLieur.ChoixNo = (long)_MetierCptCompte.GetCptCompteNoFamilleClient();
                        break;
                    case LienCompta.Fournisseur:
                        avLieur.ChoixNo = (long)_MetierCptCompte.GetCptCompteNoFournisseur();
                        break;
                    case LienCompta.Membre:
                        avLieur.ChoixNo = (long)_MetierCptCompte.GetCptCompteNoMembre();
                        break;
                    case LienCompta.GroupeTaxe:
                        avLieur.ChoixNo = (long)_MetierCptCompte.GetCptCompteNoGroupeTaxe();
                        break;
                    case LienCompta.Reglements:
                        avLieur.ChoixNo = (long)_MetierCptCompte.GetCptCompteNoReglement();
                        break;
                    case LienCompta.SousFamille:
                        // A sub-family link without RFS data is shown as generic, and the list is
                        // left empty.
                        if (_MetierCptCompte.IsLienComptaRFS())
                        {
                            vGenerique.Checked = false;
                            avRfsListe1.SetListSousFamille(_MetierCptCompte.GetSousFamilleS());
                        }
                        else
                            vGenerique.Checked = true;
                        break;

                }
            }
            else
                vGenerique.Checked = true;

            slibelle.Text = _MetierCptCompte.GetCptCompteLibelle();
        }

	    #endregion Operation/Chargement d'une fiche

		/// <summary>
		/// Controle si les zones obligatoires sont bien remplies
		/// </summary>
		/// <returns>True, si les zones obligatoires sont bien remplies, sinon message d'erreur et false</returns>
		protected override bool CheckData()
	    {
            // The business object reports each failure through the callback; the code selects the
            // control to flag: 1 libellé, 2 compte, 3 linked record, 4 level record, 5 sub-family
            // list.
            return _MetierCptCompte.CheckData( (sender,e) =>
            {
                switch (e.Erreur)
                {
                    case 1:
                        new VCtrlHotSpot(slibelle, 150994945);
                        break;
                    case 2:
                        new VCtrlHotSpot(vCompte, 150994945);
                        break;
					case 3:
						avLieur.CheckMustExist(true);
						break;
					case 4:
						avRechNiveaux.CheckMustExist(true);
						break;
                    case 5:
                        avRfsListe1.ControlSaisie();
                        break;
                }
            });
		}

		private void avLien_SelectedIndexChanged(object sender, EventArgs e)
		{
			_SelecteRecherche();
		}

		private void avNiveaux_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The previous choice is cleared before the table changes, so a société number is
			// never kept as a magasin number.
			avRechNiveaux.ResetObject();
			switch ((LienCompte)avNiveaux.SelectedItem)
			{
				case LienCompte.Societe:
					avRechNiveaux.TableToUse = AvTextBox.AvRechFile.table.Société;
					vLNiveau.Text = LoadResources.LoadPack.Translate("Société");
					break;
				case LienCompte.Magasin:
					avRechNiveaux.TableToUse = AvTextBox.AvRechFile.table.Magasin;
					vLNiveau.Text = LoadResources.LoadPack.Translate("Magasin");
					break;
			}
		}

		private void vGenerique_CheckedChanged(object sender, EventArgs e)
		{
			_SelecteRecherche();
		}

		/// <summary>
		/// Rebuilds the link search state from avLien and vGenerique; mGenerique records whether
		/// the link type uses avLieur at all.
		/// </summary>
		private void _SelecteRecherche()
		{
            bool mGenerique = true;
		    // The sub-family list starts disabled and is re-enabled only for SousFamille on a
		    // non-generic account.
		    avRfsListe1.Enabled = false;

			avLieur.ResetObject();
			switch ((LienCompta)avLien.SelectedItem)
			{
				case LienCompta.Client:
					avLieur.TableToUse = AvTextBox.AvRechFile.table.FamilleClient;
					// Client, Membre and Reglements lock the direction to Debit and Fournisseur
					// locks it to Credit; GroupeTaxe and SousFamille let the user choose it.
					avSens.Enabled = false;
					avSens.SelectedItem = SensCompta.Debit;
					break;
				case LienCompta.Fournisseur:
					avLieur.TableToUse = AvTextBox.AvRechFile.table.Fournisseur;
					avSens.Enabled = false;
					avSens.SelectedItem = SensCompta.Credit;
					break;
				case LienCompta.Membre:
					avLieur.TableToUse = AvRechFile.table.Membre;
					avSens.Enabled = false;
					avSens.SelectedItem = SensCompta.Debit;
					break;
				case LienCompta.GroupeTaxe:
					avLieur.TableToUse = AvTextBox.AvRechFile.table.GroupeTaxes;
					avSens.Enabled = true;
					break;
				case LienCompta.Reglements:
					avLieur.TableToUse = AvTextBox.AvRechFile.table.Reglement;
					avSens.Enabled = false;
					avSens.SelectedItem = SensCompta.Debit;
					break;
                case LienCompta.SousFamille:
                    mGenerique = false;
                    avRfsListe1.Enabled = !vGenerique.Checked;
                    avSens.Enabled = true;
			        break;
				default:
                    // For other link types such as Aucun, avLieur stays disabled and avSens keeps
                    // whatever enabled state and value it already had.
                    mGenerique = false;
					break;
			}

            // avLieur is enabled only for a table-backed link on a non-generic account; for
            // example Fournisseur with generic unchecked enables it on the Fournisseur table,
            // while the same link with generic checked disables it.
            avLieur.Enabled = vGenerique.Checked ? false : mGenerique;

		}

		private void ParamComptaModif_Load(object sender, EventArgs e)
		{
			// Puts the cursor on the account number when the form loads.
			vCompte.Focus();
		}

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-owned components only on explicit disposal, then lets the base
            // class release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.vCompte = new LienSGBDM.UIs.SchemaTextBox();
			this.vLCompte = new MelnoBex.VLabel();
			this.vGroupMain = new MelnoBex.VGroupBox();
			this.slibelle = new LienSGBDM.UIs.SchemaTextBox();
			this.vLabel2 = new MelnoBex.VLabel();
			this.avSens = new MelnoBex.AvComboBoxEnum();
			this.vLabel1 = new MelnoBex.VLabel();
			this.avRfsListe1 = new AvControl.AvRfsListe();
			this.avRechNiveaux = new AvTextBox.AvRechFile();
			this.vLNiveau = new MelnoBex.VLabel();
			this.vLTable = new MelnoBex.VLabel();
			this.vGenerique = new MelnoBex.VCheckBox();
			this.avLieur = new AvTextBox.AvRechFile();
			this.vLLien = new MelnoBex.VLabel();
			this.avLien = new MelnoBex.AvComboBoxEnum();
			this.avNiveaux = new MelnoBex.AvComboBoxEnum();
			this.vLCatgorie = new MelnoBex.VLabel();
			this.browseColumnHeaderMarque1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderContact1 = new Browse.BrowseColumnHeader();
			this.vGroupMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// vCompte
			// 
			this.vCompte.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vCompte.Champs = "compte";
			this.vCompte.FileSchema = TableSchema;
			this.vCompte.ForceColor = false;
			this.vCompte.Location = new System.Drawing.Point(84, 19);
			this.vCompte.Name = "vCompte";
			this.vCompte.Size = new System.Drawing.Size(241, 20);
			this.vCompte.TabIndex = 1;
			// 
			// vLCompte
			// 
			this.vLCompte.BackColor = System.Drawing.SystemColors.Control;
			this.vLCompte.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLCompte.Location = new System.Drawing.Point(6, 19);
			this.vLCompte.Name = "vLCompte";
			this.vLCompte.Size = new System.Drawing.Size(72, 20);
			this.vLCompte.TabIndex = 0;
			this.vLCompte.Text = "&Compte";
			this.vLCompte.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// browseColumnHeaderMarque1
			// 
			this.browseColumnHeaderMarque1.ChampSQL = "nom";
			this.browseColumnHeaderMarque1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.browseColumnHeaderMarque1.ColForeColor = System.Drawing.SystemColors.WindowText;
			this.browseColumnHeaderMarque1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderMarque1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.browseColumnHeaderMarque1.IconPackImg = null;
			this.browseColumnHeaderMarque1.ImageIndex = 1;
			this.browseColumnHeaderMarque1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderMarque1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderMarque1.Width = 140;
			// 
			// browseColumnHeaderContact1
			// 
			this.browseColumnHeaderContact1.ChampSQL = "nom";
			this.browseColumnHeaderContact1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.browseColumnHeaderContact1.ColForeColor = System.Drawing.SystemColors.WindowText;
			this.browseColumnHeaderContact1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.browseColumnHeaderContact1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.browseColumnHeaderContact1.IconPackImg = null;
			this.browseColumnHeaderContact1.ImageIndex = 1;
			this.browseColumnHeaderContact1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderContact1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderContact1.Width = 140;
			// 
			// vGroupMain
			// 
			this.vGroupMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupMain.Controls.Add(this.slibelle);
			this.vGroupMain.Controls.Add(this.vLabel2);
			this.vGroupMain.Controls.Add(this.avSens);
			this.vGroupMain.Controls.Add(this.vLabel1);
			this.vGroupMain.Controls.Add(this.avRfsListe1);
			this.vGroupMain.Controls.Add(this.avRechNiveaux);
			this.vGroupMain.Controls.Add(this.vLNiveau);
			this.vGroupMain.Controls.Add(this.vLTable);
			this.vGroupMain.Controls.Add(this.vGenerique);
			this.vGroupMain.Controls.Add(this.avLieur);
			this.vGroupMain.Controls.Add(this.vLLien);
			this.vGroupMain.Controls.Add(this.avLien);
			this.vGroupMain.Controls.Add(this.avNiveaux);
			this.vGroupMain.Controls.Add(this.vLCatgorie);
			this.vGroupMain.Controls.Add(this.vCompte);
			this.vGroupMain.Controls.Add(this.vLCompte);
			this.vGroupMain.Location = new System.Drawing.Point(0, 0);
			this.vGroupMain.Name = "vGroupMain";
			this.vGroupMain.Size = new System.Drawing.Size(331, 520);
			this.vGroupMain.TabIndex = 0;
			this.vGroupMain.TabStop = false;
			this.vGroupMain.Text = "Compte de comptabilité";
			// 
			// slibelle
			// 
			this.slibelle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.slibelle.Champs = "libelle";
			this.slibelle.FileSchema = TableSchema;
			this.slibelle.ForceColor = false;
			this.slibelle.Location = new System.Drawing.Point(84, 153);
			this.slibelle.Name = "slibelle";
			this.slibelle.Size = new System.Drawing.Size(241, 20);
			this.slibelle.TabIndex = 11;
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(6, 152);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(72, 20);
			this.vLabel2.TabIndex = 10;
			this.vLabel2.Text = "&Libellé";
			this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// avSens
			// 
			this.avSens.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avSens.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avSens.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avSens.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avSens.DropDownWidth = 73;
			this.avSens.Enabled = false;
			this.avSens.Enumeration = "DalvaFen.SensCompta, DalvaFen";
			this.avSens.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avSens.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avSens.FormattingEnabled = true;
			this.avSens.Location = new System.Drawing.Point(84, 126);
			this.avSens.Name = "avSens";
			this.avSens.Size = new System.Drawing.Size(241, 21);
			this.avSens.TabIndex = 9;
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 125);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(72, 20);
			this.vLabel1.TabIndex = 8;
			this.vLabel1.Text = "&Sens";
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// avRfsListe1
			// 
			this.avRfsListe1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.avRfsListe1.BackColor = System.Drawing.SystemColors.Control;
			this.avRfsListe1.Enabled = false;
			this.avRfsListe1.Location = new System.Drawing.Point(9, 229);
			this.avRfsListe1.Name = "avRfsListe1";
			this.avRfsListe1.Size = new System.Drawing.Size(316, 285);
			this.avRfsListe1.TabIndex = 15;
			// 
			// avRechNiveaux
			// 
			this.avRechNiveaux.BackColor = System.Drawing.SystemColors.Control;
			this.avRechNiveaux.FormSize = new System.Drawing.Size(0, 0);
			this.avRechNiveaux.IgnoreRef = "";
			this.avRechNiveaux.Location = new System.Drawing.Point(84, 72);
			this.avRechNiveaux.Name = "avRechNiveaux";
			this.avRechNiveaux.PreActiveRechereche = false;
			this.avRechNiveaux.Size = new System.Drawing.Size(241, 21);
			this.avRechNiveaux.TabIndex = 5;
			this.avRechNiveaux.TableToUse = AvTextBox.AvRechFile.table.Société;
			this.avRechNiveaux.Titre = "";
			// 
			// vLNiveau
			// 
			this.vLNiveau.BackColor = System.Drawing.SystemColors.Control;
			this.vLNiveau.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLNiveau.Location = new System.Drawing.Point(6, 73);
			this.vLNiveau.Name = "vLNiveau";
			this.vLNiveau.Size = new System.Drawing.Size(72, 20);
			this.vLNiveau.TabIndex = 4;
			this.vLNiveau.Text = "&Société";
			this.vLNiveau.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// vLTable
			// 
			this.vLTable.BackColor = System.Drawing.SystemColors.Control;
			this.vLTable.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLTable.Location = new System.Drawing.Point(6, 202);
			this.vLTable.Name = "vLTable";
			this.vLTable.Size = new System.Drawing.Size(72, 20);
			this.vLTable.TabIndex = 13;
			this.vLTable.Text = "&Table  de lien";
			this.vLTable.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// vGenerique
			// 
			this.vGenerique.AutoSize = true;
			this.vGenerique.BackColor = System.Drawing.SystemColors.Control;
			this.vGenerique.ImageFromIconPack = null;
			this.vGenerique.Location = new System.Drawing.Point(9, 179);
			this.vGenerique.Name = "vGenerique";
			this.vGenerique.Size = new System.Drawing.Size(112, 17);
			this.vGenerique.TabIndex = 12;
			this.vGenerique.Text = "Compte &générique";
			this.vGenerique.UseVisualStyleBackColor = true;
			this.vGenerique.CheckedChanged += new System.EventHandler(this.vGenerique_CheckedChanged);
			// 
			// avLieur
			// 
			this.avLieur.BackColor = System.Drawing.SystemColors.Control;
			this.avLieur.Enabled = false;
			this.avLieur.FormSize = new System.Drawing.Size(0, 0);
			this.avLieur.IgnoreRef = "";
			this.avLieur.Location = new System.Drawing.Point(84, 202);
			this.avLieur.Name = "avLieur";
			this.avLieur.PreActiveRechereche = false;
			this.avLieur.Size = new System.Drawing.Size(241, 21);
			this.avLieur.TabIndex = 14;
			this.avLieur.Titre = "";
			// 
			// vLLien
			// 
			this.vLLien.BackColor = System.Drawing.SystemColors.Control;
			this.vLLien.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLLien.Location = new System.Drawing.Point(6, 98);
			this.vLLien.Name = "vLLien";
			this.vLLien.Size = new System.Drawing.Size(72, 20);
			this.vLLien.TabIndex = 6;
			this.vLLien.Text = "&Lien";
			this.vLLien.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// avLien
			// 
			this.avLien.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avLien.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avLien.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avLien.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avLien.DropDownWidth = 118;
			this.avLien.Enumeration = "DalvaFen.LienCompta, DalvaFen";
			this.avLien.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avLien.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avLien.FormattingEnabled = true;
			this.avLien.Location = new System.Drawing.Point(84, 99);
			this.avLien.Name = "avLien";
			this.avLien.Size = new System.Drawing.Size(241, 21);
			this.avLien.TabIndex = 7;
			this.avLien.SelectedIndexChanged += new System.EventHandler(this.avLien_SelectedIndexChanged);
			// 
			// avNiveaux
			// 
			this.avNiveaux.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avNiveaux.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avNiveaux.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.avNiveaux.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avNiveaux.DropDownWidth = 81;
			this.avNiveaux.Enumeration = "DalvaFen.LienCompte, DalvaFen";
			this.avNiveaux.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avNiveaux.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avNiveaux.FormattingEnabled = true;
			this.avNiveaux.Location = new System.Drawing.Point(84, 45);
			this.avNiveaux.Name = "avNiveaux";
			this.avNiveaux.Size = new System.Drawing.Size(241, 21);
			this.avNiveaux.TabIndex = 3;
			this.avNiveaux.SelectedIndexChanged += new System.EventHandler(this.avNiveaux_SelectedIndexChanged);
			// 
			// vLCatgorie
			// 
			this.vLCatgorie.BackColor = System.Drawing.SystemColors.Control;
			this.vLCatgorie.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLCatgorie.Location = new System.Drawing.Point(6, 46);
			this.vLCatgorie.Name = "vLCatgorie";
			this.vLCatgorie.Size = new System.Drawing.Size(72, 20);
			this.vLCatgorie.TabIndex = 2;
			this.vLCatgorie.Text = "&Niveaux";
			this.vLCatgorie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ParamComptaModif
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vGroupMain);
			this.MinimumSize = new System.Drawing.Size(332, 194);
			this.Name = "ParamComptaModif";
			this.Size = new System.Drawing.Size(332, 521);
			this.Load += new System.EventHandler(this.ParamComptaModif_Load);
			this.vGroupMain.ResumeLayout(false);
			this.vGroupMain.PerformLayout();
			this.ResumeLayout(false);

        }
		#endregion

	}
}
