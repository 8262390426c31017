using System;
using System.Drawing;
using VReport;
using ReportDatas = VReport.ReportDatas;
using P = VReport.Formaters.PrintableUtils.P;
using C = VReport.Formaters.PrintableUtils.C;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.Configuration;
using PdfSharp.Drawing;
using LoadResources;

namespace EditionsSpec.EditionsPhotos
{
	/// <summary>
	/// Planche des photos
	/// </summary>
	class PlancheContactFormater
		:
		PrintableFormater
	{
		///<summary>Définit le nombre de point d'image par pixel</summary>
		public int NbPointsParPixel
		{
			get { return _NbPointsParPixel; }
			set { _NbPointsParPixel = value; }
		}

		/// <summary>La description des colonnes</summary>
		EditionsPhotosColumnsDescriber _ColumnsDescriber = null;
		/// <summary>La présentation voulue</summary>
		EditionsPhotosPresentations _OptionPresentation = EditionsPhotosPresentations.UneDeFront;
		/// <summary>Le numéro de l'encart courant</summary>
		int _CurrentEncartIndex = -1;
		/// <summary>Le nombre d'encarts par page</summary>
		int _NbEncarts = 0;
		/// <summary>Le dernier Ref pour savoir si changement d'enreg.</summary>
		Object _LastRef = null;
		/// <summary>La largeur des encarts en cours</summary>
		double _EncartWidth = 0;
		/// <summary>La hauteur maximale de la ligne courante (y compris inter encart bas) </summary>
		double _EncartMaxLineHeight = 0;
		/// <summary>La ligne de base des encarts sur la ligne courante</summary>
		double _EncartBaseLine = 0;
		/// <summary>La taille entre deux encarts</summary>
		double _ComputedInterEncart = 0;
		/// <summary>La taille de la photo en 1 front</summary>
		double _ComputedFront1PhotoPercentSize = 0;

		/// <summary>Le nombre de point par pixel</summary>
		int _NbPointsParPixel = 5;
		/// <summary>La proportion en % de photo en 1 front</summary>
		double _Front1PhotoPercentSize = 0.25;
		/// <summary>L'espace entre les encarts en %</summary>
		double _InterEncart = 0.025;

		/// <summary>Le constructeur</summary>
		/// <param name="ColumnsDescriber">La description des colonnes</param>
		/// <param name="Presentation">La présentation choisie</param>
		public PlancheContactFormater(EditionsPhotosColumnsDescriber ColumnsDescriber, EditionsPhotosPresentations Presentation)
		{
			_OptionPresentation = Presentation;
			_ColumnsDescriber = ColumnsDescriber;
		}

		/// <summary>Pour effectuer quelque chose de spécial avant le calcul de la position</summary>
		protected override bool ComputeColumnsSchema()
		{
			//Calcul du schema
			ColumnsSchema = new P.PSchema(ReportDataSet, new C.CSchema(Styles, Renderer, ReportDataSet), PageBounds);
			//On force le ratio à 1
			ColumnsSchema.GRatio = 1;
			//Et on dis au moteur d'ajuster pour qu'on n'ai pas une division sur deux pages
			return false;
		}
		
		/// <summary>Effectue les traitements en début de page</summary>
		/// <param name="Evaluate">Si on dessine (false) ou juste si ça rentre dans la page (true)</param>
		/// <param name="Position">La position en Y</param>
		/// <returns>La nouvelle position</returns>
		protected override double BeginPage(bool Evaluate, ref double Position)
		{
			//Pour chacun des encarts
			_CurrentEncartIndex = -1;
			// The row state is reset at each page start, so the first record on a page goes into
			// slot 0 at the page's first position. Clearing _LastRef means that record counts as a
			// new one even if its key matches the last record of the previous page.
			_EncartMaxLineHeight = 0;
			_EncartBaseLine = 0;
			_LastRef = null;
			switch(_OptionPresentation)
			{
				case EditionsPhotosPresentations.UneDeFront :
					_NbEncarts = 1; break;
				case EditionsPhotosPresentations.DeuxDeFront :
					_NbEncarts = 2; break;
				case EditionsPhotosPresentations.QuatreDeFront :
					_NbEncarts = 4; break;
				default :
					// Any presentation other than one, two or four across is rejected here, before
					// any line is rendered.
					throw new NotSupportedException(LoadResources.LoadPack.StringFormat("Ce format d'édition ne gère pas la présentation «{0}» !", _OptionPresentation));
			}
			//calculé la largeur d'un encart
			_EncartWidth = PageBounds.Width / _NbEncarts;
			_ComputedInterEncart = _InterEncart * PageBounds.Width;
			_ComputedFront1PhotoPercentSize = _Front1PhotoPercentSize * PageBounds.Width;
			//Le retour standard
			return base.BeginPage(Evaluate, ref Position);
		}

		/// <summary>Impossible de l'appeler de l'extérieur, donc c'est un effet de bord</summary>
		/// <param name="Evaluate">Si on dessine (false) ou juste si ça rentre dans la page (true)</param>
		/// <param name="Position">La position en Y</param>
		/// <returns>La nouvelle position</returns>
		protected override double RenderColumnsHeader(double Position, bool Evaluate)
		{
			//On ne veut pas d'en tête
			return 0;
		}

		/// <summary>Génère une ligne de champ et le renvoi</summary>
		/// <param name="PositionY">La position en Y</param>
		/// <param name="PositionX">La position en X</param>
		/// <param name="Width">La largeur de la ligne</param>
		/// <param name="Label">Le label du champ chaine</param>
		/// <param name="Value">La valeur du champ chaine</param>
		/// <param name="Evaluate">Si on doit dessiner</param>
		/// <returns>La hauteur previsionnelle</returns>
		double RenderLabelledLigne(double PositionY, double PositionX, double Width, string Label, string Value, bool Evaluate)
		{
			//Le libellé
			Label += " : ";
			//Les polices à utiliser
			XFont LabelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
			XFont ValueFont = Styles.FontCollection.Get(Styles.BaseFont);
			//Le format de rendu du label (gauche marge)
			XStringFormat LabelFormat = new XStringFormat();
			LabelFormat.Alignment = XStringAlignment.Near;
			LabelFormat.LineAlignment = XLineAlignment.Near;
			//Calcule la taille requises
			XSize LabelSize = CorrectSizeWithMultilines(Label, LabelFont, LabelFormat, Width / 2, -1);
			XSize ValueSize = CorrectSizeWithMultilines(Value, ValueFont, LabelFormat, Width / 2, -1);

			//Si on ne fait que calculer la taille on fait rien
			if(!Evaluate)
			{
				//On prendra le même pour tout
				XBrush CommonBrush = Styles.DefaultStyle.BrushForeground;
				//Pour le label
				AdvancedMLDrawString(Styles, Renderer, Label, LabelFont, CommonBrush, new XRect(PositionX, PositionY, LabelSize.Width, LabelSize.Height), LabelFormat);
				AdvancedMLDrawString(Styles, Renderer, Value, ValueFont, CommonBrush, new XRect(PositionX + LabelSize.Width, PositionY, ValueSize.Width + 10, ValueSize.Height), LabelFormat);
			}
			//Retour
			if(ValueSize.Height > LabelSize.Height) return ValueSize.Height;
			return LabelSize.Height;
		}

		/// <summary>Génère une ligne de champ et le renvoi avec ajustement des valeurs</summary>
		/// <param name="PositionY">La position en Y</param>
		/// <param name="PositionX">La position en X</param>
		/// <param name="maxWidth">La largeur maximum de la ligne</param>
		/// <param name="Width">La largeur de la ligne</param>
		/// <param name="Label">Le label du champ chaine</param>
		/// <param name="Value">La valeur du champ chaine</param>
		/// <param name="Evaluate">Si on doit dessiner</param>
		/// <returns>La hauteur previsionnelle</returns>
		double RenderMultiLabelledLigne(double PositionY, double PositionX, double maxWidth, out double Width, string Label, string Value, bool Evaluate)
		{
			//Le libellé
			Label += " : ";
			//Les polices à utiliser
			XFont LabelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
			XFont ValueFont = Styles.FontCollection.Get(Styles.BaseFont);
			//Le format de rendu du label (gauche marge)
			XStringFormat LabelFormat = new XStringFormat();
			LabelFormat.Alignment = XStringAlignment.Near;
			LabelFormat.LineAlignment = XLineAlignment.Near;
			//Calcule la taille requises
			XSize LabelSize = CorrectSizeWithMultilines(Label, LabelFont, LabelFormat, maxWidth / 2, -1);
			XSize ValueSize = CorrectSizeWithMultilines(Value, ValueFont, LabelFormat, maxWidth / 2, -1);
			// The horizontal spacing is added to the label width, so it also counts in the width
			// reported through Width.
			LabelSize.Width += Styles.HConvSpace;
			
			//Si on ne fait que calculer la taille on fait rien
			if(!Evaluate)
			{
				//On prendra le même pour tout
				XBrush CommonBrush = Styles.DefaultStyle.BrushForeground;
				//Pour le label
				AdvancedMLDrawString(Styles, Renderer, Label, LabelFont, CommonBrush, new XRect(PositionX, PositionY, LabelSize.Width, LabelSize.Height), LabelFormat);
				AdvancedMLDrawString(Styles, Renderer, Value, ValueFont, CommonBrush, new XRect(PositionX + LabelSize.Width, PositionY, ValueSize.Width + 10, ValueSize.Height), LabelFormat);
			}
			//On informe la taille consommée
			Width = LabelSize.Width + ValueSize.Width;
			//Retour
			if(ValueSize.Height > LabelSize.Height) return ValueSize.Height;
			return LabelSize.Height;
		}

		/// <summary>Génère une photo avec ses commentaires en 1 ou 2 fronts</summary>
		/// <param name="PositionY">La position en Y</param>
		/// <param name="PositionX">La position en X</param>
		/// <param name="Data">La ligne de données a rendre</param>
		/// <param name="Evaluate">Si on doit dessiner</param>
		/// <returns>La hauteur prévisionnelle changé de l'inter encart</returns>
		double RenderEncart1Front(double PositionY, double PositionX, ReportDatas.DataSetLine Data, bool Evaluate)
		{
			//Le rectangle photo
			XRect PhotoRect = new XRect(PositionX, PositionY, _ComputedFront1PhotoPercentSize, _ComputedFront1PhotoPercentSize);
			//On calcule le rectangle des data
			double DataX = PhotoRect.Left + PhotoRect.Width + _ComputedInterEncart / 2;
			double DataMaxWidth = _EncartWidth - PhotoRect.Width - _ComputedInterEncart / 2;
			//On mémorise la position de départ
			double OriginalDataY = PositionY;
			//Si on dessine
			if(!Evaluate)
			{
				//On lit la photo
				using (Image photo = _ColumnsDescriber.Photo.GetImageFromResultLine(Data))
				{
					//Si elle existe
					if (photo != null)
					{
						//Si elle doit être retailler
						if (NbPointsParPixel > 0)
						{
							//Calcul de sa taille max en points image
							int MaxWidth = (int)Math.Floor(PhotoRect.Width * NbPointsParPixel);
							int MaxHeight = (int)Math.Floor(PhotoRect.Height * NbPointsParPixel);
							//Si elle est trop grosse
							if (photo.Width > MaxWidth || photo.Height > MaxHeight)
							{
								//On la copie
								Image resize = LoadPack.RetailImg(photo, MaxWidth, MaxHeight, true, Color.White);
								DrawImageWithRatio(resize, PhotoRect);
								// The resized copy is a separate image from the one in the using
								// block, so it is released here.
								resize.Dispose();
							}
							//On la met telle quelle
							else DrawImageWithRatio(photo, PhotoRect);
						}
						//On la met telle quelle
						else DrawImageWithRatio(photo, PhotoRect);
					}
					//Sinon on met un message
					else
					{
						XFont TechnicalFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
						XStringFormat Format = new XStringFormat();
						Format.Alignment = XStringAlignment.Center;
						Format.LineAlignment = XLineAlignment.Center;
						AdvancedDrawString(Styles, Renderer, LoadPack.Translate("(Pas de photo.)"), TechnicalFont, Styles.DefaultStyle.BrushForeground, PhotoRect, Format);
					}
				}
			}
			//On met la référence (code modèle)
			XFont RefFont = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			XStringFormat RefFormat = new XStringFormat();
			RefFormat.Alignment = XStringAlignment.Near;
			RefFormat.LineAlignment = XLineAlignment.Near;
			string RefValue = _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			//Calcul de la taille multiligne
			XSize RefSize = CorrectSizeWithMultilines(RefValue, RefFont, RefFormat, DataMaxWidth, -1);
			//Ecriture		
			if(!Evaluate) AdvancedMLDrawString(Styles, Renderer, RefValue, RefFont, Styles.DefaultStyle.BrushForeground, new XRect(DataX, PositionY, RefSize.Width, RefSize.Height), RefFormat);
			PositionY += RefSize.Height;
			//Mise en évidence du modèle s'il y a lieu
			RefValue = _ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			if(RefValue != "")
			{
				RefFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				RefSize = CorrectSizeWithMultilines(RefValue, RefFont, RefFormat, DataMaxWidth, -1);
				if(!Evaluate) AdvancedMLDrawString(Styles, Renderer, RefValue, RefFont, Styles.DefaultStyle.BrushForeground, new XRect(DataX, PositionY, RefSize.Width, RefSize.Height), RefFormat);
				PositionY += RefSize.Height;
			}
			//On met de l'espace
			PositionY += _ComputedInterEncart / 3;
			//Si on a des donnees	
			if(_ColumnsDescriber.Collection != null && _ColumnsDescriber.Collection.Visible && (_ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Collection"), _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
			if(_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible && (_ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "RFS"), _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
			if(_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible && (_ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Marque"), _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
			if(_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible && (_ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Déclinaison(s)"), _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
			if(_ColumnsDescriber.Saison != null && _ColumnsDescriber.Saison.Visible && (_ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Saison(s)"), _ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text, Evaluate);
			//On compose la phrase Categx
			string[] Categ = new string[4];
			int NbCat = 0;
			if(_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
			if(_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
			if(_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
			if(_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
			// The four slots are filled in order, so a hidden category leaves a null slot at the
			// end of the array. An empty category text is still passed to the list.
			string AllCat = TemplateObjet.API.FormatString.Liste(", ", Categ);
			if(AllCat != "")
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Catégorie(s)"), AllCat, Evaluate);
			if(_ColumnsDescriber.Themes != null && _ColumnsDescriber.Themes.Visible && (_ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Thème(s)"), _ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text, Evaluate);
			//Les tarifs sur même lignes
			double MaxLineHeight = 0;
			double LinePosition = DataX;
			double TmpWidth = 0;
			// Two vertical spaces are left before the price line, even when no price is shown.
			PositionY += Styles.VConvSpace * 2;
			//Sur une ligne on les mets
			if(_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible && (_ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != ""))
			{
				MaxLineHeight = RenderMultiLabelledLigne(PositionY, LinePosition, DataMaxWidth, out TmpWidth, LoadPack.Translate("PAMP"), _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
				LinePosition += Styles.HConvSpace * 4 + TmpWidth;
			}
			if(_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible && (_ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != ""))
			{
				MaxLineHeight = Math.Max(MaxLineHeight, RenderMultiLabelledLigne(PositionY, LinePosition, DataMaxWidth, out TmpWidth, LoadPack.Translate("PV"), _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate));
				LinePosition += Styles.HConvSpace * 4 + TmpWidth;
			}
			// The line height taken is the larger of the prices drawn.
			PositionY += MaxLineHeight;
			//Le reste
			if(_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible && (_ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "PVS"), _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);

			//On mesure quelle hauteur a été consommée
			if(PositionY - OriginalDataY > PhotoRect.Height) return PositionY - OriginalDataY + _ComputedInterEncart;
			return PhotoRect.Height + _ComputedInterEncart;
		}

		/// <summary>Génère une photo avec ses commentaires en 4 fronts</summary>
		/// <param name="PositionY">La position en Y</param>
		/// <param name="PositionX">La position en X</param>
		/// <param name="Data">La ligne de données a rendre</param>
		/// <param name="Evaluate">Si on doit dessiner</param>
		/// <returns>La hauteur prévisionnelle plus l'inter encart</returns>
		double RenderEncart4Front(double PositionY, double PositionX, ReportDatas.DataSetLine Data, bool Evaluate)
		{
			//Le rectangle photo
			XRect PhotoRect = new XRect(PositionX, PositionY, _EncartWidth, PageBounds.Height / 8);
			//On calcule le rectangle des data
			double DataX = PositionX;
			double DataMaxWidth = _EncartWidth;
			//On mémorise la position de départ
			double OriginalDataY = PositionY;
			//Si on dessine
			if(!Evaluate)
			{
				using (Image photo = _ColumnsDescriber.Photo.GetImageFromResultLine(Data))
				{
					//Si elle existe
					if (photo != null)
					{
						DrawImageWithRatio(photo, PhotoRect);
					}
					//Sinon on met un message
					else
					{
						XFont TechnicalFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
						XStringFormat Format = new XStringFormat();
						Format.Alignment = XStringAlignment.Center;
						Format.LineAlignment = XLineAlignment.Center;
						AdvancedDrawString(Styles, Renderer, LoadPack.Translate("(Pas de photo.)"), TechnicalFont, Styles.DefaultStyle.BrushForeground, PhotoRect, Format);
					}
				}
			}
			// The text starts under the photo, after half an inter-encart gap.
			PositionY += PhotoRect.Height + _ComputedInterEncart / 2;
			//On met la référence (code modèle)
			XFont RefFont = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			XStringFormat RefFormat = new XStringFormat();
			RefFormat.Alignment = XStringAlignment.Near;
			RefFormat.LineAlignment = XLineAlignment.Near;
			string RefValue = _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			//Calcul de la taille multiligne
			XSize RefSize = CorrectSizeWithMultilines(RefValue, RefFont, RefFormat, DataMaxWidth, -1);
			//Ecriture		
			if(!Evaluate) AdvancedMLDrawString(Styles, Renderer, RefValue, RefFont, Styles.DefaultStyle.BrushForeground, new XRect(DataX, PositionY, RefSize.Width, RefSize.Height), RefFormat);
			PositionY += RefSize.Height;
			//Mise en évidence du modèle s'il y a lieu
			RefValue = _ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			if(RefValue != "")
			{
				RefFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				RefSize = CorrectSizeWithMultilines(RefValue, RefFont, RefFormat, DataMaxWidth, -1);
				if(!Evaluate) AdvancedMLDrawString(Styles, Renderer, RefValue, RefFont, Styles.DefaultStyle.BrushForeground, new XRect(DataX, PositionY, RefSize.Width, RefSize.Height), RefFormat);
				PositionY += RefSize.Height;
			}
			//On met de l'espace
			PositionY += _ComputedInterEncart / 3;
			//Si on a des donnees	
			if(_ColumnsDescriber.Collection != null && _ColumnsDescriber.Collection.Visible && (_ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Collection"), _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
			if(_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible && (_ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "RFS"), _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
			if(_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible && (_ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Marque"), _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
			if(_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible && (_ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Déclinaison(s)"), _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
			//On compose la phrase Categx
			string[] Categ = new string[4];
			int NbCat = 0;
			if(_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
			if(_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
			if(_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
			if(_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible) Categ[NbCat++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
			string AllCat = TemplateObjet.API.FormatString.Liste(", ", Categ);
			if(AllCat != "")
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "Catégorie(s)"), AllCat, Evaluate);
			//Les tarifs sur même lignes
			double MaxLineHeight = 0;
			double LinePosition = DataX;
			double TmpWidth = 0;
			PositionY += Styles.VConvSpace * 2;
			//Sur une ligne on les mets
			if(_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible && (_ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != ""))
			{
				MaxLineHeight = RenderMultiLabelledLigne(PositionY, LinePosition, DataMaxWidth, out TmpWidth, LoadPack.Translate("PAMP"), _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
				LinePosition += Styles.HConvSpace * 4 + TmpWidth;
			}
			if(_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible && (_ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != ""))
			{
				MaxLineHeight = Math.Max(MaxLineHeight, RenderMultiLabelledLigne(PositionY, LinePosition, DataMaxWidth, out TmpWidth, LoadPack.Translate("PV"), _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate));
				LinePosition += Styles.HConvSpace * 4 + TmpWidth;
			}
			PositionY += MaxLineHeight;
			//Le reste
			if(_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible && (_ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != ""))
				PositionY += RenderLabelledLigne(PositionY, DataX, DataMaxWidth, LoadPack.Translate(RenderCulture, "PVS"), _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);

			//On list la hauteur consommée
			return PositionY - OriginalDataY + _ComputedInterEncart;
		}
		
		/// <summary>Pour rendre une ligne de données</summary>
		/// <param name="Position">La position en Y</param>
		/// <param name="Data">La ligne de données à rendre</param>
		/// <param name="Evaluate">Si on doit dessiner</param>
		protected override double RenderLine(double Position, ReportDatas.DataSetLine Data, bool Evaluate)
		{
			//Les lignes de secondaires (dont la ligne d'en-tête) sont toujours ignorées
			if (Data.Level == 0) return _ComputedInterEncart;
			//Si on change d'enregistrement on met à jour le level
			if(_LastRef != Data.Key)
			{
				_CurrentEncartIndex ++;
				_LastRef = Data.Key;
			}
			//Si on change de page
			if(_CurrentEncartIndex >= _NbEncarts)
			{
				_CurrentEncartIndex = 0;
				_EncartMaxLineHeight = 0;
				_EncartBaseLine = 0;
			}
			//Si c'est le premier encart on le mémorise
			if(_EncartBaseLine == 0) _EncartBaseLine = Position;
			//Position de base en X = bord gauche de la page + index * taille encart
			double EncartBaseX = PageBounds.Left + _EncartWidth * _CurrentEncartIndex;
			//Suivant le modèle
			double RetSize;
			switch(_OptionPresentation)
			{
				case EditionsPhotosPresentations.UneDeFront :
				case EditionsPhotosPresentations.DeuxDeFront :
					RetSize = RenderEncart1Front(_EncartBaseLine, EncartBaseX, Data, Evaluate);
					break;
				case EditionsPhotosPresentations.QuatreDeFront :
					RetSize = RenderEncart4Front(_EncartBaseLine, EncartBaseX, Data, Evaluate);
					break;
				default :
					throw new NotSupportedException();
			}
			//Et on renvoi ce qui en reste
			double Ret = RetSize - _EncartMaxLineHeight;
			if(Ret > 0) _EncartMaxLineHeight = RetSize;
			else Ret = 0;
			return Ret;
		}

		/// <summary>Effectue les traitements en fin de page</summary>
		/// <param name="Evaluate">Si on dessine (false) ou juste si ça rentre dans la page (true)</param>
		/// <param name="Position">La position courante</param>
		/// <returns>La nouvelle position en Y</returns>
		protected override double LastRefMessage(double Position, bool Evaluate)
		{
			// The end-of-page message draws nothing and only takes up one inter-encart gap.
			return _ComputedInterEncart;
		}
	}
}
