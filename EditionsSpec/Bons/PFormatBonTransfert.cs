/*
 * Specialises the voucher layout for transfers between a sending and a receiving party, shown side
 * by side as shops or, when BON_SOCIETE is set, as companies. The title carries both shop codes,
 * and the info line shows the transfer date. After the base totals, a TalonTVA block is appended
 * when the edition parameters ask for it. TalonTVA is bound at construction to three column UIDs.
 */
using System;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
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
    public class PFormatBonTransfert : PFormatBon
    {
        /// <summary>
        /// Created once per formatter and reused for every bon.
        /// </summary>
        VReport.Utilitaires.TalonTVA TalonTVA = null;
        public PFormatBonTransfert(BonsTransfert bons)
            : base(bons)
        {
            TalonTVA = new TalonTVA(this, "{NO_BON}", "{TAUX_TAXE}", "{PAHT_PR_TAXE}");
        }
        public override string ToString()
        {
            return LoadPack.Translate("Bon(s) de transfert");
        }

        /// <summary>
        /// Same layout as the base info text, with the transfer date in place of the delivery date
        /// and fees.
        /// </summary>
        protected override string GetInfosTag()
        {
            String Libelle = System.Convert.ToString(CurrentEntInfos["lib"]);
            if (Libelle != "")
                Libelle = '\n' + Libelle;

            DateTime DateTransfert = (DateTime)(CurrentEntInfos["datetra"]);
            DateTime DerniereModification = DateTime.Parse((String)(CurrentEntInfos["lastmodif"]));
            return GetSpecialInfos()
                + LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                "Collection {0}, Transfert du {1}, \ndernière modification sur ce transfert le {2} à {3}",
                CurrentEntInfos["collection"], DateTransfert.ToString("d", ReportDataSet.RenderCulture), DerniereModification.ToString("d", ReportDataSet.RenderCulture), DerniereModification.ToString("T", ReportDataSet.RenderCulture)
                ) + Libelle;
        }

        /// <summary>
        /// The sender is on the left and the receiver on the right, each a quarter page wide.
        /// Titles sit at PageBounds.Top, and the blocks start a quarter of the title height below
        /// them rather than VConvSpace as in the base. Returns the title height plus the taller
        /// block.
        /// </summary>
        protected override double MagasinsHook(bool Evaluate, double Position)
        {
            double BlockSize = System.Convert.ToInt32(PageBounds.Width / 4);
            double ret = 0;
            String sTitle1, sTitle2;

            if ((_bons.Params & ParamMvtEdition.BON_SOCIETE) == 0)
            {
                sTitle1 = LoadPack.Translate("Magasin émetteur:");
                sTitle2 = LoadPack.Translate("Magasin récepteur:");
            }
            else
            {
                sTitle1 = LoadPack.Translate("Société émettrice:");
                sTitle2 = LoadPack.Translate("Société réceptrice:");
            }

            XFont FHeads = Styles.GetFont(new PFontModifier(.8, XFontStyle.Bold)).Font;

            XStringFormat XFormat = new XStringFormat();
            XFormat.Alignment = XStringAlignment.Near;
            XFormat.LineAlignment = XLineAlignment.Center;

            XSize fSize = Renderer.MeasureString(sTitle1, FHeads, XFormat);

            // Dessin sur état
            if (!Evaluate)
            {
                AdvancedDrawString(Styles, Renderer, sTitle1, FHeads, Styles.Headers.BrushForeground, new XRect(PageBounds.Left, PageBounds.Top, BlockSize, fSize.Height), XFormat);
                AdvancedDrawString(Styles, Renderer, sTitle2, FHeads, Styles.Headers.BrushForeground, new XRect(PageBounds.Right - BlockSize, PageBounds.Top, BlockSize, fSize.Height), XFormat);
            }

            ret += fSize.Height + fSize.Height / 4;
            
            double MagD, MagC;
            if ((_bons.Params & ParamMvtEdition.BON_SOCIETE) == 0)
            {
                // The shop variant uses FormatMag, whose names are already upper-case.
                MagD = HeaderBlocPut(Evaluate, FormatMag("magd"), GetAddrBlock("magd"), GetTelBlock("magd"), PageBounds.Left, PageBounds.Top + ret, BlockSize);
                MagC = HeaderBlocPut(Evaluate, FormatMag("magc"), GetAddrBlock("magc"), GetTelBlock("magc"), PageBounds.Right - BlockSize, PageBounds.Top + ret, BlockSize);
            }
            else
            {
                MagD = HeaderBlocPut(Evaluate, ((String)CurrentEntInfos["socdnom"]).ToUpper(), GetAddrBlock("socd"), GetTelBlock("socd"), PageBounds.Left, PageBounds.Top + ret, BlockSize);
                MagC = HeaderBlocPut(Evaluate, ((String)CurrentEntInfos["soccnom"]).ToUpper(), GetAddrBlock("socc"), GetTelBlock("socc"), PageBounds.Right - BlockSize, PageBounds.Top + ret, BlockSize);
            }    

            if (MagD < MagC) MagD = MagC;

            return ret + MagD;
        }

        /// <summary>
        /// Example: a default edition with code 125 from shop 01 to shop 07 gives "Bon de transfert
        /// n° 125-01/07".
        /// </summary>
        protected override String GetTitle()
        {
            if (CurrentEntInfos != null)
            {
                String TitleEdition;
                switch (_bons.TypeBon)
                {
                    case CronArgsBon.TypeEditionBon.Annulation:
                        TitleEdition = LoadPack.Translate("Qtés. Annulées du transfert");
                        break;
                    case CronArgsBon.TypeEditionBon.Reception:
                        TitleEdition = LoadPack.Translate("Preuve de transfert");
                        break;
                    case CronArgsBon.TypeEditionBon.Reliquats:
                        TitleEdition = LoadPack.Translate("Reliquats de transfert");
                        break;
                    default:
                        TitleEdition = LoadPack.Translate("Bon de transfert");
                        break;
                }

                return LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "{0} n° {1}", TitleEdition, CurrentEntInfos["code"])
                    + '-' + System.Convert.ToString(CurrentEntInfos["magdcode"]) + '/' + System.Convert.ToString(CurrentEntInfos["magccode"]);
            }

            return "";
        }

		/// <summary>
		/// Draws the base totals first, then the TalonTVA block directly below at vPosition + Nb,
		/// keyed by the last total line. The block is added only when a total exists and Params
		/// shares a bit with 5. The combined height is returned, so simulate and draw passes agree.
		/// </summary>
		protected override double EndEditionRender(double vPosition, bool Simulate)
		{
			// Totaux
			double Nb = base.EndEditionRender(vPosition, Simulate);
			double Nb2 = 0;
			if (_LastTotal != null && ((int)_bons.Params & 5) > 0)
			{
				Nb2 = TalonTVA.Render(PageBounds.Left, vPosition + Nb, _LastTotal.Key, Renderer, this, Simulate, Report.UserParams);
			}

			return Nb + Nb2;
		}
    }
}
