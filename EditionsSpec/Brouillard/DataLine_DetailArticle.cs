/*
 * One article of a sale, written as a type-1 line whose amount columns end with net revenue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepGestionSQL;
using LoadResources;

namespace EditionsSpec.Brouillard
{
    class DataLine_DetailArticle
    {
		public long no_detail_article = 0;
		public string code_vendeur = "";
		public string code_barre = "";
		public string no_critere = "";
		public string no_rfs = "";
		public string taille = "";
		public bool retour_defectueux = false;

		public int quantity = 0;
		public decimal Brut = 0;
		public decimal Remise = 0;
		public decimal Solde = 0;
		/// <summary>
		/// Net after markdowns and discounts: Brut 100, Solde 20, Remise 10 gives 70.
		/// </summary>
		public decimal CANet { get { return Brut - Solde - Remise; } }

        public void Linearize(VReport.ReportDatas.DataSet Set, DateMagCaisseIndex Key, List<VReport.ReportDatas.DataSetLine> Lines)
        {
            VReport.ReportDatas.DataSetLine Nouveau;

            // Ligne article
            Nouveau = new VReport.ReportDatas.DataSetLine(Set, null, 0, 0, Key, 14);
            int Index = 0;
            Nouveau.ColumnsDatas[Index++] = 1;
            Nouveau.ColumnsDatas[Index++] = "";
            Nouveau.ColumnsDatas[Index++] = code_vendeur;
            // A defective return shows its barcode through the translated "RD {0}" format.
            if (retour_defectueux)
                Nouveau.ColumnsDatas[Index++] = LoadPack.StringLangFormat(Set.RenderCulture, "RD {0}", code_barre);
            else
                Nouveau.ColumnsDatas[Index++] = code_barre;
            // Only a null no_critere switches to the RFS map keyed by no_rfs. The default empty
            // string still looks up Modeles, and either lookup falls back to "-".
            if (no_critere == null) 
                Nouveau.ColumnsDatas[Index++] = ((BrouillardDataSet)Set).GetRef(((BrouillardDataSet)Set).RFS, no_rfs);
            else
                Nouveau.ColumnsDatas[Index++] = ((BrouillardDataSet)Set).GetRef(((BrouillardDataSet)Set).Modeles, no_critere);
            Nouveau.ColumnsDatas[Index++] = taille;
            Nouveau.ColumnsDatas[Index++] = quantity;
            Nouveau.ColumnsDatas[Index++] = Brut;
            Nouveau.ColumnsDatas[Index++] = Solde;
            Nouveau.ColumnsDatas[Index++] = Remise;
            Nouveau.ColumnsDatas[Index++] = CANet;
            Lines.Add(Nouveau);
        }


        /// <summary>
        /// Orders articles by no_detail_article ascending; DataLine_Detail sorts its articles with
        /// it before writing them.
        /// </summary>
        public static int Compare(DataLine_DetailArticle detail1, DataLine_DetailArticle detail2)
        {
            if (detail1.no_detail_article == detail2.no_detail_article)
                return 0;
            else
                if (detail1.no_detail_article < detail2.no_detail_article)
                return -1;
            else
                return 1;
        }

    }
}
