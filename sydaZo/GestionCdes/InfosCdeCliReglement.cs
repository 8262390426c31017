/*
 * Represents one payment on a customer order: the payment type (label, short label and behaviour
 * flag from the reglement table) together with the amount, transaction id, origin document and
 * accounted flag stored in si_modreg. A new payment comes from the public constructor, which looks
 * up the type by number. Stored payments come from the static loaders, which join si_modreg with
 * reglement and build one object per row through CreateFromDataReader. GetInstructionSave then
 * produces an insert for new rows, or, for loaded rows whose accounted flag changed, an update of
 * that flag alone.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RepGestionBase.Replication;
using RepGestionSQL;
using LoadResources;
using TemplateObjet;
using DalvaFen;
using System.Data;

namespace sydaZo.GestionCdes
{
    /// <summary>
    /// Conserve les infos du reglement et le règlement lui même en même temps !
    /// </summary>
    public class InfosCdeCliReglement
    {
        #region Propriétés

        /// <summary>
        /// Empty for a payment that has no number yet. Together with _Exists, it decides between
        /// insert and update in GetInstructionSave.
        /// </summary>
        string _NoSiModReg = "";
        /// <summary>
        /// Only CreateFromDataReader sets this to true. FixeNoSiModReg resets it, so a numbered
        /// payment is inserted rather than updated.
        /// </summary>
        bool _Exists = false;
        private string _NoReglement = "";
        private string _Libelle = "";
        public string NoSiModReg { get { return _NoSiModReg; } }
        public string Libelle { get { return _Libelle; } }
        public string NoReglement { get { return _NoReglement; } }
        private string _ShortLibelle = "";
        public string ShortLibelle { get { return _ShortLibelle; } }
        private string _TransacID = "";
        public string TransacID { get { return _TransacID; } }
        
        /// <summary>
        /// Amount, read from and written to the rg column.
        /// </summary>
        decimal _Rg = 0;
        public decimal Montant { get { return _Rg; } }
        decimal _ValeurDevise = 0;
        public decimal ValeurDevise { get { return _ValeurDevise; } }

        /// <summary>
        /// BL/FA d'origine de la perception (souvent "")
        /// </summary>
        string _NoBon = null;
        public string NoBon { get { return _NoBon; } }

        /// <summary>
        /// Accounted flag. GetInstructionSave compares it with _OriginalDejaPrisEnCompte to decide
        /// whether an update is needed.
        /// </summary>
        internal bool _DejaPrisEnCompte = false;

        /// <summary>
        /// Snapshot of the accounted flag taken at load time.
        /// </summary>
        public bool _OriginalDejaPrisEnCompte = false;
        public bool DejaPrisEnCompte { get { return _DejaPrisEnCompte; } }

        string _NoSiCde = "";
        public string NoSiCde { get { return _NoSiCde; } }
        DalvaFen.ComportementReglement _Flag;
        /// <summary>
        /// Detecte les regelement spéciaux : c'est à dire : les avoirs et les reglements par virtuels
        /// </summary>
        public DalvaFen.ComportementReglement Flag { get { return _Flag; } }

        /// <summary>
        /// Defaults to construction time. Only CreateFromDataReader replaces it, so a payment built
        /// with the public constructor is dated when it is created.
        /// </summary>
        DateTime _DateReg = DateTime.Now;
        /// <summary>
        /// Date du règlement (establir avec le ralrifen_attributs)
        /// </summary>
        public DateTime DateReg { get { return _DateReg; } }

        /// <summary>
        /// Donne un reglement vide : un reglement que l'on ne va pas gerer
        /// </summary>
        public static InfosCdeCliReglement Empty { get { return new InfosCdeCliReglement(); } }

        #endregion

        #region Constructeur

        /// <summary>
        /// Pour juste afficher le nom du reglement comme certains bogué ! C'est pour sortie livreur qui fonctionne avec ce principe !
        /// </summary>
        private InfosCdeCliReglement()
        {
        }

        /// <summary>
        /// Builds a new, unnumbered payment. _ValeurDevise stays 0 and _Exists stays false, so
        /// GetInstructionSave will emit an insert.
        /// </summary>
        public InfosCdeCliReglement(ProgressTraitment CreateRegTraitment,IDbConnection SqlConnection, string No_Reglement, string NoSiCde, string NoBon, decimal Montant, string TransacID)
        {
            // The payment type number is placed inside a quoted literal after its quotes are
            // doubled. readReg_DatasTraitment fills the type fields from the result.
            SQLDirectReader readReg = new SQLDirectReader(SqlConnection, string.Format("SELECT * FROM reglement WHERE no_reglement = '{0}'", EscapeSqlValue(No_Reglement)));
            readReg.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readReg_DatasTraitment);
            readReg.Execute(CreateRegTraitment);

            // If no reglement row matched, _NoReglement is still empty and construction fails
            // before any amount is stored.
            if(_NoReglement == "") throw new Exception(LoadPack.Translate("Type de règlement introuvable !"));
            _Rg = Montant;
            _NoSiCde = NoSiCde;
            _TransacID = TransacID; ;
            _NoBon = NoBon;
        }

        /// <summary>
        /// Copies the type fields from each row read, so with several rows the last one wins.
        /// CancelCheck on every row lets the progress treatment stop the read.
        /// </summary>
        void readReg_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                _Flag = (DalvaFen.ComportementReglement)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("flag"));
                _Libelle = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libelle"));
                _NoReglement = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_reglement"));
                _ShortLibelle = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libellecourt"));
            }
        }

        /// <summary>
        /// Aliases every column as prefix_column. For example, modreg_alias "simr" gives "simr.rg
        /// AS simr_rg", which is the name CreateFromDataReader looks up. Note that modreg_alias
        /// fills the si_modreg columns and reg_alias fills the reglement columns.
        /// </summary>
        public static string GetSqlFields(string reg_alias, string modreg_alias)
        {
            return string.Format("{0}.no_si_modreg AS {0}_no_si_modreg, {0}.rg AS {0}_rg, {0}.prisencompte AS {0}_prisencompte, {0}.no_si_entcdecli AS {0}_no_si_entcdecli, {0}.no_bon AS {0}_no_bon, {0}.valeurdevise AS {0}_valeurdevise, {0}.date_reg AS {0}_date_reg, {0}.transacid AS {0}_transacid, {0}.prisencompte AS {0}_prisencompte, {1}.no_reglement AS {1}_no_reglement, {1}.libelle AS {1}_libelle,  {1}.libellecourt AS {1}_libellecourt, {1}.flag AS {1}_flag", modreg_alias, reg_alias);
        }

        /// <summary>
        /// Charge un reglement à partir de son No
        /// </summary>
        public static InfosCdeCliReglement CreateFromNo(ProgressTraitment LoadingTraitment,ISqlConnectionsPool SqlPool, string No)
        {
            // Returns the first loaded payment, or null when no row matched.
            InfosCdeCliReglement[] Reglements = CreateFromNos(LoadingTraitment, SqlPool, No);
            if (Reglements.Length < 1) return null;
            else return Reglements[0];
        }

        /// <summary>
        /// Charge une liste de reglement à partir de leurs No
        /// </summary>
        public static InfosCdeCliReglement[] CreateFromNos(ProgressTraitment LoadingTraitment,ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            // The LEFT JOIN keeps si_modreg rows even when no reglement row matches. The returned
            // array follows the reader's row order.
            SQLDirectReader readToOrder = new SQLDirectReader(SqlPool, "SELECT " + GetSqlFields("r", "simr") + " FROM si_modreg AS simr LEFT JOIN reglement AS r ON (r.no_reglement = simr.no_reglement) WHERE simr.no_si_modreg IN (" + StringSQL.GenerationIN(Nos) + ")");
            List<InfosCdeCliReglement> reg_datas = new List<InfosCdeCliReglement>();
            // The list travels through ContextData because the handler is static and shared by
            // both loaders.
            readToOrder.ContextData = reg_datas;
            readToOrder.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            readToOrder.Execute(LoadingTraitment);

            return reg_datas.ToArray();
        }

        /// <summary>
        /// Permet de charger tous les règlements contenus dans une commande
        /// </summary>
        public static InfosCdeCliReglement[] CreateFromNoCde(ProgressTraitment LoadingTraitment,ISqlConnectionsPool SqlPool, string NoCde)
        {
            // Only payments of this order whose quarantaine column is '0' are loaded.
            SQLDirectReader readToOrder = new SQLDirectReader(SqlPool, "SELECT " + GetSqlFields("r", "simr") + " FROM si_modreg AS simr LEFT JOIN reglement AS r ON (r.no_reglement = simr.no_reglement) WHERE simr.no_si_entcdecli = '" + EscapeSqlValue(NoCde) + "' AND simr.quarantaine = '0'");
            List<InfosCdeCliReglement> reg_datas = new List<InfosCdeCliReglement>();
            readToOrder.ContextData = reg_datas;
            readToOrder.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            readToOrder.Execute(LoadingTraitment);

            return reg_datas.ToArray();
        }

        /// <summary>
        /// The aliases "r" and "simr" are hard-coded here and must match the ones passed to
        /// GetSqlFields in both loaders.
        /// </summary>
        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosCdeCliReglement> data = (List<InfosCdeCliReglement>)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                data.Add(CreateFromDataReader("r","simr", SqlDataResult.DataReader));
            }
        }

        /// <summary>
        /// Permet de charger un reglement à partir d'un dataReader
        /// </summary>
        public static InfosCdeCliReglement CreateFromDataReader(string reg_alias, string modreg_alias, IDataReader DataReader)
        {
            InfosCdeCliReglement Regle = new InfosCdeCliReglement();
            Regle._Exists = true;

            Regle._DateReg = StringSQL.FromSQLDateTime(DataReader.GetString(DataReader.GetOrdinal(modreg_alias + "_date_reg")));
            Regle._Flag = (DalvaFen.ComportementReglement) DataReader.GetInt32(DataReader.GetOrdinal(reg_alias + "_flag"));
            Regle._Libelle = DataReader.GetString(DataReader.GetOrdinal(reg_alias + "_libelle"));
            Regle._NoBon = DataReader.GetString(DataReader.GetOrdinal(modreg_alias + "_no_bon"));
            if ( Regle._NoBon == null) Regle._NoBon = "";
            // prisencompte is stored as an integer: zero gives false and any other value gives
            // true.
            Regle._DejaPrisEnCompte = Convert.ToBoolean(DataReader.GetInt32(DataReader.GetOrdinal(modreg_alias + "_prisencompte"))); 
            Regle._NoReglement = DataReader.GetString(DataReader.GetOrdinal(reg_alias + "_no_reglement"));
            Regle._NoSiCde = DataReader.GetString(DataReader.GetOrdinal(modreg_alias + "_no_si_entcdecli"));
            Regle._NoSiModReg = DataReader.GetString(DataReader.GetOrdinal(modreg_alias + "_no_si_modreg"));
            Regle._Rg = DataReader.GetDecimal(DataReader.GetOrdinal(modreg_alias + "_rg"));
            Regle._ShortLibelle = DataReader.GetString(DataReader.GetOrdinal(reg_alias + "_libellecourt"));
            Regle._TransacID = DataReader.GetString(DataReader.GetOrdinal(modreg_alias + "_transacid"));
            Regle._ValeurDevise = DataReader.GetDecimal(DataReader.GetOrdinal(modreg_alias + "_valeurdevise"));

            // Keeps the loaded flag so GetInstructionSave can tell whether it changed.
            Regle._OriginalDejaPrisEnCompte = Regle._DejaPrisEnCompte;
            return Regle;
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Assigns a number obtained elsewhere and marks the payment as not yet existing, so the
        /// next GetInstructionSave emits an insert carrying this number.
        /// </summary>
        public void FixeNoSiModReg(string No)
        {
            _NoSiModReg = No;
            _Exists = false;
        }

        /// <summary>
        /// Donne une instruction permettant de mettre à jour le mod reg
        /// </summary>
        public Instruction GetInstructionSave()
        {
            // Only a numbered payment that was loaded from the database takes the update path.
            // Every other case falls through to an insert.
            if (_NoSiModReg != "" && _Exists)
            {
                // Verifie que c'est necessaire de pondre une instruction de mise à jour si on y est pas obligé !
                if (_OriginalDejaPrisEnCompte == _DejaPrisEnCompte) return null;
                
                // Update la data !
                return new InstUpdateNoInterne("si_modreg", new Field("prisencompte", Convert.ToInt32(_DejaPrisEnCompte)), _NoSiModReg);
            }
            else
            {
                string dat_bon = _NoBon;
                // An empty origin document is written as the %nil% marker rather than as an empty
                // string.
                if (dat_bon == "") dat_bon = "%nil%";

                Fields insert_field = new Fields();
                // When no number has been fixed, the column is left out of the insert entirely.
                if (_NoSiModReg != "") insert_field.Add(new Field("no_si_modreg", _NoSiModReg));

                insert_field.Add(new Field("date_reg", StringSQL.FormatSQLDate(_DateReg)), new Field("no_bon", dat_bon), new Field("prisencompte", Convert.ToInt32(_DejaPrisEnCompte)), new Field("no_reglement", _NoReglement), new Field("no_si_entcdecli", _NoSiCde), new Field("rg", _Rg), new Field("transacid", _TransacID), new Field("valeurdevise", _ValeurDevise));
                return new InstructionInsert("si_modreg", insert_field);
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. For example,
        /// l'avoir becomes l''avoir. Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null) return null;
            return value.Replace("'", "''");
        }

        #endregion
    }
}
