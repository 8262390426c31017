using System;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Formaters.PrintableUtils.P;
using TemplateObjet.API;
using VReport.Formaters.PrintableUtils;
using VReport.Constantes;
using sydaZo.GestionCdes;
using InfosReaders;
using VReport.ReportDatas;
using LoadResources;

namespace sydaZo.Bons
{
	/// <summary>
	/// Formater d'impression des listes de bons de commande
	/// </summary>
	public class PFormatBonCdeCli : VReport.Formaters.PrintableFormater
	{
		/// <summary>
		/// Order whose header and addresses are drawn now; it is replaced on each level-1 line in
		/// ControlDataLine, before the page header for that order is drawn.
		/// </summary>
		protected CommandeClient _CurrentCde;
		/// <summary>
		/// Order whose totals EndEditionRender prints; it lags _CurrentCde by one level-1 line,
		/// because a total line is reached after the next order has already been selected.
		/// </summary>
		protected CommandeClient _LastCde;
		// Ligne de total actuelle
		protected DataSetLine _LastTotal = null;
		/// <summary>
		/// Most recent level-1 line seen; it becomes _LastTotal only once a detail line at the
		/// deepest level follows it.
		/// </summary>
		private DataSetLine _PreLastTotal = null;
		private DataSetLine _FirstTotal = null;
		/// <summary>
		/// Set when a new order starts, so that the next non-total line forces a page break instead
		/// of being drawn.
		/// </summary>
		private bool _NeedJumpNextPage = false;

		/// <summary>
		/// Columns to blank out while the total line is drawn; they are filled once, when the
		/// column schema is computed.
		/// </summary>
		private List<PColumn> cToHide = new List<PColumn>();

		protected BonsCommandeClient _bons = null;

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="bons">Objet contenant la liste des commandes à traiter</param>
		public PFormatBonCdeCli(BonsCommandeClient bons)
		{
			_bons = bons;
		}

		/// <summary>
		/// Le nom du formater
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return LoadPack.Translate("Bon(s) de commande client");
		}


		///-------------------------------------------------------
		///			Ajustement du tableau
		///-------------------------------------------------------
		/// <summary>
		/// Masquage de la colonne au niveau du total pour faire la mise en page du total
		/// </summary>
		/// <param name="UID">Identifiant de la colonne</param>
		protected void AddColumnToHideForTotal(string UID)
		{
			// SetVisibility returns null for an unknown UID, so a template without one of these
			// columns is simply skipped.
			PColumn c = ColumnsSchema.SetVisibility(UID, true);
			if (c != null)
				cToHide.Add(c);
		}
		/// <summary>
		/// Gestion du rendu spécifique des colonnes de chiffres
		/// </summary>
		protected override void OnColumnsSchemaComputed()
		{
			base.OnColumnsSchemaComputed();

			// The total line leaves these descriptive columns empty, so only the numeric columns
			// show figures under TOTAUX DU BON.
			AddColumnToHideForTotal("{TAILLE}");
			AddColumnToHideForTotal("{PHOTO}");
			AddColumnToHideForTotal("{CODE_MODELE}");
			AddColumnToHideForTotal("{DESC_MODELE}");
			AddColumnToHideForTotal("{PVUTTC}");
		}

		///-------------------------------------------------------
		
		/// <summary>
		/// Initialisation des première et dernière totalisations.
		/// </summary>
		public override void BeginRender()
		{
			/// (Desactivation) Interdiction du regroupement pour le premier niveau
			try
			{
				// Each level-1 group must stay separate, because each one is a separate order with
				// its own page and totals.
				Report.Options |= ReportOptions.ROP_DONT_REGROUP_SESSIONS_DIRECTLY;

				/// Gestion du basculement des devis
				_FirstTotal = DataSetLines[1];
				// Index 1 is taken as the first level-1 (order) line. If the dataset has fewer
				// lines, the exception is swallowed and _CurrentCde stays null, so the header and
				// totals render nothing.
				_LastTotal = DataSetLines[1];

				_CurrentCde = _bons.FindCde(_FirstTotal.Key);
			}
			catch
			{}
			// Runs outside the try, so rendering still starts when no order could be found.
			base.BeginRender();
		}

		/// <summary>
		/// Bloc traitant du carnet d'adressage
		/// </summary>
		/// <param name="Adresse">Adresse à imprimer</param>
		protected string GetAddrBlock(InfosReaders.InfosAdresse Adresse)
		{
			StringBuilder sbBloc = new StringBuilder();

			// Empty address lines are skipped, but the postcode/city, country and phone lines are
			// always written, even when blank.
			if (Adresse.RaisonSociale != "") sbBloc.AppendLine(Adresse.RaisonSociale);
			if (Adresse.Adresse1 != "") sbBloc.AppendLine(Adresse.Adresse1);
			if (Adresse.Adresse2 != "") sbBloc.AppendLine(Adresse.Adresse2);
			if (Adresse.Adresse3 != "") sbBloc.AppendLine(Adresse.Adresse3);
			sbBloc.AppendLine(Adresse.CodePostal + " " + Adresse.Ville);
			sbBloc.AppendLine((Adresse.Pays.Nom + " " + Adresse.Pays.Province).ToUpper());
			// Adds a phone line to every address block, so both the delivery and billing blocks
			// end with a contact number.
			sbBloc.AppendLine(LoadPack.StringLangFormat(RenderCulture,"En cas de problème : {0}", Adresse.Telephone));

			return sbBloc.ToString();
		}

		/// <summary>
		/// Bloc traitant du carnet d'adressage
		/// </summary>
		/// <param name="Evaluate">On réalise l'impression</param>
		/// <param name="Name">L'entête</param>
		/// <param name="Addr">L'adresse</param>
		/// <param name="Tel">Le téléphone</param>
		/// <param name="XPos">Position droite du bloc par rapport au paramètre Align</param>
		/// <param name="Position">Position du rendu</param>
		/// <param name="WidthBlock">Largeur des blocs a écrire</param>
		/// <param name="RealWidthBlock">Largeur des blocs corrigée par le calcul de taille du texte</param>
		/// <returns>Taille occupée verticalement par le rendu</returns>
		protected double HeaderBlocPut(bool Evaluate,string Name,string Addr,string Tel,double XPos,double Position,double WidthBlock,out double RealWidthBlock)
		{
			double htmp = 0;
			RealWidthBlock = 0;

			XFont fDescSec = Styles.GetFont(new PFontModifier(1.3)).Font;
			XFont fDescPrim = Styles.GetFont(new PFontModifier(1.3,XFontStyle.Bold)).Font;

			XStringFormat AlignLeft = new XStringFormat();
			AlignLeft.LineAlignment = XLineAlignment.Center;
			AlignLeft.Alignment = XStringAlignment.Near;

			XSize szlib = Renderer.MeasureString(Name, fDescPrim,AlignLeft);
			// In Evaluate mode the method only measures the block; the caller uses the returned
			// height and width to place the block before drawing it.
			if (!Evaluate) AdvancedDrawString(Styles, Renderer, Name, fDescPrim, Styles.Headers.BrushForeground, new XRect(XPos, Position, WidthBlock, szlib.Height), AlignLeft);
			// RealWidthBlock keeps the widest of the three measured parts, so a caller can
			// right-align the block to its real text width.
			if (szlib.Width > RealWidthBlock) RealWidthBlock = szlib.Width;
			htmp += szlib.Height;

			/* NOTE InfosCli n'a rien fait pour la spécificité des noms de place. Ils sont utilisés tels quels */
			szlib = CorrectSizeWithMultilines(Addr, fDescSec, AlignLeft, WidthBlock);
			if (szlib.Width > RealWidthBlock) RealWidthBlock = szlib.Width;
			if (!Evaluate)
			{
				AdvancedMLDrawString(Styles, Renderer, Addr, fDescSec, Styles.Headers.BrushForeground, new XRect(XPos, Position + htmp, WidthBlock, szlib.Height), AlignLeft);
			}
			// A gap of one tenth of the address height separates the address from the phone line.
			// For example, an 80 pt address leaves 8 pt before the phone.
			htmp += szlib.Height + (szlib.Height/10.0); // Ajout du Décalage...

			szlib = CorrectSizeWithMultilines(Tel, fDescSec, AlignLeft, WidthBlock);
			if (szlib.Width > RealWidthBlock) RealWidthBlock = szlib.Width;
			if (!Evaluate)
			{
				AdvancedMLDrawString(Styles, Renderer, Tel, fDescSec, Styles.Headers.BrushForeground, new XRect(XPos, Position + htmp, WidthBlock, szlib.Height), AlignLeft);
			}

			return htmp + szlib.Height;
		}
		/// <summary>
		/// Hook sur le rendu des magasins de départ et d'arrivée
		/// </summary>
		/// <param name="Evaluate">On réalise l'impression</param>
		/// <param name="Position">Position du rendu</param>
		/// <returns>Taille occupée verticalement par le rendu</returns>
		protected virtual double MagasinsHook(bool Evaluate, double Position)
		{
			double oldPos = Position;
			string inter;
			if (_CurrentCde.CurrentProfil != null) inter = FormatString.StylePrenom(_CurrentCde.CurrentProfil.Username);
			else inter = "";
			string tag = LoadPack.StringLangFormat(RenderCulture,"A livrer au :");

			XFont fDescSec = Styles.GetFont(new PFontModifier(0.8, XFontStyle.Bold)).Font;
			// Half the page width, less the width of "WWW" as a gutter. For example, on a 500 pt
			// page with "WWW" at 30 pt, each column is 220 pt. Convert.ToInt32 rounds the half
			// width to a whole number.
			double blockwidth = Convert.ToInt32((double)PageBounds.Width / 2.0) - Renderer.MeasureString("WWW", fDescSec).Width;

			XStringFormat AlignLeft = new XStringFormat();
			AlignLeft.Alignment = XStringAlignment.Near;
			AlignLeft.LineAlignment = XLineAlignment.Center;

			XSize szlib = Renderer.MeasureString(tag, fDescSec, AlignLeft);
			if (!Evaluate)
			{
				// Dans l'encart
				AdvancedDrawString(Styles, Renderer, tag, fDescSec, Styles.Headers.BrushForeground, new XRect(PageBounds.Left, Position, blockwidth, szlib.Height), AlignLeft);
			}

			Position += szlib.Height + Styles.VConvSpace * 4;

			double hdep, harr;
			// The delivery block sits at the left and is titled with the username of the profile
			// the order is attached to (empty when there is none).
			hdep = HeaderBlocPut(Evaluate, inter, GetAddrBlock(_CurrentCde.AdresseLivraison), "", PageBounds.Left, Position, blockwidth, out harr);

			double rltwidth = 0;
			string cinf = _CurrentCde.Client.Titre.ToUpper() + " " + _CurrentCde.Client.Nom.ToUpper() + " " + FormatString.StylePrenom(_CurrentCde.Client.Prenom) + "\n" +
					GetAddrBlock(_CurrentCde.AdresseFacturation);
			// First pass is measurement only (Evaluate forced to true), to get the real text width
			// of the billing block.
			double hcli = HeaderBlocPut(true,
					"",
					cinf,
					_CurrentCde.Client.Email,
					PageBounds.Right - blockwidth, Position, blockwidth, out rltwidth);

			if (!Evaluate)
			{
				// Second pass draws the block at Right minus the measured width, so its longest
				// line ends at the right margin rather than inside a fixed half-page column.
				HeaderBlocPut(Evaluate,
					"",
					cinf,
					_CurrentCde.Client.Email,
					PageBounds.Right - rltwidth, Position, blockwidth, out rltwidth);
			}

			// Header height follows the taller of the two side-by-side blocks.
			if (hdep < hcli) Position += hcli;
			else Position += hdep;

			return Position - oldPos;
		}

		/// <summary>
		/// Retour les informations spécifiques aux commandes à afficher pour l'entête de page
		/// </summary>
		/// <returns>Les informations à afficher pour l'entête de la page du bon de commande</returns>
		protected virtual string GetInfosTag()
		{
			// The date is always dd/MM/yyyy, whatever the render culture.
			return LoadPack.StringFormat("Commande passée sur le site {0}, le {1}", _CurrentCde.SiteInternet.Nom, _CurrentCde.DateCde.ToString("dd/MM/yyyy"));
		}
		/// <summary>
		/// Hook sur le rendu des infos sur la commande imprimée
		/// </summary>
		/// <param name="Evaluate">On réalise l'impression</param>
		/// <param name="Position">Position du rendu</param>
		/// <returns>Taille occupée verticalement par le rendu</returns>
		protected virtual double InfosHook(bool Evaluate, double Position)
		{
			// Text box is 40% of the page width, centred horizontally.
			double w = (PageBounds.Width / 2.5);
			string s = GetInfosTag();

			XStringFormat xsfCenter = new XStringFormat();
			xsfCenter.Alignment = XStringAlignment.Center;
			xsfCenter.LineAlignment = XLineAlignment.Center;

			XFont fDescSec = Styles.GetFont(new PFontModifier(1.0)).Font;
			XSize szlib = CorrectSizeWithMultilines(s, fDescSec, xsfCenter, w, Styles.HConvSpace * 2);

			if(!Evaluate)
			{
				AdvancedMLDrawString(Styles, Renderer, s, fDescSec, Styles.Headers.BrushForeground, new XRect(PageBounds.X + ((PageBounds.Width - w) / 2.0), Position, w, szlib.Height), xsfCenter);
			}

			return szlib.Height;
		}

		/// <summary>
		/// En-tête de page - Entête propre aux bons de commandes.
		/// </summary>
		/// <param name="Evaluate">On ne réalise pas l'impression</param>
		/// <param name="Position">Position du rendu</param>
		/// <returns>Taille occupée verticalement par le rendu</returns>
		protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
		{
			// No order was resolved (see BeginRender), so the header is left empty.
			if(_CurrentCde == null)
				return 0;

			double oldPos = Position;

			/// Ajustement du titre du rapport à la volée
			_TitlePageRelativeMaxSize = _TitlePageRelativeMinSize = 0.45f;
			ReportLocalizedName = GetTitle();

			// Order of blocks from the top: base header, then order info, then the addresses. Each
			// block starts where the previous one ended.
			Position += base.BeginPageDrawFirstPageHeader(Evaluate, Position);

			Position += InfosHook(Evaluate, Position);
			Position += MagasinsHook(Evaluate, Position);		

			return Position - oldPos;
		}
		/// <summary>
		/// Draws one labelled amount row against the right margin and returns its height. Simulate
		/// only measures. The height returned is the same whether or not it draws, so page fitting
		/// matches the real drawing.
		/// </summary>
		protected double SubLineTotal(double Position, bool Simulate, string Title, decimal Amount)
		{
			PrintableFontStyle.FontData f = Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
			double sh = f.BaseLineHeight(Renderer) + (2 * Styles.VConvSpace);

			if (!Simulate)
			{
				// Both boxes are 40 mm wide. The label box sits left of the amount box, with one
				// HConvSpace between them.
				double smallw = XUnit.FromMillimeter(40.0).Point;
				double bigw = XUnit.FromMillimeter(40.0).Point;
				Position += Styles.VConvSpace;

				XRect LField = new XRect(PageBounds.Right - smallw - bigw - Styles.HConvSpace, Position, bigw, sh);

				// Fond de la case de la somme
				Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, LField);
				// Case de la somme
				Renderer.DrawRectangle(Styles.PenFat, LField);
				AdvancedDrawString(Styles, Renderer, LoadPack.Translate(ReportDataSet.RenderCulture, Title), f.Font, Styles.ColumnHeaders.BrushForeground, LField, Styles.ColumnHeaders.StringFormat);
				LField = new XRect(PageBounds.Right - smallw, Position, smallw, sh);

				// Case de la somme
				Renderer.DrawRectangle(Styles.PenFat, LField);
				AdvancedDrawString(
					Styles,
					Renderer,
					LoadPack.Translate(
						ReportDataSet.RenderCulture,
						string.Format(ReportDataSet.RenderCulture, "{0:F" + Report.UserParams.Comportement.TailleDecimal + "}", Amount)),
					f.Font,
					Styles.ColumnHeaders.BrushForeground, LField, Styles.ColumnHeaders.StringFormat);
			}

			return (sh + (2 * Styles.VConvSpace));
		}
		/// <summary>
		/// Bas de page, rendu du total sur le total
		/// </summary>
		/// <param name="Position">Position du rendu</param>
		/// <param name="Simulate">On ne réalise pas l'impression</param>
		protected override double EndEditionRender(double Position, bool Simulate)
		{
			double oldPos = Position;

			// No order was resolved, so there are no totals to print.
			if(_CurrentCde == null)
				return 0;

			PrintableFontStyle.FontData f = Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
			double sh = f.BaseLineHeight(Renderer) + (2 * Styles.VConvSpace);

			/// Entête spécifique pour le total
			Position += Styles.VConvSpace;
			if (!Simulate)
			{
				XRect LField = new XRect(PageBounds.Left, Position, PageBounds.Width, sh);

				/// Rendu de la ligne d'entêtes du rapport ...
				/// Fond de l'entête
				Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground,LField);
				/// Cadre de l'entête
				Renderer.DrawRectangle(Styles.PenFat, LField);
				AdvancedDrawString(Styles, Renderer, LoadPack.Translate(ReportDataSet.RenderCulture,"TOTAUX DU BON"), f.Font, Styles.ColumnHeaders.BrushForeground, LField, Styles.ColumnHeaders.StringFormat);
			}
			Position += sh;

			/// Note : Astuce pour effectuer le rendu correct du pied
			ColumnsSchema.SetRefVisibility(false);
			foreach (PColumn c in cToHide)
			{
				c.SetVisibility(c.DataUID,false);
			}
			Position += base.RenderLine(Position, _LastTotal, Simulate);
			ColumnsSchema.SetRefVisibility(true);
			foreach (PColumn c in cToHide)
			{
				c.SetVisibility(c.DataUID,true);
			}

			// Uses _LastCde, because by the time a total line renders, ControlDataLine has already
			// moved _CurrentCde on to the next order.
			Position += SubLineTotal(Position, Simulate, LoadPack.Translate(ReportDataSet.RenderCulture, "Frais de port"), _LastCde.TotalFraisDePortTTC);
			Position += SubLineTotal(Position, Simulate, LoadPack.Translate(ReportDataSet.RenderCulture, "Total général TTC"), _LastCde.TotalGeneralTTC);
			Position += SubLineTotal(Position, Simulate, LoadPack.Translate(ReportDataSet.RenderCulture, "Dont taxes"), _LastCde.TotalTVA);
			return Position - oldPos;
		}
		/// <summary>
		/// Avant la fin de la zone d'édition, on passe au niveau de fin
		/// </summary>
		protected override void OnBeforeEndEdition()
		{
			base.OnBeforeEndEdition();

			// At the end of the report no further level-1 line will shift the orders, so the final
			// order's totals come from _CurrentCde.
			_LastCde = _CurrentCde;
		}
		/// <summary>
		/// On contrôle pour changement de niveau
		/// </summary>
		/// <param name="DataLine">La ligne pour évaluer un changement</param>
		/// <returns>On trace ou non</returns>
		protected override bool ControlDataLine(DataSetLine DataLine)
		{
			// A level-1 line starts a new order. It resets page tracking and switches the current
			// order, even for the first one.
			if (DataLine.Level == 1)
			{
				base.SurveyReset();

				// La ligne du groupe 1 est la ligne précédente
				_PreLastTotal = DataLine;

				// Changement du bon pour le nouveau contenu
				_LastCde = _CurrentCde;
				_CurrentCde = _bons.FindCde(DataLine.Key);

				/// Permet une ligne avec un nouveau contenu   
				if (DataLine == _FirstTotal)
				{
					// The first order opens the report, so it needs neither a closing total nor a
					// page jump.
					return false;
				}

				_NeedJumpNextPage = true;
				// Every later order first renders the previous order's total (via RenderLine) and
				// then arms a page jump.
				return true;
			}
			else if (DataLine.Level != _nbLevels)
			{
				// Lines at intermediate levels are never drawn; only the deepest level holds
				// article lines.
				return false;
			}

			// The group total of the order being printed becomes available once its detail lines
			// begin.
			_LastTotal = _PreLastTotal;

			return base.ControlDataLine(DataLine);
		}
		/// <summary>
		/// Affiche une ligne spécifique car le total est une tarification de document
		/// </summary>
		/// <param name="Position">Position de la ligne</param>
		/// <param name="Data">Les données de la ligne à dessiner</param>
		/// <param name="Evaluate">On effectue le rendu</param>
		/// <returns>Taille en hauteur de la ligne dessinée</returns>
		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			// Rendu spécial pour les totaux
			if (Data.Level == 1)
			{
				// Effectue un rendu de fin d'enregistrement, en supposant que le suivi de page impose le render du dernier total
				return EndEditionRender(Position, Evaluate);
			}
			else if (_NeedJumpNextPage)
			{
				// On force le basculement de la page à 0 au passage de la session pour optimiser la forme du bon deux à deux.
				_NeedJumpNextPage = false;
				// Returning more than a page height forces a page break, and resetting _NoPage
				// restarts numbering so each order's form is numbered on its own.
				_NoPage = 0;
				return (GetPageSize() + 1.0);
			}

			// Ligne normale
			return base.RenderLine(Position, Data, Evaluate);
		}
		///-------------------------------------------------------
		protected virtual string GetTitle()
		{
			if (_CurrentCde != null)
			{
				return LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Bon de commande client\nCde. n° {0}", _CurrentCde.CodeCdeFormated);
			}
			else
			{
				return "";
			}
		}
	}
}
