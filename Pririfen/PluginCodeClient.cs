/*
 * Opens the client record window when a client barcode is scanned and, once the user validates a
 * record, reports its reference back to the barcode reader. RunPlug checks the code, builds the
 * window owned by the reader's form and hooks the reactivation event. It then sets the browse
 * context from the code and loads the data. The reader is told to wait, and EvPlugIn is raised in
 * every case.
 */
using System;
using System.Windows.Forms;

using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using RepClient;
using LienSGBDM;
using RepGestionBase.Replication;
using LectureCodeBarres;
using DesignProgress;
using PlugIns;
using static PlugIns.Addons.PluginComportement;
using TemplateObjet;
using Clients;
using ObnoTor;
using Listes;
using TemplateObjet.API;



namespace Pririfen
{
    public class PluginCodeClient: IPluggable
    {
        private QueVeuxTu _QueVeuxTu = null;

        #region IPluggable Membres
        public event EventHandler EvPlugIn;
        public void RunPlug(PluginEntry Options, object Param)
        {
            PluginComportementEnvironment env = (PluginComportementEnvironment)Param;

            this._QueVeuxTu = (LectureCodeBarres.QueVeuxTu)env.Context[0];
            string code = this._QueVeuxTu.ChampRecherche;
            LectureCodeBarres.QueVeuxTu.TAction actionvote = this._QueVeuxTu.Action;

            // Handles only a 13-digit EAN-13 code starting with "9999", and only when the
            // scan comes with no action key (Indeterminer).
            if (code.Length == 13 && code.Substring(0, 4)=="9999" && FormatString.IsNumeric(code) && Ean13.VerificationKey(code) && actionvote == QueVeuxTu.TAction.Indeterminer)
            {
                Clients.ClientsModif window_client = new Clients.ClientsModif();
                VForm client = window_client.CreateRecordWindow(this._QueVeuxTu.Form);
                client.Owner = this._QueVeuxTu.Form;
                // Fires when the parent form is reactivated. If the record was not validated,
                // nothing is reported and the reader's completion handler is not called.
                client.ApresParentReactive += delegate(object sender, EventArgs e)
                {
                    Listes.IBrowseRecordFormTemplate formtemp = ((IBrowseRecordFormTemplateContainer)sender).GetContain();

                    if (formtemp.GetIfRecordValidated())
                    {
                        QueVeuxTu.RetourClient rt = new QueVeuxTu.RetourClient();
                        rt.TypeInformation = QueVeuxTu.TypeInformation.Client;
                        // The active record reference is stored as text in No_Membre.
                        rt.No_Membre = Convert.ToString(formtemp.GetActiveReference());

                        this._QueVeuxTu.Informations.Add(rt);
                        
                        if (this._QueVeuxTu.TraitmentCompleteEventHandler != null)
                        {
                            // No error is passed, so a fresh false flag serves for the by-ref
                            // parameter.
                            bool exceptionhandled = false;
                            this._QueVeuxTu.TraitmentCompleteEventHandler(_QueVeuxTu.Traitment, null, ref exceptionhandled);
                        }
                    }
                };
                window_client.SetBrowseContext(new object[2]{"0", code});
                window_client.LoadData("", false);
                // Marks the result as pending; the RetourClient arrives later through the handler
                // above.
                env.NoReturns = "Attendre";
            }
            
            if (EvPlugIn != null)
                this.EvPlugIn(this, EventArgs.Empty);
        }
        #endregion
    }
}
