/*
 * Loads movements of six order, reception and credit kinds that match a caller's condition, builds
 * one object per movement, and decides whether each may be attached to a schedule.
 * GetConditionTypesBon gives the type filter, and GetBaseQuery joins each movement to its lines,
 * store, schedule, supplier and the tax rate valid on the movement date.
 * GetReceptionsWithCondition folds the per-line rows into a dictionary keyed by movement number
 * and sums the tax-inclusive amounts. AmIAvailable then judges availability from the schedule
 * fields loaded that way.
 */
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;
using RepClient;
using TemplateObjet;
using LoadResources;
using RepGestionBase;
using LienSGBDM;
using System.Data;
using DalvaFen;
using DesignProgress;
using Listes;
using Filters;

namespace Echeancier
{
    public class ManageBonsReception
    {
        public string NoFournisseur;
        public string CodeEntMvt;
        public string NoSociete;
        public string NoMagasin;
        public bool bIsEcheancierInQuarantine = false;
        public string NoEntech;
        public string NoPaysFournisseur;
        /// <summary>
        /// Montant is read once from the movement header's pa, while MontantTTC is built from the
        /// per-line prices with tax applied.
        /// </summary>
        public decimal Montant;
        public decimal MontantTTC;
        public decimal Frais;

        ///////////////////////////////////////////////////////////////////////////////

        private static List<TypeMvt> GetTypesBon()
        {
            return new List<DalvaFen.TypeMvt> {
                    DalvaFen.TypeMvt.BonCommande,
                    DalvaFen.TypeMvt.BonReception,
                    DalvaFen.TypeMvt.AvoirDePriseEnCompte,
                    DalvaFen.TypeMvt.BonCommandeProfessionnel,
                    DalvaFen.TypeMvt.BonReceptionProfessionnel,
                    DalvaFen.TypeMvt.AvoirDePriseEnCompteProfessionnel
                };
        }

        /// <summary>
        /// Each of the six types is cast to its integer value, so the condition compares
        /// e.flag_type against numbers; it covers the standard and professional kinds of order,
        /// reception and credit.
        /// </summary>
        public static string GetConditionTypesBon()
        {
            List<int> list = new List<int>();
            foreach (TypeMvt t in GetTypesBon())
                list.Add((int)t);

            return "e.flag_type IN (" + DalvaFen.StringSQL.GenerationIN(list) + ")";
        }

        ///////////////////////////////////////////////////////////////////////////////

        private static string GetBaseQuery(string condition)
        {
            // The caller's condition is joined with AND after the type filter, so it can refer to
            // the aliases e, m, ech, lm, fourn and the others declared below.
            StringBuilder Query = new StringBuilder();

            Query.Append("SELECT e.no_entmvt AS e_no_entmvt, e.no_fournisseur AS e_no_fournisseur, e.code_ent AS e_code_ent, e.no_magasin AS e_no_magasin, ");
            Query.Append("m.no_societe AS m_no_societe, e.pa AS e_pa, e.frais AS e_frais, fourn.no_pays AS e_no_paysfourn, ");
            // pattc is the line price times one plus the tax rate, and COALESCE turns a missing
            // rate into 0 so that line counts untaxed; for example pa 100 with rate 0.2 gives 120.
            Query.Append("e.no_entech AS e_no_entech, ech.quarantaine AS ech_quarantaine, lm.pa * (COALESCE(tt.taux, 0) + 1) AS pattc ");
            Query.Append("FROM entmvt AS e ");
            Query.Append("LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) ");
            Query.Append("LEFT JOIN entech AS ech ON (ech.no_entech = e.no_entech) ");
            Query.Append("LEFT JOIN ligmvt AS lm ON (e.no_entmvt = lm.no_entmvt) ");
            Query.Append("LEFT JOIN critmod AS cm ON (lm.no_critmod = cm.no_critmod) ");
            Query.Append("LEFT JOIN modele AS mod ON (cm.no_modele = mod.no_modele) ");
            Query.Append("LEFT JOIN fournisseur AS fourn ON (e.no_fournisseur = fourn.no_fournisseur) ");
            Query.Append("LEFT JOIN taxe AS tax ON (mod.no_groupe_taxe = tax.no_groupe_taxe AND tax.no_pays = fourn.no_pays) ");
            // Only a rate whose start and end dates enclose the movement date is joined, so each
            // line uses the rate in force when the movement was made.
            Query.Append("LEFT JOIN tauxtaxe AS tt ON (tt.no_taxe = tax.no_taxe AND date_debut <= e.date_ent AND date_fin >= e.date_ent) ");

            Query.AppendFormat("WHERE {0} AND {1} ", GetConditionTypesBon(), condition);
            // lm.no_ligmvt is in the grouping, so one row comes back per movement line and a
            // movement with several lines appears several times.
            Query.Append("GROUP BY e.no_entmvt, lm.no_ligmvt, e.no_fournisseur, e.code_ent, e.no_magasin, e.pa, e.frais, m.no_societe, e.no_entech, ech.quarantaine, lm.pa, tt.taux, fourn.no_pays ");

            return Query.ToString();
        }

        public static Dictionary<string, ManageBonsReception> GetReceptionsWithCondition(TemplateObjet.ProgressTraitment Source, string Condition)
        {
            StringBuilder Query = new StringBuilder();
            Query.Append(GetBaseQuery(Condition));
            Dictionary<string, ManageBonsReception> res = new Dictionary<string, ManageBonsReception>();
            SQLDirectReader Req = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, Query.ToString());

            Req.DatasTraitment +=
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        string noEntMvt = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_entmvt"));
                        // Later rows for a movement add only their pattc, so MontantTTC ends up as
                        // the sum over its lines, while the header fields come from the first row.
                        if (res.ContainsKey(noEntMvt))
                            res[noEntMvt].MontantTTC += SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pattc"));
                        else
                        {
                            Reader.CancelCheck();
                            ManageBonsReception manage = new ManageBonsReception();
                            manage.NoFournisseur = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_fournisseur"));
                            manage.CodeEntMvt = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_code_ent"));
                            manage.NoEntech = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_entech"));
                            manage.NoPaysFournisseur = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_paysfourn"));
                            manage.NoMagasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_magasin"));
                            manage.NoSociete = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_societe"));
                            manage.Montant = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_pa"));
                            manage.Frais = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_frais"));
                            // The quarantine flag is true only when the column equals 1; any other
                            // value leaves it false.
                            manage.bIsEcheancierInQuarantine = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("ech_quarantaine")) == 1;
                            // On a new object MontantTTC starts at zero, so after this step it
                            // equals the first line's pattc.
                            manage.MontantTTC += SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pattc"));

                            res.Add(noEntMvt, manage);                                                                                              
                        }
                    }
                };
            Req.Execute(Source);

            return res;
        }

        /// <summary>
        /// A movement with no schedule (NoEntech null or empty) is free, and one whose schedule is
        /// in quarantine can be taken by any schedule. Otherwise only the schedule it already
        /// belongs to gets true: with NoEntech "12" and no quarantine, "12" returns true while "13"
        /// or "" returns false.
        /// </summary>
        public bool AmIAvailable(string noFuturEcheancier)
        {
            if (NoEntech != null && NoEntech != "")
            {
                if (bIsEcheancierInQuarantine)
                    return true; // C'est un echeancier en quarantaine, il peut etre reprit bien sûr
                if (noFuturEcheancier == "" || noFuturEcheancier != NoEntech)
                    return false; // C'est pas un echeancier en quarantaine, pas le droit de le reprendre
            }

            return true; // Il n'appartient a personne donc il est dispo
        }
    }
}
