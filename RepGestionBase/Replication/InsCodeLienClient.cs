/*
 * Inserts a code-to-card link and, when the instruction arrives as replication, merges the
 * instruction's card into another card that already holds the same code. _WriteSql runs the base
 * insert and then looks for a card sharing the code. On a hit it deletes the new link and calls
 * _Fusion for the card, member, address and client family rows that RetourDonneeFusion finds.
 * _Fusion rewrites references before deleting the old row, and on a TLR daemon _Update then queues
 * a full-row update of each surviving row. The flag _ErreurSiPasDeModif is switched off during the
 * merges and restored afterwards.
 */
using System;
using System.Data;
using System.Text;
using logger;
using DalvaFen;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Link instruction tied to the codecarte table for every constructor that takes fields.
    /// </summary>
    public class InsCodeLienClient : InstInsLien
    {
        public InsCodeLienClient()
            : base()
        {
        }

        public InsCodeLienClient(Field[] fields)
            : base("codecarte", fields)
        {
        }

        public InsCodeLienClient(Fields fields)
            : base("codecarte", fields)
        {
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            // The check below uses the instruction type held before base._WriteSql runs.
            TypeInstruction instruction = TypeInstruction;
            base._WriteSql(Operation, Version,NoReturns);
            if (instruction == TypeInstruction.Replicateur)
            {
                string champ = Fields.ValeurChamp("No_Carte");
                string str2 = Fields.ValeurChamp("No_Code");
                IDbCommand command = _Operation._SqlConnection.CreateCommand();
                // Lists every card already linked to this code. Rows equal to the instruction's
                // card are skipped, and the last other row read wins: rows C1, C7, C9 with champ
                // C7 give value C9.
                string str3 = string.Format("SELECT no_carte FROM codecarte WHERE no_code = '{0}'", SqlTexte.Echappe(str2));
                command.CommandText = str3;
                string value = "";
                IDataReader reader = command.ExecuteReader();
                try
                {
                    while (reader.Read())
                    {
                        if (champ != reader.GetString(0))
                        {
                            value = reader.GetString(0);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Read errors are rethrown with the query text attached.
                    throw new UEG_Exception(exception, 0, new object[] { str3 });
                }
                finally
                {
                    reader.Close();
                }
                // Empty means no other card holds the code, so nothing is merged.
                if (value != "")
                {
                    // Cleared so that failures in the merge block are reported with an empty query
                    // text.
                    str3 = "";
                    try
                    {
                        // Both lookups run before any deletion, while the instruction's card still
                        // exists.
                        DonneeFusion fusion = RetourDonneeFusion(champ);
                        DonneeFusion fusion2 = RetourDonneeFusion(value);
                        // Removes the link just written for the instruction's card, which leaves
                        // the code attached only to the surviving card.
                        _Execute(string.Format("DELETE FROM codecarte WHERE no_carte = '{0}' AND no_code = '{1}'", SqlTexte.Echappe(champ), SqlTexte.Echappe(str2)));
                        bool flag = _ErreurSiPasDeModif;
                        // A merge step may change no rows, for instance when a card has no member,
                        // so the no-change error is disabled for these steps and the previous
                        // setting is put back afterwards.
                        _ErreurSiPasDeModif = false;
                        // The order is card, member, addresses, client family. Each call skips a
                        // pair where either number is empty or both are the same.
                        _Fusion("carte", champ, value);
                        _Fusion("membre", fusion.No_Membre, fusion2.No_Membre);
                        _Fusion("adresses", fusion.No_Adresses, fusion2.No_Adresses);
                        _Fusion("familleclient", fusion.No_FamilleClient, fusion2.No_FamilleClient);
                        _ErreurSiPasDeModif = flag;
                        // On a TLR daemon the surviving rows are re-read and queued as updates, so
                        // their full contents get replicated.
                        if (_Operation._Environment.Daemon.IsTLR)
                        {
                            _Update("membre", fusion2.No_Membre);
                            _Update("adresses", fusion2.No_Adresses);
                            _Update("familleclient", fusion2.No_FamilleClient);
                        }
                    }
                    catch (Exception exception2)
                    {
                        throw new UEG_Exception(exception2, 0, new object[] { str3 });
                    }
                }
            }
        }

        /// <summary>
        /// Replaces OldNo with NewNo in Table. It registers the mapping, runs the query from
        /// GenerationQuery, and then deletes the old row, whose key column is no_ followed by the
        /// table name (no_membre for membre).
        /// </summary>
        private void _Fusion(string Table, string OldNo, string NewNo)
        {
            if (OldNo == NewNo || OldNo == "" || NewNo == "")
                return;
            _GestionMappage(OldNo, NewNo, Table);
            _Execute(GenerationQuery(Table, OldNo, NewNo));
            _Execute(string.Format("DELETE FROM {1} WHERE no_{1} = '{0}'", SqlTexte.Echappe(OldNo), Table));
        }

        /// <summary>
        /// Follows carte to membre, familleclient and adresses through left joins, so a missing
        /// link yields an empty string rather than a null. With several rows the last one wins, and
        /// with none all three values stay empty.
        /// </summary>
        private DonneeFusion RetourDonneeFusion(string no)
        {
            string str = "SELECT m.no_membre, fc.no_familleclient, a.no_adresses FROM carte AS c LEFT JOIN membre AS m ON(m.no_membre = c.no_membre) LEFT JOIN familleclient AS fc ON(fc.no_familleclient = m.no_familleclient) LEFT JOIN adresses AS a ON(a.no_adresses = fc.no_adresses) WHERE no_carte = '{0}'";
            IDbCommand command = _Operation._SqlConnection.CreateCommand();
            command.CommandText = string.Format(str, SqlTexte.Echappe(no));
            IDataReader reader = command.ExecuteReader();
            try
            {
                DonneeFusion fusion = new DonneeFusion();
                while (reader.Read())
                {
                    fusion.No_Membre = reader.IsDBNull(0) ? "" : reader.GetString(0);
                    fusion.No_FamilleClient = reader.IsDBNull(1) ? "" : reader.GetString(1);
                    fusion.No_Adresses = reader.IsDBNull(2) ? "" : reader.GetString(2);
                }
                return fusion;
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// Copies every column of row NewNo into a Fields list and queues it as an
        /// InstructionUpdate through AddUpdate. An empty number queues nothing.
        /// </summary>
        private void _Update(string Table, string NewNo)
        {
            if (NewNo == "")
                return;
            Fields list = new Fields();
            string str = string.Format("SELECT * FROM {1} WHERE no_{1} = '{0}'", SqlTexte.Echappe(NewNo), Table);
            IDbCommand command = _Operation._SqlConnection.CreateCommand();
            command.CommandText = str;
            IDataReader reader = command.ExecuteReader();
            try
            {
                while (reader.Read())
                {
                    Field field;
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        Type type = reader.GetFieldType(i);
                        field = null;
                        // Nulls travel as the %nil% marker. Dates, decimals and doubles go through
                        // the StringSQL formatters, and any other value goes through
                        // Convert.ToString.
                        if (reader.IsDBNull(i))
                        {
                            field = new Field(name, "%nil%");
                        }
                        else if (values[i] is DateTime)
                        {
                            field = new Field(name, StringSQL.FormatSQLDate((DateTime)values[i]));
                        }
                        else if (values[i] is decimal)
                        {
                            field = new Field(name, StringSQL.FormatSQLDecimal((decimal)values[i]));
                        }
                        else if (values[i] is double)
                        {
                            field = new Field(name, StringSQL.FormatSQLDouble((double)values[i]));
                        }
                        else
                        {
                            field = new Field(name, Convert.ToString(values[i]));
                        }
                        list.Add(field);
                    }
                }
            }
            finally
            {
                reader.Close();
            }
            InstructionUpdate instr = new InstructionUpdate(Table, list, NewNo);
            AddUpdate(instr);
        }

        /// <summary>
        /// Member, client family and address numbers reached from one card, each empty when absent.
        /// </summary>
        private class DonneeFusion
        {
            public string No_Membre = "";
            public string No_FamilleClient = "";
            public string No_Adresses = "";
        }
    }
}
