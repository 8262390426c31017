/*
 * Base classes for requests received over SOAP. SOAPRequest holds shared helpers: id validation,
 * SQL quote escaping, sending instructions to the replicator, and recursive field rewriting in
 * instruction trees. SOAPRequestWithinCde loads a customer order, lends a pooled connection to
 * ProcessWithinCde, returns the connection, and then saves the order. The two concrete requests
 * record a payment or the use of a voucher on that order.
 */
using System;
using System.Data;
using System.Text;

using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase.Utilitaire;
using RepGestionBase.Replication;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using PlugIns;
using LoadResources;
using IOLicence;

using sydaZo.GestionCdes;

namespace sydaZo.Importation.Requests
{
    public abstract class SOAPRequest
    {
        public abstract void Process(ContexteMetier Context, StringBuilder ReturnMsg);
        public abstract string HumanName();

        /// <summary>
        /// Switches SOAPRequestUseCC between two paths. When true, it records a payment under a
        /// caller-supplied Id and skips the transaction duplicate check. When false, it adds a new
        /// payment.
        /// </summary>
        internal bool IsFromPush = false;

        /// <summary>
        /// Rejects input in three steps. Null or "" fails the first check. "abc" or a value too
        /// large for Int64 fails the conversion, and any conversion exception becomes a
        /// SOAPException. "0" or "-3" fails the last check. Only positive integers such as "12"
        /// pass.
        /// </summary>
        protected void _AssureIsANo(string ParamName, string No)
        {
            if (No == "" || No == null) throw new SOAPException(LoadPack.StringFormat("Le paramètre {0} n'a pas été renseigné ou la donnée qu'il désigne est introuvable !", ParamName));
            long Numero;
            try
            {
                Numero = Convert.ToInt64(No);
            }
            catch { throw new SOAPException(LoadPack.StringFormat("{0} doit être un numéro, vous avez spécifié : {1} !", ParamName, No)); }
            if (Numero <= 0) throw new SOAPException(LoadPack.StringFormat("Le numéro que vous avez fourni pour {0} n'est pas valide, vous avez spécifié : {1} !", ParamName, No));
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL literal, for example l'an
        /// becomes l''an.
        /// </summary>
        protected static string _EscapeSql(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        public virtual void SetIdSite(string IdSite)
        { 
        }

        /// <summary>
        /// Wraps the single instruction in a collection so that both overloads end in the same
        /// replicator call.
        /// </summary>
        protected NoReturns TraitmentInstruction(ContexteMetier Context, Instruction Instruction)
        {
            Instructions _Instructions = new Instructions();
            _Instructions.Add(Instruction);
            return TraitmentInstruction(Context, _Instructions);
        }

        protected NoReturns TraitmentInstruction(ContexteMetier Context, Instructions Instructions)
        {
            // Sends the instructions with normal priority as a replication job and returns the
            // context's result.
            return Context.SendToReplicateur(Instructions, RepPriorities.Normal, JobTypes.Replication, null);
        }

        /// <summary>
        /// Table is a comma-separated list or "*". Wrapping it in commas makes matches whole names
        /// only: "a,b" becomes ",a,b,", so table "b" matches but "ab" does not. Only insert/update
        /// fields named Field get Value.
        /// </summary>
        protected void ScanAndReplace(Instructions Instrs, string Table, string Field, string Value)
        {
            if (Instrs == null) return;
            string FilterTable = "," + Table + ",";
            foreach (Instruction inst in Instrs)
            {
                if (Table == "*" || FilterTable.Contains("," + inst.Table + ","))
                {
                    InstructionIU _Inst = inst as InstructionIU;
                    if (_Inst != null)
                        foreach (Field _Field in _Inst.Fields)
                            if (_Field.Champ == Field)
                                _Field.Value = Value;
                }
                // Recursion into child instructions happens whether or not the parent matched, and
                // stops at a null collection.
                ScanAndReplace(inst.Instructions, Table, Field, Value);
            }
        }

    }

    public abstract class SOAPRequestWithinCde : SOAPRequest
    {
        /// <summary>
        /// Order of steps: validate IdCde, load by external or internal number, borrow a
        /// connection, process, release, then save. An exception from ProcessWithinCde still
        /// releases the connection but skips the save.
        /// </summary>
        public override void Process(ContexteMetier Context, StringBuilder ReturnMsg)
        {
            _AssureIsANo("IdCde", IdCde);
            CommandeClient CurrentCde;

            if (IsIdExternal) CurrentCde = CommandeClient.CreateFromExternalNoCdeClient(Context.ProgressTraitment, Context.Pool, Context.UserParam, IdCde);
            else CurrentCde = CommandeClient.CreateFromNoCdeClient(Context.ProgressTraitment, Context.Pool, Context.UserParam, IdCde);
            // A null result means no order has that number.
            if (CurrentCde == null) throw new SOAPException(LoadPack.StringFormat("La commande client {0} est introuvable dans la base !", IdCde));

            IDbConnection SqlConnection = Context.Pool.GetConnection(Context.ProgressTraitment);
            try
            {
                ProcessWithinCde(CurrentCde, Context, SqlConnection);
            }
            finally
            {
                Context.Pool.Delock(SqlConnection);
            }
            CurrentCde.Sauvegarde(Context);
        }

        public abstract void ProcessWithinCde(CommandeClient CurrentCde, ContexteMetier Context, IDbConnection SqlConnection);

        /// <summary>
        /// An empty default, so Process rejects the request unless the caller sets it. IsIdExternal
        /// chooses CreateFromExternalNoCdeClient over CreateFromNoCdeClient.
        /// </summary>
        public string IdCde = "";
        public bool IsIdExternal = false;
    }

    public class SOAPRequestUseCC : SOAPRequestWithinCde
    {
        /// <summary>
        /// The amount in hundredths, so 1250 is recorded as 12.50 via Convert.ToDecimal(1250) /
        /// 100.
        /// </summary>
        public int Montantx100 = 0;
        public int TypePayment = 0;     /* 0 CB, 1 Chèque, 2 VIR, 3 CASH */
        /// <summary>
        /// When set, this is looked up lowercased in reglement.type_reg in place of the TypePayment
        /// mapping.
        /// </summary>
        public string TypeReg = "";
        public string AuthorizationId = "";
        public string Id = "";

        public override string HumanName()
        {
            return LoadPack.Translate("Paiement par carte bancaire");
        }

        public override void ProcessWithinCde(CommandeClient CurrentCde, ContexteMetier Context, IDbConnection SqlConnection)
        {
            // A zero amount records nothing, but Process still saves the order afterwards.
            if (Montantx100 == 0) return;

            string no_reg, nom_reg;
            // Runs even when TypeReg is set, so an unknown TypePayment throws in every case. The
            // label is used only in the not-found message.
            switch (TypePayment)
            {
                case 0: no_reg = "114688"; nom_reg = "carte bancaire"; break;
                case 1: no_reg = "163840"; nom_reg = "chèque"; break;
                case 2: no_reg = "196608"; nom_reg = "virement"; break;
                case 3: no_reg = "98304"; nom_reg = "espèces"; break;
                default: throw new SOAPException(LoadPack.StringFormat("Type de paiement {0} inconnu ou non géré !", TypePayment));
            }
            // Any si_modreg row for this order with the same transacid throws. This aborts before
            // a payment is added.
            if (AuthorizationId != null && AuthorizationId != "" && !IsFromPush)
            {
                SQLDirectReader Reader = new SQLDirectReader(Context.Pool, String.Format("SELECT no_si_modreg FROM si_modreg WHERE no_si_entcdecli = '{0}' AND transacid = '{1}'", CurrentCde.NoCde, _EscapeSql(AuthorizationId)));
                Reader.DatasTraitment += delegate(SQLDirectReader SenderReader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                        throw new Exception(LoadPack.Translate("La transaction a déjà été enregistrée !"));
                };
                Reader.Execute(Context.ProgressTraitment);
            }

            // Récupération du N° de réglement
            string no_reglement = "";
            string req;
            if (TypeReg != "" && TypeReg != null) req = String.Format("SELECT no_reglement FROM reglement WHERE type_reg = '{0}'", _EscapeSql(TypeReg.ToLower()));
            else req = String.Format("SELECT no_reglement FROM reglement WHERE no_reglement = '{0}'", no_reg);

            SQLDirectReader ReaderTypeReg = new SQLDirectReader(Context.Pool, req);
            ReaderTypeReg.DatasTraitment += delegate(SQLDirectReader SenderReader, SQLReaderResult SqlDataResult)
            {
                // If several rows match, the last one read wins.
                while (SqlDataResult.DataReader.Read())
                    no_reglement = SqlDataResult.DataReader.GetString(0);
            };
            ReaderTypeReg.Execute(Context.ProgressTraitment);
            // Still empty means the lookup returned no row.
            if (no_reglement == "")
            {
                if (TypeReg != "" && TypeReg != null)
                    throw new SOAPException(LoadPack.StringFormat("Mode de règlement {0} introuvable !!", TypeReg));
                else
                    throw new SOAPException(LoadPack.StringFormat("Mode de paiement {0} introuvable !!", nom_reg));
            }
            if (IsFromPush)
            {
                // Id must pass the numeric check before it is placed in the query below.
                _AssureIsANo("Id", Id);
                string existTag = "";
                SQLDirectReader ReaderExist = new SQLDirectReader(Context.Pool, String.Format("SELECT no_si_modreg FROM si_modreg WHERE no_si_modreg = '{0}'", Id));
                ReaderExist.DatasTraitment += delegate(SQLDirectReader SenderReader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                        existTag = SqlDataResult.DataReader.GetString(0);
                };
                ReaderExist.Execute(Context.ProgressTraitment);
                // A payment already stored under this Id is left alone, so repeating a push with
                // the same Id adds nothing.
                if (existTag == "")
                {
                    CurrentCde.RecordReglement(Context.ProgressTraitment, SqlConnection, Context.UserParam, Id, no_reglement, "", Convert.ToDecimal(Montantx100) / 100, AuthorizationId, false);
                }
            }
            else
            {
                CurrentCde.AddReglement(Context.ProgressTraitment, SqlConnection, Context.UserParam, no_reglement, Convert.ToDecimal(Montantx100) / 100, AuthorizationId);
            }
        }
    }

    public class SOAPRequestUseBon : SOAPRequestWithinCde
    {
        public string IdBon = "";

        public override string HumanName()
        {
            return LoadPack.Translate("Utilisation d'un bon");
        }

        public override void ProcessWithinCde(CommandeClient CurrentCde, ContexteMetier Context, IDbConnection SqlConnection)
        {
            // IdBon must be a positive number before the voucher payment is added to the order.
            _AssureIsANo("IdBon", IdBon);
            CurrentCde.AddReglementBon(Context.ProgressTraitment, SqlConnection, Context.UserParam, IdBon);
        }
    }
}
