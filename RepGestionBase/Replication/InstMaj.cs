/*
 * Updates one row, found by its no_ column, of a table chosen at construction. Each non-key column
 * is either overwritten or has the given value added to it. _SqlQuery builds the statement.
 * _WriteSql runs it, fails when no row changes, then marks the instruction as replicated and
 * records its NoReturn.
 */
using System;
using logger;
using System.Data;
using System.Xml.Serialization;
using System.ComponentModel;

namespace RepGestionBase.Replication
{
    public class InstMaj : InstructionIU
    {
        #region Constructeurs

        /// <summary>
        /// Chooses between overwrite and increment. False is the default, and the XML serializer
        /// leaves it out.
        /// </summary>
        [XmlAttribute("Fixe"), DefaultValue(false)]
        public bool Fixe
        {
            get { return _Fixe; }
            set { _Fixe = value; }
        } private bool _Fixe = false;

        public InstMaj()
            : base()
        {
        }

        /// <summary>
        /// The key field no_&lt;table&gt; is appended after the given fields and carries the number
        /// of the target row.
        /// </summary>
        public InstMaj(string table, string No_Interne, bool Fixe, Field[] Field)
            : base(table, Field)
        {
            _Fields.Add(new Field("no_" + table, No_Interne));
            _Fixe = Fixe;
        }

        #endregion

        protected internal override string _SqlQuery()
        {
            // The first format fills in the table name and keeps {0} and {1} as placeholders for
            // the SET list and the key in the final format.
            string str = string.Format("UPDATE {0} SET {1} WHERE no_{0} = '{2}'", _Table, "{0}", "{1}");
            string s = "";
            foreach (Field Element in Fields)
            {
                // Any column whose name contains no_ anywhere is treated as a key and is never
                // set.
                if (Element.Champ.IndexOf("no_") >= 0)
                {
                }
                else
                {
                    if (_Fixe)
                    {
                        s += string.Format(" , {0} = '{1}'", Element.Champ, SqlTexte.Echappe(Convert.ToString(Element.Value)));
                    }
                    else
                    {
                        // Increment form: with qte = 3 this gives qte = qte + '3'.
                        s += string.Format(" , {0} = {0} + '{1}'", Element.Champ, SqlTexte.Echappe(Convert.ToString(Element.Value)));
                    }
                }
            }
            if (s.Length > 0)
            {
                // Drops the first two characters of the leading " , " separator. When there is no
                // settable column, an error is thrown instead.
                s = s.Substring(2);
            }
            else
            {
                throw new UEG_Exception(0x01000059);
            }
            return string.Format(str, s, SqlTexte.Echappe(Fields.ValeurChamp(ChampInterne())));
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn NoReturn = new NoReturn(this, Table);
            _ChangeNumeroKey();
            string str2 = _SqlQuery();
            IDbCommand command = _Operation._SqlConnection.CreateCommand();
            if (str2.Length > 0)
            {
                command.CommandText = str2;
                try
                {
                    // Zero affected rows raises an error, which the catch just below rewraps with
                    // the query text like any other failure.
                    if (command.ExecuteNonQuery() < 1)
                    {
                        throw new UEG_Exception(0x01000045, new object[] { "" });
                    }
                }
                catch (Exception exception)
                {
                    throw new UEG_Exception(exception, 0x01000033, new object[] { str2 });
                }
            }
            TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
            NoReturns.Add(NoReturn);
        }

        
    }
}
