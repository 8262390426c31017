using System;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using DalvaFen;
using RepGestionBase;
using RepMetier;
using RepMetier.Lecteur;
using TemplateObjet;

namespace RepMetier
{
    /// <summary>
    /// SQL table description: its field structure, alias and rights, plus the select column names
    /// used when reading rows.
    /// </summary>
    public class Comportement
    {
        [NonClone]
        internal Dictionary<string, TClassChampStruct> _ChampsStructure = null;

        internal string _ChampNo_Interne = "";
        internal string _NomNo_Interne = "";

        private List<string> _ListAliasChamps;
        private List<string> _ListChamps;

        /// <summary>
        /// Nom du champs retourner dans le select
        /// </summary>
        public string NomNo_Interne { get { return _NomNo_Interne; } }

        /// <summary>
        /// Retourne le champ Interne
        /// </summary>
        public string ChampNo_Interne { get { return _ChampNo_Interne; } }

        /// <summary>
        /// Aliast sql ainsin que le nom de la table par défaut
        /// </summary>
        public string Alias { get { return _Alias; } }

        /// <summary>
        /// Retourne le nom de la table SQL
        /// </summary>
        public string Table { get { return _Table; } }

        public TClassChampStruct this[string Index]
        {
            get
            {
                return _ChampsStructure[Index];
            }
        }

        /// <summary>
        /// Les droits sur la table
        /// </summary>
        public DalvaFen.TypeRW TypeRW = DalvaFen.TypeRW.LectureEcriture;

        internal string _Table = "";
        internal string _Alias = "";

        #region >> Contructeurs
        /// <summary>
        /// Crée une nouvelle structure de table SQL
        /// </summary>
        private Comportement()
        {
            // Uniquement pour les object templates
        }

        /// <summary>
        /// Crée une nouvelle structure de table SQL
        /// </summary>
        /// <param name="Table">Nom de la table sql</param>
        /// <param name="Alias">Alias du select</param>
        public Comportement(string Table, string Alias)
        {
            _SetTable(Table);
            _SetAlias(Alias);
        }

        #endregion


        private void _SetTable(string Table)
        {
                _Table = Table;

                // Without the general reference table, _ChampsStructure stays null and any member
                // that walks the fields throws.
                if (DalvaFen.ListeTable.TableRefGeneral != null)
                    _ChampsStructure = DalvaFen.ListeTable.TableRefGeneral.CloneChamp(Table);
        }

        private void _SetAlias(string Alias)
        {
                _Alias = Alias;
        }

        internal void FormatChampsLecture()
        {
            _ListAliasChamps = new List<string>();
            _ListChamps = new List<string>();

            foreach (var champ in _ChampsStructure.Values)
            {
                if ((champ.TypeChamp & TypeRW.Lecture) == TypeRW.Lecture)
                {
                    // Select columns are named alias_field. For example, alias "c" and field "nom"
                    // give "c_nom".
                    string aliasChamps = string.Format("{0}_{1}", _Alias, champ.Champ);
                    _ListAliasChamps.Add(aliasChamps);
                    _ListChamps.Add(champ.Champ);
                }
            }
            // The internal key column is expected as alias_no_table, for example "c_no_client".
            _ChampNo_Interne = string.Format("{0}_no_{1}", _Alias, _Table);
            _NomNo_Interne = string.Format("no_{0}", _Table);
        }

        /// <summary>
        /// Force le type de tout les champs enmode Lecture/Ecriture ou inconnu
        /// </summary>
        /// <param name="TypeRW"></param>
        public void ForceAll(TypeRW TypeRW)
        {
            foreach (TClassChampStruct value in _ChampsStructure.Values)
            {
                value.TypeChamp = TypeRW;
            }
        }

        /// <summary>
        /// Force le type des champs en passant en paramètre le type à utiliser
        /// </summary>
        /// <param name="TypeRW">Le type de droit à implémenter au champ</param>
        /// <param name="Champs">une liste de chaine de caractéres représentant le champ</param>
        public void Force(TypeRW TypeRW, params string[] Champs)
        {
            foreach (string champs in Champs)
            {
                try
                {
                    _ChampsStructure[champs].TypeChamp = TypeRW;
                }
                catch
                {
                    // Any failure, not only an unknown field, is reported as a missing field.
                    // Fields earlier in the list keep their new type.
                    throw new logger.UEG_Exception(16777379, LoadResources.LoadPack.StringFormat("Le champs {0} n'existe pas", champs));
                }
            }
        }

        /// <summary>
        /// Appends "alias.field AS alias_field, " for each readable field, always ending with a
        /// trailing comma that the caller must follow with another column. It also rebuilds the
        /// name lists that _Implementation relies on.
        /// </summary>
        internal void _AddChamp(StringBuilder Query)
        {
            _ListAliasChamps = new List<string>();
            _ListChamps = new List<string>();

            foreach (var champ in _ChampsStructure.Values)
            {
                if ((champ.TypeChamp & TypeRW.Lecture) == TypeRW.Lecture)
                {
                    string aliasChamps = string.Format("{0}_{1}", _Alias, champ.Champ);
                    Query.AppendFormat("{0}.{1} AS {2}, ", _Alias, champ.Champ, aliasChamps);
                    _ListAliasChamps.Add(aliasChamps);
                    _ListChamps.Add(champ.Champ);
                }
            }
        }

        /// <summary>
        /// Requires _AddChamp or FormatChampsLecture to have run first. DBNull is stored as null,
        /// and the row is then flagged as existing in the database.
        /// </summary>
        internal void _Implementation(IDataReader DataReader, ContexteDeLecture ContexteDeLecture, TClassTable ClassTable)
        {
            TableDonnee tableD = ClassTable._TableDonnee;
            for (int i = 0; i < _ListChamps.Count; i++)
            {
                object value = DataReader.GetValue(GetOrdinal(DataReader, ContexteDeLecture, _ListAliasChamps[i]));
                if (value != DBNull.Value)
                    tableD[_ListChamps[i]].Lecture = value;
                else
                    tableD[_ListChamps[i]].Lecture = null;
            }
            ClassTable._TableDonnee._ExistBase = true;
        }

        /// <summary>
        /// Si la chaine champ appartient bien à la classe SQL
        /// </summary>
        /// <param name="Champs"></param>
        /// <returns></returns>
        public bool IsChampExist(string Champs)
        {
            return _ChampsStructure.ContainsKey(Champs);
        }

        /// <summary>
        /// Ordinals are cached by name in the read context, so the cache is only valid for one
        /// result-set shape per context.
        /// </summary>
        public static int GetOrdinal(IDataReader DataReader, ContexteDeLecture ContexteDeLecture, string Nom)
        {
            if (ContexteDeLecture.DicOrdinal.ContainsKey(Nom))
                return ContexteDeLecture.DicOrdinal[Nom];

            int _Retour = 0;
            try
            {
                _Retour = DataReader.GetOrdinal(Nom);
            }
            catch (Exception ex)
            {
                throw new logger.UEG_Exception(ex, 16777379, string.Format("Field : {0}",Nom));
            }
            ContexteDeLecture.DicOrdinal.Add(Nom, _Retour);

            return _Retour;
        }

        private static Dictionary<Type, List<FieldInfo>> _DicFieldIClassTable = new Dictionary<Type, List<FieldInfo>>();
        private static Dictionary<Type, List<FieldInfo>> _DicFieldIClassTables = new Dictionary<Type, List<FieldInfo>>();
    }
}


namespace RepMetier.Lecteur
{
    /// <summary>
    /// Classe de données pour la repliquation
    /// </summary>
    internal class Lien
    {
        public readonly int Id = 0;
        public readonly string Champ = "";

        private Lien() { }
        public Lien(int Id, string Champ)
        {
            this.Id = Id;
            this.Champ = Champ;
        }
    }

    /// <summary>
    /// Dictionary that also keeps insertion order for access by index. Add and Clear hide the base
    /// members, so calls made through a Dictionary reference bypass _List and the two get out of
    /// step.
    /// </summary>
    internal class DicInfoLecture : Dictionary<string, InfoLecture>
    {
        private List<InfoLecture> _List = new List<InfoLecture>();

        public InfoLecture this[int Index] { get { return _List[Index]; } }

        public void Add(string Key, InfoLecture InfoLecture)
        {
            base.Add(Key, InfoLecture);
            _List.Add(InfoLecture);
        }

        public void Clear()
        {
            base.Clear();
            _List.Clear();
        }
    }
}
