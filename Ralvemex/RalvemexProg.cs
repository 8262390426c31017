using ObnoTor;
using Clients;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using LectureCodeBarres;
using Listes;
using PlugIns;
using static PlugIns.Addons.PluginComportement;
using System;
using System.Text;
using System.Windows.Forms;

namespace Ralvemex
{
    public class PluginCodeClient : IPluggable
    {

        #region Implementation of IPluggable

        ///<summary>Chargement du plugin</summary>
        ///<remarks>
        ///Fonction appelée par le plugin RechercheCodeBarre après récupération du code barre
        /// </remarks>
        /// <param name="Options">Paramètres du plugin</param>
        /// <param name="Param">Objet PluginComportementEnvironment</param>
        public void RunPlug(PluginEntry Options, Object Param)
        {
            // The caller's context is an object array whose first item is the QueVeuxTu request; a
            // different context throws an invalid cast.
            object[] aObjects = ((PluginComportementEnvironment)Param).Context;
            _QueVeuxTu = (QueVeuxTu)aObjects[0];

            // Leading zeros are stripped first, so a 13-digit scan such as "0991234567890" still
            // matches the 12-digit, "99"-prefixed card test below.
            string sEAN = _QueVeuxTu.ChampRecherche.TrimStart('0');
            QueVeuxTu.TAction Action = _QueVeuxTu.Action;

            // Only a numeric 12-digit code starting with "99" whose EAN-13 check key verifies,
            // scanned during an add or a search, opens the customer form; any other code falls
            // through untouched.
            if (sEAN.Length == 12
                && (sEAN.Substring(0, 2) == "99" && FormatString.IsNumeric(sEAN) && Ean13.VerificationKey(sEAN))
                && (Action == QueVeuxTu.TAction.Article || Action == QueVeuxTu.TAction.Indeterminer)
            )
            {
                ClientsModif vClientsModif = new ClientsModif();
                ObnoTor.VForm frm = vClientsModif.CreateRecordWindow(_QueVeuxTu.Form);
                frm.Owner = _QueVeuxTu.Form;
                // Subscribed before the data is loaded so the handler is attached before the form
                // can return control to its owner.
                frm.ApresParentReactive += new EventHandler(Window_ApresParentReactive);
                // The scanned card number goes into the browse context with the "ralvemexcarte"
                // user parameter, so the new customer is pre-filled with the card.
                vClientsModif.SetBrowseContext(new object[] { "1", sEAN, Parametre.CurrentUser.Params.GetString("ralvemexcarte")});
                vClientsModif.LoadData("", false);
                ((PluginComportementEnvironment)Param).NoReturns = "Attendre";
            }

            // Raised on every call, whether or not the card form was opened.
            if (EvPlugIn != null)
                EvPlugIn(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rempli les informations en retour après ajout de la carte de fidélité
        /// </summary>
        /// <param name="sender">IBrowseRecordFormTemplateContainer</param>
        /// <param name="e"></param>
        void Window_ApresParentReactive(object sender, EventArgs e)
        {
            IBrowseRecordFormTemplate Template = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
            // Nothing is returned when the form closes without a validated record.
            if (Template.GetIfRecordValidated())
            {
                QueVeuxTu.RetourClient Client = new QueVeuxTu.RetourClient();
                Client.TypeInformation = QueVeuxTu.TypeInformation.Client;
                // The saved record's reference is handed back as the member number of an Optique
                // client result.
                Client.No_Membre = Convert.ToString(Template.GetActiveReference());
                _QueVeuxTu.Informations.Add(Client);

                if (_QueVeuxTu.TraitmentCompleteEventHandler != null)
                {
                    // The stop flag is passed by reference as the handler requires; its value
                    // afterwards is not read here.
                    bool Arret = false;
                    _QueVeuxTu.TraitmentCompleteEventHandler(_QueVeuxTu.Traitment, null, ref Arret);
                }
            }
        }

        ///<summary>Action de l'événement</summary>
        ///<remarks>Utilisé par les appelants pour intercepter l'événement.</remarks>
        public event EventHandler EvPlugIn;
        #endregion

        private QueVeuxTu _QueVeuxTu = null;
    }

    public class PluginParametrage : Plugin
    {
        #region Implementation of IPluggable

        public override void SetParamsList(ParamsSet Params)
        {
            base.SetParamsList(Params);
            // Read by PluginCodeClient for the customer a scanned card creates
            Params.AddParam(new Param("Client", "ralvemexcarte", LoadResources.LoadPack.Translate("Type de carte des clients créés d'une carte lue"), ParamType.ptTypeCarte, "", ParamLocation.User));
        }

        public override void ApplyParams(IParamsValues Options)
        {
            base.ApplyParams(Options);
        }
        #endregion

        #region Overrides of Plugin

        protected override string GetSpecificsNeed()
        {
            return "Ralvemex";
        }

        protected override int GetPriority()
        {
            return 10000;
        }

        protected override string GetName()
        {
            return "Ralvemex";
        }

        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { (new PluginLectureCode(typeof(PluginCodeClient))) };
        }
        #endregion

    }

}
