/*
 * Two replication instructions plus a quoting helper. InstructionUpdateMasse applies one SET list
 * to every row whose internal number is in a list, and on a TLR daemon it can queue a follow-up
 * mass update of its plain fields. InstDoublon inserts a code into the code table unless the same
 * code text already exists for the same model criterion and size. Where it can, it reuses or
 * rewrites an existing row; otherwise it runs the full insert in _BaseWriteSql. Both run their
 * child instructions after their own write and add their NoReturn last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using logger;
using System.Data;
using TemplateObjet;
using System.Xml.Serialization;
using LoadResources;
using DalvaFen;

namespace RepGestionBase.Replication
{
    #region Classe InstructionUpdateMasse

    [Serializable]
    public class InstructionUpdateMasse : InstructionIU, IInstructionCascade
    {
        #region Constructeur

        /// <summary>
        /// When false, _WriteSql does not queue the TLR follow-up update. StopCascade clears it.
        /// </summary>
        public bool MAJUpdate = true;

        protected List<string> _ListNo = new List<string>();
        public List<string> ListNo
        {
            get { return _ListNo; }
            set { _ListNo = value; }
        }

        public InstructionUpdateMasse()
            : base()
        {
        }

        /// <summary>
        /// The caller's list is kept by reference and read when the query is built.
        /// </summary>
        public InstructionUpdateMasse(string table, Field[] fields, List<string> Numeros)
            : base(table, fields)
        {
            _ListNo = Numeros;
        }

        public InstructionUpdateMasse(string table, Fields fields, List<string> Numeros)
            : base(table,fields)
        {
            _ListNo = Numeros;
        }


        #endregion

        /// <summary>
        /// Two instructions are equal when AutoObject.StaticCompareTo returns 0 for them.
        /// </summary>
        public override bool CompareTo(Instruction Instr)
        {
            return (AutoObject.StaticCompareTo(this, Instr) == 0);
        }

        protected internal override string _SqlQuery()
        {
            StringBuilder t = new StringBuilder();

            t.Append("UPDATE ");
            t.Append(_Table);
            t.Append(" SET ");

            UField uf;

            // A UField column becomes champ = champ <Action> value, for example qte = qte + 2. Any
            // other column becomes champ = value, using whatever SafeValue returns.
            foreach (Field f in _Fields)
            {
                uf= f as UField;
                if (uf!=null)
                {
                    t.Append(uf.Champ);
                    t.Append(" = ");
                    t.Append(uf.Champ);
                    t.Append(" ");
                    t.Append(uf.Action);
                    t.Append(" ");
                    t.Append(uf.SafeValue(_Operation._Environment, _Operation._SqlConnection, false));
                    t.Append(", ");
                }
                else
                {
                    t.Append(f.Champ);
                    t.Append(" = ");
                    t.Append(f.SafeValue(_Operation._Environment, _Operation._SqlConnection,false));
                    t.Append(", ");
                }
            }
            //Supprime la ", " a la fin
            t = t.Remove(t.Length - 2, 2);
            // The numbers pass through TraitementMasseMappage before GenerationIN turns them into
            // the IN list.
            t.AppendFormat(" WHERE {0} IN({1})", _ChampInterne, StringSQL.GenerationIN(TraitementMasseMappage(_ListNo)));
            return t.ToString();
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn ret = new NoReturn(this, _Table);
            _ChangeNumeroKey();
            // A replicated instruction is executed and may spawn the TLR follow-up. Any other
            // instruction is only executed. Both cases end marked as replicated.
            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                _Execute();

                //Si on est dans le cas du TLR on cree une MAJ sur le reste des infomations
                if (_Operation._Environment.Daemon.IsTLR && MAJUpdate)
                {
                    Fields Fs = new Fields();
                    foreach (Field f in _Fields)
                    {
                        //Si il s'agit d'un update ou le numéro intere il n'est pas ajouté
                        if (f as UField != null) continue;
                        if (f.Champ!=_ChampInterne) Fs.Add(f);
                    }

                    if (Fs.Count > 0)
                    {
                        // Shares the same number list, copies DNRAM, and is queued through
                        // AddUpdate rather than run here.
                        InstructionUpdateMasse update = new InstructionUpdateMasse(_Table, Fs, _ListNo);
                        update.DNRAM = DNRAM;
                        AddUpdate(update);
                    }
                }
            }
            else
            {
                _Execute();
            }

            TypeInstruction = TypeInstruction.Replicateur;

            if (Instructions.Count != 0)
            {
                // Children run after this update and before this instruction's NoReturn is added,
                // with the same operation and version.
                foreach (Instruction i in Instructions)
                {
                    i._WriteSql(Operation, Version, NoReturns);
                }
            }
            NoReturns.Add(ret);
        }

        #region Interface IInstructionCascade

        //Empecher la cascade de se faire
        public void StopCascade()
        {
            MAJUpdate = false;
        }

        //Autorise la cascade a ce faire
        public bool DoCascade()
        {
            return MAJUpdate;
        }

        //Passe l'instruction en écriture
        public void SetReplicateurInstruction()
        {
            TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
        }

        //retourne l'instruction
        public Instruction GetInstruction()
        {
            return this;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Insert into the code table that avoids a second code row for the same model criterion and
    /// size.
    /// </summary>
    public class InstDoublon : InstructionInsert
    {
        #region Variable

        [XmlAttribute("No_CritMod")]
        public string No_CritMod
        {
            get { return _No_CritMod; }
            set { _No_CritMod = value; }
        }     
        [XmlAttribute("No_LibTaille")]
        public string No_LibTaille
        {
            get { return _No_LibTaille; }
            set { _No_LibTaille = value; }
        }

        private string _No_CritMod="";
        private string _No_LibTaille="";

        #endregion

        public InstDoublon()
            :base()
        {
        }

        public InstDoublon(Field[] fields, string No_CritMod, string No_LibTaille)
            : base("code", fields)
        {
            _No_CritMod = No_CritMod;
            _No_LibTaille = No_LibTaille;
        }

        public InstDoublon(Fields fields, string No_CritMod, string No_LibTaille)
            : base("code", fields)
        {
            _No_CritMod = No_CritMod;
            _No_LibTaille = No_LibTaille;
        }

        protected internal override  void  _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn ret = new NoReturn(this, _Table);
            _ChangeNumeroKey();

            string no_code = _Fields.ValeurChamp("no_code");
            // The %nil% marker counts as no number.
            if (no_code == "%nil%") no_code = "";
            

            if (_Instructions.Count > 0)
            {
                // When the first child is a critcode link, its criterion and size replace the
                // properties, and a known code number is passed on to it.
                if (_Instructions[0].Table == "critcode")
                {
                    _No_CritMod = ((InstInsLien)_Instructions[0]).Fields.ValeurChamp("no_critmod");
                    _No_LibTaille = ((InstInsLien)_Instructions[0]).Fields.ValeurChamp("no_libtaille");
                    if (no_code != "") ((InstInsLien)_Instructions[0]).Fields.Add(new Field("no_code", no_code));
                }
            }

            // Both values are converted through _ReturnRNoInterne before they are compared with
            // the stored rows.
            _No_CritMod = _ReturnRNoInterne("no_critmod", _No_CritMod, "critmod");
            _No_LibTaille = _ReturnRNoInterne("no_libtaille", _No_LibTaille, "libtaille");

            // Whitespace and leading zeros are dropped, so " 000123" is searched as 123. An empty
            // result skips every database step.
            string Code = (_Fields.ValeurChamp("code").Trim()).TrimStart('0');

            if (Code != "")
            {
                // The left join keeps codes without a critcode link, and their criterion and size
                // read as empty.
                string Query = string.Format("SELECT cc.no_critmod, cc.no_libtaille, c.no_code FROM code AS c LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) WHERE c.code = '{0}' AND c.type = '{1}'", SqlTexte.Echappe(Code), 10);

                List<_ControlCrit> l = new List<_ControlCrit>();

                IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
                cmd.CommandText = Query;
                IDataReader dr = null;
                try
                {
                    dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        _ControlCrit cc = new _ControlCrit();
                        cc.No_CritMod = dr.IsDBNull(0) ? "" : dr.GetString(0);
                        cc.No_LibTaille = dr.IsDBNull(1) ? "" : dr.GetString(1);
                        cc.No_Code = dr.GetString(2);
                        l.Add(cc);
                    }
                }
                finally
                { if (dr != null) dr.Close(); dr = null; }

                bool Trouve = false;

                foreach (_ControlCrit cc in l)
                {
                    // A row with the same criterion and the same size means the code already
                    // exists for this variant. Its number is reused and nothing is inserted.
                    if (_No_CritMod == cc.No_CritMod && _No_LibTaille == cc.No_LibTaille)
                    {
                        Trouve = true;
                        no_code = cc.No_Code;
                        _Fields.Add(new Field("no_code", no_code));
                        break;
                    }
                }

                if (!Trouve)
                {
                    // No exact match: the code text may exist for other variants, or not at all.
                    _InsertToUpdate(no_code, Code, NoReturns, Version);
                }
            }

            TypeInstruction = TypeInstruction.Replicateur;

            NoReturns.Add(ret);
        }

        #region Class _ControlCrit

        /// <summary>
        /// One stored code row with its criterion and size, both empty when the row has no link.
        /// </summary>
        private class _ControlCrit
        {
            public string No_CritMod="";
            public string No_LibTaille = "";
            public string No_Code = "";
        }

        #endregion

        #region Methode

        private void _LienCritCode()
        {
            // Only a Requete instruction without children gets a critcode link, so a link supplied
            // by the caller is not added twice. The new link starts with an empty code number.
            if (TypeInstruction == TypeInstruction.Requete && _Instructions.Count == 0)
            {
                Fields list = new Fields();
                list.Add(new Field("no_critmod", _No_CritMod));
                list.Add(new Field("no_libtaille", _No_LibTaille));
                list.Add(new Field("no_code", ""));
                InstInsLien i = new InstInsLien("critcode", list);
                Instructions.Add(i);
            }
        }

        /// <summary>
        /// A non-empty number that exists in code has its code text replaced. An empty or unknown
        /// number goes through the full insert.
        /// </summary>
        private void _InsertToUpdate(string no_code, string code, NoReturns NoReturns,double Version)
        {
            int i = 0;
            string query;
            IDbCommand cmd;
            if (no_code != "")
            {
                query = string.Format("SELECT count(*) FROM code WHERE no_code = '{0}'", SqlTexte.Echappe(no_code));
                cmd = _Operation._SqlConnection.CreateCommand();
                cmd.CommandText = query;
                i = Convert.ToInt32(cmd.ExecuteScalar());
            }
            if (i == 0)
            {
                //Si le code n'exite pas il peut exister avec un autre prix on lui ajoute donc le lien crit_libtaille 
                _LienCritCode();

                _BaseWriteSql(_Operation, Version,NoReturns);
            }
            else
            {
                query = string.Format("UPDATE code SET code = '{1}' WHERE no_code = '{0}'", SqlTexte.Echappe(no_code), SqlTexte.Echappe(code));
                cmd = _Operation._SqlConnection.CreateCommand();
                cmd.CommandText = query;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs the insert itself. A replicated instruction keeps its numbers and executes, and on
        /// a TLR daemon with _ForceUpdateMaster it queues an update of its plain fields keyed by
        /// _ReturnChampUnique. A Requete instruction first runs its AutoCalCul steps; if
        /// RechercheNoInterne finds no internal number, it computes one with CalNoInterne and adds
        /// it before executing.
        /// </summary>
        protected internal void _BaseWriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            NoReturn ret = new NoReturn(this, Table);
            if (TypeInstruction == TypeInstruction.Replicateur)
            {
                _ChangeNumeroKey();
                _Execute();

                // Ajout de l'instruction pour faire la MAJ ( si on est dans le TLR)
                if (_Operation._Environment.Daemon.IsTLR && _ForceUpdateMaster)
                {
                    Fields Fs = new Fields();
                    foreach (Field f in _Fields)
                    {
                        //Si il s'agit d'un update ou le numéro intere il n'est pas ajouté
                        if (f as UField != null) continue;
                        if (f.Champ != _ChampInterne) Fs.Add(f);
                    }

                    if (Fs.Count > 0)
                    {
                        string Key = _ReturnChampUnique(ref Fs);
                        InstructionUpdate update = new InstructionUpdate(_Table, Fs, Key);
                        AddUpdate(update);
                    }
                }
            }
            else
            {
                // AutoCalCul steps run in list order before any number is assigned, using the
                // operation's shared dictionary.
                foreach (AutoCalCul obj in _AutoCalCuls)
                {
                    obj.CalCul(this, NoReturns, Operation._EspaceOperation._DicMagic);
                }

                if (!RechercheNoInterne())
                {
                    ret.No_Interne = CalNoInterne();
                    string n = ret.No_Interne.ToString();
                    _Fields.Add(new Field(ChampInterne(), n));
                    _ForceNoInterne(n);
                }
                _Execute();
            }

            TypeInstruction = TypeInstruction.Replicateur;
            // Child instructions, including any critcode link added by _LienCritCode, run after
            // the code row is written.
            if (Instructions.Count != 0)
            {
                foreach (Instruction i in Instructions)
                {
                    i._WriteSql(Operation, Version,NoReturns);
                }
            }
            NoReturns.Add(ret);
        }
        #endregion
    }

    internal static class SqlTexte
    {
        // Double les apostrophes d'une valeur placée entre quotes dans une requête
        internal static string Echappe(string valeur)
        {
            // Null becomes an empty string. For example, l'été becomes l''été.
            return valeur == null ? "" : valeur.Replace("'", "''");
        }
    }
}
