/*
 * Business plugin on a "modele" row that keeps its per-site child rows in the "si_modele" table:
 * label, summary, description and home rating. The children hang directly under the plugin's
 * parent row, so no current key has to be selected before the accessors are used. A dictionary
 * from no_si_site to child key is rebuilt after each load and extended by AddSiModele, both under
 * one lock. Save hooks set each child's read/write mode before a save and reset it to Aucun after.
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
    public class PMSiModele : PluginMetier.PMInternet
    {
        private readonly Object _Mutex;
        private PSiModele _PSiModele;                        // Plugin de la classe
        /// <summary>
        /// Maps a no_si_site to the MagicNumber of its si_modele row under the parent; AddSiModele
        /// uses it to return an existing row.
        /// </summary>
        private Dictionary<Int64, MagicNumber> _DicSiSite;       // Dictionnaire contenant les classes, indexé avec le no_site

        #region Propriétés et accesseurs

        protected internal override TPluginTable PluginTable
        {
            get { return _PSiModele; }
        }

        /// <summary>
        /// Reports whether the parent modele row itself is new.
        /// </summary>
        public bool IsCreation { get { return _Parent.IsCreation; } }
        #endregion
        #region TClassTable

        /// <summary>
        /// Returns "" when no_modele is null, otherwise its value as a string, e.g. 42 becomes
        /// "42".
        /// </summary>
        public String GetModeleNoModele()
        {
            Object NoModele = _Parent["no_modele"];
            if (NoModele == null)
                return "";
            return Convert.ToString(NoModele);
        }

        public String GetSiModeleLibelle(MagicNumber MagicSiModele)
        {
            return (String)((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["libelle"];
        }
        public String GetSiModeleSummary(MagicNumber MagicSiModele)
        {
            return (String)((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["summary"];
        }
        public String[] GetSiModeleDescription(MagicNumber MagicSiModele)
        {
            // Removes carriage returns, then splits on line feeds, one string per line.
            return ((String)((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["description"]).Replace("\r", "").Split('\n');
        }
        public Int32 GetSiModeleHomeRating(MagicNumber MagicSiModele)
        {
            return (Int32)((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["home_rating"];
        }

        /// <summary>
        /// Returns the cached child for this site, or creates one, writes its site number and
        /// caches it; a site number of 0 returns null.
        /// </summary>
        public MagicNumber AddSiModele(Int64 No_Si_Site)
        {
            if (No_Si_Site != 0)
            {
                lock (_Mutex)
                {
                    if (_DicSiSite.ContainsKey(No_Si_Site))
                        return _DicSiSite[No_Si_Site];
                    TClassTables Tables_Si_Modele = _Parent.GetTables("si_modele");
                    TClassTable SiModele = Tables_Si_Modele.AddNewClassTable();
                    SiModele["no_si_site"] = No_Si_Site;
                    _DicSiSite.Add(No_Si_Site, SiModele.MagicNumber);
                    return SiModele.MagicNumber;
                }
            }
            return null;
        }
        public void SetSiModeleSummary(MagicNumber MagicSiModele, String Summary)
        {
            // Summary and label are lowercased and trimmed, and the description is only trimmed; a
            // null key does nothing.
            if (MagicSiModele == null)
                return;
            ((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["summary"] = Summary.ToLower().Trim();
        }
        public void SetSiModeleLibelle(MagicNumber MagicSiModele, String Libelle)
        {
            if (MagicSiModele == null)
                return;
            ((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["libelle"] = Libelle.ToLower().Trim();
        }
        public void SetSiModeleDescription(MagicNumber MagicSiModele, String Description)
        {
            if (MagicSiModele == null)
                return;
            ((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["description"] = Description.Trim();
        }
        public void SetSiModeleHomeRating(MagicNumber MagicSiModele, Int32 Home_Rating)
        {
            if (MagicSiModele == null)
                return;
            ((TClassTable)_Parent.GetTables("si_modele"))[MagicSiModele]["home_rating"] = Home_Rating;
        }
        #endregion
        #region Constructeurs

        public PMSiModele()
            : base("modele")
        {
            _Mutex = new Object();
            _PSiModele = new PSiModele();
            _DicSiSite = new Dictionary<Int64, MagicNumber>();

            // Rebuilds the cache after load; a duplicate no_si_site among the children makes
            // Dictionary.Add throw.
            EvApresLoad += delegate(Object sender, ContexteMetierForLoadEventArgs e)
            {
                lock (_Mutex)
                {
                    _DicSiSite.Clear();
                    foreach (TClassTable SiModele in (TClassTable)_Parent.GetTables("si_modele"))
                    {
                        _DicSiSite.Add((Int64)SiModele["no_si_site"], SiModele.MagicNumber);
                    }
                }
            };
            // Rows created with no modified field get TypeRW.Ecriture before the save, and all
            // others get TypeRW.Aucun.
            EvAvantSauvegarde += delegate(Object sender, ContexteMetierEventArgs e)
            {
                foreach (TClassTable SiModele in (TClassTable)_Parent.GetTables("si_modele"))
                {
                    if (SiModele.IsCreation && !SiModele.IsModificationChamps)
                        SiModele.LectureON(TypeRW.Ecriture);
                    else
                        SiModele.LectureON(TypeRW.Aucun);
                }
            };
            // Every child is reset to TypeRW.Aucun once the save is done.
            EvApresSauvegarde += delegate(Object sender, ContexteMetierNoReturnsEventArgs e)
            {
                foreach (TClassTable SiModele in (TClassTable)_Parent.GetTables("si_modele"))
                {
                    SiModele.LectureON(TypeRW.Aucun);
                }
            };
        }
        #endregion
        #region Classes Plugin

        /// <summary>
        /// Attaches the si_modele child collection, described by Ref_SiModele, to each parent row
        /// being constructed.
        /// </summary>
        class PSiModele : TPluginTable
        {
            public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
            {
                new TClassTables(e.Parent, new Ref_SiModele());
            }
        }

        class Ref_SiModele : TRefTable
        {
            public Ref_SiModele()
                : base("si_modele")
            {
                EvConstruction += delegate(Object sender, TRefTable.EventArgsConstruction e)
                {
                    // New si_modele rows get "published" forced to TypeRW.Ecriture, empty texts
                    // and zero ratings.
                    e.Parent.Comportement.Force(TypeRW.Ecriture, new String[] { "published" });
                    e.Parent.SetLecture("libelle", "");
                    e.Parent.SetLecture("description", "");
                    e.Parent.SetLecture("home_rating", 0);
                    e.Parent.SetLecture("user_rating", 0);
                    e.Parent.SetLecture("summary", "");
                };
            }
        }

        #endregion

    }
}
