/*
 * Opens a client record window when a search request holds a valid client code, and reports the
 * chosen member number back to the caller once the user validates a record. RunPlug reads the
 * request from the environment context, checks the code, and sets NoReturns to "Attendre". The
 * window's reactivation handler later adds the result and invokes the completion callback.
 * EvPlugIn is raised at the end of every RunPlug call.
 */
using System;
using ObnoTor;
using Clients;
using Listes;
using LoadResources;
using LectureCodeBarres;
using PlugIns;
using static PlugIns.Addons.PluginComportement;
using System.Windows.Forms;
using TemplateRecord;
using TemplateObjet.API;
using DalvaFen;

namespace Client
{
	public class PluginCodeClient : PlugIns.IPluggable
	{
		#region PlugIn Utilisation manuelle (Options)

		/// <summary>
		/// Execution du plugin manuelle
		/// </summary>
		public void RunPlug(PluginEntry Options, object Param)
		{
			PluginComportementEnvironment PlugIn = (PluginComportementEnvironment)Param;

			_QueVeuxTu = (QueVeuxTu)PlugIn.Context[0];

			// Leading zeros are stripped, so a 13-character entry with one leading zero leaves 12
			// characters for the length check.
			string Code = _QueVeuxTu.ChampRecherche.TrimStart( new char[]{'0'} );

			QueVeuxTu.TAction Action = _QueVeuxTu.Action;

			// If any test fails, no window opens, but EvPlugIn is still raised below.
			if ( Code.Length == 12 && Code.Substring(0, OptionClient.TypeCode.Length) == OptionClient.TypeCode &&
				FormatString.IsNumeric(Code) && Ean13.VerificationKey(Code) &&
				(Action == QueVeuxTu.TAction.Indeterminer || Action == QueVeuxTu.TAction.Client) )
			{
				ClientsModif VueClients = new ClientsModif();
				VForm VueClients_Recherche = VueClients.CreateRecordWindow(_QueVeuxTu.Form);
				VueClients_Recherche.Owner = _QueVeuxTu.Form;
				VueClients_Recherche.ApresParentReactive +=
					delegate(object sender, EventArgs e)
					{
						IBrowseRecordFormTemplate VueClients_Recherche_Contener = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
						// Only a validated record produces a result; closing without validating
						// adds nothing.
						if(VueClients_Recherche_Contener.GetIfRecordValidated() )
						{
							QueVeuxTu.RetourClient Retour = new QueVeuxTu.RetourClient();
							Retour.TypeInformation = QueVeuxTu.TypeInformation.Client;
							Retour.No_Membre = Convert.ToString(VueClients_Recherche_Contener.GetActiveReference());
							_QueVeuxTu.Informations.Add(Retour);

							if ( _QueVeuxTu.TraitmentCompleteEventHandler != null )
							{
								bool Error = false;
								// Error is passed by reference, but its value afterwards is not
								// read.
								_QueVeuxTu.TraitmentCompleteEventHandler.Invoke(_QueVeuxTu.Traitment, null, ref Error);
							}
						}
					};
				// The handler is attached and the browse context set before LoadData runs.
				VueClients.SetBrowseContext( new object[]{"0", Code} );
				VueClients.LoadData( "", false );
				PlugIn.NoReturns = "Attendre";
			}

			EvPlugIn?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Evenement qui prévient le RunPlug qu'il à terminer son travail en tâche de fond.
		/// </summary>
		public event EventHandler EvPlugIn = null;
		#endregion
		#region Variables privées
		/// <summary>
		/// The handler reads this field when it fires, not when it is created.
		/// </summary>
		private QueVeuxTu _QueVeuxTu = null;
		#endregion
	}
}
