/*
 * Handles card selectors: per-selector settings with a rounding rule loaded on demand, and a
 * collection that splits gift selectors from article selectors, merges two sources and writes
 * itself. Writing first deletes initially listed rows that are no longer present, then queues each
 * remaining selector's instructions.
 */
using System;
using TemplateObjet.ParamsControl;
using DalvaFen;
using TemplateObjet.ParamsControl.TypeParametre;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    public class TSelecteurs : TClassWrites<TSelecteur>
    {
        /// <summary>
        /// Clones each gift selector, so edits to the result leave this list untouched.
        /// CloneArticle takes every other type, so together the two methods split the list.
        /// </summary>
        public TSelecteurs CloneCadeaux()
        {
            TSelecteurs sels = new TSelecteurs();
            foreach (TSelecteur sel in this)
                if (sel.Type == TypeSelecteur.Cadeaux)
                    sels.Add((TSelecteur)sel.Clone());
            return sels;
        }
        public TSelecteurs CloneArticle()
        {
            TSelecteurs sels = new TSelecteurs();
            foreach (TSelecteur sel in this)
                if (sel.Type != TypeSelecteur.Cadeaux)
                    sels.Add((TSelecteur)sel.Clone());
            return sels;
        }

        /// <summary>
        /// Clears first, then adds the items of both sources in order, as the same objects, not
        /// copies. Every item must be a TSelecteur or the cast throws. Passing this collection as a
        /// source would find it already empty.
        /// </summary>
        public void Implementation(TClassWrites ClassWrites1, TClassWrites ClassWrites2)
        {
            Clear();
            foreach (TSelecteur sel in ClassWrites1)
                Add(sel);
            foreach (TClassWrite classwrite in ClassWrites2)
                Add((TSelecteur)classwrite);
        }

        public override Instructions InstructionWrite()
        {
            Instructions x = new Instructions();
            TClassWrite ClassWrite;
            // Null means there is no initial list, so no deletes are queued.
            if (_ListeNoInitial != null)
            {
                foreach (Object Objet in _ListeNoInitial)
                {
                    ClassWrite = (TClassWrite)Objet;
                    // An initial row that RetClassWrite no longer finds by number gets a delete on
                    // this table, queued before any selector write.
                    if (RetClassWrite(ClassWrite.No_Interne) == null)
                    {
                        InstructionDelete Delete = new InstructionDelete(GetNameTable(), ClassWrite.No_Interne);
                        x.Add(Delete);
                    }
                }
            }
            foreach (TSelecteur Selecteur in this)
                x.Add(Selecteur.InstructionWrite());
            return x;
        }
    }

    public class TSelecteur : TClassWrite
    {
        // Requete pour les sélecteurs.
        public const string RFiltre = "SELECT m.code_modele, m.libelle, c.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, " +
            "a.no_article, {0}, a.no_critmod, a.no_libtaille " +
            " FROM article AS a" +
            " LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod)" +
            " LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille)" +
            " LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)" +
            " LEFT JOIN niveau1 AS n1 ON (c.no_niveau1 = n1.no_niveau1)" +
            " LEFT JOIN niveau2 AS n2 ON (c.no_niveau2 = n2.no_niveau2)" +
            " LEFT JOIN niveau3 AS n3 ON (c.no_niveau3 = n3.no_niveau3)" +
            " LEFT JOIN niveau4 AS n4 ON (c.no_niveau4 = n4.no_niveau4)";

        // Requet de controle à la création d'une cde.
        public const string ControleFiltre = "SELECT a.no_article, {0}, a.no_critmod, a.no_libtaille" +
            " FROM article AS a" +
            " LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod)" +
            " LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille)" +
            " LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)";

        internal string _I_No_Selecteur = "";

        internal string _C_No_TypeCarte;
        internal string _C_Libelle = "";
        /// <summary>
        /// Selector parameters kept as text.
        /// </summary>
        internal string _C_ParamSelecteur = "";
        /// <summary>
        /// XML text of the rounding rule, which GetArrondi parses.
        /// </summary>
        internal string _C_Arrondi = "";
        internal decimal _C_Donnee = 0;
        internal int _C_Type = 0;
        internal int _C_Quarantaine = 0;

        /// <summary>
        /// Cache for GetArrondi.
        /// </summary>
        private Arrondi _Arrondi = null;

        public string Arrondi { get { return _C_Arrondi; } set { if (_C_Arrondi != value) { _C_Arrondi = value; _Modifier = true; } } }
        /// <summary>
        /// Parses the Arrondi XML on first access and caches the result. Assigning Arrondi later
        /// leaves the cached rule in place.
        /// </summary>
        public Arrondi GetArrondi
        {
            get
            {
                if (_Arrondi == null)
                    _Arrondi = TemplateObjet.SerializableXml<Arrondi>.LoadFromXML(_C_Arrondi);
                return _Arrondi;
            }
        }
        public string No_TypeCarte { get { return _C_No_TypeCarte; } set { if (_C_No_TypeCarte != value) { _C_No_TypeCarte = value; _Modifier = true; } } }
        /// <summary>
        /// Lower-cased on assignment; a null value throws.
        /// </summary>
        public string Libelle { get { return _C_Libelle; } set { if (_C_Libelle != value.ToLower()) { _C_Libelle = value.ToLower(); _Modifier = true; } } }
        public string ParamSelecteur { get { return _C_ParamSelecteur; } set { if (_C_ParamSelecteur != value) { _C_ParamSelecteur = value; _Modifier = true; } } }
        public decimal Donnee { get { return _C_Donnee; } set { if (_C_Donnee != value) { _C_Donnee = value; _Modifier = true; } } }
        /// <summary>
        /// Stored as an int and cast to the enum on each read.
        /// </summary>
        public TypeSelecteur Type { get { return (TypeSelecteur)_C_Type; } set { if (_C_Type != (int)value) { _C_Type = (int)value; _Modifier = true; } } }
        public int Quarantaine { get { return _C_Quarantaine; } set { if (_C_Quarantaine != value) { _C_Quarantaine = value; _Modifier = true; } } }
    }
}
