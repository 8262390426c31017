using System;
using System.Collections;
using System.Windows.Forms;
using TemplateObjet;
using LoadResources;

namespace LienSGBDM
{
	/// <summary>
	/// Static helpers that rewrite SQL text before execution.
	/// </summary>
	public class SqlUtilitaire
	{
		public SqlUtilitaire()
		{
		}
        /// <summary>
        /// Si True, cela permet de rajouter la gestion multi-monnaie dans les requetes sql de type requete dynamique.  
        /// </summary>
        public static bool MultiMonnaieActif = false;
        /// <summary>
        /// ID de la monnaie par défaut dans la base utilisée.
        /// </summary>
        public static string DefautMonnaies = "1024";
		
		/// <summary>
		/// Retourne un tableau de string à partir d'une string de type GCPROC,TOTO,TRCP... et en respectant
		/// les parenthèses. (par ex, cela ne décompose pas un champ = sum(totou, toto), glop)
		/// </summary>
 
		public static string[] ExtractChamps(string StringAAnalyser)
		{
			// Splits on top-level commas only, keeping spaces: "a, sum(b, c), d" gives "a", "
			// sum(b, c)" and " d". Quotes are not recognised.
			int ParentheseOuvertes=0;
			int iPosDernierChamp = 0;
			ArrayList champs = new ArrayList();
			for (int i = 0; i < StringAAnalyser.Length; i++)
			{
				if (StringAAnalyser[i] == '(') ParentheseOuvertes++;
				else if (StringAAnalyser[i] == ')') ParentheseOuvertes--;
				else if (StringAAnalyser[i] == ',' && ParentheseOuvertes == 0)
				{
                    champs.Add(StringAAnalyser.Substring(iPosDernierChamp, i - iPosDernierChamp));
                    iPosDernierChamp = i + 1;
				}
			}
			// The tail after the last top-level comma is always added, so "" gives one empty field
			// and a trailing comma gives an empty last field.
			champs.Add(StringAAnalyser.Substring(iPosDernierChamp, StringAAnalyser.Length - iPosDernierChamp));
			
			string[] Retour = new string[champs.Count];
			for (int i = 0; i < champs.Count ; i++)
			{
				Retour[i] = (string) champs[i];
			}
			return Retour;
		}

        /// <summary>
        /// pos must be just past an opening parenthesis, since depth starts at 1. For "f(a(b))"
        /// with pos 2 it returns 6. It returns 0 when no match is found.
        /// </summary>
        public static int PosFermetureParentheses(string StringAAnalyser, int pos)
        {
            int ParentheseOuvertes = 1;
            for (int i = pos; i < StringAAnalyser.Length; i++)
            {
                if (StringAAnalyser[i] == '(') ParentheseOuvertes++;
                else if (StringAAnalyser[i] == ')') ParentheseOuvertes--;
                if (ParentheseOuvertes==0) return i;
            }
            return 0;
        }

		/// <summary>
		/// Returns the text before the first top-level comma, for example "x" from "x, y)", or ""
		/// when there is none.
		/// </summary>
		public static string ChampAvecFonction(string StringAAnalyser)
		{
			int ParentheseOuvertes=0;
			for (int i = 0; i < StringAAnalyser.Length; i++)
			{
				if (StringAAnalyser[i] == '(') ParentheseOuvertes++;
				else if (StringAAnalyser[i] == ')') ParentheseOuvertes--;
				if (ParentheseOuvertes==0 && StringAAnalyser[i]==',')
					return StringAAnalyser.Substring(0, i);
			}
			return "";
		}

        /// <summary>
        /// Remplace getPrix(xxx) par xxx pour réaliser une requête en console devant ecran.
        /// A n'utiliser que pour une requête.
        /// </summary>
        /// <paramName="SQuery">Requête à modifier</paramName>
        /// <paramName="PasDeMultiMonnaie">Si false, getPrix(xxx) est remplacé même si le multimonnaie est actif.</paramName>
        /// <returns></returns>
		public static string ModifQueryMonnaie(string SQuery, bool PasDeMultiMonnaie)
		{
			// getPrix is stripped unless multi-currency is active and PasDeMultiMonnaie is true.
			// "mdefault" is replaced in both cases.
			if (!MultiMonnaieActif || !PasDeMultiMonnaie)
			{
				// The search runs on an upper-case copy so that getPrix matches in any case. The
				// copy is rebuilt after each rewrite.
				string strQuery = SQuery.ToUpper();
				int iPosGetPrix = 0;
				do
				{
					iPosGetPrix = strQuery.IndexOf("GETPRIX(",iPosGetPrix);
					if (iPosGetPrix != -1)
					{
						// 8 is the length of "GETPRIX(".
						int PosParentheseFermante = PosFermetureParentheses(strQuery, iPosGetPrix + 8);

						// Keeps only the first argument: "getPrix(p.PRIX, mdefault)" becomes
						// "p.PRIX".
						string champ = ExtractChamps(SQuery.Substring(iPosGetPrix + 8, PosParentheseFermante - iPosGetPrix - 8))[0];
						// String.Replace rewrites every identical call, not only this one.
						SQuery = SQuery.Replace(SQuery.Substring(iPosGetPrix, PosParentheseFermante - iPosGetPrix + 1), champ);
						strQuery = SQuery.ToUpper();
					}
				}
				while(iPosGetPrix != -1);

				// This match is case-sensitive, so "mdefault" becomes DefautMonnaies, for example
				// "1024".
				return SQuery.Replace("mdefault", DefautMonnaies);
			}
			else
			{
				return SQuery.Replace("mdefault", DefautMonnaies);
			}
		}
        /// <summary>
        /// Remplace getPrix(xxx) par xxx pour réaliser une requête en console devant ecran.
        /// A n'utiliser que pour une requête.
        /// </summary>
        /// <paramName="SQuery">Requête à modifier</paramName>
        public static string ModifQueryMonnaie(string SQuery)
        {
            return ModifQueryMonnaie(SQuery, true);
        }
	}
}
