using System;
using System.Windows.Forms;
using IOLicence;
using RepGestionBase.Utilitaire.MessageLog;
using TemplateObjet;

namespace AvControl
{
	/// <summary>
	/// Verrou d'une action protégée : si l'utilisateur connecté n'a pas le droit de l'effectuer sans
	/// question, le mot de passe d'un utilisateur qui détient le droit demandé est exigé (FormPW,
	/// vérifié par le service de réplication). L'action Valide reçoit Parametres une fois
	/// l'autorisation donnée, Annule les reçoit si la demande est abandonnée.
	/// </summary>
	public static class VBVerrou
	{
		/// <summary>
		/// Verrou sur un seul droit : l'utilisateur qui le détient passe sans question.
		/// </summary>
		public static bool Autorisation(CSTRights Droit, Form Owner, MsgLogin Msg, TemplateDelegateP<object> Valide, params object[] Parametres)
		{
			return Autorisation(Droit, Droit, Owner, Msg, Valide, null, Parametres);
		}

		/// <summary>
		/// Droit : droit que doit détenir l'utilisateur qui autorise ; SansQuestion : droit qui
		/// dispense l'utilisateur connecté de la question. Rend vrai si l'action est faite sur le
		/// champ, faux si l'autorisation est demandée (Valide ou Annule suivent la réponse).
		/// </summary>
		public static bool Autorisation(CSTRights Droit, CSTRights SansQuestion, Form Owner, MsgLogin Msg, TemplateDelegateP<object> Valide, TemplateDelegateP<object> Annule, params object[] Parametres)
		{
			RepClient.RepStream Session = LienSGBDM.SGBDM.Replicateur;
			if (Session != null && Session.CurrentRights != null && Session.CurrentRights.ContainsAll(SansQuestion))
			{
				if (Session.CurrentUser != null)
					Msg.Nom = Session.CurrentUser.Name;
				Msg.CSTRights = SansQuestion;
				Valide(Parametres);
				return true;
			}

			Msg.CSTRights = Droit;
			FormPW Demande = new FormPW(Msg);
			Demande.FormClosed += delegate(object sender, FormClosedEventArgs e)
			{
				if (Demande.DialogResult == DialogResult.OK)
					Valide(Parametres);
				else if (Annule != null)
					Annule(Parametres);
			};
			Demande.ShowOwned(Owner);
			return false;
		}
	}
}
