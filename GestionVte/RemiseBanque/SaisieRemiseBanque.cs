/*
 * Lets the user pick a date range, one or more shops and the payment kinds (cheques, credit
 * cards), then lists the matching payment lines whose remisebanque record has no
 * no_entremisebanque. The user ticks and edits those lines in browse1, which keeps running card
 * and cheque totals. Loading runs in the background: ReadReglement starts a Traitment,
 * reader_DatasTraitment turns rows into DonneeBanque objects, and Traitment_TraitmentComplete
 * hands them to browse1. Saving goes through Sauvegarde, which sends insert or update instructions
 * for modified rows, then queries the remisebanque numbers. The completion handler passed to
 * Sauvegarde decides what follows: re-read, reload, or open a ParamRemiseBanqueModif window.
 */
namespace GestionVte.RemiseBanque
{
    using AvControl;
    using ObnoTor;
    using DesignProgress;
    using InfosReaders;
    using LienSGBDM;
    using Listes;
    using LoadResources;
    using Parametre;
    using RepClient;
    using DalvaFen;
    using RepGestionBase.Replication;
    using RepGestionSQL;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;
    using TemplateObjet;
    using MelnoBex;
    using MelnoBex.Templates;

    /// <summary>
    /// Form for preparing a bank deposit. Its state lives in browse1 (the rows and their Modif
    /// flags) and in the two running totals below.
    /// </summary>
    public class SaisieRemiseBanque : VForm
    {
        private VButtonTemplate vAnnuler;
        private VButtonTemplate vOk;
        private AvDate avDateFin;
        private AvDate avDatedebut;
        private VRetractGroup2 vRetractGroup21;
        private VPanel vPanel1;
        private VLabel vLabel2;
        private VLabel vLabel1;
        private BRemiseBanque browse1;
        private VCheckBox vCheckCarte;
        private VCheckBox vCheckCheque;
        private AvMultiMag avMultiMag1;
        private VCheckBox vCheckAuto;
        private VButton vAppliquer;
        private VLabel vCarte;
        private VLabel vCheque;
        /// <summary>
        /// Sum of checked rows whose type is not Carte, so deferred cheques (CD) are counted here
        /// too. It is kept up to date by _CalculTotal.
        /// </summary>
        private decimal _TotalCheque = 0M;
        private decimal _TotalCarte = 0M;
        /// <summary>
        /// Currency symbol used by both total labels. It is replaced by the first selected shop's
        /// symbol each time CheckData succeeds.
        /// </summary>
        private string _Symbole = "€";
        private IContainer components = null;

        public SaisieRemiseBanque()
        {
            this.InitializeComponent();
            // Shows both totals as zero before any list has been read.
            this._AfficheTotal();
        }

        private void _AfficheTotal()
        {
            // Works on a clone because the clone is writable, so changing its currency symbol
            // leaves LoadPack.CurrentCulture untouched.
            System.Globalization.CultureInfo culture = (System.Globalization.CultureInfo)LoadPack.CurrentCulture.Clone();
            culture.NumberFormat.CurrencySymbol = this._Symbole;
            // The {0:c} format takes the clone's symbol, so 12.5 with "€" prints as a currency
            // amount carrying "€" in the culture's own layout.
            this.vCarte.Text = LoadPack.StringFormat(culture.NumberFormat, "Total cartes : {0:c}", this._TotalCarte);
            this.vCheque.Text = LoadPack.StringFormat(culture.NumberFormat, "Total chèques : {0:c}", this._TotalCheque);
        }

        /// <summary>
        /// Re-reads the list only when "Recherche automatique" is ticked. Test is false, so unsaved
        /// edits trigger a save prompt first, and enregistrement_TraitmentCompleteReLoad then
        /// refreshes or clears the list.
        /// </summary>
        private void _Autolecture()
        {
            if (this.vCheckAuto.Checked)
            {
                this.Sauvegarde(false, new Traitment.TraitmentCompleteEventHandler(this.enregistrement_TraitmentCompleteReLoad));
            }
        }

        /// <summary>
        /// With Total true, only checked items are added, and the caller must zero both totals
        /// first. With Total false, each item is one that was just toggled: checked adds its
        /// amount, unchecked subtracts it. For example, a card total of 100 becomes 70 when a 30
        /// card row is unticked.
        /// </summary>
        private void _CalculTotal(IEnumerable Items, bool Total)
        {
            foreach (BListViewItem item in Items)
            {
                DonneeBanque data = this.browse1.GetChampDeReference(item);
                if (item.data[0].Check == CheckState.Checked)
                {
                    if (data.Type == TypeDonneeBanque.Carte)
                    {
                        this._TotalCarte += data.Montant;
                    }
                    else
                    {
                        this._TotalCheque += data.Montant;
                    }
                }
                else if (!Total)
                {
                    if (data.Type == TypeDonneeBanque.Carte)
                    {
                        this._TotalCarte -= data.Montant;
                    }
                    else
                    {
                        this._TotalCheque -= data.Montant;
                    }
                }
            }
            this._AfficheTotal();
        }

        /// <summary>
        /// Returns true when the criteria are invalid: the start date is after the end date, or the
        /// shop selection fails its own control. Message decides whether the error is shown to the
        /// user. On success, the symbol comes from the first selected shop only.
        /// </summary>
        private bool CheckData(bool Message)
        {
            bool flag = false;
            if (this.avDatedebut.Date > this.avDateFin.Date)
            {
                flag = true;
                if (Message)
                {
                    new VCtrlHotSpot(this.avDatedebut, 0x9000001);
                }
            }
            // ControlSaisie returning true is treated as an error here, the same sense as flag.
            if (this.avMultiMag1.ControlSaisie(true, Message, ""))
            {
                flag = true;
            }
            if (!flag)
            {
                // Reached only when the shop control passed, which is the case where the first
                // list entry is read.
                string noMagasin = this.avMultiMag1.GetListMags()[0];
                this._Symbole = SGBDM.Magasins.GetByNo(noMagasin).Monnaie.Symbole;
                this._AfficheTotal();
            }
            return flag;
        }

        protected override bool ContainHasBeenModified()
        {
            return this.browse1.Modif;
        }

        /// <summary>
        /// Completion handler for Appliquer. After a successful save it clears the modified flag
        /// and re-reads the list. On error, the list and its flag are left as they were.
        /// </summary>
        private void enregistrement_TraitmentCompleteAppliquation(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                this.browse1.Modif = false;
                this.ReadReglement();
            }
        }

        /// <summary>
        /// Completion handler for automatic re-reads. Message is false, so no hotspot appears while
        /// the user is still typing criteria. Invalid criteria empty the list instead of running a
        /// query.
        /// </summary>
        private void enregistrement_TraitmentCompleteReLoad(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Cleared even when the user declined to save, so any edits not written are
                // dropped by the re-read.
                this.browse1.Modif = false;
                if (!this.CheckData(false))
                {
                    this.ReadReglement();
                }
                else
                {
                    this.browse1.Items.Clear();
                    this.browse1.Invalidate();
                }
            }
        }

        /// <summary>
        /// Completion handler for Valider. If at least one row is checked, it opens a
        /// ParamRemiseBanqueModif window fed with the remisebanque numbers returned by the query;
        /// otherwise it closes the form.
        /// </summary>
        private void enregistrement_TraitmentCompleteValider(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                this.browse1.Modif = false;
                int num = 0;
                lock (this.browse1)
                {
                    // Only needs to know whether any row is checked, so the loop stops at the
                    // first one found.
                    for (int i = 0; i < this.browse1.Items.Count; i++)
                    {
                        if (this.browse1.Items[i].data[0].Check == CheckState.Checked)
                        {
                            num++;
                            break;
                        }
                    }
                }
                if (num > 0)
                {
                    ParamRemiseBanqueModif record = new ParamRemiseBanqueModif();
                    VForm form = record.CreateRecordWindow(base.FindForm());
                    form.Owner = base.FindForm();
                    // When that window reactivates this form with an OK result,
                    // Window_ApresParentReactive kills this form.
                    form.ApresParentReactive += new EventHandler(this.Window_ApresParentReactive);
                    // Source.ContextReturnData holds the List<string> of numbers built by
                    // readno_DatasTraitment.
                    record.SetBrowseContext(Source.ContextReturnData);
                    record.LoadData("", false);
                }
                else
                {
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Background part of every save. ContextDatas[0] holds the Instructions and
        /// ContextDatas[1] holds the number query. An empty Instructions set skips the replicator
        /// call and runs only the query.
        /// </summary>
        private void enregistrement_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            Instructions instr = (Instructions) Source.ContextDatas[0];
            if (instr.Count > 0)
            {
                RepMessage message = SGBDM.SendToReplicateur(Source, instr);
                if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                {
                    // A non-OK answer aborts here, before the query runs. The exception reaches
                    // the completion handler as Error, so its follow-up work is skipped.
                    throw new RepGestionBase.RepException(message);
                }
            }
            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, (string) Source.ContextDatas[1]);
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.readno_DatasTraitment);
            reader.Execute(Source, new object[0]);
            Source.ContextReturnData = reader.ContextReturnData;
        }

        /// <summary>
        /// Builds one instruction per row whose Modif flag is set. A row with no remise number (""
        /// or "0") becomes an insert that also carries no_modreg and montant. Any other row becomes
        /// an update keyed by No_RemiseBanque, without those two fields.
        /// </summary>
        private Instructions InstructionWrite()
        {
            Instructions instr = new Instructions();
            Instruction instruction;
            Fields fields;
            lock (this.browse1)
            {
                foreach (DonneeBanque banque in this.browse1.Liste)
                {
                    if (banque.Modif)
                    {
                        instruction = null;
                        fields = new Fields();
                        fields.Add(new Field("date_vte", banque.Date_Vte));
                        // An empty or "0" number counts as absent, and the "%nil%" marker is
                        // written in its place. The same rule applies to no_membre below.
                        if ((banque.No_Banque != "") && (banque.No_Banque != "0"))
                        {
                            fields.Add(new Field("no_banque", banque.No_Banque));
                        }
                        else
                        {
                            fields.Add(new Field("no_banque", "%nil%"));
                        }
                        if ((banque.No_Membre != "") && (banque.No_Membre != "0"))
                        {
                            fields.Add(new Field("no_membre", banque.No_Membre));
                        }
                        else
                        {
                            fields.Add(new Field("no_membre", "%nil%"));
                        }
                        fields.Add(new Field("nom", banque.Nom));
                        fields.Add(new Field("prenom", banque.Prenom));
                        fields.Add(new Field("banque", banque.NomBanque));
                        fields.Add(new Field("note", banque.Note));
                        fields.Add(new Field("notedit", banque.NotEdit));
                        // Always written as "%nil%", for both inserts and updates.
                        fields.Add(new Field("no_entremisebanque", "%nil%"));
                        if ((banque.No_RemiseBanque == "") || (banque.No_RemiseBanque == "0"))
                        {
                            fields.Add(new Field("no_modreg", banque.No_ModReg));
                            fields.Add(new Field("montant", banque.Montant));
                            instruction = new InstructionInsert("remisebanque", fields);
                        }
                        else
                        {
                            instruction = new InstructionUpdate("remisebanque", fields, banque.No_RemiseBanque);
                        }
                        instr.Add(instruction);
                    }
                }
            }
            return instr;
        }

        /// <summary>
        /// Collects column 0 of every row as a string. CancelCheck on each row lets the running
        /// Traitment be cancelled part-way through a long result.
        /// </summary>
        private void readno_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<string> list = new List<string>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                list.Add(SqlDataResult.DataReader.GetString(0));
            }
            Reader.ContextReturnData = list;
        }

        /// <summary>
        /// Column ordinals follow the SELECT list built in ReadReglement: 0 to 16 in order, and
        /// 0x11 (17) is mr.date_dif. Any change to that query must keep these positions in step.
        /// </summary>
        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<DonneeBanque> list = new List<DonneeBanque>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                DonneeBanque item = new DonneeBanque {
                    Date_Vte = SqlDataResult.DataReader.GetDateTime(0),
                    NomBanque = SqlDataResult.DataReader.GetString(1),
                    No_Banque = SqlDataResult.DataReader.GetString(2),
                    Nom = SqlDataResult.DataReader.GetString(3),
                    Prenom = SqlDataResult.DataReader.GetString(4),
                    No_Membre = SqlDataResult.DataReader.GetString(5),
                    Montant = SqlDataResult.DataReader.GetDecimal(6),
                    Note = SqlDataResult.DataReader.GetString(7).ToLower(),
                    No_ModReg = SqlDataResult.DataReader.GetString(8),
                    No_RemiseBanque = SqlDataResult.DataReader.GetString(9)
                };
                // Masks r.flag with Type_Reglement. The Cheque kind is then split on the Date bit:
                // with the bit set it becomes CD with its deferred date, and without it a plain
                // Cheque. Every other kind becomes Carte.
                if ((SqlDataResult.DataReader.GetInt32(10) & (long)ComportementReglement.Type_Reglement) == (long)ComportementReglement.Cheque)
                {
                    if ((SqlDataResult.DataReader.GetInt32(10) & (long)ComportementReglement.Date) == (long)ComportementReglement.Date)
                    {
                        item.Type = TypeDonneeBanque.CD;
                        item.DateDif = SqlDataResult.DataReader.GetDateTime(0x11);
                    }
                    else
                    {
                        item.Type = TypeDonneeBanque.Cheque;
                    }
                }
                else
                {
                    item.Type = TypeDonneeBanque.Carte;
                }
                item.Symbole = SqlDataResult.DataReader.GetString(11);
                item.Code_magasin = SqlDataResult.DataReader.GetInt32(12);
                item.NomMagasin = SqlDataResult.DataReader.GetString(13);
                item.Ville = SqlDataResult.DataReader.GetString(14);
                item.NomSociete = SqlDataResult.DataReader.GetString(15);
                item.NotEdit = SqlDataResult.DataReader.GetBoolean(0x10);
                list.Add(item);
            }
            // Wrapped in an object array because Traitment_TraitmentComplete reads the list from
            // ContextReturnDatas[0].
            Reader.ContextReturnData = new object[] { list };
        }

        /// <summary>
        /// Builds the list query from the current criteria and runs it in the background. The
        /// COALESCE calls prefer values already saved in remisebanque, then fall back to the card
        /// holder (m2), then to empty text or "0".
        /// </summary>
        private void ReadReglement()
        {
            StringBuilder instruction = new StringBuilder();
            instruction.Append("SELECT e.date_vte, ");
            instruction.Append("COALESCE(rb.banque, ''), ");
            instruction.Append("COALESCE(rb.no_banque, '0'), ");
            instruction.Append("COALESCE(rb.nom, COALESCE(m2.nom, '')), ");
            instruction.Append("COALESCE(rb.prenom, COALESCE(m2.prenom, '')), ");
            instruction.Append("COALESCE(rb.no_membre, COALESCE(m2.no_membre, '0')), ");
            // When the reglement has a currency (no_monnaies set), the amount comes from
            // valeurdevise; otherwise it comes from rg.
            instruction.Append("CASE WHEN r.no_monnaies IS null THEN mr.rg ELSE mr.valeurdevise END, ");
            instruction.Append("COALESCE(rb.note, l.libelle), ");
            instruction.Append("mr.no_modreg, ");
            instruction.Append("COALESCE(rb.no_remisebanque, '0'), ");
            instruction.Append("r.flag, ");
            instruction.Append("COALESCE(mor.symbole, m.t_symbole), ");
            instruction.Append("m.code_magasin, m.nom, m.ville, m.t_nomsociete, ");
            instruction.Append("COALESCE(notedit, true), ");
            instruction.Append("mr.date_dif ");
            instruction.Append("FROM modreg As mr ");
            instruction.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
            instruction.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            instruction.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            instruction.Append("LEFT JOIN remisebanque AS rb ON(rb.no_modreg = mr.no_modreg) ");
            instruction.Append("LEFT JOIN banque AS b ON(b.no_banque = rb.no_banque) ");
            instruction.Append("LEFT JOIN membre AS m1 ON(m1.no_membre = rb.no_membre) ");
            instruction.Append("LEFT JOIN carte AS c ON(c.no_carte = l.no_carte AND c.quarantaine = 0) ");
            instruction.Append("LEFT JOIN membre AS m2 ON(m2.no_membre = c.no_membre AND m2.quarantaine = 0) ");
            instruction.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            instruction.Append("LEFT JOIN monnaies AS mor ON(mor.no_monnaies = r.no_monnaies) ");
            // A line is kept by its sale date when it has no deferred date, and by its deferred
            // date otherwise. For example, with the range 1 to 31 March, a February sale deferred
            // to 10 March is kept.
            instruction.AppendFormat("WHERE ((e.date_vte >= '{0}' AND e.date_vte <= '{1}' AND mr.date_dif IS null) OR (mr.date_dif >= '{0}' AND mr.date_dif <= '{1}')) AND e.no_magasin IN({2}) AND (", StringSQL.FormatSQLDate(this.avDatedebut.Date), StringSQL.FormatSQLDate(this.avDateFin.Date), StringSQL.GenerationIN(this.avMultiMag1.GetListMags()));
            // Cases: cheques only gives the cheque test, cards only gives the card test, and both
            // gives "cheque OR card". The checkbox handlers stop both from being unticked; if they
            // were, the cheque test would still fill the parentheses.
            if (this.vCheckCheque.Checked || !this.vCheckCarte.Checked)
            {
                instruction.AppendFormat("r.flag & {0} = {1} ", (long)ComportementReglement.Type_Reglement, (long)ComportementReglement.Cheque);
            }
            if (this.vCheckCheque.Checked && this.vCheckCarte.Checked)
            {
                instruction.Append("OR ");
            }
            if (this.vCheckCarte.Checked)
            {
                instruction.AppendFormat("r.flag & {0} = {1} ", (long)ComportementReglement.Type_Reglement, (long)ComportementReglement.CarteCredit);
            }
            instruction.Append(")");
            // Leaves out lines that already belong to a no_entremisebanque.
            instruction.Append(" AND rb.no_entremisebanque is null");
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.Traitment_TraitmentProc);
            traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.Traitment_TraitmentComplete);
            // The query string becomes ContextDatas[0] for Traitment_TraitmentProc.
            traitment.BeginExecute(this, new object[] { instruction.ToString() });
        }

        /// <summary>
        /// Test true saves without asking. Test false asks first, but only when browse1 is
        /// modified. In every case a Traitment runs the number query and then calls Proc. When
        /// nothing is to be written, an empty Instructions set is passed, so Proc still runs.
        /// </summary>
        private void Sauvegarde(bool Test, Traitment.TraitmentCompleteEventHandler Proc)
        {
            StringBuilder instruction = new StringBuilder();
            instruction.Append("SELECT rb.no_remisebanque  ");
            instruction.Append("FROM modreg As mr ");
            instruction.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
            instruction.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            instruction.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            instruction.Append("LEFT JOIN remisebanque AS rb ON(rb.no_modreg = mr.no_modreg) ");
            // Uses the same date, shop and payment-kind filter as ReadReglement, so both queries
            // cover the same lines.
            instruction.AppendFormat("WHERE ((e.date_vte >= '{0}' AND e.date_vte <= '{1}' AND mr.date_dif IS null) OR (mr.date_dif >= '{0}' AND mr.date_dif <= '{1}')) AND e.no_magasin IN({2}) AND (", StringSQL.FormatSQLDate(this.avDatedebut.Date), StringSQL.FormatSQLDate(this.avDateFin.Date), StringSQL.GenerationIN(this.avMultiMag1.GetListMags()));
            if (this.vCheckCheque.Checked || !this.vCheckCarte.Checked)
            {
                instruction.AppendFormat("r.flag & {0} = {1} ", (long)ComportementReglement.Type_Reglement, (long)ComportementReglement.Cheque);
            }
            if (this.vCheckCheque.Checked && this.vCheckCarte.Checked)
            {
                instruction.Append("OR ");
            }
            if (this.vCheckCarte.Checked)
            {
                instruction.AppendFormat("r.flag & {0} = {1} ", (long)ComportementReglement.Type_Reglement, (long)ComportementReglement.CarteCredit);
            }
            instruction.Append(")");
            // Lines with no remisebanque record have a null notedit, so they fail this test and
            // return no number.
            instruction.Append(" AND rb.notedit = false AND rb.no_entremisebanque is null");
            if (this.browse1.Modif)
            {
                // The prompt's default button is the second one (No). Answering Yes turns this
                // into a saving call.
                if (!Test && (MessageBox.Show(this, LoadPack.Translate("Les dernières modifications ne sont pas enregistrées, voulez-vous le faire maintenant?"), LoadPack.Translate("Demande sauvegarde"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.Yes))
                {
                    Test = true;
                }
                if (Test)
                {
                    Traitment traitment = new Traitment();
                    traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.enregistrement_TraitmentProc);
                    traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Proc.Invoke);
                    traitment.BeginExecute(this, new object[] { this.InstructionWrite(), instruction.ToString() });
                }
                else
                {
                    Traitment traitment2 = new Traitment();
                    traitment2.TraitmentProc += new Traitment.TraitmentEventHandler(this.enregistrement_TraitmentProc);
                    traitment2.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Proc.Invoke);
                    traitment2.BeginExecute(this, new object[] { new Instructions(), instruction.ToString() });
                }
            }
            else
            {
                Traitment traitment3 = new Traitment();
                traitment3.TraitmentProc += new Traitment.TraitmentEventHandler(this.enregistrement_TraitmentProc);
                traitment3.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Proc.Invoke);
                traitment3.BeginExecute(this, new object[] { new Instructions(), instruction.ToString() });
            }
        }

        /// <summary>
        /// Restores the three checkboxes from the user's saved parameters, each defaulting to true.
        /// Setting Checked fires the CheckedChanged handlers, which may call _Autolecture.
        /// </summary>
        private void SaisieRemiseBanque_ApresLectureXml(object sender, EventArgs e)
        {
            this.vCheckCarte.Checked = (bool) Parametre.CurrentUser.ConfortParams.GetParam(base.NomDeSauveGarde, "vCheckCarte", true);
            this.vCheckCheque.Checked = (bool) Parametre.CurrentUser.ConfortParams.GetParam(base.NomDeSauveGarde, "vCheckCheque", true);
            this.vCheckAuto.Checked = (bool) Parametre.CurrentUser.ConfortParams.GetParam(base.NomDeSauveGarde, "vCheckAuto", true);
        }

        private void SaisieRemiseBanque_AvantSauvegardXml(object sender, EventArgs e)
        {
            Parametre.CurrentUser.ConfortParams.SetParam(base.NomDeSauveGarde, "vCheckCarte", this.vCheckCarte.Checked);
            Parametre.CurrentUser.ConfortParams.SetParam(base.NomDeSauveGarde, "vCheckCheque", this.vCheckCheque.Checked);
            Parametre.CurrentUser.ConfortParams.SetParam(base.NomDeSauveGarde, "vCheckAuto", this.vCheckAuto.Checked);
        }

        /// <summary>
        /// Swaps in the new row list under the browse1 lock, then rebuilds the view.
        /// browse1_ApresConstructionListe recomputes the totals after a rebuild.
        /// </summary>
        private void Traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                lock (this.browse1)
                {
                    this.browse1.Liste = (List<DonneeBanque>) Source.ContextReturnDatas[0];
                }
                this.browse1.GeneListeNonThread();
            }
        }

        /// <summary>
        /// Runs the list query passed in ContextDatas[0]. reader_DatasTraitment fills
        /// ContextReturnData, and this method forwards it to the Traitment.
        /// </summary>
        private void Traitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, (string) Source.ContextDatas[0]);
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this.reader_DatasTraitment);
            reader.Execute(Source, new object[0]);
            Source.ContextReturnData = reader.ContextReturnData;
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Appliquer button. Invalid criteria stop here with a message. Otherwise any pending edits
        /// are saved after asking, and the list is then re-read.
        /// </summary>
        private void vButton1_Click_1(object sender, EventArgs e)
        {
            if (!this.CheckData(true))
            {
                this.Sauvegarde(false, new Traitment.TraitmentCompleteEventHandler(this.enregistrement_TraitmentCompleteAppliquation));
            }
        }

        /// <summary>
        /// Keeps at least one payment kind ticked: unticking the last one ticks the other. That
        /// change fires the other box's own handler, so _Autolecture can run twice for one click.
        /// </summary>
        private void vCheckCarte_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.vCheckCarte.Checked && !this.vCheckCheque.Checked)
            {
                this.vCheckCheque.Checked = true;
            }
            this._Autolecture();
        }

        private void vCheckCheque_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.vCheckCarte.Checked && !this.vCheckCheque.Checked)
            {
                this.vCheckCarte.Checked = true;
            }
            this._Autolecture();
        }

        /// <summary>
        /// sender is the ParamRemiseBanqueModif window opened by
        /// enregistrement_TraitmentCompleteValider.
        /// </summary>
        private void Window_ApresParentReactive(object sender, EventArgs e)
        {
            if (((VForm) sender).DialogResult == DialogResult.OK)
            {
                base.Kill();
            }
        }

        /// <summary>
        /// Changing any search criterion triggers a re-read when automatic search is on.
        /// </summary>
        private void avDateFin_DataChanged(object sender, EventArgs e)
        {
            this._Autolecture();
        }

        private void avDatedebut_DataChanged(object sender, EventArgs e)
        {
            this._Autolecture();
        }

        private void avMultiMag1_EvChangeSelection(object sender, EventArgs e)
        {
            this._Autolecture();
        }

        /// <summary>
        /// Totals are rebuilt from zero over every row after each list construction.
        /// </summary>
        private void browse1_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            this._TotalCheque = 0M;
            this._TotalCarte = 0M;
            this._CalculTotal(this.browse1.Items, true);
        }

        /// <summary>
        /// A single toggled row updates the totals incrementally. A change of several rows zeroes
        /// both totals and re-adds only the checked rows among e.Items.
        /// </summary>
        private void browse1_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            if (e.Items.Count == 1)
            {
                this._CalculTotal(e.Items, false);
            }
            else
            {
                this._TotalCarte = 0M;
                this._TotalCheque = 0M;
                this._CalculTotal(e.Items, true);
            }
        }

        /// <summary>
        /// Valider saves without asking, because Test is true.
        /// enregistrement_TraitmentCompleteValider then decides between opening the follow-up
        /// window and closing.
        /// </summary>
        private void vOk_Click(object sender, EventArgs e)
        {
            this.Sauvegarde(true, new Traitment.TraitmentCompleteEventHandler(this.enregistrement_TraitmentCompleteValider));
        }

        /// <summary>
        /// Disposes the designer container, which owns browse1 because it was built with
        /// this.components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires their events. avDateFin takes avDatedebut as
        /// its minimum date. Appliquer is wired to vButton1_Click_1. vOk and vAnnuler also serve as
        /// the Accept and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.vAnnuler = new VButtonTemplate();
            this.vOk = new VButtonTemplate();
            this.avDatedebut = new AvDate();
            this.avDateFin = new AvDate();
            this.vRetractGroup21 = new VRetractGroup2();
            this.vCarte = new VLabel();
            this.vCheque = new VLabel();
            this.vAppliquer = new VButton();
            this.vCheckAuto = new VCheckBox();
            this.vCheckCarte = new VCheckBox();
            this.vCheckCheque = new VCheckBox();
            this.avMultiMag1 = new AvMultiMag();
            this.vLabel2 = new VLabel();
            this.vLabel1 = new VLabel();
            this.vPanel1 = new VPanel();
            this.browse1 = new BRemiseBanque(this.components);
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.vPanel1.SuspendLayout();
            base.SuspendLayout();
            this.vAnnuler.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vAnnuler.ButtonTemplate = VButtonTemplateType.Close;
            this.vAnnuler.DialogResult = DialogResult.Cancel;
            this.vAnnuler.IconSize = 0x20;
            this.vAnnuler.Image = null;
            this.vAnnuler.ImageAlign = ContentAlignment.MiddleLeft;
            this.vAnnuler.ImageFromIconPack = "Fermer";
            this.vAnnuler.Location = new Point(0x2dd, 0x139);
            this.vAnnuler.MultiLineLabel = true;
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.Size = new Size(0x4b, 0x17);
            this.vAnnuler.TabIndex = 0;
            this.vAnnuler.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vAnnuler, "Ferme la fenêtre");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new EventHandler(this.vAnnuler_Click);
            this.vOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vOk.ButtonTemplate = VButtonTemplateType.OK;
            this.vOk.DialogResult = DialogResult.OK;
            this.vOk.IconSize = 0x20;
            this.vOk.Image = null;
            this.vOk.ImageAlign = ContentAlignment.MiddleLeft;
            this.vOk.ImageFromIconPack = "Ok";
            this.vOk.Location = new Point(0x28c, 0x139);
            this.vOk.MultiLineLabel = true;
            this.vOk.Name = "vOk";
            this.vOk.Size = new Size(0x4b, 0x17);
            this.vOk.TabIndex = 1;
            this.vOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new EventHandler(this.vOk_Click);
            this.avDateFin.BackColor = SystemColors.Control;
            this.avDateFin.DateMin = this.avDatedebut;
            this.avDateFin.Location = new Point(0x113, 6);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new Size(0x65, 0x15);
            this.avDateFin.TabIndex = 2;
            this.vToolTip.SetToolTip(this.avDateFin, "");
            this.avDateFin.DataChanged += new EventHandler(this.avDateFin_DataChanged);
            this.avDatedebut.BackColor = SystemColors.Control;
            this.avDatedebut.DateMin = this.avDatedebut;
            this.avDatedebut.Location = new Point(100, 6);
            this.avDatedebut.Name = "avDatedebut";
            this.avDatedebut.Size = new Size(0x65, 0x15);
            this.avDatedebut.TabIndex = 3;
            this.vToolTip.SetToolTip(this.avDatedebut, "");
            this.avDatedebut.DataChanged += new EventHandler(this.avDatedebut_DataChanged);
            this.vRetractGroup21.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = SystemColors.Control;
            this.vRetractGroup21.Dock = DockStyle.Top;
            this.vRetractGroup21.Location = new Point(0, 0);
            this.vRetractGroup21.MinimumSize = new Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new Size(0x31c, 0x9d);
            this.vRetractGroup21.TabIndex = 5;
            this.vRetractGroup21.Title = "Paramètres de sélections";
            this.vToolTip.SetToolTip(this.vRetractGroup21, "");
            this.vRetractGroup21.vPanelContainer.BackColor = SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vCarte);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vCheque);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vAppliquer);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vCheckAuto);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vCheckCarte);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vCheckCheque);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.avMultiMag1);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabel2);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vLabel1);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.avDateFin);
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.avDatedebut);
            this.vRetractGroup21.vPanelContainer.Location = new Point(0x12, 0x15);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new Size(0x30a, 0x88);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
            this.vCarte.AutoSize = true;
            this.vCarte.BackColor = SystemColors.Control;
            this.vCarte.Location = new Point(0xf1, 0x73);
            this.vCarte.Name = "vCarte";
            this.vCarte.Size = new Size(0, 13);
            this.vCarte.TabIndex = 12;
            this.vToolTip.SetToolTip(this.vCarte, "");
            this.vCheque.AutoSize = true;
            this.vCheque.BackColor = SystemColors.Control;
            this.vCheque.Location = new Point(4, 0x73);
            this.vCheque.Name = "vCheque";
            this.vCheque.Size = new Size(0, 13);
            this.vCheque.TabIndex = 11;
            this.vToolTip.SetToolTip(this.vCheque, "");
            this.vAppliquer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.vAppliquer.IconSize = 0x20;
            this.vAppliquer.ImageAlign = ContentAlignment.MiddleLeft;
            this.vAppliquer.ImageFromIconPack = "Appliquer";
            this.vAppliquer.Location = new Point(0x2b0, 110);
            this.vAppliquer.MultiLineLabel = true;
            this.vAppliquer.Name = "vAppliquer";
            this.vAppliquer.Size = new Size(90, 0x17);
            this.vAppliquer.TabIndex = 7;
            this.vAppliquer.Text = "&Appliquer";
            this.vToolTip.SetToolTip(this.vAppliquer, "");
            this.vAppliquer.UseVisualStyleBackColor = true;
            this.vAppliquer.Click += new EventHandler(this.vButton1_Click_1);
            this.vCheckAuto.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.vCheckAuto.AutoSize = true;
            this.vCheckAuto.BackColor = SystemColors.Control;
            this.vCheckAuto.ImageFromIconPack = null;
            this.vCheckAuto.Location = new Point(0x26e, 9);
            this.vCheckAuto.Name = "vCheckAuto";
            this.vCheckAuto.Size = new Size(140, 0x11);
            this.vCheckAuto.TabIndex = 10;
            this.vCheckAuto.Text = "Recherche automatique";
            this.vToolTip.SetToolTip(this.vCheckAuto, "");
            this.vCheckAuto.UseVisualStyleBackColor = true;
            this.vCheckCarte.AutoSize = true;
            this.vCheckCarte.BackColor = SystemColors.Control;
            this.vCheckCarte.ImageFromIconPack = null;
            this.vCheckCarte.Location = new Point(0x1d3, 9);
            this.vCheckCarte.Name = "vCheckCarte";
            this.vCheckCarte.Size = new Size(0x69, 0x11);
            this.vCheckCarte.TabIndex = 9;
            this.vCheckCarte.Text = "Cartes de crédits";
            this.vToolTip.SetToolTip(this.vCheckCarte, "");
            this.vCheckCarte.UseVisualStyleBackColor = true;
            this.vCheckCarte.CheckedChanged += new EventHandler(this.vCheckCarte_CheckedChanged);
            this.vCheckCheque.AutoSize = true;
            this.vCheckCheque.BackColor = SystemColors.Control;
            this.vCheckCheque.ImageFromIconPack = null;
            this.vCheckCheque.Location = new Point(0x189, 9);
            this.vCheckCheque.Name = "vCheckCheque";
            this.vCheckCheque.Size = new Size(0x44, 0x11);
            this.vCheckCheque.TabIndex = 8;
            this.vCheckCheque.Text = "Chèques";
            this.vToolTip.SetToolTip(this.vCheckCheque, "");
            this.vCheckCheque.UseVisualStyleBackColor = true;
            this.vCheckCheque.CheckedChanged += new EventHandler(this.vCheckCheque_CheckedChanged);
            this.avMultiMag1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.avMultiMag1.BackColor = SystemColors.Control;
            this.avMultiMag1.Location = new Point(7, 0x21);
            this.avMultiMag1.Name = "avMultiMag1";
            this.avMultiMag1.Size = new Size(0x303, 0x47);
            this.avMultiMag1.TabIndex = 7;
            this.vToolTip.SetToolTip(this.avMultiMag1, "");
            this.avMultiMag1.EvChangeSelection += new EventHandler(this.avMultiMag1_EvChangeSelection);
            this.vLabel2.BackColor = SystemColors.Control;
            this.vLabel2.ForeColor = SystemColors.WindowText;
            this.vLabel2.Location = new Point(0xcf, 6);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new Size(0x3e, 0x15);
            this.vLabel2.TabIndex = 6;
            this.vLabel2.Text = "Date de fin";
            this.vLabel2.TextAlign = ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel2, "");
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new Point(4, 6);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(90, 0x15);
            this.vLabel1.TabIndex = 5;
            this.vLabel1.Text = "Date de début";
            this.vLabel1.TextAlign = ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            this.vPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.vPanel1.BackColor = SystemColors.Control;
            this.vPanel1.Controls.Add(this.browse1);
            this.vPanel1.Controls.Add(this.vRetractGroup21);
            this.vPanel1.Location = new Point(12, 12);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new Size(0x31c, 0x127);
            this.vPanel1.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            this.browse1.ActiveLecture = false;
            this.browse1.AllowDrop = true;
            this.browse1.BackColor_ligne1 = Color.FromArgb(220, 0xe8, 0xff);
            this.browse1.BackColor_ligne2 = SystemColors.Window;
            this.browse1.BCreer = null;
            this.browse1.BModifier = null;
            this.browse1.BSelect = null;
            this.browse1.BSupprimer = null;
            this.browse1.ColorDisable = SystemColors.GrayText;
            this.browse1.ColorFondTotal = SystemColors.Window;
            this.browse1.ColorGrille = Color.LightGray;
            this.browse1.ColorPreSelectFond = Color.FromArgb(0xe9, 0xf2, 250);
            this.browse1.ColorSelectContour = SystemColors.Highlight;
            this.browse1.ColorSelectFond = Color.FromArgb(0xbd, 0xdb, 0xf8);
            this.browse1.ColorTotal = SystemColors.WindowText;
            this.browse1.Dock = DockStyle.Fill;
            this.browse1.ForeColor_ligne1 = SystemColors.WindowText;
            this.browse1.ForeColor_ligne2 = SystemColors.WindowText;
            this.browse1.Location = new Point(0, 0x9d);
            this.browse1.Modif = false;
            this.browse1.Name = "browse1";
            this.browse1.SaisieBox = true;
            this.browse1.SelectNiveauTree = 0;
            this.browse1.Size = new Size(0x31c, 0x8a);
            this.browse1.TabIndex = 6;
            this.browse1.TailleHeader = 20;
            this.browse1.Tailleligne = 0x12;
            this.browse1.TailleSupHeader = 20;
            this.browse1.Text = "browse1";
            this.vToolTip.SetToolTip(this.browse1, "");
            this.browse1.TreeColumn = null;
            this.browse1.TypeFormSaisie = "";
            this.browse1.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.browse1_EvCheckBoxChange);
            this.browse1.ApresConstructionListe += new EventBrowse(this.browse1_ApresConstructionListe);
            base.AcceptButton = this.vOk;
            base.AutoScaleMode = AutoScaleMode.None;
            base.CancelButton = this.vAnnuler;
            base.ClientSize = new Size(0x334, 0x15c);
            base.Controls.Add(this.vPanel1);
            base.Controls.Add(this.vOk);
            base.Controls.Add(this.vAnnuler);
            base.MinimumSize = new Size(800, 0x182);
            base.Name = "SaisieRemiseBanque";
            this.Text = "Remise en Banque";
            this.vToolTip.SetToolTip(this, "");
            base.ApresLectureXml += new EventHandler(this.SaisieRemiseBanque_ApresLectureXml);
            base.AvantSauvegardXml += new EventHandler(this.SaisieRemiseBanque_AvantSauvegardXml);
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.vPanelContainer.PerformLayout();
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.vPanel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
