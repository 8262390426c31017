using System;
using System.Collections.Generic;
using System.Text;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.ReportDatas;
using VReport.Formaters.PrintableUtils.P;
using TemplateObjet.API;
using VReport.Formaters.PrintableUtils;
using VReport.Constantes;
using sydaZo.GestionCdes;
using InfosReaders;
using LoadResources;

namespace sydaZo.Bons
{
	/// <summary>
	/// Formater d'impression des listes de bons de préparation
	/// </summary>
	public class PFormatBonPrepa : VReport.Formaters.PrintableFormater
	{
		/// <summary>
		/// Order whose header, addresses and shipping cost are drawn. The slip shows only shipping
		/// costs, so no lagging previous order is kept.
		/// </summary>
		protected CommandeClient _CurrentCde;
		// Ligne de total actuelle
		protected DataSetLine _LastTotal = null;
		/// <summary>
		/// Most recent level-1 line seen; it becomes _LastTotal only once a detail line at the
		/// deepest level follows it.
		/// </summary>
		private DataSetLine _PreLastTotal = null;
		private DataSetLine _FirstTotal = null;
		/// <summary>
		/// Set when a new order starts, so that the next non-total line forces a page break.
		/// </summary>
		private bool _NeedJumpNextPage = false;

		private List<PColumn> cToHide = new List<PColumn>();

		protected BonsPreparation _bons = null;

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="bons">Objet contenant la liste des commandes à traiter</param>
		public PFormatBonPrepa(BonsPreparation bons)
		{
			_bons = bons;
		}

		/// <summary>
		/// Le nom du formater
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return LoadPack.Translate("Bon(s) de préparation");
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

			// Unlike the order form, the unit price column stays visible on the total line.
			AddColumnToHideForTotal("{TAILLE}");
			AddColumnToHideForTotal("{PHOTO}");
			AddColumnToHideForTotal("{CODE_MODELE}");
			AddColumnToHideForTotal("{DESC_MODELE}");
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
				// Each level-1 group must stay separate, because each one is a separate order.
				Report.Options |= ReportOptions.ROP_DONT_REGROUP_SESSIONS_DIRECTLY;

				/// Gestion du basculement des devis
				_FirstTotal = DataSetLines[1];
				// Index 1 is taken as the first order line. If it is missing, the exception is
				// swallowed and _CurrentCde stays null, so nothing renders for headers or totals.
				_LastTotal = DataSetLines[1];

				_CurrentCde = _bons.FindCde(_FirstTotal.Key);
			}
			catch
			{}
			base.BeginRender();
		}

		/// <summary>
		/// Bloc traitant du carnet d'adressage
		/// </summary>
		/// <param name="Adresse">Adresse à imprimer</param>
		protected string GetAddrBlock(InfosReaders.InfosAdresse Adresse)
		{
			StringBuilder sbBloc = new StringBuilder();

			// The slip shows only street lines and postcode/city: no company name, country or
			// phone.
			if (Adresse.Adresse1 != "") sbBloc.AppendLine(Adresse.Adresse1);
			if (Adresse.Adresse2 != "") sbBloc.AppendLine(Adresse.Adresse2);
			if (Adresse.Adresse3 != "") sbBloc.AppendLine(Adresse.Adresse3);
			sbBloc.AppendLine(Adresse.CodePostal + " " + Adresse.Ville);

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
		/// <returns>Taille occupée verticalement par le rendu</returns>
		protected double HeaderBlocPut(bool Evaluate, string Name, string Addr, string Tel, double XPos, double Position, double WidthBlock)
		{
			double htmp = 0;

			XFont fDescSec = Styles.GetFont(new PFontModifier(1.0)).Font;
			XFont fDescPrim = Styles.GetFont(new PFontModifier(1.0, XFontStyle.Bold)).Font;

			XStringFormat AlignLeft = new XStringFormat();
			AlignLeft.LineAlignment = XLineAlignment.Center;
			AlignLeft.Alignment = XStringAlignment.Near;

			XSize szlib = Renderer.MeasureString(Name, fDescPrim, AlignLeft);
			if (!Evaluate) AdvancedDrawString(Styles, Renderer, Name, fDescPrim, Styles.Headers.BrushForeground, new XRect(XPos, Position, WidthBlock, szlib.Height), AlignLeft);
			htmp += szlib.Height;

			/* NOTE InfosCli n'a rien fait pour la spécificité des noms de place. Ils sont utilisés tels quels */
			szlib = CorrectSizeWithMultilines(Addr, fDescSec, AlignLeft, WidthBlock);
			if (!Evaluate)
			{
				AdvancedMLDrawString(Styles, Renderer, Addr, fDescSec, Styles.Headers.BrushForeground, new XRect(XPos, Position + htmp, WidthBlock, szlib.Height), AlignLeft);
			}
			// A gap of one tenth of the address height is left before the phone line.
			htmp += szlib.Height + (szlib.Height / 10.0); // Ajout du Décalage...

			szlib = CorrectSizeWithMultilines(Tel, fDescSec, AlignLeft, WidthBlock);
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
			double hdecal = 0.0;
			string tag = LoadPack.Translate(RenderCulture, "Préparateur de la commande :");

			XFont fDescSec = Styles.GetFont(new PFontModifier(0.8, XFontStyle.Bold)).Font;
			// A quarter of the page width, rounded to a whole number. The two blocks sit at
			// opposite edges.
			double blockwidth = System.Convert.ToInt32((double)PageBounds.Width / 4.0);

			XStringFormat AlignLeft = new XStringFormat();
			AlignLeft.Alignment = XStringAlignment.Near;
			AlignLeft.LineAlignment = XLineAlignment.Center;

			XSize szlib = Renderer.MeasureString(tag, fDescSec, AlignLeft);
			if (!Evaluate)
			{
				// Both labels are drawn at PageBounds.Top, not at Position, so this block overlaps
				// the top of the page, alongside the base header.
				AdvancedDrawString(Styles, Renderer, tag, fDescSec, Styles.Headers.BrushForeground, new XRect(PageBounds.Left, PageBounds.Top, blockwidth, szlib.Height), AlignLeft);
				AdvancedDrawString(Styles, Renderer, LoadPack.Translate(RenderCulture, "A livrer à :"), fDescSec, Styles.Headers.BrushForeground, new XRect(PageBounds.Right - blockwidth, PageBounds.Top, blockwidth, szlib.Height), AlignLeft);
			}

			hdecal += szlib.Height + Styles.VConvSpace;

			double hfplc, htplc;
			// Shown when no profile is assigned to prepare the order.
			string titre = LoadPack.Translate(RenderCulture, "Aucun");
			if (_CurrentCde.ProfilAffecte != null) titre = FormatString.StylePrenom(_CurrentCde.ProfilAffecte.Username);

			// Affectation à ...
			hfplc = HeaderBlocPut(Evaluate, titre, "", "", PageBounds.Left, PageBounds.Top + hdecal, blockwidth);
			// The email is passed as the phone argument and appears under the delivery address.
			htplc = HeaderBlocPut(Evaluate,
				_CurrentCde.Client.Titre.ToUpper() + " " + _CurrentCde.Client.Nom.ToUpper() + " " + FormatString.StylePrenom(_CurrentCde.Client.Prenom),
				GetAddrBlock(_CurrentCde.AdresseLivraison),
				_CurrentCde.Client.Email,
				PageBounds.Right - blockwidth,
				PageBounds.Top + hdecal, blockwidth);
			if (hfplc < htplc) hfplc = htplc;

			return hdecal + hfplc;
		}

		/// <summary>
		/// Retour les informations spécifiques aux commandes à afficher pour l'entête de page
		/// </summary>
		/// <returns>Les informations à afficher pour l'entête de la page du bon de commande</returns>
		protected virtual string GetInfosTag()
		{
			StringBuilder sbTexte = new StringBuilder();

			sbTexte.Append(_CurrentCde.SiteInternet.Nom);

			// The customer's remark appears only when it is non-empty, on its own line after the
			// site label.
			if (_CurrentCde.Texte != null && _CurrentCde.Texte != "")
			{
				sbTexte.AppendLine();
				sbTexte.Append(LoadPack.Translate(ReportDataSet.RenderCulture, "Texte indiqué par le client : "));
				sbTexte.Append(_CurrentCde.Texte);
			}

			return sbTexte.ToString();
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

			if (!Evaluate)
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
			if (_CurrentCde == null)
				return 0;

			double oldPos = Position;

			/// Ajustement du titre du rapport à la volée
			_TitlePageRelativeMaxSize = _TitlePageRelativeMinSize = 0.45f;
			ReportLocalizedName = GetTitle();

			double fromTop;
			double fromMag;

			fromTop = base.BeginPageDrawFirstPageHeader(Evaluate, Position);
			// The info block stacks below the base header.
			fromTop = Position + fromTop + InfosHook(Evaluate, Position + fromTop);
			// The preparer and address block is anchored to the page top. The header ends wherever
			// the lower of the two stacks ends.
			fromMag = PageBounds.Top + MagasinsHook(Evaluate, Position);

			// Méthode de position...
			if (fromMag > fromTop) return fromMag - oldPos;
			else return fromTop - oldPos;
		}
		/// <summary>
		/// Bas de page, rendu du total sur le total
		/// </summary>
		/// <param name="Position">Position du rendu</param>
		/// <param name="Simulate">On ne réalise pas l'impression</param>
		protected override double EndEditionRender(double Position, bool Simulate)
		{
			// No order was resolved, so there are no totals to print.
			if (_CurrentCde == null)
				return 0;

			double oldPos = Position;

			PrintableFontStyle.FontData f = Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
			double sh = f.BaseLineHeight(Renderer) + (2 * Styles.VConvSpace);

			/// Entête spécifique pour le total
			Position += Styles.VConvSpace;
			if (!Simulate)
			{
				XRect LField = new XRect(PageBounds.Left, Position, PageBounds.Width, sh);

				/// Rendu de la ligne d'entêtes du rapport ...
				/// Fond de l'entête
				Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, LField);
				/// Cadre de l'entête
				Renderer.DrawRectangle(Styles.PenFat, LField);
				AdvancedDrawString(Styles, Renderer, LoadPack.Translate(ReportDataSet.RenderCulture, "TOTAUX DU BON"), f.Font, Styles.ColumnHeaders.BrushForeground, LField, Styles.ColumnHeaders.StringFormat);
			}
			Position += sh;

			/// Note : Astuce pour effectuer le rendu correct du pied
			ColumnsSchema.SetRefVisibility(false);
			foreach (PColumn c in cToHide)
			{
				c.SetVisibility(c.DataUID, false);
			}
			Position += base.RenderLine(Position, _LastTotal, Simulate);
			ColumnsSchema.SetRefVisibility(true);
			foreach (PColumn c in cToHide)
			{
				c.SetVisibility(c.DataUID, true);
			}

			// Uses the order of the group line this total closes, since ControlDataLine may already
			// have switched _CurrentCde to the next order before the total renders.
			Position += SubLineTotal(Position, Simulate, LoadPack.Translate(ReportDataSet.RenderCulture, "Frais de port"), _bons.FindCde(_LastTotal.Key).TotalFraisDePortTTC);
			return Position - oldPos;
		}
		/// <summary>
		/// On contrôle pour changement de niveau
		/// </summary>
		/// <param name="DataLine">La ligne pour évaluer un changement</param>
		/// <returns>On trace ou non</returns>
		protected override bool ControlDataLine(DataSetLine DataLine)
		{
			// A level-1 line starts a new order. It resets page tracking and switches the current
			// order.
			if (DataLine.Level == 1)
			{
				base.SurveyReset();

				// La ligne du groupe 1 est la ligne précédente
				_PreLastTotal = DataLine;

				// Changement du bon pour le nouveau contenu
				_CurrentCde = _bons.FindCde(DataLine.Key);

				/// Permet une ligne avec un nouveau contenu   
				if (DataLine == _FirstTotal)
				{
					// The first order opens the report, so it needs neither a closing total nor a
					// page jump.
					return false;
				}

				_NeedJumpNextPage = true;
				return true;
			}
			else if (DataLine.Level != _nbLevels)
			{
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
		protected override double RenderLine(double Position, VReport.ReportDatas.DataSetLine Data, bool Evaluate)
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
				// Returning more than a page height forces a page break, and page numbering
				// restarts for each order.
				_NoPage = 0;
				return (GetPageSize() + 1.0);
			}

			// Ligne normale
			return base.RenderLine(Position, Data, Evaluate);
		}
		///-------------------------------------------------------
		protected double SubLineTotal(double Position, bool Simulate, string Title, decimal Amount)
		{
			PrintableFontStyle.FontData f = Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
			double sh = f.BaseLineHeight(Renderer) + (2 * Styles.VConvSpace);

			// The height returned is the same whether or not it draws, so page fitting in Simulate
			// matches the real drawing.
			if (!Simulate)
			{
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

		///-------------------------------------------------------
		protected virtual string GetTitle()
		{
			if (_CurrentCde != null)
			{
				return LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Bon de préparation\nCde. n° {0}", _CurrentCde.CodeCdeFormated);
			}
			else
			{
				return "";
			}
		}
	}
}
