using System;
using System.Collections.Generic;
using RepMetier;
using static RepMetier.CMetier;

using log = logger;
using lp = LoadResources.LoadPack;
using RepGestionBase.Replication;
using DalvaFen;

namespace sydaZo.PluginMetier.PluginTable
{
    /// <summary>
    /// Plugin for the si_theme table: at most one record per site, keyed by no_si_site, with
    /// getters and setters for its fields and the read/write rules applied around save.
    /// </summary>
    public class PMSiMotCle : PMInternet
    {
        #region Propriétés...
        private readonly object _Mutex = new object();
        private PSiRayon _PSiMotCle = null;

        private string _Table = "";
        /// <summary>
        /// Dictionnaire concordance No_Si_Site et MagicSiMotCle
        /// </summary>
        private Dictionary<long, MagicNumber> _DicSiSite = new Dictionary<long, MagicNumber>();
        #endregion
        public PMSiMotCle() : base("theme")
        {
            _Table = "si_theme";

            _PSiMotCle = new PSiRayon();

            EvApresLoad += delegate(object sender, ContexteMetierForLoadEventArgs e)
            {
                lock (_Mutex)
                {
                    // The map is rebuilt from scratch after each load, so records loaded earlier
                    // cannot leave stale site-to-record entries.
                    _DicSiSite.Clear();
                    foreach (TClassTable CT in _Parent.GetTables(_Table))
                    {
                        // The cast assumes every loaded row has a non-null long in no_si_site; a
                        // null or another numeric type throws here.
                        long No_Si_Site = (long)CT["no_si_site"];

                        // If two loaded rows share a site, only the first one met is kept in the
                        // map and AddSiMotCle returns that one.
                        if (!_DicSiSite.ContainsKey(No_Si_Site)) _DicSiSite.Add(No_Si_Site, CT.MagicNumber);
                    }
                }
            };

            EvAvantSauvegarde += delegate(object sender, ContexteMetierEventArgs e)
            {
                foreach (TClassTable CT in _Parent.GetTables(_Table))
                {
                    // A record created with no field changed is switched to read-only so the save
                    // writes nothing for it; every other record uses WriteExceptOnCreation.
                    if (CT.IsCreation && !CT.IsModificationChamps) 
					                    CT.LectureON(TypeRW.Lecture); 
					                else CT.LectureON(TypeRW.LectureEcriture);
                }
            };

            EvApresSauvegarde += delegate(object sender, ContexteMetierNoReturnsEventArgs e)
            {
                foreach (TClassTable CT in _Parent.GetTables(_Table))
                {
                    // After the save every record goes back to WriteExceptOnCreation, undoing the
                    // read-only mode set for untouched new records before the save.
                    CT.LectureON(TypeRW.LectureEcriture);
                }
            };
        }

        protected internal override TPluginTable PluginTable
        {
            get { return _PSiMotCle; }
        }

        /// <summary>
        /// Donne le résumé pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <returns>Le résumé.</returns>
        public string GetSiMotCleSummary(MagicNumber MagicSiMotCle)
        {
            return (string)_Parent.GetTables(_Table)[MagicSiMotCle]["summary"];
        }

        /// <summary>
        /// Donne l'URL intelligent pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <returns>L'URL intelligent.</returns>
        public string GetSiMotCleSmartURL(MagicNumber MagicSiMotCle)
        {
            return (string)_Parent.GetTables(_Table)[MagicSiMotCle]["smart_url"];
        }



        /// <summary>
        /// Donne le libellé pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <returns>Le libellé.</returns>
        public string GetSiMotCleLibelle(MagicNumber MagicSiMotCle)
        {
            return (string)_Parent.GetTables(_Table)[MagicSiMotCle]["libelle"];
        }

        /// <summary>
        /// Donne la description pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <returns>La description.</returns>
        public string[] GetSiMotCleDescription(MagicNumber MagicSiMotCle)
        {
            // Line breaks are normalised to "\n" before splitting, so "a\r\nb" gives ["a", "b"];
            // an empty description gives one empty string, and a null one throws.
            return ((string)_Parent.GetTables(_Table)[MagicSiMotCle]["description"]).Replace("\r", "").Split('\n');
        }

        /// <summary>
        /// Donne le No de séquence Photo pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <returns>Le no de séquence photo.</returns>
        public long GetSiMotCleNoSequencePhoto(MagicNumber MagicSiMotCle)
        {
            object Ret = _Parent.GetTables(_Table)[MagicSiMotCle]["no_sequencephoto"];

            // A missing photo sequence reads as 0, which mirrors the setter storing 0 as null.
            if (Ret != null) return (long)Ret; else return 0;
        }

        /// <summary>
        /// Donne le No Si_Site pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <returns>Le No Si_Site.</returns>
        public long GetSiMotCleNoSiSite(MagicNumber MagicSiMotCle)
        {
            object Ret = _Parent.GetTables(_Table)[MagicSiMotCle]["no_si_site"];

            if (Ret != null) return (long)Ret; else return 0;
        }

        /// <summary>
        /// Ajoute un SiMotCle.
        /// </summary>
        /// <param name="No_Si_Site">Le No_Si_Site du site.</param>
        /// <returns>Le MagicNumber du SiMotCle dans la table temporaire.</returns>
        public MagicNumber AddSiMotCle(long No_Si_Site)
        {
            // Zero is not a valid site number; callers get null, and every setter ignores a null
            // MagicNumber.
            if (No_Si_Site == 0) return null;

            TClassTables CTs = _Parent.GetTables(_Table);

            // Keeps one record per site: a repeated call returns the existing record instead of
            // adding a second one. The map is read here without taking _Mutex.
            if (_DicSiSite.ContainsKey(No_Si_Site))
            {
                return _DicSiSite[No_Si_Site];
            }
            else
            {
                TClassTable CT = CTs.AddNewClassTable();
                // The record is added to the map before its fields are set, so a second call for
                // the same site returns this record.
                _DicSiSite.Add(No_Si_Site, CT.MagicNumber);
                CT["no_si_site"] = No_Si_Site;

                return CT.MagicNumber;
            }
        }

        /// <summary>
        /// Affecte le résumé pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <param name="Summary">Le résumé.</param> 
        public void SetSiMotCleSummary(MagicNumber MagicSiMotCle, string Summary)
        {
            if (MagicSiMotCle == null) return;
            // The summary is stored trimmed and in lower case; a null Summary throws.
            _Parent.GetTables(_Table)[MagicSiMotCle]["summary"] = Summary.Trim().ToLower();
        }

        /// <summary>
        /// Affecte le libellé pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <param name="Libelle">Le libellé.</param> 
        public void SetSiMotCleLibelle(MagicNumber MagicSiMotCle, string Libelle)
        {
            if (MagicSiMotCle == null) return;
            // The label is stored trimmed and lower-cased; a null Libelle throws.
            Libelle = Libelle.Trim().ToLower();

            string SmartURL = (string)_Parent.GetTables(_Table)[MagicSiMotCle]["smart_url"];

            // The web address follows the label only while it is empty or still equals the address
            // built from the old label; an address set by hand is kept when the label changes. The
            // comparison uses the old label, so it must run before the new label is stored.
            if (SmartURL == null || SmartURL == "" || SmartURLize((string)_Parent.GetTables(_Table)[MagicSiMotCle]["libelle"]) == SmartURL)
                _Parent.GetTables(_Table)[MagicSiMotCle]["smart_url"] = SmartURLize(Libelle);
            
            _Parent.GetTables(_Table)[MagicSiMotCle]["libelle"] = Libelle;
        }

        /// <summary>
        /// Affecte la description pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <param name="Description">La description.</param> 
        public void SetSiMotCleDescription(MagicNumber MagicSiMotCle, string Description)
        {
            if (MagicSiMotCle == null) return;
            _Parent.GetTables(_Table)[MagicSiMotCle]["description"] = Description.Trim();
        }

        /// <summary>
        /// Affecte le smart URL pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <param name="SmartURL">Le smart URL.</param> 
        public void SetSiMotCleSmartURL(MagicNumber MagicSiMotCle, string SmartURL)
        {
            if (MagicSiMotCle == null) return;
            SmartURL = SmartURL.Trim();
            // A blank value resets the address to the one built from the current label; any other
            // value is still passed through SmartURLize.
            if (SmartURL == "")
                _Parent.GetTables(_Table)[MagicSiMotCle]["smart_url"] = SmartURLize((string)_Parent.GetTables(_Table)[MagicSiMotCle]["libelle"]);
            else
                _Parent.GetTables(_Table)[MagicSiMotCle]["smart_url"] = SmartURLize(SmartURL);
        }

        /// <summary>
        /// Affecte le No de séquence Photo pour le SiMotCle.
        /// </summary>
        /// <param name="MagicSiMotCle">Le MagicNumber du SiMotCle.</param>
        /// <param name="No_SequencePhoto">Le No_SequencePhoto.</param> 
        public void SetSiMotCleNoSequencePhoto(MagicNumber MagicSiMotCle, object No_SequencePhoto)
        {
            if (MagicSiMotCle == null) return;

            // Only a boxed long or null is accepted. A boxed int also throws, because "is long"
            // does not match it.
            if (No_SequencePhoto == null || No_SequencePhoto is long)
            {
                // 0 stands for "no photo" and is stored as null.
                if (No_SequencePhoto != null && (long)No_SequencePhoto == 0) No_SequencePhoto = null;
                _Parent.GetTables(_Table)[MagicSiMotCle]["no_sequencephoto"] = No_SequencePhoto;
            }
            else throw new log.UEG_Exception(log.CodeException.ParametreIncorrect,
                                         lp.Translate("La valeur de No_SequencePhoto ne peut être qu'un long ou null"));
        }

        #region Plugin
        private class PSiRayon : TPluginTable
        {
            #region Constructeur...
            public PSiRayon() { }
            #endregion
            #region Evènements traités: Construction...
            public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
            {
                // Builds the table collection for si_theme using the reference table defined
                // below.
                new TClassTables(e.Parent, new Ref_SiMotCle());
            }
            #endregion
        }
        #endregion
        #region Table de référence
        private class Ref_SiMotCle : TRefTable
        {
            #region Constructeur...
            public Ref_SiMotCle() : base("si_theme")
            {
                EvConstruction += delegate(object sender, TRefTable.EventArgsConstruction e)
                {
                    // published is always read-only, and smart_url is written only when the record
                    // is created, so a web address changed later is not saved by an update.
                    e.Parent.Comportement.Force(TypeRW.Lecture, "published");
                    e.Parent.Comportement.Force(TypeRW.LectureEcriture, "smart_url");
                    // These default values give the text fields an empty string rather than null,
                    // which the description getter needs before it can split.
                    e.Parent.SetLecture("libelle", "");
                    e.Parent.SetLecture("description", "");
                    e.Parent.SetLecture("summary", "");
                };
            }
            #endregion
        }
        #endregion
    }
}
