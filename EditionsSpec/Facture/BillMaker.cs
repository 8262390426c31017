/*
 * Groups sales lines into a single invoice and turns them into replication instructions. Each
 * AddDebit call reads the store, currency and member of the given lines and remembers the first
 * non-empty value of each, refusing lines whose currency differs from the one already held.
 * CreateBill then emits one invoice insert with the accumulated line updates nested inside it.
 * AddDebit must run before CreateBill, or CreateBill throws for a missing member.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionBase.Replication;

namespace EditionsSpec.Facture
{
    public class BillMaker
    {
        /// <summary>
        /// Line numbers gathered across every AddDebit call, in call order; duplicates are kept.
        /// </summary>
        List<String> _No_Debits = new List<string>();
        String _NoMagasin = null;
        /// <summary>
        /// Captured when the object is created and used as the invoice date.
        /// </summary>
        DateTime _Date = DateTime.Now;
        String _NoMembre = null;
        String _NoMonnaies = null;

        public BillMaker(TemplateObjet.ProgressTraitment InitTraitment, String NoMagasin)
        {

        }

        public void AddDebit(TemplateObjet.ProgressTraitment AddTraitment, System.Data.IDbConnection SqlConnection, params String[] no_debit)
        {
            // One query covers every number passed in this call through an IN list.
            RepGestionSQL.SQLDirectReader sqlReader = new RepGestionSQL.SQLDirectReader(SqlConnection, String.Format("SELECT e.no_magasin, m.no_monnaies, c.no_membre FROM ligvte AS l LEFT JOIN carte AS c ON (c.no_carte = l.no_carte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) WHERE l.no_ligvte IN ({0})", DalvaFen.StringSQL.GenerationIN(no_debit)));
            sqlReader.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(delegate(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult) {
                while (SqlDataResult.DataReader.Read())
                {
                    String no_magasin = SqlDataResult.DataReader.GetString(0);
                    String no_monnaies = SqlDataResult.DataReader.GetString(1);
                    String no_membre = SqlDataResult.DataReader.GetString(2);

                    // The first non-empty store wins, and a later row with another store is
                    // accepted silently; the member below follows the same rule.
                    if (_NoMagasin == null || _NoMagasin == "")
                        _NoMagasin = no_magasin;
                    if (_NoMonnaies == null || _NoMonnaies == "")
                        _NoMonnaies = no_monnaies;
                    // Runs after the assignment, so the first row always passes. With currencies
                    // A, A, B, the third row throws.
                    if (_NoMonnaies != no_monnaies)
                        throw new Exception(LoadResources.LoadPack.Translate("Les factures ne peuvent pas cumuler des débits aux monnaies différentes !"));
                    if (_NoMembre == null || _NoMembre == "")
                        _NoMembre = no_membre;
                }
            });
            sqlReader.Execute(AddTraitment);
            // The numbers are kept only after the query has run.
            _No_Debits.AddRange(no_debit);
        }

        public RepGestionBase.Replication.Instructions CreateBill()
        {
            // Both values come only from AddDebit rows.
            if (_NoMembre == null || _NoMembre == "")
                throw new Exception(LoadResources.LoadPack.Translate("La facture n'est pas rattachée à un client !"));
            if (_NoMagasin == null || _NoMagasin == "")
                throw new Exception(LoadResources.LoadPack.Translate("La facture n'est pas rattachée à un magasin !"));

            RepGestionBase.Replication.Instructions ins = new Instructions();

            // The number is produced by AutoNumFacture per store and year of date_facture. The line
            // updates are nested inside this insert so they are issued together with it.
            InstructionInsert insEntVte = new InstructionInsert("facture", new Field[] { 
                new Field("date_facture", DalvaFen.StringSQL.FormatSQLDate(this._Date)),
                new Field("no_membre", _NoMembre),
                new Field("no_magasin", _NoMagasin)
            }, new AutoCalCul[] { new AutoNumFacture("code_ent", "no_magasin", "date_facture") });
            // Each collected line gets one update that writes its no_facture field.
            foreach (String no_debit in _No_Debits)
                insEntVte.Instructions.Add(new InstructionUpdate("ligvte", new Field[] { 
                    new Field("no_facture", null)
                }, no_debit));
            ins.Add(insEntVte);

            return ins;
        }
    }
}
