/*
 * Formats a bank-deposit report in which each level-1 data line marks a new deposit. BeginRender
 * loads the header information for the first deposit. ControlDataLine switches that information at
 * every later break and flags a page jump, which RenderLine turns into an oversized line height so
 * that the next detail line starts a new page. The first-page header then prints the deposit
 * title, bank name, bank address and an optional account from the current information.
 */
using System;
using VReport.Formaters;
using VReport.ReportDatas;
using PdfSharp.Drawing;
using InfosReaders;
using VReport;
using VReport.Formaters.PrintableUtils;
using TemplateObjet.API;
using LoadResources;

namespace EditionsSpec.RemisesBanque
{
    public class PFormatRemiseEnBanque : PrintableFormater
    {
        /// <summary>
        /// Data lines at this level are break lines, one per deposit, and they draw nothing
        /// themselves.
        /// </summary>
        private const int _RupturePosition = 1;

        InfosReaders.InfosRemiseEnBanque _CurrentEntInfos = null;

        RemiseEnBanque _RemiseEnBanque = null;
        
        /// <summary>
        /// Holds the first break line found in DataSetLines. ControlDataLine compares against it so
        /// that only later breaks cause a page jump.
        /// </summary>
        VReport.ReportDatas.DataSetLine _Rupture = null;

        /// <summary>
        /// Set when a later break is seen, and cleared by the next RenderLine call.
        /// </summary>
        bool _NeedJumpNextPage = false;
		
		public PFormatRemiseEnBanque(RemiseEnBanque rbanque)
		{
			_RemiseEnBanque = rbanque;
		}
		
		public override void BeginRender()
		{
			try
			{
				_Rupture = null;
				// Récupération de la définition de rupture de caisse (son second champ à chaque fois)
				foreach (DataSetLine Data in this.DataSetLines)
				{
	                if (Data.Level == _RupturePosition)
					{
						_Rupture = Data;
						break;
					}
				}
				if (_Rupture != null)
				{
	                // Deposit information is looked up by the break line's Key converted to a
	                // string. When there is no break line, the Empty information is used.
	                _CurrentEntInfos = _RemiseEnBanque._Infos[Convert.ToString(_Rupture.Key)];
				}
	            else _CurrentEntInfos = InfosRemiseEnBanque.Empty;
			}
			catch
			{ }

            base.BeginRender();
        }

        protected override bool ControlDataLine(DataSetLine DataLine)
        {
            // Les lignes de rupture RAZ le Pdt et saute de page
            if (DataLine.Level == _RupturePosition)
			{
                // Each break restarts the survey state and switches to that deposit's information.
                SurveyReset();
                _CurrentEntInfos=_RemiseEnBanque._Infos[Convert.ToString(DataLine.Key)];
                
                // The first break returns false without delegating and sets no jump, because
                // BeginRender already loaded its information.
                if (DataLine == _Rupture) return false;
				else
				{
					_NeedJumpNextPage=true;
					return base.ControlDataLine(DataLine);
				}
			}
			else return base.ControlDataLine(DataLine);
        }

        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            // Les lignes de rupture RAZ le Pdt
            if (Data.Level == _RupturePosition) return 0;
            // On saute à la page suivante pour la première ligne suivant une rupture
			else if (_NeedJumpNextPage)
			{
				_NeedJumpNextPage=false;
				// Pour que le Position de la ligne en cours soit sur la première ligne de la nouvelle page
				_NoPage = 0;
				// A height one unit larger than the page cannot fit, which pushes the current
				// position onto the next page.
				return GetPageSize() + 1;
			}
			else return base.RenderLine(Position, Data, Evaluate);
        }

        /// <summary>
        /// Affiche un détail
        /// </summary>
        /// <param name="Evaluate">Si true, ne fait que calculer</param>
        /// <param name="Position">Position du dessin</param>
        /// <param name="labelWidth">Taille du champ libellé</param>
        /// <param name="Label">Libellé du détail</param>
        /// <param name="Value">Valeur du détail</param>
        /// <returns>Taille Y occupée par le dessin</returns>
        protected double PrintLabelValue(bool Evaluate, double Position, double labelWidth, string Label, string Value)
        {
            XStringFormat SFLeft = new XStringFormat();
            SFLeft.Alignment = XStringAlignment.Near;
            SFLeft.LineAlignment = XLineAlignment.Center;

            VReport.Formaters.PrintableUtils.PFontModifier fMod = new VReport.Formaters.PrintableUtils.PFontModifier(1d);
            XFont fLabel = Styles.GetFont(fMod).Font;
            

            XSize szLabel = CorrectSizeWithMultilines(Label, fLabel, SFLeft, labelWidth, Styles.HConvSpace * 2);
            // The value is measured with an extra leading W, so its box is sized for one more wide
            // character than is actually drawn.
            XSize szValue = CorrectSizeWithMultilines("W" + Value, fLabel, SFLeft, PageBounds.Width - labelWidth - Styles.HConvSpace * 4, Styles.HConvSpace * 2);

            if (!Evaluate)
            {
                AdvancedMLDrawString(
                    Styles,
                    Renderer,
                    Label,
                    fLabel,
                    Styles.Headers.BrushForeground,
                    new XRect(PageBounds.X, Position, labelWidth, szLabel.Height),
                    SFLeft);

                AdvancedMLDrawString(
                    Styles,
                    Renderer,
                    Value,
                    fLabel,
                    Styles.Headers.BrushForeground,
                    new XRect(PageBounds.X + labelWidth + Styles.HConvSpace * 4, Position, PageBounds.Width - labelWidth - Styles.HConvSpace * 4, szValue.Height),
                    SFLeft);
            }

            // The taller of the two columns sets the line height: a label of 12 and a value of 30
            // give 30 plus VConvSpace.
            if (szLabel.Height < szValue.Height) return szValue.Height + Styles.VConvSpace;
            else return szLabel.Height + Styles.VConvSpace;
        }

        private string AddIfDefined(string chaine, string ajout)
        {
            // Joins with a newline and skips empty parts: ("A","B") gives "A", a newline, then
            // "B"; ("","B") gives "B"; ("A","") gives "A".
            if (ajout != "")
            {
                if (chaine != "") return chaine + Environment.NewLine + ajout;
                else return ajout;
            }
            else return chaine;
        }


        protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            // Without deposit information, the header reserves only a tiny height and draws
            // nothing.
            if (_CurrentEntInfos == null)
                return 0.1d;

            double localPosition = Position;

            this._TitlePageRelativeMaxSize = this._TitlePageRelativeMinSize = 0.7f;

            ReportLocalizedName = LoadPack.StringLangFormat(RenderCulture, "Remise en banque {0} du {1}", _CurrentEntInfos.CodeRemise, _CurrentEntInfos.Date.ToString("d", RenderCulture));
            // The sub-name is invalidated after the report name changes for each deposit.
            InvalidateReportSubName();

            Position += base.BeginPageDrawFirstPageHeader(Evaluate, Position);

            // Labels take one sixth of the page width, and values get the rest minus four
            // horizontal spacings.
            double labelWidth = PageBounds.Width / 6;

            Position += PrintLabelValue(Evaluate, Position, labelWidth, "Libellé de la remise", FormatString.Style(_CurrentEntInfos.Libelle));
            Position += PrintLabelValue(Evaluate, Position, labelWidth, "Nom de la banque de remise", _CurrentEntInfos.CompteBancaire.Banque.Nom.ToUpper());
            // The nested calls build the address from the innermost call outward. They produce one
            // line each for Adresse1 to Adresse3, the postcode, the city and the country, and skip
            // any empty one.
            Position += PrintLabelValue(Evaluate, Position, labelWidth, "Adresse de la banque",
                AddIfDefined(_CurrentEntInfos.CompteBancaire.Banque.Adresse1,
                    AddIfDefined(_CurrentEntInfos.CompteBancaire.Banque.Adresse2,
                        AddIfDefined(_CurrentEntInfos.CompteBancaire.Banque.Adresse3,
                            AddIfDefined(_CurrentEntInfos.CompteBancaire.Banque.CP.ToUpper(),
                                AddIfDefined(FormatString.StylePrenom(_CurrentEntInfos.CompteBancaire.Banque.Ville),
                                    _CurrentEntInfos.CompteBancaire.Banque.Pays.Nom.ToUpper()))))));
            Position += Styles.VConvSpace * 4;
            // The account line is printed only when the RIB is not blank, and it follows a gap of
            // four vertical spacings.
            if (_CurrentEntInfos.CompteBancaire.RIB.Trim() != "") Position += PrintLabelValue(Evaluate, Position, labelWidth, "Compte", _CurrentEntInfos.CompteBancaire.RIB);

            return Position - localPosition;
        }
	}
}
