/*
 * Specialises the voucher layout for purchase orders. The title combines the edition kind
 * (cancelled quantities, receipt, remainders) with the order type, and the info line shows the
 * order date instead of the delivery date and fees. The constructor subscribes to SurveyAlert so
 * that each Bons.SurveyDateLiv survey inserts a forecast delivery date line, drawn or only
 * measured according to Args.Simulate.
 */
using System;
using PdfSharp.Drawing;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.Formaters.PrintableUtils.P;
using VReport.ReportDatas;
using DalvaFen;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Drawing;
using VReport.Utilitaires;
using TemplateObjet;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;

namespace EditionsSpec.Bons
{
    public class PFormatBonCde : PFormatBon
    {
        public PFormatBonCde(BonsCommande bons)
            : base(bons)
        {
            SurveyAlert += new VReportFormater.SurveyAlertEventHandler(PFormatBonCde_SurveyAlert);
        }
        public override string ToString()
        {
            return LoadPack.Translate("Bon(s) de commande");
        }

        /// <summary>
        /// Prints one line below Args.Position with the forecast date read from the line's survey
        /// column, an SQL date string shown as a short date. Args.Position advances by one line
        /// plus two spacings in both simulate and draw passes, so the layout matches.
        /// </summary>
        void PFormatBonCde_SurveyAlert(VReportFormater Source, VReportFormater.SurveyAlertEventArgs Args)
        {
            if(Args.Survey is Bons.SurveyDateLiv)
            {
                PrintableFormaterStyle XS = Styles.Levels[0].Normal;
                PrintableFontStyle.FontData FLine = Styles.GetFont(XS.FontModifier);

                if (!Args.Simulate)
                {

                    double VPos = Args.Position + Styles.VConvSpace;

                    System.Drawing.StringFormat XSFormat = new System.Drawing.StringFormat();
                    XSFormat.Alignment = System.Drawing.StringAlignment.Near;
                    XSFormat.LineAlignment = System.Drawing.StringAlignment.Center;

                    AdvancedDrawString(Styles, Renderer, LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Date de livraison prévisionnelle des articles suivants : {0}", StringSQL.FromSQLDateTime((String)Args.Line.ColumnsDatas[Args.Survey.DataStockIndex]).ToString("d", ReportDataSet.RenderCulture)),
                        FLine.Font, XS.BrushForeground, new XRect(PageBounds.Left, VPos, PageBounds.Width, FLine.BaseLineHeight(Renderer)), XS.StringFormat);

                }

                Args.Position += FLine.BaseLineHeight(Renderer) + Styles.VConvSpace * 2;
            }
        }

        protected override string GetInfosTag()
        {
            String Libelle = System.Convert.ToString(CurrentEntInfos["lib"]);
            if (Libelle != "")
                Libelle = '\n' + Libelle;

            // Unlike the base, no fee figure is shown, so TailleDecimal is not used.
            DateTime DateCommande = (DateTime)(CurrentEntInfos["datecde"]);
            DateTime DerniereModification = DateTime.Parse((String)(CurrentEntInfos["lastmodif"]));
            return GetSpecialInfos()
                + LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                "Collection {0}, Commande du {1}, \ndernière modification sur cette commande le {2} à {3}",
                CurrentEntInfos["collection"], DateCommande.ToString("d", ReportDataSet.RenderCulture), DerniereModification.ToString("d", ReportDataSet.RenderCulture), DerniereModification.ToString("T", ReportDataSet.RenderCulture)
                ) + Libelle;
        }

        /// <summary>
        /// Picks a template with a {0} slot for the order type description, minus its first six
        /// characters. A Reception edition gives "Réception de " plus that description, then "n°"
        /// and the code; unlisted kinds use the bare description.
        /// </summary>
        protected override string GetTitle()
        {
            if (CurrentEntInfos != null)
            {
                String TitleEdition;
                switch(_bons.TypeBon)
                {
                    case CronArgsBon.TypeEditionBon.Annulation:
                        TitleEdition = LoadPack.Translate("Qtés. Annulées de {0}");
                        break;
                    case CronArgsBon.TypeEditionBon.Reception:
                        TitleEdition = LoadPack.Translate("Réception de {0}");
                        break;
                    case CronArgsBon.TypeEditionBon.Reliquats:
                        TitleEdition = LoadPack.Translate("Reliquats de {0}");
                        break;
                    default:
                        TitleEdition = "{0}";
                        break;
                }

                TypeCde BonType = (TypeCde)System.Convert.ToInt32(CurrentEntInfos["type"]);
                TitleEdition = String.Format(TitleEdition,
                    EnumDescription.ReturnDescription(ReportDataSet.RenderCulture, BonType).Substring(6));

                return LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0} n° {1}", TitleEdition, CurrentEntInfos["code"]);
            }

            return "";
        }
    }
}
