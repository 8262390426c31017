/*
 * Steps through an array of text lines on the two-line display, two lines per step. Init stores
 * the lines, the step length and the direction, then resets the counters. Run is then called
 * repeatedly and redraws only when its countdown is back at 0. Each line has its placeholders
 * expanded by AfficheurUneLigne.Balise and is padded to AfficheurEpson.TailleX.
 */
using System.Xml.Serialization;
using Parametrage.Controls.Afficheur;
using TemplateObjet.API;

namespace ImpressionDirect.Afficheur
{
	public class AfficheurScroll
	{

		#region Gestion Ligne

		private string[] _Lignes;
		private TypeGestionLigne _TypeGestionLigne;

		private int _CptScroll = 0;						// Ligne qui s'affiche
		private int _Defilement = 0;					// Defilement
		private int _CptDefilement = 0;				// Compte de defilement

		
		public void ReInit()
		{
			_CptScroll = 0;
			_CptDefilement = 0;
		}

		/// <summary>
		/// Needs Init first and at least one line, because the current entry of _Lignes is read
		/// without any length check.
		/// </summary>
		public void Run(ImpressionDirect.Afficheur.AfficheurEpson AfficheurEpson)
		{
			if (_CptDefilement == 0)
			{
				if (_TypeGestionLigne == TypeGestionLigne.DBas)
				{
					// Affichage 2 Lignes max
					AfficheurEpson.TextLigne1(FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_CptScroll]), AfficheurEpson.TailleX));
					if (_CptScroll + 1 < _Lignes.Length)
					{
						AfficheurEpson.TextLigne2(FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_CptScroll + 1]), AfficheurEpson.TailleX));
					}
					else
					{
						AfficheurEpson.TextLigne2(" ".PadRight(AfficheurEpson.TailleX));
					}
				}
				else if (_TypeGestionLigne == TypeGestionLigne.DHaut)
				{
					// Affichage 2 Lignes max
					AfficheurEpson.TextLigne1(FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_Lignes.Length - _CptScroll - 1]), AfficheurEpson.TailleX));
					// DHaut walks the array from the end: with 3 lines, step 0 shows _Lignes[2]
					// over a blank second line, and step 1 shows _Lignes[1] then _Lignes[2].
					if (_Lignes.Length - _CptScroll < _Lignes.Length)
					{
						AfficheurEpson.TextLigne2(FormatString.PadRight(AfficheurUneLigne.Balise(_Lignes[_Lignes.Length - _CptScroll]), AfficheurEpson.TailleX));
					}
					else
					{
						AfficheurEpson.TextLigne2(" ".PadRight(AfficheurEpson.TailleX));
					}
				}
			}
			
			_CptDefilement -= AfficheurUneLigne.Delay;
			// With Delay 10 and Defilement 100, the counter reaches -100 on the tenth call, and
			// -110 is below -100, so the next line is drawn on the eleventh call.
			if (_CptDefilement - AfficheurUneLigne.Delay < -_Defilement)
			{
				_CptDefilement = 0;
				_CptScroll++;
				if (_CptScroll >= _Lignes.Length) _CptScroll = 0;
			}
		}

		public void Init(string[] Lignes, int Defilement, TypeGestionLigne TypeGestionLigne)
		{
			_Lignes = Lignes;
			_TypeGestionLigne = TypeGestionLigne;
			_Defilement = Defilement;
			ReInit();
		}
		#endregion
	}
}
