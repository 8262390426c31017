/*
 * Business plugin over "critmod" rows that keeps their per-site child rows in the "si_critmod"
 * table: label, summary, description, publication state, "new until" date and flags. SetData picks
 * which critmod row is current, and every getter and setter then finds the child row by its
 * MagicNumber under that selected parent. AddSiCritMod finds or creates the child for a given site
 * number through a two-level cache, which is rebuilt after each load; both steps take the same
 * lock. Save hooks set each child row's read/write mode before a save and put it back to Aucun
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using RepGestionBase.Replication;
using static RepMetier.CMetier;
using DalvaFen;
using GestionBase;
using RepMetier;

namespace sydaZo
{
    public class PMSiCritMod : PluginMetier.PMInternet
    {
        /// <summary>
        /// Stored as an Int32 in the "flags" column of si_critmod and cast back to this enum on
        /// read.
        /// </summary>
        [Flags]
        public enum SICritmodFlags
        {
            [Description("Aucun")]
            None = 0,
            [Description("Toujours en stock")]
            AlswaysStock = 1,
        }

        /// <summary>
        /// Raised by SetData with empty arguments once the current critmod key has changed.
        /// </summary>
        public event EventHandler EvSetData;

        /// <summary>
        /// Guards _DicSiSite during the rebuild after load and during AddSiCritMod.
        /// </summary>
        private readonly Object _Mutex;
        private PSiCritMod _PSiCritMod;                         // Plugin de la classe
        /// <summary>
        /// Outer key is a critmod row's Magic, inner key a no_si_site, value the MagicNumber of the
        /// matching si_critmod row; e.g. [12][3] holds the child of critmod 12 for site 3.
        /// </summary>
        private Dictionary<Int64, Dictionary<Int64, MagicNumber>> _DicSiSite;       // Dictionnaire contenant les classes, indexé avec le no_site

        #region Propriétés et accesseurs

        /// <summary>
        /// Key of the critmod row the accessors work on; while it is null, AddSiCritMod returns
        /// null and the setters do nothing.
        /// </summary>
        private MagicNumber _MagicCritMod = null;
        public MagicNumber MagicCritMod
        {
            get { return _MagicCritMod; }
        }
        protected internal override TPluginTable PluginTable
        {
            get { return _PSiCritMod; }
        }
        #endregion

        public PMSiCritMod()
            : base("critmod")
        {
            _Mutex = new Object();
            _PSiCritMod = new PSiCritMod();
            _DicSiSite = new Dictionary<Int64, Dictionary<Int64, MagicNumber>>();

            // Rebuilds the cache from the rows just loaded; Dictionary.Add throws if two
            // si_critmod rows under one critmod share a no_si_site.
            EvApresLoad += delegate(Object sender, ContexteMetierForLoadEventArgs e)
            {
                lock (_Mutex)
                {
                    _DicSiSite.Clear();
                    foreach (TClassTable Table in (TClassTable)_Parent.GetTables("critmod"))
                    {
                        if (!_DicSiSite.ContainsKey(Table.MagicNumber.Magic))
                            _DicSiSite.Add(Table.MagicNumber.Magic, new Dictionary<Int64, MagicNumber>());
                        foreach (TClassTable SiCritMod in (TClassTable)Table.GetTables("si_critmod"))
                        {
                            _DicSiSite[Table.MagicNumber.Magic].Add((Int64)SiCritMod["no_si_site"], SiCritMod.MagicNumber);
                        }
                    }
                }
            };
            // Before saving, rows that were just created and have no modified field get
            // TypeRW.Ecriture, and every other row gets TypeRW.Aucun.
            EvAvantSauvegarde += delegate(Object sender, ContexteMetierEventArgs e)
            {
                foreach (TClassTable Table in (TClassTable)_Parent.GetTables("critmod"))
                {
                    foreach (TClassTable SiCritMod in (TClassTable)Table.GetTables("si_critmod"))
                    {
                        if (SiCritMod.IsCreation && !SiCritMod.IsModificationChamps)
                            SiCritMod.LectureON(TypeRW.Ecriture);
                        else
                            SiCritMod.LectureON(TypeRW.Aucun);
                    }
                }
            };
            // After saving, every child goes back to TypeRW.Aucun, so the Ecriture mode lasts for
            // one save only.
            EvApresSauvegarde += delegate(Object sender, ContexteMetierNoReturnsEventArgs e)
            {
                foreach (TClassTable Table in (TClassTable)_Parent.GetTables("critmod"))
                {
                    foreach (TClassTable SiCritMod in (TClassTable)Table.GetTables("si_critmod"))
                    {
                        SiCritMod.LectureON(TypeRW.Aucun);
                    }
                }
            };
        }

        /// <summary>
        /// Returns "" for a null key; otherwise reads the label of the child under the critmod
        /// chosen by SetData.
        /// </summary>
        public String GetSiCritModLibelle(MagicNumber MagicSiCritMod)
        {
            if (MagicSiCritMod != null)
                return (String)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["libelle"];
            return "";
        }
        public String[] GetSiCritModDescription(MagicNumber MagicSiCritMod)
        {
            // Removes carriage returns, then splits on line feeds, so "a\r\nb" gives ["a","b"] and
            // an empty description gives one empty string.
            if (MagicSiCritMod != null)
                return ((String)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["description"]).Replace("\r", "").Split('\n');
            return new String[] { };
        }
        public bool GetSiCritModPublished(MagicNumber MagicSiCritMod)
        {
            // Any nonzero stored value counts as published.
            if (MagicSiCritMod != null)
                return (Int32)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["published"] != 0;
            return false;
        }
        public String GetSiCritModSummary(MagicNumber MagicSiCritMod)
        {
            if (MagicSiCritMod != null)
                return (String)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["summary"];
            return "";
        }
        public DateTime GetSiCritModNewUntil(MagicNumber MagicSiCritMod)
        {
            // The time of day is dropped; a null key yields DateTime.MinValue.
            if (MagicSiCritMod != null)
                return ((DateTime)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["new_until"]).Date;
            return DateTime.MinValue;
        }
        public SICritmodFlags GetSiCritModFlags(MagicNumber MagicSiCritMod)
        {
            if (MagicSiCritMod != null)
                return (SICritmodFlags)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["flags"];
            return SICritmodFlags.None;
        }

        public bool GetSiCritModIsAlswaysStock(MagicNumber MagicSiCritMod)
        {
            // Compares the whole flags value with AlswaysStock: 1 gives true, while 0, or a value
            // with another bit also set such as 3, gives false.
            if (MagicSiCritMod != null)
                return (SICritmodFlags)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["flags"] == SICritmodFlags.AlswaysStock;
            return false;
        }

        /// <summary>
        /// Returns the key of the row for this site under the current critmod, creating the row if
        /// needed; returns null when no critmod is selected or No_Si_Site is 0.
        /// </summary>
        public MagicNumber AddSiCritMod(Int64 No_Si_Site)
        {
            if (_MagicCritMod != null && No_Si_Site != 0)
            {
                lock (_Mutex)
                {
                    // A critmod not seen by the last load has no inner dictionary yet, so one is
                    // made here.
                    if (!_DicSiSite.ContainsKey(_MagicCritMod.Magic))
                        _DicSiSite.Add(_MagicCritMod.Magic, new Dictionary<Int64, MagicNumber>());
                    // Repeated calls for the same site return the cached key instead of creating a
                    // second row.
                    if (_DicSiSite[_MagicCritMod.Magic].ContainsKey(No_Si_Site))
                        return _DicSiSite[_MagicCritMod.Magic][No_Si_Site];
                    TClassTables Tables_Si_CritMod = ((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod");
                    TClassTable SiCritMod = Tables_Si_CritMod.AddNewClassTable();
                    SiCritMod["no_si_site"] = No_Si_Site;
                    // Caching the new key here makes a later call with the same site return this
                    // row.
                    _DicSiSite[_MagicCritMod.Magic].Add(No_Si_Site, SiCritMod.MagicNumber);
                    return SiCritMod.MagicNumber;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps date_first_publish in step with publishing, judged against the last stored values
        /// rather than the current edits.
        /// </summary>
        public void SetSiCritModPublished(MagicNumber MagicSiCritMod, bool Published)
        {
            if (_MagicCritMod == null)
                return;
            TClassTable SiCritMod = ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod];
            // Publishing a row whose stored published value is 0 stamps today's date; any other
            // call puts the stored date back when there is one. E.g. with stored 0, true sets
            // today, then false restores the stored date.
            if (Published && (Int32)SiCritMod.GetOldValue("published") == 0)
                SiCritMod["date_first_publish"] = DateTime.Now.Date;
            else if (SiCritMod.GetOldValue("date_first_publish") != null)
                SiCritMod["date_first_publish"] = SiCritMod.GetOldValue("date_first_publish");
            // Written as 1 or 0 to match the Int32 that GetSiCritModPublished reads.
            SiCritMod["published"] = Published ? 1 : 0;
        }

        public void SetSiCritModLibelle(MagicNumber MagicSiCritMod, String Libelle)
        {
            // The label is lowercased and trimmed; a null Libelle throws at ToLower.
            if (_MagicCritMod == null || MagicSiCritMod == null)
                return;
            ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["libelle"] = Libelle.ToLower().Trim();
        }
        public void SetSiCritModDescription(MagicNumber MagicSiCritMod, String Description)
        {
            // Only trimmed, so the text keeps its case and inner line breaks.
            if (_MagicCritMod == null || MagicSiCritMod == null)
                return;
            ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["description"] = Description.Trim();
        }
        public void SetSiCritModNewUntil(MagicNumber MagicSiCritMod, DateTime NewUntil)
        {
            // Stored without its time of day.
            if (_MagicCritMod == null || MagicSiCritMod == null)
                return;
            ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["new_until"] = NewUntil.Date;
        }
        public void SetSiCritModSummary(MagicNumber MagicSiCritMod, String Summary)
        {
            // Trimmed, then lowercased.
            if (_MagicCritMod == null || MagicSiCritMod == null)
                return;
            ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["summary"] = Summary.Trim().ToLower();
        }
        public void SetSiCritModFlags(MagicNumber MagicSiCritMod, SICritmodFlags SICritmodFlags)
        {
            // Replaces the whole flags value.
            if (_MagicCritMod == null || MagicSiCritMod == null)
                return;
            ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["flags"] = (Int32)SICritmodFlags;
        }
        public void SetSiCritModIsAlswaysStock(MagicNumber MagicSiCritMod, bool IsAlswaysStock)
        {
            if (_MagicCritMod == null || MagicSiCritMod == null)
                return;

            // Read-modify-write: OR sets the AlswaysStock bit and AND NOT clears it, leaving other
            // bits as they are; e.g. 2 becomes 3 when set, and 3 becomes 2 when cleared.
            if (IsAlswaysStock)
                ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["flags"] = (Int32)((SICritmodFlags)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["flags"] | SICritmodFlags.AlswaysStock);
            else
                ((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["flags"] = (Int32)((SICritmodFlags)((TClassTable)((TClassTable)_Parent.GetTables("critmod"))[_MagicCritMod].GetTables("si_critmod"))[MagicSiCritMod]["flags"] & ~SICritmodFlags.AlswaysStock);
        }
        #region PMInternet

        public override void SetData(Object Data)
        {
            // Data must be a MagicNumber or null; any other type makes the cast throw
            // InvalidCastException.
            _MagicCritMod = (MagicNumber)Data;

            // The field is set first so that EvSetData handlers already see the new key.
            if (EvSetData != null)
                EvSetData(this, EventArgs.Empty);
        }

        #endregion
        #region Statics

        public static DateTime DefaultNewUntil()
        {
            // Thirty days from now, keeping the current time of day; GetSiCritModNewUntil returns
            // only the date part.
            return DateTime.Now.AddDays(30);
        }

        #endregion
        #region Classes Plugin

        /// <summary>
        /// Plugin hook that attaches a si_critmod child collection, described by Ref_SiCritMod, to
        /// each parent row being constructed.
        /// </summary>
        class PSiCritMod : TPluginTable
        {
            public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
            {
                new TClassTables(e.Parent, new Ref_SiCritMod());
            }
        }

        class Ref_SiCritMod : TRefTable
        {
            public Ref_SiCritMod()
                : base("si_critmod")
            {
                // Defaults for a new si_critmod row: empty texts, not published, no flags,
                // new_until 30 days ahead, and date_first_publish set to a fixed early date.
                EvConstruction += delegate(Object sender, TRefTable.EventArgsConstruction e)
                {
                    e.Parent.SetLecture("libelle", "");
                    e.Parent.SetLecture("description", "");
                    e.Parent.SetLecture("summary", "");
                    e.Parent["new_until"] = PMSiCritMod.DefaultNewUntil();
                    e.Parent.SetLecture("published", 0);
                    // This fixed date stays until publishing stamps today's date through
                    // SetSiCritModPublished.
                    e.Parent["date_first_publish"] = new DateTime(2000, 1, 1).Date;
                    e.Parent.SetLecture("flags", 0);
                };
            }
        }

        #endregion
    }
}
