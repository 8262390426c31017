using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using RepGestionBase.Utilitaire;
using LoadResources;
using TemplateObjet.API;
using DalvaFen;

namespace EditionsSpec.Facture
{
	/// <summary>
	/// Objemet de formatage d'une facture
	/// </summary>
	public class PFormatFacture : PrintableFormater
	{
		#region Creation

		/// <summary>
		/// Constructeur simple
		/// </summary>
		public PFormatFacture() { }
		/// <summary>
		/// Constructeur recevant une collection de factures
		/// </summary>
		/// <param name="factures">Collection de factures</param>
		public PFormatFacture(Factures factures) { }

		#endregion

		#region Attributes

		/// <summary>
		/// Liste des factures lues dans le rapport, indexées sur le numéro de facture.
		/// </summary>
		Dictionary<string, Facture> _Factures = new Dictionary<string, Facture>();
		/// <summary>
		/// Facture en cours de traitement
		/// </summary>
		Facture _CurrentFacture = null;
		/// <summary>
		/// Dernière facture traitée
		/// </summary>
		Facture _LastFacture = null;
		/// <summary>
		/// Culture initiale utilisée pour le rendu
		/// </summary>
		System.Globalization.CultureInfo _OriginalRenderCulture = null;
		/// <summary>
		/// Indique si le curseur vertical doit être déplacé à la page suivante
		/// </summary>
		bool _NeedJumpNextPage = false;

		#endregion

		#region Methods 

		/// <summary>
		/// Nom du formateur
		/// </summary>
		/// <returns>Nom du formateur</returns>
		public override string ToString()
		{
			return LoadPack.Translate("Factures clients");
		}

		/// <summary>
		/// Retourne la culture à utiliser en fonction de la langue demandée.
		/// Si l'utilisateur n'en a pas demande de sélection particulière, elle sera 
		/// identique à la culture initiale.
		/// </summary>
		/// <param name="Facture">Facture dont la culture est affiliée</param>
		/// <returns>Culture à utiliser</returns>
		protected System.Globalization.CultureInfo GetCulture(Facture Facture)
		{
			// Per-client culture is used only when translation is enabled and the client has a
			// culture; otherwise every invoice uses the initial culture.
			if ((Facture != null) && ((Factures)Report).OptionsFactures.Traduire)
			{
				if (Facture.Client.RenderCulture != null)
					return Facture.Client.RenderCulture;
			}
			return _OriginalRenderCulture;
		}

		/// <summary>
		/// Recherche des factures dans la liste de données.
		/// </summary>
		public override void BeginRender()
		{
			// Invoices sharing a number keep only the first occurrence, because the dictionary key
			// is the invoice number.
			_Factures.Clear();
			foreach (Facture fact in ((Factures)Report).ListeFactures)
				if (!_Factures.ContainsKey(fact.NoFacture))
					_Factures.Add(fact.NoFacture, fact);

			// The original culture is saved so GetCulture can fall back to it and EndRender can
			// restore it after per-invoice switches.
			_OriginalRenderCulture = this.ReportDataSet.RenderCulture;
			_CurrentFacture = null;
			_LastFacture = null;

			// Group rendering is turned off and formatter synchronisation turned on before
			// base.BeginRender, so the base reads these options while setting up.
			Report.Options &= ~VReport.Constantes.ReportOptions.DoGroupRender;
			Report.Options |= VReport.Constantes.ReportOptions.SynchronizeFormater;
			base.BeginRender();
		}

		/// <summary>
		/// Conclut la procédure de rendu
		/// </summary>
		public override void EndRender()
		{
			base.EndRender();
			// Restores the culture changed by BeginPage, so later renders of the same dataset do
			// not keep the last invoice's language.
			ReportDataSet.RenderCulture = _OriginalRenderCulture;
		}

		/// <summary>
		/// Initialise les couleurs et styles de la page pour le reste de l'édition
		/// </summary>
		protected override void InitBrushesStylesAndColors()
		{
			base.InitBrushesStylesAndColors();
		}

		/// <summary>
		/// Formatage de l'adresse en bloc de texte
		/// </summary>
		/// <param name="Contact">Contact dont il faut formater les données</param>
		/// <returns>Bloc d'adresse</returns>
		protected string GetAddrBlock(Facture.ContactFacture Contact)
		{
			System.Text.StringBuilder SB = new System.Text.StringBuilder();
			if (Contact.Adresse1 != "") { SB.AppendLine(Contact.Adresse1); }
			if (Contact.Adresse2 != "") { SB.AppendLine(Contact.Adresse2); }
			if (Contact.Adresse3 != "") { SB.AppendLine(Contact.Adresse3); }
			// Postcode and city share a line; a postcode with no city leaves a trailing space and
			// no line break before the next line.
			if (Contact.CP != "") { SB.Append(Contact.CP); SB.Append(" "); }
			if (Contact.Ville != "") { SB.AppendLine(Contact.Ville.ToUpper()); }
			if (Contact.Pays != "") 
			{
				// The province is written only together with a country, as "Province, COUNTRY".
				if (Contact.Province != "")
				{
					SB.Append(FormatString.StylePrenom(Contact.Province));
					SB.Append(", ");
				}
				SB.AppendLine(Contact.Pays.ToUpper());
			}
			return SB.ToString();
		}

		/// <summary>
		/// Formatage des indications téléphoniques d'un contact en bloc de texte
		/// </summary>
		/// <param name="Contact">Contact à traiter</param>
		/// <returns>Bloc de texte téléphonique</returns>
		/// <remarks>En fonction de la culture sélectionnée, les labels de téléphones sont
		/// traduits</remarks>
		protected string GetTelBlock(Facture.ContactFacture Contact)
		{
			string Result = "";
			string Tel = Contact.Tel1;
			if (Tel != "") { Result += LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
				"Tel.: {0}", ProcedureFormatage.DisplayNumber(Report.UserParams, Tel)) + " ";
			}
			Tel = Contact.Fax;
			if (Tel != "") { Result += LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
				"Fax.: {0}", ProcedureFormatage.DisplayNumber(Report.UserParams, Tel)) + " ";
			}
			Tel = Contact.Email;
			// The email goes on its own line after the phone and fax labels, which each keep a
			// trailing space.
			if (Tel != "") { Result += "\n" + Tel; }
			return Result;
		}

		/// <summary>
		/// Cherche à étalonner un bloc de description d'un contact
		/// depuis l'entête
		/// </summary>
		/// <param name="Evaluate">Evaluation/Rendu</param>
		/// <param name="Title">Titre</param>
		/// <param name="Name">Nom</param>
		/// <param name="Addr">Adresse</param>
		/// <param name="Tel">Téléphones</param>
		/// <param name="XPos">Position horizontale où écrire le bloc</param>
		/// <param name="Position">Position verticale où écrire le bloc</param>
		/// <param name="WidthBlock">Largeur disponible pour écrire le bloc</param>
		/// <returns>Hauteur du bloc dessiné</returns>
		protected double HeaderBlocPut(bool Evaluate, string Title, string Name, string Addr,
			string Tel, double XPos, double Position, double WidthBlock)
		{
			// An empty title adds no leading space before the name.
			if (Title != "")
				Name = Title + " " + Name;

			double BlocHeight = 0;
			XFont smFont = Styles.GetFont(new PFontModifier(1.2)).Font;
			XFont sbFont = Styles.GetFont(new PFontModifier(1.2, XFontStyle.Bold)).Font;

			XStringFormat XSFormat = new XStringFormat();
			XSFormat.LineAlignment = XLineAlignment.Near;
			XSFormat.Alignment = XStringAlignment.Near;

			//On ecrit le nom
			XSize XS = Renderer.MeasureString(Name, sbFont, XSFormat);
			// In evaluate mode nothing is drawn but the same height is added, so measuring and
			// rendering give identical block heights.
			if (!Evaluate)
			{
				AdvancedDrawString(
					Styles, Renderer, Name, sbFont, Styles.DefaultStyle.BrushForeground,
					new XRect(XPos, Position, WidthBlock, XS.Height),
					XSFormat);
			}

			BlocHeight += XS.Height;

			//on ecrit l'adresse
			XS = CorrectSizeWithMultilines(Addr, smFont, XSFormat, WidthBlock);
			if (!Evaluate)
			{
				AdvancedMLDrawString(
					Styles, Renderer, Addr, smFont, Styles.DefaultStyle.BrushForeground,
					new XRect(XPos, Position + BlocHeight, WidthBlock, XS.Height),
					XSFormat);
			}

			// The address block is followed by a gap of a tenth of its own height, e.g. a 40-point
			// address leaves 4 points before the phone lines.
			BlocHeight += XS.Height + XS.Height / 10;

			//On ecrit les numeros			
			XS = CorrectSizeWithMultilines(Tel, smFont, XSFormat, WidthBlock);
			if (!Evaluate)
			{
				AdvancedMLDrawString(
					Styles, Renderer, Tel, smFont, Styles.DefaultStyle.BrushForeground,
					new XRect(XPos, Position + BlocHeight, WidthBlock, XS.Height),
					XSFormat);
			}

			return BlocHeight + XS.Height;
		}

		/// <summary>
		/// Méthode appelable par les classes dérivées pour remplir l'entête.
		/// Affiche les coordonnées du client recevant la facture
		/// </summary>
		/// <param name="Evaluate">Evaluation/Rendu</param>
		/// <param name="Position">Position de départ</param>
		/// <param name="IdealX">Position horizontale idéale</param>
		/// <returns>Hauteur du bloc drawé</returns>
		protected virtual double ClientsHook(bool Evaluate, double Position, double IdealX)
		{
			string Titre = FormatString.StylePrenom(_CurrentFacture.Client.Titre);
			// With no client title and the mixed-title option on, a generic translated salutation
			// is used.
			if ((Titre == "") && ((Factures)Report).OptionsFactures.TitreMixe)
				Titre = LoadPack.Translate(this.ReportDataSet.RenderCulture, "M. ou Mme.");

			return HeaderBlocPut(Evaluate, Titre,
					   FormatString.StylePrenom(_CurrentFacture.Client.Prenom) + " " +
					   _CurrentFacture.Client.Nom.ToUpper(),
					   GetAddrBlock(_CurrentFacture.Client),
					   GetTelBlock(_CurrentFacture.Client),
					   IdealX, Position,
					   PageBounds.Right - IdealX);
		}

		/// <summary>
		/// Prepare l'entête de la page ou bien la page
		/// Cette méthode n'est pas abstract, elle peut être remplacée par une méthode ne faisant rien (dans le cas d'un entête vide).
		/// </summary>
		/// <param name="Position">Position verticale où est dessinée l'entête</param>
		/// <param name="Evaluate">Evaluation/Rendu</param>
		/// <returns>Position verticale qui suit l'entête</returns>
		protected override double BeginPage(bool Evaluate, ref double Position)
		{
			// On the very first page no level-1 line has been controlled yet, so the first invoice
			// is taken from the first level-1 data line.
			if (_CurrentFacture==null)
			{
				foreach (VReport.ReportDatas.DataSetLine Data in DataSetLines)
				{
					if (Data.Level == 1)
					{
                        if (_Factures.ContainsKey(Data.Key.ToString()))
                            _CurrentFacture = _Factures[Data.Key.ToString()];
						// Only the first level-1 line is looked at, whether or not its key is
						// found in the dictionary.
						break;
					}
				}
			}
			// With no invoice there is no header to draw and the header height is zero.
			if (_CurrentFacture == null)
				return 0; //Rien à distribuer
					
			// The culture is switched before anything is measured, so header sizes and translated
			// labels match the invoice's language.
			System.Globalization.CultureInfo NewCulture = GetCulture(_CurrentFacture);
			if (NewCulture!=this.ReportDataSet.RenderCulture)
				this.ReportDataSet.ChangeCulture(NewCulture);

			_StartBlockPosition = 0;
			Position = PageBounds.Y;

			// _NoPage is reset to 0 at each invoice change, so page 1 of every invoice uses the
			// first-page header.
			if (_NoPage > 1)
				Position += BeginPageDrawHeader(Evaluate, Position);
			else
				Position += BeginPageDrawFirstPageHeader(Evaluate, Position);

			Position += 8;

			// Returns the header height measured from the top of the page, not the absolute cursor
			// position.
			return Position - PageBounds.Y;
		}

		/// <summary>
		/// The BeginPageDrawHeader function prepare the standard header to be drawed.
		/// </summary>
		/// <param name="Evaluate">Evaluation/Rendu</param>
		/// <param name="Position">Start vertical position</param>
		/// <returns>Size of the header</returns>
		protected override double BeginPageDrawHeader(bool Evaluate, double Position)
		{
			//Rappel du numéro de facture et de la page
			double OriginalPosition = Position;
			XFont smFont = Styles.GetFont(new PFontModifier(1)).Font;
			XFont bgFont = Styles.GetFont(new PFontModifier(2, XFontStyle.Bold)).Font;
			string Txt;
			XSize DrawSize;
			XStringFormat XSFormat;

			Txt = LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture, _CurrentFacture.FactureTypeName,
				_CurrentFacture.NoFacture);
			DrawSize = Renderer.MeasureString(Txt, bgFont);
			if (!Evaluate)
			{
				XSFormat = new XStringFormat();
				XSFormat.Alignment = XStringAlignment.Near;
				AdvancedMLDrawString(
					Styles, Renderer, Txt, bgFont, Styles.DefaultStyle.BrushForeground,
					new XRect(new XPoint(PageBounds.Left, Position),
						new XSize(PageBounds.Width, DrawSize.Height)),
					XSFormat);
			}
			Position += DrawSize.Height;

			//Ligne d'info légales
			XFont txtFont = Styles.GetFont(new PFontModifier(0.9)).Font;
			Txt = LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture,
				"Cette facture est éditée en {0}", 
				FormatString.Style(_CurrentFacture.MonnaieDeviseLibelle)) + "\n";
			// The due date is printed only when something remains to be paid.
			if (_CurrentFacture.NetAPayer > 0)
			{
				Txt += LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture,
					"Le règlement de cette facture est exigible au plus tard le : {0}",
					_CurrentFacture.DateExigible.ToString("d", this.ReportDataSet.RenderCulture)) + "\n";
			}
			if (_CurrentFacture.Client.Notes != "")
			{
				Txt += LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture,
					"Vos références client, à rappeler dans toute correspondance : {0}",
					_CurrentFacture.Client.Notes);
			}
			DrawSize = Renderer.MeasureString(Txt, txtFont);
			if (!Evaluate)
			{
				XSFormat = new XStringFormat();
				XSFormat.Alignment = XStringAlignment.Near;
				AdvancedMLDrawString(
					Styles, Renderer, Txt, txtFont, Styles.DefaultStyle.BrushForeground,
					new XRect(new XPoint(PageBounds.Left, Position),
						new XSize(PageBounds.Width, DrawSize.Height)),
					XSFormat);
			}
			Position += DrawSize.Height;
				
			//Numero de page
			Txt = LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture, "Page {0}", _NoPage);
			DrawSize = Renderer.MeasureString(Txt, smFont);
			if (!Evaluate) 
			{
				XSFormat = new XStringFormat();
				XSFormat.Alignment = XStringAlignment.Far;
				AdvancedMLDrawString(
					Styles, Renderer, Txt, smFont, Styles.DefaultStyle.BrushForeground,
					new XRect(new XPoint(PageBounds.Left, Position),
						new XSize(PageBounds.Width, DrawSize.Height)),
					XSFormat);
			}

			Position += DrawSize.Height;

			return Position - OriginalPosition;
		}

		/// <summary>
		/// Dessine l'entête de la première page.
		/// </summary>
		/// <param name="Evaluate">Evaluation/Rendu</param>
		/// <param name="Position">Position verticale de départ</param>
		/// <returns>Hauteur de l'entête</returns>
		protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
		{
			XFont smFont = Styles.GetFont(new PFontModifier(1)).Font;
			double OriginalPosition = Position;
			ReportLocalizedName = GetTitle();
			string Txt = LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture,
				"{0}, le {1}",
				FormatString.StylePrenom(_CurrentFacture.Fournisseur.Ville), 
				_CurrentFacture.DateCreation.ToString("d", this.ReportDataSet.RenderCulture));

			XSize DrawSize = Renderer.MeasureString(Txt, smFont);
			// The date line starts at five-eighths of the page width unless its text would
			// overflow the right edge, in which case it is pushed left to end exactly at the edge.
			double IdealPosition = PageBounds.Left + PageBounds.Width * 5 / 8;
			if (IdealPosition > PageBounds.Right - DrawSize.Width)
			{
				IdealPosition = PageBounds.Right - DrawSize.Width;
				// DrawSize.Width is overwritten here but later only DrawSize.Height is used.
				DrawSize.Width = IdealPosition - PageBounds.Left;
			}

			if (!Evaluate)
			{
				//Nom de la ville + date
				XStringFormat XSFormat = new XStringFormat();
				XSFormat.Alignment = XStringAlignment.Near;
				AdvancedMLDrawString(
					Styles, Renderer, Txt, smFont, Styles.DefaultStyle.BrushForeground,
					new XRect(new XPoint(IdealPosition, Position),
						new XSize(PageBounds.Right - IdealPosition, DrawSize.Height)),
					XSFormat);

				//Séparateurs : Cadre de la page
				XPoint LineStart = new XPoint(0, XUnit.FromMillimeter(94).Point);
				Renderer.DrawLine(Styles.PenLight, LineStart,
					new XPoint(PageBounds.Left * 7 / 10, LineStart.Y));
			}

			//Bloc destinataire à 40mm du haut de la page
			Position = XUnit.FromMillimeter(40).Point;
			Position += ClientsHook(Evaluate, Position, IdealPosition);
			// Two date-line heights of space are left below the client block before the logo limit
			// and the standard header.
			Position += DrawSize.Height * 2;

			//Logo du fournisseur dessiné en haut à gauche de la page de la largeur de l'espace bloc client s'il existe
			//Le logo est positionné en haut à gauche de la page.
			//Il occupe la largeur disponible et est redimentionné dans l'espace XSpace-Styles.HConvSpace, Position - PageBounds.Top en conservant ses proportions
			if (!Evaluate && (_CurrentFacture.Fournisseur.Logo != null))
			{
				// The logo area runs from the top-left corner to just left of the client column,
				// and down to the current position.
				XRect RectLogo = new XRect(PageBounds.Left, PageBounds.Top,
					IdealPosition - PageBounds.Left - Styles.HConvSpace,
					Position - PageBounds.Top);
				double pictureRatio = _CurrentFacture.Fournisseur.Logo.PixelWidth /
					(double)_CurrentFacture.Fournisseur.Logo.PixelHeight;
				// The logo is scaled to fit while keeping its aspect ratio; e.g. a 200x100 pixel
				// logo in a 300x100 area gets width 200, and in a 150x100 area gets height 75.
				double NewWidth = RectLogo.Height * pictureRatio;
				if (NewWidth < RectLogo.Width)
				{
					RectLogo.Width = NewWidth;
				}
				else
				{
					RectLogo.Height = RectLogo.Width / pictureRatio;
				}
				Renderer.DrawImage(_CurrentFacture.Fournisseur.Logo, RectLogo);
			}

			// The first page also carries the standard header with invoice number, legal lines and
			// page number below the client block.
			Position += BeginPageDrawHeader(Evaluate, Position);
			
			return Position - OriginalPosition;
		}

		/// <summary>
		/// Dessine le bas de la page.
		/// Le BasOfEditionAndPage est dessiné en bas.
		/// </summary>
		/// <param name="Evaluate">Evaluation/Rendu</param>
		/// <returns>Position finale du curseur vertical</returns>
		protected override double EndPage(bool Evaluate)
		{
			PrintableFontStyle.FontData HeadData =
				Styles.GetFont(Styles.Headers.FontModifier);
			// Gap between the footer rule and the text is half a header line height plus two
			// vertical spacings.
			double LineSpace = HeadData.BaseLineHeight(Renderer) / 2 + Styles.VConvSpace * 2;
			System.Text.StringBuilder SB = new System.Text.StringBuilder();
			if (_CurrentFacture != null)
			{
				if (_CurrentFacture.Fournisseur.Titre != "")
				{
					SB.Append(FormatString.Style(_CurrentFacture.Fournisseur.Titre));
					SB.Append(" ");
				}
				SB.Append(_CurrentFacture.Fournisseur.Nom.ToUpper());
				// With the SIRET option, the supplier's Notes field is printed after the name.
				if (((Factures)Report).OptionsFactures.MontrerSIRET)
				{
					SB.Append(" - ");
					SB.Append(_CurrentFacture.Fournisseur.Notes);
				}
				SB.AppendLine();
				SB.Append(FormatString.StylePrenom(_CurrentFacture.Fournisseur.Adresse1));
				if (_CurrentFacture.Fournisseur.Adresse2 != "")
				{
					SB.Append(" - ");
					SB.Append(FormatString.StylePrenom(_CurrentFacture.Fournisseur.Adresse2));
				}
				if (_CurrentFacture.Fournisseur.Adresse3 != "")
				{
					SB.Append(" - ");
					SB.Append(FormatString.StylePrenom(_CurrentFacture.Fournisseur.Adresse3));
				}
				if (_CurrentFacture.Fournisseur.CP != "")
				{
					SB.Append(" - ");
					SB.Append(_CurrentFacture.Fournisseur.CP.ToUpper());
				}
				if (_CurrentFacture.Fournisseur.Ville != "")
				{
					SB.Append(" ");
					SB.Append(_CurrentFacture.Fournisseur.Ville.ToUpper());
				}
				if (_CurrentFacture.Fournisseur.Pays != "")
				{
					SB.Append(" - ");
					SB.Append(_CurrentFacture.Fournisseur.Pays.ToUpper());
				}				
				if (_CurrentFacture.Fournisseur.Province != "")
				{
					SB.Append(" (");
					SB.Append(FormatString.StylePrenom(_CurrentFacture.Fournisseur.Province));
					SB.Append(" )");
				}
				SB.AppendLine();

				// First stops the " - " separator from appearing before the first contact item
				// present.
				bool First = true;
				if (_CurrentFacture.Fournisseur.Tel1 != "")
				{
					SB.Append(LoadPack.Translate("Tél.:"));
					SB.Append(" ");
					SB.Append(ProcedureFormatage.DisplayNumber(
						Report.UserParams, _CurrentFacture.Fournisseur.Tel1));
					First = false;
				}
				if (_CurrentFacture.Fournisseur.Fax != "")
				{
					if (!First)
						SB.Append(" - ");
					SB.Append(LoadPack.Translate("Fax.:"));
					SB.Append(" ");
					SB.Append(ProcedureFormatage.DisplayNumber(
						Report.UserParams, _CurrentFacture.Fournisseur.Fax));
					First = false;
				}
				if (_CurrentFacture.Fournisseur.WebSite != "")
				{
					if (!First)
						SB.Append(" - ");
					SB.Append(_CurrentFacture.Fournisseur.WebSite.ToLower());
					First = false;
				}
				if (_CurrentFacture.Fournisseur.Email != "")
				{
					if (!First)
						SB.Append(" - ");
					SB.Append(_CurrentFacture.Fournisseur.Email.ToLower());
					First = false;
				}
			}

			string Txt = SB.ToString();
			XSize DrawSize = CorrectSizeWithMultilines(Txt, HeadData.Font,
				Styles.DefaultStyle.StringFormat, PageBounds.Width, 10);
			double Result = LineSpace + DrawSize.Height;

			if (!Evaluate)
			{
				// The footer is anchored to the page bottom: the block ends one LineSpace above
				// PageBounds.Bottom, with the rule drawn in the middle of the first LineSpace.
				double Pos = PageBounds.Bottom - Result - LineSpace;
				XStringFormat XSFormat = new XStringFormat();
				XSFormat.Alignment = XStringAlignment.Center;

				Pos += LineSpace / 2;
				Renderer.DrawLine(Styles.PenLight,
					new XPoint(PageBounds.Left, Pos),
					new XPoint(PageBounds.Right, Pos));
				Pos += LineSpace / 2;				
				AdvancedMLDrawString(Styles, Renderer, Txt, HeadData.Font,
					Styles.DefaultStyle.BrushForeground,
					new XRect(new XPoint(PageBounds.Left, Pos), new XSize(PageBounds.Width, DrawSize.Height)),
					XSFormat);
			}

			// The reported height includes the extra bottom LineSpace used when positioning.
			return Result + LineSpace;
		}
		#region TotalLine

		double _TotalX = 0;
		double _TotalFW = 0;
		double _TotalSW = 0;

		/// <summary>
		/// Draw a total line.
		/// This method is to easy the formatting of total values
		/// </summary>
		protected void TotalLine(ref double Position, string Txt, decimal Total, bool Light, bool Simulate)
		{
			PrintableFontStyle.FontData totData = Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
			if (Light)
			{
				totData = Styles.GetFont(new PFontModifier(XFontStyle.Italic));
			}

			//Caclul de la hauteur de texte
			XStringFormat XSFormat = new XStringFormat();
			XSFormat.Alignment = XStringAlignment.Far;
			XSFormat.LineAlignment = XLineAlignment.Near;
			// The label wraps within the label column width _TotalFW, set by EndEditionRender;
			// calling this before those fields are set measures against zero width.
			XSize TextSize = CorrectSizeWithMultilines(Txt, totData.Font, XSFormat, _TotalFW, 10);
			// Each total row gets 2.5 vertical spacings of padding, and the text is offset by 1.25
			// of them to centre it vertically.
			TextSize.Height += Styles.VConvSpace * 2.5;
            TextSize.Width = _TotalFW;			

			if (!Simulate)
            {
				XRect DrawRect = new XRect(_TotalX, Position, TextSize.Width + Styles.HConvSpace / 2, TextSize.Height);

				if (Styles.ColumnHeaders.BrushBackground != null)
					Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, DrawRect);

				DrawRect.Width -= Styles.HConvSpace;
				DrawRect.Y += Styles.VConvSpace * 1.25;
				AdvancedMLDrawString(Styles, Renderer, Txt, totData.Font, Styles.DefaultStyle.BrushForeground,
					DrawRect, XSFormat);

				//Insertion de la valeur dans une case à Droite
				string tots =string.Format(ReportDataSet.RenderCulture,
						"{0:n" + Report.UserParams.Comportement.TailleDecimal + "}",
						Total);

				// The amount sits in the last column's width, right-aligned against the page edge.
				DrawRect = new XRect(PageBounds.Right - _TotalSW, Position,
					_TotalSW - Styles.HConvSpace, TextSize.Height);
				Renderer.DrawString(tots, totData.Font, Styles.DefaultStyle.BrushForeground,
					DrawRect, XSFormat);

				Renderer.DrawLine(Styles.PenLight,
					new XPoint(_TotalX, Position + TextSize.Height),
					new XPoint(PageBounds.Right, Position + TextSize.Height));
			}

			Position += TextSize.Height;
		}

		#endregion
		/// <summary>
		/// Hook de fin d'édition.
		/// Correspond au bloc total de la facture.
		/// </summary>
		/// <param name="Position">Position courante du curseur vertical</param>
		/// <param name="Simulate">Type de rendu</param>
		/// <returns>Hauteur du bloc</returns>
		protected override double EndEditionRender(double Position, bool Simulate)
		{
			// Nothing to total before the first invoice has been closed; returns a height of 1.
			if (_LastFacture == null)
				return 1;

			Position += Styles.VConvSpace;	

			double TopBar = Position;
			RepGestionBase.Utilitaire.TacheCron.CronArgsFactures Options = ((Factures)Report).OptionsFactures;

			// The totals block aligns its amount column with the table's last column, and its
			// label column takes 40% of the page width minus that column.
			_TotalSW = ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width;
			_TotalFW = PageBounds.Width / 2.5 - _TotalSW;
			// If the last column is too wide, the label column falls back to half the page width,
			// then to the whole remaining width.
			if (_TotalFW <= 0)
			{
				_TotalFW = PageBounds.Width / 2 - _TotalSW;
				if (_TotalFW <= 0)
					_TotalFW = PageBounds.Width - _TotalSW;
			}
			_TotalX = PageBounds.Right - _TotalFW - _TotalSW;

			// Without the TTC option the order is HT, shipping, VAT, TTC; with it, shipping then
			// TTC, the second-currency equivalent and the VAT included.
			if (!Options.UseTTC)
			{
				TotalLine(ref Position,
					LoadPack.Translate(ReportDataSet.RenderCulture, "Total H.T."), 
					_LastFacture.ConvertToDevise(_LastFacture.TotalHT, Report.UserParams.Comportement.TailleDecimal),
					false, Simulate);
			}

			if (Options.UseTTC)
			{
				if (_LastFacture.FraisDePort != 0)
					//Entre le total HT et le totalTTC (uniquement si on utilise le TTC)
					TotalLine(ref Position,
						LoadPack.Translate(ReportDataSet.RenderCulture, "Frais de port"), 
						_LastFacture.ConvertToDevise(_LastFacture.FraisDePort, Report.UserParams.Comportement.TailleDecimal), 
						false, Simulate);
				
				TotalLine(ref Position,
					LoadPack.Translate(ReportDataSet.RenderCulture, "Total T.T.C."), 
					_LastFacture.ConvertToDevise(_LastFacture.TotalGeneralTTC, Report.UserParams.Comportement.TailleDecimal),
					false, Simulate);

				//Calcul de la monnaie 2nd si option activee
				if (((Factures)Report).OptionsFactures.EquivSecondeMonnaie && (_LastFacture.Monnaie2ndLibelle != "")
					&& (_LastFacture.TotalGeneralTTC!=0))
				{
					TotalLine(ref Position,
                    LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Equivalence en {0}", 
						FormatString.Style(_LastFacture.Monnaie2ndLibelle)),
						_LastFacture.PariteMonnaie.Monnaie1ToMonnaie2(_LastFacture.TotalGeneralTTC,
						Report.UserParams.Comportement.TailleDecimal),
						true, Simulate);
				}

				TotalLine(ref Position, 
					LoadPack.Translate(ReportDataSet.RenderCulture, "Dont T.V.A."),
					_LastFacture.ConvertToDevise(_LastFacture.TotalTVA, Report.UserParams.Comportement.TailleDecimal),
					false, Simulate);							
			}
			else
			{
				if (_LastFacture.FraisDePort!=0)
					TotalLine(ref Position,
						LoadPack.Translate(ReportDataSet.RenderCulture, "Frais de port"),
						_LastFacture.ConvertToDevise(_LastFacture.FraisDePort, Report.UserParams.Comportement.TailleDecimal),
						false, Simulate);
				
				TotalLine(ref Position,
					LoadPack.Translate(ReportDataSet.RenderCulture, "T.V.A."), 
					_LastFacture.ConvertToDevise(_LastFacture.TotalTVA, Report.UserParams.Comportement.TailleDecimal),
					false, Simulate);

				TotalLine(ref Position, 
					LoadPack.Translate(ReportDataSet.RenderCulture, "Total T.T.C."), 
					_LastFacture.ConvertToDevise(_LastFacture.TotalGeneralTTC, Report.UserParams.Comportement.TailleDecimal),
					false, Simulate);

				//Calcul de la monnaie 2nd si option activee
				if (((Factures)Report).OptionsFactures.EquivSecondeMonnaie && (_LastFacture.Monnaie2ndLibelle != "")
					&& (_LastFacture.TotalGeneralTTC != 0))
				{
					TotalLine(ref Position,
                        LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Equivalence en {0}",
                        FormatString.Style(_LastFacture.Monnaie2ndLibelle)),
						_LastFacture.PariteMonnaie.Monnaie1ToMonnaie2(_LastFacture.TotalGeneralTTC,
						Report.UserParams.Comportement.TailleDecimal),
						true, Simulate);
				}
			}
			
			//Informations de réglements si déjà réglée (attention, réglement partiels possibles)
			if (_LastFacture.Reglements.Count > 0)
			{
				foreach (Facture.DetailReg DH in _LastFacture.Reglements)
				{
					TotalLine(ref Position,
					     LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Payé le {0}, par {1}", DH.Date.ToString("d", ReportDataSet.RenderCulture), DH.Reglement), 
						_LastFacture.ConvertToDevise(DH.Montant, Report.UserParams.Comportement.TailleDecimal),
						true, Simulate);
				}
			}						

			//Net à payer, en complément de l'information sur la monnaie si besoin
			TotalLine(ref Position, 
				LoadPack.Translate(ReportDataSet.RenderCulture, "Net à payer"), 
				_LastFacture.ConvertToDevise(_LastFacture.NetAPayer, Report.UserParams.Comportement.TailleDecimal),
				false, Simulate);

			//Calcul de la monnaie 2nd si besoin
			if (((Factures)Report).OptionsFactures.EquivSecondeMonnaie && (_LastFacture.Monnaie2ndLibelle != "")
				&& (_LastFacture.NetAPayer != 0))
			{
				TotalLine(ref Position,
                  LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Equivalence en {0}",
                    FormatString.Style(_LastFacture.Monnaie2ndLibelle)),
					_LastFacture.PariteMonnaie.Monnaie1ToMonnaie2(_LastFacture.NetAPayer,
					Report.UserParams.Comportement.TailleDecimal),
					true, Simulate);
			}
														
			//Les traits verticaux gauche et droit sont poses pour l'ensemble du bloc
			if (!Simulate)
			{		
				//Sur la droite de l'ensemble de la liste des colonnes				
				double DrawX = _TotalX;
				
				//Barre epaisse haute en Y=TopBar
				Renderer.DrawLine(Styles.PenFat,
					new XPoint(PageBounds.Left, TopBar), new XPoint(PageBounds.Right, TopBar));
				
				//Barre epaisse basse en Y=Position
				Renderer.DrawLine(Styles.PenFat,
					new XPoint(DrawX, Position), new XPoint(PageBounds.Right, Position));
				
				//Barre epaisse droite en X=PageBounds.Right
				Renderer.DrawLine(Styles.PenFat,
					new XPoint(PageBounds.Right, TopBar), new XPoint(PageBounds.Right, Position));	
				
				//Barre epaisse gauche en DrawX
				Renderer.DrawLine(Styles.PenFat,
					new XPoint(DrawX, TopBar), new XPoint(DrawX, Position));

				//Barre fine  en DrawXBarre
				DrawX = _TotalX + _TotalFW + Styles.HConvSpace / 2;
				Renderer.DrawLine(Styles.PenLight,
					new XPoint(DrawX, TopBar), new XPoint(DrawX, Position));
			}
										
			//Rendu du talon TVA si nécessaire 
			Position += RenderTalonTVA(PageBounds.Left + 10 - Styles.HConvSpace, Position, Simulate);

			//Rendu des notes de fin de rapport
			if (((Factures)Report).OptionsFactures.Notes != "")
			{
				XStringFormat XSFormat;
				PrintableFontStyle.FontData txtFont =
					Styles.GetFont(new PFontModifier(XFontStyle.Italic));
				string Txt = ((Factures)Report).OptionsFactures.Notes;
				XSize DrawSize = CorrectSizeWithMultilines(Txt, txtFont.Font,
					Styles.DefaultStyle.StringFormat, PageBounds.Width, 10);

				// One and a half line heights separate the notes from the totals above.
				Position += Renderer.MeasureString("y", txtFont.Font).Height * 1.5;
				if (!Simulate)
				{
					XSFormat = new XStringFormat();
					XSFormat.Alignment = XStringAlignment.Near;
					AdvancedMLDrawString(
						Styles, Renderer, Txt, txtFont.Font, Styles.DefaultStyle.BrushForeground,
						new XRect(PageBounds.X, Position, PageBounds.Width, DrawSize.Height),
						XSFormat);
				}

				Position += DrawSize.Height;
			}

			// The height is measured from TopBar, which excludes the first VConvSpace, so that
			// spacing is added back here.
			return Styles.VConvSpace + Position - TopBar;
		}

		/// <summary>
		/// Ce talon est un bloc dessiné avant les pieds de page (BasOfEditionAndPage) 
		/// dans le cas d'une édition.
		/// </summary>
		/// <param name="hPosition">Horizontal position to draw</param>
		/// <param name="vPosition">Vertical position to draw</param>
		/// <param name="Simulate">Evaluating/rendering</param>
		/// <returns>Size to draw</returns>
		public double RenderTalonTVA(double hPosition, double vPosition, bool Simulate)
		{
			if (_LastFacture == null)
				return 0;

			double OriginalPosition = 0;

			try
			{
				PrintableFontStyle.FontData headFont =
					Styles.GetFont(Styles.ColumnHeaders.FontModifier);
				PrintableFontStyle.FontData SHFont =
					Styles.GetFont(Styles.Levels[0].Normal.FontModifier);
				PrintableFontStyle.FontData TotalFont =
					Styles.GetFont(Styles.Levels[Styles.Levels.Length - 1].Normal.FontModifier);
				PrintableFontStyle.FontData BoldFont =
					Styles.GetFont(new PFontModifier(XFontStyle.Bold));

				Facture.DetailTVA[] TVAArray = _LastFacture.DetailsTVA;
				// The returned height is estimated from line heights and the number of VAT rows
				// and is computed even when Simulate skips drawing.
				OriginalPosition += Styles.VConvSpace * 4 +
					headFont.BaseLineHeight(Renderer) * 1.4 * 2 +
					SHFont.BaseLineHeight(Renderer) * 1.2 +
					TotalFont.BaseLineHeight(Renderer) * TVAArray.Length;

				if (!Simulate)
				{
					vPosition += Styles.VConvSpace;					

					//3 XRect composants le tableau
					XRect[] XRectArray = new XRect[3];
					string StrTaux = LoadPack.Translate(this.RenderCulture, "Taux à {0:p2}");
					string StrBase = "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}";
					string StrMontant = "{0:n" + Report.UserParams.Comportement.TailleDecimal + "}";
					
					int Indice = 0;

					//Calcul de la largeur de la première colonne en fonction des valeurs qu'elle doit accueillir
					double BaseW = Styles.HConvSpace * 15;
					foreach (Facture.DetailTVA CTVA in TVAArray)
					{
						double W = Renderer.MeasureString(string.Format(StrTaux, CTVA.Taux), BoldFont.Font).Width;
						if (W > BaseW)
							BaseW = W;
					}
					BaseW += Styles.HConvSpace * 4;
					XRectArray[Indice] = new XRect(hPosition, vPosition, BaseW,
						headFont.BaseLineHeight(Renderer) * 1.4);
					hPosition += XRectArray[Indice].Width + Styles.HConvSpace;
					Indice++;

					//Calcul de la largeur de la deuxième colonne en fonction des valeurs qu'elle doit accueillir
					BaseW = Styles.HConvSpace * 15;
					foreach (Facture.DetailTVA CTVA in TVAArray)
					{
						double W = Renderer.MeasureString(string.Format(StrBase, CTVA.Base), BoldFont.Font).Width;
						if (W > BaseW)
							BaseW = W;
					}
					BaseW += Styles.HConvSpace * 4;
					// The base and amount columns are made 50% wider than their measured content.
					XRectArray[Indice] = new XRect(hPosition, vPosition, BaseW + BaseW / 2,
						headFont.BaseLineHeight(Renderer) * 1.4);
					hPosition += XRectArray[Indice].Width + Styles.HConvSpace;
					Indice++;

					//Calcul de la largeur de la troisième colonne en fonction des valeurs qu'elle doit accueillir
					BaseW = Styles.HConvSpace * 15;
					foreach (Facture.DetailTVA CTVA in TVAArray)
					{
						// The widest amount is measured after currency conversion, the same form
						// in which amounts are printed.
						double W = Renderer.MeasureString(string.Format(StrMontant,
							_LastFacture.ConvertToDevise(CTVA.Montant, Report.UserParams.Comportement.TailleDecimal)),
							BoldFont.Font).Width;
						if (W > BaseW)
							BaseW = W;
					}
					BaseW += Styles.HConvSpace * 4;
					XRectArray[Indice] = new XRect(hPosition, vPosition, BaseW + BaseW / 2,
						headFont.BaseLineHeight(Renderer) * 1.4);
					hPosition += XRectArray[Indice].Width + Styles.HConvSpace;
					Indice++;

					//Bien matérialiser les limites du talon entre elles
					XRect RH = new XRect(XRectArray[0].Left, vPosition,
						XRectArray[XRectArray.Length - 1].Left +
						XRectArray[XRectArray.Length - 1].Width - XRectArray[0].Left,
						headFont.BaseLineHeight(Renderer) * 1.4);
					if (Styles.ColumnHeaders.BrushBackground != null)
						Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, RH);
					Renderer.DrawRectangle(Styles.PenFat, RH);

					//Message d'état
					AdvancedDrawString(Styles, Renderer,
						LoadPack.Translate(this.RenderCulture, "Détails Taxes"), headFont.Font,
						Styles.ColumnHeaders.BrushForeground, RH, Styles.ColumnHeaders.StringFormat);

					vPosition += RH.Height + Styles.VConvSpace;

					//Titres des colonnes
					for (Indice = 0; Indice < XRectArray.Length; Indice++)
					{
						XRectArray[Indice].Y = vPosition;
						if (Styles.SubColumnHeaders.BrushBackground != null)
							Renderer.DrawRectangle(Styles.SubColumnHeaders.BrushBackground, XRectArray[Indice]);
						Renderer.DrawRectangle(Styles.PenFat, XRectArray[Indice]);

						string Titre = "-";
						switch (Indice)
						{
							case 0: Titre = LoadPack.Translate(this.RenderCulture, "Taux") ; break;
							case 1: Titre = LoadPack.Translate(this.RenderCulture, "Base") ; break;
							case 2: Titre = LoadPack.Translate(this.RenderCulture, "Montant") ; break;
						}

						AdvancedDrawString(Styles, Renderer, Titre, headFont.Font,
							Styles.SubColumnHeaders.BrushForeground, XRectArray[Indice],
							Styles.SubColumnHeaders.StringFormat);
					}

					vPosition += XRectArray[0].Height + Styles.VConvSpace;

					XStringFormat XSFormat = new XStringFormat();
					XSFormat.Alignment = XStringAlignment.Far;
					XSFormat.LineAlignment = XLineAlignment.Near;

					//Rendu des lignes de TVA
					double OriginalVPos = vPosition;
					decimal newMontantTotal = 0;
					bool Alternative = false;
					foreach (Facture.DetailTVA CTVA in TVAArray)
					{
						if (Alternative)
						{
							if (Styles.BrushAlternativeBackgroundColor != null)
								Renderer.DrawRectangle(Styles.BrushAlternativeBackgroundColor,
									new XRect(RH.X, vPosition, RH.Width, TotalFont.BaseLineHeight(Renderer)));
						}

                        Alternative =!Alternative;

						decimal newMontant = 0;
						for (Indice = 0; Indice < XRectArray.Length; Indice++)
						{
							string StrValeur = "-";
							switch (Indice)
							{
								case 0: StrValeur = string.Format(StrTaux, CTVA.Taux);
									XSFormat.Alignment = XStringAlignment.Near;
									break;
								case 1: StrValeur = string.Format(ReportDataSet.RenderCulture, StrBase,
											_LastFacture.ConvertToDevise(CTVA.Base, Report.UserParams.Comportement.TailleDecimal));
									XSFormat.Alignment = XStringAlignment.Far;
									break;
								case 2:
									// newMontant is reset for each row, so it holds only that
									// row's VAT amount; newMontantTotal sums the rows for the
									// total cell.
									newMontant += CTVA.Montant;
									StrValeur = string.Format(ReportDataSet.RenderCulture, StrMontant,
											_LastFacture.ConvertToDevise(newMontant, Report.UserParams.Comportement.TailleDecimal));
									XSFormat.Alignment = XStringAlignment.Far;
									break;
							}

							XRectArray[Indice].Y = vPosition;
							XRectArray[Indice].Height = TotalFont.BaseLineHeight(Renderer);
							XRect R = XRectArray[Indice];
							R.Width -= Styles.HConvSpace;
							AdvancedDrawString(Styles, Renderer,
								StrValeur, TotalFont.Font,
								Styles.DefaultStyle.BrushForeground, R, XSFormat);
						}

						newMontantTotal += newMontant;
						vPosition += TotalFont.BaseLineHeight(Renderer);
					}

					for (Indice = 1; Indice < XRectArray.Length; Indice++)
					{
						double XValue = XRectArray[Indice].X - Styles.HConvSpace / 2;
						Renderer.DrawLine(Styles.PenSeparator,
							XValue, OriginalVPos, XValue, vPosition);
					}
					vPosition += Styles.VConvSpace;

					//Cadre du total (mais seulement avant derniere colonne)						
					int PosTTaxe = XRectArray.Length - 1;
					RH.Y = vPosition;
					RH.Height = SHFont.BaseLineHeight(Renderer) * 1.2;
					// The "Total Taxes" label box spans every column except the last, which then
					// holds the total amount.
					RH.Width -= XRectArray[PosTTaxe].Width + Styles.HConvSpace;
					if (Styles.ColumnHeaders.BrushBackground != null)
						Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, RH);
					Renderer.DrawRectangle(Styles.PenFat, RH);

					//Message d'état
					AdvancedDrawString(Styles, Renderer,
						LoadPack.Translate(this.RenderCulture, "Total Taxes"), headFont.Font,
						Styles.ColumnHeaders.BrushForeground, RH, Styles.ColumnHeaders.StringFormat);

					XRectArray[PosTTaxe].Y = vPosition;
					XRectArray[PosTTaxe].Height = RH.Height;					
					Renderer.DrawRectangle(Styles.PenFat, XRectArray[PosTTaxe]);
					XRect SR = XRectArray[PosTTaxe];
					SR.Width -= Styles.HConvSpace;
					AdvancedDrawString(Styles, Renderer,
						string.Format(ReportDataSet.RenderCulture, StrMontant, 
						_LastFacture.ConvertToDevise(newMontantTotal, Report.UserParams.Comportement.TailleDecimal)),
						BoldFont.Font,
						Styles.DefaultStyle.BrushForeground, SR, XSFormat);
				}
			}
			catch (Exception ex)
			{
				// Any failure is rethrown with a translated message and keeps the original
				// exception as the inner exception.
				throw new Exception(LoadPack.Translate("Une erreur s'est produite lors du calcul du talon de TVA"), ex);
			}

			return OriginalPosition;
		}

		/// <summary>
		/// Chaque ligne de donnée est testée pour vérifier la cohérence 
		/// 
		/// Cette methode virtual peut filtrer certaines données.
		/// 
		/// Si la ligne est refusée cette méthode retourne False.
		/// 
		/// Dans ce cas, pour les tables, l'enregistrement n'est pas placé, ou le curseur 
		/// horizontal n'est pas déplacé.
		/// </summary>
		/// <param name="DataLine">Data line to test</param>
		/// <returns>Accept this line of data (automatically called by PFormat)</returns>
		protected override bool ControlDataLine(VReport.ReportDatas.DataSetLine DataLine)
		{
			if (DataLine.Level == 1)
			{
				Facture CurrentFacture = null;
				string sKey = DataLine.Key.ToString();
				if (_Factures.ContainsKey(sKey))
					CurrentFacture = _Factures[sKey];
				// A change of invoice key is the only place where the previous invoice becomes
				// _LastFacture, which EndEditionRender and RenderTalonTVA read instead of
				// _CurrentFacture.
				if (CurrentFacture != _CurrentFacture)
				{
					// Resets the base formatter's survey state so the new invoice does not inherit
					// values gathered for the previous one.
					SurveyReset();
					_LastFacture = _CurrentFacture;
					_CurrentFacture = CurrentFacture;
					_NeedJumpNextPage = true;
				}

				// Level-1 lines are always accepted so RenderLine can see the boundary, even when
				// the key matches no known invoice and _CurrentFacture becomes null.
				return true;
			}
			else
				if (DataLine.Level != this._nbLevels)
					return false;
			
			return base.ControlDataLine(DataLine);
		}

		/// <summary>
		/// Hook de déclenche d'un appel à EndEditionRender
		/// </summary>
		protected override void OnBeforeEndEdition()
		{
			// The last invoice is never followed by a key change, so this copy is what lets its
			// totals block be drawn at the end of the edition.
			_LastFacture = _CurrentFacture;
		}

		/// <summary>
		/// Action to render the line of the report
		/// </summary>
		protected override double RenderLine(double Position, VReport.ReportDatas.DataSetLine Data, bool Evaluate)
		{
			// A level-1 line seen after an invoice change first closes the previous invoice with
			// its totals block, and the next detail line then forces a new page by returning more
			// than a page height.
			if (_NeedJumpNextPage)
			{
				if (Data.Level == 1)
				{
					return EndEditionRender(Position, Evaluate);
				}
				else
				{
					// The flag is cleared only on the first detail line of the new invoice, so the
					// totals block for the previous invoice is rendered before the page break and
					// never twice.
					_NeedJumpNextPage = false;
					// Page numbering restarts for each invoice, so the first page of the next
					// invoice gets the full first-page header.
					_NoPage = 0;
					// Returning one more than the page size makes the base renderer treat the line
					// as not fitting and move to the next page.
					return GetPageSize() + 1;
				}
			}
			else if (Data.Level == 1)
				return 0;

			return base.RenderLine(Position, Data, Evaluate);
		}

		/// <summary>
		/// Nom du rapport
		/// </summary>
		/// <returns>Titre du document lu dans la facture</returns>
		protected virtual string GetTitle()
		{
			if (_CurrentFacture != null)
			{
                return LoadPack.StringLangFormat(this.ReportDataSet.RenderCulture, _CurrentFacture.FactureTypeName,
                    _CurrentFacture.NoFacture);
			}
			else
				return "";
	}

#endregion

	}
}
