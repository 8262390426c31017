using System.Collections.Generic;
using System.Globalization;
using TemplateObjet.API;

namespace ImpressionDirect.Ticket
{
    /// <summary>
    /// Base des tickets de caisse Epson : lignes de somme, séparateurs et cumul de TVA à la
    /// largeur du ticket (ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket), comme
    /// FacturetteEpson le fait à la largeur de la facturette.
    /// </summary>
    public abstract class TEpson : CodePos
    {
        protected string _Symbole = "";
        protected NumberFormatInfo _NumberFormatInfo = null;
        /// <summary>
        /// Format des montants ; vidé quand la vente s'imprime sans prix, les montants ne
        /// s'impriment alors pas.
        /// </summary>
        protected string _SSomme = "{0:c}";

        /// <summary>
        /// Libellé sur la largeur moins 13, un espace, puis le montant sur 12 colonnes.
        /// </summary>
        public void WriteSommeTiketB(string libelle, decimal Montant)
        {
            WriteLn(string.Format("{0} {1}",
                                FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 3),
                                FormatString.PadLeft(string.Format(_NumberFormatInfo, _SSomme, Montant), 12)));
        }

        /// <summary>
        /// En double largeur, chaque caractère prend deux colonnes : la colonne du libellé se
        /// calcule sur la moitié de la largeur.
        /// </summary>
        public void WriteSommeTiketBX2(string libelle, decimal Montant)
        {
            WriteLn(string.Format("{0} {1}",
                                FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2 - 10 - 3),
                                FormatString.PadLeft(string.Format(_NumberFormatInfo, _SSomme, Montant), 12)));
        }

        public void BarTotalisationTiketB()
        {
            WriteLn(string.Format("{0} {1}",
                "".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 3),
                "".PadLeft(12, '-')));
        }

        public void WriteDecaleTiketB(string libelle)
        {
            WriteLn(string.Format("{0}{1}",
                "".PadRight(4),
                FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 4)));
        }

        public void SeparateurTiketB()
        {
            WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }

        #region Tva
        protected class cTva
        {
            public decimal Taux;
            public decimal HT;
            public decimal TTC;

            public cTva(decimal Taux)
            {
                this.Taux = Taux;
            }
        }

        /// <summary>
        /// Classe les groupes de TVA par taux.
        /// </summary>
        protected class CompTva : IComparer<cTva>
        {
            public int Compare(cTva x, cTva y)
            {
                return x.Taux.CompareTo(y.Taux);
            }
        }
        #endregion
    }
}
