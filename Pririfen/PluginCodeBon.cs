/*
 * Turns a scanned voucher barcode into a value voucher record and reports its internal number back
 * to the barcode reader. RunPlug checks the scanned text, then starts a Traitment whose work step
 * writes the voucher through the replicator and whose completion step hands the number to the
 * reader's QueVeuxTu. The two steps share the captured no_bon. The reader is told to wait, and
 * EvPlugIn is raised whether or not the code matched.
 */
using System;
using System.Windows.Forms;

using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using RepClient;
using LienSGBDM;
using RepGestionBase.Replication;
using DalvaFen;
using Parametre;
using LectureCodeBarres;
using DesignProgress;
using PlugIns;
using static PlugIns.Addons.PluginComportement;
using TemplateObjet;
using TemplateObjet.API;



namespace Pririfen
{
    public class PluginCodeBon: IPluggable
    {
        /// <summary>
        /// Set from the environment context on each RunPlug call, and read later by the completion
        /// handler.
        /// </summary>
        private QueVeuxTu _QueVeuxTu= null;

        #region IPluggable Membres
        public event EventHandler EvPlugIn;
        public void RunPlug(PluginEntry Options, object Param)
        {
            PluginComportementEnvironment env = (PluginComportementEnvironment)Param;

            this._QueVeuxTu = (LectureCodeBarres.QueVeuxTu)env.Context[0];
            string code=this._QueVeuxTu.ChampRecherche;
            LectureCodeBarres.QueVeuxTu.TAction actionvote = this._QueVeuxTu.Action;

            // Accepts only 15 characters: the prefix RB in any letter case, followed by 13 digits
            // whose EAN-13 check digit is valid.
            if (code.Length == 15 && code.Substring(0,2).ToUpper()=="RB" && FormatString.IsNumeric(code.Substring(2, 13)) && Ean13.VerificationKey(code.Substring(2, 13)) && (actionvote == QueVeuxTu.TAction.Indeterminer || actionvote == QueVeuxTu.TAction.Indeterminer))
            {
                Traitment traitbon = new Traitment();
                // Filled by the work step and read by the completion step; it stays empty if the
                // work step fails before setting it.
                string no_bon="";

                traitbon.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                {
                    TBon bon = new TBon();
                    RepMessage ms;

                    bon.Date_Emis = System.DateTime.Today;
                    // The amount comes from digits before the check digit. With 1 as the first
                    // digit, "025" at positions 11-13 gives 2.5; otherwise the five digits at
                    // 9-13, e.g. "01250", give 12.50.
                    if (code.Substring(2, 1) == "1")
                        bon.Montant = System.Convert.ToDecimal(code.Substring(11, 3)) / 10;
                    else
                        bon.Montant = System.Convert.ToDecimal(code.Substring(9, 5)) / 100;

                    bon.No_Monnaies = CurrentUser.Params.Comportement.MonnaieDefaut;
                    bon.Type_Bon = TType_Bon.EnValeur;
                    bon.Libelle = "Pririfen";
                    bon.Code.Code = code.Substring(2, 13);
                    
                    ms = SGBDM.SendToReplicateur(Source, bon.InstructionWrite());
                    // When the replicator refuses the write, the voucher is looked up by its
                    // 13-digit code, and the replicator's error text is thrown only if that read
                    // fails.
                    if (ms.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    {
                        RepGestionSQL.SQLDirectReader reader = new RepGestionSQL.SQLDirectReader(SGBDM.ListeConnexions);
                        reader.RawTraitement += delegate(RepGestionSQL.SQLDirectReader Reader)
                        {
                            bon = GestionBase.ClassWrite.TBon.CreateOnCode(code.Substring(2, 13), Reader);
                            if (!bon.ReadOk())
                                throw new logger.UEG_Exception(150995021, ms.StrErr);
                            else
                                no_bon = bon.No_Interne;
                        };
                        reader.Execute(Source);
                    }
                    else
                    {
                        // On success the reply text is XML listing the returned numbers; the one
                        // keyed "bon" is taken.
                        RepGestionBase.Replication.NoReturns nosgestion = TemplateObjet.SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(ms.StrErr);
                        no_bon = nosgestion.ReturnNo_Interne("bon");
                    }
                };
                // Runs after the work step and receives its Error. The RetourBon is added even
                // when there is an error, and the reader's own completion handler gets the same
                // error and flag.
                traitbon.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    QueVeuxTu.RetourBon rt = new QueVeuxTu.RetourBon();

                    rt.TypeInformation = QueVeuxTu.TypeInformation.Bon;
                    rt.No_Bon = no_bon;

                    this._QueVeuxTu.Informations.Add(rt);

                    if (this._QueVeuxTu.TraitmentCompleteEventHandler != null)
                        this._QueVeuxTu.TraitmentCompleteEventHandler(_QueVeuxTu.Traitment, Error, ref ExceptionHandled);
                };
                traitbon.BeginExecute(this._QueVeuxTu.Form);

                // Marks the result as pending while the Traitment runs.
                env.NoReturns = "Attendre";
            }

            if (EvPlugIn != null)
                this.EvPlugIn(this, EventArgs.Empty);
        }
        #endregion
    }
}
