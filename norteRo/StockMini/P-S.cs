/*
 * Keeps two ranked lists for one user profile, one of suppliers and one of stores, and turns the
 * user's edits into database instructions. Each manager loads rows for the profile through a LEFT
 * JOIN on its priority table and builds objects that remember their loaded values. It then
 * renumbers the ranks to 1..n, lets the caller move single items up or down, and can merge in
 * previously saved priorities. Finally it emits an update or insert only for items whose rank or
 * active flag differs from what was loaded. Stores carry two independent rankings and flags, E and
 * R, and one store object may appear in both lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml.Serialization;
using GestionBase;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Filters;
using LienSGBDM;
using InfosReaders;

#pragma warning disable 0659

namespace norteRo.StockMini
{
    /// <summary>
    /// A store with two separate priority ranks and active flags, E and R. The readonly _Orig
    /// fields capture the values passed to the ten-argument constructor so later edits can be
    /// detected. The other constructors leave them at 0 and false. Fields marked XmlIgnore are left
    /// out of XML serialization, so a deserialized store carries only its numbers, codes,
    /// priorities and flags.
    /// </summary>
    public class Magasin
    {
        public string No_Magasin;
        public string Code_Magasin;
        [NonSerialized, XmlIgnore]public string Libelle;
        [NonSerialized, XmlIgnore]public string Libelle_Societe;
        [NonSerialized, XmlIgnore]public string Ville;
        [NonSerialized, XmlIgnore]public string No_PrioMag;
        public int PrioriteE;
        public int PrioriteR;
        [NonSerialized, XmlIgnore]public readonly int PrioriteE_Orig;
        [NonSerialized, XmlIgnore]public readonly int PrioriteR_Orig;
        public bool ActifE = false;
        public bool ActifR = false;
        [NonSerialized, XmlIgnore]public readonly bool ActifE_Orig;
        [NonSerialized, XmlIgnore]public readonly bool ActifR_Orig;

        /// <summary>
        /// Display columns in the order code, name, city, company.
        /// </summary>
        public object[] FormattedName
        {
            get { return new object[] { Code_Magasin, Libelle, Ville, Libelle_Societe }; }
        }

        public Magasin(){}

        public Magasin(string no_magasin, string code_magasin, string libelle, string societe, string ville)
        {
            No_Magasin = no_magasin;
            Code_Magasin = code_magasin;
            Libelle = libelle;
            Libelle_Societe = societe;
            Ville = ville;
        }
        /// <summary>
        /// The parameter names ActifE and ActifR hide the fields, so the fields are assigned
        /// through this., while the _Orig copies read the parameters directly.
        /// </summary>
        public Magasin(string no_magasin, string code_magasin, string libelle, string societe, string ville, string no_prio_mag, int prioE, int prioR, bool ActifE, bool ActifR)
        {
            No_Magasin = no_magasin;
            Code_Magasin = code_magasin;
            Libelle = libelle;
            Libelle_Societe = societe;
            Ville = ville;
            No_PrioMag = no_prio_mag;
            PrioriteE = prioE;
            PrioriteE_Orig = prioE;
            PrioriteR = prioR;
            PrioriteR_Orig = prioR;
            this.ActifE = ActifE;
            this.ActifR = ActifR;
            ActifE_Orig = ActifE;
            ActifR_Orig = ActifR;
        }

        public override string ToString()
        {
            return Libelle;
        }

        /// <summary>
        /// Orders by ascending PrioriteE, then by Code_Magasin read as an integer, so
        /// equal-priority codes "9" and "10" sort 9 before 10 rather than in string order.
        /// Convert.ToInt32 throws FormatException for a non-numeric code, and a null code counts as
        /// 0.
        /// </summary>
        public static int SortByPrioriteE(Magasin x, Magasin y)
        {
            if (x.PrioriteE != y.PrioriteE)
            {
                if(x.PrioriteE < y.PrioriteE)
                    return -1;
                else if (x.PrioriteE > y.PrioriteE)
                    return 1;
                else
                    return 0;
            }
            else
            {
                if (Convert.ToInt32(x.Code_Magasin) < Convert.ToInt32(y.Code_Magasin))
                    return -1;
                else if (Convert.ToInt32(x.Code_Magasin) > Convert.ToInt32(y.Code_Magasin))
                    return 1;
                else
                    return 0;
            }
        }
        /// <summary>
        /// Same ordering as SortByPrioriteE but on PrioriteR, with the same numeric tie-break on
        /// Code_Magasin.
        /// </summary>
        public static int SortByPrioriteR(Magasin x, Magasin y)
        {
            if (x.PrioriteR != y.PrioriteR)
            {
                if(x.PrioriteR < y.PrioriteR)
                    return -1;
                else if (x.PrioriteR > y.PrioriteR)
                    return 1;
                else
                    return 0;
            }
            else
            {
                if (Convert.ToInt32(x.Code_Magasin) < Convert.ToInt32(y.Code_Magasin))
                    return -1;
                else if (Convert.ToInt32(x.Code_Magasin) > Convert.ToInt32(y.Code_Magasin))
                    return 1;
                else
                    return 0;
            }
        }
    }

    /// <summary>
    /// Supplier ranking for a profile. The list holds the display and rank order, and the
    /// dictionary gives lookup by supplier number over the same objects.
    /// </summary>
    public class ManagePrioFourn
    {
        private List<Fournisseur> _Fournisseurs = new List<Fournisseur>();
        private Dictionary<string, Fournisseur> _DicoFournisseur = new Dictionary<string, Fournisseur>();

        public List<Fournisseur> Fournisseurs { get { return _Fournisseurs; } }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, for example a'b
        /// becomes a''b. Convert.ToString of a null object gives an empty string.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
        
        /// <summary>
        /// Clears both collections first, so a reload never mixes with earlier results. The pooled
        /// connection is handed back in finally even if building or running the query throws.
        /// </summary>
        public void LoadAllFourns(ProgressTraitment LoadingTraitment, IParamsValues UserParams, string XMLSessionFilters, ISqlConnectionsPool SqlPool)
        {
            _Fournisseurs.Clear();
            _DicoFournisseur.Clear();

            IDbConnection ConnReader = SqlPool.GetConnection(LoadingTraitment);
            try
            {
                StringBuilder SqlReaderQuery = new StringBuilder();
                SqlReaderQuery.Append("SELECT DISTINCT f.no_fournisseur AS f_no_fournisseur, f.nom AS f_nom, p.no_priofournisseur AS p_no_priofournisseur, COALESCE(p.priorite, 0) AS p_priorite, COALESCE(p.flag, 0) As p_priorite_flag ");
                SqlReaderQuery.Append("FROM fournisseur AS f ");
                // The profile condition sits in the ON clause rather than WHERE, so suppliers with
                // no priority row for this profile still appear, with priority and flag defaulted
                // to 0 by COALESCE.
                SqlReaderQuery.AppendFormat("LEFT JOIN priofournisseur AS p ON (f.no_fournisseur = p.no_fournisseur AND p.no_profil = '{0}')", SqlLiteral(UserParams.No_Profil));
                UserFilterComponent Filter = new UserFilterComponent(SqlPool, UserParams, XMLSessionFilters);
                // The user filter is given the query text before the WHERE clause is appended; its
                // SQLFilter result is then ANDed onto that clause.
                Filter.FilterQuery(SqlReaderQuery.ToString());
                // Only suppliers that have more than one row in lienfourmarque are loaded.
                SqlReaderQuery.Append(" WHERE (SELECT count(*) FROM lienfourmarque AS l1 WHERE f.no_fournisseur = l1.no_fournisseur) > 1");
                if (Filter.SQLFilter != "") { SqlReaderQuery.Append(" AND " + Filter.SQLFilter); }

                SQLDirectReader readerLoad = new SQLDirectReader(ConnReader, SqlReaderQuery.ToString());
                readerLoad.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readerLoad_DatasTraitment);
                readerLoad.Execute(LoadingTraitment);
            }
            finally { SqlPool.Delock(ConnReader); }
        }

        /// <summary>
        /// Reads every row, checking for cancellation on each one. Each supplier goes into both the
        /// list and the dictionary; Dictionary.Add throws if the same supplier number comes back
        /// twice. Ranks are renumbered once all rows are read.
        /// </summary>
        void readerLoad_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string noFourn = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("f_no_fournisseur"));
                if (noFourn != null)
                {
                    Fournisseur Fourn = new Fournisseur(noFourn,
                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("f_nom")),
                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_no_priofournisseur")),
                        SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_priorite")),
                        (SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_priorite_flag")) == 1));
                    _Fournisseurs.Add(Fourn);
                    _DicoFournisseur.Add(noFourn, Fourn);
                }
            }
            ReInitPriorites();
        }

        /// <summary>
        /// Moves a supplier by pos ranks and shifts the first other supplier found at the target
        /// rank one step back the opposite way. With pos of 1 or -1 this is a swap, so ranks stay
        /// 1..n. For example, with ranks A1 B2 C3, moving B by +1 gives B3 and C2, and the sort
        /// yields A C B. Moving rank 1 up or the last rank down does nothing.
        /// </summary>
        public void UpdatePrioFournisseur(Fournisseur fournRef, int pos)
        {
            if ((fournRef.Priorite == 1 && pos < 0) || (fournRef.Priorite == _Fournisseurs.Count && pos > 0)) return;

            fournRef.Priorite += pos;
            if (pos > 0)
            {
                foreach (Fournisseur currFourn in _Fournisseurs)
                {
                    if (currFourn.Priorite == fournRef.Priorite && currFourn != fournRef)
                    {
                        currFourn.Priorite--;
                        break;
                    }
                }
            }
            else if (pos < 0)
            {
                foreach (Fournisseur currFourn in _Fournisseurs)
                {
                    if (currFourn.Priorite == fournRef.Priorite && currFourn != fournRef)
                    {
                        currFourn.Priorite++;
                        break;
                    }
                }
            }
            _Fournisseurs.Sort(Fournisseur.SortByPriorite);
        }

        /// <summary>
        /// Returns 0 for a supplier number that was not loaded. Loaded suppliers are ranked from 1
        /// once renumbered, so 0 never clashes with a real rank.
        /// </summary>
        public int GetPriorite(string no_fournisseur)
        {
            if(_DicoFournisseur.ContainsKey(no_fournisseur))
                return _DicoFournisseur[no_fournisseur].Priorite;
            else
                return 0;
        }

        /// <summary>
        /// Picks the known supplier with the largest Priorite number. The strict comparison keeps
        /// the first one met on a tie. If none of the numbers is known, it returns a new unranked
        /// supplier built from the first number, which throws ArgumentOutOfRangeException for an
        /// empty list.
        /// </summary>
        public Fournisseur GetHighestPrio(List<string> nos_fourn)
        {
            int priorite = 0;
            Fournisseur retour = null;
            foreach (string fournKey in nos_fourn)
            {
                if (_DicoFournisseur.ContainsKey(fournKey))
                {
                    if (_DicoFournisseur[fournKey].Priorite > priorite)
                    {
                        retour = _DicoFournisseur[fournKey];
                        priorite = retour.Priorite;
                    }
                }
            }

            if (retour == null)
            {
                return new Fournisseur(nos_fourn[0], "", "", 0, false);
            }
            else
                return retour;
        }
        /// <summary>
        /// Sorts, then overwrites ranks with 1, 2, 3… in sorted order. This closes gaps and
        /// duplicates, so loaded priorities 0, 0, 5 become three distinct consecutive ranks.
        /// </summary>
        public void ReInitPriorites()
        {
            _Fournisseurs.Sort(Fournisseur.SortByPriorite);
            int n = 1;
            foreach (Fournisseur currFourn in _Fournisseurs)
            {
                currFourn.Priorite = n;
                n++;
            }
        }

        /// <summary>
        /// Copies the rank and active flag from the matching supplier in OldPriorities, matched by
        /// supplier number, then re-sorts and renumbers. Suppliers absent from the old set keep
        /// their loaded rank and are slotted in by the sort. The _Orig values are untouched, so the
        /// copied values count as changes when saved.
        /// </summary>
        public void MergePrio(ManagePrioFourn OldPriorities)
        {
            List<Fournisseur> temp_list = new List<Fournisseur>(_Fournisseurs);
            foreach (Fournisseur currFourn in temp_list)
            {
                foreach (Fournisseur loadFourn in OldPriorities._Fournisseurs)
                {
                    if (currFourn.No_Fournisseur == loadFourn.No_Fournisseur)
                    {
                        int index = _Fournisseurs.IndexOf(currFourn);
                        _Fournisseurs[index].Priorite = loadFourn.Priorite;
                        _Fournisseurs[index].Actif = loadFourn.Actif;
                    }
                }
            }

            _Fournisseurs.Sort(Fournisseur.SortByPriorite);
            ReInitPriorites();
        }

        /// <summary>
        /// Emits instructions only for suppliers whose rank or flag differs from the loaded values.
        /// A known priority row number means an update of that row; without one a new row is
        /// inserted. The flag is written as 1 or 0.
        /// </summary>
        public Instructions GetSavePrioriteFournsInstructions(ProgressTraitment LoadingTraitment, IParamsValues UserParams)
        {
            Instructions inss = new Instructions();
            Field[] fields;
            foreach (Fournisseur currFourn in _Fournisseurs)
            {
                if (currFourn.Priorite_Orig != currFourn.Priorite || currFourn.Actif != currFourn.Actif_Orig)
                {
                    fields = new Field[] { new Field("no_profil", UserParams.No_Profil), new Field("no_fournisseur", currFourn.No_Fournisseur), new Field("priorite", currFourn.Priorite), new Field("flag", (currFourn.Actif ? 1 : 0)) };

                    if (currFourn.No_PrioFourn != null)
                        inss.Add(new InstructionUpdate("priofournisseur", fields, currFourn.No_PrioFourn));
                    else
                        inss.Add(new InstructionInsert("priofournisseur", fields));
                }
            }
            return inss;
        }
    }

    /// <summary>
    /// Store ranking for a profile, kept as two independently ordered lists for the E and R
    /// rankings.
    /// </summary>
    public class ManagePrioMag : SerializableXml<ManagePrioMag>
    {
        private List<Magasin> _MagasinsE = new List<Magasin>();
        private List<Magasin> _MagasinsR = new List<Magasin>();

        public List<Magasin> MagasinsE { get { return _MagasinsE; } }
        public List<Magasin> MagasinsR { get { return _MagasinsR; } }
        /// <summary>
        /// Array view of the E list for serialization. Setting it replaces the list contents rather
        /// than the list object, so references from MagasinsE stay valid.
        /// </summary>
        public Magasin[] MagasinsEArray 
        {
            get { return _MagasinsE.ToArray(); } 
            set { _MagasinsE.Clear(); _MagasinsE.AddRange(value); }
        }
        public Magasin[] MagasinsRArray
        {
            get { return _MagasinsR.ToArray(); }
            set { _MagasinsR.Clear(); _MagasinsR.AddRange(value); }
        }

        private static string SqlLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Clears both lists, then runs the query through the pool. Stores in quarantine are
        /// excluded, and the LEFT JOIN keeps stores that have no priority row for the profile.
        /// </summary>
        public void LoadAllMags(ProgressTraitment LoadingTraitment, IParamsValues UserParams, string XMLSessionFilters, ISqlConnectionsPool SqlPool)
        {
            _MagasinsE.Clear();
            _MagasinsR.Clear();

            StringBuilder SqlReaderQuery = new StringBuilder();
            SqlReaderQuery.Append("SELECT m.no_magasin AS m_no_mag, m.nom AS m_nom, m.code_magasin AS m_code_mag, m.ville AS m_ville, s.nom AS s_nom, ");
            SqlReaderQuery.Append("p.no_priomagasin AS p_no_priomagasin, p.prioemetteur AS p_prio_emetteur, p.priorecepteur AS p_prio_recepteur, p.flag AS p_prio_flag ");
            SqlReaderQuery.Append("FROM magasin AS m LEFT JOIN societe AS s ON (s.no_societe = m.no_societe) ");
            SqlReaderQuery.AppendFormat("LEFT JOIN priomagasin AS p ON (p.no_magasin = m.no_magasin AND no_profil = '{0}') WHERE m.quarantaine = 0", SqlLiteral(UserParams.No_Profil));

            SQLDirectReader readerLoad = new SQLDirectReader(SqlPool, SqlReaderQuery.ToString());
            readerLoad.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    // The joins can return several rows for one store number; only the first row
                    // seen is used and later ones are skipped.
                    List<string> LoadedNoMag = new List<string>();
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        string no_mag = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_mag"));
                        if (LoadedNoMag.Contains(no_mag)) continue;
                        LoadedNoMag.Add(no_mag);

                        Magasin loadedMag = new Magasin(
                            no_mag, 
                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_code_mag")),
                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_nom")),
                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("s_nom")),
                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_ville")),
                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_no_priomagasin")),
                            SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_prio_emetteur")),
                            SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_prio_recepteur")),
                            ((SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_prio_flag"))&1) == 1),
                            ((SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_prio_flag")) & 2) == 2));

                        // A store joins the E list only if the emitter-only store set contains its
                        // number, and the R list only if the receiver-only set does. The same
                        // object may go into both lists or into neither.
                        if (InfosMagasins.CreateFromProfilEmetteurOnly(SGBDM.Magasins).GetByNo(loadedMag.No_Magasin) != null)
                        {
                            if (!_MagasinsE.Contains(loadedMag)) _MagasinsE.Add(loadedMag);
                        }
                        if (InfosMagasins.CreateFromProfilRecepteurOnly(SGBDM.Magasins).GetByNo(loadedMag.No_Magasin) != null)
                        {
                            if (!_MagasinsR.Contains(loadedMag)) _MagasinsR.Add(loadedMag);
                        }
                    }
                    // Renumbers both lists after all rows are read, so each list starts with
                    // consecutive ranks from 1.
                    ReInitPriorites();
                });
            readerLoad.Execute(LoadingTraitment);
        }

        /// <summary>
        /// Matches stores by both number and code and copies all four saved values through
        /// LoadFromParam, then sorts and renumbers. The R pass runs after the E pass, so a store
        /// present in both lists ends with the values of its entry in OldPriorities.MagasinsR.
        /// </summary>
        public void MergePrio(ManagePrioMag OldPriorities)
        {
            List<Magasin> temp_list = new List<Magasin>(MagasinsE);
            foreach (Magasin currMag in temp_list)
            {
                foreach (Magasin loadMag in OldPriorities.MagasinsE)
                {
                    if (loadMag.No_Magasin == currMag.No_Magasin && loadMag.Code_Magasin == currMag.Code_Magasin)
                    {
                        int index = MagasinsE.IndexOf(currMag);
                        LoadFromParam(MagasinsE[index], loadMag);
                        break;
                    }
                }
            }

            MagasinsE.Sort(Magasin.SortByPrioriteE);

            List<Magasin> temp_list2 = new List<Magasin>(MagasinsR);
            foreach (Magasin currMag in temp_list2)
            {
                foreach (Magasin loadMag in OldPriorities.MagasinsR)
                {
                    if (loadMag.No_Magasin == currMag.No_Magasin && loadMag.Code_Magasin == currMag.Code_Magasin)
                    {
                        int index = MagasinsR.IndexOf(currMag);
                        LoadFromParam(MagasinsR[index], loadMag);
                        break;
                    }
                }
            }

            MagasinsR.Sort(Magasin.SortByPrioriteR);
            ReInitPriorites();
        }

        /// <summary>
        /// Copies ranks and flags only; the _Orig fields still hold the loaded values, so merged
        /// differences are detected as changes when saving.
        /// </summary>
        private void LoadFromParam(Magasin currentMag, Magasin loadedParams)
        {
            currentMag.PrioriteE = loadedParams.PrioriteE;
            currentMag.PrioriteR = loadedParams.PrioriteR;
            currentMag.ActifE = loadedParams.ActifE;
            currentMag.ActifR = loadedParams.ActifR;
        }

        /// <summary>
        /// Same move-and-swap rule as the supplier version, applied to PrioriteE within the E list.
        /// For example, with ranks 1, 2 and 3, moving the rank-3 store by -1 gives it rank 2 and
        /// sends the former rank-2 store to 3.
        /// </summary>
        public void UpdatePrioMagE(Magasin magRef, int pos)
        {
            if ((magRef.PrioriteE == 1 && pos < 0) || (magRef.PrioriteE == _MagasinsE.Count && pos > 0)) return;

            magRef.PrioriteE += pos;
            if (pos > 0)
            {
                foreach (Magasin currMag in _MagasinsE)
                {
                    if (currMag.PrioriteE == magRef.PrioriteE && currMag != magRef)
                    {
                        currMag.PrioriteE--;
                        break;
                    }
                }
            }
            else if (pos < 0)
            {
                foreach (Magasin currMag in _MagasinsE)
                {
                    if (currMag.PrioriteE == magRef.PrioriteE && currMag != magRef)
                    {
                        currMag.PrioriteE++;
                        break;
                    }
                }
            }
            _MagasinsE.Sort(Magasin.SortByPrioriteE);
        }

        /// <summary>
        /// Mirror of UpdatePrioMagE for PrioriteR within the R list. The E ranking is left
        /// unchanged.
        /// </summary>
        public void UpdatePrioMagR(Magasin magRef, int pos)
        {
            if ((magRef.PrioriteR == 1 && pos < 0) || (magRef.PrioriteR == _MagasinsR.Count && pos > 0)) return;

            magRef.PrioriteR += pos;
            if (pos > 0)
            {
                foreach (Magasin currMag in _MagasinsR)
                {
                    if (currMag.PrioriteR == magRef.PrioriteR && currMag != magRef)
                    {
                        currMag.PrioriteR--;
                        break;
                    }
                }
            }
            else if (pos < 0)
            {
                foreach (Magasin currMag in _MagasinsR)
                {
                    if (currMag.PrioriteR == magRef.PrioriteR && currMag != magRef)
                    {
                        currMag.PrioriteR++;
                        break;
                    }
                }
            }
            _MagasinsR.Sort(Magasin.SortByPrioriteR);
        }

        /// <summary>
        /// Sorts each list by its own key and renumbers from 1, keeping the E and R ranks
        /// independent even for a store that is in both lists.
        /// </summary>
        private void ReInitPriorites()
        {
            _MagasinsE.Sort(Magasin.SortByPrioriteE);
            _MagasinsR.Sort(Magasin.SortByPrioriteR);
            int n = 1;
            foreach (Magasin currMag in _MagasinsE)
            {
                currMag.PrioriteE = n;
                n++;
            }

            n = 1;
            foreach (Magasin currMag in _MagasinsR)
            {
                currMag.PrioriteR = n;
                n++;
            }
        }

        /// <summary>
        /// Builds the union of both lists so that a store in both is written once, carrying its E
        /// and R values together.
        /// </summary>
        public Instructions GetSavePrioriteMagsInstructions(ProgressTraitment LoadingTraitment, IParamsValues UserParams)
        {
            Instructions inss = new Instructions();
            Field[] fields;
            List<Magasin> allMags = new List<Magasin>(_MagasinsE);
            foreach (Magasin recMag in _MagasinsR)
                if (!allMags.Contains(recMag)) allMags.Add(recMag);
            foreach (Magasin currMag in allMags)
            {
                // A store is saved if any of its two ranks or two flags differs from the values
                // loaded from the database.
                if (currMag.PrioriteR_Orig != currMag.PrioriteR || currMag.PrioriteE_Orig != currMag.PrioriteE || currMag.ActifE != currMag.ActifE_Orig || currMag.ActifR != currMag.ActifR_Orig)
                {
                    // The flag packs ActifE as 1 and ActifR as 2, so an E-only active store writes
                    // 1 and a store active in both writes 3. This matches the bits decoded on
                    // load.
                    fields = new Field[] { new Field("no_profil", UserParams.No_Profil), new Field("no_magasin", currMag.No_Magasin), new Field("prioemetteur", currMag.PrioriteE), new Field("priorecepteur", currMag.PrioriteR), new Field("flag", (currMag.ActifE ? 1 : 0) + (currMag.ActifR ? 2 : 0)) };

                    // With a known priority row number the row is updated; otherwise an
                    // InstInsToUpdate instruction is emitted instead of a plain insert.
                    if (currMag.No_PrioMag != null)
                        inss.Add(new InstructionUpdate("priomagasin", fields, currMag.No_PrioMag));
                    else
                        inss.Add(new InstInsToUpdate("priomagasin", fields));
                }
            }
            return inss;
        }
    }
}
#pragma warning restore 0659
