/*
 * Runs the header form of a barcode transfer capture. It loads or creates an enttrabar row and
 * lets the user set the transfer type, date, label, collection, purchase-price coefficient and,
 * for some types, linked transfer headers, then hands the result to a SaisieTransfert window. The
 * constructor builds _FilteredOpTra, the types the current rights withhold, and LoadData uses it
 * to restrict the type combo or refuse the record. Loaded values live in _DatasTra and edited
 * values are gathered into _LocalDatas by SaveData. An existing header that changed goes through
 * the replicator first and opens the capture window from ApresUpdateCBFin.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;

using SaisieCodeBarres;

using RepGestionBase;
using GestionBase;
using LienSGBDM;
using LoadResources;
using logger;

using TemplateObjet;
using RepClient;
using ObnoTor;
using ObnoTor.FormFlottante;
using AvTextBox;
using DesignProgress;
using RepGestionSQL;

using TemplateRecord;
using DalvaFen;
using Parametre;
using Mouvements.Utilitaires;
using IOLicence;

namespace SaisieCodeBarres.Transfert
{
    /// <summary>
    /// Contrôle de saisie de l'entête d'un transfert par codes barres
    /// </summary>
    public partial class EnteteTra : RecordObjectControl,IEntBar
    {
        /// <summary>
        /// Transfer types withheld from the user: Recouvrement always, plus each type whose modify
        /// right the user lacks. LoadData compares its count with the number of OpTra names to find
        /// out whether any type is left.
        /// </summary>
        private List<object> _FilteredOpTra;

        /// <summary>
        /// Initialise les paramètres du contrôle d'entête de transfert
        /// </summary>
        public EnteteTra()
        {
            InitializeComponent();

            // A default DatasTra fills the controls below and lets the type handler read Reference
            // and the link list before any load has run.
            _DatasTra = new DatasTra();
            vComboBoxTypeTra.SelectedItem = _DatasTra.Type;
            // Recouvrement is kept out of the combo from the start; LoadData later applies the
            // filter with every withheld type.
            vComboBoxTypeTra.IFilter(OpTra.Recouvrement);
            avDate.Date = _DatasTra.Date;
            schemaTextBoxLib.Text = _DatasTra.Libelle;
            AvRechFileCollection.Choix = _DatasTra.No_Collection;
            schemaNumUpDownCoef.Value = _DatasTra.Coeff;
            bColumnCodeEnt.procStyle = DalvaFen.ProcedureFormatage.PCode;

            // Each check adds a type to the withheld list when the user holds none of the listed
            // rights; with a one-right array this means lacking that right. For example, a user
            // with only the departure and arrival rights ends with Recouvrement, Transfert,
            // Entree, Perte and Trouve withheld.
            IOLicence.Rights CurrentRights = SGBDM.Replicateur.CurrentRights;
            _FilteredOpTra = new List<object>();
            _FilteredOpTra.Add(OpTra.Recouvrement);
            if (!CurrentRights.ContainsAtLeastOne(new CSTRights[] { CSTRights.RightToModify_SorTraCodeBarre }))
                _FilteredOpTra.Add(OpTra.Transfert);
            if (!CurrentRights.ContainsAtLeastOne(new CSTRights[] { CSTRights.RightToModify_DepTraCodeBarre }))
                _FilteredOpTra.Add(OpTra.Depart);
            if (!CurrentRights.ContainsAtLeastOne(new CSTRights[] { CSTRights.RightToModify_ArrTraCodeBarre }))
                _FilteredOpTra.Add(OpTra.Arrivage);
            if (!CurrentRights.ContainsAtLeastOne(new CSTRights[] { CSTRights.RightToModify_EntTraCodeBarre }))
                _FilteredOpTra.Add(OpTra.Entree);
            if (!CurrentRights.ContainsAtLeastOne(new CSTRights[] { CSTRights.RightToModify_SorInvCodeBarre }))
                _FilteredOpTra.Add(OpTra.Perte);
            if (!CurrentRights.ContainsAtLeastOne(new CSTRights[] { CSTRights.RightToModify_EntInvCodeBarre }))
                _FilteredOpTra.Add(OpTra.Trouve);
        }

        /// <summary>
        /// Renvoi le nom de la table de saisie pour le générateur de SQL de la classe mère
        /// </summary>
        protected override string GetSQLTableName()
        {
            // Same table name the designer gives TableSchema, which the schema-bound label and
            // coefficient controls use.
            return "enttrabar";
        }

        /// <summary>
        /// Sauvegarde les paramètres de la fenêtre de saisie
        /// </summary>
        private void EnteteTra_AvantSauvegardXml(object sender, EventArgs e)
        {
            // Stores the combo index, not the OpTra value, so the restored type depends on the
            // filtered items being in the same order at the next load.
            CurrentUser.ConfortParams.SetParam("Entête de transfert CB", "Type Tra", vComboBoxTypeTra.SelectedIndex);
        }

        /// <summary>
        /// Charge les paramètres stockés lors de la fermeture de la fenêtre
        /// </summary>
        private void EnteteTra_ApresLectureXml(object sender, EventArgs e)
        {
            // The stored index falls back to 0 when absent; setting it fires the type handler just
            // like a user change.
            vComboBoxTypeTra.SelectedIndex = (int)CurrentUser.ConfortParams.GetParam("Entête de transfert CB", "Type Tra", 0);
        }

        /// <summary>
        /// Récupère le libellé de la fenêtre en mode création
        /// </summary>
        protected override string GetTitleOnCreate() { return "Création d'une saisie de codes barres"; }

        /// <summary>
        /// Récupère le libellé de la fenêtre en mode modification
        /// </summary>
        protected override string GetTitleOnUpdate() { return "Modification d'une saisie de codes barres"; }

        /// <summary>
        /// List window passed in through SetBrowseContext; SaveData hands it on through
        /// _LocalDatas.ToRefresh.
        /// </summary>
        private ListeSaisie _ToRefresh = null;

        /// <summary>
        /// When false, loading an existing header filters the types as for a new one, and saving it
        /// clears the in-use mark and closes without opening the capture window.
        /// </summary>
        public bool OpenSaisie { get; set; } = true;

        /// <summary>
        /// Méthode permettant de transférer les éléments de la fenêtre grand père de la saisie 
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            // A null Data passes the cast; an object that is not a ListeSaisie throws.
            _ToRefresh = (ListeSaisie)Data;
        }
        
        /// <summary>
        /// Appelé quand le type est modifié
        /// </summary>
        private void vCboBxTypeRec_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch ((OpTra)vComboBoxTypeTra.SelectedItem)
            {
                // Entry, arrival and departure have no linked transfers, so the tab is disabled
                // and any links are dropped. Their coefficient stays editable only while the
                // header is new (empty Reference), so a saved coefficient cannot be changed here.
                case OpTra.Entree:
                case OpTra.Arrivage:
                case OpTra.Depart:
                    vTabCtrlCde.Enabled = false;
                    if(_DatasTra.Reference == "")
                    {
                        vCal.Enabled = true;
                        schemaNumUpDownCoef.Enabled = true;
                    }
                    else
                    {
                        vCal.Enabled = false;
                        schemaNumUpDownCoef.Enabled = false;
                    }
                    // The list is cleared and reloaded only when it holds something, which avoids
                    // a needless browse refresh.
                    if(_DatasTra._NoEnteteTraSelected.Count != 0)
                    {
                        _DatasTra._NoEnteteTraSelected.Clear();
                        UpdateListeTransferts();
                    }
                    break;
                // The other types use linked transfers and a fixed coefficient; a new header gets
                // its coefficient reset to 1, while a loaded one keeps its stored value.
                default:
                    vTabCtrlCde.Enabled = true;
                    vCal.Enabled = false;
                    schemaNumUpDownCoef.Enabled = false;
                    if(_DatasTra.Reference == "")
                        schemaNumUpDownCoef.Value = 1;
                    // Switching to Transfert always drops the links. Switching to any other type
                    // here drops them unless the previous type in _OpTra was Perte or Trouve. For
                    // example, Perte to Trouve keeps the list, while Recouvrement to Perte clears
                    // it.
                    if(_DatasTra._NoEnteteTraSelected.Count != 0)
                    {
                        if((OpTra)vComboBoxTypeTra.SelectedItem == OpTra.Transfert)
                        {
                            _DatasTra._NoEnteteTraSelected.Clear();
                            UpdateListeTransferts();
                        }
                        else
                        {
                            if(_OpTra != OpTra.Perte && 
                                _OpTra != OpTra.Trouve)
                            {
                                _DatasTra._NoEnteteTraSelected.Clear();
                                UpdateListeTransferts();
                            }
                        }
                    }
                    break;
            }
            // Recorded last so the next change compares against the type being left.
            _OpTra = (OpTra)vComboBoxTypeTra.SelectedItem;
        }

        /// <summary>
        /// Previous type seen by the handler; it starts at Arrivage, so the first change clears any
        /// links as if it came from a type other than Perte or Trouve.
        /// </summary>
        private OpTra _OpTra = OpTra.Arrivage;

        /// <summary>
        /// Values gathered from the controls by SaveData; replaced on every save and given to the
        /// capture window.
        /// </summary>
        DatasTra _LocalDatas = new DatasTra();

        /// <summary>
        /// Values as loaded; its _NoEnteteTraSelected is the working list of linked headers that
        /// the add, remove and type handlers edit in place.
        /// </summary>
        private DatasTra _DatasTra = null;

        /// <summary>
        /// Méthode implémentée à partir de l'interface permettant de charger les données dans la fenêtre.
        /// Si le Ref est vide, c'est un nouvelle saisie qui arrive.
        /// </summary>
        public override void LoadData(object Ref, bool Clone = false)
        {
            // An empty reference means a new header, so the type combo is filtered and preset
            // before the base load.
            if (Ref.ToString() == "")
            {
                // When every OpTra name is withheld the user can create no type, so the window
                // closes before anything is loaded.
                if(_FilteredOpTra.Count == OpTra.GetNames(typeof(OpTra)).Length)
                {
                    MessageBox.Show(GetWindow(),
                        LoadPack.Translate("Vous n'avez le droit de créer aucun type de transfert !"),
                        LoadPack.Translate("Droits insuffisants"));

                    GetWindow().Close();
                    return;
                }

                // Always true here because the constructor always adds Recouvrement.
                if(_FilteredOpTra.Count > 0)
                    vComboBoxTypeTra.IFilter(_FilteredOpTra.ToArray());

                // Preselects the first value that is not withheld; Enum.GetValues returns values
                // sorted by their numeric value, so the lowest allowed type is chosen.
                foreach(object item in Enum.GetValues(typeof(OpTra)))
                {
                    if(!_FilteredOpTra.Contains(item))
                    {
                        vComboBoxTypeTra.SelectedItem = item;
                        break;
                    }
                }

                base.LoadData(Ref);
            }
            else
            {
                // For an existing header the base load runs first; the values are then read in a
                // Traitment started by BeginExecute at the end.
                base.LoadData(Ref);

                if (Ref.ToString() != "")
                {
                    // Filled by the second query in the work procedure and handed to _DatasTra by
                    // the completion handler.
                    List<string> listenttra = new List<string>();

                    //Création du travail à effectuer
                    Traitment LoadTraitment = new Traitment();
                    LoadTraitment.ContextData = Ref.ToString();
                    LoadTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        //On doit ici renvoyer des informations sur la saisie afin de la verrouiller
                        //C'est pour cela que l'on utilise un SendGestionBase mais sans attendre la réponse
                        string CodeEnt = Convert.ToString(Source.ContextData);
                        // Doubles single quotes so the code stays inside the quoted SQL literal;
                        // for example a'b becomes a''b.
                        string CodeEntSql = CodeEnt.Replace("'", "''");
                        StringBuilder SqlEnt = new StringBuilder();
                        // Columns are read by position below, so this order must hold: 0
                        // no_enttrabar, 1 no_collection, 2 date, 3 libelle, 4 flag read as OpTra,
                        // 5 coef_pa, 6 maj read as OpMaj.
                        SqlEnt.Append("SELECT no_enttrabar, no_collection, date, libelle, flag, coef_pa, maj FROM enttrabar ");
                        SqlEnt.AppendFormat("WHERE no_enttrabar = '{0}'",CodeEntSql);

                        //On effectue la requête de chargement direct
                        SQLDirectReader SDR = new SQLDirectReader(SGBDM.ListeConnexions, SqlEnt.ToString());
                        //On on spécifie l'action à effectuer lorsque l'on reçoit une réponse
                        SDR.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                //Vérification à chaque itération de boucle de l'annulation du travail
                                Reader.CancelCheck();
                                _DatasTra.Reference = SqlDataResult.DataReader.GetString(0);
                                // Only the collection is checked for NULL; when it is NULL the
                                // field is left untouched, and the completion handler then turns a
                                // null into an empty string.
                                if (!SqlDataResult.DataReader.IsDBNull(1))
                                    _DatasTra.No_Collection = SqlDataResult.DataReader.GetString(1);
                                _DatasTra.Date = SqlDataResult.DataReader.GetDateTime(2);
                                _DatasTra.Libelle = SqlDataResult.DataReader.GetString(3);
                                _DatasTra.Type = (OpTra)SqlDataResult.DataReader.GetInt32(4);
                                _DatasTra.Coeff = SqlDataResult.DataReader.GetDecimal(5);
                                _DatasTra.MAJ = (OpMaj)SqlDataResult.DataReader.GetInt32(6);
                            }
                        };
                        //Envoi du travail en mode synchrone
                        SDR.Execute(Source);

                        // Writes maj = -1 on the header to mark it as in use. It is sent after
                        // the read, so the maj read is the one stored before, and a failure reply
                        // makes ApresUpdateCB throw.
                        RepGestionBase.Replication.InstUpdateNoInterne instupdatecb = new RepGestionBase.Replication.InstUpdateNoInterne("enttrabar",
                        new RepGestionBase.Replication.Field[] { new RepGestionBase.Replication.Field("maj", -1) }, CodeEnt);

                        SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Utilisation de l'entête"),
                            new SGBDM.SendToReplicateurEndOperationHandler(ApresUpdateCB), instupdatecb);

                        // Linked transfer headers stored in lientrabar for this barcode header,
                        // one no_enttra per row.
                        StringBuilder sqlentra = new StringBuilder();
                        sqlentra.Append("SELECT no_enttra ");
                        sqlentra.Append("FROM lientrabar ");
                        sqlentra.AppendFormat("WHERE no_enttrabar = '{0}' ", CodeEntSql);
                        
                        //On effectue la requête de chargement direct
                        SQLDirectReader SDR2 = new SQLDirectReader(SGBDM.ListeConnexions, sqlentra.ToString());
                        //On on spécifie l'action à effectuer lorsque l'on reçoit une réponse
                        SDR2.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                //Vérification à chaque itération de boucle de l'annulation du travail
                                Reader.CancelCheck();
                                listenttra.Add(SqlDataResult.DataReader.GetString(0));
                            }
                        };
                        //Envoi du travail en mode synchrone
                        SDR2.Execute(Source);

                    };

                    //Evenement déclenché à la fin du traitement
                    LoadTraitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        // On an error the controls keep their earlier values and no filtering is
                        // applied.
                        if (Error != null) return;

                        // Without the capture window the combo gets the same checks, filtering and
                        // preselection as a new header; the stored type is set back further down
                        // anyway.
                        if (!OpenSaisie)
                        {
                            if(_FilteredOpTra.Count == OpTra.GetNames(typeof(OpTra)).Length)
                            {
                                MessageBox.Show(GetWindow(),
                                    LoadPack.Translate("Vous n'avez le droit de créer aucun type de transfert !"),
                                    LoadPack.Translate("Droits insuffisants"));

                                GetWindow().Close();
                                return;
                            }

                            if(_FilteredOpTra.Count > 0)
                                vComboBoxTypeTra.IFilter(_FilteredOpTra.ToArray());

                            foreach(object item in Enum.GetValues(typeof(OpTra)))
                            {
                                if(!_FilteredOpTra.Contains(item))
                                {
                                    vComboBoxTypeTra.SelectedItem = item;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // An existing header whose type is withheld cannot be opened, and the
                            // window closes.
                            if(_FilteredOpTra.Contains(_DatasTra.Type))
                            {
                                MessageBox.Show(GetWindow(),
                                    LoadPack.Translate("Vous n'avez pas le droit de modifier ce type de transfert !"),
                                    LoadPack.Translate("Droits insuffisants"));

                                GetWindow().Close();
                                return;
                            }

                            if(_FilteredOpTra.Count > 0)
                                vComboBoxTypeTra.IFilter(_FilteredOpTra.ToArray());
                        }

                        // A NULL collection becomes an empty string and clears the search box
                        // instead of setting Choix to null.
                        if (_DatasTra.No_Collection == null)
                        {
                            _DatasTra.No_Collection = "";
                            AvRechFileCollection.ResetObject();
                        }
                        else
                            AvRechFileCollection.Choix = _DatasTra.No_Collection;

                        avDate.Date = _DatasTra.Date;
                        schemaTextBoxLib.Text = _DatasTra.Libelle;
                        // Setting the type fires the change handler while _DatasTra still holds
                        // its old link list. The loaded list is assigned only afterwards, so the
                        // handler cannot clear it.
                        vComboBoxTypeTra.SelectedItem = _DatasTra.Type;
                        schemaNumUpDownCoef.Value = _DatasTra.Coeff;
                        // Locked after the type change, whatever the handler enabled, so the
                        // coefficient of a loaded header cannot be edited.
                        schemaNumUpDownCoef.Enabled = false;
                        vCal.Enabled = false;

                        _DatasTra._NoEnteteTraSelected = listenttra;
                        // The loaded links go into two fields: the working list the handlers edit,
                        // and the StaticClone result kept as _OldNoEnteteTraSelected.
                        _DatasTra._OldNoEnteteTraSelected = (List<string>)AutoObject.StaticClone(listenttra);

                        // The browse starts on the designer's -1 filter, so it is regenerated only
                        // when there are links to show.
                        if(_DatasTra._NoEnteteTraSelected.Count > 0)
                            UpdateListeTransferts();
                    };

                    //Execution du travai à la racine de la fenêtre
                    LoadTraitment.BeginExecute(FindForm());
                }
            }
        }

        /// <summary>
        /// Appelé pour vérifier que les données saisies sont valides et correspondent aux critères de l'appli.
        /// </summary>
        protected override bool CheckData()
        {
            // Every check runs even after an earlier one fails, so all invalid controls get their
            // hotspot at once.
            bool RetourOK = true;
            
            // Depends on OpMaj ordering: any state from EnProgression upward counts as already
            // updated. The default button is No, so pressing Enter cancels the save.
            if(_DatasTra.MAJ >= OpMaj.EnProgression && _DatasTra.Type != (OpTra)vComboBoxTypeTra.SelectedItem)
            {
                RetourOK = (MessageBox.Show(FindForm(), 
                    LoadPack.Translate("Vous avez changé le type d'un bon qui a précédemment été mis à jour. Souhaitez-vous conserver ce choix et continuer ?"),
                    LoadPack.Translate("Attention"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes);
            }

            // An empty label marks its control and fails the save.
            if (schemaTextBoxLib.Text == "")
            {
                new VCtrlHotSpot(schemaTextBoxLib, 150994945);
                RetourOK = false;
            }

            // Dates before year 1800 are refused; for example, a date in year 1 fails here.
            if (avDate.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDate, 150994945);
                RetourOK = false;
            }

            // A coefficient of zero or less is refused, with a hotspot code different from the
            // label and date checks.
            if (schemaNumUpDownCoef.Value <= 0)
            {
                new VCtrlHotSpot(schemaNumUpDownCoef, 150994946);
                RetourOK = false;
            }

            return RetourOK;
        }

        /// <summary>
        /// Sauvegarde les données de la fenêtre de saisie de l'entête de transfert.
        /// </summary>
        public override void SaveData()
        {
            // Invalid input stops the save with neither data object changed.
            if (!CheckData())
                return;

            _LocalDatas = new DatasTra();
            // _Reference is empty for a new header, and the capture window then receives that
            // empty Reference.
            _LocalDatas.Reference = _Reference.ToString();
            _LocalDatas.Type = (OpTra)vComboBoxTypeTra.SelectedItem;
            _LocalDatas.Date = avDate.Date;
            _LocalDatas.Libelle = schemaTextBoxLib.Text;
            _LocalDatas.No_Collection = AvRechFileCollection.Choix;
            _LocalDatas.Coeff = schemaNumUpDownCoef.Value;
            _LocalDatas.ToRefresh = _ToRefresh;
            // Both link fields point to the same list objects as in _DatasTra, so edits through
            // either object are shared.
            _LocalDatas._OldNoEnteteTraSelected = _DatasTra._OldNoEnteteTraSelected;
            _LocalDatas._NoEnteteTraSelected = _DatasTra._NoEnteteTraSelected;

            // Replication is used only for an existing header that differs from what was loaded, or
            // whose capture window is not opened (its update clears the in-use mark). A new header,
            // or an unchanged one, goes straight to the capture window.
            if (_Reference.ToString() != "" && (!_DatasTra.IsSame(_LocalDatas) || !OpenSaisie)) //Modification
            {
                // The update instruction is built from _LocalDatas; with OpenSaisie false, maj is
                // set back to 0, replacing the -1 written at load.
                RepGestionBase.Replication.Instruction InstCB = _LocalDatas.GetInstructionUpdate(true);

                if(!OpenSaisie)
                    (InstCB as RepGestionBase.Replication.InstructionIU).Fields.Add(
                        new RepGestionBase.Replication.Field("maj", 0));

                SGBDM.SendToReplicateur(FindForm(), LoadPack.Translate("Modification de l'entête"),
                    new SGBDM.SendToReplicateurEndOperationHandler(ApresUpdateCBFin), InstCB);
            }
            else
            {
                // The owner is read before the window is hidden, so that the capture window gets
                // the same parent.
                Form ParentForm = GetWindow().Owner;

                _ValidatedRecord = false;
                // The record is marked not validated. A new header's window is hidden while
                // capture runs, and an unchanged existing one stays visible.
                GetWindow().Visible = (_Reference.ToString() != "");

            // The capture window works on _LocalDatas and reports back through
            // ApresParentReactive.
            VForm FteSaisieTra = new SaisieTransfert(_LocalDatas);
            FteSaisieTra.ApresParentReactive += SaisieTra_ApresParentReactive;
            FteSaisieTra.ShowOwned(ParentForm);
            }

        }

        /// <summary>
        /// Runs when the capture window gives control back. A Reference now present in _LocalDatas
        /// is adopted as this record's reference and marks it validated, then the header window
        /// closes if it still exists.
        /// </summary>
        private void SaisieTra_ApresParentReactive(object sender, EventArgs e)
        {
            if (_LocalDatas.Reference != "")
            {
                _ValidatedRecord = true;
                _Reference = _LocalDatas.Reference;
            }
            if (GetWindow() != null)
                GetWindow().Close();
        }

        /// <summary>
        /// Reply handler for the in-use mark sent during load; a reply other than OK throws
        /// UEG_Exception with the server's error text.
        /// </summary>
        private void ApresUpdateCB(RepClient.RepMessage Message)
        {
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception(16777246, new object[] { Message.StrErr });
        }

        /// <summary>
        /// Reply handler for the header update sent by SaveData.
        /// </summary>
        private void ApresUpdateCBFin(RepMessage Message)
        {
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new UEG_Exception(16777246, new object[] { Message.StrErr });

            // This runs only after a successful update; any failure has already thrown above, and
            // leaves the loaded values, so a save of the same edits sends them again.
            _DatasTra = _LocalDatas;
            // The header window is marked validated and hidden, and its owner becomes the owner of
            // the capture window.
            Form ParentForm = GetWindow().Owner;
            _ValidatedRecord = true;
            GetWindow().Visible = false;

            VForm FteSaisieTra = new SaisieTransfert(_LocalDatas);
            // This handler only closes the header window, because the reference was already known
            // before the update.
            FteSaisieTra.ApresParentReactive += SaisieTra_ApresParentReactive2;

            if(OpenSaisie)
                FteSaisieTra.ShowOwned(ParentForm);
            else
            {
                if(GetWindow() != null)
                    GetWindow().Close();
            }
        }

        private void SaisieTra_ApresParentReactive2(object sender, EventArgs e)
        {
            if(GetWindow() != null)
                GetWindow().Close();
        }

        #region Calcul du coefficient

        /// <summary>
        /// Calculator inputs kept between openings, so that a reopened calculator starts from the
        /// last accepted values; _TagValues is updated by reference along with them.
        /// </summary>
        private decimal[] _Values = null;
        private int _TagValues = 0;

        /// <summary>
        /// Evènement déclenché lors de l'appui sur le bouton représenté par une calculette.
        /// </summary>
        private void vCal_Click(object sender, EventArgs e)
        {
            CalCulCoef CalCulCoef = new CalCulCoef();
            CalCulCoef.ApresParentReactive += delegate(object sender2, EventArgs e2)
            {
                // Only an OK result changes the coefficient and the stored inputs; any other
                // result leaves both as they were.
                if (CalCulCoef.DialogResult == DialogResult.OK)
                {
                    schemaNumUpDownCoef.Value = CalCulCoef.Coef;
                    _Values = CalCulCoef.GetValues(ref _TagValues);
                }
            };
            // The first opening passes null, because _Values starts unset.
            CalCulCoef.SetValues(_Values);
            CalCulCoef.ShowOwned(FindForm());
        }

        #endregion

        #region Gestion des transferts liés

        private void buttonAddTransfert_Click(object sender, EventArgs e)
        {
            // The selection window receives the current type, and the chosen no_enttra is added
            // only if it is not already in the list.
            SelectionTransfert selectTransfert = new SelectionTransfert((OpTra)vComboBoxTypeTra.SelectedItem);
            selectTransfert.ApresParentReactive += delegate(object sender2, EventArgs e2)
            {
                if(selectTransfert.DialogResult == DialogResult.OK)
                {
                    if(!_DatasTra._NoEnteteTraSelected.Contains(selectTransfert.No_EntTra))
                    {
                        _DatasTra._NoEnteteTraSelected.Add(selectTransfert.No_EntTra);

                        UpdateListeTransferts();
                    }
                }
            };
            selectTransfert.ShowOwned(FindForm());
        }

        private void UpdateListeTransferts()
        {
            // With no links an IN clause would be empty, so the designer's -1 filter is used
            // instead; otherwise StringSQL.GenerationIN turns the list into the IN body.
            if (_DatasTra._NoEnteteTraSelected.Count == 0)
                browseTransfertsLies.SqlAddWhere = string.Format("e.no_enttra = -1");
            else
                browseTransfertsLies.SqlAddWhere = string.Format("e.no_enttra IN ({0})",
                    StringSQL.GenerationIN(_DatasTra._NoEnteteTraSelected));

            // Regenerates the browse with the new filter.
            browseTransfertsLies.GeneListe();
        }

        private void buttonRemoveTransfert_Click(object sender, EventArgs e)
        {
            // Reads e.no_enttra, the browse's SqlChampDeReference, for the selected row; an id
            // that is not in the working list is ignored.
            string No_EntTra = (string)browseTransfertsLies.GetChampDeReference(browseTransfertsLies.Selected);
            if(_DatasTra._NoEnteteTraSelected.Contains(No_EntTra))
            {
                _DatasTra._NoEnteteTraSelected.Remove(No_EntTra);
                UpdateListeTransferts();
            }
        }

        #endregion

        #region IRecord Membres

        /// <summary>
        /// Builds one delete instruction per reference, pairing reference[i] with Quarantaine[i],
        /// so Quarantaine needs at least as many items. Loaded add-ons implementing
        /// IRecordInstructionsPlugin may add to the batch before it is sent in one call with
        /// No_Magasins; a reply other than OK throws RepException.
        /// </summary>
        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            RepGestionBase.Replication.Instructions insts = new RepGestionBase.Replication.Instructions();

            for (int i = 0; i < reference.Length; i++)
            {
                insts.Add(InstructionsDelete(Convert.ToString(reference[i]), Convert.ToString(Quarantaine[i])));
            }

            //Plugins
            foreach (object addon in GetWindow().LoadedAddons)
            {
                if (addon is IRecordInstructionsPlugin)
                    (addon as IRecordInstructionsPlugin).OnInstructionsDelete(this, DeleteTraitment, reference, insts);
            }

            RepClient.RepMessage Message = SGBDM.SendToReplicateur(DeleteTraitment, insts, No_Magasins);
            if (Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK) throw new RepGestionBase.RepException(Message);
        }

        /// <summary>
        /// Called once per reference by DeletingData; the instruction comes from Delete.EntTraBar.
        /// </summary>
        public RepGestionBase.Replication.Instruction InstructionsDelete(string reference, string Quarantaine)
        {
            return Delete.EntTraBar(reference,Quarantaine);
        }

        #endregion
    }
}
