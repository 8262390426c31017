/*
 * Runs the update of one transfer as a logged job. SetParams parses the XML arguments and must
 * come first, because OnLoadBeforeLogCreate uses NoEntTra from them to load the transfer.
 * RunInsideLog asks the transfer for its update instructions and saves them in batches of 50
 * through _Enregistrement. Each save records the codes of any transfer request or purchase orders
 * it created. A final warning then tells where quantities that could not be transferred went.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase.Utilitaire;
using RepGestionBase.Replication;
using DalvaFen;
using LoadResources;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace zenbeVex
{
    public class MAJTransfert : MAJGenericWithLogs
    {
        /// <summary>
        /// Before the transfer is loaded only the generic title is available. Afterwards the title
        /// names the transfer and collection, cut to 50 characters with a glyph.
        /// </summary>
        public override string GetTraitmentName()
        {
            if (_workingTransfert == null) return LoadPack.Translate("Mise à jour d'un transfert");
            else return FormatString.TruncateWithGlyph(LoadPack.StringFormat("MAJ du transfert {0} de la collection {1}", _workingTransfert.LibelleCodeTransfert, FormatString.StylePrenom(_workingTransfert.CollectionTransfert.Libelle)), 50);
        }
        protected override TypeLogApplicatif GetTypeLog() { return TypeLogApplicatif.MAJ_Specifique_1; }
        private MiseAJourArgs _args = null;
        private ManageTransfert _workingTransfert = null;
        protected override void SetParams(string Args)
        {
            _args = SerializableXml<MiseAJourArgs>.LoadFromXML(Args);
            // Arguments that fail to parse, or that have a null or empty NoEntTra, stop the job
            // with ArgumentException.
            if (_args == null || _args.NoEntTra == "" || _args.NoEntTra == null) throw new ArgumentException();
        }
        protected override void OnLoadBeforeLogCreate()
        {
            base.OnLoadBeforeLogCreate();
            _workingTransfert = ManageTransfert.CreateFromNoEntTra(_Environment.UserParams, _MAJTraitment, new RepGestionSQL.SqlDirectConnection(_Environment.Daemon.SqlPool, _SqlConnection), _args.NoEntTra);
        }

        public void UpdateLogwriter(LogWriter logWriter, string codeEntDT, string[] codeEntCde)
        {
            // Nothing is logged when no quantity failed.
            if (_workingTransfert.GetTotalQuantiteEnErreurMiseAJour() == 0)
                return;
            // An empty array is turned into null, so the four branches below cover: no request and
            // no orders, request only, request and orders, orders only.
            if (codeEntCde.Length == 0) codeEntCde = null;
            // The caller passes "" when no request was created; it is treated like null so both
            // mean "no request created".
            if (codeEntDT == "") codeEntDT = null;
            if (codeEntCde == null && codeEntDT == null)
                logWriter.Add(LoadResources.LoadPack.Translate("Toutes les quantités n'ont pas pu être transférées, le transfert de ces dernières a été annulé. Consultez le bon de transfert pour obtenir le détail."), Typeligne.Warning);
            else if (codeEntCde == null && codeEntDT != null)
                logWriter.Add(LoadResources.LoadPack.StringFormat("Toutes les quantités n'ont pas pu être transférées, leur demande de transfert a été reportée dans la demande numéro «{0}». Consultez le bon de transfert pour obtenir le détail.", codeEntDT), Typeligne.Warning);
            else if (codeEntCde != null && codeEntDT != null)
                logWriter.Add(LoadResources.LoadPack.StringFormat("Toutes les quantités n'ont pas pu être transférées, leur demande de transfert a été reportée dans la demande numéro «{0}» et les bons de commande «{1}» ont été générés. Consultez les bons pour obtenir le détail.", codeEntDT, DalvaFen.StringSQL.GenerationIN(codeEntCde)), Typeligne.Warning);
            else if (codeEntCde != null && codeEntDT == null)
                logWriter.Add(LoadResources.LoadPack.StringFormat("Toutes les quantités n'ont pas pu être transférées, les bons de commande «{0}» ont été générés. Consultez les bons pour obtenir le détail.", DalvaFen.StringSQL.GenerationIN(codeEntCde)), Typeligne.Warning);
        }

        protected override void RunInsideLog(LogWriter logWriter)
        {
            string codeEntDT = "";
            List<string> codesEntCde = new List<string>();

            //On met à jour le transfert
            Instructions instrMere = _workingTransfert.MiseAJour(_MAJTraitment, new RepGestionSQL.SqlDirectConnection(_Environment.Daemon.SqlPool, _SqlConnection), logWriter, _args);
            Instructions instrFille = new Instructions();

            // Instructions are saved in chunks. For example, 120 instructions give saves of 50 and
            // 50 here, and the remaining 20 are saved after the loop.
            foreach (Instruction instr in instrMere)
            {
                instrFille.Add(instr);
                if (instrFille.Count >= 50)
                {
                    _Enregistrement(instrFille, ref codeEntDT, codesEntCde);
                    instrFille.Clear();
                }
            }

            if (instrFille.Count >= 0)
            {
                _Enregistrement(instrFille, ref codeEntDT, codesEntCde);
                instrFille.Clear();
            }

            // Cleared only after every batch has been saved.
            _workingTransfert.Clear();

            UpdateLogwriter(logWriter, codeEntDT, codesEntCde.ToArray());
        }

        /// <summary>
        /// Each batch is saved as its own Operation. When the save returns an enttra number,
        /// codeEntDT is overwritten, so the last batch that created a request sets it. Order codes
        /// from every batch are appended to codesEntCde.
        /// </summary>
        private void _Enregistrement(Instructions instr, ref string codeEntDT, List<string> codesEntCde)
        {
            //On enregistre dans la base de donnée
            Operation op = new Operation();
            op.Instructions.Add(instr);
            NoReturns m = op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);

            // An empty internal number means this batch created no transfer request.
            if (m.ReturnNo_Interne("enttra") != "")
            {
                // The readable code is fetched by the returned internal number, with quotes
                // doubled in the literal, then formatted with PCode.
                RepGestionSQL.SQLDirectReader ReaderCodent = new RepGestionSQL.SQLDirectReader(new RepGestionSQL.SqlDirectConnection(_Environment.Daemon.SqlPool, _SqlConnection), "SELECT code_ent FROM enttra WHERE no_enttra = '" + m.ReturnNo_Interne("enttra").Replace("'", "''") + "'");
                ReaderCodent.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(RepGestionSQL.SQLDirectReader.ReadScalarDataTraitment);
                ReaderCodent.ContextReturnData = null;
                ReaderCodent.Execute(_MAJTraitment);
                codeEntDT = Convert.ToString(ReaderCodent.ContextReturnData);
                if (codeEntDT != null) codeEntDT = ProcedureFormatage.PCode(_Environment.UserParams, codeEntDT);
            }

            // Same lookup for a purchase order. Its code is added to the list rather than
            // replacing a previous one.
            if (m.ReturnNo_Interne("entcde") != "")
            {
                RepGestionSQL.SQLDirectReader ReaderCodent = new RepGestionSQL.SQLDirectReader(new RepGestionSQL.SqlDirectConnection(_Environment.Daemon.SqlPool, _SqlConnection), "SELECT code_ent FROM entcde WHERE no_entcde = '" + m.ReturnNo_Interne("entcde").Replace("'", "''") + "'");
                ReaderCodent.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(RepGestionSQL.SQLDirectReader.ReadScalarDataTraitment);
                ReaderCodent.ContextReturnData = null;
                ReaderCodent.Execute(_MAJTraitment);
                string _codeEntCde = Convert.ToString(ReaderCodent.ContextReturnData);
                if (_codeEntCde != null)
                    codesEntCde.Add(ProcedureFormatage.PCode(_Environment.UserParams, _codeEntCde));
            }
        }
    }
}
