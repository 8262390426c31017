/*
 * Shows one line of a purchase plan as a grid of stock, order, sales and purchase-right figures,
 * takes the user's purchase right for it and steps through the plan's browse lists. A background
 * read fills empty row templates from SQL rows, working out received quantities, remaining rights
 * and ratios. Only row 7 can be edited: the entered amount and quantity go to _PA and _Qte, and
 * _Sauvegarde sends the changed fields to the replicator in a background task. The completion
 * handler then adjusts the total grid by the difference and stores the saved pair that later
 * change checks compare against. The previous and next buttons move the browse lists' combined
 * selection like a counter, and each selection change first saves any pending entry.
 */
namespace PlanAchat
{
    using ObnoTor;
    using TelleLio;
    using AvTextBox;
    using Browse;
    using DesignProgress;
    using IOLicence;
    using Listes;
    using logger;
    using LienSGBDM;
    using LoadResources;
    using Parametre;
    using DalvaFen;
    using RepGestionBase;
    using RepGestionBase.Replication;
    using RepGestionSQL;
    using RepClient;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using TemplateObjet;
    using MelnoBex;

    public partial class SaisiePLan : VForm
    {
        /// <summary>
        /// Builds the empty templates that readPlan_DatasTraitment fills: thirteen four-column rows
        /// with a translated label in cell 0, and two single-row collections of seven blank cells.
        /// Rows are addressed by index elsewhere, and row 7 is the only one bListDonnee_CanEditLine
        /// allows, so adding or reordering rows shifts those indexes.
        /// </summary>
        private void _FormeListe(out Listes.BListViewItemCollection items, out Listes.BListViewItemCollection items1, out Listes.BListViewItemCollection items2)
        {
            items = new Listes.BListViewItemCollection();
            Listes.BListViewItem item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Stock début");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Commandes");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Reçus + Transférés");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Ventes totales");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Ventes Soldées");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Stock fin");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            // Each Apparence code is set on all four cells of a row so the whole line shares one
            // style; rows without a code keep the item's default.
            item.data[0].Apparence = 1;
            item.data[1].Apparence = 1;
            item.data[2].Apparence = 1;
            item.data[3].Apparence = 1;
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Performance");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 2;
            item.data[1].Apparence = 2;
            item.data[2].Apparence = 2;
            item.data[3].Apparence = 2;
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Saisie des droits aux achats");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 4;
            item.data[1].Apparence = 4;
            item.data[2].Apparence = 4;
            item.data[3].Apparence = 4;
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Reste des droits aux achats");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 1;
            item.data[1].Apparence = 1;
            item.data[2].Apparence = 1;
            item.data[3].Apparence = 1;
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Reliquat de commandes");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("% Reliquats de commandes");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 3;
            item.data[1].Apparence = 3;
            item.data[2].Apparence = 3;
            item.data[3].Apparence = 3;
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Reçus + Transférés réalisés");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);
            item = new Listes.BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("% Reçus + Transférés réalisés");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 3;
            item.data[1].Apparence = 3;
            item.data[2].Apparence = 3;
            item.data[3].Apparence = 3;
            items.Add(item);
            // The first single-row collection receives amounts and the second receives ratios,
            // both in readPlan_DatasTraitment.
            items1 = new Listes.BListViewItemCollection();
            item = new Listes.BListViewItem(7);
            for (int i = 0; i < 7; i++)
            {
                item.data[i].donnee = "";
            }
            items1.Add(item);
            items2 = new Listes.BListViewItemCollection();
            item = new Listes.BListViewItem(7);
            for (int i = 0; i < 7; i++)
            {
                item.data[i].donnee = "";
            }
            items2.Add(item);
        }

        private void _Gestionliste_EvAvantChangeSelection(object sender, EventArgs e)
        {
            // A pending entry is saved, without closing, before the selection moves, so an edit on
            // the current line is written before another line is shown.
            this._Sauvegarde(false);
        }

        private void _Gestionliste_Leave(object sender, EventArgs e)
        {
            // The up and down buttons act only on the browse lists, so they are enabled only while
            // this list has focus.
            this.UpButton.Enabled = false;
            this.vDown.Enabled = false;
        }

        private void _Gestionliste_Enter(object sender, EventArgs e)
        {
            this.UpButton.Enabled = true;
            this.vDown.Enabled = true;
        }

        /// <summary>
        /// Collects the visible BrowseRetract controls in Panel1 whose TotalList is not true, in
        /// the panel's control order. vPrecedent, vSuivant and vUp treat this order as the nesting
        /// of the levels, with the last entry as the innermost list.
        /// </summary>
        private System.Collections.Generic.List<BrowseRetract> _ListConstruction()
        {
            System.Collections.Generic.List<BrowseRetract> list = new System.Collections.Generic.List<BrowseRetract>();
            foreach (Control control in this.vSplitContainer1.Panel1.Controls)
            {
                BrowseRetract item;
                if (control is BrowseRetract)
                {
                    item = (BrowseRetract)control;
                    if (item.Visible && (item.TotalList != true))
                    {
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        private void _ReActive()
        {
            // The cursor goes back to the entry row only when this form is active, so a save that
            // ends while another window has focus does not take it. When NiveauSaisie is Aucun,
            // entry happens in the total grid bListDonneeT, otherwise in bListDonnee.
            if (this == Form.ActiveForm)
            {
                if (this._Gestionliste.NiveauSaisie == ElementDeSaisie.Aucun)
                {
                    bListDonneeT.AnnuleSaisie();
                    bListDonneeT.Selected = 7;
                    bListDonneeT.Focus();
                    bListDonneeT.EditPremiereCase();
                    bListDonneeT.Update();
                }
                else
                {
                    bListDonnee.AnnuleSaisie();
                    bListDonnee.Selected = 7;
                    bListDonnee.Focus();
                    bListDonnee.EditPremiereCase();
                    bListDonneeT.Update();
                }
            }
        }

        private void _Sauvegarde(bool IsClosed)
        {
            // Focus is recorded in the grid used for entry at this level (the total grid when
            // NiveauSaisie is Aucun).
            if (_Gestionliste.NiveauSaisie == ElementDeSaisie.Aucun)
            {
                _FocusSaisie = bListDonneeT.Focused;
            }
            else
            {
                _FocusSaisie = bListDonnee.Focused;
            }
            if (this.ContainHasBeenModified())
            {
                // souscondition, filled by CalculBorne, gives the field names, and champEntete
                // gives the matching values by index; enregistrement_TraitmentProc pairs them as
                // list[i] with list2[i]. The first value is the plan number _No_EntPlan, and the
                // others follow the comma-separated order of valeurCondition.
                System.Collections.Generic.List<string> champEntete = new System.Collections.Generic.List<string>();
                System.Collections.Generic.List<string> souscondition = new System.Collections.Generic.List<string>();
                string preClause = "";
                string valeurCondition = "";
                SaisieAuto.CalculBorne(souscondition, ref preClause, ref valeurCondition, this._Gestionliste.NiveauSaisie);
                champEntete.Add(this._No_EntPlan);
                // Each name is trimmed and lowered before matching, so " DP.No_Magasin" takes the
                // store browse's current reference. A name outside these cases adds no value.
                foreach (string str1 in valeurCondition.Split(new char[] { ',' }))
                {
                    switch (str1.Trim().ToLower())
                    {
                        case "dp.no_marque":
                            champEntete.Add(Convert.ToString(this.bMarque.ChampDeReference));
                            break;

                        case "dp.no_magasin":
                            champEntete.Add(Convert.ToString(this.bMagasin.ChampDeReference));
                            break;

                        case "dp.no_sous_famille":
                            champEntete.Add(Convert.ToString(this.subFamilyBrowser.ChampDeReference));
                            break;

                        case "dp.no_rayon":
                            champEntete.Add(Convert.ToString(this.bRayon.ChampDeReference));
                            break;

                        case "dp.no_famille":
                            champEntete.Add(Convert.ToString(this.bFamille.ChampDeReference));
                            break;

                        case "dp.no_categorie1":
                            champEntete.Add(Convert.ToString(this.bCat1.ChampDeReference));
                            break;

                        case "dp.no_categorie2":
                            champEntete.Add(Convert.ToString(this.bCat2.ChampDeReference));
                            break;

                        case "dp.no_categorie3":
                            champEntete.Add(Convert.ToString(this.bCat3.ChampDeReference));
                            break;

                        case "dp.no_categorie4":
                            champEntete.Add(Convert.ToString(this.bCat4.ChampDeReference));
                            break;

                        case "dp.no_niveau1":
                            champEntete.Add(Convert.ToString(this.bN1.ChampDeReference));
                            break;

                        case "dp.no_niveau2":
                            champEntete.Add(Convert.ToString(this.bN2.ChampDeReference));
                            break;

                        case "dp.no_niveau3":
                            champEntete.Add(Convert.ToString(this.bN3.ChampDeReference));
                            break;

                        case "dp.no_niveau4":
                            champEntete.Add(Convert.ToString(this.bN4.ChampDeReference));
                            break;
                    }
                }
                DesignProgress.Traitment traitment = new DesignProgress.Traitment();
                traitment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.enregistrement_TraitmentProc);
                traitment.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.enregistrement_TraitmentComplete);
                // The context order is fixed and read by index in both save handlers: 0 close
                // flag, 1 saved amount, 2 saved quantity, 3 entered amount, 4 entered quantity, 5
                // field names, 6 pre-clause, 7 key values, 8 _Create. The values are taken now, so
                // later changes to the fields do not affect this save.
                traitment.BeginExecute(this, new object[] { IsClosed, this._SavPA, this._SavQte, this._PA, this._Qte, souscondition, preClause, champEntete, this._Create });
            }
            else
            {
                // With nothing to save the form closes at once. When a save runs, closing is left
                // to its completion handler, which closes only after a save with no error.
                if (IsClosed)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Writes the amount, quantity and unit price into cells 1 to 3. The unit price is Pa / Qte
        /// rounded to TailleDecimal places, and 0 when Qte is 0. For example, Pa 1234.56 with Qte
        /// 10 and TailleDecimal 2 gives "1,235", "10" and "123.46" when the culture groups with
        /// commas.
        /// </summary>
        private void _Affect(Listes.BListViewItem Item, decimal Qte, decimal Pa)
        {
            decimal pm = 0M;
            if (Qte != 0M)
            {
                pm = Math.Round(Pa / Qte, CurrentUser.Params.Comportement.TailleDecimal);
            }
            Item.data[1].donnee = string.Format("{0:n0}", Math.Round(Pa));
            Item.data[2].donnee = string.Format("{0}", Qte);
            Item.data[3].donnee = string.Format("{0:n" + CurrentUser.Params.Comportement.TailleDecimal + "}", pm);
        }

        /// <summary>
        /// Background read. The context holds the plan query, the size grid query, the size entry
        /// query, whether sizes are read, and the entry query. The result holds the three filled
        /// collections, the size dictionary (null without sizes), the entered quantity and amount,
        /// and the value the plan read took from column 19.
        /// </summary>
        private void RechercheDonnee_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            string requetePlan = (string)Source.ContextDatas[0];
            string requeteTaille = (string)Source.ContextDatas[1];
            string requeteSaisieTaille = (string)Source.ContextDatas[2];
            bool taille = (bool)Source.ContextDatas[3];
            string requeteSaisie = (string)Source.ContextDatas[4];
            Listes.BListViewItemCollection items;
            Listes.BListViewItemCollection items1;
            Listes.BListViewItemCollection items2;
            this._FormeListe(out items, out items1, out items2);
            int qte = 0;
            decimal pa = 0M;
            // When _SousSaisie is set, the entry query is skipped and row 7 is filled from zero
            // quantity and amount.
            if (!this._SousSaisie)
            {
                SQLReader reader = new SQLReader(requeteSaisie);
                reader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(this.readsaisie_DatasTraitment);
                reader.ThrowErrors = true;
                reader.Execute(Source, new object[0]);
                if (reader.ContextReturnData != null)
                {
                    // readsaisie_DatasTraitment returns the quantity first and the amount second.
                    qte = (int)reader.ContextReturnDatas[0];
                    pa = (decimal)reader.ContextReturnDatas[1];
                }
            }
            SQLReader reader2 = new SQLReader(requetePlan);
            reader2.DatasTraitment += new SQLReader.DataTraitmentEventHandler(this.readPlan_DatasTraitment);
            reader2.ThrowErrors = true;
            // The entered quantity and amount go to the plan reader as context 3 and 4, because
            // the remaining-right rows are worked out from them.
            reader2.Execute(Source, new object[] { items, items1, items2, qte, pa });
            System.Collections.Generic.Dictionary<int, DonneesPlan> donnees = null;
            // Size figures are read in two passes: the grid query creates one DonneesPlan per
            // size, keyed by its order number, and the entry query then fills in figures for the
            // keys that exist.
            if (taille)
            {
                SQLReader reader3 = new SQLReader(requeteTaille);
                reader3.DatasTraitment += new SQLReader.DataTraitmentEventHandler(this.readgrille_DatasTraitment);
                reader3.ThrowErrors = true;
                reader3.Execute(Source, new object[0]);
                donnees = (System.Collections.Generic.Dictionary<int, DonneesPlan>)reader3.ContextReturnData;
                SQLReader reader4 = new SQLReader(requeteSaisieTaille);
                reader4.DatasTraitment += new SQLReader.DataTraitmentEventHandler(this.readtaille_DatasTraitment);
                reader4.ThrowErrors = true;
                reader4.Execute(Source, new object[] { donnees });
            }
            Source.ContextReturnData = new object[] { items, items1, items2, donnees, qte, pa, reader2.ContextReturnDatas[0] };
        }

        private void bListDonnee_CanEditLine(object sender, Listes.EventArgsEdit e)
        {
            // Only row 7 holds a value the user sets; every other row is worked out from the plan
            // read.
            if (e.Ligne == 7)
            {
                e.Valide = true;
            }
            else
            {
                e.Valide = false;
            }
        }

        private void bListDonnee_ValideEdit(object sender, Listes.EventArgsEdit e)
        {
            Listes.BListView view = (Listes.BListView)sender;
            // The value is taken from input control 1 only when its validation passes. Column 1
            // sets the amount, column 2 sets the quantity as an integer, and any other column
            // changes nothing.
            if (view.ControlSaisies[1].OnValidating())
            {
                if (e.Colonne == 1)
                {
                    this._PA = Convert.ToDecimal(view.ControlSaisies[1].Donnee);
                }
                else
                {
                    if (e.Colonne == 2)
                    {
                        this._Qte = Convert.ToInt32(view.ControlSaisies[1].Donnee);
                    }
                }
            }
        }

        protected override bool ContainHasBeenModified()
        {
            bool result;
            result = false;
            // A change is reported when entry is active and the entered pair differs from the last
            // saved one, or when the base form reports one. For example, a saved quantity of 5
            // with 5 entered, but an amount of 100 saved and 120 entered, gives true.
            if (this._ActiveSaisie)
            {
                if ((this._SavQte != this._Qte) || (this._PA != this._SavPA))
                {
                    result = true;
                }
            }
            return result || base.ContainHasBeenModified();
        }

        /// <summary>
        /// The total grid's row 7 is adjusted by the change instead of being reloaded: new total =
        /// total - saved + entered. For example, a total of 1,000 with 200 saved and 300 entered
        /// becomes 1,100. The saved and entered values are those the save started with (context 1
        /// to 4): a save made as the selection changes ends once the fields were reset for the next
        /// one. The saved values are then updated so the next save computes its change from here.
        /// </summary>
        private void enregistrement_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // After a failed save nothing here runs, so the saved pair still differs from the
            // entered one and ContainHasBeenModified keeps reporting the change.
            if (Error == null)
            {
                object[] Sauvegarde = Source.ContextDatas;
                decimal num = ((Convert.ToDecimal(this.bListDonneeT.Items[7].data[1].donnee) - (decimal)Sauvegarde[1]) + (decimal)Sauvegarde[3]);
                this.bListDonneeT.Items[7].data[1].donnee = string.Format("{0:n0}", num);
                int num2 = ((Convert.ToInt32(this.bListDonneeT.Items[7].data[2].donnee) - (int)Sauvegarde[2]) + (int)Sauvegarde[4]);
                this.bListDonneeT.Items[7].data[2].donnee = num2.ToString();
                this._SavPA = this._PA;
                this._SavQte = this._Qte;
                this.bListDonneeT.Invalidate();
                this._ReActive();
                // Context 0 is the IsClosed flag given to _Sauvegarde, so the form closes only
                // after the totals and saved values are updated.
                if ((bool)Source.ContextDatas[0])
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Writes only the values that changed: pasai when the amount differs and qtesai when the
        /// quantity differs. When context 8 (_Create) is true, the key fields are added to the same
        /// field list and sent as one IUDetPlan instruction. Otherwise detplan is updated with the
        /// pre-clause and the key fields as its condition. Any reply other than OK from the
        /// replicator is thrown as a RepException carrying the reply.
        /// </summary>
        private void enregistrement_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            decimal num = (decimal)Source.ContextDatas[1];
            int num2 = (int)Source.ContextDatas[2];
            decimal num3 = (decimal)Source.ContextDatas[3];
            int num4 = (int)Source.ContextDatas[4];
            System.Collections.Generic.List<string> list = (System.Collections.Generic.List<string>)Source.ContextDatas[5];
            string str = (string)Source.ContextDatas[6];
            System.Collections.Generic.List<string> list2 = (System.Collections.Generic.List<string>)Source.ContextDatas[7];
            bool flag = (bool)Source.ContextDatas[8];
            System.Collections.Generic.List<Field> list3 = new System.Collections.Generic.List<Field>();
            // For example, a new amount with an unchanged quantity writes pasai alone.
            if (num != num3)
            {
                list3.Add(new Field("pasai", num3));
            }
            if (num2 != num4)
            {
                list3.Add(new Field("qtesai", num4));
            }
            Instructions instructions = new Instructions();
            if (flag)
            {
                // The loop runs over the key values and reads the field names at the same index,
                // so the name list must be at least as long.
                for (int i = 0; i < list2.Count; i++)
                {
                    list3.Add(new Field(list[i], list2[i]));
                }
                IUDetPlan instruction = new IUDetPlan(list3.ToArray());
                instructions.Add(instruction);
            }
            else
            {
                Field[] fieldArray = new Field[list2.Count];
                for (int j = 0; j < list2.Count; j++)
                {
                    fieldArray[j] = new Field(list[j], list2[j]);
                }
                InstructionUpdateWithCondition condition = new InstructionUpdateWithCondition("detplan", list3.ToArray(), str, fieldArray);
                instructions.Add(condition);
            }
            RepMessage message = SGBDM.SendToReplicateur(Source, DalvaFen.Constantes.RepPriorities.RepSchedule, instructions);
            if (message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
            {
                throw new RepException(message);
            }
        }

        /// <summary>
        /// Runs after SaisieAuto closes with OK and recalculates the totals through _CalculTotal.
        /// </summary>
        private void lecteurInfo_TraitmentProc2(DesignProgress.Traitment Source, ProgressStats Stats)
        {
            this._CalculTotal(Source);
        }

        private void readgrille_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            // Builds one DonneesPlan per row, keyed by the integer in column 1, with Taille taken
            // from column 0. Dictionary.Add throws if the same order number appears twice.
            System.Collections.Generic.Dictionary<int, DonneesPlan> dictionary = new System.Collections.Generic.Dictionary<int, DonneesPlan>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                DonneesPlan plan1 = new DonneesPlan();
                plan1.Taille = SqlDataResult.DataReader.GetString(0);
                dictionary.Add(SqlDataResult.DataReader.GetInt32(1), plan1);
            }
            Reader.ContextReturnData = dictionary;
        }

        private void readtaille_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            // Fills the entries created by readgrille_DatasTraitment. Rows whose "ordre" has no
            // entry are skipped, and columns 10 and 11 are not read. The column positions match
            // those readPlan_DatasTraitment reads for the whole plan.
            System.Collections.Generic.Dictionary<int, DonneesPlan> dictionary = (System.Collections.Generic.Dictionary<int, DonneesPlan>)Reader.ContextDatas[0];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                int ordre = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("ordre"));
                if (dictionary.ContainsKey(ordre))
                {
                    DonneesPlan plan = dictionary[ordre];
                    plan.StockDeb = SqlDataResult.DataReader.GetInt32(0);
                    plan.PaDeb = SqlDataResult.DataReader.GetDecimal(1);
                    plan.StockFin = SqlDataResult.DataReader.GetInt32(2);
                    plan.PaFin = SqlDataResult.DataReader.GetDecimal(3);
                    plan.Cde = SqlDataResult.DataReader.GetInt32(4);
                    plan.PaCde = SqlDataResult.DataReader.GetDecimal(5);
                    plan.Vte = SqlDataResult.DataReader.GetInt32(6);
                    plan.PaVte = SqlDataResult.DataReader.GetDecimal(7);
                    plan.Vts = SqlDataResult.DataReader.GetInt32(8);
                    plan.PaVts = SqlDataResult.DataReader.GetDecimal(9);
                    plan.StockEncours = SqlDataResult.DataReader.GetInt32(12);
                    plan.PaEncours = SqlDataResult.DataReader.GetDecimal(13);
                    plan.QteRestCde = SqlDataResult.DataReader.GetInt32(14);
                    plan.PaRestCde = SqlDataResult.DataReader.GetDecimal(15);
                    plan.Ca = SqlDataResult.DataReader.GetDecimal(16);
                    plan.Remise = SqlDataResult.DataReader.GetDecimal(17);
                    plan.Solde = SqlDataResult.DataReader.GetDecimal(18);
                }
            }
        }

        private void readPlan_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            // Only the first row is used, and a query with no rows throws UEG_Exception.
            if (!SqlDataResult.DataReader.Read())
            {
                throw new UEG_Exception(0x100005e, new object[0]);
            }
            Listes.BListViewItemCollection items = (Listes.BListViewItemCollection)Reader.ContextDatas[0];
            Listes.BListViewItemCollection items2 = (Listes.BListViewItemCollection)Reader.ContextDatas[1];
            Listes.BListViewItemCollection items3 = (Listes.BListViewItemCollection)Reader.ContextDatas[2];
            Reader.CancelCheck();
            // The column layout pairs a quantity with its amount: 0/1 start stock, 2/3 end stock,
            // 4/5 orders, 6/7 total sales, 8/9 sales in the reduced-price row, 12/13 received and
            // transferred to date, 14/15 remaining orders. Columns 16 to 18 are amounts and 19 is
            // an integer. Context 3 and 4 hold the entered quantity and amount.
            int num3 = SqlDataResult.DataReader.GetInt32(0);
            int num4 = SqlDataResult.DataReader.GetInt32(2);
            int num5 = SqlDataResult.DataReader.GetInt32(6);
            int num6 = SqlDataResult.DataReader.GetInt32(8);
            int num7 = (int)Reader.ContextDatas[3];
            int num8 = SqlDataResult.DataReader.GetInt32(12);
            int num9 = SqlDataResult.DataReader.GetInt32(14);
            decimal num10 = SqlDataResult.DataReader.GetDecimal(1);
            decimal num11 = SqlDataResult.DataReader.GetDecimal(3);
            decimal num12 = SqlDataResult.DataReader.GetDecimal(7);
            decimal num13 = SqlDataResult.DataReader.GetDecimal(9);
            decimal num14 = (decimal)Reader.ContextDatas[4];
            decimal num15 = SqlDataResult.DataReader.GetDecimal(13);
            decimal num16 = SqlDataResult.DataReader.GetDecimal(15);
            // Received plus transferred is worked out as end stock + sales − start stock, in
            // quantity and in amount. For example, a start of 100, an end of 80 and sales of 50
            // give 30. The amount line reads column 1 again, the same value as num10.
            int qte = (num4 + num5) - num3;
            decimal num18 = ((num11 + num12) - SqlDataResult.DataReader.GetDecimal(1));
            this._Affect(items[0], num3, num10);
            this._Affect(items[1], SqlDataResult.DataReader.GetInt32(4), SqlDataResult.DataReader.GetDecimal(5));
            this._Affect(items[2], qte, num18);
            this._Affect(items[3], num5, num12);
            this._Affect(items[4], num6, num13);
            this._Affect(items[5], num4, num11);
            // Row 6 is sales as a share of sales plus end stock, in amount (cell 1) and in
            // quantity (cell 2); the cell stays blank when the sum is zero. For example, 50 sold
            // and 80 in stock give 50/130, or 38.46 %.
            if ((num12 + num11) != 0M)
            {
                items[6].data[1].donnee = string.Format("{0:p}", num12 / (num12 + num11));
            }
            if ((num5 + num4) != 0)
            {
                items[6].data[2].donnee = string.Format("{0:p}", num5 / ((decimal)(num5 + num4)));
            }
            this._Affect(items[7], num7, num14);
            // The remaining right is the entered right minus remaining orders minus receipts to
            // date. For example, 500 entered, 120 remaining on order and 200 received leave 180.
            this._Affect(items[8], (num7 - num9) - num8, ((num14 - num16) - num15));
            this._Affect(items[9], num9, num16);
            // Rows 10 and 12 give remaining orders and receipts to date as a share of the entered
            // right, and stay blank when the entered value is zero.
            if (num14 != 0M)
            {
                items[10].data[1].donnee = string.Format("{0:p}", num16 / num14);
            }
            if (num7 != 0)
            {
                items[10].data[2].donnee = string.Format("{0:p}", num9 / ((decimal)num7));
            }
            this._Affect(items[11], num8, num15);
            if (num14 != 0M)
            {
                items[12].data[1].donnee = string.Format("{0:p}", num15 / num14);
            }
            if (num7 != 0)
            {
                items[12].data[2].donnee = string.Format("{0:p}", num8 / ((decimal)num7));
            }
            decimal num19 = SqlDataResult.DataReader.GetDecimal(0x10);
            decimal num20 = SqlDataResult.DataReader.GetDecimal(0x11);
            decimal num21 = SqlDataResult.DataReader.GetDecimal(0x12);
            int num22 = SqlDataResult.DataReader.GetInt32(0x13);
            // The amount row stores decimals, not formatted strings. It holds columns 16 and 17,
            // column 18 negated, column 16 minus the sales amount, the order amount, the
            // worked-out received amount and the end stock amount.
            items2[0].data[0].donnee = num19;
            items2[0].data[1].donnee = num20;
            items2[0].data[2].donnee = -num21;
            items2[0].data[3].donnee = num19 - num12;
            items2[0].data[4].donnee = SqlDataResult.DataReader.GetDecimal(5);
            items2[0].data[5].donnee = num18;
            items2[0].data[6].donnee = num11;
            // Each ratio is skipped when its divisor is zero, so the cell stays "". Cells 0 to 2
            // divide by column 16, cell 3 is column 16 over the received amount, and cell 4 is
            // (start + end stock) over sales. For example, a start of 100, an end of 80 and sales
            // of 50 give 3.6 in cell 4 and 0.8 in cell 6.
            if (num19 != 0M)
            {
                items3[0].data[0].donnee = (num19 - num12) / num19;
                items3[0].data[1].donnee = num20 / num19;
                items3[0].data[2].donnee = -num21 / num19;
            }
            if (num18 != 0M)
            {
                items3[0].data[3].donnee = num19 / num18;
            }
            if (num5 != 0)
            {
                items3[0].data[4].donnee = (num3 + num4) / ((decimal)num5);
            }
            if ((num5 + num4) != 0)
            {
                items3[0].data[5].donnee = num5 / ((decimal)(num5 + num4));
            }
            if (num3 != 0)
            {
                items3[0].data[6].donnee = num4 / ((decimal)num3);
            }
            // Column 19 is returned on its own and becomes the last entry of the
            // RechercheDonnee_TraitmentProc result.
            Reader.ContextReturnData = new object[] { num22 };
        }

        private void saisie_ApresParentReactive(object sender, EventArgs e)
        {
            // Acts only when SaisieAuto closed with OK. It raises the selection change to show the
            // current line again, then recalculates the totals in the background, and
            // readerent_TraitmentComplete handles the result.
            if (((Form)sender).DialogResult == DialogResult.OK)
            {
                this._Gestionliste.OnEvChangeSelection();
                DesignProgress.Traitment traitment = new DesignProgress.Traitment();
                traitment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(this.lecteurInfo_TraitmentProc2);
                traitment.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(this.readerent_TraitmentComplete);
                traitment.BeginExecute(this, new object[0]);
            }
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void readsaisie_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.CancelCheck();
            // Exactly one row is expected; with none, UEG_Exception is thrown, as in the plan
            // read.
            if (!SqlDataResult.DataReader.Read())
            {
                throw new UEG_Exception(0x100005e, new object[0]);
            }
            Reader.ContextReturnData = new object[] { SqlDataResult.DataReader.GetInt32(0), SqlDataResult.DataReader.GetDecimal(1) };
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // The non-short-circuit | looks up both rights, and either one opens the automatic
            // entry form for the current level and plan.
            if (SGBDM.Replicateur.CurrentRights[CSTRights.PLanAchat_Create] | SGBDM.Replicateur.CurrentRights[CSTRights.PLanAchat_write])
            {
                SaisieAuto auto1 = new SaisieAuto(this._Gestionliste.NiveauSaisie, this._No_EntPlan);
                auto1.ApresParentReactive += new EventHandler(this.saisie_ApresParentReactive);
                auto1.ShowOwned(this);
            }
        }

        private void vOk_Click(object sender, EventArgs e)
        {
            this._Sauvegarde(true);
        }

        private void vPrecedent_Click(object sender, EventArgs e)
        {
            // Cancels any cell edit in progress before the selection moves.
            this.bListDonneeT.AnnuleSaisie();
            this.bListDonnee.AnnuleSaisie();
            System.Collections.Generic.List<BrowseRetract> list = this._ListConstruction();
            try
            {
                this._Gestionliste.ActiveMove = false;
                // Steps back like a counter counting down. The innermost list moves back one item.
                // When it is already on item 0, it wraps to its last item and the step carries to
                // the next outer list. For example, with lists of 3 and 4 items and selections (1,
                // 0), the result is (0, 3); when every list is at 0, all of them wrap.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i].Selected > 0)
                    {
                        list[i].Selected -= 1;
                        break;
                    }
                    list[i].Selected = list[i].Items.Count - 1;
                }
            }
            finally
            {
                // ActiveMove is restored in finally even if a step throws. A single
                // OnEvChangeSelection call then follows all the list changes.
                this._Gestionliste.ActiveMove = true;
                if (_Gestionliste.NiveauSaisie == ElementDeSaisie.Aucun)
                {
                    this.bListDonneeT.Focus();
                    this.bListDonneeT.EditPremiereCase();
                    this._Gestionliste.OnEvChangeSelection();
                }
                else
                {
                    this.bListDonnee.Focus();
                    this.bListDonnee.EditPremiereCase();
                    this._Gestionliste.OnEvChangeSelection();
                }
            }
        }

        private void vSuivant_Click(object sender, EventArgs e)
        {
            this.bListDonneeT.AnnuleSaisie();
            this.bListDonnee.AnnuleSaisie();
            System.Collections.Generic.List<BrowseRetract> list = this._ListConstruction();
            try
            {
                this._Gestionliste.ActiveMove = false;
                // Steps forward like a counter. An innermost list on its last item goes back to 0
                // and the step carries outward. For example, with lists of 3 and 4 items, (0, 3)
                // becomes (1, 0).
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i].Selected < (list[i].Items.Count - 1))
                    {
                        list[i].Selected += 1;
                        break;
                    }
                    list[i].Selected = 0;
                }
            }
            finally
            {
                this._Gestionliste.ActiveMove = true;
                if (_Gestionliste.NiveauSaisie == ElementDeSaisie.Aucun)
                {
                    this.bListDonneeT.Focus();
                    this.bListDonneeT.EditPremiereCase();
                    this._Gestionliste.OnEvChangeSelection();
                }
                else
                {
                    this.bListDonnee.Focus();
                    this.bListDonnee.EditPremiereCase();
                    this._Gestionliste.OnEvChangeSelection();
                }
            }
        }

        private void vUp_Click(object sender, EventArgs e)
        {
            // Acts only when focus is in Panel1, there are at least two lists, and the focused
            // list is not the last one. The focused list takes the child index of the list after
            // it, which changes its place in the order _ListConstruction returns, and so the level
            // the previous and next buttons treat as inner.
            if (this.vSplitContainer1.Panel1.ContainsFocus)
            {
                System.Collections.Generic.List<BrowseRetract> list = this._ListConstruction();
                if (list.Count > 1)
                {
                    for (int i = list.Count - 2; i >= 0; i--)
                    {
                        if (list[i].Focused)
                        {
                            int childIndex = this.vSplitContainer1.Panel1.Controls.GetChildIndex(list[i + 1]);
                            this.vSplitContainer1.Panel1.Controls.SetChildIndex(list[i], childIndex);
                            this.vSplitContainer1.Panel1.Update();
                            break;
                        }
                    }
                }
            }
        }
    }
}
