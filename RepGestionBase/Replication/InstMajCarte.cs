/*
 * Applies sale figures to one row of carte, chosen by no_carte, with a single UPDATE built from
 * this instruction's properties. Period counters (articles, visits, sales, gift amount, points)
 * are added to, or overwritten when a requested reset is confirmed. Lifetime totals are always
 * added to, and date_passage is recomputed from the latest sale, excluding one sale line. The
 * validity date can be set to a fixed date or computed from the latest sale plus a number of days.
 * After the update, the instruction is registered in NoReturns.
 */
namespace RepGestionBase.Replication
{
    using logger;
    using DalvaFen;
    using RepGestionBase.Utilitaire;
    using System;
    using System.Data;
    using System.Xml.Serialization;

    public class InstMajCarte : InstructionIU, InstLog
    {
        /// <summary>
        /// Holds warnings and errors for this instruction. It is created lazily and read by other
        /// code through the LogWriter property.
        /// </summary>
        [NonSerialized, XmlIgnore]
        private LogWriter _LogWriter = null;
        private int _N_Passage = 0;
        private int _N_Point = 0;
        private int _N_Article = 0;
        private decimal _Vente = 0M;
        private int _TotalPassage = 0;
        private int _TotalArticle = 0;
        private decimal _TotalVente = 0M;
        private decimal _MontantCadeaux = 0M;
        private bool _ModifDateValidite = false;
        private int _NBJour = 0;
        /// <summary>
        /// Sale line left out when searching the card's latest sale date; the default "0" leaves
        /// out only a line numbered 0.
        /// </summary>
        private string _No_LigVteExcud = "0";
        private DateTime _DateFix = DateTime.MinValue;
        private bool _IsDateFix = false;
        private bool _Reset = false;
        private DateTime _Date_Vte = DateTime.MinValue;

        /// <summary>
        /// Sets only the table; no_carte must be in the fields before _WriteSql reads it.
        /// </summary>
        public InstMajCarte()
        {
            this._Table = "carte";
        }

        public InstMajCarte(string No_Carte) : base("carte", new Field[] { new Field("no_carte", No_Carte) })
        {
        }

        /// <summary>
        /// Creates the writer lazily, so an instruction without messages keeps LogWriter null,
        /// which InstInsToLog.Logger skips.
        /// </summary>
        private void LogErreur(string msg)
        {
            if (this._LogWriter == null)
            {
                this._LogWriter = new LogWriter();
            }
            this._LogWriter.Add(msg, Typeligne.Erreur);
        }

        private void LogWarning(string msg)
        {
            if (this._LogWriter == null)
            {
                this._LogWriter = new LogWriter();
            }
            this._LogWriter.Add(msg, Typeligne.Warning);
        }

        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string commandText = "";
            try
            {
                this._InitEnvironement(Operation);
                // The return key is built before _ChangeNumeroKey and is added to NoReturns only
                // after the update succeeds.
                NoReturn returnKey = new NoReturn(this, this.Table);
                this._ChangeNumeroKey();
                // Quotes in the card number are doubled; a missing value becomes an empty string,
                // which matches no card.
                string str2 = (this._Fields.ValeurChamp("no_carte") ?? "").Replace("'", "''");
                string str3 = "";
                // By default each period counter is increased by this instruction's value; for
                // example, N_Article 3 adds 3 to n_article.
                string str4 = string.Format("n_article = n_article + '{0}', n_passage = n_passage + '{1}', vente = vente + '{2}', montant_cadeaux = montant_cadeaux + '{3}', n_point = n_point + '{4}'", new object[] { this._N_Article, this._N_Passage, StringSQL.FormatSQLDecimal(this._Vente), StringSQL.FormatSQLDecimal(this._MontantCadeaux), this._N_Point });
                // Validity and reset are handled only when ModifDateValidite is set; otherwise
                // Reset has no effect.
                if (this._ModifDateValidite)
                {
                    if (this.IsDateFix)
                    {
                        str3 = string.Format(" ,date_validite = '{0}'", StringSQL.FormatSQLDate(this._DateFix));
                    }
                    else
                    {
                        // Without a fixed date, the new validity is the card's latest sale date
                        // outside No_LigVteExcud, or date_emit when there is none, plus NBJour
                        // through SQL date arithmetic.
                        str3 = string.Format(" ,date_validite = COALESCE((SELECT MAX(e.date_vte) FROM entvte AS e LEFT JOIN ligvte AS l ON(l.no_entvte = e.no_entvte) WHERE l.no_carte = '{0}' AND l.no_ligvte <> '{1}'), date_emit) + {2}", str2, (this._No_LigVteExcud ?? "").Replace("'", "''"), this.NBJour);
                    }
                    // A requested reset is checked against the stored validity before the UPDATE
                    // changes it. If date_validite is still on or after Date_Vte, or is null, the
                    // query yields true and the reset is dropped. The field is overwritten, so
                    // Reset afterwards holds the outcome.
                    if (this._Reset)
                    {
                        using (IDbCommand command = this._Operation._SqlConnection.CreateCommand())
                        {
                            commandText = string.Format("SELECT COALESCE(date_validite >= '{1}', true) FROM carte WHERE no_carte = '{0}'", str2, StringSQL.FormatSQLDate(this._Date_Vte));
                            command.CommandText = commandText;
                            this._Reset = !Convert.ToBoolean(command.ExecuteScalar());
                        }
                    }
                    // Confirmed reset: the period counters are set to this instruction's values
                    // instead of being added to; the lifetime totals below are still added.
                    if (this._Reset)
                    {
                        str4 = string.Format("n_article = '{0}', n_passage = '{1}', vente = '{2}', montant_cadeaux = '{3}', n_point = '{4}'", new object[] { this._N_Article, this._N_Passage, StringSQL.FormatSQLDecimal(this._Vente), StringSQL.FormatSQLDecimal(this._MontantCadeaux), this._N_Point });
                    }
                }
                // {1} holds the counter part and {5} the optional validity part, which starts with
                // its own comma. date_passage becomes the latest sale date outside No_LigVteExcud;
                // SQL MAX gives null when there is no such sale.
                commandText = string.Format("UPDATE carte SET {1}, total_vente = total_vente + '{2}', total_article = total_article + '{3}', total_passage = total_passage + '{4}', date_passage = (SELECT MAX(e.date_vte) FROM entvte AS e LEFT JOIN ligvte AS l ON(l.no_entvte = e.no_entvte) WHERE l.no_carte = '{0}'  AND l.no_ligvte <> '{6}'){5} WHERE no_carte = '{0}'", new object[] { str2, str4, StringSQL.FormatSQLDecimal(this._TotalVente), this._TotalArticle, this._TotalPassage, str3, (this._No_LigVteExcud ?? "").Replace("'", "''") });
                using (IDbCommand command2 = this._Operation._SqlConnection.CreateCommand())
                {
                    command2.CommandText = commandText;
                    command2.ExecuteNonQuery();
                }
                // Reached only when the update ran without error.
                base.TypeInstruction = TypeInstruction.Requete;
                NoReturns.Add(returnKey);
            }
            catch (Exception exception)
            {
                // commandText holds the last statement built, either the reset check or the
                // UPDATE, or stays empty if the failure came earlier.
                throw new UEG_Exception(exception, 0x1000108, new object[] { commandText });
            }
        }

        /// <summary>
        /// Read by InstInsToLog.Logger to gather this instruction's messages; marked XmlIgnore, so
        /// messages are not serialized.
        /// </summary>
        [XmlIgnore]
        public RepGestionBase.Utilitaire.LogWriter LogWriter
        {
            get
            {
                return this._LogWriter;
            }
            set
            {
                this._LogWriter = value;
            }
        }

        /// <summary>
        /// Sale date that the stored validity is compared with when a reset is requested.
        /// </summary>
        [XmlAttribute("DateVte")]
        public DateTime Date_Vte
        {
            get
            {
                return this._Date_Vte;
            }
            set
            {
                this._Date_Vte = value;
            }
        }

        /// <summary>
        /// Request to overwrite the period counters. It is honoured only when ModifDateValidite is
        /// set and the card's validity ended before Date_Vte.
        /// </summary>
        [XmlAttribute("Reset")]
        public bool Reset
        {
            get
            {
                return this._Reset;
            }
            set
            {
                this._Reset = value;
            }
        }

        /// <summary>
        /// Chooses DateFix over the computed validity date; read only when ModifDateValidite is
        /// set.
        /// </summary>
        [XmlAttribute("IsDateFix")]
        public bool IsDateFix
        {
            get
            {
                return this._IsDateFix;
            }
            set
            {
                this._IsDateFix = value;
            }
        }

        [XmlAttribute("DateFix")]
        public DateTime DateFix
        {
            get
            {
                return this._DateFix;
            }
            set
            {
                this._DateFix = value;
            }
        }

        /// <summary>
        /// Serialized as No_LigExcud; a null value is treated as an empty string in the SQL.
        /// </summary>
        [XmlAttribute("No_LigExcud")]
        public string No_LigVteExcud
        {
            get
            {
                return this._No_LigVteExcud;
            }
            set
            {
                this._No_LigVteExcud = value;
            }
        }

        /// <summary>
        /// Days added to the latest sale date or the issue date when no fixed date is used.
        /// </summary>
        [XmlAttribute("NbJour")]
        public int NBJour
        {
            get
            {
                return this._NBJour;
            }
            set
            {
                this._NBJour = value;
            }
        }

        /// <summary>
        /// The attribute name MofifDate is what XmlSerializer reads and writes; renaming it changes
        /// the XML format.
        /// </summary>
        [XmlAttribute("MofifDate")]
        public bool ModifDateValidite
        {
            get
            {
                return this._ModifDateValidite;
            }
            set
            {
                this._ModifDateValidite = value;
            }
        }

        /// <summary>
        /// Added to montant_cadeaux, or replaces it on a confirmed reset; formatted through
        /// StringSQL.FormatSQLDecimal.
        /// </summary>
        [XmlAttribute("MCadeaux")]
        public decimal MontantCadeaux
        {
            get
            {
                return this._MontantCadeaux;
            }
            set
            {
                this._MontantCadeaux = value;
            }
        }

        /// <summary>
        /// TotalVente, TotalArticle and TotalPassage are always added to the stored totals and are
        /// never reset.
        /// </summary>
        [XmlAttribute("TVente")]
        public decimal TotalVente
        {
            get
            {
                return this._TotalVente;
            }
            set
            {
                this._TotalVente = value;
            }
        }

        [XmlAttribute("TArticle")]
        public int TotalArticle
        {
            get
            {
                return this._TotalArticle;
            }
            set
            {
                this._TotalArticle = value;
            }
        }

        [XmlAttribute("TPassage")]
        public int TotalPassage
        {
            get
            {
                return this._TotalPassage;
            }
            set
            {
                this._TotalPassage = value;
            }
        }

        /// <summary>
        /// Added to vente, or replaces it on a confirmed reset.
        /// </summary>
        [XmlAttribute("Vente")]
        public decimal Vente
        {
            get
            {
                return this._Vente;
            }
            set
            {
                this._Vente = value;
            }
        }

        [XmlAttribute("N_Article")]
        public int N_Article
        {
            get
            {
                return this._N_Article;
            }
            set
            {
                this._N_Article = value;
            }
        }

        /// <summary>
        /// Added to n_point, or replaces it on a confirmed reset.
        /// </summary>
        [XmlAttribute("N_Point")]
        public int N_Point
        {
            get
            {
                return this._N_Point;
            }
            set
            {
                this._N_Point = value;
            }
        }

        [XmlAttribute("N_Passage")]
        public int N_Passage
        {
            get
            {
                return this._N_Passage;
            }
            set
            {
                this._N_Passage = value;
            }
        }
    }
}
