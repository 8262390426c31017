using System;
using System.Xml.Serialization;
using TemplateObjet.API;
using Parametrage.Controls.Afficheur;
using RepClient.RepMessaging;
using LienSGBDM;

namespace ImpressionDirect.Afficheur
{
	public class AfficheurUneLigne
	{
		/// <summary>
		/// Tick subtracted from each countdown on every Run call, here and in AfficheurScroll; all
		/// timings are counted in these units.
		/// </summary>
		public static int Delay = 10;

		#region Gestion Ligne

		private int _CptChaine = 0; // Ca se déplace

		private TypeAffichage _TypeAffichage;

		private string _Ligne;
		private int _Defilement;
		private bool _Clignotement;
		private int _CliOff;
		private int _CliOn;

		private int _CptDefilement = 0;
		private string _LigneEcran = "";

		private int _CptCligno = 0;
		private bool _Actif = true;

		private string _OldLigneEcran = "";

		public void ReInit()
		{
			_CptChaine = 0;
			_CptDefilement = 0;
			_Actif = true;
			_CptCligno = 0;
		}

		private string _FormatChaine()
		{
			string Chaine = "";
			switch (_TypeAffichage)
			{
				case TypeAffichage.Gauche:
					Chaine = FormatString.PadRight(Balise(_Ligne), AfficheurEpson.TailleX);
					break;
				case TypeAffichage.Clignotement:
					Chaine = FormatString.PadRight(Balise(_Ligne), AfficheurEpson.TailleX);
					break;
				case TypeAffichage.Centrer:
					// Centering uses the raw text length: "HELLO" (5 chars) at width 20 gives
					// Centre 7, so the text is left-padded to 13 and then right-padded to 20.
					int Centre = (AfficheurEpson.TailleX - _Ligne.Length) / 2;
					if (Centre < 0) Centre = 0;
					Chaine = FormatString.PadRight(FormatString.PadLeft(Balise(_Ligne), AfficheurEpson.TailleX - Centre), AfficheurEpson.TailleX);
					break;
				case TypeAffichage.DDroit:
					Chaine = FormatString.PadRight(Balise(_Ligne), AfficheurEpson.TailleX);
					if (_CptChaine >= Chaine.Length) _CptChaine = 0;
					string NewChaine = Chaine.Substring(_CptChaine);

					if (NewChaine.Length < AfficheurEpson.TailleX)
					{
						// Wraps the window around: with _CptChaine 2, the 18-char tail gets a
						// space and the first 2 chars (21 chars in all), and the final Substring
						// keeps 20.
						NewChaine += " " + Chaine.Substring(0, AfficheurEpson.TailleX - NewChaine.Length);
					}
					Chaine = NewChaine;
					_CptChaine++;
					break;
				case TypeAffichage.DGauche:
					Chaine = FormatString.PadRight(Balise(_Ligne), AfficheurEpson.TailleX);
					if (_CptChaine >= Chaine.Length) _CptChaine = 0;
					// Takes the last _CptChaine chars, so at 0 this is empty and the window
					// becomes a space plus the first 20 chars, cut back to 20.
					NewChaine = Chaine.Substring(Chaine.Length - _CptChaine);
					if (NewChaine.Length < AfficheurEpson.TailleX)
					{
						NewChaine += " " + Chaine.Substring(0, AfficheurEpson.TailleX - NewChaine.Length);
					}
					Chaine = NewChaine;
					_CptChaine++;
					break;
			}
			return Chaine.Substring(0, AfficheurEpson.TailleX);
		}

		public void Init(TypeAffichage TypeAffichage, string Ligne, int Defilement, bool Clignotement, int CliOff, int CliOn)
		{
			_TypeAffichage = TypeAffichage;
			_Ligne = Ligne;
			_Defilement = Defilement;
			_Clignotement = Clignotement;
			_CliOff = CliOff;
			_CliOn = CliOn;

			ReInit();
		}

		/// <summary>
		/// Affichage sur ligne 1
		/// </summary>
		public void Run1(ImpressionDirect.Afficheur.AfficheurEpson AfficheurEpson)
		{
			if (_CptDefilement == 0)
			{
				_LigneEcran = _FormatChaine();
				if (!_Clignotement)
				{
					AfficheurEpson.TextLigne1(_LigneEcran);
					_OldLigneEcran = _LigneEcran;
				}
			}
			// Blink output happens only when the blink countdown is 0, that is on the first call
			// and at each phase flip, not on every tick.
			if (_Clignotement && _CptCligno == 0)
			{
				if (_Actif)
				{
					AfficheurEpson.TextLigne1(_LigneEcran);
					_OldLigneEcran = _LigneEcran;
				}
				else
				{
					AfficheurEpson.TextLigne1(" ".PadLeft(AfficheurEpson.TailleX));
				}
			}
			_Run();
		}

		/// <summary>
		/// Affichage sur ligne 2
		/// </summary>
		public void Run2(ImpressionDirect.Afficheur.AfficheurEpson AfficheurEpson)
		{
			if (_CptDefilement == 0)
			{
				_LigneEcran = _FormatChaine();

				if (!_Clignotement)
				{
					AfficheurEpson.TextLigne2(_LigneEcran);
					_OldLigneEcran = _LigneEcran;
				}
			}
			if (_Clignotement && _CptCligno == 0)
			{
				if (_Actif)
				{
					AfficheurEpson.TextLigne2(_LigneEcran);
					_OldLigneEcran = _LigneEcran;
				}
				else
				{
					AfficheurEpson.TextLigne2(" ".PadLeft(AfficheurEpson.TailleX));
				}
			}
			_Run();
		}

		private void _Run()
		{
			if (_Clignotement)
			{
				_CptCligno -= AfficheurUneLigne.Delay;
				// Flips the phase once the on time (_CliOn) or the off time (_CliOff) would be
				// passed, then restarts the blink countdown.
				if ((_Actif && _CptCligno - Delay < -_CliOn) || (!_Actif && _CptCligno - Delay < -_CliOff))
				{
					_CptCligno = 0;
					_Actif = !_Actif;
				}
			}

			_CptDefilement -= Delay;
			if (_TypeAffichage == TypeAffichage.DDroit || _TypeAffichage == TypeAffichage.DGauche)
			{
				if (_CptDefilement - Delay < -_Defilement)
					_CptDefilement = 0;
			}
			else
			{
				// Static modes re-format after about 1000 units (100 calls at Delay 10), or on the
				// next call when the formatted text differs from the last text actually written.
				if (_CptDefilement - Delay < -1000 || _LigneEcran != _OldLigneEcran)
				{
					_CptDefilement = 0;
				}
			}
		}

		public static string Balise(string Donnee)
		{
			Donnee = Donnee.Replace("<date>", string.Format("{0:d}", System.DateTime.Now));
			Donnee = Donnee.Replace("<heure>", string.Format("{0:T}", System.DateTime.Now));
			// With no connected user, <profil> is removed rather than left in the text.
			RepConnectedUser User = SGBDM.Replicateur.CurrentUser;
			if (User != null)
				Donnee = Donnee.Replace("<profil>", User.Name.StylePrenom());
			else
				Donnee = Donnee.Replace("<profil>", "");

			return Donnee;
		}
		#endregion

	}
}
