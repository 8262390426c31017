/*
 * Loads lists of LCarte records by member, by client family head, by card number or by scanned
 * code. Each loader builds a WHERE condition, reads the cards through the given SQLDirectReader,
 * and then runs AddSymbole. AddSymbole runs a second query that finds a currency symbol for each
 * card type and writes it onto the matching cards through a DatasTraitment event handler. The list
 * itself is passed to that handler as context data.
 */
using System.Collections.Generic;
using TemplateObjet;
using RepGestionBase;
using DalvaFen;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class LCartes : TClassWrites<LCarte>
    {
        public static LCartes CreateOnMembre(string No_Membre, SQLDirectReader Source)
        {
            LCartes _Result = new LCartes();
            _Result.Traitment = Source;
            // The member number is escaped with EscapeSQL before being placed in the quoted
            // literal.
            _Result.Read("carte.no_membre = '" + EscapeSQL(No_Membre) + "'");
            AddSymbole(_Result, Source);
            return _Result;
        }

        public static LCartes CreateToFamilleClient(string No_FamilleClient, SQLDirectReader Source)
        {
            LCartes _Result = new LCartes();
            _Result.Traitment = Source;
            // Selects cards held by any member of the family whose chef column is 'true', not by
            // every member of the family.
            _Result.Read(string.Format("carte.no_membre IN (SELECT m.no_membre FROM membre AS m WHERE m.no_familleclient = '{0}' AND m.chef = 'true')",EscapeSQL(No_FamilleClient)));
            AddSymbole(_Result, Source);
            return _Result;
        }

        public static LCartes CreateOnCarte(string No_Carte, SQLDirectReader Source)
        {
            LCartes _Result = new LCartes();
            _Result.Traitment = Source;
            _Result.Read("carte.no_carte = '" + EscapeSQL(No_Carte) + "'");
            AddSymbole(_Result, Source);
            return _Result;
        }

        public static LCartes CreateOnCode(string Ean, SQLDirectReader Source)
        {
            LCartes _Result = new LCartes();
            _Result.Traitment = Source;
            // Matches the code text through the codecarte link table. The condition built by
            // ConditionCode.RetourWhereClient for alias "c" is appended inside parentheses.
            _Result.Read(string.Format("carte.no_carte IN(SELECT cc.no_carte FROM code AS c LEFT JOIN codecarte AS cc ON(c.no_code = cc.no_code) WHERE c.code = '{0}' AND ({1}))",EscapeSQL(Ean),DalvaFen.ConditionCode.RetourWhereClient("c")));
            AddSymbole(_Result, Source);
            return _Result;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Neil becomes O''Neil. A null value is returned as null.
        /// </summary>
        private static string EscapeSQL(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// Does nothing when no card was loaded, which also avoids an empty IN() list. The card
        /// list is passed to Execute as context data so the handler can reach it.
        /// </summary>
        private static void AddSymbole(LCartes Cartes, SQLDirectReader Source)
        {
            if (Cartes.Count > 0)
            {
                List<string> _LstTypeCarte = new List<string>();
                foreach (LCarte _Carte in Cartes)
                    _LstTypeCarte.Add(_Carte.No_TypeCarte);

                SQLDirectReader read = new SQLDirectReader(Source.SQLConnection,
                    string.Format("SELECT DISTINCT mon.symbole, ca.no_typecarte FROM monnaies AS mon LEFT JOIN magasin AS m ON(m.no_monnaies = mon.no_monnaies) LEFT JOIN cartemagasin AS ca ON(ca.no_magasin = m.no_magasin) WHERE ca.no_typecarte IN({0})",
                    DalvaFen.StringSQL.GenerationIN(_LstTypeCarte)));
                read.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(read_DatasTraitment);
                read.Execute(Source, new object[] { Cartes });
            }
        }
        
        /// <summary>
        /// Builds a map from type number to currency symbol from the rows (symbole, no_typecarte),
        /// then copies the symbol onto each card of that type.
        /// </summary>
        static void read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            LCartes Cartes = (LCartes)Reader.ContextDatas[0];
            Dictionary<string, string> _Symbole = new Dictionary<string, string>();
            while (SqlDataResult.DataReader.Read())
            {
                // CancelCheck runs on every row, so a long read can be stopped between rows.
                Reader.CancelCheck();
                // A card type sold in stores with different currencies yields several rows; only
                // the first one read is kept, and the query does not order the rows.
                if (!_Symbole.ContainsKey(SqlDataResult.DataReader.GetString(1)))
                {
                    _Symbole.Add(SqlDataResult.DataReader.GetString(1), SqlDataResult.DataReader.GetString(0));
                }
            }
            // Cards whose type got no row keep their current _Symbole, which is "" by default.
            foreach (LCarte _Carte in Cartes)
            {
                if (_Symbole.ContainsKey(_Carte.No_TypeCarte))
                    _Carte._Symbole = _Symbole[_Carte.No_TypeCarte];
            }
        }
    }
}
