using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using TemplateObjet;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Liste d'objets T d'une même table, lue en une requête : un objet patron T donne les
    /// champs, l'alias, les jointures et les objets liés ; chaque enregistrement construit un
    /// nouvel objet T. L'objet qui porte la liste pose la condition (alias.no_porteur = 'x')
    /// avant la lecture.
    /// </summary>
    public class TClassWrites<T> : TClassWrites, IEnumerable<T> where T : TClassWrite
    {
        /// <summary>Objet patron : il n'est jamais ajouté à la liste, ni lu, ni écrit</summary>
        [NonClone]
        [NonReaded]
        [NonWrited]
        private readonly T _Patron = (T)Activator.CreateInstance(typeof(T), true);

        private Instruction _Instruction = null;

        /// <summary>
        /// Objets présents à la dernière lecture : une liste qui écrit aussi les suppressions
        /// (TSelecteurs) retrouve ainsi ceux qui l'ont quittée.
        /// </summary>
        [NonClone]
        protected ArrayList _ListeNoInitial = null;

        /// <summary>Des objets ont été retirés ou la liste a été remplacée</summary>
        private bool _ListeModifiee = false;

        [NonClone]
        private List<ITClassWrites> _TListSDs = new List<ITClassWrites>();

        public T this[int Index]
        {
            get { return (T)InnerList[Index]; }
            set { InnerList[Index] = value; _ListeModifiee = true; }
        }

        public void Add(T ClassWrite)
        {
            InnerList.Add(ClassWrite);
        }

        public int IndexOf(T ClassWrite)
        {
            return InnerList.IndexOf(ClassWrite);
        }

        public void Remove(T ClassWrite)
        {
            InnerList.Remove(ClassWrite);
            _ListeModifiee = true;
        }

        /// <summary>
        /// L'objet patron : les listes y posent ce qui vaut pour tous leurs objets (date de
        /// référence, filtre AddOn) et y lisent la description de leurs objets liés.
        /// </summary>
        protected T DonneeDeRef { get { return _Patron; } }

        /// <summary>
        /// L'objet de la liste dont le numéro interne est No_Interne, ou null.
        /// </summary>
        public T RetClassWrite(string No_Interne)
        {
            foreach (object ClassWrite in InnerList)
                if (((T)ClassWrite).No_Interne == No_Interne)
                    return (T)ClassWrite;
            return null;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            foreach (object ClassWrite in InnerList)
                yield return (T)ClassWrite;
        }

        #region Description de la table (objet patron)

        public override List<ChampTCW> ListChamps { get { return _Patron.ListChamps; } }
        public override string Jointure { get { return _Patron.Jointure; } set { _Patron.Jointure = value; } }
        public override string AliasTable { get { return _Patron.AliasTable; } set { _Patron.AliasTable = value; } }
        public override string AddOn { get { return _Patron.AddOn; } set { _Patron.AddOn = value; } }
        public override string AddJoin { get { return _Patron.AddJoin; } set { _Patron.AddJoin = value; } }

        /// <summary>L'instruction rendue par la dernière écriture de la liste</summary>
        public override Instruction Instruction { get { return _Instruction; } }

        public override string GetNameTable() { return _Patron.GetNameTable(); }
        public override string GetAliasTable() { return _Patron.GetAliasTable(); }
        public override string ReturnLien(string LienRef) { return _Patron.ReturnLien(LienRef); }
        public override string SqlChamp() { return _Patron.SqlChamp(); }
        public override string SqlJoin(string TableLien, string No_Lien, ref int Cpt) { return _Patron.SqlJoin(TableLien, No_Lien, ref Cpt); }
        public override string SqlJoin(ref int Cpt) { return _Patron.SqlJoin(ref Cpt); }

        /// <summary>La table a une colonne de ce nom</summary>
        public override bool IsChamp(string champ)
        {
            foreach (ChampTCW Champ in _Patron.ListChamps)
                if (string.Compare(Champ.Name, champ, true) == 0)
                    return true;
            return false;
        }

        #endregion

        #region Modifications et écriture

        public override bool IsGetModif()
        {
            if (_ListeModifiee) return true;
            foreach (T ClassWrite in this)
                if (ClassWrite.IsGetModif()) return true;
            return false;
        }

        public override bool IsCreateInstruction()
        {
            if (_ListeModifiee) return true;
            foreach (T ClassWrite in this)
                if (ClassWrite.IsCreateInstruction()) return true;
            return false;
        }

        /// <summary>
        /// Les instructions de chaque objet, puis celles des objets liés à la liste elle-même
        /// (sauf [NonWrited]).
        /// </summary>
        public override Instructions InstructionWrite()
        {
            Instructions Instructions = new Instructions();
            foreach (T ClassWrite in this)
            {
                // Un objet inchangé s'écrit encore pour les objets liés qu'il ne relit pas ([NonReaded], écrits : les
                // lignes ajoutées à un en-tête lu) ; TClassWrite.InstructionWrite ne rend alors que les leurs.
                if (ClassWrite.IsCreateInstruction() || LiesNonRelusAEcrire(ClassWrite))
                {
                    Instructions.Add(ClassWrite.InstructionWrite());
                    if (ClassWrite.Instruction != null)
                        _Instruction = ClassWrite.Instruction;
                }
            }
            foreach (FieldInfo Field in GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                ITClassWrite Lien = Field.GetValue(this) as ITClassWrite;
                if (Lien != null && Field.GetCustomAttributes(typeof(NonWrited), false).Length == 0 && Lien.IsCreateInstruction())
                    Instructions.Add(Lien.InstructionWrite());
            }
            return Instructions;
        }

        private static bool LiesNonRelusAEcrire(T ClassWrite)
        {
            foreach (FieldInfo Field in ClassWrite.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                ITClassWrite Lien = Field.GetValue(ClassWrite) as ITClassWrite;
                if (Lien != null && Field.IsDefined(typeof(NonReaded), false) && !Field.IsDefined(typeof(NonWrited), false) && Lien.IsCreateInstruction())
                    return true;
            }
            return false;
        }

        public override void ForceNew()
        {
            _ListeModifiee = false;
            foreach (T ClassWrite in this)
                ClassWrite.ForceNew();
        }

        public override void AddClassWrite(TClassWrite ClassWrite, int Index)
        {
            InnerList.Insert(Index, (T)ClassWrite);
        }

        public override void AddClassWrite(TClassWrite ClassWrite)
        {
            InnerList.Add((T)ClassWrite);
        }

        public override void RemoveClassWrite(TClassWrite ClassWrite)
        {
            Remove((T)ClassWrite);
        }

        /// <summary>
        /// Remplace le contenu de la liste par celui de ClassWrites ; la liste n'est modifiée que si
        /// elle ne tient plus les mêmes enregistrements (numéros), dans le même ordre.
        /// </summary>
        public override void Implementation(TClassWrites ClassWrites)
        {
            bool Memes = InnerList.Count == ClassWrites.Count;
            int i = 0;
            foreach (object ClassWrite in ClassWrites)
            {
                if (Memes && (((T)ClassWrite).No_Interne == "" || ((T)ClassWrite).No_Interne != ((T)InnerList[i]).No_Interne)) Memes = false;
                i++;
            }
            InnerList.Clear();
            foreach (object ClassWrite in ClassWrites)
                InnerList.Add((T)ClassWrite);
            if (!Memes) _ListeModifiee = true;
        }

        #endregion

        #region Lecture

        public override void Read(string Conditions)
        {
            lock (this)
            {
                this.Conditions = Conditions;
            }
            ExecuteReader();
        }

        /// <summary>
        /// Lit les enregistrements qui répondent à Conditions (et AddOn) avec les objets liés du
        /// patron, puis les listes des objets lus ; la liste est vidée avant la lecture.
        /// </summary>
        public override void ExecuteReader()
        {
            lock (this)
            {
                InnerList.Clear();
                _ListeModifiee = false;

                string TableNameAlias = _Patron.GetNameTable();
                if (_Patron.AliasTable.Length != 0)
                    TableNameAlias += " AS " + _Patron.AliasTable;

                string ChaineChamp = _Patron.BuildChampsSql(GetAliasTable());
                string ChaineJoin = "";
                int Occur = 1;
                foreach (ITClassWrite i in _Patron._ListClass)
                {
                    if (i is ITClassWrites)
                        continue;
                    ChaineChamp += i.SqlChamp();
                    ChaineJoin += i.SqlJoin(GetAliasTable(), _Patron.ListChamps[0].Name.ToLower(), ref Occur);
                }
                ChaineJoin = string.Format("{0} {1} ", TableNameAlias, _Patron.AddJoin) + ChaineJoin;

                IDbConnection Connection = GetConnection();
                TClassWrite.GetGeqo(Traitment, Connection);
                TClassWrite.SetGeqo(Traitment, Connection, Occur);

                string Chaine = "SELECT " + ChaineChamp.TrimEnd(new char[] { ' ', ',' })
                                    + " FROM " + ChaineJoin
                                    + " WHERE " + Conditions;
                if (AddOn != "")
                    Chaine += string.Format(" AND ({0})", AddOn);

                SQLDirectReader Reader = TClassWrite.CreeLecteur(Connection, Chaine, null, _Patron.ParametresJointure(), _Read_DatasTraitment);

                _TListSDs.Clear();
                Reader.Execute(Traitment);

                TClassWrite.RestaureGeqo(Traitment, Connection, Occur);

                for (int i = 0; i < _TListSDs.Count; i++)
                {
                    _TListSDs[i].Traitment = Traitment;
                    Traitment.CancelCheck();
                    _TListSDs[i].ExecuteReader();
                }

                _ListeNoInitial = new ArrayList(InnerList);
            }
        }

        private void _Read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.CancelCheck();
            HashTableClone ListeChampRequete = _Patron.GetListeChampRequete(SqlDataResult.Query.Query);

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Construction(SqlDataResult.DataReader, ListeChampRequete, _TListSDs);
            }
        }

        /// <summary>
        /// Un enregistrement lu : un nouvel objet T, décrit comme le patron (alias, jointure), le
        /// reçoit et rejoint la liste.
        /// </summary>
        public override void Construction(IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs)
        {
            T ClassWrite = (T)Activator.CreateInstance(typeof(T), true);
            ClassWrite.Traitment = Traitment;
            if (_Patron.AliasTable.Length != 0)
                ClassWrite.AliasTable = _Patron.AliasTable;
            ClassWrite.Jointure = _Patron.Jointure;
            ClassWrite.Construction(Reader, ListeChampRequete, ListSDs);
            InnerList.Add(ClassWrite);
        }

        #endregion

        #region Copies

        private TClassWrites<T> _NouvelleListe()
        {
            TClassWrites<T> Ret = (TClassWrites<T>)Activator.CreateInstance(GetType(), true);
            Ret.Conditions = Conditions;
            Ret.Traitment = Traitment;
            Ret.AliasTable = AliasTable;
            Ret.Jointure = Jointure;
            Ret.AddOn = AddOn;
            Ret.AddJoin = AddJoin;
            Ret._ListeModifiee = _ListeModifiee;
            return Ret;
        }

        public override object Clone()
        {
            TClassWrites<T> Ret = _NouvelleListe();
            foreach (T ClassWrite in this)
                Ret.InnerList.Add(ClassWrite.Clone());
            return Ret;
        }

        public override object CloneLecture()
        {
            TClassWrites<T> Ret = _NouvelleListe();
            foreach (T ClassWrite in this)
                Ret.InnerList.Add(ClassWrite.CloneLecture());
            return Ret;
        }

        public override object Clone(Hashtable Analyse)
        {
            if (Analyse.ContainsKey(this))
                return Analyse[this];
            TClassWrites<T> Ret = _NouvelleListe();
            Analyse[this] = Ret;
            foreach (T ClassWrite in this)
                Ret.InnerList.Add(ClassWrite.Clone(Analyse));
            return Ret;
        }

        public override int CompareTo(Hashtable Analyse, object obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override int CompareTo(object obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
