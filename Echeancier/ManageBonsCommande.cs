/*
 * Loads purchase orders of a fixed set of order types from the database and decides whether each
 * one can be attached to a payment schedule. GetCommandesForCondition builds its SQL from
 * GetBaseQuery, which adds the type filter from GetConditionTypesBon to the caller's condition. It
 * then folds the one-row-per-order-line result into one instance per order number. AmIAvailable
 * later checks an instance's schedule number and quarantine flag against the schedule being built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DalvaFen;
using RepGestionSQL;
using LienSGBDM;
using TemplateObjet;

namespace Echeancier
{
    public class ManageBonsCommande
    {
        /// <summary>
        /// Order header values, copied from the first result row read for each order number.
        /// </summary>
        public string NoFournisseur;
        public string CodeEntMvt;
        public string NoSociete;
        public string NoMagasin;
        public string NoEntech;
        public string NoPaysFournisseur;
        /// <summary>
        /// Header amount, pa minus patheo_ann, taken once per order and never summed over lines.
        /// </summary>
        public decimal Montant;
        /// <summary>
        /// Sum of the per-line pattc values over every row read for this order.
        /// </summary>
        public decimal MontantTTC;

        /// <summary>
        /// The order types accepted as bons; GetConditionTypesBon turns this list into the SQL type
        /// filter.
        /// </summary>
        private static List<TypeCde> GetTypesBon()
        {
            return new List<TypeCde>() { TypeCde.CDE_LOCATION, 
                                                      TypeCde.CDE_LOCATION_RJO,
                                                      TypeCde.CDE_LOCATION_RAN,
                                                      TypeCde.CDE_CESSION,
                                                      TypeCde.CDE_SOUS_LOCATION,
                                                      TypeCde.CDE_EMPRUNT, 
                                                      TypeCde.CDE_ACHAT, 
                                                      TypeCde.CDE_PARTENARIAT ,
                                                      TypeCde.CDE_CONTRE_PARTIE,
                                                      TypeCde.CDE_ADAPTATEUR};
        }

        /// <summary>
        /// Retourne la condition pour filtrer les types de bons (types d'entêtes Mvts)
        /// </summary>
        /// <returns></returns>
        public static string GetConditionTypesBon()
        {
            List<int> ls = new List<int>();
            foreach (TypeCde tp in GetTypesBon())
                ls.Add((int)tp);
            // The list is cast to the int values of TypeCde, so the enum values must match the
            // stored flag_type codes.
            return string.Format("e.flag_type IN ({0})", StringSQL.GenerationIN(ls));
        }

        /// <summary>
        /// Requete appliquant le filtre none tout en regroupant par no_entcde
        /// permettant d'éviter les bons redondants :)
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        private static string GetBaseQuery(string condition)
        {
            StringBuilder t = new StringBuilder();
            t.Append("SELECT e.no_entcde AS e_no_entcde, e.no_fournisseur AS e_no_fournisseur, e.code_ent AS e_code_ent, e.no_magasin AS e_no_magasin, ");
            t.Append("m.no_societe AS m_no_societe, e.pa - e.patheo_ann AS e_pa, fourn.no_pays AS e_no_paysfourn, ");
            // pattc is one line's net amount times one plus its tax rate; with no matching rate,
            // COALESCE gives 0 and the line counts untaxed.
            t.Append("e.no_entech AS e_no_entech, ech.quarantaine AS ech_quarantaine, (lv.pa - lv.patheo_ann) * (COALESCE(tt.taux, 0) + 1) AS pattc ");
            t.Append("FROM entcde AS e ");
            t.Append("LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) ");
            t.Append("LEFT JOIN entech AS ech ON (ech.no_entech = e.no_entech) ");
            t.Append("LEFT JOIN ligcde AS lv ON (e.no_entcde = lv.no_entcde) ");
            t.Append("LEFT JOIN critmod AS cm ON (lv.no_critmod = cm.no_critmod) ");
            t.Append("LEFT JOIN modele AS mod ON (cm.no_modele = mod.no_modele) ");
            t.Append("LEFT JOIN fournisseur AS fourn ON (e.no_fournisseur = fourn.no_fournisseur) ");
            // The tax is found from the model's tax group and the supplier's country, and the rate
            // is picked by the order date falling within date_debut to date_fin.
            t.Append("LEFT JOIN taxe AS tax ON (mod.no_groupe_taxe = tax.no_groupe_taxe AND tax.no_pays = fourn.no_pays) ");
            t.Append("LEFT JOIN tauxtaxe AS tt ON (tt.no_taxe = tax.no_taxe AND date_debut <= e.date_ent AND date_fin >= e.date_ent) ");

            // The caller's condition is inserted as raw SQL after the type filter, so it may use
            // the aliases e, m, ech, lv, cm, mod, fourn, tax and tt.
            t.AppendFormat("WHERE {0} AND {1} ", GetConditionTypesBon(), condition);
            // Grouping by lv.no_ligcde gives one row per order line, so an order with several
            // lines comes back several times.
            t.AppendFormat("GROUP BY e.no_entcde, lv.no_ligcde, e.no_fournisseur, e.code_ent, e.no_magasin, e.pa, e.patheo_ann, m.no_societe, e.no_entech, ech.quarantaine, lv.pa, lv.patheo_ann, tt.taux, fourn.no_pays ");
            return t.ToString();
        }

        /// <summary>
        /// Retourne les commandes satisfaisant à la condition
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public static Dictionary<string, ManageBonsCommande> GetCommandesForCondition(ProgressTraitment Source, string Condition)
        {
            Dictionary<string, ManageBonsCommande> res;
            StringBuilder t = new StringBuilder();
            t.Append(GetBaseQuery(Condition));
            res = new Dictionary<string, ManageBonsCommande>();
            SQLDirectReader q = new SQLDirectReader(SGBDM.ListeConnexions, t.ToString());
            // res is filled only inside this handler, and the method returns it after Execute.
            q.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    string key = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_entcde"));
                    // A repeat order number adds only the line's TTC amount. For example, lines
                    // netting 100 and 50 at a 0.2 rate give 120 + 60 = 180.
                    if (res.ContainsKey(key))
                        res[key].MontantTTC += SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pattc"));
                    else
                    {
                        ManageBonsCommande bcMgrNew = new ManageBonsCommande();

                        bcMgrNew.NoFournisseur = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_fournisseur"));
                        bcMgrNew.CodeEntMvt = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_code_ent"));
                        bcMgrNew.NoEntech = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_entech"));
                        bcMgrNew.NoPaysFournisseur = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_paysfourn"));
                        bcMgrNew.NoMagasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_magasin"));
                        bcMgrNew.NoSociete = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_societe"));
                        bcMgrNew.Montant = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_pa"));
                        // Only a stored value of exactly 1 marks the schedule as in quarantine.
                        bcMgrNew.bIsEcheancierInQuarantine = (SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("ech_quarantaine")) == 1);
                        bcMgrNew.MontantTTC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pattc"));
                        res.Add(key, bcMgrNew);
                    }
                }
            };
            q.Execute(Source);
            return res;
        }

        /// <summary>
        /// Si pas d'échéancier renseigné, ou si échéancier en quarantine (mis en cours d'ajout),
        /// alors on considére que le bon de commande est dispo
        /// </summary>
        /// <returns></returns>
        public bool AmIAvailable(string noFuturEcheancier)
        {
            // An order with no schedule number, null or empty, is free for any schedule.
            if (NoEntech != null && NoEntech != "")
            {
                if (bIsEcheancierInQuarantine)
                    return true;
                else
                    return noFuturEcheancier == "" ? false : noFuturEcheancier == NoEntech;
            }
            return true;
        }

        /// <summary>
        /// Set by GetCommandesForCondition, and read by AmIAvailable to treat orders on a
        /// quarantined schedule as available.
        /// </summary>
        public bool bIsEcheancierInQuarantine = false;
    }
}
