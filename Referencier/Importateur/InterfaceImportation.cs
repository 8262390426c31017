/*
 * Imports a user-chosen file with the settings of a chosen profile, running one of the shared
 * importers from the workstation. Importer checks the inputs and starts a background Traitment
 * whose context array carries the profile, type, file, brand, season and store. The worker reads
 * the profile's options through IEClient, attaches a log, picks the importer for the type and runs
 * it, then returns the collected journal. On completion the button is enabled again and the box
 * shows either that journal or the error message. The connection taken from the pool is released
 * in every case.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using Parametre;
using TemplateObjet;
using RepGestionBase.Utilitaire;
using mellaNia.Common;
using mellaNia.Importateur;
using mellaNia.Utilitaire;

namespace Referencier.Importateur
{
    /// <summary>
    /// Importation d'un fichier choisi par l'utilisateur avec les paramètres d'un référencier : les
    /// importateurs de 057 (ceux de la tâche « Importations ») lancés depuis le poste ; le journal de
    /// l'importation s'affiche à la fin.
    /// </summary>
    public class InterfaceImportation : ObnoTor.VForm
    {
        private MelnoBex.VLabel vLabelReferencier;
        private AvTextBox.AvRechFile avReferencier;
        private MelnoBex.VLabel vLabelType;
        private ComboBox vTypes;
        private MelnoBex.VLabel vLabelFichier;
        private MelnoBex.VTextBox vFichier;
        private MelnoBex.VButton vParcourir;
        private MelnoBex.VLabel vLabelMarque;
        private AvTextBox.AvRechFile avMarque;
        private MelnoBex.VLabel vLabelSaison;
        private AvTextBox.AvRechFile avSaison;
        private MelnoBex.VLabel vLabelMagasin;
        private AvTextBox.AvRechFile avMagasin;
        private MelnoBex.VButton vImporter;
        private MelnoBex.VTextBox vJournal;
        private OpenFileDialog openFileDialog1;

        /// <summary>Les types que la fenêtre importe : les tables de structure, les modèles, les inventaires, les bons</summary>
        private static readonly TImp[] Types = new TImp[] { TImp.Modele, TImp.Cat1, TImp.Cat2, TImp.Cat3, TImp.Cat4, TImp.RFS,
            TImp.Marque, TImp.Magasin, TImp.Collection, TImp.Saison, TImp.Inventaire, TImp.ChequeCad };

        public InterfaceImportation()
        {
            InitializeComponent();
            // Items are added in the same order as Types, so the combo's SelectedIndex indexes
            // Types directly when the import starts.
            foreach (TImp Type in Types) vTypes.Items.Add(TemplateObjet.EnumDescription.ReturnDescription(Type));
            vTypes.SelectedIndex = 0;
        }

        /// <summary>Le journal de la dernière importation</summary>
        public string Journal
        {
            // Holds the text of the last completed import, or its error message if it failed.
            get { return vJournal.Text; }
        }

        private void vParcourir_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK) vFichier.Text = openFileDialog1.FileName;
        }

        private void vImporter_Click(object sender, EventArgs e)
        {
            // Both checks run before returning, so a missing profile and a missing file are
            // flagged together.
            bool Valide = avReferencier.CheckMustExist(true);
            if (!System.IO.File.Exists(vFichier.Text))
            {
                new ObnoTor.VCtrlHotSpot(vFichier, LoadPack.Translate("Le fichier n'existe pas."));
                Valide = false;
            }
            if (!Valide) return;
            // Stays disabled until TraitmentComplete, which prevents a second import from starting
            // while one is running.
            vImporter.Enabled = false;
            vJournal.Text = "";
            Traitment Traitement = new Traitment();
            Traitement.TraitmentProc += new Traitment.TraitmentEventHandler(Traitement_TraitmentProc);
            Traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Traitement_TraitmentComplete);
            // Context order read back by the worker: 0 profile, 1 type, 2 file, 3 brand, 4 season,
            // 5 store.
            Traitement.BeginExecute(this, avReferencier.Choix, Types[vTypes.SelectedIndex], vFichier.Text, avMarque.Choix, avSaison.Choix, avMagasin.Choix);
        }

        private void Traitement_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            object[] Donnees = Source.ContextDatas;
            string No_Param_Referencier = (string)Donnees[0];
            TImp Type = (TImp)Donnees[1];
            string Fichier = (string)Donnees[2];
            // The connection is tied to this Traitment and released in the finally block even when
            // the import throws.
            IDbConnection Connexion = SGBDM.ListeConnexions.GetConnection(Source);
            try
            {
                IEClient IE = new IEClient(Source, Connexion, No_Param_Referencier);
                // Set before the importer is built; IEClient copies this log's lines into its
                // Journal on each send to the replicator.
                IE.LogWriter = new LogWriter(LoadPack.StringFormat("Importation : {0}", TemplateObjet.EnumDescription.ReturnDescription(Type)), TypeLogApplicatif.ImportationEDIArticle);
                Extracteur Importateur = _Importateur(IE, Type, No_Param_Referencier, (string)Donnees[3], (string)Donnees[4], (string)Donnees[5]);
                Importateur.Importer(Fichier, Source);

                // Only reached on success; on failure the exception goes to TraitmentComplete,
                // which shows its message instead.
                Source.ContextReturnData = IE.Journal;
            }
            finally
            {
                SGBDM.ListeConnexions.Delock(Connexion);
            }
        }

        private Extracteur _Importateur(IEClient IE, TImp Type, string No_Param_Referencier, string No_Marque, string No_Saison, string No_Magasin)
        {
            switch (Type)
            {
                case TImp.Modele:
                    List<string> Magasins = new List<string>();
                    // An empty store choice gives an empty list rather than a list holding an
                    // empty code.
                    if (No_Magasin != "") Magasins.Add(No_Magasin);
                    // Models also receive the current user's default collection, along with the
                    // brand and season chosen in the form.
                    return new IModele(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier, CurrentUser.Params.Comportement.CollectionDefaut,
                        No_Marque, No_Saison, Magasins, false, "");
                case TImp.Cat1: return new ICategorie1(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Cat2: return new ICategorie2(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Cat3: return new ICategorie3(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Cat4: return new ICategorie4(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.RFS: return new ISous_Famille(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Marque: return new IMarque(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Magasin: return new IMagasin(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Collection: return new ICollection(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Saison: return new ISaison(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                case TImp.Inventaire: return new IInventaireBarres(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
                // Covers ChequeCad, the last entry of Types, and any type not matched above.
                default: return new IChequeCad(IE, CurrentUser.Params, IE.OptionImp, No_Param_Referencier);
            }
        }

        private void Traitement_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            vImporter.Enabled = true;
            if (Error != null)
            {
                vJournal.Text = Error.Message;
                // Marks the error as handled, so it is reported only in the journal box.
                ExceptionHandled = true;
            }
            else vJournal.Text = Convert.ToString(Source.ContextReturnData);
        }

        private void InitializeComponent()
        {
            this.vLabelReferencier = new MelnoBex.VLabel();
            this.avReferencier = new AvTextBox.AvRechFile();
            this.vLabelType = new MelnoBex.VLabel();
            this.vTypes = new ComboBox();
            this.vLabelFichier = new MelnoBex.VLabel();
            this.vFichier = new MelnoBex.VTextBox();
            this.vParcourir = new MelnoBex.VButton();
            this.vLabelMarque = new MelnoBex.VLabel();
            this.avMarque = new AvTextBox.AvRechFile();
            this.vLabelSaison = new MelnoBex.VLabel();
            this.avSaison = new AvTextBox.AvRechFile();
            this.vLabelMagasin = new MelnoBex.VLabel();
            this.avMagasin = new AvTextBox.AvRechFile();
            this.vImporter = new MelnoBex.VButton();
            this.vJournal = new MelnoBex.VTextBox();
            this.openFileDialog1 = new OpenFileDialog();
            this.SuspendLayout();
            this.vLabelReferencier.Location = new System.Drawing.Point(8, 8);
            this.vLabelReferencier.Size = new System.Drawing.Size(130, 21);
            this.vLabelReferencier.Text = "Référencier";
            this.avReferencier.Location = new System.Drawing.Point(144, 8);
            this.avReferencier.Name = "avReferencier";
            this.avReferencier.Size = new System.Drawing.Size(260, 21);
            this.avReferencier.TableToUse = AvTextBox.AvRechFile.table.Referencier;
            this.vLabelType.Location = new System.Drawing.Point(8, 34);
            this.vLabelType.Size = new System.Drawing.Size(130, 21);
            this.vLabelType.Text = "Type d'importation";
            this.vTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.vTypes.Location = new System.Drawing.Point(144, 34);
            this.vTypes.Name = "vTypes";
            this.vTypes.Size = new System.Drawing.Size(260, 21);
            this.vLabelFichier.Location = new System.Drawing.Point(8, 60);
            this.vLabelFichier.Size = new System.Drawing.Size(130, 21);
            this.vLabelFichier.Text = "Fichier";
            this.vFichier.Location = new System.Drawing.Point(144, 60);
            this.vFichier.Name = "vFichier";
            this.vFichier.Size = new System.Drawing.Size(228, 20);
            this.vParcourir.Location = new System.Drawing.Point(378, 59);
            this.vParcourir.Name = "vParcourir";
            this.vParcourir.Size = new System.Drawing.Size(26, 21);
            this.vParcourir.Text = "...";
            this.vParcourir.Click += new EventHandler(this.vParcourir_Click);
            this.vLabelMarque.Location = new System.Drawing.Point(8, 86);
            this.vLabelMarque.Size = new System.Drawing.Size(130, 21);
            this.vLabelMarque.Text = "Marque (modèles)";
            this.avMarque.Location = new System.Drawing.Point(144, 86);
            this.avMarque.Name = "avMarque";
            this.avMarque.Size = new System.Drawing.Size(260, 21);
            this.avMarque.TableToUse = AvTextBox.AvRechFile.table.Marque;
            this.vLabelSaison.Location = new System.Drawing.Point(8, 112);
            this.vLabelSaison.Size = new System.Drawing.Size(130, 21);
            this.vLabelSaison.Text = "Saison (modèles)";
            this.avSaison.Location = new System.Drawing.Point(144, 112);
            this.avSaison.Name = "avSaison";
            this.avSaison.Size = new System.Drawing.Size(260, 21);
            this.avSaison.TableToUse = AvTextBox.AvRechFile.table.Saison;
            this.vLabelMagasin.Location = new System.Drawing.Point(8, 138);
            this.vLabelMagasin.Size = new System.Drawing.Size(130, 21);
            this.vLabelMagasin.Text = "Magasin (modèles)";
            this.avMagasin.Location = new System.Drawing.Point(144, 138);
            this.avMagasin.Name = "avMagasin";
            this.avMagasin.Size = new System.Drawing.Size(260, 21);
            this.avMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.vImporter.Location = new System.Drawing.Point(304, 166);
            this.vImporter.Name = "vImporter";
            this.vImporter.Size = new System.Drawing.Size(100, 23);
            this.vImporter.Text = "&Importer";
            this.vImporter.Click += new EventHandler(this.vImporter_Click);
            this.vJournal.Location = new System.Drawing.Point(8, 196);
            this.vJournal.Multiline = true;
            this.vJournal.Name = "vJournal";
            this.vJournal.ReadOnly = true;
            this.vJournal.ScrollBars = ScrollBars.Vertical;
            this.vJournal.Size = new System.Drawing.Size(396, 160);
            this.ClientSize = new System.Drawing.Size(412, 364);
            this.Controls.AddRange(new Control[] { vLabelReferencier, avReferencier, vLabelType, vTypes, vLabelFichier, vFichier, vParcourir,
                vLabelMarque, avMarque, vLabelSaison, avSaison, vLabelMagasin, avMagasin, vImporter, vJournal });
            this.Name = "InterfaceImportation";
            this.Text = "Importation de référenciers";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
