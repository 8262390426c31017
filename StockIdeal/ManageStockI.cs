using System;
using System.Collections.Generic;
using System.Text;
using GestionBase;
using GestionBase.ClassWrite;
using RepGestionSQL;
using ExtractionWindow;
using RepGestionBase.Replication;
using Listes;
using Filters;

namespace StockIdeal
{
    /// <summary>
    /// Represente l'ensemble des classes pour le stockage des stocks ideaux en memoire
    /// </summary>
    public class ManageStockI : IEnumerable<KeyValuePair<String, List<norteRo.StockMini.StockArticle>>>
    {
        /// <summary>
        /// Currency read once in the constructor from the current user's settings;
        /// readerPrice_RawTraitement passes it as the default currency when a price is looked up.
        /// </summary>
        private String _MonnaieDefaut = "";
        /// <summary>
        /// The reference is read under the lock, but the model it points to is shared, not copied,
        /// so callers see later changes to its CritMods list.
        /// </summary>
        public GestionBase.ClassWrite.SModele Modele
        {
            get 
            {
                lock (_Mutex)
                    return _Modele;
            }
        }
        /// <summary>
        /// Unlike Modele, this getter takes no lock; LoadFromCritMod replaces the instance while
        /// holding _Mutex.
        /// </summary>
        public GestionBase.ClassWrite.TGrille_Taille GrilleTaille { get { return _GrilleTaille; } }
        /// <summary>
        /// Retourne le dictionnaires des magasins. Key = Nom du magasin / Value = Objet magasin
        /// </summary>
        public Dictionary<string, norteRo.StockMini.Magasin> MagasinsList
        {
            get 
            { 
                lock (_Mutex) 
                    return (Dictionary<string, norteRo.StockMini.Magasin>)TemplateObjet.AutoObject.StaticClone(_Magasins); 
            }
        }
        private readonly Object _Mutex = new object();

        private GestionBase.ClassWrite.SModele _Modele = null; /*!< Modele actif en cours */
        private GestionBase.ClassWrite.TGrille_Taille _GrilleTaille = null;   /*!< Contient la liste des tailles */
        private Dictionary<String, norteRo.StockMini.Magasin> _Magasins = 
            new Dictionary<string, norteRo.StockMini.Magasin>(); /*!< Contient la liste des magasins. Key = Nom du magasin / Value = Objet magasin */
        /// <summary>
        /// The three indexes must hold the same StockArticle instances; AddNewArticle is the only
        /// place that fills them, so all three always change together.
        /// </summary>
        private Dictionary<String, List<norteRo.StockMini.StockArticle>> _ArtsByCrit = 
            new Dictionary<String, List<norteRo.StockMini.StockArticle>>();    /*!< Contient la liste des articles du crit + mag actif. Key = No crit */
        private Dictionary<String, List<norteRo.StockMini.StockArticle>> _ArtsByMag = 
            new Dictionary<string, List<norteRo.StockMini.StockArticle>>();    /*!< Contient la liste des articles du crit + mag actif. Key = No mag */
        /// <summary>
        /// Key is critmod + store + size, so for a given model there is at most one article per
        /// cell of the grid; a second Add with the same key throws.
        /// </summary>
        private Dictionary<CleArticle, norteRo.StockMini.StockArticle> _ArtsByKey = 
            new Dictionary<CleArticle, norteRo.StockMini.StockArticle>();      /*!< Contient la liste des articles du crit + mag actif. Key = Look for article */

        /// <summary>
        /// Constructeur
        /// </summary>
        public ManageStockI()
        {
            // Read once here, so a change to the user's default currency after construction is not
            // picked up by this instance.
            this._MonnaieDefaut = Parametre.CurrentUser.Params.Comportement.MonnaieDefaut;
        }

        /// <summary>
        /// Charge la grille + critmod passe en parametre
        /// </summary>
        /// <param name="LoadingTraitment">Ptr progress</param>
        /// <param name="SqlPool">Connecteur SQL</param>
        /// <param name="No_CritMod">critère à charger</param>
        public void LoadFromCritMod(TemplateObjet.ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No_CritMod)
        {
            // The whole load runs under the lock, so readers never see a half-cleared state
            // between the Clear calls and the end of the queries.
            lock (_Mutex)
            {
                // All four collections are emptied before reloading; calling this again for
                // another critmod starts from scratch and keeps no edits from the earlier one.
                _ArtsByCrit.Clear(); _ArtsByKey.Clear(); _ArtsByMag.Clear();
                _Magasins.Clear();

                //1 - Chargement de la liste des magasins
                StringBuilder MagSQL = new StringBuilder();
                MagSQL.Append("SELECT m.no_magasin AS m_no_mag, m.nom AS m_nom, m.code_magasin AS m_code_mag, m.ville AS m_ville, m.t_nomsociete AS s_nom ");
                MagSQL.Append("FROM magasin AS m ");
                FrontEndFilterComponent f_edit = new FrontEndFilterComponent();
                // The filter limits the stores to those the front-end filter allows; the clause is
                // added only when it is not empty.
                f_edit.FilterQuery(MagSQL.ToString());
                if (f_edit.SQLFilter != "") { MagSQL.Append(" WHERE "); MagSQL.Append(f_edit.SQLFilter); }
                SQLDirectReader MagReader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
                // This first reader only builds the model and size grid for the critmod; the store
                // rows come from query 0 of the second reader.
                MagReader.RawTraitement += delegate(SQLDirectReader Reader)
                {
                    _Modele = SModele.CreateModeleOnCritmod(No_CritMod, Reader);
                    // The size grid depends on the model just created, so these two calls must
                    // stay in this order.
                    _GrilleTaille = TGrille_Taille.CreateGrille_Taille(_Modele.No_Grille_Taille, Reader);
                };
                MagReader.Execute(LoadingTraitment);

                //2 - Chargement de la liste des articles
                StringBuilder LibTailleSQL = new StringBuilder();
                LibTailleSQL.Append("SELECT a.no_article AS a_no_article, a.no_libtaille AS a_no_libtaille, a.no_critmod AS a_no_critmod, ");
                LibTailleSQL.Append("a.no_magasin AS a_no_magasin, a.stock AS a_stock, a.qsm AS a_mini, ");
                LibTailleSQL.Append("a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.qvt AS a_qvt, a.pva AS p_pv, ");
                LibTailleSQL.Append("l.libelle AS l_libelle, l.ordre AS l_ordre, l.no_grille_taille AS l_no_grilletaille ");
                LibTailleSQL.Append("FROM article AS a ");
                LibTailleSQL.Append("LEFT JOIN libtaille AS l ON (a.no_libtaille = l.no_libtaille) ");
                // Doubling the quotes keeps a quote in the critmod number from ending the literal
                // early; a null critmod becomes an empty string and matches only rows whose
                // critmod is empty.
                LibTailleSQL.AppendFormat("WHERE a.no_critmod = '{0}' ", (No_CritMod ?? "").Replace("'", "''"));
                // The UIDs 0 and 1 are what the switch below uses to tell stores from articles.
                SQLQuery[] querys = new SQLQuery[2] {
                        new SQLQuery(0, MagSQL.ToString()),
                        new SQLQuery(1, LibTailleSQL.ToString()),
                    };
                SQLDirectReader TailleReader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, querys);
                TailleReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    switch (SqlDataResult.Query.UID)
                    {
                        case 0:
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                String No_Mag = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_mag"));
                                // Duplicate store numbers in the result are ignored, and the first
                                // row wins.
                                if (!_Magasins.ContainsKey(No_Mag))
                                    _Magasins.Add(No_Mag, new norteRo.StockMini.Magasin(No_Mag,
                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_code_mag")),
                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_nom")),
                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("s_nom")),
                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_ville"))));
                            }
                            break;
                        // Each row goes through AddNewArticle, which throws on an empty critmod,
                        // size or store, and also on a duplicate critmod/store/size key.
                        case 1:
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                norteRo.StockMini.ArticleKey Art_Key = new norteRo.StockMini.ArticleKey(
                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_critmod")),
                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_libtaille")));
                                norteRo.StockMini.StockArticle Art = new norteRo.StockMini.StockArticle(
                                    Art_Key, SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article")));
                                Art.Stock = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_stock"));
                                Art.StockIdeal = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_mini"));
                                // The loaded value is kept as the origin; Sauvegarder writes only
                                // the articles whose ideal stock differs from it.
                                Art.StockIdealOrigin = Art.StockIdeal;
                                Art.QteVendue = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_qvt"));
                                Art.PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                                Art.PAHC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa_hc"));
                                Art.PV = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pv"));
                                Art.No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_magasin"));
                                this.AddNewArticle(Art);
                            }

                            //Suppresion des critères sans stock ideal
                            List<SCritMod> lst_todel = new List<SCritMod>();
                            // Candidates are gathered first and removed in a second loop, because
                            // removing from CritMods while enumerating it would throw.
                            foreach (SCritMod crit in _Modele.CritMods)
                                if (!_ArtsByCrit.ContainsKey(crit.No_Interne))
                                    lst_todel.Add(crit);
                            foreach (SCritMod todel in lst_todel)
                                _Modele.CritMods.Remove(todel);
                            break;
                    }
                };
                TailleReader.Execute(LoadingTraitment);
            }
        }

        /// <summary>
        /// le magasin est-il actif ?
        /// </summary>
        /// <param name="NoMagasin">No du magasin</param>
        /// <returns>oui/non</returns>
        public bool IsMagasinActif(String NoMagasin)
        {
            // A store counts as active only when at least one article is loaded for it; if a store
            // appears in _Magasins with no article, this returns false.
            lock (_Mutex)
            {
                return _ArtsByMag.ContainsKey(NoMagasin);
            }
        }
        /// <summary>
        /// retourne l'objet magasin correspondant
        /// </summary>
        /// <param name="no_mag">No du magasin</param>
        /// <returns></returns>
        public norteRo.StockMini.Magasin GetMagasinFromNo(String no_mag)
        {
            lock (_Mutex)
            {
                // Unknown store numbers throw rather than return null.
                if (_Magasins.ContainsKey(no_mag))
                    return _Magasins[no_mag];
                throw new Exception(LoadResources.LoadPack.Translate("Le numéro de magasin n'existe pas."));
            }
        }

        /// <summary>
        /// Retourne le lib taille correspondant au lib passe en parametre a partir de la grille de taille
        /// </summary>
        /// <param name="No_LibTaille">No du libtaille</param>
        /// <returns>Le lib taille ou null si non trouve</returns>
        private TLibTaille GetLibTaille(String No_LibTaille)
        {
            foreach (TLibTaille Taille in GrilleTaille.LibTailles)
            {
                if (Taille.No_Interne == No_LibTaille)
                    return Taille;
            }
            return null;
        }

        /// <summary>
        /// Ajoute un article a la liste
        /// </summary>
        /// <param name="Art">article a enregistrer</param>
        private void AddNewArticle(norteRo.StockMini.StockArticle Art)
        {
            if (Art.Key.NoCritmod == "")
                throw new ArgumentException(LoadResources.LoadPack.Translate("Le numéro de Critmod ne peut pas être nul !"), "Art.Key.NoCritmod");
            if (Art.Key.NoLibTaille == "")
                throw new ArgumentException(LoadResources.LoadPack.Translate("Le numéro de LibTaille ne peut pas être nul !"), "Art.Key.NoLibTaille");
            if (Art.No_Magasin == "")
                throw new ArgumentException(LoadResources.LoadPack.Translate("Le numéro de Magasin ne peut pas être nul !"), "Art.Key.NoMagasin");

            if (!_ArtsByCrit.ContainsKey(Art.Key.NoCritmod))
                _ArtsByCrit.Add(Art.Key.NoCritmod, new List<norteRo.StockMini.StockArticle>());
            if (!_ArtsByMag.ContainsKey(Art.No_Magasin))
                _ArtsByMag.Add(Art.No_Magasin, new List<norteRo.StockMini.StockArticle>());
            // Added to the key index first: if the key already exists this throws before the
            // article is appended to the two lists, which keeps the indexes in step.
            _ArtsByKey.Add(new CleArticle(Art.Key.NoCritmod, Art.No_Magasin, Art.Key.NoLibTaille), Art);

            _ArtsByCrit[Art.Key.NoCritmod].Add(Art);
            _ArtsByMag[Art.No_Magasin].Add(Art);
        }

        /// <summary>
        /// Retourne la liste d'articles par rapport au critere demande
        /// </summary>
        /// <param name="No_Critmod">Critmod</param>
        /// <param name="No_Magasin">No du magasin</param>
        /// <returns>La liste</returns>
        public List<norteRo.StockMini.StockArticle> GetArticlesFromCritMag(String No_Critmod, String No_Magasin)
        {
            lock (_Mutex)
            {
                List<norteRo.StockMini.StockArticle> Alist = new List<norteRo.StockMini.StockArticle>();
                // Empty string means "any"; the four branches cover every combination. A null
                // argument matches none of them and gives an empty list.
                if (No_Critmod != "" && No_Magasin != "")
                {//Critmod & Magasin
                    // Only the two-criteria branch checks that the key exists; the
                    // single-criterion branches throw KeyNotFoundException for an unknown critmod
                    // or store.
                    if (_ArtsByCrit.ContainsKey(No_Critmod))
                        foreach (norteRo.StockMini.StockArticle Art in _ArtsByCrit[No_Critmod])
                            if (Art.No_Magasin == No_Magasin)
                                Alist.Add(Art);
                }
                else if (No_Critmod == "" && No_Magasin == "")
                {//Tous
                    foreach (KeyValuePair<CleArticle, norteRo.StockMini.StockArticle> KeyValue in _ArtsByKey)
                        Alist.Add(KeyValue.Value);
                }
                else if (No_Critmod != "" && No_Magasin == "")
                {//Critmod
                    foreach (norteRo.StockMini.StockArticle Art in _ArtsByCrit[No_Critmod])
                        Alist.Add(Art);
                } 
                else if (No_Critmod == "" && No_Magasin != "")
                {//Magasin
                    foreach (norteRo.StockMini.StockArticle Art in _ArtsByMag[No_Magasin])
                        Alist.Add(Art);
                }
                
                // A new list is returned, but it holds the same article objects, so changes to its
                // items change the stored data.
                return Alist;
            }
        }

        /// <summary>
        /// Retourne l'objet articl correspondant a la cle passee en parametre
        /// </summary>
        /// <param name="ArtKey">cle rechercheé</param>
        /// <returns>article ou null</returns>
        private norteRo.StockMini.StockArticle GetArticle(CleArticle ArtKey)
        {
            // Re-entering the lock is fine here because Monitor locks are reentrant on the same
            // thread, and callers already hold _Mutex.
            lock (_Mutex)
            {
                if (_ArtsByKey.ContainsKey(ArtKey))
                    return _ArtsByKey[ArtKey];
                return null;
            }
        }

        /// <summary>
        /// Crée ou met a jour un articele dans le dico, uniquement pour la qte ideale
        /// </summary>
        /// <param name="ArtKey">Cle article</param>
        /// <param name="Qte">Quantité</param>
        public void CreateOrUpdateQteIdeale(CleArticle ArtKey, int Qte)
        {
            lock (_Mutex)
            {
                norteRo.StockMini.StockArticle Art = GetArticle(ArtKey);
                // A missing cell is created with no article number, so Sauvegarder will treat it
                // as a new article and look up its price.
                if (Art == null)
                {
                    Art = new norteRo.StockMini.StockArticle(new norteRo.StockMini.ArticleKey(ArtKey.NoCritmod, ArtKey.NoLibTaille));
                    Art.No_Magasin = ArtKey.NoMagasin;
                    Art.StockIdeal = Qte;
                    AddNewArticle(Art);
                }
                // Repeated for the new case too; it is harmless, and for an existing article it
                // only sets the value again, since the key already fixes the store.
                Art.No_Magasin = ArtKey.NoMagasin;
                Art.StockIdeal = Qte;
            }
        }

        /// <summary>
        /// Copie d'une ligne vers une autre
        /// </summary>
        /// <param name="src_NoCritmod">ligne source</param>
        /// <param name="src_NoMag">colonne source</param>
        /// <param name="dst_NoCritmod">ligne dest</param>
        /// <param name="dst_NoMag">colonne dest</param>
        /// <param name="bOverwrite">true:tout écraser, false : écraser les qte a 0 lorsqu'il y a une qte</param>
        private void CopyLine(String src_NoCritmod, String src_NoMag, String dst_NoCritmod, String dst_NoMag, bool bOverwrite)
        {
            lock (_Mutex)
            {
                // Overwrite first zeroes the destination row, so sizes that are missing at the
                // source end up at 0 rather than keeping their old value.
                if (bOverwrite)
                {
                    // Throws KeyNotFoundException if the destination critmod has no articles yet.
                    foreach (norteRo.StockMini.StockArticle Art in _ArtsByCrit[dst_NoCritmod])
                        if (Art.No_Magasin == dst_NoMag) Art.StockIdeal = 0;
                    foreach (norteRo.StockMini.StockArticle Art in GetArticlesFromCritMag(src_NoCritmod, src_NoMag))
                        CreateOrUpdateQteIdeale(new CleArticle(dst_NoCritmod, dst_NoMag, Art.Key.NoLibTaille), Art.StockIdeal);
                }
                else
                {
                    foreach (norteRo.StockMini.StockArticle Art in GetArticlesFromCritMag(src_NoCritmod, src_NoMag))
                    {
                        CleArticle cle = new CleArticle(dst_NoCritmod, dst_NoMag, Art.Key.NoLibTaille);
                        norteRo.StockMini.StockArticle DstArt = GetArticle(cle);
                        if (DstArt == null)
                        {
                            DstArt = new norteRo.StockMini.StockArticle(new norteRo.StockMini.ArticleKey(cle.NoCritmod, cle.NoLibTaille));
                            DstArt.No_Magasin = cle.NoMagasin;
                            AddNewArticle(DstArt);
                        }
                        DstArt.No_Magasin = cle.NoMagasin;
                        // Non-overwrite mode fills only cells whose value is 0; a destination that
                        // already has a quantity is kept.
                        if (DstArt.StockIdeal == 0)
                            DstArt.StockIdeal = Art.StockIdeal;
                    }
                }
            }
        }

        /// <summary>
        /// Copie une grille vers les autres magasins
        /// </summary>
        /// <param name="MakeSameTraitment">Ptr pour la gestion visuelle</param>
        /// <param name="no_crit">No du critere source</param>
        /// <param name="no_mag">No du magasin source</param>
        public void MakeSameOneCritInEachMag(TemplateObjet.ProgressTraitment MakeSameTraitment, String no_crit, String no_mag)
        {
            lock (_Mutex)
            {
                // Every store known from the store query is a target, even one with no articles
                // yet; its cells are created by CopyLine.
                foreach (String No_Mag in _Magasins.Keys)
                {
                    if (No_Mag != no_mag)
                    {
                        this.CopyLine(no_crit, no_mag, no_crit, No_Mag, true);
                        MakeSameTraitment.CancelCheck();
                    }
                }
            }
        }

        /// <summary>
        /// Copie une grille de tous les critères vers le magasin
        /// </summary>
        /// <param name="MakeSameTraitment">Ptr pour la gestion visuelle</param>
        /// <param name="no_crit">No du critere source</param>
        /// <param name="no_mag">No du magasin source</param>
        public void MakeSameAllCritInOneMag(TemplateObjet.ProgressTraitment MakeSameTraitment, String no_crit, String no_mag)
        {
            lock (_Mutex)
            {
                foreach (SCritMod Crit in _Modele.CritMods)
                {
                    // Compares against No_Critmod, while the load step and the price lookup match
                    // articles on No_Interne.
                    if (Crit.No_Critmod != no_crit)
                    {
                        this.CopyLine(no_crit, no_mag, Crit.No_Critmod, no_mag, true);
                        MakeSameTraitment.CancelCheck();
                    }
                }
            }
        }

        /// <summary>
        /// COpie d'une ligne source vers toutes les autres
        /// </summary>
        /// <param name="MakeSameTraitment">Ptr pour la gestion visuelle</param>
        /// <param name="no_crit">No du critere source</param>
        /// <param name="no_mag">No de la couleur source</param>
        public void MakeSameAllCritInEachMag(TemplateObjet.ProgressTraitment MakeSameTraitment, String no_crit, String no_mag)
        {
            lock (_Mutex)
            {
                foreach (SCritMod Crit in _Modele.CritMods)
                    foreach (String No_Mag in _Magasins.Keys)
                        if (Crit.No_Critmod != no_crit || No_Mag != no_mag)
                        {
                            this.CopyLine(no_crit, no_mag, Crit.No_Critmod, No_Mag, true);
                            MakeSameTraitment.CancelCheck();
                        }
            }
        }

        /// <summary>
        /// Copie strictement toutes les lignes source dans les autres qui sont vides
        /// </summary>
        /// <param name="MakeSameTraitment">Ptr pour la gestion visuelle</param>
        /// <param name="no_crit">No du critere source</param>
        /// <param name="no_mag">No du magasin source</param>
        public void MakeSameAllEmptyFields(TemplateObjet.ProgressTraitment MakeSameTraitment, String no_crit, String no_mag)
        {
            lock (_Mutex)
            {
                foreach (SCritMod Crit in _Modele.CritMods)
                    foreach (String No_Mag in _Magasins.Keys)
                        if (Crit.No_Critmod != no_crit || No_Mag != no_mag)
                        {
                            this.CopyLine(no_crit, no_mag, Crit.No_Critmod, No_Mag, false);
                            MakeSameTraitment.CancelCheck();
                        }
            }
        }

        /// <summary>
        /// Copie d'une taille vers les autres du meme crit + mag
        /// </summary>
        /// <param name="MakeSameTraitment">Ptr pour la gestion visuelle</param>
        /// <param name="no_crit">No du critere source</param>
        /// <param name="no_mag">No de la couleur source</param>
        /// <param name="valeur">valeur a copier</param>
        public void MakeSameAllTailles(TemplateObjet.ProgressTraitment MakeSameTraitment, String no_crit, String no_mag, int valeur)
        {
            lock (_Mutex)
            {
                // The destination key is built from the source article's own critmod, store and
                // size, so each lookup finds that same article; the effect is to set every loaded
                // size of this row to valeur.
                foreach (norteRo.StockMini.StockArticle SrcArt in GetArticlesFromCritMag(no_crit, no_mag))
                {
                    CleArticle cle = new CleArticle(no_crit, no_mag, SrcArt.Key.NoLibTaille);
                    norteRo.StockMini.StockArticle DstArt = GetArticle(cle);
                    if (DstArt == null)
                    {
                        DstArt = new norteRo.StockMini.StockArticle(new norteRo.StockMini.ArticleKey(cle.NoCritmod, cle.NoLibTaille));
                        this.AddNewArticle(DstArt);
                    }
                    DstArt.StockIdeal = valeur;
                }
                // Cancellation is checked once, after the whole row, not per size.
                MakeSameTraitment.CancelCheck();
            }
        }

        /// <summary>
        /// retourne l'ensemble des modifications
        /// </summary>
        /// <param name="Source">ptr traitement en cours</param>
        /// <returns>retourne l'ensemble des modifs</returns>
        public Instructions Sauvegarder(TemplateObjet.ProgressTraitment Source)
        {
            lock (_Mutex)
            {
                Instructions Instructs = new Instructions();
                // Writes only the changed cells: existing articles get an update of qsm alone, and
                // cells created in memory get a full insert with prices looked up.
                foreach (norteRo.StockMini.StockArticle Art in _ArtsByKey.Values)
                {
                    if (Art.StockIdeal != Art.StockIdealOrigin)
                    {
                        if (Art.NoArticle != "")
                            Instructs.Add(new InstMajArticle(Art.NoArticle, true,
                                new Field[] { new Field("qsm", Art.StockIdeal) }
                            ));
                        else
                        {
                            DesignProgress.Traitment GetPriceTraitment = new DesignProgress.Traitment();
                            GetPriceTraitment.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(getPrice_TraitmentProc);
                            GetPriceTraitment.ContextData = Art;
                            GetPriceTraitment.Execute(Source);
                            // ContextReturnData stays unset when the price step returns early
                            // (size not in the grid), so ArtModif may be null here.
                            norteRo.StockMini.StockArticle ArtModif = (norteRo.StockMini.StockArticle)GetPriceTraitment.ContextReturnData;
                            if (ArtModif == null)
                                continue;

                            InstArticle Inst = new InstArticle(
                                new Field("no_article", ArtModif.NoArticle),
                                new Field("no_critmod", ArtModif.Key.NoCritmod),
                                new Field("no_magasin", ArtModif.No_Magasin),
                                new Field("no_libtaille", ArtModif.Key.NoLibTaille),
                                new Field("qsm", ArtModif.StockIdeal),
                                new Field("pa", ArtModif.PA),
                                new Field("pa_hc", ArtModif.PAHC),
                                new Field("pva", ArtModif.PV)
                            );
                            Instructs.Add(Inst);
                        }
                    }
                }
                return Instructs;
            }
        }

        /// <summary>
        /// Fait le lien avec le SQL directReader
        /// </summary>
        /// <param name="Source">Ptr traitment</param>
        /// <param name="Stats">progress</param>
        private void getPrice_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // Runs inside a progress traitment; the article travels in through ContextData and
            // comes back through ContextReturnData.
            SQLDirectReader readerPrice = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
            readerPrice.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readerPrice_RawTraitement);
            readerPrice.ContextData = Source.ContextData;
            readerPrice.Execute(Source);
            Source.ContextReturnData = readerPrice.ContextReturnData;
        }

        /// <summary>
        /// Recherche le prix d'un article correspondant a la cle d'article passe en param Stockage du resultat dans context return data
        /// </summary>
        /// <param name="Reader">pointeur traitement en cours</param>
        void readerPrice_RawTraitement(SQLDirectReader Reader)
        {
            lock (_Mutex)
            {
                InstArticle.GuessPrice objPrice;
                norteRo.StockMini.StockArticle Art = (norteRo.StockMini.StockArticle)Reader.ContextData;
                // An early return leaves ContextReturnData unset.
                if (Art == null)
                    return;
                TLibTaille LibTaille = this.GetLibTaille(Art.Key.NoLibTaille);
                if (LibTaille == null)
                    return;
                SCritMod Crit = null;
                // Crit stays null if no colour of the model has this critmod's internal number;
                // the step then returns early.
                foreach (SCritMod crit in _Modele.CritMods)
                {
                    if (Art.Key.NoCritmod == crit.No_Interne)
                    {
                        Crit = crit;
                        break;
                    }
                }
                if (Crit == null)
                    return;
                InfosReaders.InfosMagasin myMag = LienSGBDM.SGBDM.Magasins.GetByNo(Art.No_Magasin);
                objPrice = new InstArticle.GuessPrice();
                // The store's own currency is passed with the user's default currency and decimal
                // setting, so that prices can be converted.
                if (objPrice.FindPrice(Reader, LienSGBDM.SGBDM.ListeConnexions, Crit.Pm, Art.Key.NoCritmod, Art.No_Magasin, 
                    Art.Key.NoLibTaille, myMag.Monnaie.NoMonnaie, _MonnaieDefaut, Parametre.CurrentUser.Params.Comportement.TailleDecimal))
                {
                    if (objPrice != null)
                    {
                        Art.PA = objPrice.PA;
                        // PCF from the price lookup is stored as the article's PAHC.
                        Art.PAHC = objPrice.PCF;
                        Art.PV = objPrice.PVA;
                    }
                    Reader.ContextReturnData = Art;
                }
                else
                    throw new logger.UEG_Exception(150994958);
            }
        }
        /// <summary>
        /// Only the creation of the enumerator takes the lock; iterating happens outside it and
        /// gives the live per-store lists, not copies.
        /// </summary>
        public IEnumerator<KeyValuePair<string, List<norteRo.StockMini.StockArticle>>> GetEnumerator()
        {
            lock (_Mutex)
                return _ArtsByMag.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            lock (_Mutex)
                return _ArtsByMag.GetEnumerator();
        }
    }

    /// <summary>
    /// Clé pour retrouver les articles par la suite
    /// </summary>
    public struct CleArticle
    {
        public String NoCritmod;    /*$< No du critermod */
        public String NoMagasin;    /*$< No du magasin*/
        public String NoLibTaille;  /*$< No de la taille*/

        public CleArticle(String NoCrit, String NoMag, String NoTaille)
        {
            NoCritmod = NoCrit;
            NoMagasin = NoMag;
            NoLibTaille = NoTaille;
        }
        public override String ToString()
        {
            // The store is left out of the text, so two keys for different stores print the same.
            return String.Format("Crit {0} | Taille {1}", NoCritmod, NoLibTaille);
        }
    }

}
