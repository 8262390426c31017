using System;
using TemplateObjet.API;
using GestionBase.Carte;
using GestionBase.ClassWrite;

namespace Clients
{
	/// <summary>
	/// Prépare la carte d'un nouveau membre selon les options de son type de carte.
	/// </summary>
	public static class ModifCarte
	{
		/// <summary>
		/// Date d'émission à aujourd'hui, date de validité selon la règle du type de carte, taux d'une carte de
		/// remise, points d'une carte à points (sans option lue, la carte n'a pas de date de validité).
		/// </summary>
		public static void Create(ref TCarte Carte, TOptionCarte Option)
		{
			DateTime Now = DateTime.Now;
			Carte.Date_Emit = Now;
			if (Option == null)
				return;
			// Une carte de remise a le taux de son type
			if (Option is TRemise)
				Carte.P_Rem = ((TRemise)Option).PourcentageDefaut;
			// Une carte à points a les points à la création de son type
			if (Option is TPoint)
				Carte.N_Point = ((TPoint)Option).PointDefaut;
			if (Option.Validite == Validite.Fix)
				Carte.Date_Validite = FormatDate.ScriptDate(Now, Option.ScriptDate);
			else
				Carte.Date_Validite = Now.AddDays(Convert.ToDouble(Option.NbJour));
		}
	}
}
