/*
 * Sets up columns of a browse grid from a requested FormatHeaderType. The static ForceFormat picks
 * the column's SQL select expression, its casing mode, the ProcedureFormatage delegate that
 * renders each cell, and its header text and tooltip. The SQL expression (ChampSQL) is written
 * only when the header is a BrowseColumnHeader; the display settings apply to any BColumnHeader.
 * For user-configurable columns (categories, levels, tariffs, model and criterion labels,
 * sub-families), the matching private handler runs once at once and is then subscribed to the
 * header's Comportement event, so the column re-reads CurrentUser.Params.Comportement each time
 * that event is raised. Each of these handlers ends in PDisplay, which turns the stored
 * TypeUtilisation setting into the header's NonVisible flag.
 */
namespace Browse
{
    using System;
    using Listes;
    using Parametre;
    using TemplateObjet;
    using DalvaFen;
    using Formats = DalvaFen.Formats;
    using LoadResources;
    using norteRo;
    using norteRo.Metier.Mouvement;

    /// <summary>
    /// Has no instance state: every member is static and reads the current user's settings when it
    /// is called, so an instance created with the public constructor has nothing to hold.
    /// </summary>
    public class AutoFormat
    {
        #region CTOR
        /// <summary>
        /// Pour une instance unique, formattage automatique des headers et des données.
        /// </summary>
        public AutoFormat()
        { }
        #endregion CTOR

        #region Methodes Publiques
        /// <summary>
        /// Force le formatage d'une colonne de la grille.
        /// </summary>
        /// <param name="Column">Colonne à formatter.</param>
        /// <param name="HType">Format pour la colonne.</param>
        /// <param name="alias">On indique ici le préfixe souvent il n'y a pas besoins.</param>
        public static void ForceFormat(BColumnHeader Column, FormatHeaderType HType, params string[] alias)
        {

            // Stays null for a plain BColumnHeader. In that case __cansq below is false, so every
            // ChampSQL assignment is skipped, but the casing, delegate, text, tooltip and event
            // wiring are still applied to the column.
            BrowseColumnHeader BrowseColumn = null;

            if (Column is BrowseColumnHeader)
                BrowseColumn = Column as BrowseColumnHeader;

            // les tableaux qu'on va utliser
            string[] _GridTypeMvt, _GridPersoTypes, _GridSexe, _GridOpTra, _GridTypeRedevance, _GridTypeTra;
            // définition des variables
            bool __cansq = BrowseColumn != null;

            // Cases that build ChampSQL read alias[0], and some also read alias[1] or more, so for
            // a BrowseColumnHeader the caller must pass at least one string that is not null but
            // may be empty. Most cases follow one rule: an empty alias gives the bare column, an
            // alias starting with '_' gives alias.samecolumn, and any other alias gives
            // alias.libelle or another column of a joined table. An HType with no case here leaves
            // the column unchanged, because the switch has no default.
            switch (HType)
            {
                #region Categorie1
                case FormatHeaderType.Categorie1:
                    if (__cansq)
                    {
                        // Example: alias "_c" gives "_c.categorie1", and alias "c" gives
                        // "c.libelle". The '_' test reads the untrimmed first character, so " _c"
                        // takes the last branch and, after Trim, gives "_c.libelle".
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "categorie1";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".categorie1";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    // The first label is the user-defined name of category 1. The handler call on
                    // the next line applies UCategorie1 visibility and assigns this same label
                    // again.
                    Column.Text = CurrentUser.Params.Comportement.Categorie1;
                    // Called directly, with the column as sender, so the visibility setting takes
                    // effect now rather than only when Comportement is next raised.
                    PDisplayCategorie1(Column, new EventArgs());
                    // Keeps the column in step with later changes to the user's settings. Each
                    // ForceFormat call on the same column adds one more subscription, so the
                    // handler runs once for each call that added it.
                    Column.Comportement += new EventHandler(PDisplayCategorie1);
                    break;
                #endregion

                #region Categorie2
                // Same pattern as Categorie1, using the categorie2 column and the UCategorie2 and
                // Categorie2 settings.
                case FormatHeaderType.Categorie2:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "categorie2";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".categorie2";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Categorie2;
                    PDisplayCategorie2(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayCategorie2);
                    break;
                #endregion

                #region Categorie3
                // Same pattern as Categorie1, using the categorie3 column and the UCategorie3 and
                // Categorie3 settings.
                case FormatHeaderType.Categorie3:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "categorie3";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".categorie3";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Categorie3;
                    PDisplayCategorie3(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayCategorie3);
                    break;
                #endregion

                #region Categorie4
                // Same pattern as Categorie1, using the categorie4 column and the UCategorie4 and
                // Categorie4 settings.
                case FormatHeaderType.Categorie4:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "categorie4";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".categorie4";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Categorie4;
                    PDisplayCategorie4(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayCategorie4);
                    break;
                #endregion

                #region Code_Ent
                // Both prefixed branches give alias.code_ent, so here the '_' test changes
                // nothing. The code is shown through PCode with ProcString casing, and no header
                // text is set.
                case FormatHeaderType.Code_Ent:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "code_ent";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".code_ent";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".code_ent";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PCode);
                    break;
                #endregion
                #region Taille
                // Selects two fields, order first and label second, which feed PTaille and the
                // StringOrdre casing. Alias "t" gives "t.ordre, t.libelle", while "_t" gives
                // "_t.ordre, _t.Taille", so the second field differs between the two prefixed
                // forms.
                case FormatHeaderType.Taille:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "ordre, libelle";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".ordre, " + alias[0].Trim() + ".Taille";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".ordre, " + alias[0].Trim() + ".libelle";
                    }
                    Column.FormatChamp = Listes.ColumnCasing.StringOrdre;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTaille);
                    break;
                #endregion
                #region Code_Ligne
                // Same three-way test as Code_Ent, and every prefixed branch gives
                // alias.code_ligne. It is rendered through the same PCode delegate.
                case FormatHeaderType.Code_Ligne:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "code_ligne";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".code_ligne";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".code_ligne";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PCode);
                    break;
                #endregion

                #region Code_CommandeInternet
                // Reads no_si_entcdecli, either bare or prefixed; both prefixed branches give the
                // same text. It is rendered through PCode like the other code columns.
                case FormatHeaderType.Code_CommandeInternet:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "no_si_entcdecli";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".no_si_entcdecli";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".no_si_entcdecli";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PCode);
                    break;
                #endregion

                #region ModeleCritmod
                case FormatHeaderType.ModeleCritmod:
                    // Needs at least six alias entries, which are passed by position to
                    // ChampModele, and that method builds the whole select expression. A shorter
                    // array throws IndexOutOfRangeException here.
                    if (__cansq)
                        BrowseColumn.ChampSQL = ProcedureFormatage.ChampModele(alias[0], alias[1], alias[2], alias[3], alias[4], alias[5]);

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PModele);
                    break;
                #endregion

                #region Critere
                // Criterion label: crit_libelle with a '_' prefix, or libelle on any other prefix.
                // Visibility follows ULibCritere.
                case FormatHeaderType.Critere:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "crit_libelle";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".crit_libelle";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }
                    // PDisplayCritere only changes visibility, so the translated header set a few
                    // lines below is never overwritten when Comportement fires later.
                    PDisplayCritere(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayCritere);

                    Column.FormatChamp = Listes.ColumnCasing.Normal;

                    Column.Text = LoadPack.Translate("Libellés critères");

                    break;
                #endregion

                #region EtatCdeInternet
                case FormatHeaderType.EtatCdeInternet:
                    // alias[0] is always used as a table prefix here, with no bare-column branch;
                    // alias "o" gives "o.etat". No procStyle delegate is assigned, so the column
                    // keeps whatever delegate it had.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".etat";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;

                    if (Column.InfoToolTip.Length != 0)
                        Column.InfoToolTip += "\n";
                    break;
                #endregion

                #region Famille
                case FormatHeaderType.Famille:
                    if (__cansq)
                    {
                        // Two fields, code then label, feed PFamille, and both prefixed branches
                        // are the same. Example: alias "f" gives "f.code_rf, f.libelle"; an empty
                        // alias gives "code_rf, libelle".
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "code_rf, libelle";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".code_rf, " + alias[0].Trim() + ".libelle";
                        else
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".code_rf, " + alias[0].Trim() + ".libelle";
                    }

                    Column.Text = LoadPack.Translate("Familles");
                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PFamille);
                    break;
                #endregion

                #region LibelleReglement
                // Both prefixed branches give alias.libelle. The value is rendered through
                // PLibReglement, which LibelleCourtReglement also uses.
                case FormatHeaderType.LibelleReglement:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "libelle";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PLibReglement);
                    break;
                #endregion

                #region LibelleCourtReglement
                // Same as LibelleReglement but on the libellecourt column, with the same
                // PLibReglement delegate.
                case FormatHeaderType.LibelleCourtReglement:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "libellecourt";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".libellecourt";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libellecourt";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PLibReglement);
                    break;
                #endregion

                #region Magasin
                case FormatHeaderType.Magasin:

                    if (__cansq)
                        BrowseColumn.ChampSQL = ProcedureFormatage.ChampSqlMagasin(alias);

                    // Every listed TypeMagasin value sets ProcString casing, so the user's shop
                    // display choice does not change the casing. A value not listed leaves
                    // FormatChamp as it was before this call.
                    switch ((Formats.TypeMagasin)Parametre.CurrentUser.Params.Comportement.TypeMagasin)
                    {
                        case Formats.TypeMagasin.CodeMag: // code seul
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeMagasin.NomMag_VilleMag: // nom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeMagasin.NomSoc_VilleMag: // prénom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeMagasin.CodeMag_NomMag: // code nom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeMagasin.CodeMag_NomMag_VilleMag: // code prénom nom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeMagasin.CodeMagVille: // code adresse1
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                    }
                    // PMagasin is assigned after the switch, so it applies whatever TypeMagasin
                    // the user has stored.
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PMagasin);

                    Column.Text = LoadResources.LoadPack.Translate("Magasins");
                    break;
                #endregion

                #region Membre
                case FormatHeaderType.Membre:
                    if (__cansq)
                        BrowseColumn.ChampSQL = ProcedureFormatage.ChampSqlMembre(alias);

                    // Both listed TypeMembre values give ProcString casing; any other stored value
                    // leaves FormatChamp unchanged. PMembre is assigned whatever the value.
                    switch ((Formats.TypeMembre)Parametre.CurrentUser.Params.Comportement.TypeMembre)
                    {
                        case Formats.TypeMembre.Prenom_Nom: // prénom .a. nom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeMembre.Nom_Prenom: // nom .a. prénom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                    }
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PMembre);
                    break;
                #endregion

                #region Modele
                case FormatHeaderType.Modele:
                    if (__cansq)
                    {
                        // Model label: mod_libelle with a '_' prefix, or libelle on any other
                        // prefix. Visibility follows ULibModeles.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "mod_libelle";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".mod_libelle";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }
                    // PDisplayModele does not touch Text, so the translated "Libellés modèles"
                    // header set below stays in place when the event fires.
                    PDisplayModele(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayModele);

                    Column.FormatChamp = Listes.ColumnCasing.Normal;

                    Column.Text = LoadPack.Translate("Libellés modèles");
                    break;
                #endregion

                #region Code_Modele
                case FormatHeaderType.Code_Modele:
                    if (__cansq)
                    {
                        // Model codes use Upper casing and no procStyle delegate. Every prefixed
                        // branch gives alias.code_modele.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "code_modele";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".code_modele";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".code_modele";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.Upper;

                    Column.Text = LoadPack.Translate("Modèles");

                    break;
                #endregion

                #region SymboleMonnaies
                case FormatHeaderType.SymboleMonnaies:
                    if (__cansq)
                    {
                        // Appends to the ChampSQL the caller has already set, so the amount
                        // expression must be there first. Example: "p.prix" with alias "m" becomes
                        // "p.prix, m.symbole". This case reads a column named symbole, while Prix
                        // and AddSymboleMonnaies read t_symbole.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL += ", symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL += string.Format(", {0}.symbole", alias[0].Trim());
                        else BrowseColumn.ChampSQL += string.Format(", {0}.symbole", alias[0].Trim());
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region MoyPonderee
                case FormatHeaderType.MoyPonderee:
                    // alias[0] is the value and alias[1] the weight, and both are used untrimmed
                    // as SQL expressions. COALESCE turns nulls into 0 before summing. Example:
                    // {"l.pu","l.qte"} gives
                    // "SDIV(SUM(COALESCE(l.qte,0)*COALESCE(l.pu,0)),SUM(COALESCE(l.qte,0)))".
                    // Because of the SUMs this is an aggregate expression, so the rest of the
                    // query must be grouped to match.
                    if (__cansq)
                        BrowseColumn.ChampSQL = "SDIV(SUM(COALESCE(" + alias[1] + ",0)*COALESCE(" + alias[0] + ",0)),SUM(COALESCE(" + alias[1] + ",0)))";

                    // Numeric casing with no procStyle, so the computed result is shown as a plain
                    // number.
                    Column.FormatChamp = Listes.ColumnCasing.Numeric;
                    break;
                #endregion

                #region N_Debit
                case FormatHeaderType.N_Debit:
                    if (__cansq)
                    {
                        // There is no '_' test here: any non-empty alias gives
                        // "COALESCE(alias.n_debit, 0)". A null debit number therefore arrives as 0
                        // and is then rendered through PCode.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "COALESCE(n_debit,0)";
                        else BrowseColumn.ChampSQL = "COALESCE(" + alias[0].Trim() + ".n_debit, 0)";
                    }
                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PCode);
                    break;
                #endregion

                #region Niveau1
                case FormatHeaderType.Niveau1:
                    if (__cansq)
                    {
                        // Level 1 follows the same scheme as the categories: niveau1 with a '_'
                        // prefix, or libelle on any other prefix. Visibility and label come from
                        // UNiveau1 and Niveau1.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "niveau1";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".niveau1";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Niveau1;
                    // Applies visibility and the label at once; the subscription below repeats
                    // this on every later Comportement event.
                    PDisplayNiveau1(Column, new EventArgs());

                    Column.Comportement += new EventHandler(PDisplayNiveau1);
                    break;
                #endregion

                #region Niveau2
                // Same pattern as Niveau1, using niveau2 and the UNiveau2 and Niveau2 settings.
                case FormatHeaderType.Niveau2:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "niveau2";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".niveau2";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Niveau2;
                    PDisplayNiveau2(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayNiveau2);
                    break;
                #endregion

                #region Niveau3
                // Same pattern as Niveau1, using niveau3 and the UNiveau3 and Niveau3 settings.
                case FormatHeaderType.Niveau3:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "niveau3";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".niveau3";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Niveau3;
                    PDisplayNiveau3(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayNiveau3);
                    break;
                #endregion

                #region Niveau4
                // Same pattern as Niveau1, using niveau4 and the UNiveau4 and Niveau4 settings.
                case FormatHeaderType.Niveau4:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "niveau4";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".niveau4";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Niveau4;
                    PDisplayNiveau4(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayNiveau4);
                    break;
                #endregion

                #region OpTra
                case FormatHeaderType.OpTra:
                    // alias[0] is always used as a prefix, with no bare form; alias "t" gives
                    // "t.flag". POpTra renders the flag.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".flag";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.POpTra);

                    // Puts a line break between any tooltip text the column already has and the
                    // list added next.
                    if (Column.InfoToolTip.Length != 0)
                        Column.InfoToolTip += "\n";
                    // Adds one tooltip line for each string returned for the OpTra enum, each
                    // ending in a newline. Example: existing tip "A" with descriptions "x" and "y"
                    // becomes "A\nx\ny\n".
                    _GridOpTra = EnumDescription.ReturnDescriptions(typeof(OpTra));
                    foreach (string NumExp in _GridOpTra)
                    {
                        Column.InfoToolTip += NumExp + "\n";
                    }
                    break;
                #endregion

                #region UTypeMvt
                // Same as OpTra but on the soustype column. The delegate and the tooltip
                // descriptions both come from MetierMvt.
                case FormatHeaderType.UTypeMvt:
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".soustype";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(MetierMvt.PSousType);

                    if (Column.InfoToolTip.Length != 0)
                        Column.InfoToolTip += "\n";
                    _GridTypeMvt = EnumDescription.ReturnDescriptions(typeof(MetierMvt.TypeUniversalMvt));
                    foreach (string NumExp in _GridTypeMvt)
                    {
                        Column.InfoToolTip += NumExp + "\n";
                    }

                    break;
                #endregion

                #region Pays
                case FormatHeaderType.Pays:
                    if (__cansq)
                    {
                        // Country and province are selected together for PPays. Alias "a" gives
                        // "a.pays,a.province", with no space after the comma, unlike the bare form
                        // "pays, province".
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "pays, province";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".pays," + alias[0].Trim() + ".province";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPays);

                    Column.Text = LoadPack.Translate("Pays");
                    break;
                #endregion

                #region Prix
                // The caller sets the amount in ChampSQL; an alias gives the currency symbol read
                // after it (alias.t_symbole), which PPrix takes as its second field.
                case FormatHeaderType.Prix:
                    // With an empty alias nothing is appended, so ChampSQL holds only the caller's
                    // amount. AddSymboleMonnaies differs here: with an empty alias it still
                    // appends a bare t_symbole.
                    if (__cansq && alias[0].Length > 0)
                        BrowseColumn.ChampSQL += string.Format(", {0}.t_symbole", alias[0].Trim());
                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region Rayon
                case FormatHeaderType.Rayon:
                    if (__cansq)
                    {
                        // Code and label are selected together for PRayon. Alias "r" gives
                        // "r.code_rayon, r.libelle"; there is no '_' test.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "code_rayon, libelle";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".code_rayon, " + alias[0].Trim() + ".libelle";
                    }

                    Column.Text = LoadPack.Translate("Rayons");
                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PRayon);
                    break;
                #endregion

                #region Saison
                case FormatHeaderType.Saison:
                    if (__cansq)
                    {
                        // Only the select expression and the header text are set. FormatChamp and
                        // procStyle keep whatever the column already had.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "saison";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".saison";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = LoadPack.Translate("Saisons");
                    break;
                #endregion

                #region Collection
                case FormatHeaderType.Collection:
                    if (__cansq)
                    {
                        // As with Saison, only ChampSQL and the header text change: col_libelle
                        // with a '_' prefix, or libelle on any other prefix.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "col_libelle";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".col_libelle";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = LoadPack.Translate("Collections");
                    break;
                #endregion

                #region Marque
                case FormatHeaderType.Marque:
                    if (__cansq)
                    {
                        // Brand name: marque_nom with a '_' prefix, or nom on any other prefix. It
                        // is rendered by PMarque.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "marque_nom";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".marque_nom";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".nom";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PMarque);

                    Column.Text = LoadPack.Translate("Marques");
                    break;
                #endregion

                #region Fournisseur
                case FormatHeaderType.Fournisseur:
                    if (__cansq)
                    {
                        // Reuses PMarque for supplier names, which are read from Fournisseur_nom
                        // with a '_' prefix or from nom on any other prefix.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "Fournisseur_nom";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".Fournisseur_nom";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".nom";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PMarque);

                    Column.Text = LoadPack.Translate("Fournisseurs");
                    break;
                #endregion

                #region Sexe
                case FormatHeaderType.Sexe:
                    // alias[0] is always used as a prefix. PSexe renders the value, and the
                    // tooltip lists the Sexe enum descriptions, one per line.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".sexe";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PSexe);

                    if (Column.InfoToolTip.Length != 0)
                        Column.InfoToolTip += "\n";
                    _GridSexe = EnumDescription.ReturnDescriptions(typeof(Sexe));
                    foreach (string NumExp in _GridSexe)
                    {
                        Column.InfoToolTip += NumExp + "\n";
                    }
                    break;
                #endregion

                #region Sous_famille
                case FormatHeaderType.Sous_famille:
                    if (__cansq)
                    {
                        // Two fields, code then label. "_s" gives "_s.code_rfs,_s.rfs_libelle" and
                        // "s" gives "s.code_rfs,s.libelle"; an empty alias gives "code_rfs,
                        // rfs_libelle".
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "code_rfs, rfs_libelle";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".code_rfs," + alias[0].Trim() + ".rfs_libelle";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".code_rfs," + alias[0].Trim() + ".libelle";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PSousFamille);

                    Column.Text = LoadPack.Translate("Sous-familles");
                    // PDisplayRFS only sets visibility from USous_Famille, so the translated
                    // "Sous-familles" header above is not changed by it.
                    PDisplayRFS(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayRFS);
                    break;
                #endregion

                #region TarificationA
                case FormatHeaderType.TarificationA:
                    if (__cansq)
                    {
                        // When alias[0] is not empty, alias[1] must also be present: the price
                        // comes from the alias[0] table and the currency symbol from the alias[1]
                        // table. Example: {"a","t"} gives "a.pva, t.t_symbole", and both prefixed
                        // branches are the same. An empty alias[0] gives "pva, t_symbole" and does
                        // not read alias[1].
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "pva, t_symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".pva" + string.Format(", {0}.t_symbole", alias[1].Trim());
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".pva" + string.Format(", {0}.t_symbole", alias[1].Trim());
                    }

                    // The label comes from the user-defined tariff name. PDisplayTarificationA
                    // only adjusts visibility, so later Comportement events do not refresh this
                    // text, unlike the category and level handlers.
                    Column.Text = CurrentUser.Params.Comportement.TarificationA;
                    PDisplayTarificationA(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayTarificationA);

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region TarificationB
                // Same scheme as TarificationA, on the pvb column, with UTarificationB visibility
                // and the TarificationB label.
                case FormatHeaderType.TarificationB:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "pvb, t_symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".pvb" + string.Format(", {0}.t_symbole", alias[1].Trim());
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".pvb" + string.Format(", {0}.t_symbole", alias[1].Trim());
                    }

                    Column.Text = CurrentUser.Params.Comportement.TarificationB;
                    PDisplayTarificationB(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayTarificationB);

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region TarificationC
                // Same scheme as TarificationA, on the pvc column, with UTarificationC visibility
                // and the TarificationC label.
                case FormatHeaderType.TarificationC:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "pvc, t_symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".pvc" + string.Format(", {0}.t_symbole", alias[1].Trim());
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".pvc" + string.Format(", {0}.t_symbole", alias[1].Trim());
                    }

                    Column.Text = CurrentUser.Params.Comportement.TarificationC;
                    PDisplayTarificationC(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayTarificationC);

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region TarificationD
                // Same scheme as TarificationA, on the pvd column, with UTarificationD visibility
                // and the TarificationD label.
                case FormatHeaderType.TarificationD:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "pvd, t_symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".pvd" + string.Format(", {0}.t_symbole", alias[1].Trim());
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".pvd" + string.Format(", {0}.t_symbole", alias[1].Trim());
                    }

                    Column.Text = CurrentUser.Params.Comportement.TarificationD;
                    PDisplayTarificationD(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayTarificationD);

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region TarificationE
                // Same scheme as TarificationA, on the pve column, with UTarificationE visibility
                // and the TarificationE label.
                case FormatHeaderType.TarificationE:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "pve, t_symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".pve" + string.Format(", {0}.t_symbole", alias[1].Trim());
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".pve" + string.Format(", {0}.t_symbole", alias[1].Trim());
                    }

                    Column.Text = CurrentUser.Params.Comportement.TarificationE;
                    PDisplayTarificationE(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayTarificationE);

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region TarificationF
                // Same scheme as TarificationA, on the pvf column, with UTarificationF visibility
                // and the TarificationF label.
                case FormatHeaderType.TarificationF:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "pvf, t_symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".pvf" + string.Format(", {0}.t_symbole", alias[1].Trim());
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".pvf" + string.Format(", {0}.t_symbole", alias[1].Trim());
                    }

                    Column.Text = CurrentUser.Params.Comportement.TarificationF;
                    PDisplayTarificationF(Column, new EventArgs());
                    Column.Comportement += new EventHandler(PDisplayTarificationF);

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;
                #endregion

                #region Telephone1
                case FormatHeaderType.Telephone1:
                    // The three phone columns and the fax column each use alias[0] as a prefix,
                    // with no bare form, and all share the PTelephone delegate.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".tel1";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTelephone);
                    break;
                #endregion

                #region Telephone2
                case FormatHeaderType.Telephone2:
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".tel2";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTelephone);
                    break;
                #endregion

                #region Telephone3
                case FormatHeaderType.Telephone3:
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".tel3";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTelephone);
                    break;
                #endregion

                #region Fax
                case FormatHeaderType.Fax:
                    // Fax uses the same delegate as the phone columns, reading alias.fax.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".fax";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTelephone);
                    break;
                #endregion

                #region Theme
                case FormatHeaderType.Theme:
                    if (__cansq)
                    {
                        // Theme: theme with a '_' prefix, or libelle on any other prefix. No
                        // casing or delegate is set.
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "theme";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL = alias[0].Trim() + ".theme";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".libelle";
                    }

                    Column.Text = CurrentUser.Params.Comportement.Theme;
                    Column.Text = LoadPack.Translate("Thèmes");
                    break;
                #endregion

                #region TypeCde
                case FormatHeaderType.TypeCde:
                    // flag_type is rendered by PTypeCde, with a tooltip that lists the TypeCde
                    // descriptions. TypeRecep reads the same column but gives it other meanings.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".flag_type";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTypeCde);

                    if (Column.InfoToolTip.Length != 0)
                        Column.InfoToolTip += "\n";
                    _GridTypeRedevance = EnumDescription.ReturnDescriptions(typeof(TypeCde));
                    foreach (string NumExp in _GridTypeRedevance)
                    {
                        Column.InfoToolTip += NumExp + "\n";
                    }

                    Column.Text = LoadPack.Translate("Type");
                    break;
                #endregion

                #region TypeRecep
                case FormatHeaderType.TypeRecep:
                    // Same flag_type column as TypeCde, but rendered by PTypeRec, with the tooltip
                    // built from the TypeMvt descriptions.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".flag_type";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTypeRec);

                    if (Column.InfoToolTip.Length != 0)
                        Column.InfoToolTip += "\n";
                    _GridPersoTypes = EnumDescription.ReturnDescriptions(typeof(TypeMvt));
                    foreach (string NumExp in _GridPersoTypes)
                    {
                        Column.InfoToolTip += NumExp + "\n";
                    }
                    Column.Text = LoadPack.Translate("Type");
                    break;
                #endregion

                #region TypeReglement
                case FormatHeaderType.TypeReglement:
                    if (__cansq)
                    {
                        // Three fields, type, label and flag, all go to PReglement. Alias "r"
                        // gives "r.type_reg,r.libelle,r.flag".
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "type_reg, libelle, flag";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".type_reg," + alias[0].Trim() + ".libelle," + alias[0].Trim() + ".flag";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PReglement);
                    break;
                #endregion

                #region TypeTra
                case FormatHeaderType.TypeTra:
                    // alias.flag is rendered by PTypeTra, with a tooltip built from the TypeTra
                    // descriptions. OpTra reads the same column name.
                    if (__cansq)
                        BrowseColumn.ChampSQL = alias[0].Trim() + ".flag";

                    Column.FormatChamp = Listes.ColumnCasing.ProcString;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PTypeTra);

                    if (Column.InfoToolTip.Length != 0)
                        Column.InfoToolTip += "\n";
                    _GridTypeTra = EnumDescription.ReturnDescriptions(typeof(TypeTra));
                    foreach (string NumExp in _GridTypeTra)
                    {
                        Column.InfoToolTip += NumExp + "\n";
                    }

                    Column.Text = LoadPack.Translate("Type");
                    break;
                #endregion

                #region Vendeur
                case FormatHeaderType.Vendeur:
                    // Only alias[0] is passed to ChampSqlVendeur, whereas Magasin and Membre pass
                    // the whole array.
                    if (__cansq)
                        BrowseColumn.ChampSQL = ProcedureFormatage.ChampSqlVendeur(alias[0]);

                    // As with Magasin, every listed TypeVendeur sets ProcString casing, so the
                    // setting does not change the casing. PVendeur is assigned after the switch
                    // whatever the stored value.
                    switch ((Formats.TypeVendeur)Parametre.CurrentUser.Params.Comportement.TypeVendeur)
                    {
                        case Formats.TypeVendeur.Code: // code seul
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Acronyme: // acronyme
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Prenom_Nom: // prénom .a. nom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Nom_Prenom: // nom .a. prénom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Nom: // nom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Prenom: // prenom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Code_Prenom_Nom: // code prenom nom
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Code_Prenom_Nom_Acro: // code prenom nom acro
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                        case Formats.TypeVendeur.Code_Acronyme: // code aro
                            Column.FormatChamp = Listes.ColumnCasing.ProcString;
                            break;
                    }
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PVendeur);

                    Column.Text = LoadPack.Translate("Vendeurs");
                    break;
                #endregion

                // Appends the currency symbol to an amount the caller has already put in ChampSQL.
                // Example: "l.montant" with alias "d" becomes "l.montant, d.t_symbole". An empty
                // alias still appends ", t_symbole".
                case FormatHeaderType.AddSymboleMonnaies:
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL += ", t_symbole";
                        else if (alias[0][0] == '_')
                            BrowseColumn.ChampSQL += string.Format(", {0}.t_symbole", alias[0].Trim());
                        else BrowseColumn.ChampSQL += string.Format(", {0}.t_symbole", alias[0].Trim());
                    }

                    Column.FormatChamp = Listes.ColumnCasing.ProcMonnaies;
                    Column.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
                    break;

                // Numéro (entier) du document lié, lu dans "code_ent" sous l'alias.
                case FormatHeaderType.IntNoLiaison:
                    // There is no '_' test, so any non-empty alias gives alias.code_ent. The value
                    // is shown with Entier casing and no procStyle delegate.
                    if (__cansq)
                    {
                        if (alias[0].Length == 0)
                            BrowseColumn.ChampSQL = "code_ent";
                        else BrowseColumn.ChampSQL = alias[0].Trim() + ".code_ent";
                    }

                    Column.FormatChamp = Listes.ColumnCasing.Entier;
                    break;
            }
        }
        #endregion
        #region Méthodes Privées : de la classe et utilisées dans cette classe
        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayModele(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException if Comportement is raised with a sender that is
            // not a BColumnHeader. Visibility follows ULibModeles, and the header text is left as
            // it is.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.ULibModeles);

        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayRFS(object sender, EventArgs e)
        {
            // Sub-family visibility follows USous_Famille. Like the model and criterion handlers,
            // this one does not change the label.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.USous_Famille);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayCritere(object sender, EventArgs e)
        {
            // Criterion label visibility follows ULibCritere. The label stays as ForceFormat set
            // it.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.ULibCritere);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayTarificationA(object sender, EventArgs e)
        {
            // Tariff A visibility follows UTarificationA. The header text is not refreshed here.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UTarificationA);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayTarificationB(object sender, EventArgs e)
        {
            // Tariff B visibility follows UTarificationB, with the same behaviour as the tariff A
            // handler.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UTarificationB);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayTarificationC(object sender, EventArgs e)
        {
            // Tariff C visibility follows UTarificationC, with the same behaviour as the tariff A
            // handler.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UTarificationC);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayTarificationD(object sender, EventArgs e)
        {
            // Tariff D visibility follows UTarificationD, with the same behaviour as the tariff A
            // handler.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UTarificationD);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayTarificationE(object sender, EventArgs e)
        {
            // Tariff E visibility follows UTarificationE, with the same behaviour as the tariff A
            // handler.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UTarificationE);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayTarificationF(object sender, EventArgs e)
        {
            // Tariff F visibility follows UTarificationF, with the same behaviour as the tariff A
            // handler.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UTarificationF);
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplay(BColumnHeader b, TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation TypeUtilisation)
        {
            // Turns a stored usage setting into visibility. Only the three listed values act; any
            // other value cast from the user settings leaves NonVisible as it was.
            switch (TypeUtilisation)
            {
                // Jamais always hides the column, even if it was visible before.
                case TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation.Jamais: b.NonVisible = true; break;
                case TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation.SurDemande:
                    // SurDemande writes NonVisible only when it is true, so the setter is not
                    // called for a column that is already visible. In both cases the column ends
                    // up visible, as it does with Toujours.
                    if (b.NonVisible)
                        b.NonVisible = false;
                    break;
                case TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation.Toujours: b.NonVisible = false; break;
            }
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayCategorie1(object sender, EventArgs e)
        {
            // Unlike the tariff handlers, the category and level handlers also copy the user's
            // label into the header, so a renamed category shows up the next time Comportement is
            // raised.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UCategorie1);
            // Reads the label again when the event fires, instead of keeping the value taken in
            // ForceFormat.
            b.Text = CurrentUser.Params.Comportement.Categorie1;
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayCategorie2(object sender, EventArgs e)
        {
            // Category 2: visibility from UCategorie2, then the Categorie2 label.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UCategorie2);
            b.Text = CurrentUser.Params.Comportement.Categorie2;
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayCategorie3(object sender, EventArgs e)
        {
            // Category 3: visibility from UCategorie3, then the Categorie3 label.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UCategorie3);
            b.Text = CurrentUser.Params.Comportement.Categorie3;
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayCategorie4(object sender, EventArgs e)
        {
            // Category 4: visibility from UCategorie4, then the Categorie4 label.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UCategorie4);
            b.Text = CurrentUser.Params.Comportement.Categorie4;
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayNiveau1(object sender, EventArgs e)
        {
            // Level 1: visibility from UNiveau1, then the Niveau1 label, refreshed each time the
            // event fires.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UNiveau1);
            b.Text = CurrentUser.Params.Comportement.Niveau1;
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayNiveau2(object sender, EventArgs e)
        {
            // Level 2: visibility from UNiveau2, then the Niveau2 label.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UNiveau2);
            b.Text = CurrentUser.Params.Comportement.Niveau2;
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayNiveau3(object sender, EventArgs e)
        {
            // Level 3: visibility from UNiveau3, then the Niveau3 label.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UNiveau3);
            b.Text = CurrentUser.Params.Comportement.Niveau3;
        }

        /// <summary>
        /// Méthode interne.
        /// </summary>
        private static void PDisplayNiveau4(object sender, EventArgs e)
        {
            // Level 4: visibility from UNiveau4, then the Niveau4 label.
            BColumnHeader b = (BColumnHeader)sender;
            PDisplay(b, (TemplateObjet.ParamsControl.PreParamsComportement.TypeUtilisation)Parametre.CurrentUser.Params.Comportement.UNiveau4);
            b.Text = CurrentUser.Params.Comportement.Niveau4;
        }

        #endregion
    }
}
