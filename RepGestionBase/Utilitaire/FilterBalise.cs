/*
 * Builds a lookup of bracketed tags such as [(MAG 3)] from ten reference-table queries and
 * substitutes them in text, then can turn plugin entry names found in that text into HTML links.
 * The constructor runs the reader at once, so _Reader_DatasTraitment fills the tag table before
 * any call to Changement, and [(PATH)] is added last. Changement first replaces known tags, then
 * wraps words that match launchable, licensed and permitted plugin entry names in links of the
 * form /plugins/id. GestionHyperLiens takes a clicked URL of that form back to its plugin entry
 * and launches it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;

using LoadResources;

using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

using Npgsql;
using DalvaFen;

using IOLicence;
using PlugIns;

namespace RepGestionBase.Utilitaire
{
    public class FilterBalise
    {
        /// <summary>
        /// Orders keys in reverse of string.CompareTo, so a name sorts before any shorter name that
        /// is its prefix, e.g. "Stock client" before "Stock"; the longer name is linked first, and
        /// _InsideLink then stops the shorter one from being linked again inside it.
        /// </summary>
        class hyperLinkSort : IComparer
        {
            #region Membres de IComparer

            public int Compare(object x, object y)
            {
                return ((string)y).CompareTo((string)x);
            }

            #endregion
        }

        private SQLDirectReader _Reader = null;
        private IParamsValues _ParamsValues = null;
        private IOLicence.Rights _Rights = null;
        /// <summary>
        /// Maps tag text, brackets included, to its replacement; filled by the constructor and read
        /// by Changement.
        /// </summary>
        private Dictionary<string, string> _OFiltres = new Dictionary<string, string>();
        /// <summary>
        /// When true, Changement also adds plugin links after tag substitution; set it before
        /// calling Changement.
        /// </summary>
        public bool HyperLiens = true;

        /// <summary>
        /// Order matters: the handler is attached before Execute so every query row reaches
        /// _Reader_DatasTraitment, and [(PATH)] is added afterwards; since Add keeps the first
        /// value for a key, an earlier entry would win.
        /// </summary>
        public FilterBalise(ProgressTraitment ReadPrincipal, IDbConnection SQLConnection, IParamsValues ParamsValues, IOLicence.Rights Rights, string Path)
        {
            this._ParamsValues = ParamsValues;
            this._Rights = Rights;
            this._Reader = this._CreateReader(SQLConnection);
            this._Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(this._Reader_DatasTraitment);
            this._Reader.Execute(ReadPrincipal);

            this.Add("[(PATH)]", Path);
        }

        public FilterBalise(SQLDirectReader ReadPrincipal, IParamsValues ParamsValues, IOLicence.Rights Rights, string Path):this(ReadPrincipal, ReadPrincipal.SQLConnection, ParamsValues, Rights, Path)
        {
        }

        private SQLDirectReader _CreateReader(IDbConnection SQLConnection)
        {
            // Each query's UID selects its branch in _Reader_DatasTraitment, and the column order
            // here is what the column indexes there rely on. Queries 4 and 6 split reglement rows
            // on bit 256 of flag, and query 6 pairs every flagged row with every store through the
            // comma join.
            return new SQLDirectReader(SQLConnection,
                                       new SQLQuery[] { new SQLQuery(1, "SELECT m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.t_symbole, m.t_symbole2, m.no_magasin FROM magasin AS m"),
                                       new SQLQuery(2, "SELECT v.code_vendeur, v.nom, v.prenom FROM vendeur AS v"),
                                       new SQLQuery(3, "SELECT sf.code_rfs, sf.libelle FROM sous_famille AS sf"),
                                       new SQLQuery(4, String.Format("SELECT r.type_reg, r.libelle FROM reglement AS r WHERE r.flag & {0} = 0", 256)),
                                       new SQLQuery(5, "SELECT m.nom, m.symbole FROM monnaies AS m"),
                                       new SQLQuery(6, String.Format("SELECT r.type_reg, m.code_magasin, r.libelle, m2.nom FROM magasin AS m LEFT JOIN monnaies AS m2 ON(m2.no_monnaies = m.no_double_monnaie), reglement AS r WHERE r.flag & {0} <> 0", 256)),
                                       new SQLQuery(7, String.Format("SELECT no_collection, libelle FROM collection")),
                                       new SQLQuery(8, String.Format("SELECT no_fournisseur, nom FROM fournisseur")),
                                       new SQLQuery(9, String.Format("SELECT no_marque, nom FROM marque")),
                                       new SQLQuery(10, String.Format("SELECT no_profil, Utilisateur FROM profil")) }
                                      );
        }

        /// <summary>
        /// Keeps the first value stored for a key; a later duplicate, e.g. two stores with the same
        /// number, is ignored without error.
        /// </summary>
        private void Add(string Key, string Values)
        {
            if (!this._OFiltres.ContainsKey(Key))
                this._OFiltres.Add(Key, Values);
        }

        /// <summary>
        /// Called by the reader for each query result; every row becomes one or more tag entries,
        /// chosen by the query UID.
        /// </summary>
        private void _Reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            IDataReader Data = SqlDataResult.DataReader;
            while (Data.Read())
            {
                // Lets the running treatment be stopped between rows.
                Reader.CancelCheck();

                switch (SqlDataResult.Query.UID)
                {
                    case 1://Magasins
                        // Each store is reachable by two tags, its code_magasin and its
                        // no_magasin, both mapping to the same formatted text.
                        this.Add(String.Format("[(MAG {0})]", Data.GetInt32(0)), ProcedureFormatage.PMagasin(this._ParamsValues, Data.GetInt32(0), Data.GetString(1), Data.GetString(2), Data.GetString(3)));
                        this.Add(String.Format("[(MAG {0})]", Data.GetString(6)), ProcedureFormatage.PMagasin(this._ParamsValues, Data.GetInt32(0), Data.GetString(1), Data.GetString(2), Data.GetString(3)));
                        this.Add(String.Format("[(SYM {0}-1)]", Data.GetInt32(0)), Data.GetString(4));

                        // A missing second symbol is shown as "?" so the [(SYM n-2)] tag still
                        // resolves.
                        if (Data.IsDBNull(5))
                        {
                            this.Add(String.Format("[(SYM {0}-2)]", Data.GetInt32(0)), "?");
                        }
                        else
                        {
                            this.Add(String.Format("[(SYM {0}-2)]", Data.GetInt32(0)), Data.GetString(5));
                        }

                        break;
                    case 2://Vendeur
                        this.Add(String.Format("[(VEN {0})]", Data.GetInt32(0)), ProcedureFormatage.PVendeur(this._ParamsValues, Data.GetInt32(0), Data.GetString(1), Data.GetString(2)));
                        break;
                    case 3://Sous Famille
                        this.Add(String.Format("[(RFS {0})]", Data.GetString(0)), ProcedureFormatage.PSousFamille(this._ParamsValues, Data.GetString(0), Data.GetString(1)));
                        break;
                    case 4://Type de reglement
                        // The type code is upper-cased in both key and value, e.g. type "cb" gives
                        // key [(REG CB)] and text "CB - " followed by the styled label.
                        this.Add(String.Format("[(REG {0})]", Data.GetString(0).ToUpper()), Data.GetString(0).ToUpper() + " - " + FormatString.Style(Data.GetString(1)));
                        break;
                    case 5://Symbole monetaire
                        this.Add(String.Format("[(SYM {0})]", Data.GetString(0).ToUpper()), Data.GetString(1));
                        break;
                    case 6://Type de reglement
                        // The label is used as a format string whose {0} receives the store's
                        // second-currency name, or a translated placeholder when the store has
                        // none; the key adds the store code, e.g. [(REG CB-2)].
                        if (Data.IsDBNull(3))
                        {
                            this.Add(String.Format("[(REG {0}-{1})]", Data.GetString(0).ToUpper(), Data.GetInt32(1)), String.Format(Data.GetString(2), LoadResources.LoadPack.Translate("Inconne")));
                        }
                        else
                        {
                            this.Add(String.Format("[(REG {0}-{1})]", Data.GetString(0).ToUpper(), Data.GetInt32(1)), String.Format(FormatString.Style(Data.GetString(2)), Data.GetString(3)));
                        }
                        break;
                    case 7://Collection
                        this.Add(String.Format("[(COL {0})]", Data.GetString(0)), FormatString.Style(Data.GetString(1)));
                        break;
                    case 8://Fournisseur
                        this.Add(String.Format("[(FOURN {0})]", Data.GetString(0)), FormatString.StylePrenom(Data.GetString(1)));
                        break;
                    case 9://Marque
                        this.Add(String.Format("[(MARQUE {0})]", Data.GetString(0)), FormatString.StylePrenom(Data.GetString(1)));
                        break;
                    case 10://Profil
                        this.Add(String.Format("[(PROFIL {0})]", Data.GetString(0)), FormatString.StylePrenom(Data.GetString(1)));
                        break;
                }
            }
        }

        /// <summary>
        /// Returns Donnees with every known [(...)] tag replaced, then, if HyperLiens is set, with
        /// plugin names wrapped in links. Unknown tags are left as they are.
        /// </summary>
        public string Changement(string Donnees)
        {
            int Index = 0;
            while (Index != -1)
            {
                // Index walks forward through the text and becomes -1 when no further "[(" or ")]"
                // is found, which ends the loop.
                Index = Donnees.IndexOf("[(", Index);
                if (Index >= 0)
                {
                    int Start = Index;
                    Index = Donnees.IndexOf(")]", Index);
                    if (Index >= 0)
                    {
                        // End is one past the closing bracket, e.g. "A [(MAG 3)]" gives Start 2,
                        // ")]" at 9, End 11 and OldValues "[(MAG 3)]".
                        int End = Index + 2;
                        String OldValues = Donnees.Substring(Start, End - Start);

                        // An unknown tag leaves Index on its ")]", so the scan continues past it.
                        if (this._OFiltres.ContainsKey(OldValues))
                        {
                            string NewValues = this._OFiltres[OldValues];
                            // Replaces every later occurrence of the same tag at once, then
                            // resumes scanning just after the inserted value.
                            Donnees = Donnees.Substring(0, Start) + Donnees.Substring(Start).Replace(OldValues, NewValues);
                            Index = Start + NewValues.Length;
                        }
                    }
                }
            }

            if (this.HyperLiens)
            {
                // Link name to plugin entry identifier, sorted by hyperLinkSort.
                SortedList LienSort = new SortedList(new hyperLinkSort());
                foreach (Plugin Plugin in PluginManager.DefaultManager)
                {
                    foreach (PluginEntry Entry in Plugin.PluginEntries)
                    {
                        // Only entries that can be launched directly and pass both the licence and
                        // the rights checks get links.
                        if (Entry.IsDirectLaunchable() && Entry.ControlLicence(this._ParamsValues.Licence) && Entry.ControlRights(this._Rights))
                        {
                            if (!(Entry.Name.EndsWith("-")))
                            {
                                String LinkName = "";
                                // Only the part after the last '|' is used and '&' characters are
                                // removed; names ending in '-', a bare "-", empty names and names
                                // already seen are skipped, so the first entry with a given name
                                // wins.
                                int Index2 = Entry.Name.LastIndexOf('|');
                                if (Index2 > -1)
                                    LinkName = Entry.Name.Substring(Index2 + 1);
                                else
                                    LinkName = Entry.Name;

                                LinkName = LinkName.Replace("&", "");

                                if ((LinkName != "-") && (LinkName != "") && (!LienSort.ContainsKey(LinkName)))
                                    LienSort.Add(LinkName, Entry.GetUniqueIdentifier());
                            }
                        }
                    }
                }

                foreach (Object Link in LienSort.Keys)
                {
                    int Start = 0;
                    String KeyWord = (String)Link;
                    // The href carries the entry identifier that GestionHyperLiens later reads
                    // back.
                    String HrefStart = "<a href=\"/plugins/" + (String)LienSort[Link] + "\" title=\"Cliquez sur ce lien pour ouvrir la fenêtre\">";
                    String HrefEnd = "</a>";
                    int KeyWordSize = KeyWord.Length;
                    // Start holds the position of the last match; the loop ends when IndexOf finds
                    // nothing or Start reaches the end of the text.
                    while (Start >= 0)
                    {
                        Start++;

                        if ((Start < Donnees.Length))
                        {
                            // The search ignores case, and the wrapped text keeps the casing found
                            // in Donnees.
                            Start = Donnees.IndexOf(KeyWord, Start + 1, StringComparison.InvariantCultureIgnoreCase);
                            if (Start >= 0 && !_InsideLink(Donnees, Start))
                            {
                                int Index2 = Start + KeyWordSize;
                                // A match is linked only when the keyword ends the text or is
                                // followed by one of the listed separators, so a name inside a
                                // longer word is not linked.
                                if ((Donnees.Length <= Index2)
                                     || (Donnees[Index2] == ' ')
                                     || (Donnees[Index2] == ',')
                                     || (Donnees[Index2] == '.')
                                     || (Donnees[Index2] == ';')
                                     || (Donnees[Index2] == '/')
                                     || (Donnees[Index2] == '<')
                                     || (Donnees[Index2] == '>')
                                     || (Donnees[Index2] == ':')
                                     || (Donnees[Index2] == '!')
                                     || (Donnees[Index2] == '?')
                                     || (Donnees[Index2] == '\n')
                                     || (Donnees[Index2] == '\r'))
                                {
                                    // Example: keyword "Stock" at 5 in "Voir Stock." becomes "Voir
                                    // <a ...>Stock</a>."; Start then moves past the added tags so
                                    // the search resumes beyond the new link.
                                    Donnees = Donnees.Substring(0, Start) + HrefStart + Donnees.Substring(Start, KeyWordSize) + HrefEnd + Donnees.Substring(Start + KeyWordSize, Donnees.Length - Start - KeyWordSize);
                                    Start += HrefStart.Length + HrefEnd.Length;
                                }
                            }
                        }
                        else
                            Start = -1;
                    }
                }
            }

            return Donnees;
        }

        /// <summary>
        /// Looks back from Position for the nearest "&lt;a " and "&lt;/a&gt;"; the position counts
        /// as inside a link when an opening tag comes after the last closing one. With neither
        /// found both are -1 and the result is false; a match within an href attribute also counts
        /// as inside.
        /// </summary>
        private static bool _InsideLink(string Donnees, int Position)
        {
            int Open = Donnees.LastIndexOf("<a ", Position, StringComparison.Ordinal);
            int Close = Donnees.LastIndexOf("</a>", Position, StringComparison.Ordinal);
            return Open > Close;
        }

        /// <summary>
        /// A path "/plugins/&lt;id&gt;" launches the entry with that identifier and returns true;
        /// any other URL, or an unknown identifier, returns false so the caller can handle it.
        /// </summary>
        public bool GestionHyperLiens(Uri URL)
        {
            if (URL.LocalPath.StartsWith("/plugins/"))
            {
                PluginEntry Entry = PluginManager.DefaultManager.GetPluginEntry(URL.LocalPath.Replace("/plugins/", ""));
                if (Entry != null)
                {
                    Entry.Launch();
                    return true;
                }
            }

            return false;
        }
    }
}
