/*
 * Builds the replication command for a barcode reception file. The file's entrecbar flag, read as
 * an OpRec, selects MAJRECBAR for Reception or MAJRECCDEBAR for Commande. ReturnCommande reads
 * that flag synchronously, then starts the brand and supplier query with the flag carried in the
 * reader context, and blocks on _AutoResetEvent. The completion handler sends at once for orders.
 * For receptions it sends at once, or opens SelectFournisseurs when a brand has several suppliers.
 * _Commande is the shared result, and every completion path sets the event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DesignProgress;
using LienSGBDM;
using RepGestionSQL;
using TemplateObjet;
using LoadResources;
using System.Threading;
using DalvaFen;
using RepClient;
using logger;
using System.Windows.Forms;
using NetworkLayer.Comm;

namespace SaisieCodeBarres.MajBar
{
    public class MAJReceptionX : MiseAJourBar
    {
        /// <summary>
        /// Shared by the callbacks and ReturnCommande; an empty value means no command is sent.
        /// </summary>
        private string _Commande="";
        /// <summary>
        /// Unsignalled at the start; each completion path sets it to release the wait in
        /// ReturnCommande.
        /// </summary>
        private AutoResetEvent _AutoResetEvent = new AutoResetEvent(false);

        protected override string TypeFichier
        {
            get { return LoadPack.Translate("de réception"); }
        }

        protected override string ReturnCommande(Traitment Source, string No_Ent, bool Force)
        {
            // Uses Execute rather than BeginExecute, so the flag is in ContextReturnData before
            // the second query is built.
            SQLDirectReader readerFlag = new SQLDirectReader(SGBDM.ListeConnexions, string.Format("SELECT flag FROM entrecbar WHERE no_entrecbar = '{0}'", EchapperSQL(No_Ent)));
            readerFlag.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(read_DatasTraitment);

            readerFlag.Execute(Source);

            // read_DatasTraitment stores the flag as an int; this cast turns it into the OpRec
            // that picks the command name.
            OpRec Operation = (OpRec)readerFlag.ContextReturnData;

            StringBuilder sCommandeS = new StringBuilder();
            
            // Same grouping query as for movement files, but over reccode and filtered on the
            // reception entry number.
            sCommandeS.Append("SELECT DISTINCT marq.no_marque, marq.nom, lfm.no_fournisseur ");
            sCommandeS.Append("FROM reccode AS t ");
            sCommandeS.AppendFormat("LEFT JOIN code AS c ON (c.code = t.code AND {0}) ", ConditionCode.RetourWhereArticle("c"));
            sCommandeS.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            sCommandeS.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
            sCommandeS.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
            sCommandeS.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
            sCommandeS.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
            sCommandeS.AppendFormat("WHERE t.no_entrecbar = '{0}' ", EchapperSQL(No_Ent));

            _Commande = "";
            SQLReader reader = new SQLReader(sCommandeS.ToString());

            reader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(getF_DatasTraitment);
            reader.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getF_TraitmentComplete);

            // The extra Operation argument becomes ContextDatas[2]; getF_DatasTraitment moves it
            // to index 4 of its result.
            reader.BeginExecute((Form)Source.GraphicsInvokeControl, No_Ent, Force,Operation);

            AutoResetEvent[] areStop = new AutoResetEvent[1] { _AutoResetEvent };

            Source.Cacher = true;
            // Blocks until a callback sets the event. The command returned is empty after an
            // error, an unconfirmed dialog or a failure in the completion handler.
            int actEvent = WaitHandle.WaitAny(areStop);
            Source.Cacher = false;

            return _Commande;
        }

        /// <summary>
        /// Only the first row's flag is taken; the rest of the result is not read.
        /// </summary>
        void read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            if (SqlDataResult.DataReader.Read())
                Reader.ContextReturnData = SqlDataResult.DataReader.GetInt32(0);
        }

        /// <summary>
        /// Builds brand → suppliers and brand → name maps, skipping null brands and null suppliers.
        /// For example, (M1, F1), (M1, F2), (M2, null) give M1 → [F1, F2] and M2 → [].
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

            // The index order is No_Ent, Force, the two dictionaries, then the operation, matching
            // the reads in getF_TraitmentComplete.
            Reader.ContextReturnData = new object[5] { Reader.ContextDatas[0], Reader.ContextDatas[1], dicoFourParMarque, dicoNomMarque, Reader.ContextDatas[2] };
           
        }

        /// <summary>
        /// On error only the event is set. Otherwise an empty brand list throws, and the catch sets
        /// the event before rethrowing so ReturnCommande is released.
        /// </summary>
        void getF_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                try
                {
                    object[] context = Source.ContextReturnDatas;
                    string NoEntMvtBar = Convert.ToString(context[0]);
                    bool Force = Convert.ToBoolean(context[1]);
                    OpRec Operation = (OpRec)context[4];
                    Dictionary<string, List<string>> dicoMarqueFor = (Dictionary<string, List<string>>)context[2];
                    Dictionary<string, string> dicoNomMarque = (Dictionary<string, string>)context[3];

                    if (dicoMarqueFor.Count == 0)
                        throw new UEG_Exception(16777341);
                         string numfou1 = "";
                    bool affichSelfou = false;
                    // A single brand with two or more suppliers is enough to set affichSelfou.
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

                    // Orders skip the dialog whatever the supplier count. Receptions go to the
                    // dialog only when affichSelfou is set.
                    if (affichSelfou == false || Operation == OpRec.Commande)
                    {
                        string strSend = "";
                        switch (Operation)
                        {
                            case OpRec.Reception:
                                strSend = "MAJRECBAR " + NoEntMvtBar.ToString() + " ";
                                break;
                            case OpRec.Commande:
                                strSend = "MAJRECCDEBAR " + NoEntMvtBar.ToString() + " ";
                                break;
                        }
                        // For example, Reception with entry "15" and Force true gives "MAJRECBAR
                        // 15 ON ".
                        if (Force)
                            strSend += "ON ";
                        else
                            strSend += "OFF ";

                        _Commande = strSend;
                        _AutoResetEvent.Set();
                    }
                    else
                    {
                        SelectFournisseurs selectfourn = new SelectFournisseurs(dicoMarqueFor, dicoNomMarque, NoEntMvtBar, Force, Operation);
                        selectfourn.ApresParentReactive += new EventHandler(selectfourn_ApresParentReactive);
                        // Non-modal Show: the event is set later by
                        // selectfourn_ApresParentReactive, not here.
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
        /// Rebuilds the command name from the operation the dialog was given, adding the selected
        /// suppliers only on OK. The finally releases ReturnCommande on every outcome.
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

                    string strSend ="";
                    switch (selectfourn.OpRec)
                    {
                        case OpRec.Reception:
                            strSend = "MAJRECBAR " + selectfourn.No_EntMvtBar.ToString() + " ";
                            break;
                        case OpRec.Commande:
                            strSend = "MAJRECCDEBAR " + selectfourn.No_EntMvtBar.ToString() + " ";
                            break;
                    }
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
