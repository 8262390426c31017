/*
 * Searches the rows of the list, cancels cell edits, builds and previews a printable report of the
 * list, auto-fits column widths and keeps the multi-selection state. Search has two modes. Plain
 * text moves the selection through a binary search over _Items, narrowed level by level on ':'.
 * Text in brackets is turned into a regular expression that fills _ListeMultiSelect. Printing runs
 * ConstructReport first, then print_creation_TraitmentProc renders the dataset inside a
 * DesignProgress.Traitment, and print_creation_TraitmentComplete opens the preview. The checkbox
 * selection lives in _ListCheck, keyed by the cell at index Columns.Count of each row; it and
 * _ListeMultiSelect are changed under the _MutexMulti monitor, and each change raises
 * CheckBoxAllUnchecked or InverseChecked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using TemplateObjet;

namespace Listes
{
    /// <summary>
    /// Contrôle BListview
    /// </summary>
    public partial class BListView : Control, IUpdateIU
    {
        #region Méthodes

        /// <summary>
        /// Recherche d'enregistrement.
        /// </summary>
        /// <param name="ChampRecherche">Critère de recherche.</param>
        public virtual void Search(string ChampRecherche)
        {
            // An empty criterion, or a list with no search columns, returns at once, before the
            // cursor is changed.
            if (ChampRecherche.Length == 0 || _ColonnesRecherche.Count == 0)
                return;
            // The wait cursor is set before the try block, and the finally block always puts back
            // the default cursor, even when the search throws.
            FindForm().Cursor = Cursors.WaitCursor;

            // In forced advanced mode any text not already in brackets becomes a prefix pattern;
            // for example "AB" becomes "[AB*]" and goes to the pattern branch below.
            if (_ForceAvanceRecherche)
            {
                if (ChampRecherche[0] != '[')
                    ChampRecherche = "[" + ChampRecherche + "*]";
            }
            else
            {
                // Otherwise only a wildcard at either end switches to pattern mode: "*AB" becomes
                // "[*AB*]" and "AB*" becomes "[AB*]". Plain text such as "AB" is left as it is and
                // uses incremental positioning.
                if (ChampRecherche[0] == '*')
                    ChampRecherche = "[" + ChampRecherche + "*]";
                else if (ChampRecherche[ChampRecherche.Length - 1] == '*')
                    ChampRecherche = "[" + ChampRecherche + "]";
            }
            try
            {
                // Incremental positioning: each ':'-separated part of the text is one level,
                // resolved in turn against the sorted _Items.
                if (ChampRecherche[0] != '[')
                {
                    // For example, "DUP:MA" gives two levels, "DUP" and "MA".
                    string[] colonnes = ChampRecherche.Split(":".ToCharArray());
                    // A new comparer is created for each search and given this list; it is the one
                    // BinarySearch uses below.
                    IRecherCheDansUneColonne ic = new IRecherCheDansUneColonne(this);
                    // rechAvecIndex collects the real key segments found for the levels already
                    // resolved, each followed by ':'.
                    string rechAvecIndex = "";
                    int i = 0;
                    int niveau = 0;
                    foreach (string s in colonnes)
                    {
                        string champ = s;
                        // Each level is searched with the key built by _TypeSaisie from the
                        // resolved prefix plus the current part, so a lower level is looked up
                        // only under the parent value already found.
                        i = _Items.BinarySearch(_TypeSaisie(rechAvecIndex + champ), ic);

                        // A miss returns the bitwise complement of the insertion point; -1 - i
                        // turns it back into that point. For example, -4 becomes row 3, the first
                        // row that sorts after the key.
                        if (i < 0)
                            i = -1 - i;
                        // A key that sorts after every row stops the loop, and i stays at
                        // _Items.Count; this is the case handled by the last-row selection below.
                        if (i >= _Items.Count || i < 0)
                            break;

                        // totStr is the full key of the row that was found, with its segments
                        // joined by ':'.
                        string totStr = "";
                        // In tree mode the key is the tree column text of the row, with the text
                        // of each ancestor placed in front of it, so the root comes first.
                        if (TreeColumn != null)
                        {
                            BListViewItem item = _Items[i];
                            totStr = item.data[TreeColumn.Index].formatText(TreeColumn);
                            while (item._Node != null)
                            {
                                item = item._Node;
                                totStr = item.data[TreeColumn.Index].formatText(TreeColumn) + ":" + totStr;
                            }
                        }
                        else
                        {
                            // Without a tree, the key is the formatted value of each search column
                            // in _ColonnesRecherche order; Substring(1) then removes the leading
                            // ':'.
                            foreach (ORecherche colRech in _ColonnesRecherche)
                                totStr = totStr + ":" + _Items[i].data[colRech.ColonneRecherche.Index].formatText(colRech.ColonneRecherche);
                            totStr = totStr.Substring(1);
                        }

                        // The segment of the found row at the current level is appended to the
                        // prefix. For example, typing "DUP:MA" and landing on a row keyed
                        // "DUPONT:MARC" first gives "DUPONT:", and the second level then searches
                        // "DUPONT:MA".
                        string[] colList = totStr.Split(":".ToCharArray());
                        if (colList.Length > niveau)
                            rechAvecIndex += colList[niveau] + ":";
                        ++niveau;
                    }

                    // The split is capped at one piece per typed level, so any segments past the
                    // last level stay joined in the final piece.
                    string[] result = rechAvecIndex.Split(":".ToCharArray(), colonnes.Length);
                    // The final piece is replaced by what was typed, so the stored criterion shows
                    // the resolved upper levels and the user's partial last level, e.g.
                    // "DUPONT:MA". When the loop stopped early there are fewer pieces, and nothing
                    // is replaced.
                    if (colonnes.Length <= result.Length)
                        result[colonnes.Length - 1] = colonnes[colonnes.Length - 1];

                    rechAvecIndex = "";
                    foreach (string s in result)
                    {
                        string champ = s;
                        rechAvecIndex += ":" + champ;
                    }
                    // This assigns the ChampRecherche member of the control, not the parameter; it
                    // stores the rebuilt text in upper case.
                    this.ChampRecherche = rechAvecIndex.Substring(1).ToUpper();
                    // When the search ran past the end, the last row is selected at once.
                    if (i >= _Items.Count)
                    {
                        i = _Items.Count - 1;
                        if (_Selected != i)
                            Selected = i;
                    }
                    else if (i >= 0 && i < Items.Count)
                    {
                        // Without a tree, several rows can share the same search key. The loop
                        // walks back to the first of them; for example, if rows 4, 5 and 6 share a
                        // key and the search lands on 6, row 4 is selected.
                        if (TreeColumn == null)
                        {
                            string ind = "";

                            foreach (ORecherche colRech in _ColonnesRecherche)
                                ind = ind + ":" + _Items[i].data[colRech.ColonneRecherche.Index].formatText(colRech.ColonneRecherche);

                            while (i > 0)
                            {
                                string chmp = "";
                                foreach (ORecherche colRech in _ColonnesRecherche)
                                    chmp = chmp + ":" + _Items[i - 1].data[colRech.ColonneRecherche.Index].formatText(colRech.ColonneRecherche);
                                if (chmp == ind)
                                    i--;
                                else
                                    break;
                            }
                        }

                        // The selection is not applied here. The target goes into _TSelected and
                        // timer2 is restarted, because turning Enabled off and then on resets the
                        // timer's countdown; each new keystroke therefore pushes the change back.
                        if (_Selected != i)
                        {
                            _TSelected = i;
                            timer2.Enabled = false;
                            timer2.Enabled = true;
                        }
                    }

                }
                //Else : Mode Multi-Select
                else if (ChampRecherche[ChampRecherche.Length - 1] == ']')
                {
                    // Trim removes every bracket at both ends, leaving the bare pattern, e.g.
                    // "*AB*".
                    ChampRecherche = ChampRecherche.Trim(new char[] { '[', ']' });
                    string[] colonnes = ChampRecherche.Split(":".ToCharArray());
                    string rechAvecIndex = "";
                    foreach (string s in colonnes)
                    {
                        string champ = s;
                        rechAvecIndex = rechAvecIndex + ":" + champ;
                    }
                    // The pattern is anchored, so it must match the whole row key, not just part
                    // of it.
                    rechAvecIndex = "^" + rechAvecIndex.Substring(1) + "$";
                    // '?' becomes one character and '*' becomes any run. For example, "*AB*" gives
                    // "^(.*)AB(.*)$". Any other regex characters the user typed stay as regex
                    // syntax, and a pattern that will not compile throws into the catch below.
                    rechAvecIndex = rechAvecIndex.Replace("?", "(.)");
                    rechAvecIndex = rechAvecIndex.Replace("*", "(.*)");

                    Regex re = new Regex(rechAvecIndex);

                    // l records whether the selection changed, so that InverseChecked is raised
                    // only once, after the loop; clearing an earlier selection counts as a change.
                    bool l = false;
                    if (_ListeMultiSelect.Count > 0)
                    {
                        _ListeMultiSelect.Clear();
                        l = true;
                    }

                    // Every row is tested, in list order, using the same key built for the
                    // incremental branch.
                    for (int i = 0; i < _Items.Count; i++)
                    {
                        BListViewItem item = _Items[i];

                        string totStr = "";
                        if (TreeColumn != null)
                        {
                            totStr = item.data[TreeColumn.Index].formatText(TreeColumn);
                            while (item._Node != null)
                            {
                                item = item._Node;
                                totStr = item.data[TreeColumn.Index].formatText(TreeColumn) + ":" + totStr;
                            }
                        }
                        else
                        {
                            foreach (ORecherche colRech in _ColonnesRecherche)
                                totStr = totStr + ":" + _Items[i].data[colRech.ColonneRecherche.Index].formatText(colRech.ColonneRecherche);
                            totStr = totStr.Substring(1);
                        }

                        // Only the row key is put in upper case before matching. A match of length
                        // zero, such as an empty key matched by "^(.*)$", is not counted.
                        Match m = re.Match(totStr.ToUpper());
                        if (m.Length > 0)
                        {
                            _ListeMultiSelect.Add(_Items[i]);
                            l = true;
                        }
                    }

                    if (l)
                        if (InverseChecked != null)
                            InverseChecked(this, EventArgs.Empty);

                    // When nothing matched, the first row is selected.
                    if (_ListeMultiSelect.Count == 0)
                        Selected = 0;
                    else
                    {
                        // In multi-select mode the matches stay selected. The current row is set
                        // to the first match through the field, so no selection logic of the
                        // property runs, and the control then scrolls to that row and repaints.
                        if (_MultiSelect)
                        {
                            _Selected = _Items.IndexOf(_ListeMultiSelect[0]);
                            EnsureVisible(_Selected);
                            Invalidate();
                        }
                        else
                        {
                            // In single-select mode the first match is simply selected and the
                            // list of matches is emptied, so the search only moves the cursor.
                            Selected = Items.IndexOf(_ListeMultiSelect[0]);
                            _ListeMultiSelect.Clear();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Failures are logged and not rethrown, so a bad pattern or row never reaches the
                // caller.
                logger.RensarenLogs.logs.AddError(ex);
            }
            finally
            {
                FindForm().Cursor = Cursors.Default;
            } 
        }

        /// <summary>
        /// Fonction permettant de vérifier on non que la ligne est valide.
        /// </summary>
        /// <returns></returns>
        public bool SelectValide()
        {
            // Valid means _Selected is inside 0..Items.Count-1; -1, or an index left over after
            // the items were replaced, returns false.
            if (_Selected >= 0 && _Selected < Items.Count)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Gestion de l'annulation de la saisie (Si mode CaseEditActivate).
        /// </summary>
        /// <returns></returns>
        public bool AnnuleSaisie()
        {
            // A list with no columns has nothing to cancel, and returns true.
            if (Columns == null)
                return true;

            if (CaseEditActivate)
            {
                // Whether the active edit control has focus is noted now, because it is hidden
                // below and focus must then be given back to the list.
                bool SousControl = false;
                ControlSaisie SaisieEncours = GetControlSaisie();
                if (SaisieEncours != null)
                    SousControl = SaisieEncours.Focused;

                bool l = this.ControlSaisies.Visible;

                // When an edit control is visible and no validation is already running,
                // ValidetedEdit is called with no direction. A true result stops the cancel, and
                // the method returns false with the edit still active.
                if(!_ValidationEncours && l)
                    if (ValidetedEdit(EventArgsEdit.SensValidation.Aucun))
                        return false;

                // Edit mode is turned off before the control is hidden and the list is repainted;
                // _ForceLoadEdit is then set, the flag that _LectureSaisie also sets.
                CaseEditActivate = false;

                if (SousControl)
                    Focus();
                _ControlSaisies.SetVisibleFalse();
                Refresh();
                _ForceLoadEdit = true;

                return true;
            }
            // False here means the list was not in edit mode, so nothing was cancelled.
            return false;
        }

        /// <summary>
        /// Donnée a passé lors de l'impression pour affichage du texte de filtre.
        /// </summary>
        /// <param name="ReportComputeTraitment">Traitement a associer au traitement de création de l'impression. Permet de le mettre en pause.</param>
        /// <returns></returns>
        protected virtual VReport.FilterShowData[] GetTextualsFilters(DesignProgress.Traitment ReportComputeTraitment)
        {
            // The default has no filter entries, which makes ConstructReport show the NoFilter
            // line. Overrides return the text of each active filter and receive the report
            // Traitment.
            return new VReport.FilterShowData[0];
        }

        /// <summary>
        /// Fonction d'impression de la liste.
        /// </summary>
        public void PrintPreview()
        {
            // The dataset is built on the calling thread, before the Traitment starts; only
            // rendering happens in the Traitment procedure.
            VReport.ReportDatas.DataSet Import = ConstructReport();

            DesignProgress.Traitment print_creation = new DesignProgress.Traitment();
            print_creation.Title = LoadResources.LoadPack.Translate("Création de l'impression");

            // Both handlers are attached before BeginExecute. The dataset travels to them in
            // ContextData, and the rendered result comes back in ContextReturnData.
            print_creation.TraitmentComplete += print_creation_TraitmentComplete;
            print_creation.TraitmentProc += print_creation_TraitmentProc;

            print_creation.ContextData = Import;

            print_creation.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Traitement de création de l'impression.
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Stats"></param>
        private void print_creation_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // The dataset from ContextData is rendered into a printable formatter, which is then
            // handed to the completion handler through ContextReturnData.
            VReport.Formaters.PrintableFormater Final = new VReport.Formaters.PrintableFormater();
            Final.Render((VReport.ReportDatas.DataSet)Source.ContextData);

            Source.ContextReturnData = Final;
        }

        /// <summary>
        /// Affichage de l'impression si pas d'erreur
        /// </summary>
        /// <param name="Source">Traitement source.</param>
        /// <param name="Error">Erreur reçu par le traitement.</param>
        /// <param name="ExceptionHandled">Boolean indiquant que l'erreur a été traité. (Ici on indique que l'on n'a pas traité l'erreur)</param>
        private void print_creation_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // The preview opens only when rendering raised no error. ExceptionHandled is left as
            // it came in, so any error stays unhandled here.
            if (Error == null)
            {
                VReport.ReportDatas.DataSet Import = (VReport.ReportDatas.DataSet)Source.ContextData;

                LienSGBDM.Impressions.VPreviewWindow.CreatePreviewBox((VReport.Formaters.PrintableFormater)Source.ContextReturnData);
            }
        }

        /// <summary>
        /// Méthode devant être redéfini afin d'attribuer la colonne servant de colonne de controle en mode quarantaine.
        /// </summary>
        /// <returns></returns>
        public virtual string ChampDeQuarantaine()
        {
            // "0" means "not in quarantine"; an override returns another value for a row that is
            // in quarantine.
            return "0";
        }

        /// <summary>
        /// Mode devant être red'efini afin d'attribué la colonne servant de colonne de contrôle en mode quarantaine.
        /// </summary>
        /// <param name="Index">Index de l'enregistrement dans la liste.</param>
        /// <returns></returns>
        public virtual string ChampDeQuarantaine(int Index)
        {
            // Default for the index-based variant; it is "0" like the others.
            return "0";
        }

        /// <summary>
        /// Méthode devant être red'efini afin d'attribué la colonne servant de colonne de contrôle en mode quarantaine.
        /// </summary>
        /// <param name="Item">Item visé dans la liste.</param>
        /// <returns></returns>
        public virtual string ChampDeQuarantaine(BListViewItem Item)
        {
            // This is the overload GetReportData calls, once per row; any result other than "0"
            // sets the hidden quarantine column to true, and that column strikes the row through.
            return "0";
        }

        /// <summary>
        /// Méthode permettant de construire les données mise en forme pour l'impression.
        /// </summary>
        /// <param name="Item">Item visé.</param>
        /// <param name="NbColumns">Nombre de colonne (Offset)</param>
        /// <param name="Ligne">Index de la ligne dans la liste.</param>
        /// <returns></returns>
        private object[] GetReportData(BListViewItem Item, int NbColumns, int Ligne)
        {
            // The row holds NbColumns + 1 values: the line number, the quarantine flag, then one
            // value for each column with a positive width. ConstructReport passes 1 + that column
            // count, so 3 visible columns give 5 slots.
            object[] objs = new object[NbColumns + 1];
            int col = 0;

            objs[col++] = Ligne;
            objs[col++] = ChampDeQuarantaine(Item) != "0";

            // Columns are walked in _Columns order and skipped on the same Width <= 0 test as in
            // ConstructReport, so each value lands under the report column described for it.
            foreach (BColumnHeader colHeader in _Columns)
            {
                if (colHeader.Width <= 0)
                    continue;

                BListViewModule cellVal = Item.data[colHeader.Index];
                switch (colHeader._FormatChamp)
                {
                    // Boolean cells pass their raw value, which matches the Bool column type.
                    case ColumnCasing.Boolean:
                        objs[col] = cellVal.donnee;
                        break;
                    case ColumnCasing.Date:
                    case ColumnCasing.DateTime:
                    case ColumnCasing.LocalizedDateTime:
                    case ColumnCasing.Heure:
                    case ColumnCasing.DateSiFuture:
                        // Dates and times are sent already formatted, because ConstructReport
                        // declares these columns as text.
                        objs[col] = cellVal.formatText(colHeader);
                        break;
                    case ColumnCasing.Numeric:
                    case ColumnCasing.Entier:
                    case ColumnCasing.Monetaire:
                    case ColumnCasing.Pourcentage:
                    case ColumnCasing.Numeric0:
                    case ColumnCasing.Entier0:
                        // Numeric cells that are null or hold a string become null, which leaves
                        // the report cell empty; any other value is converted to decimal for the
                        // quantity, money or percentage columns.
                        if (cellVal.donnee == null || cellVal.donnee is string)
                            objs[col] = null;
                        else
                            objs[col] = Convert.ToDecimal(cellVal.donnee);
                        break;
                    case ColumnCasing.Lower:
                    default:
                        // Text columns use their formatted value; the tree column is also indented
                        // by four spaces per level past the first, so NiveauAbs 3 gives eight
                        // spaces.
                        if (colHeader != this._TreeColumn)
                            objs[col] = cellVal.formatText(colHeader);
                        else
                        {
                            string s = "";
                            objs[col] = s.PadLeft(4 * (Item.NiveauAbs - 1)) + cellVal.formatText(colHeader);
                        }
                        break;
                }
                ++col;
            }

            return objs;
        }

        /// <summary>
        /// Méthode pour création des données pour l'impression.
        /// </summary>
        /// <returns></returns>
        public VReport.ReportDatas.DataSet ConstructReport()
        {
            // In design mode no report is built, and null is returned.
            if (Parametre.Params.DesignMode)
                return null;
            // One Traitment instance is shared by the filter query, the dataset constructor and
            // Linearize.
            DesignProgress.Traitment traitment = new DesignProgress.Traitment();
            // Création du rapport.
            VReport.VReport Rpt = new VReport.VReport(Parametre.CurrentUser.Params);
            LoadResources.LocalizableString LWindow_Title = new LoadResources.LocalizableString();
            // The control's Text is the title unless it is empty, equals the control Name, or
            // starts with "browse" or "blistview" in any case. In those cases the form title is
            // used, followed by " : " and the title of the enclosing tab or group, if there is
            // one.
            string ReportName = Text;
            if (ReportName == "" || ReportName == Name || ReportName.ToLower().StartsWith("browse") || ReportName.ToLower().StartsWith("blistview"))
            {
                ReportName = FindForm().Text;
                if (Parent is ObnoTor.FormFlottante.TabForm)
                    ReportName += " : " + ((ObnoTor.FormFlottante.TabForm)Parent).Titre;
                else if (Parent is MelnoBex.VTabPage || Parent is MelnoBex.VGroupBox || Parent is TabPage)
                    ReportName += " : " + Parent.Text;
            }

            LWindow_Title[LoadResources.LoadPack.CurrentCulture] = ReportName;
            Rpt.SetName(LWindow_Title);

            // Filters are read once and shown as texts; when there are none, a single "no filter"
            // entry is shown instead.
            VReport.FilterShowData[] filters = this.GetTextualsFilters(traitment);

            Rpt.ClearShowedFilters();
            if (filters.Length > 0)
                Rpt.AddShowedFilter(filters);
            else
                Rpt.AddShowedFilter(VReport.FilterShowData.NoFilter(LoadResources.LoadPack.CurrentCulture));

            // The filter band is on by default and is turned off only when the user setting
            // "VReport_Filters" reads false. An exception while reading that setting is swallowed,
            // which keeps the band on.
            Rpt.Options |= VReport.Constantes.ReportOptions.Filters;

            try
            {
                if (!Parametre.CurrentUser.Params.GetBool("VReport_Filters"))
                    Rpt.Options &= ~VReport.Constantes.ReportOptions.Filters;
            }
            catch { }

            // VReport n'a pas d'option AdaptativeColumns ni AllColumns : les colonnes sont toutes décrites ci-dessous
            // Rpt.Options &= ~VReport.Constantes.ReportOptions.AdaptativeColumns;

            Rpt.Options |= VReport.Constantes.ReportOptions.Legends;


            // The single level describes the line number value put in the first slot of each row.
            VReport.Configuration.LevelParameter level = new VReport.Configuration.LevelParameter();

            level.Name[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("Numéro de ligne");
            level.Title[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("No. Lg.");
            level.Type = VReport.Constantes.ElementFieldType.Quantity;

            Rpt.LevelsDesc.Add(level);

            // A hidden Bool column with UID "{QUARANTAINE}" receives the flag from the second slot
            // of each row. Every visible column below refers to it by that UID.
            VReport.Configuration.ColumnParameter column = new VReport.Configuration.ColumnParameter();
            column.Visible = false;
            column.UID = "{QUARANTAINE}";
            column.Title[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("Eff.");
            column.Name[LoadResources.LoadPack.CurrentCulture] = LoadResources.LoadPack.Translate("Elément en quarantaine");
            column.CreateNoFormulaColumns(VReport.Constantes.ElementFieldType.Bool, VReport.Constantes.VReportAgregatMode.Invariant);
            Rpt.ColumnsDesc.Add(column);

            // indCol starts at 1 and grows once for each column kept below, so after the loop it
            // equals 1 + the number of visible columns; this is the size passed to GetReportData.
            int indCol = 1;
            foreach (BColumnHeader colHeader in _Columns)
            {
                // Skipped on the same test as in GetReportData, so column descriptions and row
                // values stay aligned.
                if (colHeader.Width <= 0)
                    continue;

                VReport.Constantes.ElementFieldType t;
                // These types must agree with the values GetReportData sends: Bool for raw
                // booleans, Texte for formatted dates and default text, and Quantity, Money or
                // Percentage for decimals.
                switch (colHeader._FormatChamp)
                {
                    case ColumnCasing.Boolean: t = VReport.Constantes.ElementFieldType.Bool; break;
                    case ColumnCasing.Date:
                    case ColumnCasing.DateTime:
                    case ColumnCasing.LocalizedDateTime:
                    case ColumnCasing.Heure:
                    case ColumnCasing.DateSiFuture: t = VReport.Constantes.ElementFieldType.Texte; break;
                    case ColumnCasing.Entier:
                    case ColumnCasing.Entier0: t = VReport.Constantes.ElementFieldType.Quantity; break;
                    case ColumnCasing.Numeric:
                    case ColumnCasing.Numeric0: t = VReport.Constantes.ElementFieldType.Quantity; break;
                    case ColumnCasing.Monetaire: t = VReport.Constantes.ElementFieldType.Money; break;
                    case ColumnCasing.Pourcentage: t = VReport.Constantes.ElementFieldType.Percentage; break;
                    case ColumnCasing.Lower:
                    default: t = VReport.Constantes.ElementFieldType.Texte; break;
                }

                column = new VReport.Configuration.ColumnParameter();

                column.Title[LoadResources.LoadPack.CurrentCulture] = colHeader.Text;
                column.Name[LoadResources.LoadPack.CurrentCulture] = colHeader.Text;
                column.CreateNoFormulaColumns(t, VReport.Constantes.VReportAgregatMode.Invariant);
                // Each column is drawn struck through when the hidden quarantine column equals
                // "true", so a row in quarantine shows crossed out across all its columns.
                column.StyleOnCondition.TextStyle = FontStyle.Strikeout;
                column.StyleCondition.IsActive = true;
                column.StyleCondition.Operand1 = "{QUARANTAINE}";
                column.StyleCondition.Operand2 = "true";
                column.StyleCondition.Operator = VReport.Constantes.ConditionOperator.Equality;

                Rpt.ColumnsDesc.Add(column);

                ++indCol;
            }

            // The dataset is created after the level and every column have been described, since
            // rows are added against that layout.
            VReport.ReportDatas.DataSet import = new VReport.ReportDatas.DataSet(traitment, LienSGBDM.SGBDM.ListeConnexions, Rpt, LoadResources.LoadPack.CurrentCulture);

            // Line numbers start at 0. When a total row exists it takes 0, and the list rows
            // follow from 1.
            int indLigne = 0;
            object[] objs;

            // Prise en compte de la ligne de total.
            if (_LigneTotal)
            {
                // The total row is built from donneeTotal in the same shape as the other rows and
                // is placed before them.
                objs = GetReportData(this.donneeTotal, indCol, indLigne++);
                if (objs.Length > 1 && objs[1] is string && (string)objs[1] == "")
                    objs[1] = LoadResources.LoadPack.Translate("TOTAL");
                import.AddData(objs);
            }

            // Puis départ du contenu de la liste.
            foreach (BListViewItem item in _Items)
            {
                import.AddData(GetReportData(item, indCol, indLigne++));
            }

            // Linearisation du Label.
            import.Linearize(traitment);

            // Linearize runs once, after all rows have been added, and before the dataset is
            // returned.
            return import;
        }

        /// <summary>
        /// Méthode de lecture des cases de saisies.
        /// </summary>
        internal void _LectureSaisie()
        {
            // _ForceLoadEdit is set even when the selection or column is out of range and nothing
            // is loaded.
            _ForceLoadEdit = true;
            // The edit control is loaded only when both the selected row and the selected column
            // are valid indices.
            if (_Selected >= 0 && _Selected < Items.Count &&
                _ColSelect >= 0 && _ColSelect < Columns.Count)
            {
                // The edit control matching the column's _TypeSaisie receives the row, the column
                // and the raw value of the cell, not its formatted text.
                _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Ligne = _Selected;
                _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Colonne = _ColSelect;
                _ControlSaisies[_Columns[_ColSelect]._TypeSaisie].Donnee = _Items[_Selected].data[_Columns[_ColSelect].Index].donnee;
            }
        }

        /// <summary>
        /// Donne l'espace total pris par l'entête (header + additionnalheader)
        /// </summary>
        /// <returns></returns>
        internal int _TailleEntete()
        {
            // The extra header counts only when the main header is visible; for example, 20 + 18
            // gives 38, and a hidden header gives 0 whatever the extra header's state.
            int maxs = 0;

            if (_HeaderVisible)
            {
                maxs = _TailleHeader;
                if (_SupHeaderVisible)
                    maxs += _TailleSupHeader;
            }
            return maxs;
        }

        /// <summary>
        /// Permet de resizer automatiquement la taille des colonnes.
        /// </summary>
        private void vAutoResize_Click(object sender, EventArgs e)
        {
            // The list stays disabled for the whole resize; bg turns it back on when the Traitment
            // completes, with or without an error.
            Enabled = false;
            DesignProgress.Traitment trt = new DesignProgress.Traitment(LoadResources.LoadPack.Translate("Redimensionnement des colonnes"));
            trt.QuietTime = 1000;
            trt.TraitmentProc += (Source, Stats) =>
                {
                    Graphics g;
                    // One Graphics object measures every column and is disposed in the finally
                    // block.
                    g = this.CreateGraphics();
                    try
                    {
                        for (int indCol = 0; indCol < Columns.Count; indCol++)
                        {
                            // Hidden columns and columns of zero or negative width keep their
                            // width.
                            if (Columns[indCol].NonVisible || Columns[indCol].Width <= 0)
                                continue;
                            int maxCol = 0;
                            bool colVide = true;
                            {
                                bool Task = false;
                                if (_TreeColumn == Columns[indCol])
                                    Task = true;
                                // The starting width is the header text, less any right margin,
                                // plus the header image width when the column has an image and an
                                // image list is set.
                                maxCol = (int)Math.Ceiling(g.MeasureString(Columns[indCol].Text, Columns[indCol].Font).Width);

                                if (Columns[indCol].MargeColumn.Right != 0)
                                    maxCol -= Columns[indCol].MargeColumn.Right;

                                if (Columns[indCol].ImageIndex != -1)
                                {
                                    if (_HeaderImageList != null)
                                        maxCol += _HeaderImageList.Images[Columns[indCol].ImageIndex].Width;
                                }

                                Font[] SariteFont = null;

                                bool b = false;
                                // When bold search is active, the first search column is measured
                                // with bold copies of each style font, one for each StyleCase
                                // entry, so the widths match what is drawn.
                                if (ColonnesRecherche.Count > 0 && _ActiveBoldRecherche)
                                    if (ColonnesRecherche[0].ColonneRecherche == _Columns[indCol])
                                    {
                                        b = true;
                                        SariteFont = new Font[StyleCase.Count];
                                        int i = 0;
                                        foreach (BStyle style in StyleCase)
                                            SariteFont[i++] = new Font(style.Font, style.Font.Style | FontStyle.Bold);
                                    }

                                foreach (BListViewItem Item in Items)
                                {
                                    int longueurTexte = 0;
                                    // Rows with fewer cells than the column index are skipped.
                                    if (Item.data.Length > Columns[indCol].Index)
                                    {
                                        ThreadStart ts = null;
                                        ThreadStart ts2 = null;

                                        // On calcul la longeur du texte.
                                        String s = Item.data[Columns[indCol].Index].formatText(Columns[indCol]);
                                        int longueurItem = 0;
                                        // The cell's Apparence picks a style only when it is a
                                        // valid StyleCase index; otherwise the first style's font
                                        // is used for the measure.
                                        if (Item.data[Columns[indCol].Index].Apparence <= StyleCase.Count - 1)
                                        {
                                            BStyle apparenceOb = StyleCase[Item.data[Columns[indCol].Index].Apparence];
                                            {
                                                Font fontlocal = apparenceOb.Font;
                                                // The bold search font is used for the measure when it is active.
                                                if (b)
                                                    fontlocal = SariteFont[Item.data[Columns[indCol].Index].Apparence];
                                                {
                                                    ts = delegate()
                                                    {
                                                        // On calcul la longeur du texte.
                                                        longueurTexte = Items[0].CalculeDimension(s, fontlocal, g);
                                                    };
                                                    // Invoke blocks until the delegate has run on the
                                                    // control's thread, so longueurTexte is already set
                                                    // when it is read just after.
                                                    this.Invoke(ts);

                                                    // Puis le resize.
                                                    if (apparenceOb.ImageIndex != -1)
                                                        longueurItem += Item.Height + longueurTexte;
                                                    else
                                                        longueurItem += longueurTexte;
                                                    longueurItem += TailleEspace * 2;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ts2 = delegate()
                                            {
                                                longueurTexte = Items[0].CalculeDimension(s, StyleCase[0].Font, g);
                                            };
                                            this.Invoke(ts2);
                                        }

                                        // Gestion de l'arbre
                                        if (Task)
                                            longueurItem = longueurItem + Item.NiveauAbs * (Item.Height + 2);

                                        // On renvoie plus grand que maxNom
                                        if (longueurItem > maxCol)
                                            maxCol = longueurItem;
                                    }
                                }

                                // The bold fonts are disposed once the column has been measured,
                                // and a new set is made for each column that needs one.
                                if (SariteFont != null)
                                    foreach (Font f in SariteFont)
                                        f.Dispose();
                                SariteFont = null;
                                // The final width is applied through Invoke, on the control's
                                // thread. Because Invoke waits, the delegate sees the current
                                // values of indCol and maxCol.
                                ThreadStart ts3 = delegate()
                                {
                                    // Columns other than the last get 30 extra pixels, or 5 in
                                    // total when colVide is set and the width is 0; the last
                                    // column keeps its measured width.
                                    if (indCol != Columns.Count - 1)
                                        if (colVide && Columns[indCol].Width == 0)
                                            maxCol = 5;
                                        else
                                            maxCol += 30;

                                    // The width is first reset to the saved width, then set to the
                                    // measure + 5, capped by MaxLargeur. For example, a measure of
                                    // 150 gives 155 with a cap of 200, and gives 140 with a cap of
                                    // 140.
                                    Columns[indCol].Width = Columns[indCol].SauvWidth;

                                    if (MaxLargeur(indCol) >= maxCol + 5)
                                    {
                                        Columns[indCol].Width = maxCol + 5;
                                        // The saved width, and sauvPosCol when it exists, only
                                        // ever grow, so an auto-fit never shrinks the remembered
                                        // width.
                                        if (Columns[indCol].SauvWidth < maxCol + 5)
                                        {
                                            Columns[indCol].SauvWidth = maxCol + 5;
                                            if (sauvPosCol != null)
                                                sauvPosCol[indCol].Width = maxCol + 5;
                                        }
                                    }
                                    else
                                    {
                                        Columns[indCol].Width = MaxLargeur(indCol);
                                        if (Columns[indCol].SauvWidth < MaxLargeur(indCol))
                                        {
                                            Columns[indCol].SauvWidth = MaxLargeur(indCol);
                                            if (sauvPosCol != null)
                                                sauvPosCol[indCol].Width = MaxLargeur(indCol);
                                        }
                                    }
                                };
                                this.Invoke(ts3);
                            }
                        }
                    }
                    finally
                    {
                        if (g != null) g.Dispose();
                    }
                };
            trt.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(bg);
            trt.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Permet de récupérer la liste des données sélectionnées.
        /// </summary>
        /// <returns></returns>
        internal List<BListViewItem> SelectedLines()
        {
            // When a pattern selection exists, the same list instance is returned, so changes the
            // caller makes to it change the control's state.
            if (_ListeMultiSelect.Count > 0)
            {
                return _ListeMultiSelect;
            }
            else
            {
                // Otherwise the result is a new list holding the selected row, or an empty list
                // when the selection is not valid.
                List<BListViewItem> selectedLines = new List<BListViewItem>();
                if (SelectValide())
                    selectedLines.Add(Items[_Selected]);
                return selectedLines;
            }
        }

        /// <summary>
        /// When true, BrowseDynamique_Resize no longer stretches a single-column list to fill the
        /// control.
        /// </summary>
        [DefaultValue(false)]
        public bool DesactivationAutoOne
        {
            get
            {
                return _DesactivationAutoOne;
            }
            set
            {
                _DesactivationAutoOne = value;
            }
        }

        /// <summary>
        /// Méthode modifiant la taille d'affichage lorsque la taille du control est modifiée.
        /// </summary>
        private void BrowseDynamique_Resize(object sender, EventArgs e)
        {
            // Only a list with exactly one column is resized, and only at run time, when the list
            // has a parent and the option is not turned off.
            if (Columns.Count == 1)//Le redimensionnement automatique dans pour une liste avec un seul champ.
            {
                if (!DesactivationAutoOne)
                    if (!Parametre.Params.DesignMode)
                        if (Parent != null)
                        {
                            // The column fills the width less 5 pixels, less the vertical
                            // scrollbar when it is visible, less the check column in multi-select
                            // mode. For example, 300 wide with a 17-pixel scrollbar gives 278.
                            int largeurColonne = 0;
                            //largeurColonne permet d'avoir une largeur minimum si pas de scrollbar.
                            if (IsVScrollVisible())
                                largeurColonne = (Width - 5) - HauteurScrollBarV;
                            else
                                largeurColonne = (Width - 5);
                            if (MultiSelect)
                                largeurColonne -= benColumnCheck0.Width;
                            // Width, saved width and the saved position copy are set together, so
                            // a later restore brings back the same value.
                            Columns[0].Width = largeurColonne;
                            Columns[0].SauvWidth = largeurColonne;
                            if (sauvPosCol != null)
                                sauvPosCol[0].Width = largeurColonne;
                        }
            }
        }

        public void SetItemSansPurge(BListViewItemCollection value)
        {
            bool loockTaken = false;
            try
            {
                // Holding _ItemMutex for the whole swap keeps other users of that lock from seeing
                // the items half replaced; the ref flag makes sure Exit runs only when the lock
                // was taken.
                System.Threading.Monitor.Enter(_ItemMutex, ref loockTaken);
                
                // Any open edit is closed first, since its row and column refer to the old items.
                CaseEditActivate = false;
                _ControlSaisies.SetVisibleFalse();

                BListViewItemCollection itemT = _Items;
                _Items = value;
                // The column is set to -1 during the swap and then set again through the ColSelect
                // property, so it is reapplied against the new items.
                int nc = _ColSelect;
                _ColSelect = -1;
                _Items.ListView = this; // Pour les notifications d'actions sur la liste
                _ControlCheckTree(value);
                _PremierVisible = 0;
                // A selection past the end moves to the new last row; an empty collection gives
                // -1.
                if (_Selected > _Items.Count - 1)
                    Selected = _Items.Count - 1;
                ColSelect = nc;
                Invalidate();
                // The old collection is detached from this control once the new one is in place.
                itemT._ListParent = null; //On ne laisse pas les collection d'origine.
            }
            finally
            {
                if (loockTaken)
                    System.Threading.Monitor.Exit(_ItemMutex);
            }
        }

        /// <summary>
        /// Méthode permettant de gérer la clickage sur le bouton check de la liste.
        /// </summary>
        private void vCheckBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            bool loockTaken = false;
            try
            {
                // Checking and clearing _ListCheck under _MutexMulti keeps them consistent with
                // the GetMultiSelect methods, which replace that dictionary.
                Monitor.Enter(_MutexMulti, ref loockTaken);
                if (vCheckBoxAll.Checked)
                {
                    bool l = false;
                    foreach (BListViewItem item in Items)
                    {
                        // The key of a row is the value in the extra cell at index Columns.Count,
                        // just past the displayed columns.
                        object key = item.data[Columns.Count].donnee;
                        // Every row whose key is not yet present is added; rows that share a key
                        // count once, and the event is raised only when something was added.
                        if (!_ListCheck.ContainsKey(key))
                        {
                            _ListCheck.Add(key, false);
                            l = true;
                        }
                    }

                    if (l)
                        if (CheckBoxAllUnchecked != null)
                            CheckBoxAllUnchecked(this, EventArgs.Empty);
                }
                else
                {
                    // Unchecking empties the set, and raises the event only when the set was not
                    // already empty.
                    if (_ListCheck.Count > 0)
                    {
                        _ListCheck.Clear();
                        if (CheckBoxAllUnchecked != null)
                            CheckBoxAllUnchecked(this, EventArgs.Empty);
                    }
                }
            }
            finally
            {
                if (loockTaken)
                    Monitor.Exit(_MutexMulti);
            }
            // The repaint happens after the lock is released.
            Invalidate();
        }

        /// <summary>
        /// Méthode pour récupérer la liste des items sélectionnées.
        /// </summary>
        /// <returns></returns>
        public List<BListViewItem> GetMultiSelect()
        {
            bool loockTaken = false;
            try
            {
                Monitor.Enter(_MutexMulti, ref loockTaken);
                // The checked keys are checked against the rows now in the list. Keys with no row
                // are dropped, and when two rows share a key only the first is returned;
                // _ListCheck is replaced by this pruned set.
                if (_ListCheck.Count > 0)
                {
                    Dictionary<object, bool> NewCheck = new Dictionary<object, bool>();
                    List<BListViewItem> d = new List<BListViewItem>();


                    foreach (BListViewItem i in Items)
                    {
                        object key = i.data[Columns.Count].donnee;
                        if (_ListCheck.ContainsKey(key))
                            if (!NewCheck.ContainsKey(key))
                            {
                                d.Add(i);
                                NewCheck.Add(key, true);
                            }
                    }
                    
                    _ListCheck = NewCheck;
                    // An empty result falls through, so the pattern selection or the current row
                    // is used instead.
                    if (d.Count > 0)
                        return d;
                }
            }
            finally
            {
                if (loockTaken)
                    Monitor.Exit(_MutexMulti);
            }

            BListViewItem si = SelectedItem;
            // With no pattern selection, or no current row, the result is a new list holding at
            // most the current row.
            if (_ListeMultiSelect.Count == 0 || si == null)
            {
                List<BListViewItem> lbli = new List<BListViewItem>();
                if (si != null)
                    lbli.Add(SelectedItem);
                return lbli;
            }
            else
            {
                // Otherwise the current row is added to the pattern selection if it is missing,
                // InverseChecked is raised, and the same list instance is returned.
                if (_ListeMultiSelect.IndexOf(si) < 0)
                {
                    _ListeMultiSelect.Add(si);
                    if (InverseChecked != null)
                        InverseChecked(this, EventArgs.Empty);
                }
                return _ListeMultiSelect;
            }
        }

        /// <summary>
        /// Méthode pour récupérer la liste des items sélectionnées uniquement dans la mode multi select des cases à cocher (Colonne de check).
        /// </summary>
        /// <returns></returns>
        public List<BListViewItem> GetMultiSelectCheck()
        {
            bool loockTaken = false;
            try
            {
                Monitor.Enter(_MutexMulti, ref loockTaken);
                // The pruning is the same as in GetMultiSelect: the key set is rebuilt in row
                // order, keeping the first row for each key.
                if (_ListCheck.Count > 0)
                {
                    Dictionary<object, bool> NewCheck = new Dictionary<object, bool>();
                    List<BListViewItem> d = new List<BListViewItem>();


                    foreach(BListViewItem i in Items)
                    {
                        object key = i.data[Columns.Count].donnee;
                        if (_ListCheck.ContainsKey(key))
                            if (!NewCheck.ContainsKey(key))
                            {
                                d.Add(i);
                                NewCheck.Add(key, true);
                            }
                    }
                    
                    _ListCheck = NewCheck;
                    if (d.Count > 0)
                        return d;
                }
            }
            finally
            {
                if (loockTaken)
                    Monitor.Exit(_MutexMulti);
            }
            // With no checked rows, the pattern selection is returned as it is, possibly empty;
            // unlike GetMultiSelect, the current row is never added.
            return _ListeMultiSelect;
        }

        /// <summary>
        /// Méthode pour supprimer un item de la liste des items sélectionnées.
        /// </summary>
        /// <param name="Item">Item visé.</param>
        public void SetAnnuleMultiSelect(BListViewItem Item)
        {
            bool loockTaken = false;
            try
            {
                Monitor.Enter(_MutexMulti, ref loockTaken);
                // The row is removed from both stores, the checked keys and the pattern selection,
                // and each store raises its own event only when it actually changed.
                object key = Item.data[Columns.Count].donnee;
                if (_ListCheck.ContainsKey(key))
                {
                    _ListCheck.Remove(key);
                    if (CheckBoxAllUnchecked != null)
                        CheckBoxAllUnchecked(this, EventArgs.Empty);
                }
                if (_ListeMultiSelect.IndexOf(Item) >= 0)
                {
                    _ListeMultiSelect.Remove(Item);
                    if (InverseChecked != null)
                        InverseChecked(this, EventArgs.Empty);
                }
            }
            finally
            {
                if (loockTaken)
                    Monitor.Exit(_MutexMulti);
            }
        }

        /// <summary>
        /// Verbe pour déclencher une action lorsque l'on clique sur une case à cocher.
        /// Sert plus à l'intérieur du browse.
        /// </summary>
        public void OnEvMultiSelectCheckChange()
        {
            // Checkbox changes are announced with CheckBoxAllUnchecked, the same event the
            // checked-key methods above raise.
            if (CheckBoxAllUnchecked != null)
                CheckBoxAllUnchecked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Verbe pour déclencher une action lorsque l'on change la sélection de la liste.
        /// Sert plus à l'intérieur du browse.
        /// </summary>
        public void OnEvMultiSelectChange()
        {
            // Pattern selection changes are announced with InverseChecked, as in Search and the
            // methods above.
            if (InverseChecked != null)
                InverseChecked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reset le mode MultiSelect.
        /// </summary>
        public void AnnuleMultiSelect()
        {
            bool loockTaken = false;
            try
            {
                // Both stores are cleared under the lock, each event is raised only when its store
                // was not empty, and the list is repainted afterwards.
                Monitor.Enter(_MutexMulti, ref loockTaken);
                if (_ListCheck.Count > 0)
                {
                    _ListCheck.Clear();
                    if (CheckBoxAllUnchecked != null)
                        CheckBoxAllUnchecked(this, EventArgs.Empty);
                }
                if (_ListeMultiSelect.Count > 0)
                {
                    _ListeMultiSelect.Clear();
                    if (InverseChecked != null)
                        InverseChecked(this, EventArgs.Empty);
                }
            }
            finally
            {
                if (loockTaken)
                    Monitor.Exit(_MutexMulti);
            }
            Invalidate();
        }

        /// <summary>
        /// Déclenche l'évenement correspondant à la case a cocher d'un élément
        /// </summary>
        private void bPanel_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            // The panel's checkbox event is raised again with this control as sender, so
            // subscribers see the list and not its inner panel.
            if (CheckBoxPressed != null)
                CheckBoxPressed(this, e);
        }

        /// <summary>
        /// Déclenche l'évenement correspondant à la case a cocher d'un élément
        /// </summary>
        private void bPanel_EvTreeCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            // The tree checkbox event is relayed the same way, through CheckBoxRightPressed.
            if (CheckBoxRightPressed != null)
                CheckBoxRightPressed(this, e);
        }

        /// <summary>
        /// Méthode permettant de reformater la taille du panel de recherche.
        /// </summary>
        protected internal virtual void OnRezisePanlRecherche()
        {
            // The text box is first sized to fill the control less a 6-pixel right margin; the
            // value is then clamped to 0..300 and applied again if it differs. For example, a
            // width of 400 with Left 10 gives 384, which is then set to 300.
            int h = vPanelRecherche.vTextBoxRecherche.Width = Width - 6 - vPanelRecherche.vTextBoxRecherche.Left;

            if (h < 0)
                h = 0;

            h = Math.Min(h, 300);

            if (vPanelRecherche.vTextBoxRecherche.Width != h)
            {
                vPanelRecherche.vTextBoxRecherche.Width = h;
                Invalidate();
            }
        }

        private void bg(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // The list is turned back on whether or not the resize failed, and ExceptionHandled is
            // left unchanged.
            this.Enabled = true;
        }

        #endregion

        #region Evenements

        /// <summary>
        /// définit le format d'affichage des données correspondant à un montant monétaire
        /// </summary>
        protected static string _FormatDecimal = "{0:n2}";

        #region Classes pour différents évenements

        /// <summary>
        /// RightClick event args
        /// </summary>
        public class RightClickEventArgs
        {
            public Point MouseCoords = new Point();
            /// <summary>
            /// Starts false; a handler sets it to true to cancel the context menu.
            /// </summary>
            public bool CancelContextMenu = false;

            public RightClickEventArgs()
            {
            }
        }

        /// <summary>
        /// Evènement au changement d'état de la case à cocher d'un élément de la liste.
        /// </summary>
        public class TreeCheckStateChangeEventArgs
        {
            /// <summary>
            /// L'item dont l'état a changé
            /// </summary>
            public BListViewItem ItemChanged;

            /// <summary>
            /// Constructeur de la classe
            /// </summary>
            public TreeCheckStateChangeEventArgs()
            {
            }
        }

        #endregion

        #endregion

        #region Classes internes
        /// <summary>
        /// Describes one band of the additional header: its text, height, font, alignment
        /// (MiddleLeft by default) and the columns it spans.
        /// </summary>
        internal class _SupEnteteInfo
        {
            public string Text = "";
            public int Taille = 0;
            public System.Drawing.Font SFont = null;
            public System.Drawing.ContentAlignment SAlign = System.Drawing.ContentAlignment.MiddleLeft;
            public List<BColumnHeader> BColumnHeaders = new List<BColumnHeader>();
            // Les colonnes sur lesquelles s'applique cet additionnal header.
            public int Lieur = 0;
            // Lieur permet de savoir si l'on lit jusqu'à la fin de cette ligne.
            public bool Unique = false; // N'est à true que la première fois.
        }

        public partial class IRecherCheDansUneColonne : IComparer
        {
            /// <summary>
            /// Search creates one comparer per call and passes it to _Items.BinarySearch; it keeps
            /// a reference to the list it belongs to.
            /// </summary>
            private List<OInfoRecherche> ListInfo = new List<OInfoRecherche>();
            private BListView liste = null;

            public IRecherCheDansUneColonne(BListView Liste)
            {
                liste = Liste;
            }
        }

        #endregion
    }
}
