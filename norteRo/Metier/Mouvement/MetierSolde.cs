/*
 * Manages a plan of successive price reductions. A header row holds the number of reductions, the
 * length of each period, the date range and a rounding rule. Each store has a row with a start
 * date, an end date and intermediate dates computed from the period lengths. Each article has a
 * price row with up to six reduced prices and matching percentages. Stores are read first
 * (LoadMagasins, through the factories), then a model is loaded with LoadModele or LoadCritMod.
 * The model's price rows are linked under the active stores, and GetPrix groups them into editable
 * SoldePrix views. The Sauvegarde overloads work one criterion at a time inside one transaction
 * while holding MutexRead.
 */
namespace norteRo.Metier.Mouvement
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using DalvaFen;
    using RepGestionBase;
    using RepMetier;
    using RepGestionSQL;
    using Filters;
    using TemplateObjet;
    using TemplateObjet.API;
    using TemplateObjet.ParamsControl;
    using logger;
    using TemplateObjet.ParamsControl.TypeParametre;
    using LoadResources;
    using RepGestionBase.Replication;
    using DalvaFen.Constantes;
    using ParamsControl = TemplateObjet.ParamsControl;

    public partial class MetierSolde : CMetier, IOptionOArondi
    {
        /// <summary>
        /// Raised by the after-load handler and by SetSoldeEnteteNDemarque when the count actually
        /// changes, so that period-dependent views can be rebuilt.
        /// </summary>
        public event EventHandler EvChangedNDemarque;
        /// <summary>
        /// Raised at the end of _LoadPartiel once a new model is installed, and by ClearModele
        /// after the model is dropped.
        /// </summary>
        public event EventHandler EvChangedModele;
        /// <summary>
        /// Holds no value of its own: Valeur reads and writes the header field "periode"+NPeriode
        /// through the owner, so it always reflects the current row. Writes are validated to the
        /// range 1..5 and trigger a recomputation of every store's dates.
        /// </summary>
        public class Periode : MetierData
        {
            private int _NPeriode = 0;
            public int NPeriode {
                get {
                    return _NPeriode;
                }
            }
            private MetierSolde _MetierSolde = null;
            public int Valeur {
                get {
                    return _MetierSolde.GetSoldeEntetePeriode(_NPeriode);
                }
                set {
                    _MetierSolde.SetSoldeEntetePeriode(_NPeriode, value);
                }
            }
            /// <summary>
            /// Only GetPeriodes builds these, with NPeriode running from 1 to ndemarque-1.
            /// </summary>
            internal Periode(int NPeriode, MetierSolde MetierSolde)
            {
                _NPeriode = NPeriode;
                _MetierSolde = MetierSolde;
            }
        }

        /// <summary>
        /// One entry per store returned by LoadMagasins. Nom holds four query columns in order:
        /// code_magasin, nom, ville and t_nomsociete. SoldeMagasin stays null until the store is
        /// linked to a row under the header, either by the after-load handler or by AddMagasin.
        /// ActifPlan decides whether the store takes part in the plan.
        /// </summary>
        public class InfoMagasin : MetierData
        {
            public object[] Nom = null;
            public long No_Monnaies = 0;
            public bool ActifPlan = false;
            public string Symbole = "";
            public TClassTable SoldeMagasin = null;
        }

        /// <summary>
        /// The date getters read the store row directly and return DateTime.MinValue when a field
        /// is null; ListCheckData treats that value as a missing date. Only Date1 and DateFin have
        /// setters. Both go through the owner so that start/end ordering is enforced and
        /// Date2..Date6 are recomputed by _ReCalCulDate.
        /// </summary>
        public class SoldeMagasin : MetierData
        {
            public DateTime Date1 {
                get {
                    DateTime da = DateTime.MinValue;

                    if (_InfoMagasin.SoldeMagasin["date1"] != null)
                        da = (DateTime)_InfoMagasin.SoldeMagasin["date1"];

                    return da;
                }
                set {
                    _MetierSolde.SetSoldeMagasinDateDebut(this.MagicMagasin, value);
                }
            }
            public DateTime Date2 {
                get {
                    DateTime da = DateTime.MinValue;

                    if (_InfoMagasin.SoldeMagasin["date2"] != null)
                        da = (DateTime)_InfoMagasin.SoldeMagasin["date2"];

                    return da;
                }
            }
            public DateTime Date3 {
                get {
                    DateTime da = DateTime.MinValue;

                    if (_InfoMagasin.SoldeMagasin["date3"] != null)
                        da = (DateTime)_InfoMagasin.SoldeMagasin["date3"];

                    return da;
                }
            }
            public DateTime Date4 {
                get {
                    DateTime da = DateTime.MinValue;

                    if (_InfoMagasin.SoldeMagasin["date4"] != null)
                        da = (DateTime)_InfoMagasin.SoldeMagasin["date4"];

                    return da;
                }
            }
            public DateTime Date5 {
                get {
                    DateTime da = DateTime.MinValue;

                    if (_InfoMagasin.SoldeMagasin["date5"] != null)
                        da = (DateTime)_InfoMagasin.SoldeMagasin["date5"];

                    return da;
                }
            }
            public DateTime Date6 {
                get {
                    DateTime da = DateTime.MinValue;

                    if (_InfoMagasin.SoldeMagasin["date6"] != null)
                        da = (DateTime)_InfoMagasin.SoldeMagasin["date6"];

                    return da;
                }
            }

            public DateTime DateFin {
                get {
                    DateTime da = DateTime.MinValue;

                    if (_InfoMagasin.SoldeMagasin["date_fin"] != null)
                        da = (DateTime)_InfoMagasin.SoldeMagasin["date_fin"];

                    return da;
                }
                set {
                    _MetierSolde.SetSoldeMagasinDateFin(this.MagicMagasin, value);
                }
            }
            public object[] NomMagasin {
                get {
                    return _InfoMagasin.Nom;
                }
            }
            public MagicNumber MagicMagasin {
                get {
                    return _InfoMagasin.SoldeMagasin.MagicNumber;
                }
            }
            /// <summary>
            /// The write goes through SetMagasinCheck, which forces the value to true when at most
            /// one store row is registered. The last store therefore cannot be deselected.
            /// </summary>
            public bool SelectMagain {
                get {
                    return _InfoMagasin.ActifPlan;
                }
                set {
                    _MetierSolde.SetMagasinCheck(_InfoMagasin.SoldeMagasin.MagicNumber, value);
                }
            }
            private InfoMagasin _InfoMagasin = null;
            public InfoMagasin InfoMagasin {
                get {
                    return _InfoMagasin;
                }
            }
            private MetierSolde _MetierSolde = null;
            /// <summary>
            /// GetMagasins builds these views right after AddMagasin, so the wrapped InfoMagasin
            /// has a row at that point. The before-save handler can later set that row back to null
            /// for an unselected, never-saved store, after which the date getters would dereference
            /// null.
            /// </summary>
            internal SoldeMagasin(InfoMagasin InfoMagasin, MetierSolde MetierSolde)
            {
                _InfoMagasin = InfoMagasin;
                _MetierSolde = MetierSolde;
            }
        }

        /// <summary>
        /// One display row for a group of articles built by GetPrix. The constructor computes the
        /// text summaries once: level labels, sizes, store names, currency symbol and Pv.
        /// Pvs1..Pvs6 and P1..P6 stay live. Their getters read the first price row in ListMagic,
        /// and their setters write to every row with Intelligent true, so the value also flows into
        /// later periods.
        /// </summary>
        public class SoldePrix : MetierData
        {
            private MetierSolde._DonneeSolde _DonneeSolde = null;
            private MetierSolde _MetierSolde = null;
            /// <summary>
            /// Magic numbers of the article-side soldeprix rows, one per article in the group, in
            /// the order of _DonneeSolde.ListArticle.
            /// </summary>
            private List<MagicNumber> ListMagic = new List<MagicNumber>();
            private readonly string _Niveau1 = "";
            public string Niveau1 {
                get {
                    return _Niveau1;
                }
            }
            private readonly string _Niveau2 = "";
            public string Niveau2 {
                get {
                    return _Niveau2;
                }
            }
            private readonly string _Niveau3 = "";
            public string Niveau3 {
                get {
                    return _Niveau3;
                }
            }
            private readonly string _Niveau4 = "";
            public string Niveau4 {
                get {
                    return _Niveau4;
                }
            }
            private readonly string _Symbole = "";
            public string Symbole {
                get {
                    return _Symbole;
                }
            }
            /// <summary>
            /// Starts at int.MaxValue and ends as the smallest size ordre among the articles. It
            /// becomes 0 as soon as one article belongs to a criterion whose pm flag is false. With
            /// no articles it stays int.MaxValue.
            /// </summary>
            private readonly int _MinOrdre = int.MaxValue;
            private readonly string _Taille = "";
            public string Taille {
                get {
                    return _Taille;
                }
            }
            public int Ordre {
                get {
                    return _MinOrdre;
                }
            }

            private readonly string _Magasin = "";
            public string NomMagasin {
                get {
                    return _Magasin;
                }
            }

            /// <summary>
            /// Overwritten by each article in the constructor, so it keeps the pva of the last one.
            /// In grouped mode every article of a group has the same pva, because the grouping key
            /// starts with it.
            /// </summary>
            private readonly decimal _Pv = 0;
            public decimal Pv {
                get {
                    return _Pv;
                }
            }
            /// <summary>
            /// Like every Pvs/P getter, this reads only the first row of ListMagic, while the
            /// setter writes all of them with cascading to later periods enabled.
            /// </summary>
            public decimal Pvs1 {
                get {
                    return _MetierSolde.GetSoldePrixPVSX(ListMagic, 1);
                } 
                set {
                    _MetierSolde.SetSoldePrixPVSX(ListMagic, 1, value, true);
                }
            }
            public decimal Pvs2 {
                get {
                    return _MetierSolde.GetSoldePrixPVSX(ListMagic, 2);
                }
                set {
                    _MetierSolde.SetSoldePrixPVSX(ListMagic, 2, value, true);
                }
            }
            public decimal Pvs3 {
                get {
                    return _MetierSolde.GetSoldePrixPVSX(ListMagic, 3);
                }
                set {
                    _MetierSolde.SetSoldePrixPVSX(ListMagic, 3, value, true);
                }
            }
            public decimal Pvs4 {
                get {
                    return _MetierSolde.GetSoldePrixPVSX(ListMagic, 4);
                }
                set {
                    _MetierSolde.SetSoldePrixPVSX(ListMagic, 4, value, true);
                }
            }
            public decimal Pvs5 {
                get {
                    return _MetierSolde.GetSoldePrixPVSX(ListMagic, 5);
                }
                set {
                    _MetierSolde.SetSoldePrixPVSX(ListMagic, 5, value, true);
                }
            }
            public decimal Pvs6 {
                get {
                    return _MetierSolde.GetSoldePrixPVSX(ListMagic, 6);
                }
                set {
                    _MetierSolde.SetSoldePrixPVSX(ListMagic, 6, value, true);
                }
            }
            /// <summary>
            /// P values are the reduction as a fraction of pva. Setting one recomputes the matching
            /// reduced price with the plan's rounding rule in SetSoldePrixPX.
            /// </summary>
            public decimal P1 {
                get {
                    return _MetierSolde.GetSoldePrixPX(ListMagic, 1);
                }
                set {
                    _MetierSolde.SetSoldePrixPX(ListMagic, 1, value, true);
                }
            }
            public decimal P2 {
                get {
                    return _MetierSolde.GetSoldePrixPX(ListMagic, 2);
                }
                set {
                    _MetierSolde.SetSoldePrixPX(ListMagic, 2, value, true);

                }
            }
            public decimal P3 {
                get {
                    return _MetierSolde.GetSoldePrixPX(ListMagic, 3);
                }
                set {
                    _MetierSolde.SetSoldePrixPX(ListMagic, 3, value, true);
                }
            }
            public decimal P4 {
                get {
                    return _MetierSolde.GetSoldePrixPX(ListMagic, 4);
                }
                set {
                    _MetierSolde.SetSoldePrixPX(ListMagic, 4, value, true);
                }
            }
            public decimal P5 {
                get {
                    return _MetierSolde.GetSoldePrixPX(ListMagic, 5);
                }
                set {
                    _MetierSolde.SetSoldePrixPX(ListMagic, 5, value, true);
                }
            }
            public decimal P6 {
                get {
                    return _MetierSolde.GetSoldePrixPX(ListMagic, 6);
                }
                set {
                    _MetierSolde.SetSoldePrixPX(ListMagic, 6, value, true);
                }
            }
            /// <summary>
            /// Builds all summaries in two passes. The first pass over the distinct criteria
            /// collects the level labels and the criteria without per-size pricing. The second pass
            /// over the articles collects sizes, stores, pva and price-row magic numbers.
            /// </summary>
            internal SoldePrix(MetierSolde._DonneeSolde DonneeSolde, MetierSolde MetierSolde, IParamsValues ParamsValues)
            {
                _DonneeSolde = DonneeSolde;
                _MetierSolde = MetierSolde;
                HashSet<string> paru1 = new HashSet<string>();
                HashSet<string> paru2 = new HashSet<string>();
                HashSet<string> paru3 = new HashSet<string>();
                HashSet<string> paru4 = new HashSet<string>();

                // Criteria whose pm flag is false. Their articles are summarised as a single
                // translated "Prix unique" entry instead of listing each size.
                HashSet<long> HashCritForceTaille = new HashSet<long>();
                foreach (TClassTable m in _DonneeSolde.HashCritmod)
                {
                    // Labels pass through FormatString.StylePrenom before being collected, so
                    // duplicates are detected on the formatted text.
                    string libNiveau = FormatString.StylePrenom((string)m.GetTable("niveau1")["libelle"]);
                    string libNiveau2 = FormatString.StylePrenom((string)m.GetTable("niveau2")["libelle"]);
                    string libNiveau3 = FormatString.StylePrenom((string)m.GetTable("niveau3")["libelle"]);
                    string libNiveau4 = FormatString.StylePrenom((string)m.GetTable("niveau4")["libelle"]);

                    if (!paru1.Contains(libNiveau))
                        paru1.Add(libNiveau);

                    if (!paru2.Contains(libNiveau2))
                        paru2.Add(libNiveau2);

                    if (!paru3.Contains(libNiveau3))
                        paru3.Add(libNiveau3);

                    if (!paru4.Contains(libNiveau4))
                        paru4.Add(libNiveau4);

                    if (!(bool)m["pm"])
                        HashCritForceTaille.Add((long)m["no_critmod"]);
                }

                // Each level becomes a sorted, comma-separated list in which an empty label is
                // shown as the translated "Défaut".
                _Niveau1 = _FormatHash(paru1);
                _Niveau2 = _FormatHash(paru2);
                _Niveau3 = _FormatHash(paru3);
                _Niveau4 = _FormatHash(paru4);

                // Keyed by the size's ordre so that sizes are listed in their configured order
                // rather than alphabetically. Key 0 holds "Prix unique". For example, a
                // single-price article plus sizes S (ordre 2) and M (ordre 3) gives "Prix unique,
                // S, M". A real size with ordre 0 shares key 0, and whichever comes first keeps
                // its label.
                Dictionary<int, string> dicTaille = new Dictionary<int, string>();
                HashSet<long> HashMagasin = new HashSet<long>();
                foreach (TClassTable m in _DonneeSolde.ListArticle)
                {
                    TClassTable tab = m.GetTable("libtaille");

                    if (HashCritForceTaille.Contains((long)m["no_critmod"]))
                    {
                        _MinOrdre = 0;
                        if (!dicTaille.ContainsKey(0))
                            dicTaille.Add(0, LoadPack.Translate("Prix unique"));

                    }
                    else
                    {
                        int ordre = (int)tab["ordre"];
                        if (_MinOrdre > ordre)
                            _MinOrdre = ordre;
                        if (!dicTaille.ContainsKey(ordre))
                            dicTaille.Add(ordre, ((string)tab["libelle"]).ToUpper());
                    }

                    long Magasin = (long)m["no_magasin"];
                    if (!HashMagasin.Contains(Magasin))
                        HashMagasin.Add(Magasin);

                    _Pv = (decimal)m["pva"];
                    // Each article contributes its own price row, so the Pvs/P setters update
                    // every article of the group.
                    ListMagic.Add(m.GetTable("soldeprix").MagicNumber);
                }

                List<int> SortedKey = new List<int>();
                SortedKey.AddRange(dicTaille.Keys);
                SortedKey.Sort();

                List<string> listTaille = new List<string>();
                foreach (int key in SortedKey)
                    listTaille.Add(dicTaille[key]);

                _Taille = _Format(listTaille);

                // Store names are formatted by ProcedureFormatage.PMagasin from the four Nom
                // values and deduplicated. _Symbole is left with the symbol of the last store
                // enumerated.
                HashSet<string> HashMag = new HashSet<string>();
                foreach (long mag in HashMagasin)
                {
                    // The articles come from _ModeleEnCours, which _LoadPartiel reads with an
                    // article clause restricted to stores in _DicNomMagasins, so the indexer finds
                    // each store.
                    InfoMagasin im = MetierSolde._DicNomMagasins[mag];
                    _Symbole = im.Symbole;
                    string nom = ProcedureFormatage.PMagasin(ParamsValues, im.Nom);
                    if (!HashMag.Contains(nom))
                        HashMag.Add(nom);
                }

                _Magasin = _FormatHash(HashMag);
            }

            /// <summary>
            /// Copies the set to a list and sorts it with the default string comparison, because
            /// HashSet enumeration order is not defined.
            /// </summary>
            private string _FormatHash(HashSet<string> Hash)
            {
                List<string> list = new List<string>();
                list.AddRange(Hash);
                list.Sort();
                return _Format(list);
            }

            /// <summary>
            /// Joins with ", " and replaces each empty string with the translated "Défaut". An
            /// empty list returns an empty string.
            /// </summary>
            private string _Format(List<string> List)
            {
                bool Vir = false;
                StringBuilder sb = new StringBuilder();
                foreach (string s in List)
                {
                    if (Vir)
                        sb.Append(", ");

                    if (s != "")
                        sb.Append(s);
                    else
                    {
                        sb.Append(LoadPack.Translate("Défaut"));
                    }

                    Vir = true;
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Grouping bucket filled by GetPrix and by the store-completion Sauvegarde. It holds the
        /// model, the distinct criteria and every article that fell under one key.
        /// </summary>
        internal class _DonneeSolde
        {
            public TClassTable Modele = null;
            public HashSet<TClassTable> HashCritmod = new HashSet<TClassTable>();
            public List<TClassTable> ListArticle = new List<TClassTable>();
        }

        #region Reférences

        /// <summary>
        /// Describes the header table. On construction it attaches the collection of store rows and
        /// forces quarantaine and t_ipsrev to reading. It then assigns through SetLecture the
        /// values ndemarque 1, empty libelle and code, promotion false, magasin, internet and
        /// alldate true, and periode1..periode6 equal to 0.
        /// </summary>
        private class Ref_SoldeEntete : TRefTable
        {
            public Ref_SoldeEntete()
                : base("soldeentete")
            {
                EvConstruction += (sender, e) => {
                    new TClassTables(e.Parent, new Ref_SoldeMagasin());
                    e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                    e.Parent.Comportement.Force(TypeRW.Lecture, "t_ipsrev");
                    e.Parent.SetLecture("ndemarque", 1);
                    e.Parent.SetLecture("libelle", "");
                    e.Parent.SetLecture("code", "");
                    e.Parent.SetLecture("promotion", false);
                    e.Parent.SetLecture("magasin", true);
                    e.Parent.SetLecture("internet", true);
                    e.Parent.SetLecture("ndemarque", 1);
                    e.Parent.SetLecture("alldate", true);
                    for (int i = 1; i <= 6; i++)
                        e.Parent.SetLecture("periode" + i, 0);
                };
            }
        }

        /// <summary>
        /// Store rows own a collection of price rows opened for writing. These are the rows
        /// _GetFiltreMagasin clears and _LoadPartiel refills.
        /// </summary>
        private class Ref_SoldeMagasin : TRefTable
        {
            public Ref_SoldeMagasin()
                : base("soldemagasin")
            {
                EvConstruction += (sender, e) => {
                    new TClassTables(e.Parent, new Ref_SoldePrix(TypeRW.Ecriture));
                    e.Parent.Comportement.Force(TypeRW.Lecture, "t_ipsrev");
                };
            }
        }

        /// <summary>
        /// The same price table is used on two sides. Under a store row it is opened with Ecriture,
        /// and under an article (Ref_Article) with Lecture. _LoadPartiel links one to the other.
        /// </summary>
        private class Ref_SoldePrix : TRefTable
        {
            public Ref_SoldePrix(TypeRW TypeRW) : base("soldeprix")
            {
                this.TypeRW = TypeRW;
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.Force(TypeRW.Lecture, "t_ipsrev");
                };
            }
        }

        /// <summary>
        /// Forces every article column to reading, then names the columns this class reads:
        /// no_article, no_critmod, no_libtaille, no_magasin and pva. Each article carries one price
        /// row and one size label.
        /// </summary>
        private class Ref_Article : TRefTable
        {
            public Ref_Article()
                : base("article")
            {
                this.TypeRW = DalvaFen.TypeRW.Lecture;
                EvConstruction += (sender, e) => {
                    new TClassTable(e.Parent, new Ref_SoldePrix(TypeRW.Lecture));
                    new TClassTable(e.Parent, new Ref_LibTaille());
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.Lecture, "no_article", "no_critmod", "no_libtaille", "no_magasin", "pva");
                };
            }
        }

        private class Ref_LibTaille : TRefTable
        {
            public Ref_LibTaille()
                : base("libtaille")
            {
                this.TypeRW = DalvaFen.TypeRW.Lecture;
                EvConstruction += (sender, e) =>
                {
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.Lecture, "no_libtaille", "libelle","ordre");
                };
            }
        }

        /// <summary>
        /// Each criterion owns its articles and four level labels. Its pm flag decides whether
        /// prices are handled per size or once for all sizes.
        /// </summary>
        private class Ref_Critmod : TRefTable
        {
            public Ref_Critmod()
                : base("critmod")
            {
                this.TypeRW = DalvaFen.TypeRW.Lecture;
                EvConstruction += (sender, e) => {
                    new TClassTables(e.Parent, new Ref_Article());
                    new TClassTable(e.Parent, new Ref_Niveau(1));
                    new TClassTable(e.Parent, new Ref_Niveau(2));
                    new TClassTable(e.Parent, new Ref_Niveau(3));
                    new TClassTable(e.Parent, new Ref_Niveau(4));
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.Lecture, "no_critmod", "no_modele", "pm", "no_niveau1", "no_niveau2", "no_niveau3", "no_niveau4");
                };
            }
        }

        /// <summary>
        /// Root of the tree read by _LoadPartiel: modele, then critmod, then article, then
        /// soldeprix and libtaille.
        /// </summary>
        private class Ref_Modele : TRefTable
        {
            public Ref_Modele()
                : base("modele")
            {
                this.TypeRW = DalvaFen.TypeRW.Lecture;
                EvConstruction += (sender, e) =>
                {
                    new TClassTables(e.Parent, new Ref_Critmod());
                    e.Parent.Comportement.ForceAll(TypeRW.Lecture);
                    e.Parent.Comportement.Force(TypeRW.Lecture, "no_modele");
                };
            }
        }

        private partial class Ref_Niveau : TRefTable
        {
            private int _X;
        }

        #endregion

        /// <summary>
        /// Number of pvsN/pN price columns and dateN store fields. The gaps between reductions are
        /// one fewer, so period indexes run from 1 to 5.
        /// </summary>
        public const int _MaxDemarque = 6;
        
        /// <summary>
        /// One instruction per reduction for the bulk Sauvegarde, where list index i targets period
        /// i+1. When Use is false, the only change is that missing prices are filled with pva.
        /// Otherwise IsFixe chooses whether Valeur is a fixed reduced price or a reduction
        /// fraction.
        /// </summary>
        public class InfoCalcul
        {
            public readonly bool IsFixe = false;
            public readonly decimal Valeur = 0;
            public readonly bool Use = false;

            private InfoCalcul()
            {
            }

            public InfoCalcul(bool Use, bool IsFixe, decimal Valeur)
            {
                this.Use = Use;
                this.IsFixe = IsFixe;
                this.Valeur = Valeur;
            }
        }

        /// <summary>
        /// Builds the SQL listing criterion numbers for a bulk computation. For a saved plan, it
        /// excludes criteria that already have a price row under that plan where neither the price
        /// row nor the store row is quarantined, then appends the caller's filter. With no plan id
        /// and an empty filter, the query lists every criterion.
        /// </summary>
        public class CalCulQueryMassif
        {
            internal string _Query = "";
            public CalCulQueryMassif(FilterComponent FilterComponent, long No_SoldeEntete)
            {
                // The filter component receives the base query before any WHERE clause is
                // appended. SQLFilter is read afterwards.
                FilterComponent.FilterQuery(SQLQuerySoldeAuto);
                
                _Query = SQLQuerySoldeAuto;

                string filtre = FilterComponent.SQLFilter;

                if (No_SoldeEntete != 0)
                {
                    // No_SoldeEntete is a long, so formatting it into the SQL yields only digits.
                    _Query += string.Format(" WHERE no_critmod NOT IN(SELECT distinct a.no_critmod FROM soldeprix AS sp LEFT JOIN article AS a ON(a.no_article = sp.no_article) LEFT JOIN soldemagasin AS sm ON(Sm.no_soldemagasin = sp.no_soldemagasin) WHERE sm.no_soldeentete = {0} and sp.quarantaine = 0 and sm.quarantaine = 0)", No_SoldeEntete);

                    if (filtre != "")
                        _Query += " AND " + filtre;
                }
                else
                {

                    if (filtre != "")
                        _Query = _Query + " WHERE " + filtre;
                }
            }
        }

        /// <summary>
        /// Base query for criterion numbers. The LEFT JOIN also returns models that have no
        /// criterion.
        /// </summary>
        public const string SQLQuerySoldeAuto = "SELECT c.no_critmod FROM modele AS m LEFT JOIN critmod AS c ON(m.no_modele = c.no_modele)";

        //A initialiser ou modifier, pas de set
        private TClassTable _SoldeEntete = null;
        /// <summary>
        /// Store id to store info. It is filled by LoadMagasins and later linked to rows by the
        /// load handler or AddMagasin. Stores missing from it are neither shown, filtered nor saved
        /// by this class.
        /// </summary>
        private Dictionary<long, InfoMagasin> _DicNomMagasins = new Dictionary<long, InfoMagasin>();
        /// <summary>
        /// Article number to article row for the current model's articles in active stores. It is
        /// null until _LoadPartiel runs and is reset by ClearModele. The overloads taking article
        /// numbers dereference it, so a model must be loaded first.
        /// </summary>
        private Dictionary<long, TClassTable> _DicArticle = null;
        /// <summary>
        /// Store-row magic number to the same InfoMagasin objects as _DicNomMagasins. This lets the
        /// view-based calls such as SetMagasinCheck find a store from its row.
        /// </summary>
        private Dictionary<MagicNumber, InfoMagasin> _DicMagicMagasins = new Dictionary<MagicNumber, InfoMagasin>();
        /// <summary>
        /// Rounding rule read from the header's typearrondi XML after load and written back before
        /// save. It falls back to Arrondi.Empty() when reading fails.
        /// </summary>
        private ParamsControl.TypeParametre.Arrondi _Arrondi = ParamsControl.TypeParametre.Arrondi.Empty();
        /// <summary>
        /// Tree read by the last LoadModele or LoadCritMod. GetPrix returns an empty list while it
        /// is null; _GetAllSolde and the bulk Sauvegarde require it.
        /// </summary>
        private TClassTable _ModeleEnCours = null;
        private readonly ParamsControl.IParamsValues _ParamsValues = null;

        /// <summary>
        /// ParamsValues is null for the parameterless CreateSolde. SetSoldePrixPX reads
        /// _ParamsValues.Comportement, so percentage pricing needs a non-null value.
        /// </summary>
        protected internal MetierSolde(ParamsControl.IParamsValues ParamsValues)
        {
            this._ParamsValues = ParamsValues; 
            this.TransactionClient = true;
            RepPriorities = DalvaFen.Constantes.RepPriorities.Normal;
            // Runs after the header is read. It links each store row to its InfoMagasin, marks the
            // store active when quarantaine is 0, restores the rounding rule and notifies
            // listeners. Rows whose store is not in _DicNomMagasins stay unlinked and are ignored
            // by the views.
            EvApresLoad += (sender, e) =>
            {
		//_SoldeEntete.GetTables("soldemagasin") retourne un tableau contenant les soldemagasin
                TClassTables TMagasines = _SoldeEntete.GetTables("soldemagasin");
                lock (TMagasines)
                {
				//Extraction de chaque soldemagasin
                foreach (TClassTable SoldeMagasin in TMagasines)
                {
                    long MagicNumber = (long)SoldeMagasin["no_magasin"];
                    //Si la liste de nom de magasin contient la cléf
                    if (_DicNomMagasins.ContainsKey(MagicNumber))
                    {
                        _DicNomMagasins[MagicNumber].SoldeMagasin = SoldeMagasin;
                        _DicNomMagasins[MagicNumber].ActifPlan = (int)SoldeMagasin["quarantaine"] == 0;
                        _DicMagicMagasins.Add(SoldeMagasin.MagicNumber, _DicNomMagasins[MagicNumber]);
                    }

                }
                }

                try
                {
                    // Any exception while reading the XML, including a missing value, leaves the
                    // rule empty instead of stopping the load.
                    _Arrondi = SerializableXml<ParamsControl.TypeParametre.Arrondi>.LoadFromXML((string)_SoldeEntete["typearrondi"]);
                }
                catch
                {
                    _Arrondi = ParamsControl.TypeParametre.Arrondi.Empty();
                }
                  

                if (EvChangedNDemarque != null)
                    EvChangedNDemarque.Invoke(this, EventArgs.Empty);
            };
            // Runs before each save. Rows of active stores are restored and rows of inactive ones
            // deleted. A deleted row that was never saved is also removed from the collection and
            // unlinked, so a later AddMagasin creates a fresh one.
            EvAvantSauvegarde += (sender, e) =>
            {
                // Each InfoMagasin needs a row here. GetMagasins and GetMagasinNoMagasins create
                // the missing ones through AddMagasin.
                foreach (InfoMagasin MagasinInfo in _DicNomMagasins.Values)
                {
                    if (MagasinInfo.ActifPlan)
                    {

                        MagasinInfo.SoldeMagasin.Restore();
                    }
                    else
                    {
                        MagasinInfo.SoldeMagasin.Delete();
                        if (MagasinInfo.SoldeMagasin.IsCreation)
                        {
                            _SoldeEntete.GetTables("soldemagasin").Remove(MagasinInfo.SoldeMagasin);
                            MagasinInfo.SoldeMagasin = null;
                        }
                    }
                }

                _SoldeEntete["typearrondi"] = _Arrondi.ToXml();
            };
        }

        /// <summary>
        /// Creates the header row as the single root and keeps it in _SoldeEntete, which every
        /// accessor in this class dereferences.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _SoldeEntete = new TClassTable(Parent, new Ref_SoldeEntete(), ContexteCMetier);
            return new TClassTable[] { _SoldeEntete };
        }

        public ParamsControl.TypeParametre.Arrondi GetSoldeEnteteTypeArrondi()
        {
            return _Arrondi;
        }

        public long GetSoldeEnteteNo_SoldeEntete()
        {
            // Unboxing a null id throws, so this fails on an unsaved header.
            // GetSoldeEnteteNoSoldeEntete returns 0 in that case instead.
            return (long)_SoldeEntete["no_soldeentete"];
        }

        public int GetSoldeEnteteNDemarque()
        {
            return (int)_SoldeEntete["ndemarque"];
        }

        public string GetSoldeEnteteLibelle()
        {
            return (string)_SoldeEntete["libelle"];
        }

        public bool GetSoldeEnteteMagasin()
        {
            return (bool)_SoldeEntete["magasin"];
        }

        public bool GetSoldeEnteteInternet()
        {
            return (bool)_SoldeEntete["internet"];
        }

        public bool GetSoldeEntetePromotion()
        {
            return (bool)_SoldeEntete["promotion"];
        }

        public string GetSoldeEnteteCode()
        {
            return (string)_SoldeEntete["code"];
        }

        /// <summary>
        /// Accepts 1..5 only, strictly below _MaxDemarque, because six reductions have five gaps.
        /// Reading periode5 works, and NPeriode 6 throws.
        /// </summary>
        public int GetSoldeEntetePeriode(int NPeriode)
        {

            if (NPeriode >= 1 && NPeriode < _MaxDemarque)
                return (int)_SoldeEntete["periode" + NPeriode];
            else
                throw new UEG_Exception(16777378, LoadPack.StringFormat("Le nombre de période doit être comprise entre 1 et {0}", (_MaxDemarque - 1)));
        }

        public DateTime GetSoldeMagasinDateDebut(MagicNumber MagicMagasin)
        {
            // The store-row collection is indexed by the row's magic number. The cast throws when
            // date1 is null.
            TClassTable SoldeMagasin = _SoldeEntete.GetTables("soldemagasin")[MagicMagasin];
            return (DateTime)SoldeMagasin["date1"];
        }

        public DateTime GetSoldeMagasinDateFin(MagicNumber MagicMagasin)
        {
            TClassTable SoldeMagasin = _SoldeEntete.GetTables("soldemagasin")[MagicMagasin];

            return (DateTime)SoldeMagasin["date_fin"];
        }

        /// <summary>
        /// Throws KeyNotFoundException for a magic number not registered by the load handler or
        /// AddMagasin.
        /// </summary>
        public bool GetMagasinCheck(RepGestionBase.Replication.MagicNumber MagicMagasin)
        {
            return _DicMagicMagasins[MagicMagasin].ActifPlan;
        }

        public bool GetEnteteSoldeAllDate()
        {
            return (bool)_SoldeEntete["alldate"];
        }

        /// <summary>
        /// A null header date yields today's date. The time part is always dropped.
        /// </summary>
        public DateTime GetEnteteSoldeDateDebut()
        {
            object obj = _SoldeEntete["date_debut"] ;

            if (obj == null) return DateTime.Now.Date;

            return ((DateTime)obj).Date;
        }

        public DateTime GetEnteteSoldeDateFin()
        {
            object obj = _SoldeEntete["date_fin"];

            if (obj == null) return DateTime.Now.Date;

            return ((DateTime)obj).Date;
        }

        /// <summary>
        /// Accepts 1..6. Because the loop returns on its first pass, only the first listed price
        /// row is read. A null field and an empty list both give 0.
        /// </summary>
        public decimal GetSoldePrixPVSX(List<MagicNumber> MagicSoldePrix, int NPeriode)
        {
            if (NPeriode >= 1 && NPeriode <= _MaxDemarque)
            {
                string strpvs =  "pvs" + NPeriode;

                foreach(MagicNumber m in MagicSoldePrix)
                {
                    TClassTable SoldePrix = _ContexteCMetier.GetClassTable(m);

                    object obj = SoldePrix[strpvs];

                    if (obj != null)
                        return (decimal)(obj);
                    else
                        return 0;
                }
                return 0;
            }
            else
                throw new UEG_Exception(16777378, LoadPack.StringFormat("La période doit être comprise entre 1 et {0}", _MaxDemarque));
        }

        public decimal GetSoldePrixPX(List<RepGestionBase.Replication.MagicNumber> MagicSoldePrix, int NPeriode)
        {
            if (NPeriode >= 1 && NPeriode <= _MaxDemarque)
            {
                string strpx =  "p" + NPeriode;
                foreach (MagicNumber m in MagicSoldePrix)
                {
                    TClassTable SoldePrix = _ContexteCMetier.GetClassTable(m);

                    object obj = SoldePrix[strpx];

                    if (obj != null)
                        return (decimal)(obj);
                    else
                        return 0;
                }
                return 0;
            }
            else
                throw new UEG_Exception(16777378, LoadPack.StringFormat("La période doit être comprise entre 1 et {0}", _MaxDemarque));
        }
        
        #region SET

        /// <summary>
        /// Null-safe form used when building SQL: an unsaved header gives 0.
        /// </summary>
        public long GetSoldeEnteteNoSoldeEntete()
        {
            if (_SoldeEntete["no_soldeentete"] != null)
                return (long)_SoldeEntete["no_soldeentete"];
            else
                return 0;
        }

        /// <summary>
        /// Changing the flag calls _ForceDateMagasin, which copies the header dates to every store
        /// row only when the new value is true.
        /// </summary>
        public void SetEnteteSoldeAllDate(bool alldate)
        {
            if ((bool)_SoldeEntete["alldate"] != alldate)
            {
                _SoldeEntete["alldate"] = alldate;
                _ForceDateMagasin();
            }
            
        }

        /// <summary>
        /// Keeps date_fin no earlier than date_debut by moving the end forward. For example, with
        /// the end on the 10th, setting the start to the 15th also moves the end to the 15th. Store
        /// rows are then realigned if alldate is set.
        /// </summary>
        public void SetEnteteSoldeDateDebut(DateTime Date_Debut)
        {
            if (_SoldeEntete["date_debut"] == null || (DateTime)_SoldeEntete["date_debut"] != Date_Debut)
            {
                _SoldeEntete["date_debut"] = Date_Debut;

                if (_SoldeEntete["date_fin"] != null && ((DateTime)_SoldeEntete["date_fin"]) < Date_Debut)
                    _SoldeEntete["date_fin"] = Date_Debut;

                _ForceDateMagasin();
            }
        }

        /// <summary>
        /// Mirror of SetEnteteSoldeDateDebut: an end date earlier than the start pulls the start
        /// back to it.
        /// </summary>
        public void SetEnteteSoldeDateFin(DateTime Date_Fin)
        {
            if (_SoldeEntete["date_fin"] == null || (DateTime)_SoldeEntete["date_fin"] != Date_Fin)
            {
                _SoldeEntete["date_fin"] = Date_Fin;

                if (_SoldeEntete["date_debut"] != null && ((DateTime)_SoldeEntete["date_debut"]) > Date_Fin)
                    _SoldeEntete["date_debut"] = Date_Fin;

                _ForceDateMagasin();
            }
        }

        public void SetSoldeEnteteTypeArrondi(ParamsControl.TypeParametre.Arrondi TypeArrondi)
        {
            _Arrondi = TypeArrondi;
        }

        /// <summary>
        /// Accepts 1..6. Only an actual change rewrites the field, recomputes every store's
        /// intermediate dates and raises EvChangedNDemarque.
        /// </summary>
        public void SetSoldeEnteteNDemarque(int NDemarque)
        {
            if (NDemarque >= 1 && NDemarque <= _MaxDemarque)
            {
                if ((int)_SoldeEntete["ndemarque"] != NDemarque)
                {
                    _SoldeEntete["ndemarque"] = NDemarque;
                    _ReCalCulDate();

                    if (EvChangedNDemarque != null)
                        EvChangedNDemarque.Invoke(this, EventArgs.Empty);
                }
            }
            else
                throw new UEG_Exception(16777378, LoadPack.StringFormat("Le nombre de démarque doit être comprise entre 1 et {0}", _MaxDemarque));
        }

        /// <summary>
        /// Stored trimmed and lower-cased. ListCheckData reports an empty result as error 1.
        /// </summary>
        public void SetSoldeEnteteLibelle(string Libelle)
        {
            _SoldeEntete["libelle"] = Libelle.Trim().ToLower();
        }

        public void SetSoldeEnteteMagasin(bool Magasin)
        {
            _SoldeEntete["magasin"] = Magasin;
        }

        public void SetSoldeEnteteInternet(bool Internet)
        {
            _SoldeEntete["internet"] = Internet;
        }

        public void SetSoldeEntetePromotion(bool Promotion)
        {
            _SoldeEntete["promotion"] = Promotion;
        }

        public void SetSoldeEnteteCode(string Code)
        {
            _SoldeEntete["code"] = Code.Trim().ToLower();
        }

        /// <summary>
        /// NPeriode is validated to 1..5 and Periode is a number of days. A change recomputes the
        /// intermediate dates of every store row.
        /// </summary>
        public void SetSoldeEntetePeriode(int NPeriode, int Periode)
        {
            if (NPeriode >= 1 && NPeriode < _MaxDemarque)
            {
                if ((int)_SoldeEntete["periode" + NPeriode] != Periode)
                {
                    _SoldeEntete["periode" + NPeriode] = Periode;
                    _ReCalCulDate();
                }
            }
            else
                throw new UEG_Exception(16777378, LoadPack.StringFormat("Le nombre de période doit être comprise entre 1 et {0}", (_MaxDemarque - 1)));
        }

        /// <summary>
        /// Writes date1 even when alldate is set. An end date earlier than the new start is moved
        /// up to it, then the intermediate dates are recomputed.
        /// </summary>
        public void SetSoldeMagasinDateDebut(MagicNumber MagicMagasin, DateTime DateDebut)
        {
            TClassTable SoldeMagasin = _SoldeEntete.GetTables("soldemagasin")[MagicMagasin];

            SoldeMagasin["date1"] = DateDebut;

            if (SoldeMagasin["date_fin"] != null && ((DateTime)SoldeMagasin["date_fin"]) < DateDebut)
                SoldeMagasin["date_fin"] = DateDebut;

            _ReCalCulDate(SoldeMagasin);
        }

        public void SetSoldeMagasinDateFin(MagicNumber MagicMagasin, DateTime DateFin)
        {
            TClassTable SoldeMagasin = _SoldeEntete.GetTables("soldemagasin")[MagicMagasin];
            SoldeMagasin["date_fin"] = DateFin;

            if (SoldeMagasin["date1"] != null && ((DateTime)SoldeMagasin["date1"]) > DateFin)
                SoldeMagasin["date1"] = DateFin;

            _ReCalCulDate(SoldeMagasin);

        }

        /// <summary>
        /// With one registered row or fewer, the store is forced active whatever Check says. An
        /// unknown magic number throws KeyNotFoundException.
        /// </summary>
        public void SetMagasinCheck(MagicNumber MagicMagasin, bool Check)
        {
            if (_DicMagicMagasins.Count > 1)
                _DicMagicMagasins[MagicMagasin].ActifPlan = Check;
            else
                _DicMagicMagasins[MagicMagasin].ActifPlan = true;
        }

        private void _ReCalCulDate()
        {
            TClassTables TSoldeMagasin = _SoldeEntete.GetTables("soldemagasin");
            if (TSoldeMagasin != null)
            {
                foreach (TClassTable SoldeMagasin in TSoldeMagasin)
                {
                    _ReCalCulDate(SoldeMagasin);
                }
            }
        }

        /// <summary>
        /// Does nothing unless alldate is true. Otherwise each store row's start and end are
        /// overwritten with the header dates (today when those are null) and its intermediate dates
        /// recomputed.
        /// </summary>
        private void _ForceDateMagasin()
        {
            if (GetEnteteSoldeAllDate())
            {
                TClassTables TSoldeMagasin = _SoldeEntete.GetTables("soldemagasin");
                if (TSoldeMagasin != null)
                {
                    foreach (TClassTable SoldeMagasin in TSoldeMagasin)
                    {
                        SoldeMagasin["date1"] = GetEnteteSoldeDateDebut();
                        SoldeMagasin["date_fin"] = GetEnteteSoldeDateFin();
                        _ReCalCulDate(SoldeMagasin);
                    }
                }
            }
        }

        /// <summary>
        /// Reduction k+1 starts periode1..periodek days after date1, capped at date_fin. For
        /// example, with date1 on 1 Jan, date_fin on 20 Jan, ndemarque 3, periode1 = 7 and periode2
        /// = 10, date2 is 8 Jan and date3 is 18 Jan. With periode2 = 20, date3 would be capped to
        /// 20 Jan. Fields above dateN for N = ndemarque are not touched.
        /// </summary>
        private void _ReCalCulDate(TClassTable SoldeMagasin)
        {
            //Si debut et fin ou definit
            if (SoldeMagasin["date1"] != null && SoldeMagasin["date_fin"] != null && (DateTime)SoldeMagasin["date1"] <= (DateTime)SoldeMagasin["date_fin"] && _SoldeEntete["ndemarque"] != null)
            {
                DateTime DateTemp = (DateTime)SoldeMagasin["date1"];
                for (int i = 1; i < (int)_SoldeEntete["ndemarque"]; i++)
                {
                    //Recupère le nombres de jours de la période
                    int np = (int)_SoldeEntete["periode" + i];
                    DateTemp = DateTemp.AddDays(np);

                    // Capping keeps every intermediate date inside the store's range, so later
                    // reductions can share the end date.
                    if (DateTemp > (DateTime)SoldeMagasin["date_fin"])
                        DateTemp = (DateTime)SoldeMagasin["date_fin"];

                    SoldeMagasin["date" + (i + 1)] = DateTemp;
                }
            }
            //Sinon Date null
            else
            {
                // When a bound is missing or the start is after the end, date2..dateN are cleared
                // while date1 and date_fin are kept.
                for (int i = 2; i <= (int)_SoldeEntete["ndemarque"]; i++)
                    SoldeMagasin["date" + i] = null;
            }
        }
        
        /// <summary>
        /// Sets the reduced price for period NPeriode (1..6) on each listed row. A price of 0
        /// zeroes both columns and deletes the row. Any other price stores the value and the
        /// fraction p = 1 - PVS/pva rounded to four places: pva 50 and PVS 35 give p 0.3. With Use
        /// false, the only change is that a missing price becomes pva with p 0. The value may then
        /// cascade to the next period.
        /// </summary>
        public void SetSoldePrixPVSX(List<MagicNumber> MagicSoldePrix, int NPeriode, decimal PVS, bool Intelligent, bool Use = true, bool Inferieur = false)
        {
            if (NPeriode >= 1 && NPeriode <= _MaxDemarque)
            {
                string strpvs = "pvs" + NPeriode;
                string strp = "p" + NPeriode;

                foreach (MagicNumber m in MagicSoldePrix)
                {
                    TClassTable SoldePrix = _ContexteCMetier.GetClassTable(m);

                    if (Use)
                    {
                        if (PVS == 0)
                        {
                            SoldePrix[strpvs] = 0.0M;
                            SoldePrix[strp] = 0.0M;
                            SoldePrix.Delete();
                        }
                        else
                        {
                            decimal pva = (decimal)SoldePrix.Parent["pva"];
                            object objpvs = SoldePrix[strpvs];

                            // && binds tighter than ||. A value is written when the field is null,
                            // or when it differs and either Inferieur is off, the new price is
                            // lower, or the stored price is 0. With Inferieur on, a stored 40
                            // becomes 35, while a stored 30 is kept.
                            if (objpvs == null || Convert.ToDecimal(objpvs) != PVS && (!Inferieur || PVS < Convert.ToDecimal(objpvs) || Convert.ToDecimal(objpvs) == 0))
                            {
                                SoldePrix[strpvs] = PVS;
                                // A zero base price cannot be divided, so p is set to 1.
                                SoldePrix[strp] = pva != 0 ? Math.Round(1.0M - (PVS / pva), 4) : 1.0M;
                            }

                            // Called on every non-zero write, as the counterpart of the Delete
                            // used for a zero price.
                            SoldePrix.Restore();
                        }
                    }
                    else
                    {
                        object objpvs = SoldePrix[strpvs];
                        if (objpvs == null)
                        {
                            decimal pva = (decimal)SoldePrix.Parent["pva"];
                            SoldePrix[strpvs] = pva;
                            SoldePrix[strp] = 0.0M;
                        }
                    }
                }

                // Cascades to the next period with Inferieur on, so the value only lowers or fills
                // existing prices, and recursion stops at period 6. With ndemarque 3 and
                // Intelligent false, setting period 3 also updates period 4 and stops there,
                // because 4 differs from 3. With Intelligent true, periods 4 to 6 are all reached.
                if (Intelligent || NPeriode == GetSoldeEnteteNDemarque())
                {
                    if (NPeriode + 1 <= _MaxDemarque)
                    {
                        SetSoldePrixPVSX(MagicSoldePrix, NPeriode + 1, PVS, Intelligent, true, true);
                    }
                }
                
            }
            else
                throw new UEG_Exception(16777378, LoadPack.StringFormat("La de période doit être comprise entre 1 et {0}", _MaxDemarque));
        }

        /// <summary>
        /// Resolves one article through _DicArticle, which must be loaded. An unknown article
        /// number is silently ignored.
        /// </summary>
        public void SetSoldePrixPVSX(long No_Article, int NPeriode, decimal PVS, bool Intelligent)
        {
            if (_DicArticle.ContainsKey(No_Article))
            {
                List<MagicNumber> ListMagic = new List<MagicNumber>();
                ListMagic.Add(_DicArticle[No_Article].GetTable("soldeprix").MagicNumber);
                SetSoldePrixPVSX(ListMagic, NPeriode, PVS, Intelligent);
            }
        }

        /// <summary>
        /// Article numbers not in the current model are skipped. If none match, nothing is written.
        /// </summary>
        public void SetSoldePrixPVSX(List<long> No_Articles, int NPeriode, decimal PVS, bool Intelligent)
        {
            List<MagicNumber> ListMagic = new List<MagicNumber>();
            foreach (long No_Article in No_Articles)
            {
                if (_DicArticle.ContainsKey(No_Article))
                {
                    ListMagic.Add(_DicArticle[No_Article].GetTable("soldeprix").MagicNumber);
                }
            }
            if (ListMagic.Count > 0)
            {
                SetSoldePrixPVSX(ListMagic, NPeriode, PVS, Intelligent);
            }
        }

        /// <summary>
        /// P100 is the reduction as a fraction. The reduced price is pva*(1-P100) rounded by the
        /// plan's rule to Comportement.TailleDecimal decimals: pva 50 and P100 0.3 give 35 before
        /// rounding. A fraction of 0 deletes the row, Use false only fills missing prices, and
        /// cascading follows the same rule as SetSoldePrixPVSX.
        /// </summary>
        public void SetSoldePrixPX(List<MagicNumber> MagicSoldePrix, int NPeriode, decimal P100, bool Intelligent, bool Use = true, bool Inferieur = false)
        {
            if (NPeriode >= 1 && NPeriode <= _MaxDemarque)
            {
                string strpvs = "pvs" + NPeriode;
                string strp = "p" + NPeriode;

                foreach (MagicNumber m in MagicSoldePrix)
                {
                    TClassTable SoldePrix = _ContexteCMetier.GetClassTable(m);

                    if (Use)
                    {
                        if (P100 == 0)
                        {
                            SoldePrix[strp] = 0.0M;
                            SoldePrix[strpvs] = 0.0M;
                            SoldePrix.Delete();
                        }
                        else
                        {
                            decimal pva = (decimal)SoldePrix.Parent["pva"];
                            object objp = SoldePrix[strp];
                            decimal PVS = _Arrondi.Round(pva * (1.0M - P100), _ParamsValues.Comportement.TailleDecimal);
                            // Writes when p is unset, or when it differs and Inferieur is off or
                            // the new price is below the stored one.
                            if (objp == null || (decimal)objp != P100 && (!Inferieur || PVS < (decimal)SoldePrix[strpvs]))
                            {
                                SoldePrix[strp] = P100;
                                SoldePrix[strpvs] = PVS;
                            }
                            else if (SoldePrix[strpvs] == null || PVS != (decimal)SoldePrix[strpvs] && (!Inferieur || PVS < (decimal)SoldePrix[strpvs]) || (decimal)SoldePrix[strpvs] == 0)
                            {
                                SoldePrix[strp] = P100;
                                SoldePrix[strpvs] = PVS;
                            }

                            SoldePrix.Restore();
                        }
                    }
                    else
                    {
                        object objpvs = SoldePrix[strpvs];
                        if (objpvs == null)
                        {
                            decimal pva = (decimal)SoldePrix.Parent["pva"];
                            SoldePrix[strpvs] = pva;
                            SoldePrix[strp] = 0.0M;
                        }
                    }
                }

                if (Intelligent || NPeriode == GetSoldeEnteteNDemarque())
                {
                    if (NPeriode + 1 <= _MaxDemarque)
                    {
                        SetSoldePrixPX(MagicSoldePrix, NPeriode + 1, P100, Intelligent, true, true);
                    }
                }
            }
            else
                throw new UEG_Exception(16777378, LoadPack.StringFormat("La période doit être comprise entre 1 et {0}", _MaxDemarque));
        }
        #endregion

        /// <summary>
        /// Returns ndemarque-1 views, one per gap between reductions. A single reduction gives an
        /// empty list.
        /// </summary>
        public List<Periode> GetPeriodes()
        {
            List<Periode> ListePeriode = new List<Periode>();

            for (int NPeriode = 1; NPeriode < (int)_SoldeEntete["ndemarque"]; NPeriode++)
            {
                ListePeriode.Add(new Periode(NPeriode, this));
            }

            return ListePeriode;
        }

        /// <summary>
        /// Calls AddMagasin for each registered store, which creates the missing row (with header
        /// dates when alldate is set) before the view is made. Only the InfoMagasin objects change,
        /// not the dictionary, so the enumeration is not disturbed.
        /// </summary>
        public List<SoldeMagasin> GetMagasins()
        {
            List<SoldeMagasin> ListeMagasin = new List<SoldeMagasin>();

            foreach (KeyValuePair<long, InfoMagasin> Info in _DicNomMagasins)
            {
                if (AddMagasin(Info.Key) == null)
                {
                    continue;
                }

                ListeMagasin.Add(new SoldeMagasin(Info.Value, this));
            }

            return ListeMagasin;
        }

        /// <summary>
        /// Returns the ids of active stores only, and like GetMagasins creates any missing store
        /// row on the way.
        /// </summary>
        public List<long> GetMagasinNoMagasins()
        {
            List<long> Liste = new List<long>();

            foreach (KeyValuePair<long, InfoMagasin> Info in _DicNomMagasins)
            {
                if(AddMagasin(Info.Key) == null || !Info.Value.ActifPlan)
                {
                    continue;
                }

                Liste.Add((long)Info.Value.SoldeMagasin["no_magasin"]);
            }

            return Liste;
        }

        /// <summary>
        /// Regroupement true merges articles with the same pva and the same six reduced prices,
        /// where a null price counts as 0. Otherwise it makes one row per criterion and store,
        /// further split by size when pm is true. MutexRead is held throughout so that loads and
        /// clears, which take the same monitor, cannot replace _ModeleEnCours during the walk.
        /// </summary>
        public List<SoldePrix> GetPrix(bool Regroupement)
        {
            List<SoldePrix> ListePrix;

            try
            {
                System.Threading.Monitor.Enter(MutexRead);
                ListePrix = new List<SoldePrix>();
                Dictionary<string, _DonneeSolde> Dic;

                if (_ModeleEnCours == null)
                    return ListePrix;

                if (Regroupement)
                {
                    Dic = new Dictionary<string, _DonneeSolde>();

                    foreach (TClassTable Critmod in _ModeleEnCours.GetTables("critmod"))
                    {
                        foreach (TClassTable Article in Critmod.GetTables("article"))
                        {
                            _DonneeSolde SoldePrix = null;
                            decimal pva = (decimal)Article["pva"];
                            TClassTable SoldeStock = Article.GetTable("soldeprix");
                            object pvs1 = SoldeStock["pvs1"];
                            object pvs2 = SoldeStock["pvs2"];
                            object pvs3 = SoldeStock["pvs3"];
                            object pvs4 = SoldeStock["pvs4"];
                            object pvs5 = SoldeStock["pvs5"];
                            object pvs6 = SoldeStock["pvs6"];

                            string key = string.Format("{0}-{1}-{2}-{3}-{4}-{5}-{6}", pva, pvs1 == null ? 0 : pvs1, pvs2 == null ? 0 : pvs2, pvs3 == null ? 0 : pvs3, pvs4 == null ? 0 : pvs4, pvs5 == null ? 0 : pvs5, pvs6 == null ? 0 : pvs6);

                            if (Dic.ContainsKey(key))
                            {
                                SoldePrix = Dic[key];
                            }
                            else
                            {
                                SoldePrix = new _DonneeSolde();
                                Dic.Add(key, SoldePrix);
                            }

                            SoldePrix.Modele = _ModeleEnCours;

                            if (!SoldePrix.HashCritmod.Contains(Critmod))
                                SoldePrix.HashCritmod.Add(Critmod);

                            SoldePrix.ListArticle.Add(Article);
                        }
                    }

                    foreach (_DonneeSolde Donnee in Dic.Values)
                    {
                        _DonneeSolde paru = Donnee;
                        ListePrix.Add(new SoldePrix(paru, this, _ParamsValues));
                    }
                }
                else
                {
                    Dic = new Dictionary<string, _DonneeSolde>();

                    foreach (TClassTable Critmod in _ModeleEnCours.GetTables("critmod"))
                    {
                        foreach (TClassTable Article in Critmod.GetTables("article"))
                        {
                            _DonneeSolde SoldePrix = null;
                            // Key "critmod-store-size", where the size is 0 when pm is false. For
                            // example, "12-3-0" gathers every size of criterion 12 in store 3 into
                            // one price row.
                            string key = string.Format("{0}-{1}-{2}", Critmod["no_critmod"], Article["no_magasin"], (bool)Critmod["pm"] ? Article["no_libtaille"] : (long)0);

                            if (Dic.ContainsKey(key))
                            {
                                SoldePrix = Dic[key];
                            }
                            else
                            {
                                SoldePrix = new _DonneeSolde();
                                Dic.Add(key, SoldePrix);
                            }

                            SoldePrix.Modele = _ModeleEnCours;

                            if (!SoldePrix.HashCritmod.Contains(Critmod))
                                SoldePrix.HashCritmod.Add(Critmod);

                            SoldePrix.ListArticle.Add(Article);
                        }
                    }

                    foreach (_DonneeSolde Donnee in Dic.Values)
                    {
                        _DonneeSolde paru = Donnee;
                        ListePrix.Add(new SoldePrix(paru, this, _ParamsValues));
                    }
                }


                return ListePrix;
            }
            finally
            {
                System.Threading.Monitor.Exit(MutexRead);
            }

        }

        /// <summary>
        /// Magic numbers of every article's price row in the current model. It dereferences
        /// _ModeleEnCours, so a model must be loaded.
        /// </summary>
        private List<MagicNumber> _GetAllSolde()
        {
            List<MagicNumber> List = new List<MagicNumber>();
            foreach (TClassTable Critmod in _ModeleEnCours.GetTables("critmod"))
            {
                foreach (TClassTable Article in Critmod.GetTables("article"))
                {
                    List.Add(Article.GetTable("soldeprix").MagicNumber);
                }
            }

            return List;
        }

        /// <summary>
        /// Unknown stores give null, and stores already linked return their row's magic number.
        /// Otherwise a new row is added with no_magasin set and, when alldate is set, the header
        /// dates copied and intermediate dates computed. The row is registered in both
        /// dictionaries. ActifPlan is left unchanged.
        /// </summary>
        public MagicNumber AddMagasin(long No_Magasin)
        {
            TClassTables TMagasines = _SoldeEntete.GetTables("soldemagasin");

            if (_DicNomMagasins.ContainsKey(No_Magasin))
            {

                if (_DicNomMagasins[No_Magasin].SoldeMagasin != null)
                {
                    return _DicNomMagasins[No_Magasin].SoldeMagasin.MagicNumber;
                }
                else
                {
                    TClassTable SoldeMagasin = TMagasines.AddNewClassTable();

                    if (GetEnteteSoldeAllDate())
                    {

                        SoldeMagasin["date1"] = GetEnteteSoldeDateDebut();
                        SoldeMagasin["date_fin"] = GetEnteteSoldeDateFin();
                        _ReCalCulDate(SoldeMagasin);
                    }

                    SoldeMagasin["no_magasin"] = No_Magasin;

                    _DicNomMagasins[No_Magasin].SoldeMagasin = SoldeMagasin;

                    _DicMagicMagasins.Add(SoldeMagasin.MagicNumber, _DicNomMagasins[No_Magasin]);

                    return SoldeMagasin.MagicNumber;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Stores are loaded first as inactive; the after-load handler then activates those with a
        /// row whose quarantaine is 0. An id that does not parse leaves Id_SoldeEntete at 0 and
        /// filters on that value.
        /// </summary>
        public static MetierSolde LoadFromSoldeEntete(ContexteMetier Contexte, string No_SoldeEntete)
        {
            MetierSolde ms = new MetierSolde(Contexte.UserParam);
            ms.LoadMagasins(Contexte, false);

            long Id_SoldeEntete;
            long.TryParse(No_SoldeEntete, out Id_SoldeEntete);
            ms.Load(Contexte, new ChampWhere("soldeentete", string.Format("soldeentete.no_soldeentete = {0}", Id_SoldeEntete), "", ""));

            return ms;
        }

        /// <summary>
        /// Every non-quarantined store starts active. Rows only appear once GetMagasins,
        /// GetMagasinNoMagasins or AddMagasin is called.
        /// </summary>
        public static MetierSolde CreateSolde(ContexteMetier Contexte)
        {
            MetierSolde ms = new MetierSolde(Contexte.UserParam);
            ms.LoadMagasins(Contexte, true);

            return ms;
        }

        /// <summary>
        /// No parameters and no stores are loaded, so only fixed-price operations that avoid
        /// _ParamsValues can be used.
        /// </summary>
        public static MetierSolde CreateSolde()
        {
            return new MetierSolde(null);
        }

        /// <summary>
        /// True after LoadCritMod and false after LoadModele. It tells callers whether the current
        /// model was narrowed to one criterion.
        /// </summary>
        private bool _IsCriTMod = false;
        public bool IsCritMod {
            get {
                return _IsCriTMod;
            }
        }

        public void LoadCritMod(ContexteMetier Contexte, long No_CritMod)
        {
            LoadCritMod(Contexte, No_CritMod.ToString());
        }

        /// <summary>
        /// Reads the model that owns the criterion, with the critmod clause keeping only that
        /// criterion. An unparsable id becomes 0.
        /// </summary>
        public void LoadCritMod(ContexteMetier Contexte, string No_CritMod)
        {
            _IsCriTMod = true;

            long Id_CritMod;
            long.TryParse(No_CritMod, out Id_CritMod);
            LoadPartiel(Contexte, null,
                new ChampWhere("modele", string.Format("modele.no_modele = (SELECT no_modele FROM critmod WHERE no_critmod = {0})", Id_CritMod), "", ""),
                new ChampWhere("critmod", string.Format("critmod.no_critmod = {0}", Id_CritMod), "", "")
                );
        }

        public void LoadModele(ContexteMetier Contexte, string No_Modele)
        {
            _IsCriTMod = false;

            long Id_Modele;
            long.TryParse(No_Modele, out Id_Modele);
            LoadPartiel(Contexte, null,
                new ChampWhere("modele", string.Format("modele.no_modele = {0}", Id_Modele), "", "")
                );
        }

        /// <summary>
        /// For each store row: a known active store has its price collection cleared and recorded
        /// against its id so _LoadPartiel can refill it. A known inactive store only has its
        /// collection cleared. Every row that already has a saved id is added to No_SoldeMagasin to
        /// filter the price rows read.
        /// </summary>
        private void _GetFiltreMagasin(TClassTables SoldeMagasins, List<long> No_Magasins, List<long> No_SoldeMagasin, Dictionary<long, TClassTables> DicMagasin)
        {
            foreach (TClassTable SoldeMagasin in SoldeMagasins)
            {
                long Id_Magasin = (long)SoldeMagasin["no_magasin"];

                if (_DicNomMagasins.ContainsKey(Id_Magasin))
                {
                    if (_DicNomMagasins[Id_Magasin].ActifPlan)
                    {
                        No_Magasins.Add(Id_Magasin);
                        TClassTables TClassTable = SoldeMagasin.GetTables("soldeprix");
                        TClassTable.RemoveAll();
                        DicMagasin.Add(Id_Magasin, TClassTable);
                    }
                    else
                    {
                        TClassTables TClassTable = SoldeMagasin.GetTables("soldeprix");
                        TClassTable.RemoveAll();
                    }
                }

                object no_soldemagasin = SoldeMagasin["no_soldemagasin"];
                if (no_soldemagasin != null)
                    No_SoldeMagasin.Add((long)no_soldemagasin);
            }
        }

        /// <summary>
        /// Empties the price collections of known stores and clears the model, then resets
        /// _DicArticle so the article-number setters cannot reach stale rows.
        /// </summary>
        public void ClearModele()
        {
            //Clear du soldeprix (globalsyncchild)
            try
            {
                System.Threading.Monitor.Enter(MutexRead);
                TClassTables SoldeMagasins = _SoldeEntete.GetTables("soldemagasin");
                foreach (TClassTable SoldeMagasin in SoldeMagasins)
                {
                    long Id_Magasin = (long)SoldeMagasin["no_magasin"];

                    if (_DicNomMagasins.ContainsKey(Id_Magasin))
                    {
                        // GetTables is called on the row SoldeMagasin, as in _GetFiltreMagasin.
                        TClassTables TClassTable = SoldeMagasin.GetTables("soldeprix");
                        TClassTable.RemoveAll();
                    }
                }

                if (_ModeleEnCours != null)
                    Clear(_ModeleEnCours);

                _ModeleEnCours = null;
                _DicArticle = null;

                if (EvChangedModele != null)
                    EvChangedModele.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                System.Threading.Monitor.Exit(MutexRead);
            }
        }

        /// <summary>
        /// The order matters: store collections are emptied before reading, otherwise rows from the
        /// previous model would remain beside the new ones. The model is read with articles
        /// restricted to active stores and price rows restricted to this plan's saved store rows.
        /// Each kept article then gets a new row in its store's collection, linked to its own price
        /// row. Monitor is reentrant, so the bulk Sauvegarde can call this while already holding
        /// MutexRead.
        /// </summary>
        protected override void _LoadPartiel(ContexteMetier Contexte, object Data, params ChampWhere[] ChampWheres)
        {
            try
            {
                System.Threading.Monitor.Enter(MutexRead);
                List<long> No_Magasins = new List<long>();
                List<long> No_SoldeMagasin = new List<long>();
                TClassTables SoldeMagasins = _SoldeEntete.GetTables("soldemagasin");
                Dictionary<long, TClassTables> DicMagasin = new Dictionary<long, TClassTables>();
                _GetFiltreMagasin(SoldeMagasins, No_Magasins, No_SoldeMagasin, DicMagasin);


                if (_ModeleEnCours != null)
                    Clear(_ModeleEnCours);

                List<ChampWhere> ListWhere = new List<ChampWhere>();
                ListWhere.AddRange(ChampWheres);
                ListWhere.Add(new ChampWhere("article", string.Format("article.no_magasin IN({0})", StringSQL.GenerationIN(No_Magasins)), "", ""));

                if (No_SoldeMagasin.Count > 0)
                    ListWhere.Add(new ChampWhere("soldeprix", "", "", string.Format("(soldeprix.no_soldemagasin IN({0}))", StringSQL.GenerationIN(No_SoldeMagasin))));
                else
                    ListWhere.Add(new ChampWhere("soldeprix", "", "", string.Format("(soldeprix.no_soldemagasin IN({0}))", 0)));

                ContexteDeLecture ContextL = ContexteDeLecture.ReBuildContexteDeLecture(_SoldeEntete);


                TClassTable Modele = new TClassTable(null, new Ref_Modele(), _ContexteCMetier);

                Modele.Read(Contexte, ContextL, ListWhere);

                _DicArticle = new Dictionary<long, TClassTable>();

                foreach(TClassTable Critmod in Modele.GetTables("critmod"))
                {
                    foreach (TClassTable Article in Critmod.GetTables("article"))
                    {
                        long Id_Magasin = (long)Article["no_magasin"];

                        if (DicMagasin.ContainsKey(Id_Magasin))
                        {
                            _DicArticle.Add((long)Article["no_article"], Article);

                            TClassTable Stock = Article.GetTable("soldeprix");
                            TClassTable ClStock = DicMagasin[Id_Magasin].AddNewClassTable();

                            // LienTClassTable ties the new store-side row to the article's price
                            // row using the context rebuilt from the header.
                            ClStock.LienTClassTable(ContextL, Stock);
                        }
                    }
                }

                _ModeleEnCours = Modele;

                if (EvChangedModele != null)
                    EvChangedModele.Invoke(this, EventArgs.Empty);


                //Enregistrement des modifications sur stock
                ClassTables = new TClassTable[] { _SoldeEntete, _ModeleEnCours };

            }
            finally
            {
                System.Threading.Monitor.Exit(MutexRead);
            }
        }

        /// <summary>
        /// Fills _DicNomMagasins from non-quarantined stores, limited by segmentation and by the
        /// context filter. Columns 0 to 3 form Nom, 4 is the key, 5 the currency and 6 the symbol.
        /// Dictionary.Add throws on a repeated key, so this runs once per instance. Creation sets
        /// each store's initial ActifPlan.
        /// </summary>
        protected void LoadMagasins(ContexteMetier Contexte, bool Creation)
        {
            try
            {
                System.Threading.Monitor.Enter(MutexRead);
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.no_magasin, m.no_monnaies, m.t_symbole ");
                sb.Append("FROM magasin AS m ");
                sb.Append("WHERE m.quarantaine = 0");

                if (Contexte.IsSegmentation)
                {
                    sb.AppendFormat(" AND no_magasin IN({0})", StringSQL.GenerationIN(Contexte.MagasinsSegmentation));
                }

                FilterComponent filter = Contexte.CreateFilter();
                // The filter sees the query before its own clause is appended with AND.
                filter.FilterQuery(sb.ToString());
                string sqlfilter = filter.SQLFilter;

                if (sqlfilter != "")
                {
                    sb.Append(" AND ");
                    sb.Append(sqlfilter);
                }

                var Reader = new SQLDirectReader(Contexte.Pool, sb.ToString());
                Reader.DatasTraitment += (sender, data) =>
                {
                    while (data.DataReader.Read())
                    {
                        object[] Nom = new object[4] { data.DataReader.GetValue(0), data.DataReader.GetValue(1), data.DataReader.GetValue(2), data.DataReader.GetValue(3) };
                        InfoMagasin info = new InfoMagasin();
                        info.Nom = Nom;
                        info.No_Monnaies = data.DataReader.GetInt64(5);
                        info.Symbole = data.DataReader.GetString(6);
                        info.ActifPlan = Creation;
                        _DicNomMagasins.Add(data.DataReader.GetInt64(4), info);
                    }
                };

                Reader.Execute(Contexte.ProgressTraitment);
            }
            finally
            {
                System.Threading.Monitor.Exit(MutexRead);
            }
        }

        public ParamsControl.TypeParametre.Arrondi GetArrondi()
        {
            return GetSoldeEnteteTypeArrondi();
        }

        /// <summary>
        /// Exclusion of criteria already in the plan applies only to a saved header, since a new
        /// one has no id to filter on.
        /// </summary>
        public CalCulQueryMassif GetCalCulQueryMassif(FilterComponent FilterComponent, bool ExcludLesModeleSolde)
        {
            long No_Solde = 0;

            if (ExcludLesModeleSolde && !IsCreation())
            {
                No_Solde = (long)_SoldeEntete["no_soldeentete"];
            }
            return new CalCulQueryMassif(FilterComponent, No_Solde);
        }

        /// <summary>
        /// Returns at once when no instruction has Use set. Otherwise, inside one transaction, it
        /// loads each criterion with LoadCritMod, which replaces the model, applies every
        /// instruction and writes the block before moving to the next criterion. A CancelException
        /// rolls back without rethrowing, and any other exception rolls back and rethrows.
        /// </summary>
        public void Sauvegarde(ContexteMetier ContexteMetier, List<long> ListCritmod, List<MetierSolde.InfoCalcul> InfoCalculs)
        {
            try
            {
                System.Threading.Monitor.Enter(MutexRead);
                bool HasCalcul = false;
                foreach(InfoCalcul info in InfoCalculs)
                {
                    if(info.Use)
                    {
                        HasCalcul = true;
                        break;
                    }
                }

                if (!HasCalcul)
                    return;

                ContexteMetier.ProgressTraitment.Stats.ClearSteps();
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Pré-calcul des montants"), LoadPack.Translate("Calcule les montants de chaque référence sélectionnée"), true));
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement des données dans la base"), LoadPack.Translate("Enregistre les données du plan dans la base.\nAucune donnée ne sera réellement enregistrée avant la fin de cette opération"), true));
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, ListCritmod.Count);

                ContextTransaction CTransation = BeginTransation(ContexteMetier, true);
                try
                {
                    foreach (long No_Critmod in ListCritmod)
                    {
                        LoadCritMod(ContexteMetier, No_Critmod);

                        for (int i = 0; i < InfoCalculs.Count; i++)
                        {
                            InfoCalcul info = InfoCalculs[i];


                            // Intelligent is passed only for the last instruction, so its value
                            // cascades up to period 6. For example, [20% off, fixed 30] sets
                            // period 1 to pva*0.8 and period 2 to 30, then fills periods 3 to 6
                            // with 30 where they are missing or higher.
                            if (info.IsFixe)
                                SetSoldePrixPVSX(_GetAllSolde(), i + 1, info.Valeur, ((i + 1) == InfoCalculs.Count), info.Use, false);
                            else
                                SetSoldePrixPX(_GetAllSolde(), i + 1, info.Valeur, ((i + 1) == InfoCalculs.Count), info.Use, false);
                        }

                        BlockSauvegarde(CTransation);
                    }

                    // The commit has its own handlers, so a cancel during commit is also rolled
                    // back silently.
                    try
                    {
                        Commit(CTransation);
                    }
                    catch (CancelException)
                    {
                        RollBack(CTransation);
                    }
                    catch
                    {
                        RollBack(CTransation);
                        throw;
                    }
                }
                catch (CancelException)
                {
                    RollBack(CTransation);
                }
                catch
                {
                    RollBack(CTransation);
                    throw;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(MutexRead);
            }
        }

        /// <summary>
        /// Collects the criterion ids from the query with a cancel check on each row. With no ids
        /// it returns without opening a transaction.
        /// </summary>
        public void Sauvegarde(ContexteMetier ContexteMetier, CalCulQueryMassif CalCulQueryMassif, List<MetierSolde.InfoCalcul> InfoCalculs)
        {
            List<long> listcritmod = new List<long>();

            var Sq = new SQLDirectReader(ContexteMetier.Pool, CalCulQueryMassif._Query);
            Sq.DatasTraitment += (Sender, data) =>
            {
                while (data.DataReader.Read())
                {
                    Sender.CancelCheck();
                    listcritmod.Add(data.DataReader.GetInt64(0));
                }
            };

            Sq.Execute(ContexteMetier.ProgressTraitment);

            if (listcritmod.Count > 0)
            {
                Sauvegarde(ContexteMetier, listcritmod, InfoCalculs);
            }
        }

        /// <summary>
        /// Completes prices for active stores whose row is new or marked quarantaine 1. When there
        /// are none, it falls back to Sauvegarde(ContexteMetier, true). Otherwise, for each
        /// criterion that has articles in those stores and prices in this plan, it copies the six
        /// prices from an already priced article with the same pva. Criteria with no source to copy
        /// from are added once to ListCritModErr.
        /// </summary>
        public void Sauvegarde(ContexteMetier ContexteMetier, List<long> ListCritModErr)
        {
            try
            {
                System.Threading.Monitor.Enter(MutexRead);
                HashSet<long> ListErreur = new HashSet<long>();
                List<long> No_Magasins = new List<long>();

                foreach (InfoMagasin Magasin in _DicNomMagasins.Values)
                {
                    if (Magasin.ActifPlan)
                    {
                        if (Magasin.SoldeMagasin.IsCreation || (int)Magasin.SoldeMagasin["quarantaine"] == 1)
                        {
                            No_Magasins.Add((long)Magasin.SoldeMagasin["no_magasin"]);
                        }
                    }
                }

                if (No_Magasins.Count == 0)
                {
                    Sauvegarde(ContexteMetier, true);
                    return;
                }

                ContexteMetier.ProgressTraitment.Stats.ClearSteps();
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Recherche...."), LoadPack.Translate("Recherche des références ajoutées"), false));
                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(0, 0);
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Pré-calcul des montants"), LoadPack.Translate("Calcul les montants pour chaque magasins ajoutés"), true));
                ContexteMetier.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement des données dans la base"), LoadPack.Translate("Enregistre les données du plan dans la base.\nAucune donnée ne sera réellement enregistrée avant la fin de cette opération"), true));

                List<long> ListCritmod = new List<long>();

                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT distinct a.no_critmod ");
                sb.Append("FROM article AS a ");

                // Both the store ids and the header id are numbers formatted into the SQL. The
                // subquery keeps only criteria that already have a price row under this header.
                sb.AppendFormat("WHERE a.no_magasin In({0}) ", DalvaFen.StringSQL.GenerationIN(No_Magasins));
                sb.Append("AND a.no_critmod IN(");
                sb.Append("SELECT distinct a.no_critmod ");
                sb.Append("FROM soldeprix AS sp ");
                sb.Append("LEFT JOIN soldemagasin AS sm ON(sm.no_soldemagasin = sp.no_soldemagasin) ");
                sb.Append("LEFT JOIN article AS a ON(sp.no_article = a.no_article) ");
                sb.AppendFormat("WHERE sm.no_soldeentete = {0} ", GetSoldeEnteteNoSoldeEntete());
                sb.Append(")");
                var Sq = new SQLDirectReader(ContexteMetier.Pool, sb.ToString());
                Sq.DatasTraitment += (sender, data) =>
                {
                    while (data.DataReader.Read())
                    {
                        Sq.CancelCheck();
                        ListCritmod.Add(data.DataReader.GetInt64(0));
                    }
                };

                Sq.Execute(ContexteMetier.ProgressTraitment);

                ContexteMetier.ProgressTraitment.Stats.ChangeToStep(1, ListCritmod.Count);

                ContextTransaction CTransation = BeginTransation(ContexteMetier, true);
                try
                {
                    foreach (long No_Critmod in ListCritmod)
                    {
                        LoadCritMod(ContexteMetier, No_Critmod);
                        // Keyed by pva, so prices are copied only between articles with the same
                        // base price.
                        var DicSolde = new Dictionary<decimal, _DonneeSolde>();

                        foreach (TClassTable Critmod in _ModeleEnCours.GetTables("critmod"))
                        {
                            foreach (TClassTable Article in Critmod.GetTables("article"))
                            {
                                _DonneeSolde SoldePrix = null;
                                decimal pva = (decimal)Article["pva"];
                                TClassTable SoldeStock = Article.GetTable("soldeprix");


                                if (DicSolde.ContainsKey(pva))
                                {
                                    SoldePrix = DicSolde[pva];
                                }
                                else
                                {
                                    SoldePrix = new _DonneeSolde();
                                    DicSolde.Add(pva, SoldePrix);
                                }

                                SoldePrix.Modele = _ModeleEnCours;

                                if (!SoldePrix.HashCritmod.Contains(Critmod))
                                    SoldePrix.HashCritmod.Add(Critmod);

                                SoldePrix.ListArticle.Add(Article);
                            }
                        }

                        foreach (_DonneeSolde pSolde in DicSolde.Values)
                        {
                            bool hasPs = false;
                            object[] pvss = new object[_MaxDemarque], ps = new object[_MaxDemarque];
                            List<TClassTable> LTSolder = new List<TClassTable>();
                            foreach (TClassTable Article in pSolde.ListArticle)
                            {
                                TClassTable ArticleTemp = Article;
                                TClassTable SoldeStock;

                                bool paru = false;
                                // The list holds no_magasin values, so the comparison is between
                                // store ids. A match marks the article as a target in a store
                                // being completed.
                                foreach(long no_soldemagasin in No_Magasins)
                                {
                                    if ((long)ArticleTemp["no_magasin"] == no_soldemagasin)
                                    {
                                        SoldeStock = ArticleTemp.GetTable("soldeprix");

                                        // Records that some target lacks a first price. Only then
                                        // is a criterion without a source reported as an error.
                                        if (SoldeStock["pvs1"] == null)
                                            hasPs = true;

                                        paru = true;
                                        LTSolder.Add(ArticleTemp);
                                        break;
                                    }
                                }

                                if (paru)
                                    continue;

                                // The first article from another store that has pvs1 set supplies
                                // all six reduced prices and fractions. Later articles are
                                // ignored.
                                if (pvss[0] == null)
                                {
                                    SoldeStock = ArticleTemp.GetTable("soldeprix");
                                    if (SoldeStock["pvs1"] != null)
                                    {
                                        for (int i = 0; i < _MaxDemarque; i++)
                                            pvss[i] = SoldeStock[string.Format("pvs{0}", i + 1)];

                                        for (int i = 0; i < _MaxDemarque; i++)
                                            ps[i] = SoldeStock[string.Format("p{0}", i + 1)];
                                    }
                                }
                            }

                            if (pvss[0] == null)
                            {
                                if (!ListErreur.Contains(No_Critmod) && hasPs)
                                {
                                    ListErreur.Add(No_Critmod);
                                    ListCritModErr.Add(No_Critmod);
                                }
                            }
                            else
                            {
                                // Every target article in the group receives the source values,
                                // including those that already had prices.
                                foreach (TClassTable TempArticle in LTSolder)
                                {
                                    TClassTable SoldeStock = TempArticle.GetTable("soldeprix");

                                    for (int i = 0; i < _MaxDemarque; i++)
                                        SoldeStock[string.Format("pvs{0}", (i + 1))] = pvss[i];

                                    for (int i = 0; i < _MaxDemarque; i++)
                                        SoldeStock[string.Format("p{0}", (i + 1))] = ps[i];
                                }
                            }
                        }

                        BlockSauvegarde(CTransation);
                    }

                    try
                    {
                        Commit(CTransation);
                    }
                    catch (CancelException)
                    {
                        RollBack(CTransation);
                    }
                    catch
                    {
                        RollBack(CTransation);
                        throw;
                    }
                }
                catch (CancelException)
                {
                    RollBack(CTransation);
                }
                catch
                {
                    RollBack(CTransation);
                    throw;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(MutexRead);
            }
        }

        /// <summary>
        /// Texts for the codes produced by ListCheckData; other codes are passed to the base class.
        /// </summary>
        public override string DescriptionError(int Error)
        {
            switch (Error)
            {

                case 1:
                    return LoadPack.Translate("Nom plan de solde non défini");
                case 2:
                    return LoadPack.Translate("Nombre de démarque non définie");
                case 3:
                    return LoadPack.Translate("Nombre de démarque hors champs");
                case 4:
                    return LoadPack.Translate("Periode non définie");
                case 5:
                    return LoadPack.Translate("Aucun magasin de sélectionné");
                case 6:
                    return LoadPack.Translate("Toutes les période ne sont pas définient pour tout les magasins");
                case 7:
                    return LoadPack.Translate("La monnaies n'est pas identique pour chaque magasin.");
                default:
                    return base.DescriptionError(Error);
            }
        }

        /// <summary>
        /// Codes 1 to 7 are checked in order. ndemarque N requires periode1..periode(N-1) to be
        /// positive: ndemarque 3 with periode2 = 0 gives one code 4. GetMagasins creates missing
        /// store rows as a side effect. Code 6 can appear once per selected store. Code 7 stops the
        /// store loop, so later stores are not checked.
        /// </summary>
        public override List<int> ListCheckData()
        {
            List<int> ListError = new List<int>();

            if (GetSoldeEnteteLibelle() == "")
                //Nom plan
                ListError.Add(1);

            if (_SoldeEntete["ndemarque"] == null)
            {
                //Pas de démarque
                ListError.Add(2);
            }
            else
            {
                if ((int)_SoldeEntete["ndemarque"] < 1 || (int)_SoldeEntete["ndemarque"] > _MaxDemarque)
                {
                    //Démarque hprs champs
                    ListError.Add(3);
                }
                else
                {
                    //Champ de période incomplet
                    for (int i = 1; i < (int)_SoldeEntete["ndemarque"]; i++)
                    {
                        string nc = "periode" + i;
                        if (_SoldeEntete[nc] == null || (int)_SoldeEntete[nc] <= 0)
                        {
                            ListError.Add(4);
                            break;
                        }
                    }
                }
            }

            int NCheck = 0;
            long nmonnaie = 0;
            foreach (SoldeMagasin SMagasin in GetMagasins())
            {
                if(SMagasin.SelectMagain)
                {
                    NCheck++;
                    
                    //Pas date
                    if ((SMagasin.Date1 == DateTime.MinValue || SMagasin.DateFin == DateTime.MinValue    || SMagasin.Date1 > SMagasin.DateFin))
                    {
                        ListError.Add(6);
                    }
                    // A currency id of 0 is treated as not yet seen, so the first non-zero
                    // currency becomes the reference.
                    if(nmonnaie == 0)
                        nmonnaie = SMagasin.InfoMagasin.No_Monnaies;
                    else if(nmonnaie != SMagasin.InfoMagasin.No_Monnaies)
                    {
                        ListError.Add(7);
                        break;
                    }
                }
            }

            //Pas de magasin
            if (NCheck == 0)
                ListError.Add(5);

            return ListError;
        }

    }
}
