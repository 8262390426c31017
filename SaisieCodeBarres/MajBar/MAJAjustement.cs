/*
 * Builds the replication command that applies a barcode movement file. When a brand in the file is
 * linked to several suppliers, it asks the user to pick among them. ReturnCommande starts an
 * asynchronous query listing the brand and supplier of each code, then blocks on _AutoResetEvent.
 * getF_DatasTraitment groups the rows by brand. getF_TraitmentComplete then either writes a
 * MAJRETBAR command at once or opens SelectFournisseurs, whose closing handler writes it.
 * _Commande is the shared result, every completion path sets the event, and an empty command means
 * nothing is sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DesignProgress;
using LienSGBDM;
using RepGestionSQL;
using TemplateObjet;
using System.Windows.Forms;
using LoadResources;
using logger;
using System.Threading;
using DalvaFen;
using RepClient;
using NetworkLayer.Comm;

namespace SaisieCodeBarres.MajBar
{
    public class MAJAjustement : MiseAJourBar
    {
        /// <summary>
        /// Written by the UI callbacks and read by the waiting worker thread once _AutoResetEvent
        /// is set. It is cleared at the start of each run.
        /// </summary>
        private string _Commande = "";
        /// <summary>
        /// Created unsignalled so WaitAny in ReturnCommande blocks until a callback sets it; being
        /// auto-reset, it is unsignalled again for the next run.
        /// </summary>
        private AutoResetEvent _AutoResetEvent = new AutoResetEvent(false);

        protected override string TypeFichier
        {
            get { return LoadPack.Translate("de mouvement"); }
        }

        /// <summary>
        /// Returns whatever the callbacks left in _Commande. That is empty if the query failed,
        /// found no brand, or the supplier dialog was not confirmed.
        /// </summary>
        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
           
           
            StringBuilder sCommandeS = new StringBuilder();

            // Gives one row per distinct brand and supplier pair among the movement's codes. The
            // left joins keep codes with no brand (null no_marque) and brands with no supplier
            // link (null no_fournisseur).
            sCommandeS.Append("SELECT DISTINCT marq.no_marque, marq.nom, lfm.no_fournisseur ");
            sCommandeS.Append("FROM mvtcode AS t ");
            sCommandeS.AppendFormat("LEFT JOIN code AS c ON (c.code = t.code AND {0}) ", ConditionCode.RetourWhereArticle("c"));
            sCommandeS.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            sCommandeS.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
            sCommandeS.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
            sCommandeS.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
            sCommandeS.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
            sCommandeS.AppendFormat("WHERE t.no_entmvtbar = '{0}' ", EchapperSQL(No_Ent));

            // Cleared before the reader starts so a command from an earlier run is never returned
            // when the callbacks leave it untouched.
            _Commande = "";
            SQLReader reader = new SQLReader(sCommandeS.ToString());

            reader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(getF_DatasTraitment);
            reader.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getF_TraitmentComplete);

            reader.BeginExecute((Form)Source.GraphicsInvokeControl, No_Ent, Force);

            AutoResetEvent[] areStop = new AutoResetEvent[1] { _AutoResetEvent };

            Source.Cacher = true;
            int actEvent = WaitHandle.WaitAny(areStop);
            Source.Cacher = false;

            return _Commande;

        }

        /// <summary>
        /// Groups the rows: (M1, F1), (M1, F2), (M2, null) give M1 → [F1, F2] and M2 → [], with
        /// each brand's name stored once. Rows with a null brand are skipped, and
        /// Reader.CancelCheck is called before handling each row.
        /// </summary>
        void getF_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, List<string>> dicoFourParMarque = new Dictionary<string, List<string>>();
            Dictionary<string, string> dicoNomMarque = new Dictionary<string, string>();
            string numMarque = "";

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                if (!SqlDataResult.DataReader.IsDBNull(0))
                {
                    numMarque = SqlDataResult.DataReader.GetString(0);
                    if (dicoFourParMarque.ContainsKey(numMarque))
                    {
                        // A brand with no supplier link has a null lfm.no_fournisseur, which is
                        // not added.
                        if (!SqlDataResult.DataReader.IsDBNull(2))
                            dicoFourParMarque[numMarque].Add(SqlDataResult.DataReader.GetString(2));
                    }
                    else
                    {
                        List<string> fournisseur = new List<string>();
                        if (!SqlDataResult.DataReader.IsDBNull(2))
                            fournisseur.Add(SqlDataResult.DataReader.GetString(2));
                        dicoFourParMarque.Add(numMarque, fournisseur);
                        dicoNomMarque.Add(numMarque, SqlDataResult.DataReader.GetString(1));                       
                    }
                }
            }

            Reader.ContextReturnData = new object[4] { Reader.ContextDatas[0], Reader.ContextDatas[1], dicoFourParMarque, dicoNomMarque };
           
        }

        /// <summary>
        /// On error it only sets the event, leaving _Commande empty. An empty brand list throws,
        /// and the catch sets the event before rethrowing so ReturnCommande is not left waiting.
        /// </summary>
        void getF_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                try
                {
                    object[] context = (object[])Source.ContextReturnData;
                    string NoEntMvtBar = Convert.ToString(context[0]);
                    bool Force = Convert.ToBoolean(context[1]);
                    Dictionary<string, List<string>> dicoMarqueFor = (Dictionary<string, List<string>>)context[2];
                    Dictionary<string, string> dicoNomMarque = (Dictionary<string, string>)context[3];

                    if (dicoMarqueFor.Count == 0)
                        throw new UEG_Exception(16777341);
                         string numfou1 = "";
                    bool affichSelfou = false;
                    // One brand with two or more suppliers is enough to need the dialog. M1 →
                    // [F1], M2 → [] sends directly; M1 → [F1, F2] opens the dialog.
                    foreach (KeyValuePair<string, List<string>> MarqueFour in dicoMarqueFor)
                    {
                        if (MarqueFour.Value.Count > 1){
                            affichSelfou = true;
                            break;
                        }
                        else if(MarqueFour.Value.Count == 1)
                        {
                          numfou1 =  MarqueFour.Value[0];
                        }

                    }

                    if (affichSelfou == false)
                    {
                        // With No_Ent "42" and Force true this gives "MAJRETBAR 42 ON", with no
                        // supplier list.
                        string strSend = "MAJRETBAR " + NoEntMvtBar.ToString() + " ";
                        if (Force)
                            strSend += "ON";
                        else
                            strSend += "OFF";

                        _Commande = strSend;
                        _AutoResetEvent.Set();
                    }
                    else
                    {
                        SelectFournisseurs selectfourn = new SelectFournisseurs(dicoMarqueFor, dicoNomMarque, NoEntMvtBar, Force);
                        selectfourn.ApresParentReactive += new EventHandler(selectfourn_ApresParentReactive);
                        // Show is non-modal, so this handler returns without setting the event;
                        // selectfourn_ApresParentReactive sets it when the dialog closes.
                        selectfourn.Show((Form)Source.GraphicsInvokeControl);
                    }
                }
                catch
                {
                    _AutoResetEvent.Set();
                    throw;
                }
            }
            else
                _AutoResetEvent.Set();
        }

        /// <summary>
        /// Only an OK result writes a command, adding the chosen suppliers after ON or OFF; any
        /// other result leaves _Commande empty. The finally releases the wait on every path,
        /// including a failing cast.
        /// </summary>
        void selectfourn_ApresParentReactive(object sender, EventArgs e)
        {
            try
            {
                Form formselect = (Form)sender;

                if (formselect.DialogResult == DialogResult.OK)
                {
                    SelectFournisseurs selectfourn = (SelectFournisseurs)sender;

                    string Commandefour = StringSQL.GenerationINSansEspace(selectfourn.SelectedFournisseurs);

                    string strSend = "MAJRETBAR " + selectfourn.No_EntMvtBar + " ";
                    if (selectfourn.Force_Update)
                        strSend += "ON " + Commandefour;
                    else
                        strSend += "OFF " + Commandefour;

                    _Commande = strSend;
                }
            }
            finally
            {
                _AutoResetEvent.Set();
            }
        }
    }
}
