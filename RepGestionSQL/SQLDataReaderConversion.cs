using System;
using System.Data;
using System.Globalization;

namespace RepGestionSQL
{
    /// <summary>
    /// Lecteur remis aux traitements par SQLReaderResult : il garde les conversions de l'ancien
    /// fournisseur que le code attend. GetString d'une valeur non texte (int8, numeric, date...)
    /// rend son ToString (un tableau, sa forme texte du serveur), GetString d'un NULL rend null,
    /// GetBoolean d'un entier rend vrai quand il est non nul, GetInt32 et GetDecimal convertissent
    /// un texte ou un autre type numérique, GetInt32 et GetDecimal d'un NULL rendent 0, GetDateTime
    /// d'un NULL DateTime.MinValue et d'un texte le relit en date. Tout le reste passe tel quel au
    /// lecteur du fournisseur.
    /// </summary>
    public class SQLDataReaderConversion : IDataReader
    {
        readonly IDataReader _Reader;

        public SQLDataReaderConversion(IDataReader Reader)
        {
            _Reader = Reader;
        }

        public string GetString(int i)
        {
            object Valeur = _Reader.GetValue(i);
            if (Valeur == null || Valeur is DBNull) return null;
            Array Liste = Valeur as Array;
            if (Liste != null && !(Valeur is byte[]))
            {
                // Forme texte du serveur : int2vector et oidvector "2 3", les autres tableaux "{2,3}"
                string[] Elements = new string[Liste.Length];
                for (int n = 0; n < Elements.Length; n++)
                    Elements[n] = Convert.ToString(Liste.GetValue(n), CultureInfo.InvariantCulture);
                if (_Reader.GetDataTypeName(i).EndsWith("vector")) return string.Join(" ", Elements);
                return "{" + string.Join(",", Elements) + "}";
            }
            // Comme l'ancien fournisseur : ToString de la valeur, dans la culture courante (une date
            // relue par StringSQL.FromSQLDateTime, un booléen "True" relu par Convert.ToBoolean)
            return Valeur as string ?? Convert.ToString(Valeur);
        }

        public bool GetBoolean(int i)
        {
            object Valeur = _Reader.GetValue(i);
            return Valeur as bool? ?? Convert.ToBoolean(Valeur, CultureInfo.InvariantCulture);
        }

        public object this[int i] { get { return _Reader[i]; } }
        public object this[string name] { get { return _Reader[name]; } }
        public int Depth { get { return _Reader.Depth; } }
        public bool IsClosed { get { return _Reader.IsClosed; } }
        public int RecordsAffected { get { return _Reader.RecordsAffected; } }
        public int FieldCount { get { return _Reader.FieldCount; } }
        public void Close() { _Reader.Close(); }
        public void Dispose() { _Reader.Dispose(); }
        public DataTable GetSchemaTable() { return _Reader.GetSchemaTable(); }
        public bool NextResult() { return _Reader.NextResult(); }
        public bool Read() { return _Reader.Read(); }
        public byte GetByte(int i) { return _Reader.GetByte(i); }
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) { return _Reader.GetBytes(i, fieldOffset, buffer, bufferoffset, length); }
        public char GetChar(int i) { return _Reader.GetChar(i); }
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length) { return _Reader.GetChars(i, fieldoffset, buffer, bufferoffset, length); }
        public IDataReader GetData(int i) { return _Reader.GetData(i); }
        public string GetDataTypeName(int i) { return _Reader.GetDataTypeName(i); }
        public DateTime GetDateTime(int i)
        {
            // Comme l'ancien fournisseur : un NULL rend DateTime.MinValue, la date absente du code (le
            // brouillard de caisse lit ainsi modreg.date_dif, que seuls les règlements différés portent) ;
            // une date lue en texte (UPPER(timestamp) du schéma, LogWriter.Read) est relue en date.
            object Valeur = _Reader.GetValue(i);
            if (Valeur is DBNull) return DateTime.MinValue;
            string Texte = Valeur as string;
            return Texte != null ? DateTime.Parse(Texte, CultureInfo.InvariantCulture) : _Reader.GetDateTime(i);
        }
        public decimal GetDecimal(int i)
        {
            // Un entier (int4, int8) est lu en décimal comme par l'ancien fournisseur, un NULL rend 0
            // comme GetInt32 (la feuille de journée lit ainsi un débit sans règlement, une journée sans fond de caisse).
            object Valeur = _Reader.GetValue(i);
            if (Valeur is DBNull) return 0;
            return Valeur as decimal? ?? Convert.ToDecimal(Valeur, CultureInfo.InvariantCulture);
        }
        public double GetDouble(int i) { return _Reader.GetDouble(i); }
        public Type GetFieldType(int i) { return _Reader.GetFieldType(i); }
        public float GetFloat(int i) { return _Reader.GetFloat(i); }
        public Guid GetGuid(int i) { return _Reader.GetGuid(i); }
        public short GetInt16(int i) { return _Reader.GetInt16(i); }
        public int GetInt32(int i)
        {
            // Comme l'ancien fournisseur : un texte du serveur (SHOW geqo_threshold) ou un autre
            // entier est converti, un NULL rend 0 (ManagePrioMag.LoadAllMags lit ainsi les
            // priorités d'un magasin que le profil n'a pas encore classé).
            object Valeur = _Reader.GetValue(i);
            if (Valeur is DBNull) return 0;
            return Valeur as int? ?? Convert.ToInt32(Valeur, CultureInfo.InvariantCulture);
        }
        public long GetInt64(int i) { return _Reader.GetInt64(i); }
        public string GetName(int i) { return _Reader.GetName(i); }
        public int GetOrdinal(string name) { return _Reader.GetOrdinal(name); }
        public object GetValue(int i) { return _Reader.GetValue(i); }
        public int GetValues(object[] values) { return _Reader.GetValues(values); }
        public bool IsDBNull(int i) { return _Reader.IsDBNull(i); }
    }
}
