/*
 * Builds the flat report lines of the cash-register draft report from per-page data keyed by date,
 * store and register. Labels go into the reference dictionaries through StoreRef and are read back
 * through GetRef while lines are built. OnLinearize walks BrouillardDatas in key order and lets
 * each PageResult emit its lines. When the GroupCaisseOnComptable option is set, it also appends
 * accounting sections grouped by date and store. The lines are kept in BrouillardLines, which
 * InitBiggestValues reads to size columns by each line's type tag in column 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepGestionSQL;
using System.Globalization;
using LoadResources;
using Filters;
using TemplateObjet;
using DalvaFen;
using static RepGestionBase.Utilitaire.TacheCron.CronArgsBrouillard;

namespace EditionsSpec.Brouillard
{
    class BrouillardDataSet : VReport.ReportDatas.DataSet
    {
        public ZCaisse Z = null;
        public string[] MaxsDetail;

        public BrouillardDataSet(ProgressTraitment InitTraitment, ISqlConnectionsPool SQLLink, VReport.VReport ParentReport, CultureInfo CultureProvider) :
            base(InitTraitment, SQLLink, ParentReport, CultureProvider)
        {
        }

        /// <summary>
        /// The SortedList keeps pages in key order, so the store grouping in OnLinearize sees them
        /// in that order and only merges pages that are adjacent.
        /// </summary>
        internal SortedList<DateMagCaisseIndex, PageResult> BrouillardDatas = new SortedList<DateMagCaisseIndex, PageResult>();
        /// <summary>
        /// Filled by OnLinearize instead of being returned from it; InitBiggestValues measures
        /// columns from this list.
        /// </summary>
        internal List<VReport.ReportDatas.DataSetLine> BrouillardLines = new List<VReport.ReportDatas.DataSetLine>();

        public Dictionary<string, string> Magasins = new Dictionary<string, string>();
        public Dictionary<string, string> Vendeurs = new Dictionary<string, string>();

        public Dictionary<DateMagCaisseIndex, string> LibelleJournees = new Dictionary<DateMagCaisseIndex, string>();
        public Dictionary<string, string> Clients = new Dictionary<string, string>();
        public Dictionary<string, string> Modeles = new Dictionary<string, string>();
        public Dictionary<string, string> RFS = new Dictionary<string, string>();

        /// <summary>
        /// Returns "-" when the code is null or was never stored, so a missing reference shows a
        /// dash instead of throwing.
        /// </summary>
        public string GetRef(Dictionary<string, string> dico, string no)
        {
            if (no == null)
                return "-";
            else
                if (dico.ContainsKey(no))
                return dico[no];
            else
                return "-";
        }

        /// <summary>
        /// Adds or overwrites, so storing the same code twice keeps the last label.
        /// </summary>
        public void StoreRef(Dictionary<string, string> dico, string no, string libelle)
        {
            if (dico.ContainsKey(no))
                dico[no] = libelle;
            else
                dico.Add(no, libelle);
        }

        /// <summary>
        /// Creates the page for Index on first use, so vendor rows for a new date, store and
        /// register need no earlier setup.
        /// </summary>
        public void AddDetailsVendeur(CultureInfo Culture, DateMagCaisseIndex Index,
            string Vendeur, int NbTickets, int QteVte, int QteRet, decimal CATheo, decimal Soldes, decimal Remises)
        {
            if (!BrouillardDatas.ContainsKey(Index))
                BrouillardDatas.Add(Index, new PageResult(Culture, Index));

            PageResult PR = BrouillardDatas[Index];
            DataLine_Vendeur DetVendeur = new DataLine_Vendeur(PR);
            DetVendeur.Vendeur = Vendeur;
            DetVendeur.NbTickets = NbTickets;
            DetVendeur.Qte_Vendues = QteVte;
            DetVendeur.Qte_Retour = QteRet;
            DetVendeur.CATheorique = CATheo;
            DetVendeur.Soldes = Soldes;
            DetVendeur.Remises = Remises;
            PR.AddDetailsVendeur(DetVendeur);
        }

        /// <summary>
        /// Does nothing unless GroupCaisseOnComptable is set. For each (register number, details)
        /// pair it writes a type-3 header carrying the register number, then that register's
        /// details, and sums them into Total. With two or more registers a last section keyed "-1"
        /// holds the sum; e.g. registers 1 and 2 give headers "1", "2", then "-1".
        /// </summary>
        protected void LinearizeDetailComptable(PageResult pr, List<VReport.ReportDatas.DataSetLine> List, List<KeyValuePair<int, DetailsComptables>> Details)
        {
            if ((((BrouillardCaisse)this.Report).BrouillardOptions & BrouillardOptions.GroupCaisseOnComptable) == BrouillardOptions.GroupCaisseOnComptable)
            {
                DetailsComptables Total = new DetailsComptables();

                VReport.ReportDatas.DataSetLine dsLine = new VReport.ReportDatas.DataSetLine(this, null, 0, 0, pr.Key, 11);
                int Index = 0;
                int NbDetails = 0;

                foreach (KeyValuePair<int, DetailsComptables> KV in Details)
                {
                    NbDetails++;
                    dsLine = new VReport.ReportDatas.DataSetLine(this, null, 0, 0, pr.Key, 11);
                    Index = 0;
                    dsLine.ColumnsDatas[Index++] = 3;
                    dsLine.ColumnsDatas[Index++] = Convert.ToString(KV.Key);
                    List.Add(dsLine);
                    pr.LinearizeDetailComptable(this, List, KV.Value);
                    Total.Add(KV.Value);
                }
                if (NbDetails > 1)
                {
                    dsLine = new VReport.ReportDatas.DataSetLine(this, null, 0, 0, pr.Key, 11);
                    Index = 0;
                    dsLine.ColumnsDatas[Index++] = 3;
                    dsLine.ColumnsDatas[Index++] = "-1";
                    List.Add(dsLine);
                    pr.LinearizeDetailComptable(this, List, Total);
                }
            }
        }

        /// <summary>
        /// Pages of consecutive keys sharing date and no_magasin form one group whose registers are
        /// collected in GroupMagasin. The group's accounting sections are written when the date or
        /// store changes, so they follow all of the group's page lines and come before the next
        /// page. The built lines go to BrouillardLines, and an empty list is returned.
        /// </summary>
        protected override List<VReport.ReportDatas.DataSetLine> OnLinearize(ProgressTraitment Traitment)
        {
            List<VReport.ReportDatas.DataSetLine> List = new List<VReport.ReportDatas.DataSetLine>();
            bool TriParMagasin = (((BrouillardCaisse)this.Report).BrouillardOptions & BrouillardOptions.GroupCaisseOnComptable) == BrouillardOptions.GroupCaisseOnComptable &&
                (((BrouillardCaisse)this.Report).BrouillardOptions & BrouillardOptions.GroupCaisseOnComptable) == BrouillardOptions.GroupCaisseOnComptable;
            List<KeyValuePair<int, DetailsComptables>> GroupMagasin = new List<KeyValuePair<int, DetailsComptables>>();
            PageResult PRMagasin = null;
            foreach (PageResult pr in BrouillardDatas.Values)
            {
                if (TriParMagasin)
                {
                    // The check runs before the current page is added, so the flushed group ends
                    // with the previous page, whose key labels its lines, and the current page
                    // starts the new group.
                    if (PRMagasin == null || pr.Key.date != PRMagasin.Key.date || pr.Key.no_magasin != PRMagasin.Key.no_magasin)
                    {
                        if (PRMagasin != null)
                        {
                            LinearizeDetailComptable(PRMagasin, List, GroupMagasin);
                            GroupMagasin.Clear();
                        }
                    }
                    PRMagasin = pr;
                    GroupMagasin.Add(new KeyValuePair<int, DetailsComptables>(pr.Key.no_caisse, pr.DocumentComptable));
                }

                // Discount handling from RbRemise applies only to pages dated on or after the
                // activation date. The last argument is false when accounting is grouped by store.
                pr.Linearize(this, List, this.Report.UserParams.Comportement.RbRemise && this.Report.UserParams.Comportement.DateDActivation.Date <= pr.Key.date.Date, !TriParMagasin);
            }
            if (TriParMagasin)
            {
                // Flushes the last group, which no later change of date or store would trigger.
                if (GroupMagasin.Count > 0)
                {
                    LinearizeDetailComptable(PRMagasin, List, GroupMagasin);
                    GroupMagasin.Clear();
                }
            }
            BrouillardLines = List;
            return new List<VReport.ReportDatas.DataSetLine>();
        }

        /// <summary>
        /// Resets each column's tracker, then feeds each line to the column range of its type: 0 →
        /// columns 0–9, 1 → 10–22, 2 → 23–27, 3 → 28–35. Any other tag gives size -1, so the loop
        /// adds nothing. E.g. a type-1 line updates columns 10 to 22, each reading the line value
        /// at that column's DataStockIndex.
        /// </summary>
        public override void InitBiggestValues()
        {
            foreach (VReport.Configuration.ColumnParameter Cd in this.Report.ColumnsDesc)
                Cd.BiggestValue = new VReport.ReportDatas.BiggestValueInfo();
            int BeginColumn, ColumnSize;
            foreach (VReport.ReportDatas.DataSetLine dsLine in BrouillardLines)
            {
                BeginColumn = 0;
                ColumnSize = -1;
                switch ((int)dsLine.ColumnsDatas[0])
                {
                    case 0:
                        BeginColumn = 0;
                        ColumnSize = 10;
                        break;
                    case 1:
                        BeginColumn = 10;
                        ColumnSize = 13;
                        break;
                    case 2:
                        BeginColumn = 23;
                        ColumnSize = 5;
                        break;
                    case 3:
                        BeginColumn = 28;
                        ColumnSize = 8;
                        break;
                    default:
                        ColumnSize = -1;
                        break;
                }
                for (int i = BeginColumn; i < BeginColumn + ColumnSize; i++)
                    this.Report.ColumnsDesc[i].BiggestValue.Add(this.Report.ColumnsDesc[i], dsLine.ColumnsDatas[this.Report.ColumnsDesc[i].DataStockIndex]);
            }
        }
    }
}
