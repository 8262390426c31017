/*
 * Holds one sale (debit) of a report page and writes it as 14-column type-1 lines: a header, an
 * optional notes line, its payment lines, then its article lines.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepGestionSQL;
using LoadResources;
using DalvaFen;

namespace EditionsSpec.Brouillard
{
    class DataLine_Detail
    {
        public long nCodeDebit = 0;
        public string CodeDebit = "";
        public string CodeCaissier = "";
        public string NoClient = "";
        public string CodeClient = "";
        public string Motif = "";
        public bool DebitEnAttente = false;
        public bool DebitAnnule = false;

        public List<DataLine_DetailArticle> DetailsArticle = new List<DataLine_DetailArticle>();
        public List<DataLine_DetailReg> DetailsReglements = new List<DataLine_DetailReg>();

        /// <summary>
        /// The header shows the debit code, with "(Annulé)" added or, if not cancelled, "(En
        /// attente)", then the cashier. It then shows the client code and name, the notes, or two
        /// dashes when neither is present. Notes get a second line of their own only when a client
        /// fills the header slots.
        /// </summary>
        public void Linearize(VReport.ReportDatas.DataSet Set, DateMagCaisseIndex Key, List<VReport.ReportDatas.DataSetLine> Lines, bool RbRemise)
        {
            VReport.ReportDatas.DataSetLine Nouveau;
            // Ligne d'entête debit
            Nouveau = new VReport.ReportDatas.DataSetLine(Set, null, 0, 0, Key, 14);
            int Index = 0;
            Nouveau.ColumnsDatas[Index++] = 1;
            string CodeDeb = CodeDebit;
            if (DebitAnnule)
                CodeDeb += " " + LoadPack.Translate("(Annulé)");
            else
                if (DebitEnAttente)
                CodeDeb += " " + LoadPack.Translate("(En attente)");
            Nouveau.ColumnsDatas[Index++] = CodeDeb;
            Nouveau.ColumnsDatas[Index++] = CodeCaissier;

            if (CodeClient == "")
            {
                if (Motif != "")
                {
                    Nouveau.ColumnsDatas[Index++] = LoadPack.Translate(Set.RenderCulture, "Notes");
                    Nouveau.ColumnsDatas[Index++] = Motif;
                }
                else
                {
                    Nouveau.ColumnsDatas[Index++] = "-";
                    Nouveau.ColumnsDatas[Index++] = "-";
                }
            }
            else
            {
                Nouveau.ColumnsDatas[Index++] = LoadPack.StringLangFormat(Set.RenderCulture, "Client n°{0}", CodeClient);
                // The name comes from the data set's Clients map; a null or unknown NoClient shows
                // "-".
                Nouveau.ColumnsDatas[Index++] = ((BrouillardDataSet)Set).GetRef(((BrouillardDataSet)Set).Clients, NoClient);
            }
            Lines.Add(Nouveau);
            if (Motif != "" && CodeClient != "")
            {
                Nouveau = new VReport.ReportDatas.DataSetLine(Set, null, 0, 0, Key, 14);
                Index = 0;
                Nouveau.ColumnsDatas[Index++] = 1;
                Nouveau.ColumnsDatas[Index++] = "";
                Nouveau.ColumnsDatas[Index++] = "";
                Nouveau.ColumnsDatas[Index++] = LoadPack.Translate(Set.RenderCulture, "Notes");
                Nouveau.ColumnsDatas[Index++] = Motif;
                Lines.Add(Nouveau);
            }
            foreach (DataLine_DetailReg DetReg in DetailsReglements)
                DetReg.Linearize(Set, Key, Lines, RbRemise);

            // Sorts in place by no_detail_article, so the stored order changes after the first
            // call; payments keep their insertion order.
            DetailsArticle.Sort(DataLine_DetailArticle.Compare);

            foreach (DataLine_DetailArticle Det in DetailsArticle)
                Det.Linearize(Set, Key, Lines);
        }

        /// <summary>
        /// Orders debits by nCodeDebit ascending in the form List.Sort expects; equal codes return
        /// 0.
        /// </summary>
        public static int Compare(DataLine_Detail detail1, DataLine_Detail detail2)
        {
            if (detail1.nCodeDebit == detail2.nCodeDebit)
                return 0;
            else
                if (detail1.nCodeDebit < detail2.nCodeDebit)
                return -1;
            else
                return 1;
        }

    }
}
