using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Text;
using logger;
using RepGestionSQL;
using TemplateObjet;

namespace ManagedReports.Elements
{
    /// <summary>
    /// Rights per profile, stored as bool lists indexed by a shared element-UID to index map so all
    /// profiles use one numbering.
    /// </summary>
    public class EMElementsRightsCatalog
    {
        #region Internal classes

        public class EMElementsRights
        {
            public readonly EMElementsRightsCatalog Catalog;
            public readonly string NoProfil;

            readonly List<bool> _Rights = new List<bool>();

            internal EMElementsRights(EMElementsRightsCatalog catalog, string noProfil)
            {
                Catalog = catalog;
                NoProfil = noProfil;
            }

            /// <summary>
            /// Récupère la règle pour un élément donné à partir de sa classe et de son UID dans la collection d'éléments donnée en paramètre.
            /// </summary>
            /// <param name="library">La collection d'éléments EMElementLibrary dans laquelle cet élément est défini.</param>
            /// <param name="elt">L'élément dont on veut les droits</param>
            /// <returns>true si l'élément possède les droits assez élevés</returns>
            public bool this[EMElementLibrary library, EMElement elt]
            {
                get
                {
                    ///L'élément est une opération, l'acquisition des droits est un peu plus complexe...
                    if (elt == null || library == null || library[elt.UID] == null)
                        return true;
                    else if (!elt.NeedRight)
                        return true;
                    else if (elt is EMOperationElement)
                    {
                        // An operation is granted only if every SQL component is granted; one with
                        // no components is granted.
                        bool Granted = true;
                        foreach (EMOperationComposante composante in ((EMOperationElement)elt).PrimaryData)
                            Granted &= this[composante.SqlElement.UID];
                        return Granted;
                    }
                    else
                    {
                        return this[elt.UID];
                    }
                }
            }
            /// <summary>
            /// Récupère la règle pour un élément donné à partir de son UID dans la collection d'éléments donnée en paramètre.
            /// </summary>
            /// <param name="library">La collection d'éléments EMElementLibrary dans laquelle cet élément est défini.</param>
            /// <param name="eltUID">L'UID d'un élément dont on veut les droits, défini dans la collection d'éléments donnée en paramètre.</param>
            /// <returns>true si l'élément possède les droits assez élevés</returns>
            public bool this[EMElementLibrary library, string eltUID] { get { return this[library, library[eltUID]]; } }
            /// <summary>
            /// Récupère la règle pour un élément donné à partir de son UID opur la collection "globale", ie. _EMElements,
            /// spécifique au composant.
            /// </summary>
            /// <param name="UID">L'UID d'un élément dont on veut les droits.</param>
            /// <returns>true si l'élément possède les droits assez élevés</returns>
            public bool this[string UID]
            {
                get
                {
                    int ElementIndex;
                    // A UID never seen in the rights table is denied; for library elements needing
                    // rights this is the default.
                    if (!Catalog._ElementsIndexes.TryGetValue(UID, out ElementIndex))
                        return false;
                    lock (_Rights)
                        if (ElementIndex < _Rights.Count)
                            return _Rights[ElementIndex];
                    return false;
                }
            }

            public void Reload(ProgressTraitment loadTraitment, IDbConnection sqlConnection)
            {
                // Reloads only this profile's rows, but the indexes map is shared with the whole
                // catalog.
                lock (_Rights)
                    _Rights.Clear();
                Catalog._LoadFromBdd(loadTraitment, sqlConnection, NoProfil);
            }

            internal void _SetRights(int index, bool right)
            {
                lock (_Rights)
                {
                    // Pads with denied entries, e.g. index 5 on an empty list adds six falses
                    // before setting the last one.
                    while (!(_Rights.Count > index))
                        _Rights.Add(false);
                    _Rights[index] = right;
                }
            }
        }

        #endregion

        readonly ConcurrentDictionary<string, EMElementsRights> _RightsSet = new ConcurrentDictionary<string, EMElementsRights>();

        public EMElementsRights this[string noProfil]
        {
            get
            {
                EMElementsRights Rights;
                if (_RightsSet.TryGetValue(noProfil, out Rights))
                    return Rights;
                else
                    return null;
            }
        }

        public EMElementsRights GetRightsForProfil(string noProfil)
        {
            // GetOrAdd keeps one rights object per profile even under concurrent callers; the
            // indexer above returns null instead of creating one.
            return _RightsSet.GetOrAdd(noProfil, key => new EMElementsRights(this, key));
        }

        #region Datas

        readonly ConcurrentDictionary<string, int> _ElementsIndexes = new ConcurrentDictionary<string, int>();

        public void LoadFromBdd(ProgressTraitment loadTraitment, IDbConnection sqlConnection)
        {
            _LoadFromBdd(loadTraitment, sqlConnection, null);
        }

        public void LoadFromBdd(ProgressTraitment loadTraitment, IDbConnection sqlConnection, string noProfil)
        {
            // An empty profile would fall through to the unfiltered all-profiles load, so it is
            // rejected here.
            if (noProfil == null || noProfil == "")
                throw new ArgumentException();
            GetRightsForProfil(noProfil).Reload(loadTraitment, sqlConnection);
        }

        private void _LoadFromBdd(ProgressTraitment loadTraitment, IDbConnection sqlConnection, string noProfil)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT er.no_profil, e.uid, er.can FROM mr_element_right AS er LEFT JOIN mr_element AS e ON (e.no_mr_element = er.no_mr_element) ");
            if (noProfil != null && noProfil != "")
                sb.AppendFormat(" WHERE no_profil = '{0}'", noProfil.Replace("'", "''"));
            // Sorting by profile lets the loop reuse the last rights object across consecutive
            // rows.
            sb.Append(" ORDER BY no_profil");
            SQLDirectReader reader = new SQLDirectReader(sqlConnection, sb.ToString());
            reader.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult ReaderResults) =>
            {
                EMElementsRights LastRights = null;
                string NoProfil, ElementUID;
                bool? Right;
                int ElementIndex;

                while (ReaderResults.DataReader.Read())
                {
                    Reader.CancelCheck();

                    NoProfil = ReaderResults.DataReader.GetString(0);
                    ElementUID = ReaderResults.DataReader.GetString(1);
                    Right = false;
                    // Any positive value grants; zero or negative denies.
                    if (ReaderResults.DataReader.GetInt16(2) > 0)
                        Right = true;

                    if (!_ElementsIndexes.TryGetValue(ElementUID, out ElementIndex))
                    {
                        // Double-checked under the lock so two readers cannot give the same next
                        // Count index to different UIDs.
                        lock (_ElementsIndexes)
                        {
                            if (!_ElementsIndexes.TryGetValue(ElementUID, out ElementIndex))
                            {
                                ElementIndex = _ElementsIndexes.Count;
                                _ElementsIndexes.TryAdd(ElementUID, ElementIndex);
                            }
                        }
                    }

                    if (LastRights == null || LastRights.NoProfil != NoProfil)
                        LastRights = this.GetRightsForProfil(NoProfil);
                    LastRights._SetRights(ElementIndex, Right.Value);
                }
            };

            reader.Execute(loadTraitment);
        }

        #endregion
    }
}
