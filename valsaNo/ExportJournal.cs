/*
 * Exports accounting journal entries as text lines for a set of stores. Traitement first loads a
 * lookup from store code and register number to journal code, then calls Export, which reads the
 * rows given by the subclass's SQLLecture query. For each row, Export resolves its journal code
 * through GetCodeJournal and passes the row to the Normal or EBP writer, depending on the
 * configured format. Each returned line is written to the shared output stream. The lookup must be
 * filled before Export runs, which Traitement ensures by calling Export last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Globalization;
using RepGestionSQL;
using RepGestionBase;
using LoadResources;
using DalvaFen;
using logger;

namespace valsaNo
{
    abstract class ExportJournal
    {
        protected abstract string SQLLecture();
        
        protected abstract List<string> SQLWriteNormal(IDataReader Reader, string Journal);
        /// <summary>
        /// CptLine is passed by reference, so an implementation can advance the counter, for
        /// example when one row produces several lines; the new value carries over to the next row.
        /// </summary>
        protected abstract List<string> SQLWriteEBP(IDataReader Reader, string Journal, ref int CptLine);

        protected abstract JournauxCompta JournauxCompta { get; }

        /// <summary>
        /// Keys are "storecode-register", for example "12-5". A register value of -1 gives a key
        /// like "12--1", which GetCodeJournal uses as the store-wide fallback.
        /// </summary>
        protected Dictionary<string, string> _CodeJournal = new Dictionary<string, string>();

        protected Data _Data = null;
        protected NumberFormatInfo _Format = null;
        protected String MaxType = "";

        public ExportJournal(Data Data)
        {
            _Data = Data;

            // Déclaration du format que l'on va utiliser pour l'écriture des doubles

            _Format = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
            _Format.NumberGroupSeparator = "";                      // Supprime le séparateur de millier
            _Format.CurrencyDecimalDigits = _Data.UserParam.Comportement.TailleDecimal;
            _Format.NumberDecimalSeparator = _Data.CronArgsCompta.Decimal;

        }

        public void Traitement()
        {
            StringBuilder Sql = new StringBuilder();

            Sql.Append("SELECT cj1.codejournal, m.code_magasin, cj1.caisse ");
            Sql.Append("FROM magasin AS m ");
            // The first half of the UNION finds journals linked directly to the store; the second
            // half finds those linked to the store's company. Only journals whose quarantaine is 0
            // are taken.
            Sql.AppendFormat("LEFT JOIN cpt_journal AS cj1 ON(cj1.type = '{0}' AND cj1.no_magasin = m.no_magasin AND cj1.quarantaine = 0) ", (int)JournauxCompta);
            Sql.AppendFormat("WHERE cj1.codejournal IS NOT NULL AND m.no_magasin IN({0})", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
            Sql.Append("UNION ");
            Sql.Append("SELECT cj2.codejournal, m.code_magasin, cj2.caisse ");
            Sql.Append("FROM magasin AS m ");
            Sql.AppendFormat("LEFT JOIN cpt_journal AS cj2 ON(cj2.type = '{0}' AND cj2.no_societe = m.no_societe AND cj2.quarantaine = 0) ", (int)JournauxCompta);
            Sql.AppendFormat("WHERE cj2.codejournal IS NOT NULL AND m.no_magasin IN({0})", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            SQLDirectReader Lecteur = new SQLDirectReader(_Data.SqlConnection, Sql.ToString());

            Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {

                while(SqlDataResult.DataReader.Read())
                {
                    if (SqlDataResult.DataReader.IsDBNull(0))
                        throw new UEG_Exception(150995032);

                    string Cle = String.Format("{0}-{1}",
                                                SqlDataResult.DataReader.GetInt32(1),
                                                SqlDataResult.DataReader.GetInt32(2));

                    // When several rows give the same key, the first one read is kept and later
                    // ones are ignored.
                    if (!_CodeJournal.ContainsKey(Cle))
                        _CodeJournal.Add(Cle, SqlDataResult.DataReader.GetString(0));
                }
            };

            Lecteur.Execute(_Data.CronTraitment);

            // Export du fichier
            Export();
        }

        public string GetCodeJournal(int Code_magasin, Int64 Caisse)
        {
            String Key;

            // Registers outside -1..1000 are treated as -1. For example, register 2000 for store
            // 12 looks up only "12--1".
            Caisse = Caisse >= -1 && Caisse <= 1000 ? Caisse : -1;

            // Trouve le Code journal pour la caisse
            Key = String.Format("{0}-{1}", Code_magasin, Caisse);

            if (_CodeJournal.ContainsKey(Key))
                return _CodeJournal[Key];

            // The generic fallback is tried only for a real register. For -1, the first lookup
            // already used the generic key.
            if (Caisse > -1)
            {
                // Trouve le Code journal generique
                Key = String.Format("{0}-{1}", Code_magasin, -1);

                if (_CodeJournal.ContainsKey(Key))
                    return _CodeJournal[Key];
            }

            return "";
        }

        protected void Export()
        {
            // Lecture SQL
            SQLDirectReader Lecteur = new SQLDirectReader(_Data.SqlConnection, SQLLecture());

            Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                // The counter restarts at 0 for each result set handed to this handler. It is
                // increased before each EBP call.
                int CptLine = 0;

                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    // Recherche le code journal
                    String Journal = GetCodeJournal(SqlDataResult.DataReader.GetInt32(2), Convert.ToInt64(SqlDataResult.DataReader.GetValue(3)));

                    // An empty code means neither the register-specific nor the generic key was
                    // found, so the export stops.
                    if (Journal == "")
                        throw new UEG_Exception(150995031, LoadPack.Translate("Le code journal n'existe pas"));

                    List<string> Lignes = null;

                    switch(_Data.CronArgsCompta.Format)
                    {
                        case FormatCompta.Normal:
                            Lignes = SQLWriteNormal(SqlDataResult.DataReader, Journal);
                            break;
                        case FormatCompta.EBP:
                            CptLine++;
                            Lignes = SQLWriteEBP(SqlDataResult.DataReader, Journal, ref CptLine);
                            break;
                    }

                    foreach (string Ligne in Lignes)
                    {
                        _Data.Flux.WriteLine(Data.GetTextASCII(Ligne));
                    }
                }
            };
            Lecteur.Execute(_Data.CronTraitment);
        }
    }
}
