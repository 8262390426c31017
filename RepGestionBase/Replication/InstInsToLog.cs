/*
 * Writes one detail line of the application log into detlog, after making sure a header row exists
 * in logapplicatif for the same date, store, register and log type. The header's number and
 * severity flag are looked up first in a static cache, then in the database, and inserted when
 * missing; the number is then added to this instruction's fields. Debit messages are patched with
 * numbers taken from linked instructions. Logger gathers log lines from linked InstLog
 * instructions, the header flag is raised when they are more severe, and each gathered line
 * becomes an extra detlog row. All of this runs under Instruction.ObjSync.
 */
namespace RepGestionBase.Replication
{
    using logger;
    using LoadResources;
    using DalvaFen;
    using RepGestionBase.Utilitaire;
    using RepGestionBase.Utilitaire.MessageLog;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Xml.Serialization;
    using TemplateObjet;

    public class InstInsToLog : InstructionInsert
    {
        /// <summary>
        /// Cache shared by every instance. The key is built in _WriteSql; the value holds the
        /// header number (string) at index 0 and its Typeligne flag at index 1. It is used only
        /// under Instruction.ObjSync, and is emptied by ClearBuffer or once it holds more than 1000
        /// entries.
        /// </summary>
        private static Dictionary<string, object[]> _ListLog = new Dictionary<string, object[]>();
        [XmlAttribute("Date")]
        public DateTime Date = DateTime.MinValue;
        [XmlAttribute("No_Magasin")]
        public string No_Magasin = "";
        [XmlAttribute("Caisse")]
        public int Caisse = -1;
        [XmlAttribute("TypeLog")]
        public TypeLogApplicatif TypeLogApplicatif = TypeLogApplicatif.Inconnue;
        /// <summary>
        /// Highest severity found among the linked log writers. It starts at Information and only
        /// rises, in Logger; it is compared with the cached header flag to decide whether
        /// logapplicatif must be updated.
        /// </summary>
        private Typeligne _Typeligne = Typeligne.Information;
        /// <summary>
        /// Filled by Logger during _WriteSql from linked instructions; marked XmlIgnore, so these
        /// lines are not part of the serialized instruction.
        /// </summary>
        [NonSerialized, XmlIgnore]
        public LigneWriters LigneWriters = new LigneWriters();

        public InstInsToLog()
        {
        }

        /// <summary>
        /// Always targets detlog; the other arguments identify the header row this line belongs to.
        /// </summary>
        public InstInsToLog(DateTime Date, string No_Magasin, int Caisse, TypeLogApplicatif TypeLogApplicatif, Field[] Fields) : base("detlog", Fields)
        {
            this.Date = Date;
            this.No_Magasin = No_Magasin;
            this.Caisse = Caisse;
            this.TypeLogApplicatif = TypeLogApplicatif;
        }

        /// <summary>
        /// Takes the same lock as _WriteSql, so the cache is never cleared in the middle of a
        /// lookup or an insert.
        /// </summary>
        public static void ClearBuffer()
        {
            lock (Instruction.ObjSync)
            {
                _ListLog.Clear();
            }
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            object[] objArray;
            // Runs before the key is built and before any command is created on _Operation.
            _InitEnvironement(Operation);
            string str = null;
            // Default flag for a header found neither in the cache nor in the database; the
            // severity check further down raises it if the gathered lines are worse.
            Typeligne typeligne = Typeligne.Information;
            lock (Instruction.ObjSync)
            {
                InstructionInsert insert;
                // Bounds the cache: past 1000 entries the whole dictionary is dropped, and entries
                // are rebuilt from the database on demand.
                if (_ListLog.Count > 0x3e8)
                {
                    _ListLog.Clear();
                }
                // Key order is NUR, licence ID, type number, store and register, then year, month
                // and day with no separator and no padding. For example, type 2, store "M01" and
                // register 4 give "...-2-M01-4-" followed by the date digits.
                string key = string.Format("{6}-{7}-{0}-{1}-{2}-{3}{4}{5}", new object[] { (int) this.TypeLogApplicatif, this.No_Magasin, this.Caisse, this.Date.Year, this.Date.Month, this.Date.Day, this.NUR, Operation._Environment.Daemon.Licence.LicenceID });
                if (_ListLog.ContainsKey(key))
                {
                    objArray = _ListLog[key];
                    str = (string) objArray[0];
                    typeligne = (Typeligne) objArray[1];
                }
                else
                {
                    IDbCommand command = _Operation._SqlConnection.CreateCommand();
                    // A null store becomes empty, and quotes are doubled. The date goes through
                    // StringSQL.FormatSQLDate, the same format used when the header row is
                    // inserted below.
                    command.CommandText = string.Format("SELECT no_logapplicatif, flag FROM logapplicatif WHERE date = '{0}' AND no_magasin = '{1}' AND caisse = '{2}' AND type = '{3}'", new object[] { StringSQL.FormatSQLDate(this.Date), (this.No_Magasin ?? "").Replace("'", "''"), this.Caisse, (int) this.TypeLogApplicatif });
                    IDataReader reader = null;
                    try
                    {
                        reader = command.ExecuteReader();
                        // Only the first matching header is used; the break stops right after
                        // caching it. When no row matches, str stays null and nothing is cached,
                        // so a header is created next.
                        while (reader.Read())
                        {
                            str = reader.GetString(0);
                            typeligne = (Typeligne) reader.GetInt32(1);
                            _ListLog.Add(key, new object[] { str, typeligne });
                            break;
                        }
                    }
                    catch (Exception exception)
                    {
                        // Read failures are rethrown with the SQL text attached.
                        throw new UEG_Exception(exception, 0x1000098, new object[] { command.CommandText });
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Close();
                        }
                        reader = null;
                    }
                }
                if (str == null)
                {
                    // New header: its DateTime value is copied from this line's own DateTime
                    // field, so that field must be present. Its title is a translated fixed text.
                    insert = new InstructionInsert("logapplicatif", new Field[] { new Field("No_Magasin", this.No_Magasin), new Field("DateTime", this._Fields.ReturnObject("DateTime").Value), new Field("type", ((int) this.TypeLogApplicatif).ToString()), new Field("titre", LoadResources.LoadPack.Translate("Journal automatique")), new Field("date", StringSQL.FormatSQLDate(this.Date)), new Field("caisse", this.Caisse.ToString()) });
                    try
                    {
                        insert._WriteSql(Operation, Version, NoReturns);
                        // The new header number is read back from NoReturns after the nested
                        // insert, then cached with the default Information flag.
                        str = NoReturns.ReturnNo_Interne("logapplicatif");
                        _ListLog.Add(key, new object[] { str, typeligne });
                    }
                    catch (Exception exception2)
                    {
                        throw new UEG_Exception(exception2, 0x1000099, new object[0]);
                    }
                }
                // Links this detail line to its header before the base insert writes the fields.
                this._Fields.Add(new Field("no_logapplicatif", str));
                // The TypeMessage field must exist and convert to an integer; only Debit messages
                // are rewritten.
                TypeMessage message = (TypeMessage) Convert.ToInt32(this._Fields.ReturnObject("TypeMessage").Value);
                if (message == TypeMessage.Debit)
                {
                    MsgSerialliseur msgSerialliseur = SerializableXml<MsgSerialliseur>.LoadFromXML(this._Fields.ReturnObject("message").Value);
                    MsgDebit msg = (MsgDebit) msgSerialliseur.Msg;
                    // Linked instructions supply values for the message. A ligvte instruction that
                    // is not an InstMajClient gives N_DEBIT; a code instruction gives the code of
                    // the issued voucher whose IdInstruction equals the link id.
                    if (this.Liens.Count > 0)
                    {
                        foreach (uint num in (ICollection) this.Liens)
                        {
                            Instruction instruction = this._RechIdInst(num);
                            if (instruction != null)
                            {
                                // Errors while reading a link's fields are swallowed, so such a
                                // link leaves the message unchanged and the scan goes on.
                                try
                                {
                                    if ((instruction.Table == "ligvte") && !(instruction is InstMajClient))
                                    {
                                        msg.N_Debit = Convert.ToInt64(((InstructionIU) instruction).Fields.ReturnObject("N_DEBIT").Value);
                                    }
                                    else if (instruction.Table == "code")
                                    {
                                        foreach (MsgDebit.MsgReg current in msg.MsgRegs)
                                        {
                                            if ((current.MsgBonEmit != null) && (current.MsgBonEmit.IdInstruction == num))
                                            {
                                                current.MsgBonEmit.Code = Convert.ToString(((InstructionIU) instruction).Fields.ReturnObject("code").Value);
                                                break;
                                            }
                                        }
                                        // This break leaves the loop over Liens, so links after
                                        // the first code instruction are not read.
                                        break;
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        // The message is reserialized only when there were links to read.
                        this._Fields.Add(new Field("message", msgSerialliseur.ToXml()));
                    }
                }
                // Logger must run before the flag check, because it is what raises _Typeligne.
                this.Logger();
                // Enum values are compared as numbers, a higher value counting as more severe.
                // When the gathered lines are worse than the header's flag, both the cache entry
                // and the logapplicatif row are raised, so later lines see the new flag.
                if (typeligne < this._Typeligne)
                {
                    objArray = _ListLog[key];
                    objArray[1] = this._Typeligne;
                    InstructionUpdate update = new InstructionUpdate("logapplicatif", new Field[] { new Field("flag", ((int) this._Typeligne).ToString()) }, str);
                    update._WriteSql(Operation, Version, NoReturns);
                }
                // The detail line itself is written only after its header exists and its flag is
                // settled.
                base._WriteSql(Operation, Version, NoReturns);
                if (this.LigneWriters.Count > 0)
                {
                    // Each gathered line becomes its own detlog row under the same header, keeping
                    // its own time, severity, solution reference and message type.
                    foreach (LigneWriter writer in this.LigneWriters)
                    {
                        InstructionInsert insert2 = new InstructionInsert("detlog", new Field[] { new Field("no_logapplicatif", str), new Field("DateTime", StringSQL.FormatSQLDateTime(writer.DateTime)), new Field("message", SerializableXml.StringXML(writer.Donnees)), new Field("type", (int) writer.Typeligne), new Field("RefSolution", writer.RefSolution), new Field("typemessage", (int) writer.TypeMessage) });
                        insert2._WriteSql(Operation, Version, NoReturns);
                    }
                }
                // Reached only when every write above succeeded; an exception leaves
                // TypeInstruction unchanged.
                base.TypeInstruction = TypeInstruction.Requete;
            }
        }

        /// <summary>
        /// For each linked InstLog with a LogWriter, copies its lines into LigneWriters and raises
        /// _Typeligne to that writer's NiveauErreur. A writer with no lines raises nothing, since
        /// the check sits inside the line loop.
        /// </summary>
        protected virtual void Logger()
        {
            if (this.Liens.Count > 0)
            {
                foreach (uint num in (ICollection) this.Liens)
                {
                    Instruction instruction = this._RechIdInst(num);
                    if (((instruction != null) && (instruction is InstLog)) && (((InstLog) instruction).LogWriter != null))
                    {
                        foreach (LigneWriter writer in ((InstLog) instruction).LogWriter.LigneWriters)
                        {
                            if (this._Typeligne < ((InstLog) instruction).LogWriter.NiveauErreur)
                            {
                                this._Typeligne = ((InstLog) instruction).LogWriter.NiveauErreur;
                            }
                            this.LigneWriters.Add(writer);
                        }
                    }
                }
            }
        }
    }
}
