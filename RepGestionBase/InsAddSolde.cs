/*
 * On a site where Daemon.IsTLR is set, this finds each article of the given no_critmod that has no
 * soldeprix row for a soldemagasin of its magasin, while another article with the same no_critmod
 * and magasin already has one. It fills the gap by copying prices from the closest matching
 * soldeprix row. The copied rows become InstInsertToUpdateMagic instructions on soldeprix, grouped
 * by no_magasin and handed to AddDifferer in one call per magasin. Apart from these reads,
 * _WriteSql runs no SQL of its own. It ends by switching the instruction to Replicateur and
 * registering a NoReturn for soldeprix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using RepGestionBase.Replication;
using logger;
using RepGestionSQL;
using TemplateObjet;

namespace RepGestionBase
{
    /// <summary>
    /// Derives from InstInsToUpdate but overrides _WriteSql without calling the base, so the
    /// insert-or-update logic of the base class is not run for this instruction.
    /// </summary>
    public class InsAddSolde : InstInsToUpdate
    {
        /// <summary>
        /// Number of p/pvs column pairs copied. It drives both the generated SELECT column lists
        /// and the reader ordinals: with 6, columns 1 to 12 are read as p1, pvs1 up to p6, pvs6,
        /// and column 13 as quarantaine.
        /// </summary>
        private const int MaxP100 = 6;

        /// <summary>
        /// One row of the article selection query, held as strings. Each field starts as an empty
        /// string rather than null.
        /// </summary>
        private class _Article
        {
            public string No_Article = "";
            public string No_SoldeMagasin = "";
            public string No_SoldeEntete = "";
            public string No_Magasin = "";
        }

        #region Constructeur

        public InsAddSolde()
        {
            // ne rien mettre la dedans
        }

        /// <summary>
        /// Targets the soldeprix table and carries only no_critmod, which _WriteSql reads back as
        /// the criterion for the whole computation.
        /// </summary>
        public InsAddSolde(string No_CritMod)
            :
            base("soldeprix",
                 new Field[] {
                       new Field("no_critmod", No_CritMod)
                     }
            ) { }

        #endregion

        /// <summary>
        /// Quotes a value as an SQL string literal by doubling each embedded quote, so l'article
        /// becomes 'l''article'. A null value yields the empty literal ''.
        /// </summary>
        private static string Litteral(string valeur)
        {
            return "'" + (valeur == null ? "" : valeur.Replace("'", "''")) + "'";
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            // Created before any work and added to NoReturns at the end, whether or not any prices
            // were generated.
            NoReturn NoReturn = new NoReturn(this, _Table);

            bool pm = false;
                        
            // Only an instruction already marked Replicateur renumbers its keys first. The end of
            // this method sets that mark, so a second call on the same object takes this branch.
            if (TypeInstruction == DalvaFen.TypeInstruction.Replicateur)
            {
                _ChangeNumeroKey(); 
            }

            // On calcul les articles soldés pour chacun des magasins liés à la table article ayant un routage commun que les articles soldés 
            // et on met à jour la table soldeprix du RC en générant les différer n° 30
            
            if (_Operation._Environment.Daemon.IsTLR)
            {
                // Optimisation de la génération des prix soldés

                // I - Variables
                string No_CritMod = _Fields.ValeurChamp("no_critmod");

                StringBuilder strsql = new StringBuilder();
                // Création de la liste des articles et du solde associé
                {
                    #region Creation de la liste des articles
                    // Each article of the critmod is joined to the soldemagasin rows of its
                    // magasin and to their soldeentete. The WHERE clause keeps only rows that have
                    // a soldemagasin.
                    strsql.Append("SELECT a.no_article, c.pm, sm.no_soldemagasin, sm.no_soldeentete, a.no_magasin ");
                    strsql.Append("FROM critmod AS c ");
                    strsql.Append("LEFT JOIN article AS a ON(a.no_critmod = c.no_critmod) ");
                    strsql.Append("RIGHT JOIN soldemagasin AS sm ON(a.no_magasin = sm.no_magasin) ");
                    strsql.Append("RIGHT JOIN soldeentete AS se ON(sm.no_soldeentete = se.no_soldeentete) ");

                    strsql.AppendFormat("WHERE c.no_critmod = {0} AND sm.no_soldemagasin IS NOT NULL ", Litteral(No_CritMod));
                    // GROUP BY collapses duplicate article/soldemagasin pairs produced by the
                    // joins, so HAVING tests each pair once.
                    strsql.Append("GROUP BY a.no_article, c.pm, sm.no_soldemagasin, sm.no_soldeentete, a.no_magasin ");
                    // Cas d'insertion d'un nouvel article
                    strsql.Append("HAVING ");
                    // The first condition requires that the article has no soldeprix yet for this
                    // soldemagasin. The second requires that some article with the same critmod
                    // and magasin has one. Example: if articles A and B share critmod and magasin
                    // and only B has a soldeprix for soldemagasin S, then (A, S) is selected and
                    // (B, S) is not.
                    strsql.Append("(SELECT count(*) FROM soldeprix AS sp1 LEFT JOIN soldemagasin AS sm1 ON(sm1.no_soldemagasin = sp1.no_soldemagasin) WHERE sp1.no_article = a.no_article AND sp1.no_soldemagasin = sm.no_soldemagasin) =  0 AND ");
                    strsql.AppendFormat("(SELECT count(*) FROM soldeprix AS sp1 LEFT JOIN soldemagasin AS sm1 ON(sm1.no_soldemagasin = sp1.no_soldemagasin) WHERE sp1.no_article IN (SELECT no_article FROM article WHERE no_critmod = {0} AND no_magasin = a.no_magasin) AND sp1.no_soldemagasin = sm.no_soldemagasin) <> 0", Litteral(No_CritMod));
                    #endregion
                    List<_Article> listArticle = new List<_Article>();

                    // Solde magasin voulue avec la même catégorie de calcul 
                    // L'article n'a pas encore de soldeprix
                    // L'article a un routage commun avec des articles soldés avec le même magasin et solde magasin
                    SQLDirectReader SQLReader = new SQLDirectReader(_Operation._SqlConnection, strsql.ToString());
                    // Reads columns by ordinal in the order of the SELECT list, so any reordering
                    // of that query needs the same change here.
                    SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                        delegate (SQLDirectReader sender, SQLReaderResult data)
                        {
                            while (data.DataReader.Read())
                            {
                                _Article article = new _Article();
                                article.No_Article = data.DataReader.GetString(0);
                                pm = data.DataReader.GetBoolean(1);
                                article.No_SoldeMagasin = data.DataReader.GetString(2);
                                article.No_SoldeEntete = data.DataReader.GetString(3);
                                article.No_Magasin = data.DataReader.GetString(4);

                                listArticle.Add(article);
                            }
                        }
                    );
                    SQLReader.Execute(_Operation.OperationProgressTraitment);

                    // With no selected article, nothing is deferred and only the NoReturn is
                    // registered.
                    if (listArticle.Count > 0)
                    {
                        // Keys are no_magasin values; each entry collects the instructions for
                        // that magasin so they are deferred together.
                        Dictionary<string, Instructions> dictionaryInst = new Dictionary<string, Instructions>();

                        foreach(var item in listArticle)
                        {
                            #region Requete sql pour obtenir les prix à remplacer dans le soldeprix d'un article pour un magasin et un soldemagasin 
                            // Clears the shared builder so each article gets a fresh price-source
                            // query.
                            strsql.Remove(0, strsql.Length);
                            // Solde magasin voulue avec la même catégorie de calcul et le même pva
                            strsql.Append("(SELECT 1 AS type, ");
                            // Appends sp.p1, sp.pvs1 through sp.p6, sp.pvs6, giving twelve price
                            // columns after type; each of the four blocks repeats this list so the
                            // union columns line up.
                            for (int i = 1; i <= MaxP100; i++)
                            {
                                strsql.AppendFormat("sp.p{0}, sp.pvs{0}, ", i);
                            }
                            strsql.Append("sp.quarantaine ");
                            strsql.Append("FROM soldeprix AS sp ");
                            strsql.Append("LEFT JOIN soldemagasin AS sm ON(sp.no_soldemagasin = sm.no_soldemagasin) ");
                            strsql.Append("LEFT JOIN article AS a ON(sp.no_article = a.no_article) ");
                            // The four blocks widen the search step by step. Block 1 uses the same
                            // soldemagasin and critmod. Block 2 uses any soldemagasin of the same
                            // soldeentete. Block 3 uses the same soldemagasin with any critmod of
                            // the same no_modele. Block 4 uses the soldeentete with that model.
                            // Every block also requires the same pva as the article.
                            strsql.AppendFormat("WHERE sm.no_soldemagasin = {0} and a.no_critmod = {1} AND a.pva = (SELECT pva FROM article WHERE no_article = {2})", Litteral(item.No_SoldeMagasin), Litteral(No_CritMod), Litteral(item.No_Article));
                            // LIMIT 1 inside each parenthesised block keeps at most one candidate
                            // per level, so the union yields at most four rows.
                            strsql.Append(" LIMIT 1)");
                            // Le soldemagasin de l'article est un soldeentete avec la même catégorie de calcul et le même pva
                            strsql.Append(" UNION ");
                            strsql.Append("(SELECT 2 AS type, ");
                            for (int i = 1; i <= MaxP100; i++)
                            {
                                strsql.AppendFormat("sp.p{0}, sp.pvs{0}, ", i);
                            }
                            strsql.Append("sp.quarantaine ");
                            strsql.Append("FROM soldeprix AS sp ");
                            strsql.Append("LEFT JOIN soldemagasin AS sm ON(sp.no_soldemagasin = sm.no_soldemagasin) ");
                            strsql.Append("LEFT JOIN article AS a ON(sp.no_article = a.no_article) ");
                            strsql.AppendFormat("WHERE sm.no_soldeentete = {0} and a.no_critmod = {1} AND a.pva = (SELECT pva FROM article WHERE no_article = {2})", Litteral(item.No_SoldeEntete), Litteral(No_CritMod), Litteral(item.No_Article));
                            strsql.Append(" LIMIT 1)");
                            // Solde magasin voulue avec une catégorie de calcul du même modèle et le même pva 
                            strsql.Append(" UNION ");
                            strsql.Append("(SELECT 3 AS type, ");

                            for (int i = 1; i <= MaxP100; i++)
                            {
                                strsql.AppendFormat("sp.p{0}, sp.pvs{0}, ", i);
                            }
                            strsql.Append("sp.quarantaine ");
                            strsql.Append("FROM soldeprix AS sp ");
                            strsql.Append("LEFT JOIN soldemagasin AS sm ON(sp.no_soldemagasin = sm.no_soldemagasin) ");
                            strsql.Append("LEFT JOIN article AS a ON(sp.no_article = a.no_article) ");
                            strsql.AppendFormat("WHERE sm.no_soldemagasin = {0} and a.no_critmod IN((SELECT no_critmod FROM critmod WHERE no_modele = (SELECT no_modele FROM critmod WHERE no_critmod = {1}))) AND a.pva = (SELECT pva FROM article WHERE no_article = {2})", Litteral(item.No_SoldeMagasin), Litteral(No_CritMod), Litteral(item.No_Article));
                            strsql.Append(" LIMIT 1)");
                            // Le soldemagasin de l'article est un soldeentete avec une catégorie de calcul du même modèle et le même pva
                            strsql.Append(" UNION ");
                            // Each block carries its own priority type; rows are ordered by it
                            // and only the first returned row is used.
                            strsql.Append("(SELECT 4 AS type, ");
                            for (int i = 1; i <= MaxP100; i++)
                            {
                                strsql.AppendFormat("sp.p{0}, sp.pvs{0}, ", i);
                            }
                            strsql.Append("sp.quarantaine ");
                            strsql.Append("FROM soldeprix AS sp ");
                            strsql.Append("LEFT JOIN soldemagasin AS sm ON(sp.no_soldemagasin = sm.no_soldemagasin) ");
                            strsql.Append("LEFT JOIN article AS a ON(sp.no_article = a.no_article) ");
                            strsql.AppendFormat("WHERE sm.no_soldeentete = {0} and a.no_critmod IN((SELECT no_critmod FROM critmod WHERE no_modele = (SELECT no_modele FROM critmod WHERE no_critmod = {1}))) AND a.pva = (SELECT pva FROM article WHERE no_article = {2})", Litteral(item.No_SoldeEntete), Litteral(No_CritMod), Litteral(item.No_Article));
                            strsql.Append(" LIMIT 1)");
                            strsql.Append(" ORDER BY type");

                            // Receives the copied values and stays empty when no block matched.
                            Fields fields = new Fields();

                            SQLDirectReader SQLReader2 = new SQLDirectReader(_Operation._SqlConnection, strsql.ToString());
                            SQLReader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                                delegate (SQLDirectReader sender, SQLReaderResult data)
                                {
                                    while (data.DataReader.Read())
                                    {
                                        // Starts at 1 because column 0 is the type, which is used
                                        // only for ordering.
                                        int index = 1;
                                        for (int i = 1; i <= MaxP100; i++)
                                        {
                                            fields.Add(new Field(String.Format("p{0}", i), data.DataReader.GetDecimal(index++)));
                                            fields.Add(new Field(String.Format("pvs{0}", i), data.DataReader.GetDecimal(index++)));
                                        }
                                        fields.Add(new Field("quarantaine", data.DataReader.GetInt32(index++)));
                                        // Leaving here stops the reading of further rows, so
                                        // fields holds exactly thirteen values: six p, six pvs and
                                        // quarantaine.
                                        return;
                                    }
                                }
                            );
                            SQLReader2.Execute(_Operation.OperationProgressTraitment);
                            #endregion

                            // An article with no price source at any level produces no instruction
                            // and is skipped.
                            if (fields.Count > 0)
                            {
                                // The key fields are appended after the prices so the row is tied
                                // to this article and soldemagasin.
                                fields.Add(new Field("no_article", item.No_Article));
                                fields.Add(new Field("no_soldemagasin", item.No_SoldeMagasin));

                                InstInsertToUpdateMagic instr = new InstInsertToUpdateMagic("soldeprix", fields);

                                // Detect le magasin concerné par l'instruction
                                if (!dictionaryInst.ContainsKey(item.No_Magasin)) dictionaryInst.Add(item.No_Magasin, new Instructions());
                                dictionaryInst[item.No_Magasin].Add(instr);
                            }
                        }
                      
                        foreach (KeyValuePair<string, Instructions> kvp in dictionaryInst)
                        {
                            // One deferred batch per magasin, tagged SoldeGenerationArticle.
                            AddDifferer(TagOperation.SoldeGenerationArticle, kvp.Value, kvp.Key, false, 30);
                        }
                    }
                }
            }
            TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
            NoReturns.Add(NoReturn);
        }
    }
}
