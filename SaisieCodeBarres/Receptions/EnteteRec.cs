/*
 * A WinForms header control for barcode reception entries in table entrecbar, with the orders
 * linked to it read from table lienrecbar. LoadData reads an existing header on a background
 * Traitment, whose reader callback fills _DatasRec and _LignesCde; the completion handler then
 * copies those values into the controls. SaveData validates the fields through CheckData and
 * builds _LocalDatas from them. When an existing header has changed, or _OpenSaisie is false, it
 * sends an update to the replicator and opens SaisieReception in ApresUpdateCBFin. Otherwise it
 * opens SaisieReception directly. _LignesCde is shared by the load callback, the add and remove
 * buttons, the linked-orders browse and the saved data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using Browse;
using DesignProgress;
using GestionBase;
using static LienSGBDM.SGBDM;
using LienSGBDM.UIs;
using Listes;
using LoadResources;
using Mouvements.ReceptionSurCommande;
using Mouvements.Utilitaires;
using Parametre;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateRecord;
using MelnoBex;
using logger;

namespace SaisieCodeBarres.Receptions
{
    /// <summary>
    /// Contrôle composant un formulaire d'entête de réceptions codes barres.
    /// </summary>
    public class EnteteRec : RecordObjectControl, IEntBar
    {     
        /// <summary>
        /// Contrôle d'affichage du libellé du champ Coefficient du Contexte de saisie XML
        /// </summary>
        VLabel vLabelCoef;
        /// <summary>
        /// Contrôle d'affichage du libellé du champ NoMagasin du Contexte de saisie XML
        /// </summary>
        VLabel vLabelMag;
        /// <summary>
        /// Contrôle d'affichage du libellé du champ NoCollection du Contexte de saisie XML
        /// </summary>
        VLabel vLabelColl;
        /// <summary>
        /// Contrôle d'affichage du libellé du champ LibelleRec du Contexte de saisie XML
        /// </summary>
        VLabel vLabelLib;
        /// <summary>
        /// Contrôle d'affichage du libellé du champ Date du Contexte de saisie XML
        /// </summary>
        VLabel vLabelDate;
        /// <summary>
        /// Contrôle d'affichage du libellé du champ OpRec du Contexte de saisie XML
        /// </summary>
        VLabel vLabelType;
        /// <summary>
        /// Contrôle type AvComboBoxEnum du Contexte de saisie XML.
        /// </summary>
        AvComboBoxEnum vComboBoxTypeRec;
        /// <summary>
        /// Contrôle type AvNumUpDown du Contexte de saisie XML.
        /// </summary>
        SchemaNumericUpDown schemaNumUpDownCoef;
        /// <summary>
        /// Contrôle type AvRechFileMagasin du Contexte de saisie XML.
        /// </summary>
        AvRechFile AvRechFileMagasin;
        /// <summary>
        /// Contrôle type AvRechFileCollection du Contexte de saisie XML.
        /// </summary>
        AvRechFile AvRechFileCollection;
        /// <summary>
        /// Contrôle type AvTextBoxMulti du Contexte de saisie XML.
        /// </summary>
        SchemaTextBox schemaTextBoxLib;
        /// <summary>
        /// Contrôle type AvSimpleDate du Contexte de saisie XML.
        /// </summary>
        AvDate avDate;
        /// <summary>
        /// Contrôle qui regroupe les données d'entête du formulaire .
        /// </summary>
        VGroupBox vGroupBoxEntete;
        /// <summary>
        /// Onglet commandes liées.
        /// </summary>
        VTabControl vTabCtrlCde;
        /// <summary>
        /// Single page of vTabCtrlCde that holds the linked-orders browse and its add and remove
        /// buttons.
        /// </summary>
        VTabPage tabPage1;
        /// <summary>
        /// Bouton suppression de commandes.
        /// </summary>
        MelnoBex.Templates.VButtonTemplate buttonRemoveCde;
        /// <summary>
        /// Bouton ajout de commandes.
        /// </summary>
        MelnoBex.Templates.VButtonTemplate buttonAddCde;
        /// <summary>
        /// Browse des commandes liées.
        /// </summary>
        Browse.Browse browseCdeLiees;

        /// <summary>
        /// Columns of browseCdeLiees; the constructor forces the format of three of them using the
        /// table aliases of SqlAddTable.
        /// </summary>
        BrowseColumnHeader bColumnCodeEnt;
        BrowseColumnHeader bColumnDate;
        BrowseColumnHeader bColumnLib;
        BrowseColumnHeader bColumnMag;
        BrowseColumnHeader bColumnColl;
        /// <summary>
        /// Ouvre une nouvelle saisie
        /// </summary>
        public bool OpenSaisie
        {
            // Defaults to true; SaveData and ApresUpdateCBFin read it to decide whether the entry
            // form opens after an update.
            get { return _OpenSaisie; }
            set { _OpenSaisie = value; }
        }

        /// <summary>
        /// When checked, the store picker is disabled and CheckData skips its check; it can only be
        /// changed while the type list is off its first entry.
        /// </summary>
        VCheckBox vCheckBox1;
        /// <summary>
        /// Opens CalCulCoef; disabled once an existing header has been loaded.
        /// </summary>
        private VButton vCal;

        /// <summary>
        /// Ensemble des données de l'En-Bon
        /// </summary>
        DatasRec _LocalDatas = new DatasRec();
        /// <summary>
        /// Header values as read from the database, compared with _LocalDatas in SaveData to detect
        /// changes; replaced by _LocalDatas after a successful update.
        /// </summary>
        DatasRec _DatasRec = null;
        /// <summary>
        /// Etats de la liste à rafraichir
        /// </summary>
        ListeSaisie _ToRefresh = null;
        /// <summary>
        /// Liste des commandes liées à la réception.
        /// </summary>
        List<string> _LignesCde = new List<string>();

        /// <summary>
        /// Value returned by the order selection dialog, passed back to it on the next opening;
        /// cleared when no linked order remains.
        /// </summary>
        string _Entmulti = "";
        bool _OpenSaisie = true;
        /// <summary>
        /// Permet de mettre à jour le coefficient entrant par les saisies.
        /// </summary>
        decimal[] _Values = null;
        /// <summary>
        /// Permet de mettre à jour le coefficient entrant par les saisies.
        /// </summary>
        int _TagValues = 0;

        /// <summary>
        /// Container disposed in Dispose; InitializeComponent never assigns it here.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Initialisation du contexte EntBon.
        /// </summary>
        public EnteteRec()
        {
            // Controls must exist before the default values below are pushed into them.
            InitializeComponent();

            // A fresh DatasRec supplies the default values shown for a new header.
            _DatasRec = new DatasRec();

            //Initialisation de l'affiche
            vComboBoxTypeRec.SelectedItem = _DatasRec.Type;
            avDate.Date = _DatasRec.Date;
            schemaTextBoxLib.Text = _DatasRec.Libelle;
            AvRechFileCollection.Choix = _DatasRec.No_Collection;
            AvRechFileMagasin.Choix = _DatasRec.No_Magasin;
            schemaNumUpDownCoef.Value = _DatasRec.Coeff;

            // The aliases m, c and e match those declared in browseCdeLiees.SqlAddTable.
            AutoFormat.ForceFormat(bColumnMag, FormatHeaderType.Magasin, "m");
            AutoFormat.ForceFormat(bColumnColl, FormatHeaderType.Collection, "c");
            AutoFormat.ForceFormat(bColumnCodeEnt, FormatHeaderType.Code_Ent, "e");
        }

        /// <summary>
        /// Same table name as TableSchema.Table set in InitializeComponent.
        /// </summary>
        protected override string GetSQLTableName()
        {
            return "entrecbar";
        }

        private void EnteteRec_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Stores the selected type index in the user's preferences, so the next form opens on
            // the same type.
            CurrentUser.ConfortParams.SetParam("Entête de réceptions CB", "Type Rec", vComboBoxTypeRec.SelectedIndex);
        }

        private void EnteteRec_ApresLectureXml(object sender, EventArgs e)
        {
            // Restores the stored index, with 0 when nothing was saved.
            vComboBoxTypeRec.SelectedIndex = (int)CurrentUser.ConfortParams.GetParam("Entête de réceptions CB", "Type Rec", 0);
        }

        protected override string GetTitleOnCreate()
        {
            return "Création d'une saisie de codes barres";
        }

        protected override string GetTitleOnUpdate()
        {
            return "Modification d'une saisie de codes barres";
        }

        public override void SetBrowseContext(object Data)
        {
            // Keeps the list to refresh; SaveData copies it into _LocalDatas.ToRefresh.
            _ToRefresh = (ListeSaisie)Data;
        }

        /// <summary>
        /// Chargement des données de l'Entête de réception.
        /// </summary>
        /// <param name="Ref">No Entete</param>
        /// <param name="Clone">Clonage des données.</param>
        public override void LoadData(object Ref, bool Clone = false)
        {
            // The base load always gets false for cloning.
            base.LoadData(Ref, false);

            // An empty reference means a creation: no read is made, and the constructor defaults
            // stay on screen.
            if (Ref.ToString() != "")
            {
                // The reference travels as ContextData to loadEntete_TraitmentProc, which runs the
                // SQL; loadEntete_TraitmentComplete then updates the controls.
                Traitment TraitementSQL = new Traitment();
                TraitementSQL.ContextData = Ref.ToString();
                TraitementSQL.TraitmentProc += new Traitment.TraitmentEventHandler(loadEntete_TraitmentProc);
                TraitementSQL.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(loadEntete_TraitmentComplete);
                TraitementSQL.BeginExecute(FindForm());
            }
        }

        void loadEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Two strings are kept: the raw one goes to the replicator instruction, and the
            // escaped one goes into the SQL text.
            string strData = Convert.ToString(Source.ContextData);
            // Doubles each single quote so the value can sit inside the quoted literals below,
            // e.g. ab'c becomes ab''c.
            string strDataSql = strData.Replace("'", "''");
            StringBuilder sbSql = new StringBuilder();
            //requéte SQL
            sbSql.Append("SELECT e.no_entrecbar, e.no_magasin, e.no_collection, e.date, e.libelle, e.flag, e.coef_pa, e.maj ");
            sbSql.Append("FROM entrecbar AS e ");
            sbSql.AppendFormat("WHERE e.no_entrecbar = '{0}'", strDataSql);

            // Linked order numbers, read in the same pass as the header.
            StringBuilder sbSql2 = new StringBuilder();
            sbSql2.AppendFormat("SELECT no_entcde FROM lienrecbar WHERE no_entrecbar = '{0}'", strDataSql);

            // The connection is released in the finally block even when a query or the send
            // throws.
            IDbConnection Connection = ListeConnexions.GetConnection(Source);

            try
            {
                // UIDs 1 and 2 are the cases that reader_DatasTraitment switches on.
                SQLQuery sqlQuery = new SQLQuery(1, sbSql.ToString());
                SQLQuery sqlQuery2 = new SQLQuery(2, sbSql2.ToString());
                SQLDirectReader READERSQL = new SQLDirectReader(Connection, sqlQuery, sqlQuery2);

                // Rows are not returned here; reader_DatasTraitment fills _DatasRec and _LignesCde
                // while Execute runs.
                READERSQL.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);

                READERSQL.Execute(Source);

                // Sent after the read, so the maj read is the one stored before it becomes -1.
                InstUpdateNoInterne updateNoInterne = new InstUpdateNoInterne("entrecbar", new Field[1] { new Field("maj", -1) }, strData);
                // ApresUpdateCB raises an exception when the replicator does not answer OK.
                SendToReplicateur(FindForm(), LoadPack.Translate("Utilisation de l'entête"), new SendToReplicateurEndOperationHandler(ApresUpdateCB), updateNoInterne);
            }
            finally
            {
                ListeConnexions.Delock(Connection);
            }
        }

        /// <summary>
        /// Called once per query result; Reader.CancelCheck is called for each row so a cancelled
        /// Traitment stops between rows.
        /// </summary>
        void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            switch (SqlDataResult.Query.UID)
            {
                case 1:
                    // Keyed on no_entrecbar, so one row is expected; with several rows the last
                    // one would win.
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        _DatasRec.Reference = SqlDataResult.DataReader.GetString(0);
                        // Store and collection are nullable; a null leaves the DatasRec value as
                        // it is, and the completion handler treats null as "none".
                        if (!SqlDataResult.DataReader.IsDBNull(1))
                            _DatasRec.No_Magasin = SqlDataResult.DataReader.GetString(1);
                        if (!SqlDataResult.DataReader.IsDBNull(2))
                            _DatasRec.No_Collection = SqlDataResult.DataReader.GetString(2);
                        // Date, label, flag, coefficient and maj are read without a null check.
                        _DatasRec.Date = SqlDataResult.DataReader.GetDateTime(3);
                        _DatasRec.Libelle = SqlDataResult.DataReader.GetString(4);
                        // The flag column holds the OpRec reception type.
                        _DatasRec.Type = (OpRec)SqlDataResult.DataReader.GetInt32(5);
                        _DatasRec.Coeff = SqlDataResult.DataReader.GetDecimal(6);
                        _DatasRec.MAJ = (OpMaj)SqlDataResult.DataReader.GetInt32(7);
                    }
                    break;

                case 2:
                    // Orders are kept only for an order-based reception; this reads the Type set
                    // by query 1, so that result must already be handled.
                    if (_DatasRec.Type == OpRec.Commande)
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            // Appended to the existing list without clearing it.
                            _LignesCde.Add(SqlDataResult.DataReader.GetString(0));
                        }
                    break;
                default:
                    break;
            }
        }

        void loadEntete_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the controls keep their default values.
            if (Error != null)
                return;

            // A null collection becomes an empty string and the picker is reset.
            if (_DatasRec.No_Collection == null)
            {
                _DatasRec.No_Collection = "";
                AvRechFileCollection.ResetObject();
            }
            else
                AvRechFileCollection.Choix = _DatasRec.No_Collection;

            // A null store is shown as empty and ticks vCheckBox1, whose handler then disables the
            // store picker.
            if (_DatasRec.No_Magasin != null)
                AvRechFileMagasin.Choix = _DatasRec.No_Magasin;
            else
            {
                AvRechFileMagasin.Choix = "";
                vCheckBox1.Checked = true;
            }

            avDate.Date = _DatasRec.Date;
            schemaTextBoxLib.Text = _DatasRec.Libelle;
            vComboBoxTypeRec.SelectedItem = _DatasRec.Type;
            schemaNumUpDownCoef.Value = _DatasRec.Coeff;

            // The browse is refreshed only when orders were read; otherwise it keeps its initial
            // content.
            if (_LignesCde.Count > 0)
                UpdateBrowseCde();

            // The coefficient calculator is only offered when creating a header.
            vCal.Enabled = false;
        }

        /// <summary>
        /// Mise à jour du Browse commandes liées
        /// </summary>
        private void UpdateBrowseCde()
        {
            // An empty list gets a filter on key -1 instead of an IN clause, and _Entmulti is
            // cleared so the next selection dialog starts without it.
            if (_LignesCde.Count == 0)
            {
                browseCdeLiees.SqlAddWhere = "e.no_entcde = -1";
                _Entmulti = "";
            }
            else
                browseCdeLiees.SqlAddWhere = string.Format("e.no_entcde IN ({0})", StringSQL.GenerationIN(_LignesCde));

            // Reruns the browse query with the new filter.
            browseCdeLiees.GeneListe();
        }

        private void vCboBxTypeRec_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The first type entry disables the linked-orders tab and the store checkbox; neither
            // is cleared, so their content stays.
            if (vComboBoxTypeRec.SelectedIndex != 0)
            {
                vCheckBox1.Enabled = true;
                vTabCtrlCde.Enabled = true;

                // Reloads the browse on return to a linked-order type when orders are already
                // listed.
                if (_LignesCde.Count > 0)
                    browseCdeLiees.GeneListe();
            }
            else
            {
                vTabCtrlCde.Enabled = false;
                vCheckBox1.Enabled = false;
            }
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (vCheckBox1.Checked == true)
                AvRechFileMagasin.Enabled = false;
            else
                AvRechFileMagasin.Enabled = true;
        }

        /// <summary>
        /// Sélection d'une commande
        /// </summary>
        /// <param name="sender">Objet envoyant l'événement.</param>
        /// <param name="e">Argument de l'événement.</param>
        private void buttonAddCde_Click(object sender, EventArgs e)
        {
            SelectionCde selectCde = new SelectionCde(_Entmulti);
            selectCde.Show(this);
            // The handler is attached after Show; it reads the chosen order when the dialog
            // closes.
            selectCde.Closing += new CancelEventHandler(selectCde_Closing);
        }

        /// <summary>
        /// Evenement déclenché à la fermeture d'un formulaire de sélection d'une commande.
        /// </summary>
        /// <param name="sender">Objet envoyant l'événement.</param>
        /// <param name="e">Argument de l'événement.</param>
        void selectCde_Closing(object sender, CancelEventArgs e)
        {
            string NoEntcde = ((SelectionCde)sender).No_EntCde;

            // An empty choice or an order already linked is ignored, and _Entmulti keeps its
            // previous value.
            if (NoEntcde != "" && !_LignesCde.Contains(NoEntcde))
            {
                _Entmulti = ((SelectionCde)sender).Entmulti;
                _LignesCde.Add(NoEntcde);
                UpdateBrowseCde();
            }
        }

        /// <summary>
        /// Action sur bouton supprimer.
        /// </summary>
        /// <param name="sender">Objet envoyant l'événement.</param>
        /// <param name="e">Argument de l'événement.</param>
        private void buttonRemoveCde_Click(object sender, EventArgs e)
        {
            // Acts only when a row is validly selected; that row's reference field is the order
            // number removed from the list.
            if (browseCdeLiees.SelectValide())
            {
                _LignesCde.Remove(Convert.ToString(browseCdeLiees.ChampDeReference));
                UpdateBrowseCde();
            }
        }

        /// <summary>
        /// Test sur l'intégralité des valeurs du formulaire
        /// </summary>
        protected override bool CheckData()
        {
            bool Result = true;

            // A header whose maj shows it was already processed asks for confirmation before its
            // type changes; No is the default button and makes the check fail.
            if ((_DatasRec.MAJ >= OpMaj.EnProgression) && _DatasRec.Type != (OpRec)vComboBoxTypeRec.SelectedItem)
                Result = MessageBox.Show(FindForm(), LoadPack.Translate("Vous avez changé le type d'un bon qui a précédemment été mis à jour. Souhaitez-vous conserver ce choix et continuer ?"), LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes;

            //Validation de l'intitulé.
            if (schemaTextBoxLib.Text == "")
            {
                // Each failed check marks its control and sets Result to false, without stopping,
                // so every faulty field is flagged at once.
                new VCtrlHotSpot(schemaTextBoxLib, GestionBase.DelosException.Incomplet.GetHashCode());
                Result = false;
            }
            //Validation de la date.
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, GestionBase.DelosException.Incomplet.GetHashCode());
                Result = false;
            }

            // The store is required only while the checkbox is not ticked.
            if (!vCheckBox1.Checked)
            {
                //Validation du magasin
                if (!AvRechFileMagasin.CheckMustExist(true))
                    Result = false;
            }

            //Validation du coeff
            if (schemaNumUpDownCoef.Value <= 0)
            {
                new VCtrlHotSpot(schemaNumUpDownCoef, GestionBase.DelosException.IncorrectNumber.GetHashCode());
                Result = false;
            }

            // The second entry of the type list requires at least one linked order shown in the
            // browse.
            if (vComboBoxTypeRec.SelectedIndex == 1 && browseCdeLiees.Items.Count == 0)
            {
                new VCtrlHotSpot(browseCdeLiees, DelosException.Incomplet.GetHashCode());
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Sauvegarde des données.
        /// </summary>
        public override void SaveData()
        {
            // Nothing is saved or opened when a check fails; the flagged controls show why.
            if (!CheckData())
                return;

            // A new object is built on every save, so _DatasRec is never changed while the user
            // edits.
            _LocalDatas = new DatasRec();
            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (OpRec)vComboBoxTypeRec.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;

            // An empty store choice is saved as the literal "%nil%".
            if (AvRechFileMagasin.Choix != "")
                _LocalDatas.No_Magasin = AvRechFileMagasin.Choix;
            else
                _LocalDatas.No_Magasin = "%nil%";

            _LocalDatas.Coeff = schemaNumUpDownCoef.Value;
            _LocalDatas.ToRefresh = _ToRefresh;
            // The list itself is shared, not a copy; later additions or removals are visible
            // through CdesLiees.
            _LocalDatas.CdesLiees = _LignesCde;

            // An existing header goes through the replicator when its data changed, or when
            // _OpenSaisie is false even without a change.
            if (_Reference.ToString() != "" && (!_DatasRec.IsSame(_LocalDatas) || !_OpenSaisie))
            {
                _LocalDatas.bHasBeenModified = true;

                Instruction instruction = _LocalDatas.GetInstructionUpdate();

                // With _OpenSaisie false, maj is also written back to 0.
                if (!_OpenSaisie)
                    ((InstructionIU)instruction).Fields.Add(new Field("maj", 0));

                // The entry form is opened only after the replicator answers, in ApresUpdateCBFin.
                SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"), new SendToReplicateurEndOperationHandler(ApresUpdateCBFin), instruction);
            }
            else
            {
                // The owner is read before this window is hidden, so the entry form can be owned
                // by it.
                Form MotherForm = GetWindow().Owner;
                _ValidatedRecord = false;

                // A new header hides this window; an unchanged existing header leaves it visible
                // behind the entry form.
                GetWindow().Visible = _Reference.ToString() != "";

                VForm Saisie = new SaisieReception(_LocalDatas);
                Saisie.ApresParentReactive += new EventHandler(SaisieRec_ApresParentReactive);
                Saisie.ShowOwned(MotherForm);
            }
        }

        /// <summary>
        /// Runs when the entry form gives control back; a reference present in _LocalDatas by then
        /// marks the record as validated under that reference.
        /// </summary>
        void SaisieRec_ApresParentReactive(object sender, EventArgs e)
        {
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }

            // The window may already be gone, hence the null check before closing it.
            if (GetWindow() != null)
                GetWindow().Close();
        }

        /// <summary>
        /// Answer to the maj update sent while loading; only a failure is handled, by throwing.
        /// </summary>
        void ApresUpdateCB(RepMessage Message)
        {
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception((uint)DelosException.ErreurInterne, Message.StrErr);
        }

        /// <summary>
        /// réception de la synchro instruction
        /// </summary>
        /// <param name="Message">Message retourné par le replicateur</param>
        void ApresUpdateCBFin(RepMessage Message)
        {
            // On failure nothing below runs, so _DatasRec keeps the values read from the database.
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception((uint)DelosException.ErreurInterne, Message.StrErr);

            // The saved values become the new reference point for the next change check.
            _DatasRec = _LocalDatas;
            Form MotherForm = GetWindow().Owner;
            _ValidatedRecord = true;
            GetWindow().Visible = false;
            VForm Saisie = new SaisieReception(_LocalDatas);
            Saisie.ApresParentReactive += new EventHandler(SaisieRec_ApresParentReactive2);

            // With _OpenSaisie false the form is built but not shown, and this window closes
            // directly.
            if (_OpenSaisie)
                Saisie.ShowOwned(MotherForm);
            else if (GetWindow() != null)
            {
                GetWindow().Close();
            }
        }

        /// <summary>
        /// After an update, the entry form's return only closes this window and does not touch
        /// _Reference.
        /// </summary>
        void SaisieRec_ApresParentReactive2(object sender, System.EventArgs e)
        {
            if (GetWindow() != null)
            {
                GetWindow().Close();
            }
        }

        private void vCal_Click(object sender, EventArgs e)
        {
            CalCulCoef l = new CalCulCoef();
            l.ApresParentReactive += new EventHandler(CalCulCoef_ApresParentReactive);
            // _Values starts null and holds the values from the previous calculation, so a
            // reopened calculator shows them again.
            l.SetValues(_Values);
            l.ShowOwned(FindForm());
        }

        void CalCulCoef_ApresParentReactive(object sender, EventArgs e)
        {
            CalCulCoef l = (CalCulCoef)sender;

            // Only an OK result changes the coefficient and keeps the entered values and
            // _TagValues.
            if (l.DialogResult == DialogResult.OK)
            {
                schemaNumUpDownCoef.Value = l.Coef;
                _Values = l.GetValues(ref _TagValues);
            }
        }

        /// <summary>
        /// Each reference is paired with the quarantine value at the same index, so Quarantaine
        /// must be at least as long as reference.
        /// </summary>
        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions instructions = new Instructions();

            for(int i = 0; i< reference.Length;i++)
            {
                instructions.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            }

            // Loaded add-ons implementing IRecordInstructionsPlugin get the instructions list and
            // may add to it before the send.
            foreach (object Object in GetWindow().LoadedAddons)
                if (Object is IRecordInstructionsPlugin) (Object as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, instructions);

            // All deletions go to the replicator in a single send; any answer other than OK raises
            // a RepException.
            RepMessage Message = SendToReplicateur(DeleteTraitment, instructions, No_Magasins);

            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepException(Message);
        }

        public Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            // Builds the delete instruction for one entrecbar header; DeletingData calls it once
            // per reference.
            return Delete.EntRecBar(reference, Quarantaine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header group box, the linked-orders tab and browse, and the two XML hooks;
        /// the browse joins entcde to magasin and collection under aliases e, m and c.
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabelCoef = new MelnoBex.VLabel();
            this.vLabelMag = new MelnoBex.VLabel();
            this.vLabelColl = new MelnoBex.VLabel();
            this.vLabelLib = new MelnoBex.VLabel();
            this.vLabelDate = new MelnoBex.VLabel();
            this.vLabelType = new MelnoBex.VLabel();
            this.vComboBoxTypeRec = new MelnoBex.AvComboBoxEnum();
            this.schemaNumUpDownCoef = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.AvRechFileMagasin = new AvTextBox.AvRechFile();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new MelnoBex.VGroupBox();
            this.vCal = new MelnoBex.VButton();
            this.vCheckBox1 = new MelnoBex.VCheckBox();
            this.vTabCtrlCde = new MelnoBex.VTabControl();
            this.tabPage1 = new MelnoBex.VTabPage();
            this.buttonRemoveCde = new MelnoBex.Templates.VButtonTemplate();
            this.buttonAddCde = new MelnoBex.Templates.VButtonTemplate();
            this.browseCdeLiees = new Browse.Browse();
            this.bColumnCodeEnt = new Browse.BrowseColumnHeader();
            this.bColumnDate = new Browse.BrowseColumnHeader();
            this.bColumnLib = new Browse.BrowseColumnHeader();
            this.bColumnMag = new Browse.BrowseColumnHeader();
            this.bColumnColl = new Browse.BrowseColumnHeader();
            this.vGroupBoxEntete.SuspendLayout();
            this.vTabCtrlCde.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "entrecbar";
            // 
            // vLabelCoef
            // 
            this.vLabelCoef.AutoSize = true;
            this.vLabelCoef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCoef.Location = new System.Drawing.Point(184, 111);
            this.vLabelCoef.Name = "vLabelCoef";
            this.vLabelCoef.Size = new System.Drawing.Size(57, 13);
            this.vLabelCoef.TabIndex = 10;
            this.vLabelCoef.Text = "Coe&fficient";
            // 
            // vLabelMag
            // 
            this.vLabelMag.AutoSize = true;
            this.vLabelMag.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMag.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMag.Location = new System.Drawing.Point(3, 112);
            this.vLabelMag.Name = "vLabelMag";
            this.vLabelMag.Size = new System.Drawing.Size(47, 13);
            this.vLabelMag.TabIndex = 8;
            this.vLabelMag.Text = "&Magasin";
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(3, 68);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(184, 68);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 6;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(184, 22);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 2;
            this.vLabelDate.Text = "&Date";
            // 
            // vLabelType
            // 
            this.vLabelType.AutoSize = true;
            this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelType.Location = new System.Drawing.Point(3, 22);
            this.vLabelType.Name = "vLabelType";
            this.vLabelType.Size = new System.Drawing.Size(31, 13);
            this.vLabelType.TabIndex = 0;
            this.vLabelType.Text = "&Type";
            // 
            // vComboBoxTypeRec
            // 
            this.vComboBoxTypeRec.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.vComboBoxTypeRec.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeRec.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeRec.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeRec.DropDownWidth = 196;
            this.vComboBoxTypeRec.Enumeration = "DalvaFen.OpRec, DalvaFen";
            this.vComboBoxTypeRec.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeRec.FormattingEnabled = true;
            this.vComboBoxTypeRec.Location = new System.Drawing.Point(6, 38);
            this.vComboBoxTypeRec.Name = "vComboBoxTypeRec";
            this.vComboBoxTypeRec.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeRec.TabIndex = 1;
            this.vComboBoxTypeRec.SelectedIndexChanged += new System.EventHandler(this.vCboBxTypeRec_SelectedIndexChanged);
            // 
            // schemaNumUpDownCoef
            // 
            this.schemaNumUpDownCoef.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownCoef.Champs = "coef_pa ";
            this.schemaNumUpDownCoef.FileSchema = this.TableSchema;
            this.schemaNumUpDownCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownCoef.Increment = new decimal(new int[] { 1, 0, 0, 327680 });
            this.schemaNumUpDownCoef.Location = new System.Drawing.Point(187, 128);
            this.schemaNumUpDownCoef.Name = "schemaNumUpDownCoef";
            this.schemaNumUpDownCoef.Size = new System.Drawing.Size(83, 20);
            this.schemaNumUpDownCoef.TabIndex = 11;
            this.schemaNumUpDownCoef.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // AvRechFileMagasin
            // 
            this.AvRechFileMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileMagasin.IgnoreRef = "";
            this.AvRechFileMagasin.Location = new System.Drawing.Point(6, 128);
            this.AvRechFileMagasin.Name = "AvRechFileMagasin";
            this.AvRechFileMagasin.PreActiveRechereche = false;
            this.AvRechFileMagasin.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileMagasin.TabIndex = 9;
            this.AvRechFileMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.AvRechFileMagasin.Titre = "";
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(6, 84);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.PreActiveRechereche = false;
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            this.AvRechFileCollection.Titre = "";
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(187, 84);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.SupportTransparency = false;
            this.schemaTextBoxLib.TabIndex = 7;
            this.schemaTextBoxLib.TextInterieur = "";
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(187, 38);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vCal);
            this.vGroupBoxEntete.Controls.Add(this.vCheckBox1);
            this.vGroupBoxEntete.Controls.Add(this.vComboBoxTypeRec);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.vLabelCoef);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileMagasin);
            this.vGroupBoxEntete.Controls.Add(this.vLabelMag);
            this.vGroupBoxEntete.Controls.Add(this.schemaNumUpDownCoef);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelType);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 182);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l'entête";
            // 
            // vCal
            // 
            this.vCal.IconSize = 32;
            this.vCal.ImageFromIconPack = "paramCalc16";
            this.vCal.Location = new System.Drawing.Point(276, 128);
            this.vCal.MultiLineLabel = true;
            this.vCal.Name = "vCal";
            this.vCal.Size = new System.Drawing.Size(21, 21);
            this.vCal.TabIndex = 16;
            this.vToolTip.SetToolTip(this.vCal, "Calcul du coefficient sur prix d'achat");
            this.vCal.UseVisualStyleBackColor = true;
            this.vCal.Click += new System.EventHandler(this.vCal_Click);
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.Enabled = false;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(6, 155);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(300, 17);
            this.vCheckBox1.TabIndex = 2;
            this.vCheckBox1.Text = "Utiliser les magasins renseignés dans les commandes liées";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // vTabCtrlCde
            // 
            this.vTabCtrlCde.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.vTabCtrlCde.Controls.Add(this.tabPage1);
            this.vTabCtrlCde.Enabled = false;
            this.vTabCtrlCde.Location = new System.Drawing.Point(0, 188);
            this.vTabCtrlCde.Name = "vTabCtrlCde";
            this.vTabCtrlCde.SelectedIndex = 0;
            this.vTabCtrlCde.Size = new System.Drawing.Size(355, 202);
            this.vTabCtrlCde.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTabCtrlCde, "Liste des commandes liées");
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonRemoveCde);
            this.tabPage1.Controls.Add(this.buttonAddCde);
            this.tabPage1.Controls.Add(this.browseCdeLiees);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(347, 176);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Commandes liées";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonRemoveCde
            // 
            this.buttonRemoveCde.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonRemoveCde.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.buttonRemoveCde.IconSize = 32;
            this.buttonRemoveCde.Image = null;
            this.buttonRemoveCde.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRemoveCde.ImageFromIconPack = "Supprimer";
            this.buttonRemoveCde.Location = new System.Drawing.Point(83, 153);
            this.buttonRemoveCde.MultiLineLabel = true;
            this.buttonRemoveCde.Name = "buttonRemoveCde";
            this.buttonRemoveCde.Size = new System.Drawing.Size(83, 23);
            this.buttonRemoveCde.TabIndex = 2;
            this.buttonRemoveCde.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.buttonRemoveCde, "Supprime une commande");
            this.buttonRemoveCde.UseVisualStyleBackColor = true;
            this.buttonRemoveCde.Click += new System.EventHandler(this.buttonRemoveCde_Click);
            // 
            // buttonAddCde
            // 
            this.buttonAddCde.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonAddCde.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Add;
            this.buttonAddCde.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAddCde.IconSize = 32;
            this.buttonAddCde.Image = null;
            this.buttonAddCde.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAddCde.ImageFromIconPack = "Modifier";
            this.buttonAddCde.Location = new System.Drawing.Point(2, 153);
            this.buttonAddCde.MultiLineLabel = true;
            this.buttonAddCde.Name = "buttonAddCde";
            this.buttonAddCde.Size = new System.Drawing.Size(75, 23);
            this.buttonAddCde.TabIndex = 1;
            this.buttonAddCde.Text = "A&jouter";
            this.vToolTip.SetToolTip(this.buttonAddCde, "Ajoute une commande");
            this.buttonAddCde.UseVisualStyleBackColor = true;
            this.buttonAddCde.Click += new System.EventHandler(this.buttonAddCde_Click);
            // 
            // browseCdeLiees
            // 
            this.browseCdeLiees.ActiveLecture = false;
            this.browseCdeLiees.AllowDrop = true;
            this.browseCdeLiees.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.browseCdeLiees.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.browseCdeLiees.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCdeLiees.BCreer = null;
            this.browseCdeLiees.BLien = null;
            this.browseCdeLiees.BModifier = null;
            this.browseCdeLiees.BSelect = null;
            this.browseCdeLiees.BSupprimer = null;
            this.browseCdeLiees.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCdeLiees.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCdeLiees.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCdeLiees.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.browseCdeLiees.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCdeLiees.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.browseCdeLiees.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCdeLiees.Columns.AddRange(new BColumnHeader[] {
            this.bColumnCodeEnt,
            this.bColumnDate,
            this.bColumnLib,
            this.bColumnMag,
            this.bColumnColl});
            this.browseCdeLiees.DesActiveFiltre = true;
            this.browseCdeLiees.FenetrePop = false;
            this.browseCdeLiees.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCdeLiees.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCdeLiees.LinkedTabForms = null;
            this.browseCdeLiees.Location = new System.Drawing.Point(2, 0);
            this.browseCdeLiees.Name = "browseCdeLiees";
            this.browseCdeLiees.SelectNiveauTree = 0;
            this.browseCdeLiees.Size = new System.Drawing.Size(345, 147);
            this.browseCdeLiees.SqlAddTable = "entcde AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
            this.browseCdeLiees.SqlAddWhereAvancer = "";
            this.browseCdeLiees.SqlChampDeReference = "e.no_entcde";
            this.browseCdeLiees.SqlHavingFiltre = "";
            this.browseCdeLiees.SQLLien = "";
            this.browseCdeLiees.SupportLocalization = false;
            this.browseCdeLiees.TabIndex = 0;
            this.browseCdeLiees.TailleHeader = 20;
            this.browseCdeLiees.Tailleligne = 18;
            this.browseCdeLiees.TailleSupHeader = 20;
            this.browseCdeLiees.Text = "browse2";
            this.browseCdeLiees.TreeColumn = null;
            this.browseCdeLiees.TypeFormSaisie = "";
            // 
            // bColumnCodeEnt
            // 
            this.bColumnCodeEnt.ChampSQL = "e.code_ent";
            this.bColumnCodeEnt.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ColForeColor = System.Drawing.Color.Black;
            this.bColumnCodeEnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnCodeEnt.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColumnCodeEnt.IconPackImg = null;
            this.bColumnCodeEnt.ImageIndex = 0;
            this.bColumnCodeEnt.InfoToolTip = "Code entête";
            this.bColumnCodeEnt.ListView = this.browseCdeLiees;
            this.bColumnCodeEnt.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnCodeEnt.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.Text = "Code entête";
            this.bColumnCodeEnt.Width = 75;
            // 
            // bColumnDate
            // 
            this.bColumnDate.ChampSQL = "e.date_ent";
            this.bColumnDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ColForeColor = System.Drawing.Color.Black;
            this.bColumnDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnDate.FormatChamp = Listes.ColumnCasing.Date;
            this.bColumnDate.IconPackImg = null;
            this.bColumnDate.ListView = this.browseCdeLiees;
            this.bColumnDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.Text = "Date";
            this.bColumnDate.Width = 90;
            // 
            // bColumnLib
            // 
            this.bColumnLib.ChampSQL = "e.libelle";
            this.bColumnLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ColForeColor = System.Drawing.Color.Black;
            this.bColumnLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnLib.IconPackImg = null;
            this.bColumnLib.ListView = this.browseCdeLiees;
            this.bColumnLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.Text = "Libellé";
            this.bColumnLib.Width = 90;
            // 
            // bColumnMag
            // 
            this.bColumnMag.ChampSQL = "m.nom";
            this.bColumnMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMag.ColForeColor = System.Drawing.Color.Black;
            this.bColumnMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnMag.IconPackImg = null;
            this.bColumnMag.ListView = this.browseCdeLiees;
            this.bColumnMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMag.Text = "Magasin";
            this.bColumnMag.Width = 75;
            // 
            // bColumnColl
            // 
            this.bColumnColl.ChampSQL = "c.libelle";
            this.bColumnColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ColForeColor = System.Drawing.Color.Black;
            this.bColumnColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnColl.IconPackImg = null;
            this.bColumnColl.ListView = this.browseCdeLiees;
            this.bColumnColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.Text = "Collection";
            this.bColumnColl.Width = 75;
            // 
            // EnteteRec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vTabCtrlCde);
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 390);
            this.Name = "EnteteRec";
            this.Size = new System.Drawing.Size(355, 390);
            this.ApresLectureXml += new System.EventHandler(this.EnteteRec_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.EnteteRec_AvantSauvegardXml);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.vTabCtrlCde.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
