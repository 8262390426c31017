/*
 * Records a barcode row in table code and links it to a model criterion and a size through table
 * critcode. _WriteSql first settles the model and size numbers, taking them from a leading
 * critcode child instruction when there is one. When a barcode value is supplied, it looks up
 * existing EAN13 rows with that value and then keeps them, moves their link, deletes the ones that
 * conflict, or falls back to _InsertToUpdate. When no value is supplied, the base insert generates
 * one. _LienCritCode only queues the critcode link while TypeInstruction is still Requete, so it
 * has to run before _WriteSql switches that to Replicateur.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

using logger;
using DalvaFen;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Instruction géneration d'un code barre interne
    /// </summary>
    public class InstGencod : InstructionInsert
    {
        #region propriétés
        /// <summary>
        /// Numero interne du critère modéle
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("No_CritMod")]
        public string No_CritMod
        {
            get { return _No_CritMod; }
            set { _No_CritMod = value; }
        }
        /// <summary>
        /// Numero interne du libellé de taille
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("No_LibTaille")]
        public string No_LibTaille
        {
            get { return _No_LibTaille; }
            set { _No_LibTaille = value; }
        }
        #endregion

        #region Variables internes
        /// <summary>
        /// Both default to "" and are overwritten in _WriteSql by the critcode child instruction,
        /// if present, and then by _ReturnRNoInterne.
        /// </summary>
        private string _No_CritMod = "";    // Numero interne du critére modéle
        private string _No_LibTaille = "";  // Numero interne du libellé de taille
        #endregion

        #region constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        public InstGencod()
        { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="fields">Colone et valeur à modifier</param>
        /// <param name="No_CritMod">N° Interne du critére modèle</param>
        /// <param name="No_LibTaille">N° Interne du libellé de taille</param>
        public InstGencod(Field[] fields, string No_CritMod, string No_LibTaille)
            :base("code", fields)
        {
            _No_CritMod = No_CritMod;
            _No_LibTaille = No_LibTaille;
        }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="fields">Colone et valeur à modifier</param>
        /// <param name="No_CritMod">N° Interne du critére modèle</param>
        /// <param name="No_LibTaille">N° Interne du libellé de taille</param>
        public InstGencod(Fields fields, string No_CritMod, string No_LibTaille)
            : base("code", fields)
        {
            _No_CritMod = No_CritMod;
            _No_LibTaille = No_LibTaille;
        }
        #endregion

        /// <summary>
        /// Fonction génératrice des requêtes SQL
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            // <Exclu_> DEBUT: Traitement principal
            NoReturn NoReturn = new NoReturn(this, this._Table);
            // <Exclu_> DEBUT: Traitement principal
            _ChangeNumeroKey();
            // "%nil%" is read as an absent internal number, so later tests only have to check for
            // "".
            string No_Code = _Fields.ValeurChamp("no_code");
            if(No_Code == "%nil%") No_Code = "";

            // Traitement du No interne
            if (_Instructions.Count > 0)
            {
                // Only the first child is inspected, and only when it targets critcode; its
                // model/size values replace those given to the constructor, and a known no_code is
                // pushed into it.
                if (_Instructions[0].Table == "critcode")
                {
                    _No_CritMod = ((InstInsLien)_Instructions[0]).Fields.ValeurChamp("no_critmod");
                    _No_LibTaille = ((InstInsLien)_Instructions[0]).Fields.ValeurChamp("no_libtaille");
                    if (No_Code != "") ((InstInsLien)_Instructions[0]).Fields.Add(new Field("no_code", No_Code));
                }
            }
            // Model and size are resolved against tables critmod and libtaille before either is
            // compared with the rows read from the database.
            _No_CritMod = _ReturnRNoInterne("no_critmod", _No_CritMod, "critmod");
            _No_LibTaille = _ReturnRNoInterne("no_libtaille", _No_LibTaille, "libtaille");

            // Surrounding spaces and leading zeros are dropped before the lookup, e.g. " 0012345 "
            // becomes "12345"; a value made only of zeros becomes "" and takes the no-barcode
            // branch.
            string Code = _Fields.ValeurChamp("code").Trim().TrimStart(new char[] { '0' });
            if (Code != "")
            {
                // The only value sent as a parameter is the barcode; the EAN13 type is formatted
                // in as its integer value. The LEFT JOIN still returns codes that have no critcode
                // link.
                string Query = string.Format("SELECT cc.no_critmod, cc.no_libtaille, c.no_code " +
                                                "FROM code AS c " +
                                                    "LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) " +
                                                "WHERE c.code = @p0 AND c.type = '{0}'", (int)TTypeDeCode.EAN13);
                List<_ControlCrit> _ControlCrits = new List<_ControlCrit>();
                using (IDbCommand _SqlCommand = _Operation._SqlConnection.CreateCommand())
                {
                _SetQuery(_SqlCommand, Query, Code);
                IDataReader _SqlDataReader = null;

                try
                {
                    // Every EAN13 row with this value is collected before anything is changed,
                    // because the branch taken depends on how many rows come back.
                    _SqlDataReader = _SqlCommand.ExecuteReader();
                    while (_SqlDataReader.Read())
                    {
                        _ControlCrit _ControlCrit = new _ControlCrit();
                        // The critcode columns are NULL for a code without a link; mapping them to
                        // "" lets them be compared directly with the resolved numbers.
                        _ControlCrit.No_CritMod = _SqlDataReader.IsDBNull(0) ? "" : _SqlDataReader.GetString(0);
                        _ControlCrit.No_LibTaille = _SqlDataReader.IsDBNull(1) ? "" : _SqlDataReader.GetString(1);
                        _ControlCrit.No_Code = _SqlDataReader.GetString(2);
                        _ControlCrits.Add(_ControlCrit);
                    }
                }
                finally
                {
                    if (_SqlDataReader != null) _SqlDataReader.Close();
                    _SqlDataReader = null;
                }

                // No existing row means a fresh insert, or an update of the row already carrying
                // No_Code.
                if (_ControlCrits.Count == 0)
                {
                    _InsertToUpdate(No_Code, Code, NoReturns, Version);
                }
                else if (_ControlCrits.Count == 1)
                {
                    _ControlCrit _ControlCrit = _ControlCrits[0];
                    // Le même code sur le meme mod/taille => Rien à faire
                    if (_ControlCrit.No_Code == No_Code && _ControlCrit.No_CritMod == _No_CritMod && _ControlCrit.No_LibTaille == _No_LibTaille) { }
                    // Le code transmit correspond => reprise du No_Code et modif du mod/taille
                    else if (_ControlCrit.No_Code == No_Code)
                    {
                        int NbModifs = 0;
                        try
                        {
                            Query = "UPDATE critcode SET no_critmod = @p1, no_libtaille = @p2 WHERE no_code = @p0";
                            _SetQuery(_SqlCommand, Query, No_Code, _No_CritMod, _No_LibTaille);
                            NbModifs = _SqlCommand.ExecuteNonQuery();
                        }
                        catch { }
                        // The link row is inserted only when the code had none to update.
                        if (NbModifs == 0)
                        {
                            try
                            {
                                Query = "INSERT INTO critcode (no_critmod, no_libtaille, no_code) VALUES (@p1, @p2, @p0)";
                                _SetQuery(_SqlCommand, Query, No_Code, _No_CritMod, _No_LibTaille);
                                _SqlCommand.ExecuteNonQuery();
                            }
                            catch { }
                        }
                    }
                    else
                    {
                        // The barcode belongs to another internal code. If that one is already on
                        // the same model/size, it is kept; otherwise it is deleted and this
                        // instruction inserts or updates its own row.
                        if (_ControlCrit.No_CritMod == _No_CritMod && _ControlCrit.No_LibTaille == _No_LibTaille) { }
                        else
                        {
                            Query = "DELETE FROM code WHERE no_code = @p0";
                            _SetQuery(_SqlCommand, Query, _ControlCrit.No_Code);
                            _SqlCommand.ExecuteNonQuery();
                            _InsertToUpdate(No_Code, Code, NoReturns, Version);
                        }
                    }
                }
                else
                {
                    // With several rows, every row tied to another model/size is deleted. The
                    // insert runs only if none was already on the wanted model/size.
                    bool WillCreate = true;
                    foreach (_ControlCrit _ControlCrit in _ControlCrits)
                    {
                        if (_ControlCrit.No_CritMod != _No_CritMod || _ControlCrit.No_LibTaille != _No_LibTaille)
                        {
                            Query = "DELETE FROM code WHERE no_code = @p0";
                            _SetQuery(_SqlCommand, Query, _ControlCrit.No_Code);
                            _SqlCommand.ExecuteNonQuery();
                        }
                        else WillCreate = false;
                    }

                    if (WillCreate)
                    {
                        _LienCritCode();
                        base._WriteSql(Operation, Version, NoReturns);
                    }
                }
                }
            }
            else
            {
                // No barcode and no internal code: the link is queued and the base insert is told
                // to compute an EAN13 value from the pattern handed to AutoCodeBarres.
                if(No_Code == "")
                {
                    _LienCritCode();
                    this.AutoCalCuls.AddRange(new AutoCalCul[] { new AutoCodeBarres("20<id>______<key>", new TTypeDeCode[] { TTypeDeCode.EAN13, default(TTypeDeCode) })});
                    base._WriteSql(Operation, Version, NoReturns);
                }
                else
                {
                    // An internal code that arrives with an empty barcode removes that code row.
                    string Query = "DELETE FROM code WHERE no_code = @p0";
                    using (IDbCommand _SqlCommand = _Operation._SqlConnection.CreateCommand())
                    {
                        _SetQuery(_SqlCommand, Query, No_Code);
                        _SqlCommand.ExecuteNonQuery();
                    }
                }
            }
            // This must come after every _LienCritCode call, because that method only acts while
            // TypeInstruction is Requete.
            base.TypeInstruction = TypeInstruction.Replicateur;
        }

        /// <summary>
        /// Génération de l'instruction InsLien
        /// </summary>
        private void _LienCritCode()
        {
            // The link is added at most once, and never when child instructions already exist. Its
            // no_code is left empty here.
            if (base.TypeInstruction == TypeInstruction.Requete && _Instructions.Count == 0)
            {
                Fields lFields = new Fields();
                lFields.Add(new Field("no_critmod", _No_CritMod));
                lFields.Add(new Field("no_libtaille", _No_LibTaille));
                lFields.Add(new Field("no_code", ""));

                InstInsLien instInsLien = new InstInsLien("critcode", lFields);
                this.Instructions.Add(instInsLien);
            }
        }

        /// <summary>
        /// Transforme un insert en Update
        /// </summary>
        private void _InsertToUpdate(string No_Code, string Code, NoReturns NoReturns, double Version)
        {
            // Cpt stays 0 when No_Code is empty, so an instruction without an internal code always
            // goes down the insert path.
            int Cpt = 0;
            string Query;
            if (No_Code != "")
            {
                Query = "SELECT count(*) FROM code WHERE no_code = @p0";
                using (IDbCommand _SqlCommand = _Operation._SqlConnection.CreateCommand())
                {
                    _SetQuery(_SqlCommand, Query, No_Code);
                    Cpt = Convert.ToInt32(_SqlCommand.ExecuteScalar());
                }
            }

            // If no code row has this internal number, the link is queued and the row is inserted.
            // If one exists, only its barcode value is rewritten.
            if (Cpt == 0)
            {
                _LienCritCode();
                // This uses the _Operation field rather than a parameter, so it relies on
                // _WriteSql having run _InitEnvironement first.
                base._WriteSql(this._Operation, Version, NoReturns);
            }
            else
            {
                Query = "UPDATE code SET code = @p1 WHERE no_code = @p0";
                using (IDbCommand _SqlCommand = _Operation._SqlConnection.CreateCommand())
                {
                    _SetQuery(_SqlCommand, Query, No_Code, Code);
                    _SqlCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Affecte la requête et ses paramètres (@p0, @p1, ...) à la commande
        /// </summary>
        private static void _SetQuery(IDbCommand DbCommand, string Query, params object[] Values)
        {
            // Parameters are cleared first because one command object is reused for several
            // queries, and stale @p values must not carry over. For example, (cmd, q, "12", null)
            // binds @p0="12" and @p1="".
            DbCommand.CommandText = Query;
            DbCommand.Parameters.Clear();
            for (int i = 0; i < Values.Length; i++)
            {
                IDbDataParameter Parameter = DbCommand.CreateParameter();
                Parameter.ParameterName = "@p" + i;
                Parameter.Value = Values[i] ?? "";
                DbCommand.Parameters.Add(Parameter);
            }
        }

        /// <summary>
        /// Holds one row of the barcode lookup: the linked model and size ("" when unlinked) and
        /// the code's internal number.
        /// </summary>
        private class _ControlCrit
        {
            public string No_CritMod = "";
            public string No_LibTaille = "";
            public string No_Code = "";
        }
    }
}
