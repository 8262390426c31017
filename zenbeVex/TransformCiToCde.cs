/*
 * Turns an internal transfer into supplier order insert instructions for receiving articles that
 * lack stock. LoadWorkDatas must run first. It runs two queries through one reader: one for the
 * brand and suppliers behind each transferred criterion, and one for the stock, prices and tax
 * rates of each receiving article. getF_DatasTraitment fills the shared dictionaries from those
 * two result sets. SaveCommandes reads them to build one order header per receiving shop and
 * supplier, one order line per criterion and one detail per short article, logging what was and
 * was not converted. It only builds instructions and a log and issues no query itself.
 */
using System;
using System.Collections.Generic;
using System.Text;

using RepGestionSQL;
using GestionBase.ClassWrite;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using LoadResources;
using TemplateObjet;
using Replication = RepGestionBase.Replication;

namespace zenbeVex
{
    public class TransformCiToCde
    {
        private ManageTransfert _Transfert = null;
        /// <summary>
        /// Receiving articles keyed by article number, filled from result set 1; every detail's
        /// NoArticleR must be present or the dictionary indexers in SaveCommandes and
        /// LigneACommander throw.
        /// </summary>
        private Dictionary<String, InfosArticle> _Articles = new Dictionary<String, InfosArticle>();
        /// <summary>
        /// Per article, its two tax values in a fixed order: index 0 comes from the tax with ordre
        /// 1, index 1 from the tax with ordre 10.
        /// </summary>
        private Dictionary<String, LTauxTaxe[]> _TTaxesParArticle = new Dictionary<string, LTauxTaxe[]>();

        /// <summary>
        /// Criterion number to brand number; a criterion counts as known once its first row has
        /// been read.
        /// </summary>
        private Dictionary<String, String> _CritereAndMarque = new Dictionary<String, String>();
        /// <summary>
        /// Brand number to brand name.
        /// </summary>
        private Dictionary<String, String> _Marques = new Dictionary<String, String>();
        /// <summary>
        /// Brand number to its supplier numbers in first-seen order; the entry at index 0 is the
        /// supplier each order for that brand goes to.
        /// </summary>
        private Dictionary<String, List<String>> _FournisseursParMarque = new Dictionary<String, List<String>>();

        public TransformCiToCde(ManageTransfert transfert)
        {
            _Transfert = transfert;
        }

        public ManageTransfert Transfert
        {
            get
            {
                return _Transfert;
            }
        }

        public Dictionary<String, String> Marques
        {
            get
            {
                return _Marques;
            }
        }

        /// <summary>
        /// Returns the live dictionary, so changing the order of a brand's list changes which
        /// supplier GetNoFournFromNoCritmod picks.
        /// </summary>
        public Dictionary<String, List<String>> FournisseursParMarque
        {
            get
            {
                return _FournisseursParMarque;
            }
        }

        /// <summary>
        /// True as soon as one brand has at least two suppliers, meaning index 0 is not the only
        /// possible pick; false when there are no brands.
        /// </summary>
        public bool NeedToDisplayFournisseursChoice
        {
            get
            {
                foreach (KeyValuePair<String, List<String>> pair in _FournisseursParMarque)
                    if(pair.Value.Count > 1)
                        return true;
                return false;
            }
        }

        /// <summary>
        /// Query UIDs 0 and 1 are what getF_DatasTraitment switches on, so they must stay in step
        /// with its cases. Each call clears and refills the dictionaries.
        /// </summary>
        public void LoadWorkDatas(ProgressTraitment Traitement, ISqlConnectionsPool SqlPool)
        {
            StringBuilder sbQueryCriteres = new StringBuilder();
            sbQueryCriteres.Append("SELECT DISTINCT marq.no_marque, marq.nom, lfm.no_fournisseur, c.no_critmod ");
            sbQueryCriteres.Append("FROM critmod AS c ");
            sbQueryCriteres.Append("LEFT JOIN modele AS mod ON (c.no_modele = mod.no_modele) ");
            sbQueryCriteres.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
            sbQueryCriteres.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
            // The LEFT JOINs keep a criterion row even when it has no brand; such rows are dropped
            // later by the IsDBNull check.
            sbQueryCriteres.AppendFormat("WHERE c.no_critmod IN ({0}) ", StringSQL.GenerationIN(_Transfert.GetNumerosCriteres()));

            StringBuilder sbQueryArticles = new StringBuilder();
            sbQueryArticles.Append("SELECT a.no_article AS a_no_article, a.stock AS a_stock, a.cde AS a_cde, ");
            // Each tax comes back as 1 plus its rate, so a 0.2 rate gives 1.2 and a missing rate
            // gives 1.
            sbQueryArticles.Append("a.pa AS a_pa, a.pa_hc AS a_pahc, a.pva AS p_pv, COALESCE(tt1.taux,0)+1 AS taxe1, COALESCE(tt2.taux,0)+1 AS taxe2 ");
            sbQueryArticles.Append("FROM article AS a ");
            sbQueryArticles.Append("LEFT JOIN critmod AS c on (a.no_critmod = c.no_critmod) ");
            sbQueryArticles.Append("LEFT JOIN modele AS mod ON (c.no_modele = mod.no_modele) ");
            sbQueryArticles.Append("LEFT JOIN magasin AS mag ON (a.no_magasin = mag.no_magasin) ");
            // Taxes are matched on the model's tax group and the shop's country; ordre 1 feeds
            // taxe1 and ordre 10 feeds taxe2.
            sbQueryArticles.Append("LEFT JOIN taxe AS tax1 ON (mod.no_groupe_taxe = tax1.no_groupe_taxe AND mag.no_pays = tax1.no_pays AND tax1.ordre = 1) ");
            sbQueryArticles.Append("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = tax1.no_taxe AND ");
            // Keeps only the latest rate dated on or before now with quarantaine '0'; {0} receives
            // 0 and {1} today's formatted date.
            sbQueryArticles.AppendFormat("tt1.date IN (SELECT MAX(ttx1.date) FROM tauxtaxe AS ttx1 WHERE ttx1.date <= '{1}' AND ttx1.no_taxe = tax1.no_taxe AND ttx1.quarantaine = '{0}')) ", 0, StringSQL.FormatSQLDate(DateTime.Now));
            sbQueryArticles.Append("LEFT JOIN taxe AS tax2 ON (mod.no_groupe_taxe = tax2.no_groupe_taxe AND mag.no_pays = tax2.no_pays AND tax2.ordre = 10) ");
            sbQueryArticles.Append("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = tax2.no_taxe AND ");
            sbQueryArticles.AppendFormat("tt2.date IN (SELECT MAX(ttx2.date) FROM tauxtaxe AS ttx2 WHERE ttx2.date <= '{1}' AND ttx2.no_taxe = tax2.no_taxe AND ttx2.quarantaine = '{0}')) ", 0, StringSQL.FormatSQLDate(DateTime.Now));
            // Only the receiving articles of the transfer are read.
            sbQueryArticles.AppendFormat("WHERE a.no_article IN ({0}) ", StringSQL.GenerationIN(_Transfert.GetNumerosArticlesRecepteurs()));

            SQLDirectReader Query = new SQLDirectReader(SqlPool,
                new SQLQuery(0, sbQueryCriteres.ToString()), 
                new SQLQuery(1, sbQueryArticles.ToString())
                );
            Query.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getF_DatasTraitment);
            Query.Execute(Traitement);
        }

        /// <summary>
        /// Called once per result set and dispatches on the UID given in LoadWorkDatas.
        /// </summary>
        private void getF_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            switch (SqlDataResult.Query.UID)
            {
                case 0: //Marque - Fournisseur - Critere
                    _Marques.Clear();
                    _FournisseursParMarque.Clear();
                    _CritereAndMarque.Clear();

                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        // Rows whose criterion has no brand are ignored, so such criteria never
                        // enter _CritereAndMarque and later map to an empty supplier.
                        if (!SqlDataResult.DataReader.IsDBNull(0))
                        {
                            String no_marque = SqlDataResult.DataReader.GetString(0);
                            String marque = SqlDataResult.DataReader.GetString(1);
                            String no_fournisseur = SqlDataResult.DataReader.GetString(2);
                            String critmod = SqlDataResult.DataReader.GetString(3);

                            // For a criterion already seen, only a new supplier is appended, to
                            // the brand recorded on this row; a supplier already listed is not
                            // added again.
                            if (_CritereAndMarque.ContainsKey(critmod))
                            {
                                if (!_FournisseursParMarque[no_marque].Contains(no_fournisseur))
                                    _FournisseursParMarque[no_marque].Add(no_fournisseur);
                            }
                            else
                            {
                                // First row for a criterion: records its brand and, if the brand
                                // is new, starts its supplier list with this row's supplier. When
                                // the brand already came from another criterion, this row's
                                // supplier is not added here.
                                _CritereAndMarque.Add(critmod, no_marque);

                                if (!_Marques.ContainsKey(no_marque))
                                {
                                    _Marques.Add(no_marque, marque);
                                    List<String> fournisseurs = new List<string>();
                                    fournisseurs.Add(no_fournisseur);
                                    _FournisseursParMarque.Add(no_marque, fournisseurs);
                                }
                            }
                        }
                    }
                    break;
                case 1: //Articles
                    // Rebuilds both article maps; a repeated article number would throw at Add.
                    _Articles.Clear();
                    _TTaxesParArticle.Clear();

                    while (SqlDataResult.DataReader.Read())
                    {
                        InfosArticle Article = new InfosArticle();
                        Article.No_Article = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article"));
                        // Available quantity is stock plus quantity already on order, e.g. stock 2
                        // and cde 1 give 3; orders are placed only beyond that.
                        Article.QteEnStock = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_stock")) + SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_cde"));
                        Article.PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                        Article.PAHC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pahc"));
                        Article.PV = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pv"));

                        LTauxTaxe taxe1 = new LTauxTaxe();
                        taxe1.Taux = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1"));
                        LTauxTaxe taxe2 = new LTauxTaxe();
                        taxe2.Taux = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2"));

                        _Articles.Add(Article.No_Article, Article);
                        // Array order matters: index 0 goes to taxe1 and index 1 to taxe2 in the
                        // detail insert.
                        _TTaxesParArticle.Add(Article.No_Article, new LTauxTaxe[2] { taxe1, taxe2 });
                    }
                    break;
            }
        }

        /// <summary>
        /// Supplier for a criterion is the first entry of its brand's list. A criterion without a
        /// brand row gives an empty string, so such lines are grouped under one header with an
        /// empty supplier.
        /// </summary>
        private String GetNoFournFromNoCritmod(String no_critmod)
        {
            if (_CritereAndMarque.ContainsKey(no_critmod))
                return _FournisseursParMarque[_CritereAndMarque[no_critmod]][0];
            else
                return "";
        }

        /// <summary>
        /// True when at least one detail asks for more than the receiving article has in stock plus
        /// on order; a line with no details gives false.
        /// </summary>
        private bool LigneACommander(ManageTransfertLigne ligne)
        {
            foreach (ManageTransfertDetail detail in ligne)
                if (detail.QteATransferer > _Articles[detail.NoArticleR].QteEnStock)
                    return true;
            return false;
        }

        /// <summary>
        /// Works in two passes. The first finds which receiving shop and supplier pairs need an
        /// order header. The second builds each header's lines and details. Requires LoadWorkDatas
        /// to have loaded every receiving article of the transfer.
        /// </summary>
        public RepGestionBase.Replication.Instructions SaveCommandes(out LogWriter logWriter)
        {
            TEntCdes _TEntCdes = new TEntCdes();
            // The log is titled with the transfer code at error level and is returned even when no
            // order results.
            logWriter = new LogWriter(String.Format("Conversion de la CI «{0}»",
                DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(_Transfert.CodeTransfert))),
                TypeLogApplicatif.Erreur);
            logWriter.DateTime = DateTime.Now;

            foreach (ManageTransfertLigne ligne_cli in _Transfert.LignesTra)
            {
                foreach (ManageTransfertDetail detail in ligne_cli)
                {
                    // Only decides whether the shop and supplier need an order header. Details are
                    // added later only for articles of a matching line that lack stock.
                    if (detail.QteATransferer > _Articles[detail.NoArticleR].QteEnStock)
                    {
                        // L'article en destination n'a pas de stock, on le met en commande.
                        TEntCde _TEntCde = null;
                        // Linear search for a header with the same shop and supplier, so each pair
                        // yields a single header.
                        foreach (TEntCde l_entcde in _TEntCdes)
                        {
                            if (l_entcde.No_Magasin == ligne_cli.NoMagasinR && l_entcde.No_Fournisseur == GetNoFournFromNoCritmod(ligne_cli.NoCritmod))
                            {
                                _TEntCde = l_entcde;
                                break;
                            }
                        }

                        if (_TEntCde == null)
                        {
                            _TEntCde = new TEntCde();
                            _TEntCde.No_Magasin = ligne_cli.NoMagasinR;
                            _TEntCde.No_Fournisseur = GetNoFournFromNoCritmod(ligne_cli.NoCritmod);
                            _TEntCdes.Add(_TEntCde);
                        }
                    }
                    else
                    {
                        // Written once per detail with enough quantity, so one line can log this
                        // message several times.
                        logWriter.Add(LoadPack.StringFormat("Des articles de la ligne «{0}» à destination du magasin [(MAG {1})] n'ont pas été ajoutés à la commande car leur stock doit être suffisant ou ils sont déjà en commande.",
                            DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(ligne_cli.CodeLigne)), ligne_cli.NoMagasinR), Typeligne.Erreur);
                    }
                }
            }

            Instructions instrs = new Instructions();

            foreach (TEntCde commande in _TEntCdes)
            {
                // Header fields are the transfer's collection, supplier, shop, today's date, a
                // label naming the internal order, the transfer's CoefPA, maj 0 and flag_type 256;
                // code_ent is generated per no_collection.
                InstructionInsert instr_entcde = new InstructionInsert("entcde", new Replication.Field[] { 
                    new Replication.Field("no_collection", _Transfert.CollectionTransfert.NoCollection), 
                    new Replication.Field("no_fournisseur", commande.No_Fournisseur),
                    new Replication.Field("no_magasin", commande.No_Magasin),
                    new Replication.Field("date_ent", DateTime.Now),
                    new Replication.Field("libelle", LoadPack.StringFormat("Généré depuis la commande interne «{0}»",
                DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(_Transfert.CodeTransfert)))),
                    new Replication.Field("coef_pa", _Transfert.CoefPA),
                    new Replication.Field("maj", 0),
                    new Replication.Field("flag_type", 256) },
                    new Replication.AutoCode("code_ent", "no_collection", ""),
                    new Replication.AutoMulti("entmulti"));
                instrs.Add(instr_entcde);

                // Order lines of this header keyed by criterion, so two transfer lines with the
                // same criterion and shop share one order line.
                Dictionary<String, InstructionInsert> instrs_ligcde = new Dictionary<string, InstructionInsert>();

                foreach (ManageTransfertLigne ligne_cli in _Transfert.LignesTra)
                {
                    // Uses the same shop and supplier test as the header grouping, so each line
                    // needing an order lands in exactly one order.
                    if (ligne_cli.NoMagasinR == commande.No_Magasin && GetNoFournFromNoCritmod(ligne_cli.NoCritmod) == commande.No_Fournisseur && LigneACommander(ligne_cli))
                    {
                        InstructionInsert instr_ligcde = null;   
                        if (instrs_ligcde.ContainsKey(ligne_cli.NoCritmod))
                            instr_ligcde = instrs_ligcde[ligne_cli.NoCritmod];
                        else
                        {
                            // code_ligne is generated per no_entcde of the parent header.
                            instr_ligcde = new InstructionInsert("ligcde", new Replication.Field[] { 
                                new Replication.Field("no_critmod", ligne_cli.NoCritmod),
                                new Replication.Field("date_liv", DateTime.Now)},
                                new Replication.AutoCode("code_ligne", "no_entcde", ""),
                                new Replication.AutoMulti("ligmulti"));
                            instrs_ligcde.Add(ligne_cli.NoCritmod, instr_ligcde);
                        }

                        foreach (ManageTransfertDetail detail in ligne_cli)
                        {
                            InfosArticle infoArticle = _Articles[detail.NoArticleR];
                            // Details with enough available quantity are skipped, so only short
                            // articles are ordered.
                            if (detail.QteATransferer <= infoArticle.QteEnStock)
                                continue;
                            LTauxTaxe[] taxes = _TTaxesParArticle[detail.NoArticleR];

                            InstructionInsert instr_detcde = new InstructionInsert("detcde", new Replication.Field[] { 
                                new Replication.Field("no_article", detail.NoArticleR), 
                                new Replication.Field("qt_cde", detail.QteATransferer - infoArticle.QteEnStock),
                                new Replication.Field("pa", infoArticle.PA),
                                new Replication.Field("pa_hc", infoArticle.PAHC),
                                new Replication.Field("pv", infoArticle.PV),
                                new Replication.Field("taxe1", taxes[0].Taux),
                                new Replication.Field("taxe2", taxes[1].Taux) });
                            instr_ligcde.Instructions.Add(instr_detcde);
                        }

                        logWriter.Add(LoadPack.StringFormat("Ligne «{0}» à destination du magasin [(MAG {1})] convertie.",
                            DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(ligne_cli.CodeLigne)), ligne_cli.NoMagasinR), Typeligne.Information);
                    }
                }

                // Order lines are attached only after every transfer line is scanned, since one
                // criterion's line may collect details from several transfer lines.
                foreach (InstructionInsert ligcde in instrs_ligcde.Values)
                    instr_entcde.Instructions.Add(ligcde);
            }

            // No header means no detail exceeded its available quantity, so an empty instruction
            // set is returned with an error entry.
            if(_TEntCdes.Count == 0)
                logWriter.Add(LoadPack.StringFormat("La commande interne «{0}» n'a pas pu être transformée en commande. Il est probable que le stock soit suffisant ou que tous les articles soient déjà en commande.",
                            DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(_Transfert.CodeTransfert))), Typeligne.Erreur);

            return instrs;
        }
    }
}
