namespace Ventes
{
    using System;
    using System.Collections.Generic;
    using GestionBase.ClassWrite;
    using RepGestionSQL;

    /// <summary>
    /// Source des débits de la fenêtre de caisse (IFenetreVente.DataReport) : les connexions
    /// (Link) et la caisse dont elle lit les débits.
    /// </summary>
    public class SData
    {
        public readonly SDataLink Link;

        public SData(ISqlConnectionsPool Pool, string No_Magasin, int Caisse, DateTime Date_Vte)
        {
            Link = new SDataLink(Pool, No_Magasin, Caisse, Date_Vte);
        }
    }

    /// <summary>Connexions et caisse (magasin, numéro, jour) d'une SData.</summary>
    public class SDataLink
    {
        public readonly ISqlConnectionsPool Pool;
        public readonly string No_Magasin;
        public readonly int Caisse;
        public readonly DateTime Date_Vte;

        public SDataLink(ISqlConnectionsPool Pool, string No_Magasin, int Caisse, DateTime Date_Vte)
        {
            this.Pool = Pool;
            this.No_Magasin = No_Magasin;
            this.Caisse = Caisse;
            this.Date_Vte = Date_Vte;
        }
    }

    /// <summary>Caisse (entvte) : le type des requêtes portant sur toute la caisse.</summary>
    public class TCaisse
    {
    }

    /// <summary>
    /// Lien de lecture des débits d'une caisse : requêtes d'agrégat (ExecuteScalar) et débits
    /// lus par BaseSql.Execute.
    /// </summary>
    public abstract class VReportLink : IDisposable
    {
        public readonly SDataLink Link;
        protected readonly bool _ReadOnly;

        protected VReportLink(SDataLink Link, bool ReadOnly)
        {
            this.Link = Link;
            _ReadOnly = ReadOnly;
        }

        /// <summary>
        /// Agrégat Fonction (Max, Min, Count, Sum) de la colonne Champ des débits de la caisse du
        /// lien, entre Min et Max quand ils sont donnés.
        /// </summary>
        public static R ExecuteScalar<R>(VReportLink Link, string Fonction, object Min, object Max, string Champ)
        {
            string Colonne = "l." + Champ.ToLower();
            string Sql = string.Format("SELECT COALESCE({0}({1}), 0) FROM ligvte AS l LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                "WHERE e.no_magasin = CAST(@mag AS int8) AND e.caisse = @caisse", Fonction.ToUpper(), Colonne);
            if (Min != null) Sql += " AND " + Colonne + " >= @min";
            if (Max != null) Sql += " AND " + Colonne + " <= @max";
            SQLDirectReader Reader = new SQLDirectReader(Link.Link.Pool);
            R Valeur = default(R);
            Reader.RawTraitement += delegate(SQLDirectReader Source)
            {
                using (System.Data.IDbCommand Cmd = Source.SQLConnection.CreateCommand())
                {
                    Cmd.CommandText = Sql;
                    Param(Cmd, "@mag", Link.Link.No_Magasin);
                    Param(Cmd, "@caisse", Link.Link.Caisse);
                    if (Min != null) Param(Cmd, "@min", Min);
                    if (Max != null) Param(Cmd, "@max", Max);
                    Valeur = (R)Convert.ChangeType(Cmd.ExecuteScalar(), typeof(R));
                }
            };
            Reader.Execute((TemplateObjet.ProgressTraitment)null);
            Link.Dispose();
            return Valeur;
        }

        internal static void Param(System.Data.IDbCommand Cmd, string Nom, object Valeur)
        {
            System.Data.IDbDataParameter P = Cmd.CreateParameter();
            P.ParameterName = Nom;
            P.Value = Valeur;
            Cmd.Parameters.Add(P);
        }

        public virtual void Close()
        {
        }

        public virtual void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// Les débits T lus, parcourus un à un : Report est le débit courant.
    /// </summary>
    public class VReportLink<T> : VReportLink where T : class
    {
        internal readonly List<T> _Lignes = new List<T>();
        private int _Position = -1;

        public VReportLink(SDataLink Link, bool ReadOnly) : base(Link, ReadOnly)
        {
        }

        public int Count { get { return _Lignes.Count; } }

        public T Report { get { return (_Position >= 0 && _Position < _Lignes.Count) ? _Lignes[_Position] : null; } }

        public void First()
        {
            _Position = _Lignes.Count > 0 ? 0 : -1;
        }

        public void Suivant()
        {
            if (_Position >= 0) _Position++;
        }

        public void Clear()
        {
            _Lignes.Clear();
            _Position = -1;
        }
    }

    /// <summary>
    /// Lecture des débits d'une caisse dans un lien.
    /// </summary>
    public static class BaseSql
    {
        /// <summary>
        /// Lit dans Link les débits de sa caisse dont le numéro (n_debit) est entre Min et Max,
        /// écrits jusqu'à la marque Stamp.
        /// </summary>
        public static void Execute(VReportLink<TLigVte> Link, object Filtre, long Min, long Max, object Tri, long Stamp)
        {
            SQLDirectReader Reader = new SQLDirectReader(Link.Link.Pool);
            Reader.RawTraitement += delegate(SQLDirectReader Source)
            {
                List<string> Nos = new List<string>();
                using (System.Data.IDbCommand Cmd = Source.SQLConnection.CreateCommand())
                {
                    Cmd.CommandText = "SELECT CAST(l.no_ligvte AS text) FROM ligvte AS l LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                        "WHERE e.no_magasin = CAST(@mag AS int8) AND e.caisse = @caisse AND e.date_vte = @jour AND (l.n_debit >> 14) BETWEEN @min AND @max ORDER BY l.n_debit";
                    VReportLink.Param(Cmd, "@mag", Link.Link.No_Magasin);
                    VReportLink.Param(Cmd, "@caisse", Link.Link.Caisse);
                    VReportLink.Param(Cmd, "@jour", Link.Link.Date_Vte.Date);
                    VReportLink.Param(Cmd, "@min", Min);
                    VReportLink.Param(Cmd, "@max", Max);
                    using (System.Data.IDataReader R = Cmd.ExecuteReader())
                        while (R.Read()) Nos.Add(R.GetString(0));
                }
                foreach (string No in Nos)
                {
                    // Un débit repris est réécrit avec la mise à jour du stock des réglages, comme à la caisse
                    TLigVte LigVte = TLigVte.CreateOnLigVte(No, "", new TLigVte.TInfoEntete(Link.Link.Date_Vte, Link.Link.No_Magasin, Link.Link.Caisse, 0, ""),
                        OVentes._OptionMaj(), Source);
                    // Un débit relu pour être repris est réécrit avec l'état de ses détails.
                    LigVte.ModificationDebit = true;
                    Link._Lignes.Add(LigVte);
                }
            };
            Reader.Execute((TemplateObjet.ProgressTraitment)null);
        }
    }

    /// <summary>Base de la caisse.</summary>
    public static class Base
    {
        /// <summary>Marque de lecture : tous les débits écrits jusqu'ici.</summary>
        public static long GetMaxStamp()
        {
            return long.MaxValue;
        }
    }
}
