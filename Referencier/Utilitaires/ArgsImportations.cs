/*
 * Edits the settings of a scheduled import job and turns them into XML and back. LoadFromString
 * deserializes a CronArgsImportation into the controls and builds one check-list row per import
 * type. Choosing a referencier starts a background query whose results filter the brand picker and
 * drive _ControlAffichage, which enables or disables fields based on the checked import types.
 * SaveToString validates the controls and writes them back into the same _OptionImport object.
 * LoadFromString must run before SaveToString or the check-box handler, because both dereference
 * _OptionImport without a null check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MelnoBex;
using Listes;
using TemplateObjet;
using TemplateRecord;
using logger;

using LoadResources;
using AvTextBox;
using LienSGBDM.UIs;
using AvControl;
using ObnoTor;
using IOLicence;
using DalvaFen;
using System.IO;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using CronDesigner.LocalControls;
using mellaNia.Common;
using mellaNia.TacheCron;

namespace Referencier.Utilitaires
{
    public partial class ArgsImportations : VUserControl, ICronConfControl
    {
        /// <summary>
        /// The job settings being edited, created by LoadFromString and changed in place by the
        /// check-box handler and SaveToString.
        /// </summary>
        private CronArgsImportation _OptionImport = null;
        private VCtrlHotSpot _VCtrlHotSpot1 = null;
        /// <summary>
        /// Import options of the chosen referencier, read from its stored XML; until a referencier
        /// query completes it stays null and _ControlAffichage does nothing.
        /// </summary>
        private mellaNia.Common.OptionImp _OptionImp = null;
        /// <summary>
        /// Number of brands linked to the referencier's supplier; when it is 1 the brand is chosen
        /// automatically and the picker is disabled.
        /// </summary>
        int _NombreMarque = 0;
        string _MarqueSiUnique = "";
        string _No_Fournisseur = "";

        public ArgsImportations()
        {
            InitializeComponent();
            // Limits the combo boxes to the listed enum values, and defaults the coefficient to 1
            // so a new job passes the zero check in SaveToString.
            avTypeCde.Filter(TypeCde.CdeAchat, TypeCde.CdeVente);
            vCoef_PaCde.Value = 1;
            avOptra.Filter(OpTra.OPImpCentr1, OpTra.OPImpCentr2, OpTra.Base);
            
        }

        public void LoadFromString(string XML)
        {
            //==================================================
            // Chargement scénario
            _OptionImport = SerializableXml<CronArgsImportation>.LoadFromXML(XML);
            // Invalid or empty XML falls back to default settings instead of a null object.
            if (_OptionImport == null)
                _OptionImport = new CronArgsImportation();

            vNameFiles.Text = _OptionImport.NameFiles;
            this.ftpConfigurator1.URL = _OptionImport.URL;
            this.vSupFile.Checked = _OptionImport.DeleteServeur;
            this.vArchive.Checked = _OptionImport.Archive;
            this.avReferencier.Choix = _OptionImport.No_Param_Referencier;
            this.avMarque.Choix = _OptionImport.No_Marque;
            this.avSaison.Choix = _OptionImport.No_Saison;
            this.avMagasinRec.Choix = _OptionImport.No_Magasin;
            this.vCoef_PaCde.Value  = _OptionImport.Coef_Pa;
            this.avTypeCde.SelectedItem = _OptionImport.TypeCde;
            this.avMultiMagModele.LoadListMags(_OptionImport.ListMagasin);
            // The multi-store grid may not exist yet, so the store list is loaded again once the
            // grid is generated; the handler then unsubscribes itself so this happens once.
            this.avMultiMagModele.BrowseGenerated += avMultiMagModele_BrowseGenerated;
            // Paths are stored with forward slashes and shown with backslashes, e.g. "a/b" is
            // shown as "a\b"; SaveToString reverses this.
            this.avRepertoire1.Repertoire = _OptionImport.CheminArchive.Replace('/', '\\');
            this.avRechSousFamille.Choix = _OptionImport.No_Sous_Famille;
            this.avVendeur.Choix = _OptionImport.No_Vendeur;
            this.vCheckVente.Checked = _OptionImport.ForceMaj;
            this.vSansModifStock.Checked = _OptionImport.SansModifStock;
            this.vCheckModif.Checked = _OptionImport.UpdateExistant;
            this.vCheckMonnaies.Checked = _OptionImport.ForcerMonnaies;
            this.avRechMonnaies.Choix = _OptionImport.No_Monnaies;
            this.avMagasinE.Choix = _OptionImport.No_MagasinE;
            this.avMagasinR.Choix = _OptionImport.No_MagasinR;
            this.avOptra.SelectedItem = _OptionImport.OpTra;
            //importation explicite du fichier possible !
            Dictionary<TImp, string> dicFile = new Dictionary<TImp, string>();
            // Maps each saved import type to its file type; a TImp saved twice would make Add
            // throw.
            foreach (CronArgsImportation.ImportFile item in _OptionImport.TypeFileImport)
            {
                var tmpitem = item;
                dicFile.Add(tmpitem.TImp, tmpitem.TypeFile);
            }
            List<CronArgsImportation.ImportFile> list = new List<CronArgsImportation.ImportFile>();
            // Builds one row for every TImp value except Aucun, in Enum.GetValues order, restoring
            // the saved file type where one exists and leaving it unset otherwise.
            foreach (TImp item in System.Enum.GetValues(typeof(TImp)))
            {

                if (item == TImp.Aucun)
                    continue;
                CronArgsImportation.ImportFile _CronArgsImportation = new CronArgsImportation.ImportFile();
                _CronArgsImportation.TImp = item;
                if (dicFile.ContainsKey(item))
                    _CronArgsImportation.TypeFile = dicFile[item];
                list.Add(_CronArgsImportation);
            }
            this.bType.Liste = list;
            this.bType.GeneListeNonThread();

            foreach (BListViewItem item in this.bType.Items)
            {
                // The data slot just past the visible columns holds the ImportFile the row was
                // built from.
                TImp itemImport = ((CronArgsImportation.ImportFile)(item.data[this.bType.Columns.Count].donnee)).TImp;
                // TypeImportations is a flag set, so a non-zero AND means this type was part of
                // the saved selection.
                if ((_OptionImport.TypeImportations & itemImport) != 0)
                {
                    // When the licence reports this option, the external order import is shown
                    // unchecked even if it was saved as selected.
                    if((itemImport == TImp.Import_Commande_Externe) && LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.BO_modifier_CDE))
                        item.data[0].Check = CheckState.Unchecked;
                    else
                        item.data[0].Check = CheckState.Checked;
                }
                else
                    item.data[0].Check = CheckState.Unchecked;
            }
        }

        private void avMultiMagModele_BrowseGenerated(object sender, EventArgs e)
        {
            this.avMultiMagModele.LoadListMags(_OptionImport.ListMagasin);
            this.avMultiMagModele.BrowseGenerated -= avMultiMagModele_BrowseGenerated;
        }

     

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            // Clears any marker left from an earlier save attempt before validating again.
            if (_VCtrlHotSpot1 != null)
                _VCtrlHotSpot1.Close();
            _VCtrlHotSpot1 = null;
            // Every check below runs even after one fails, so several invalid controls can be
            // flagged in a single attempt.
            bool AEmpecher = false;
            if (avMarque.Enabled && !avMarque.CheckMustExist(true))
                AEmpecher = true;
            if (!avReferencier.CheckMustExist(true))
                AEmpecher = true;
            // Unlike the CheckMustExist calls, a true result from ControlSaisie blocks the save.
            if (this.avMultiMagModele.Enabled && avMultiMagModele.ControlSaisie(true))
            {
                AEmpecher = true;
            }
            if (avSaison.Enabled && !avSaison.CheckMustExist(true))
                AEmpecher = true;
            if (avMagasinRec.Enabled && !avMagasinRec.CheckMustExist(true))
                AEmpecher = true;
            // A zero purchase-price coefficient is rejected.
            if (this.vCoef_PaCde.Value == 0)
            {
                new VCtrlHotSpot(this.vCoef_PaCde, TypeHotSpot.Erreur.CUSTOM | TypeHotSpot.Erreur.Hors_Norme);
                AEmpecher = true;
            }
            if (this.vArchive.Checked && this.avRepertoire1.Repertoire == "")
            {
                new VCtrlHotSpot(this.avRepertoire1, TypeHotSpot.Erreur.CUSTOM | TypeHotSpot.Erreur.Hors_Norme);
                AEmpecher = true;
            }
            else if (this.vArchive.Checked )
            {
                // The DirectoryInfo constructor throws on a malformed path; the catch turns that
                // into an invalid-choice marker instead of an exception.
                DirectoryInfo value;
                try
                {
                    value = new DirectoryInfo(this.avRepertoire1.Repertoire);
                }
                catch
                {
                    new VCtrlHotSpot(this.avRepertoire1, TypeHotSpot.Erreur.CHOIX_INVALIDE);
                    AEmpecher = true;
                }
            }
            // Seller and sub-family are required only when the Vente row is checked; the loop
            // stops at the first such row.
            foreach (BListViewItem item in this.bType.Items)
            {
                if (item.data[0].Check == CheckState.Checked && ((CronArgsImportation.ImportFile)(item.data[this.bType.Columns.Count].donnee)).TImp == TImp.Vente)
                {
                    if(!avVendeur.CheckMustExist(true))
                        AEmpecher = true;
                    if (!avRechSousFamille.CheckMustExist(true))
                        AEmpecher = true;
                    break;
                }
            }
            if (this.vCheckMonnaies.Checked)
                if (!avRechMonnaies.CheckMustExist(true))
                    AEmpecher = true;
            // An empty string tells the caller the save failed; nothing has been written to
            // _OptionImport yet.
            if (AEmpecher)
                return "";
            _OptionImport.NameFiles = vNameFiles.Text;
            _OptionImport.URL = this.ftpConfigurator1.URL;
            _OptionImport.DeleteServeur = this.vSupFile.Checked;
            _OptionImport.Archive = this.vArchive.Checked;
            _OptionImport.No_Param_Referencier = this.avReferencier.Choix;
            _OptionImport.No_Marque = this.avMarque.Choix;
            _OptionImport.No_Saison = this.avSaison.Choix;
            _OptionImport.No_Magasin = this.avMagasinRec.Choix;
            _OptionImport.Coef_Pa = vCoef_PaCde.Value;
            _OptionImport.TypeCde = (TypeCde)this.avTypeCde.SelectedItem;
            _OptionImport.ListMagasin = this.avMultiMagModele.GetListMags();
            _OptionImport.CheminArchive = this.avRepertoire1.Repertoire.Replace('\\', '/');
            _OptionImport.No_Sous_Famille = this.avRechSousFamille.Choix;
            _OptionImport.No_Vendeur = this.avVendeur.Choix;
            _OptionImport.ForceMaj = this.vCheckVente.Checked;
            _OptionImport.SansModifStock = this.vSansModifStock.Checked;
            _OptionImport.UpdateExistant = this.vCheckModif.Checked;
            _OptionImport.ForcerMonnaies = this.vCheckMonnaies.Checked;
            _OptionImport.No_Monnaies = this.avRechMonnaies.Choix;
            _OptionImport.No_MagasinE = this.avMagasinE.Choix;
            _OptionImport.No_MagasinR = this.avMagasinR.Choix;
            _OptionImport.OpTra = (OpTra)this.avOptra.SelectedItem;
            // Both the flag set and the file list are rebuilt from the rows rather than merged
            // with earlier values.
            _OptionImport.TypeImportations = TImp.Aucun;
            _OptionImport.TypeFileImport.Clear();
            
            foreach (BListViewItem item in this.bType.Items)
            {
                if (item.data[0].Check == CheckState.Checked)
                    _OptionImport.TypeImportations |= ((CronArgsImportation.ImportFile)(item.data[this.bType.Columns.Count].donnee)).TImp;
                // Every row's ImportFile is kept, checked or not, so a file type typed for an
                // unchecked import survives the save.
                _OptionImport.TypeFileImport.Add((CronArgsImportation.ImportFile)(item.data[this.bType.Columns.Count].donnee));
            }

            return _OptionImport.ToXml();
        }

        private void bType_ValideEdit(object sender, EventArgsEdit e)
        {
            // Writes the edited value straight into the row's ImportFile object; SaveToString
            // later stores that same object, so the edit persists.
            CronArgsImportation.ImportFile _ImportFile = (CronArgsImportation.ImportFile)(this.bType.Items[e.Ligne].data[this.bType.Columns.Count].donnee);
            _ImportFile.TypeFile = (string)this.bType.ControlSaisies[0].Donnee;

        }

        private void avReferencier_DataValidated(object sender, EventArgs e)
        {
            DesignProgress.Traitment Trait = new DesignProgress.Traitment();
            Trait.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(Traitement_TraitmentComplete);
            Trait.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(Traitement_TraitmentProc);
            // Runs the referencier lookup in the background; the chosen code is passed as context
            // data and read back as ContextDatas[0] in Traitement_TraitmentProc.
            Trait.BeginExecute(this.FindForm(), avReferencier.Choix);
        }

        void Traitement_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            string NoParam = (string)Source.ContextDatas[0];
            // Returns the referencier's option XML, the count of brands linked to its supplier,
            // the smallest brand number and the supplier number; with the LEFT JOIN a supplier
            // without brands gives a count of 0 and a null minimum. Quotes in the code are doubled
            // before it is put into the SQL.
            SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, string.Format("SELECT pr.donneexml, count(m.no_marque), min(m.no_marque), pr.no_fournisseur FROM param_referencier AS pr LEFT JOIN lienfourmarque AS m ON(m.no_fournisseur  = pr.no_fournisseur )  WHERE pr.no_param_referencier = '{0}' GROUP BY pr.donneexml, pr.no_fournisseur", (NoParam ?? "").Replace("'", "''")));
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
            reader.Execute(Source);
            // Passes the reader's result to the Traitment so the completion handler finds it in
            // ContextReturnDatas.
            Source.ContextReturnData = reader.ContextReturnData;
        }

        void Traitement_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error nothing is updated and the fields keep their previous state.
            if (Error == null)
            {
                this._OptionImp = (mellaNia.Common.OptionImp)Source.ContextReturnDatas[0];
                this._NombreMarque = (int)Source.ContextReturnDatas[1];
                this._MarqueSiUnique = (string)Source.ContextReturnDatas[2];
                this._No_Fournisseur = (string)Source.ContextReturnDatas[3];
                // Restricts the brand picker to brands linked to the referencier's supplier.
                avMarque.Filtre = this._No_Fournisseur;
                avMarque.SQLAddCondition = string.Format("AND lfm.no_fournisseur = '{0}'", (this._No_Fournisseur ?? "").Replace("'", "''"));
                // One brand, e.g. count 1 with minimum "M1", is selected automatically; otherwise
                // the saved brand is restored, or the picker is cleared if none was saved.
                if (this._NombreMarque == 1)
                {
                    avMarque.Choix = _MarqueSiUnique;
                }
                else
                    if (this._OptionImport.No_Marque == "")
                        avMarque.ResetObject();
                    else
                        avMarque.Choix = this._OptionImport.No_Marque;
                this._ControlAffichage();
            }
        }

        void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Only the first row is read; no row at all raises an error.
            if (SqlDataResult.DataReader.Read())
            {
                mellaNia.Common.OptionImp Option = SerializableXml<mellaNia.Common.OptionImp>.LoadFromXML(SqlDataResult.DataReader.GetString(0));
                // The result is set before the null check, so an unreadable XML still raises the
                // error after the other values are stored.
                Reader.ContextReturnData = new object[] { Option, SqlDataResult.DataReader.GetInt32(1), SqlDataResult.DataReader.IsDBNull(2) ? "" : SqlDataResult.DataReader.GetString(2), SqlDataResult.DataReader.GetString(3) };
                if (Option == null)
                    throw new UEG_Exception(16777322);
            }
            else
            {
                throw new UEG_Exception(16777320);
            }
        }

        private void _ControlAffichage()
        {
            if (this._OptionImp == null)
                return;
            mellaNia.Common.InfoImportation Info = null;

            Info = _OptionImp[mellaNia.Common.TImp.Modele];
            // Season is editable only when the model import is checked and the referencier's model
            // options do not already supply a season.
            if ((!(Info[mellaNia.Common.ChampDImportation.Saison].Actif)) && ((this._OptionImport.TypeImportations & TImp.Modele) == TImp.Modele))
                avSaison.Enabled = true;
            else
                avSaison.Enabled = false;
            if ((!(Info[mellaNia.Common.ChampDImportation.Marque].Actif)) && (this._NombreMarque != 1) && ((this._OptionImport.TypeImportations & TImp.Modele) == TImp.Modele))
                avMarque.Enabled = true;
            else
                avMarque.Enabled = false;
            // Counts checked model and traceability imports whose options lack a model code; any
            // such import enables the multi-store selection.
            int CountWarning = 0;
            if ((Info[mellaNia.Common.ChampDImportation.Code_modele].Actif) || ((this._OptionImport.TypeImportations & TImp.Modele) != TImp.Modele))
            {
            }
            else
                CountWarning++;
            // Counts checked order, price-change and inventory imports whose options lack a model
            // code; any such import enables the default store.
            int CountMagasin = 0;
            Info = _OptionImp[mellaNia.Common.TImp.Commande];
            if ((Info[mellaNia.Common.ChampDImportation.Code_modele].Actif) || ((this._OptionImport.TypeImportations & TImp.Commande) != TImp.Commande))
            {
            }
            else
                CountMagasin++;

            if ((this._OptionImport.TypeImportations & TImp.Commande) != TImp.Commande)
            {
                avTypeCde.Enabled = false;
            }
            else
            {
                avTypeCde.Enabled = true;
            }

            Info = _OptionImp[mellaNia.Common.TImp.ChangementPrix];
            if ((Info[mellaNia.Common.ChampDImportation.Code_modele].Actif) || ((this._OptionImport.TypeImportations & TImp.ChangementPrix) != TImp.ChangementPrix))
            {
            }
            else
                CountMagasin++;
            
            Info = _OptionImp[mellaNia.Common.TImp.Inventaire];
            if ((Info[mellaNia.Common.ChampDImportation.Code_modele].Actif) || ((this._OptionImport.TypeImportations & TImp.Inventaire) != TImp.Inventaire))
            {
            }
            else
                CountMagasin++;
            avMagasinRec.Enabled = !(CountMagasin == 0);
            // Enabled when inventory, price change or order import is checked; e.g. with only
            // Vente checked both inner tests are true, the negation is false and the order test is
            // false, so the coefficient is disabled.
            this.vCoef_PaCde.Enabled = !( ((this._OptionImport.TypeImportations & TImp.Inventaire) != TImp.Inventaire)
                && ((this._OptionImport.TypeImportations & TImp.ChangementPrix) != TImp.ChangementPrix))
                || ((this._OptionImport.TypeImportations & TImp.Commande)==TImp.Commande);
            
            // Sender and receiver stores read their field flags from the Modele (référenciel)
            // options, but are enabled by the warehouse transfer import.
            Info = _OptionImp[mellaNia.Common.TImp.Modele];
            if ((!(Info[mellaNia.Common.ChampDImportation.MagasinE].Actif)) && ((this._OptionImport.TypeImportations & TImp.Transfert) == TImp.Transfert))
                avMagasinE.Enabled = true;
            else
                avMagasinE.Enabled = false;
            if ((!(Info[mellaNia.Common.ChampDImportation.MagasinR].Actif)) && ((this._OptionImport.TypeImportations & TImp.Transfert) == TImp.Transfert))
                avMagasinR.Enabled = true;
            else
                avMagasinR.Enabled = false;
            // The transfer type is editable only when the transfer import is checked.
            if ((this._OptionImport.TypeImportations & TImp.Transfert) == TImp.Transfert)
                avOptra.Enabled = true;
            else
                avOptra.Enabled = false;

            Info = _OptionImp[mellaNia.Common.TImp.Import_Tracabilite];
            if ((Info[mellaNia.Common.ChampDImportation.Code_modele].Actif) || ((this._OptionImport.TypeImportations & TImp.Import_Tracabilite) != TImp.Import_Tracabilite))
            {
            }
            else
                CountWarning++;

            avMultiMagModele.Enabled = !(CountWarning == 0);
        }


        private void bType_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            // When the licence reports this option, checking the external order import is undone
            // with a message.
            bool HaveOptionServeurWeb = true;
            if (LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.BO_modifier_CDE))
                HaveOptionServeurWeb = false;
            foreach (BListViewItem item in e.Items)
            {
                TImp itemImport = ((CronArgsImportation.ImportFile)(item.data[this.bType.Columns.Count].donnee)).TImp;
                if ((itemImport == TImp.Import_Commande_Externe) && !HaveOptionServeurWeb)
                {
                    item.data[0].Check = CheckState.Unchecked;
                    MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Ce module est disponible sur option, si vous souhaitez utiliser ce module contactez votre revendeur."), LoadResources.LoadPack.Translate("Option indisponible"));
                }
            }
            // Recomputes the selection from all rows, not just the changed ones, so it also picks
            // up rows unchecked above.
            this._OptionImport.TypeImportations = TImp.Aucun;
            foreach (BListViewItem item in this.bType.Items)
            {
                if (item.data[0].Check == CheckState.Checked)
                {

                    this._OptionImport.TypeImportations |= ((CronArgsImportation.ImportFile)(item.data[this.bType.Columns.Count].donnee)).TImp;
                }
            }

            this._ControlAffichage();

        }

        private void vArchive_CheckedChanged(object sender, EventArgs e)
        {
            // The archive folder can be edited only while archiving is on.
            this.avRepertoire1.Enabled = this.vArchive.Checked;
        }

        private void vCheckMonnaies_CheckedChanged(object sender, EventArgs e)
        {
            // The currency choice can be edited only while forced currencies is checked.
            this.avRechMonnaies.Enabled = this.vCheckMonnaies.Checked;
        }
    }
}
