/*
 * Builds a tree of list-view rows from the EDI analysis of a file. It then supplies tooltips,
 * display names and user edits for those rows, and rebuilds a second list that shows the CSV
 * export grid. Construction runs the engine's analysis, keeps the result in _Analyse and walks it
 * recursively: blocks, their sub-segments and elements, and nested blocks each get a row from
 * AddBranche. AddBranche stores the source structure object in an extra last cell, and every later
 * lookup reads it back from there. CalculListCSV needs that stored analysis and returns at once if
 * Construction has not run yet. Edits such as export toggles, new-line fields, column types and
 * ordering go to the engine first; then the CSV grid is recomputed and matching rows are restyled
 * by key.
 */
namespace Referencier.EDI
{
	///====================================================================================================
	///	<summary>
	///		Classe qui s'occupe de créer l'affichage de statique
    ///     <para>DateCreate : 15/04/2015</para>
	///	</summary>
	///====================================================================================================

    class ConstructionEDI
    {
        /// <summary>
        /// Progress object of the current Construction call. It may be null, and then no cancel
        /// check happens during the walk.
        /// </summary>
        private TemplateObjet.ProgressTraitment _ProgressTraitment = null;
        private mellaNia.NextGenEDI.NextGenEDI _NextGenEDI = null;

        /// <summary>
        /// Cell count per row: the caller's column count plus one hidden trailing cell, at index
        /// _TailleLigne - 1, that holds the structure object shown by the row.
        /// </summary>
        private int _TailleLigne = 0;
        /// <summary>
        /// Cell indices of the name column, the value/icon column and the info column in each tree
        /// row.
        /// </summary>
        private int _IndexPrincipal = 0;
        private int _IndexValue = 0;
        private int _IndexInfo = 0;
        /// <summary>
        /// Style codes written to Apparence cells. They are supplied by the caller and are only
        /// compared or copied here, never computed.
        /// </summary>
        private int _StyleImportant = 0;
        private int _StyleFacultatif = 0;
        private int _StyleErreur = 0;
        private int _StyleIconeVide = 0;
        private int _StyleIconeNonSelect = 0;
        private int _StyleIconeSelect = 0;
        private int _StyleNewLigneOFF = 0;
        private int _StyleNewLigneOn = 0;
        private int _StyleNewLigneRetourOn = 0;

        /// <summary>
        /// Result of the last analysis, kept so CalculListCSV can rebuild the CSV grid later
        /// without analysing the file again.
        /// </summary>
        private System.Collections.Generic.List<mellaNia.NextGenEDI.Structure.BloqueSegment> _Analyse = null;
        /// <summary>
        /// Remembered CSV column widths by position. It only grows, so positions beyond the current
        /// column count keep widths from earlier rebuilds.
        /// </summary>
        private System.Collections.Generic.List<int> _Taillec = new System.Collections.Generic.List<int>();

        public ConstructionEDI(mellaNia.NextGenEDI.NextGenEDI NextGenEDI,
                                    int TailleLigne, int IndexPrincipal, int IndexValue,
                                    int IndexInfo, int StyleImportant, int StyleFacultatif,
                                    int StyleErreur, int StyleIconeVide, int StyleIconeNonSelect,
                                    int StyleIconeSelect, int StyleNewLigneOFF, int StyleNewLigneOn,
                                    int StyleNewLigneRetourOn)
        {
            _NextGenEDI = NextGenEDI;

            // Example: TailleLigne 3 gives 4 cells per row, with cells 0 to 2 for visible data and
            // cell 3 for the structure object.
            _TailleLigne = TailleLigne + 1;
            _IndexPrincipal = IndexPrincipal;
            _IndexValue = IndexValue;
            _IndexInfo = IndexInfo;
            _StyleImportant = StyleImportant;
            _StyleFacultatif = StyleFacultatif;
            _StyleErreur = StyleErreur;
            _StyleIconeVide = StyleIconeVide;
            _StyleIconeNonSelect = StyleIconeNonSelect;
            _StyleIconeSelect = StyleIconeSelect;
            _StyleNewLigneOFF = StyleNewLigneOFF;
            _StyleNewLigneOn = StyleNewLigneOn;
            _StyleNewLigneRetourOn = StyleNewLigneRetourOn;
        }

        /// <summary>
        /// Each call returns a fresh collection and replaces _ProgressTraitment and _Analyse, so
        /// later tooltip, edit and CSV calls work on the most recent file.
        /// </summary>
        public Listes.BListViewItemCollection Construction(TemplateObjet.ProgressTraitment ProgressTraitment,
                                                            string FileName, bool SansSeg, bool SansSousSeg)
        {
            // Kept in a field so the recursive ConstructionSegment calls can check for
            // cancellation without passing it along.
            _ProgressTraitment = ProgressTraitment;

            Listes.BListViewItemCollection list = new Listes.BListViewItemCollection();
            _Analyse = _NextGenEDI.Analyse(ProgressTraitment, FileName, SansSeg, SansSousSeg, true);

            foreach (mellaNia.NextGenEDI.Structure.BloqueSegment bs in _Analyse)
            {
                // Top-level blocks get a null parent, making them roots of the tree.
                this.ConstructionSegment(bs, null, list);
            }

            return list;
        }

        private void ConstructionSegment(mellaNia.NextGenEDI.Structure.BloqueSegment BloqueSegment,
                                         Listes.BListViewItem ParentItem,
                                         Listes.BListViewItemCollection BListViewItemCollection)
        {
            // Checked once per block visited, so cancellation is noticed between blocks but not
            // while elements of a segment are being added.
            if (_ProgressTraitment != null) _ProgressTraitment.CancelCheck();
            // The row must exist before GetNom is called, because GetNom reads the structure
            // object back from the row's hidden last cell.
            Listes.BListViewItem item = this.AddBranche(BloqueSegment, ParentItem, BListViewItemCollection);
            item.data[_IndexPrincipal].donnee = BloqueSegment.Code + " - " + this.GetNom(item);

            // Segments are tested first and every other block kind takes the else branch. Both
            // kinds then recurse into their nested blocks at the end of the method.
            if (BloqueSegment is mellaNia.NextGenEDI.Structure.Segment)
            {
                mellaNia.NextGenEDI.Structure.Segment Segment = (mellaNia.NextGenEDI.Structure.Segment)BloqueSegment;

                //couleur
                if (Segment.Erreur)
                {
                    // An error wins over presence: an erroneous segment gets the error style even
                    // when FileExist is set.
                    item.data[_IndexPrincipal].Apparence = _StyleErreur;
                    item.CloseTree();
                }
                else if (Segment.FileExist)
                {
                    item.data[_IndexPrincipal].Apparence = _StyleImportant;
                }
                else
                {
                    // Segments not present in the file are shown in the optional style.
                    item.data[_IndexPrincipal].Apparence = _StyleFacultatif;
                    item.CloseTree();
                }

                //description
                item.data[_IndexInfo].donnee = LoadResources.LoadPack.StringFormat("Numéro de segment : {0}", Segment.OrdreEDI);

                //enfant
                foreach (mellaNia.NextGenEDI.Structure.CodeUtilise CodeUtilise in Segment.SousSegments)
                    this.ConstructionCodeUtilise(CodeUtilise, item, BListViewItemCollection);
            }
            else
            {
                // Default for a block row is the no-new-line style. It stays when the block has an
                // error, has a zero count, or when IsNewLigne returns a code outside 0 to 2.
                item.data[_IndexValue].Apparence = _StyleNewLigneOFF;

                if (BloqueSegment.Erreur)
                {
                    item.data[_IndexPrincipal].Apparence = _StyleErreur;
                    item.CloseTree();
                }
                else if (BloqueSegment.Cpt == 0)
                {
                    // A block with a zero count is absent from the file, so it is styled optional
                    // and its new-line field is not queried.
                    item.data[_IndexPrincipal].Apparence = _StyleFacultatif;
                    item.CloseTree();
                }
                else
                {
                    item.data[_IndexPrincipal].Apparence = _StyleImportant;
                    // Filled by IsNewLigne through ref. If it is left untouched, the value cell
                    // gets the empty string.
                    string value = "";

                    // The return code selects one of three new-line styles: 0 off, 1 on, 2
                    // return-on. CommentOnExporte cycles through the same three styles in this
                    // order.
                    switch (_NextGenEDI.IsNewLigne(BloqueSegment, ref value))
                    {
                        case 0: item.data[_IndexValue].Apparence = _StyleNewLigneOFF; break;
                        case 1: item.data[_IndexValue].Apparence = _StyleNewLigneOn; break;
                        case 2: item.data[_IndexValue].Apparence = _StyleNewLigneRetourOn; break;
                    }

                    item.data[_IndexValue].donnee = value;
                }
            }

            //enfant
            foreach (mellaNia.NextGenEDI.Structure.BloqueSegment bs in BloqueSegment.Segments)
                this.ConstructionSegment(bs, item, BListViewItemCollection);
        }

        private void ConstructionCodeUtilise(mellaNia.NextGenEDI.Structure.CodeUtilise CodeUtilise,
                                         Listes.BListViewItem ParentItem,
                                         Listes.BListViewItemCollection BListViewItemCollection)
        {
            // Only sub-segments and elements are rendered. Any other CodeUtilise kind produces no
            // row and is skipped silently.
            if (CodeUtilise is mellaNia.NextGenEDI.Structure.SousSegment)
                this.ConstructionSousSegment((mellaNia.NextGenEDI.Structure.SousSegment)CodeUtilise, ParentItem, BListViewItemCollection);

            else if (CodeUtilise is mellaNia.NextGenEDI.Structure.Element)
                this.ConstructionElement((mellaNia.NextGenEDI.Structure.Element)CodeUtilise, ParentItem, BListViewItemCollection);
        }

        private void ConstructionSousSegment(mellaNia.NextGenEDI.Structure.SousSegment SousSegment,
                                         Listes.BListViewItem ParentItem,
                                         Listes.BListViewItemCollection BListViewItemCollection)
        {
            // Sub-segment rows take their displayed name from GetNom, which returns the
            // sub-segment help description, and they hold their elements as children.
            Listes.BListViewItem item = this.AddBranche(SousSegment, ParentItem, BListViewItemCollection);
            item.data[_IndexPrincipal].donnee = SousSegment.Code + " - " + this.GetNom(item);

            //enfant
            foreach (mellaNia.NextGenEDI.Structure.Element Element in SousSegment.Elements)
                this.ConstructionElement(Element, item, BListViewItemCollection);
        }

        private void ConstructionElement(mellaNia.NextGenEDI.Structure.Element Element,
                                         Listes.BListViewItem ParentItem,
                                         Listes.BListViewItemCollection BListViewItemCollection)
        {
            // Elements are leaves: no rows are added under them.
            Listes.BListViewItem item = this.AddBranche(Element, ParentItem, BListViewItemCollection);
            item.data[_IndexPrincipal].donnee = Element.Code + " - " + this.GetNom(item);

            item.data[_IndexValue].donnee = Element.Valeur;

            // Only elements flagged Donnee get an export icon and a column-type text. The others
            // keep the empty-icon style set in AddBranche.
            if (Element.Donnee)
            {
                if (_NextGenEDI.IsExport(Element)) item.data[_IndexValue].Apparence = _StyleIconeSelect;
                else item.data[_IndexValue].Apparence = _StyleIconeNonSelect;

                string TypeColonne = _NextGenEDI.IsChampNewTypeColonne(Element);
                item.data[_IndexInfo].donnee = TypeColonne;
            }
        }

        /// <summary>
        /// Creates a row with _TailleLigne cells and attaches it under ParentItem, or as a root
        /// when ParentItem is null. It gives the value cell the empty-icon style as a default and
        /// stores SSSE in the hidden last cell; callers then overwrite style and text as needed.
        /// </summary>
        private Listes.BListViewItem AddBranche(object SSSE, Listes.BListViewItem ParentItem,
                                         Listes.BListViewItemCollection BListViewItemCollection)
        {
            Listes.BListViewItem item = new Listes.BListViewItem(_TailleLigne);
            BListViewItemCollection.AddTree(item, ParentItem);
            
            item.data[_IndexValue].Apparence = _StyleIconeVide;
            item.data[_TailleLigne - 1].donnee = SSSE;

            return item;
        }

        /// <summary>
        /// Builds the tooltip body for a row from its hidden structure object and returns the title
        /// through Titre. VTooltip marker constants are inserted in the text just before the parts
        /// they precede.
        /// </summary>
        public string ToolTip(Listes.BListViewItem Item, ref string Titre, int Colonne)
        {
            // Reset first so every return path, including unknown help and unknown object types,
            // hands back a defined title.
            Titre = "";
            object obj = Item.data[_TailleLigne - 1].donnee;

            // Segment must be tested before BloqueSegment. Segments are themselves BloqueSegment
            // objects, so the later test would also accept them and give the shorter block
            // tooltip.
            if (obj is mellaNia.NextGenEDI.Structure.Segment)
            {
                mellaNia.NextGenEDI.Structure.Segment Segment = (mellaNia.NextGenEDI.Structure.Segment)obj;
                mellaNia.NextGenEDI.Structure.AideSegment AideSegment = _NextGenEDI.RetourInfo(Segment);
                // Without help data the tooltip is only this fixed text, and Titre stays empty.
                if (AideSegment == null) return LoadResources.LoadPack.Translate("Segment inconnu");

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // The title shows code, EDI order, type, and occurrence count against maximum. For
                // example, a segment found 2 times with a maximum of 1 ends in "2/1".
                Titre = LoadResources.LoadPack.StringFormat("Segment {0} | {1} - {2} - {3}/{4}",
                                                  Segment.Code, Segment.OrdreEDI,
                                                  Segment.Type, Segment.Cpt, Segment.CptMax);

                //Erreur Enregistrement
                if (Segment.Erreur)
                {
                    // A recorded error replaces the missing-mandatory check, so these two messages
                    // never appear together.
                    builder.Append(MelnoBex.VTooltip.CoulorRed);
                    builder.Append(Segment.MessageErreur);
                    builder.Append("\n");
                }

                //Erreur Segment Obligatoire Absent
                else if (Segment.Type == mellaNia.NextGenEDI.NextGenEDI.Obligatoire && Segment.Cpt == 0)
                {
                    // A missing mandatory segment is flagged only when its enclosing blocks
                    // require it. Inside an absent block, its absence is not reported.
                    if (this.RechecheParentObligatoire(Item))
                    {
                        builder.Append(MelnoBex.VTooltip.CoulorRed);
                        builder.Append(LoadResources.LoadPack.Translate("Ce segment est obligatoire. L'importion ne fonctionnera pas sans"));
                        builder.Append("\n");
                    }
                }

                //Erreur Trop de Segment
                if (Segment.Cpt > Segment.CptMax)
                {
                    // This check is independent of the two above, so it can follow an error line.
                    // For example, Cpt 3 with CptMax 1 adds this note.
                    builder.Append(MelnoBex.VTooltip.CoulorBlue);
                    builder.Append(LoadResources.LoadPack.Translate("Il existe trop de segment de ce type dans le fichier mais ce n'est pas un problème pour le programme"));
                    builder.Append("\n");
                }

                // The help name, followed by the italic-marked description, always closes the
                // segment text.
                builder.Append(AideSegment.Nom);
                builder.Append("\n");
                builder.Append(MelnoBex.VTooltip.Italique);
                builder.Append(AideSegment.Description);

                return builder.ToString();
            }

            else if (obj is mellaNia.NextGenEDI.Structure.BloqueSegment)
            {
                mellaNia.NextGenEDI.Structure.BloqueSegment Segment = (mellaNia.NextGenEDI.Structure.BloqueSegment)obj;
                mellaNia.NextGenEDI.Structure.AideBloqueSegment AideSegment = _NextGenEDI.RetourInfo((mellaNia.NextGenEDI.Structure.BloqueSegment)obj);
                if (AideSegment == null) return LoadResources.LoadPack.Translate("Bloque Segment inconnu");

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // The block title uses the help code rather than the block's own code, followed by
                // type and count against maximum. The body is only the help name.
                Titre = LoadResources.LoadPack.StringFormat("Bloque Segment {0} | {1} - {2}/{3}",
                                                  AideSegment.Code, Segment.Type,
                                                  Segment.Cpt, Segment.CptMax);
                builder.Append(AideSegment.Nom);

                return builder.ToString();
            }

            else if (obj is mellaNia.NextGenEDI.Structure.SousSegment)
            {
                mellaNia.NextGenEDI.Structure.SousSegment SousSegment = (mellaNia.NextGenEDI.Structure.SousSegment)obj;
                mellaNia.NextGenEDI.Structure.AideSousSegment AideSegment = _NextGenEDI.RetourInfo(SousSegment);
                if (AideSegment == null) return LoadResources.LoadPack.Translate("Sous-Segment inconnu");

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // Sub-segment tooltips carry only code and type in the title and the italic help
                // description in the body.
                Titre = LoadResources.LoadPack.StringFormat("Sous-Segment {0} | {1}",AideSegment.Code, SousSegment.Type);
                builder.Append(MelnoBex.VTooltip.Italique);
                builder.Append(AideSegment.Description);

                return builder.ToString();
            }

            else if (obj is mellaNia.NextGenEDI.Structure.Element)
            {
                mellaNia.NextGenEDI.Structure.Element Element = (mellaNia.NextGenEDI.Structure.Element)obj;
                mellaNia.NextGenEDI.Structure.AideElement AideElement = _NextGenEDI.RetourInfo(Element);

                // With no element help, the options help supplies code, name and description. With
                // neither kind of help, a fixed unknown text is returned.
                if (AideElement == null)
                {
                    mellaNia.NextGenEDI.Structure.Options AideElementOptions = _NextGenEDI.RetourInfoOptions(Element);
                    if (AideElementOptions == null) return LoadResources.LoadPack.Translate("Elément inconnu");

                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    Titre = LoadResources.LoadPack.StringFormat("Elément {0} | {1} - {2}", AideElementOptions.Code,
                                                      Element.Type, Element.Format);
                    builder.Append(AideElementOptions.Nom);  
                    builder.Append("\n");
                    builder.Append(MelnoBex.VTooltip.Italique);
                    builder.Append(AideElementOptions.Description);
                   
                    // Appends the list of permitted codes with the current value highlighted; see
                    // Informations.
                    Informations(builder, Element, AideElementOptions);

                    return builder.ToString();
                }
                else
                {
                    // With element help, the body is its description, and the code list is
                    // appended only when options help also exists.
                    System.Text.StringBuilder builder = new System.Text.StringBuilder();
                    Titre = LoadResources.LoadPack.StringFormat("Elément {0} | {1} - {2}", AideElement.Code,
                                                      Element.Type, Element.Format);
                    builder.Append(MelnoBex.VTooltip.Italique);
                    builder.Append(AideElement.Description);

                    mellaNia.NextGenEDI.Structure.Options AideElementOptions = _NextGenEDI.RetourInfoOptions(Element);
                    if (AideElementOptions != null)
                    {
                        Informations(builder, Element, AideElementOptions);
                    }

                    return builder.ToString();
                }
            }

            // Objects of any other type give an empty tooltip with an empty title.
            return "";
        }

        //Recheche pour les segments
        private bool RechecheParentObligatoire(Listes.BListViewItem Item)
        {
            // Walks up the ancestors of Item and decides on the first one that settles it. A block
            // ancestor with zero count gives false, a present mandatory block gives true, and
            // present optional blocks are passed over. A non-block ancestor gives false, and
            // reaching the root gives true. Example: an optional parent with Cpt 2 under a
            // mandatory grandparent with Cpt 1 returns true; a top-level segment returns true at
            // once.
            while (Item.Node != null)
            {
                Item = Item.Node;
                object obj = Item.data[_TailleLigne - 1].donnee;

                if (obj is mellaNia.NextGenEDI.Structure.BloqueSegment)
                {
                    mellaNia.NextGenEDI.Structure.BloqueSegment Segment = (mellaNia.NextGenEDI.Structure.BloqueSegment)obj;
                    if (Segment.Cpt == 0) return false;
                    if (Segment.Cpt > 0 && Segment.Type == mellaNia.NextGenEDI.NextGenEDI.Obligatoire) return true;
                }
                else return false;
            }

            return true;
        }

        private void Informations(System.Text.StringBuilder Tip,
           mellaNia.NextGenEDI.Structure.Element Element, mellaNia.NextGenEDI.Structure.Options Options)
        {
            // i counts entries written and always equals f. It is only used so the header is
            // written once, before the first code.
            int i = 0;
            bool CodeTrouve = false;
            string key;
            // The codes allowed for this element. When the array is empty, the loop writes
            // nothing, not even the header.
            string[] liste = Element.OptionDisponible();

            for (int f = 0; f < liste.Length; f++)
            {
                key = liste[f];

                // Each entry starts on a new line, so the list follows the description already
                // appended by ToolTip.
                Tip.Append("\n");
                if (i == 0)
                {
                    Tip.Append(MelnoBex.VTooltip.Gras);
                    Tip.Append(LoadResources.LoadPack.Translate("Valeurs possibles :\n"));
                }

                if (Options.DicElements.ContainsKey(key))
                {
                    // The current value is marked with the blue marker on its name line and again
                    // on its description line.
                    if (key == Element.Valeur)
                    {
                        Tip.Append(MelnoBex.VTooltip.CoulorBlue);
                        // Records that the current value was in the allowed list, so it is not
                        // repeated after the loop.
                        CodeTrouve = true;
                    }
                    string L = string.Format("{0} - ",key);
                    Tip.AppendFormat(L);

                    Tip.Append(Options.DicElements[key].Nom);

                    if (Options.DicElements[key].Description != "")
                    {
                        Tip.Append("\n");

                        if (key == Element.Valeur)
                        {
                            Tip.Append(MelnoBex.VTooltip.CoulorBlue);
                        }
                        Tip.Append(MelnoBex.VTooltip.Italique);
                        // " ".PadLeft(5) yields five spaces, indenting the description under its
                        // code.
                        Tip.Append(" ".PadLeft(5));
                        Tip.Append(Options.DicElements[key].Description);
                    }
                }
                else
                {
                    // Allowed codes that are missing from the options dictionary are still listed,
                    // marked as unknown.
                    Tip.AppendFormat("{0} - {1}",key,LoadResources.LoadPack.Translate("Code inconnu"));
                }
                i++;
            }

            // A non-blank current value that is not among the allowed codes is appended in red at
            // the end, with its name and description if the dictionary knows it, otherwise marked
            // unknown. Example: allowed A and B with value C gives lines for A and B, then a red
            // line for C.
            if (!CodeTrouve && Element.Valeur.Trim() != "")
            {
                Tip.Append("\n");

                if (Options.DicElements.ContainsKey(Element.Valeur))
                {
                    Tip.Append(MelnoBex.VTooltip.CoulorRed);
                    key = string.Format("{0} - ", Element.Valeur);
                    Tip.AppendFormat(key);
                    Tip.Append(Options.DicElements[Element.Valeur].Nom);

                    if (Options.DicElements[Element.Valeur].Description != "")
                    {
                        Tip.Append("\n");
                        Tip.Append(MelnoBex.VTooltip.CoulorRed);
                        Tip.Append(MelnoBex.VTooltip.Italique);
                        Tip.Append(" ".PadLeft(5));
                        Tip.Append(Options.DicElements[Element.Valeur].Description);
                    }
                }
                else
                {
                    Tip.Append(MelnoBex.VTooltip.CoulorRed);
                    Tip.AppendFormat("{0} - {1}", Element.Valeur, LoadResources.LoadPack.Translate("Code inconnu"));
                }
            }
        }

        /// <summary>
        /// Returns the display name of a row from its hidden structure object, testing Segment
        /// before BloqueSegment. Segments and blocks use the help name, sub-segments and elements
        /// with help use the help description, and elements without help use the options name.
        /// Missing help gives a translated unknown text.
        /// </summary>
        public string GetNom(Listes.BListViewItem Item)
        {
            object obj = Item.data[_TailleLigne - 1].donnee;

            if (obj is mellaNia.NextGenEDI.Structure.Segment)
            {
                mellaNia.NextGenEDI.Structure.AideSegment AideSegment = _NextGenEDI.RetourInfo((mellaNia.NextGenEDI.Structure.Segment)obj);
                if (AideSegment == null) return LoadResources.LoadPack.Translate("Segment inconnu");

                return AideSegment.Nom;
            }

            else if (obj is mellaNia.NextGenEDI.Structure.BloqueSegment)
            {
                mellaNia.NextGenEDI.Structure.AideBloqueSegment AideSegment = _NextGenEDI.RetourInfo((mellaNia.NextGenEDI.Structure.BloqueSegment)obj);
                if (AideSegment == null) return LoadResources.LoadPack.Translate("Bloque Segment inconnu");

                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                return AideSegment.Nom;
            }

            else if (obj is mellaNia.NextGenEDI.Structure.SousSegment)
            {
                mellaNia.NextGenEDI.Structure.AideSousSegment AideSegment = _NextGenEDI.RetourInfo((mellaNia.NextGenEDI.Structure.SousSegment)obj);
                if (AideSegment == null) return LoadResources.LoadPack.Translate("Sous-Segment inconnu");

                return AideSegment.Description;
            }

            else if (obj is mellaNia.NextGenEDI.Structure.Element)
            {
                mellaNia.NextGenEDI.Structure.AideElement AideElement = _NextGenEDI.RetourInfo((mellaNia.NextGenEDI.Structure.Element)obj);

                if (AideElement == null)
                {
                    mellaNia.NextGenEDI.Structure.Options AideElementOptions = _NextGenEDI.RetourInfoOptions((mellaNia.NextGenEDI.Structure.Element)obj);
                    if (AideElementOptions == null) return LoadResources.LoadPack.Translate("Elément inconnu");

                    return AideElementOptions.Nom;
                }
                else
                {
                    return AideElement.Description;
                }
            }

            // Objects of any other type get an empty name.
            return "";
        }

        /// <summary>
        /// Rebuilds the CSV preview in this order: export lines from the stored analysis, position
        /// columns, order labels published to BrowseOrdre, one header row per order group, then one
        /// row per export line. ReCalculOrdre decides whether BrowseOrdre regenerates its list.
        /// </summary>
        public void CalculListCSV(Listes.BListView ListView, BrowseOrdre BrowseOrdre, bool ReCalculOrdre)
        {
            // Nothing is shown before Construction has stored an analysis.
            if (_Analyse == null) return;

            try
            {
                // Lines are computed before the list is touched, so an exception here leaves the
                // current display as it is and is only logged.
                System.Collections.Generic.List<string[]> lignes = this.CalculCSV(_Analyse);

                // With no lines, the grid is emptied entirely, columns included, and BrowseOrdre
                // keeps its previous list.
                if (lignes.Count == 0)
                {
                    ListView.BeginUpdate();
                    try
                    {
                        ListView.Columns.Clear();
                        ListView.Items.Clear();
                    }
                    finally
                    {
                        ListView.EndUpdate();
                    }

                    return;
                }

                ListView.BeginUpdate();
                try
                {
                    //Memorisation des taille precedente
                    for (int f = 0; f < ListView.Columns.Count; f++)
                    {
                        // Example: columns of widths 90, 120 and 60 are saved to positions 0 to 2
                        // before clearing, then reapplied below to the same positions.
                        if (!(_Taillec.Count > f)) _Taillec.Add(0);
                        _Taillec[f] = ListView.Columns[f].Width;
                    }

                    ListView.Columns.Clear();
                    ListView.Items.Clear();
                    int i = 0;

                    //Creation des colonnes
                    for (; i < _NextGenEDI.GetCountExport(); i++)
                    {
                        Listes.BColumnHeader colonne = new Listes.BColumnHeader();
                        colonne.Tag = null;
                        colonne.Width = 90;
                        colonne.Text = LoadResources.LoadPack.StringFormat("Position : {0}",i+1);
                        colonne.FormatChamp = Listes.ColumnCasing.Normal;

                        ListView.Columns.Add(colonne);
                        // A column keeps the width 90 only when no width was ever saved for its
                        // position.
                        if (_Taillec.Count > i) ListView.Columns[i].Width = _Taillec[i];
                    }

                    //Ordre Pre conf : Header
                    System.Collections.Generic.List<string[]> ListeOrdre = new System.Collections.Generic.List<string[]>();
                    
                    string Chaine;
                    mellaNia.NextGenEDI.NextGenEDI.TagOptions To;
                    string TextCode;
                    string TextDesc;

                    // Builds [label, key] pairs in the original order. Keys without tag options
                    // are skipped and get no pair.
                    foreach (string Cle in _NextGenEDI.GetEnumerableOrdreOriginal())
                    {
                        Chaine = Cle;
                        To = _NextGenEDI.GetTagOptions(Chaine);
                        if (To == null) continue;

                        // Each piece added by _FormatNomElement starts with " - ". The Donnee
                        // piece comes first when its code is non-empty, then one piece per info
                        // tag.
                        TextCode = ""; TextDesc = "";
                        if (To.Donnee.Code != "")
                        {
                            this._FormatNomElement(To.Donnee, ref TextCode, ref TextDesc, true);
                        }

                        foreach (mellaNia.NextGenEDI.NextGenEDI.TagOptions.Infos Infos in To.InfoTags)
                        {
                            this._FormatNomElement(Infos, ref TextCode, ref TextDesc, false);
                        }

                        // Drops the leading " -" of the first separator. Example: pieces C1 and V
                        // give " - C1 - V", which becomes " C1 - V"; the outer Trim then removes
                        // the remaining leading space.
                        if (TextCode.Length > 2) TextCode = TextCode.Substring(2);
                        if (TextDesc.Length > 2) TextDesc = TextDesc.Substring(2);

                        string[] formatter = new string[2];
                        formatter[0] = string.Format("{0} : {1}", TextCode, TextDesc).Trim();
                        formatter[1] = Chaine;

                        ListeOrdre.Add(formatter);
                    }

                    // BrowseOrdre receives the new pairs on every rebuild but regenerates its list
                    // only when asked, which SerOrdre does not do.
                    BrowseOrdre.Liste = ListeOrdre;
                    if (ReCalculOrdre)
                    {
                        BrowseOrdre.GeneListeNonThread();
                    }

                    //Ordre Pre conf : Sous-Header en fonction de la pre conf
                    foreach (System.Collections.Generic.List<string> Header in _NextGenEDI.GetEnumerableOrdre())
                    {
                        Listes.BListViewItem item = new Listes.BListViewItem(_NextGenEDI.GetCountExport());
                        ListView.Items.Add(item);

                        foreach (string Cle in Header)
                        {
                            Chaine = Cle;
                            To = _NextGenEDI.GetTagOptions(Chaine);
                            if (To == null) continue;

                            TextCode = ""; TextDesc = "";
                            if (To.Donnee.Code != "")
                            {
                                this._FormatNomElement(To.Donnee, ref TextCode, ref TextDesc, true);
                            }

                            foreach (mellaNia.NextGenEDI.NextGenEDI.TagOptions.Infos Infos in To.InfoTags)
                            {
                                this._FormatNomElement(Infos, ref TextCode, ref TextDesc, false);
                            }

                            if (TextCode.Length > 2) TextCode = TextCode.Substring(2);
                            if (TextDesc.Length > 2) TextDesc = TextDesc.Substring(2);

                            // Keys with the same SousOrdre in a group overwrite each other, and
                            // the last one wins.
                            item.data[To.SousOrdre].donnee = string.Format("{0} : {1}", TextCode, TextDesc).Trim();
                            item.data[To.SousOrdre].Apparence = 1;
                        }

                        // A header row with nothing at position 0 gets a generic row-tag label
                        // there, so its first cell is never empty.
                        if (item.data.Length > 0 && item.data[0].donnee == null)
                        {
                            item.data[0].donnee = LoadResources.LoadPack.Translate("Tag de lignes");
                            item.data[0].Apparence = 1;
                        }
                    }

                    //Affichage des datas
                    foreach (string[] ligne in lignes)
                    {
                        // Data rows come after all header rows, one per export line, with values
                        // copied by position.
                        Listes.BListViewItem item = new Listes.BListViewItem(_NextGenEDI.GetCountExport());
                        ListView.Items.Add(item);

                        i = 0;
                        for (; i < ligne.Length; i++)
                        {
                            item.data[i].donnee = ligne[i];
                        }
                    }
                }
                finally
                {
                    ListView.EndUpdate();
                }
            }
            catch (System.Exception ex)
            {
                // Any exception during the rebuild is logged and swallowed. EndUpdate has already
                // run through the finally block, and the grid may be left partly rebuilt.
                logger.RensarenLogs.logs.AddError(ex);
            }
        }

        /// <summary>
        /// Appends one piece, each prefixed with " - ", to both the code text and the description
        /// text. Forced pieces, and codes without options, show the element code with its
        /// description. Otherwise the info value is shown with its option name, or with an
        /// unknown-field message when the value is not in the options dictionary.
        /// </summary>
        private void _FormatNomElement(mellaNia.NextGenEDI.NextGenEDI.TagOptions.Infos Infos, ref string TextCode, ref string TextDesc, bool ForceDesc)
        {
            TextCode += " - ";
            TextDesc += " - ";

            mellaNia.NextGenEDI.Structure.Options Options = _NextGenEDI.RetourInfoOptions(Infos.Code);

            if (Options == null || ForceDesc)
            {
                TextCode += Infos.Code;
                mellaNia.NextGenEDI.Structure.AideElement AideElement = _NextGenEDI.RetourInfoElement(Infos.Code);
                if (AideElement == null)
                {
                    TextDesc += LoadResources.LoadPack.StringFormat("Elément {0} inconnu", Infos.Code);
                }
                else TextDesc += AideElement.Description;
            }
            else if (!Options.DicElements.ContainsKey(Infos.Valeur))
            {
                TextCode += Infos.Valeur;
                // In this message the element code fills {0}, the value fills {1} and the options
                // name fills {2}.
                TextDesc += LoadResources.LoadPack.StringFormat("Le champs {1} de l'élement {0} {2} est inconnu", Infos.Code, Infos.Valeur, Options.Nom);
            }
            else
            {
                TextCode += Infos.Valeur;
                TextDesc += Options.DicElements[Infos.Valeur].Nom;
            }
        }

        /// <summary>
        /// Passes straight to the engine. CalculListCSV calls it with the analysis stored by
        /// Construction.
        /// </summary>
        public System.Collections.Generic.List<string[]> CalculCSV(System.Collections.Generic.List<mellaNia.NextGenEDI.Structure.BloqueSegment> ListeAnalyse)
        {
            return _NextGenEDI.CalculCSV(ListeAnalyse);
        }

        /// <summary>
        /// Applies a toggle on a row to the engine. Elements toggle their export and other blocks
        /// toggle their new-line field. Segment is tested before BloqueSegment because the
        /// BloqueSegment test would also match a segment.
        /// </summary>
        public void AddRemove(Listes.BListViewItem Item)
        {
            object obj = Item.data[_TailleLigne - 1].donnee;

            if (obj is mellaNia.NextGenEDI.Structure.Element)
            {
                mellaNia.NextGenEDI.Structure.Element Element = (mellaNia.NextGenEDI.Structure.Element)Item.data[_TailleLigne - 1].donnee;
                _NextGenEDI.AddRemoveDonnee(Element);
            }

            else if (obj is mellaNia.NextGenEDI.Structure.Segment)
            {
                return; // Pas de saisie valeur et pas de nouvelle ligne et pas sous segment !!
            }

            else if (obj is mellaNia.NextGenEDI.Structure.BloqueSegment)
            {
                mellaNia.NextGenEDI.Structure.BloqueSegment Segment = (mellaNia.NextGenEDI.Structure.BloqueSegment)Item.data[_TailleLigne - 1].donnee;
                // The value cell supplies the field name for the new-line toggle.
                _NextGenEDI.AddRemoveNewLigne(Segment, (string)Item.data[_IndexValue].donnee);
            }
        }

        /// <summary>
        /// Applies field text typed on a row. Elements set a new column type, the BGM segment sets
        /// the default new-line field, and other blocks set their own new-line field. After the
        /// engine change, the CSV grid is rebuilt and rows with the same short key show the new
        /// text.
        /// </summary>
        public void SetChampNewLigne(Listes.BListViewItem Item, string Champ, Listes.BListView ListViewDonnee, Listes.BListView ListView, BrowseOrdre BrowseOrdre)
        {
            // Null becomes the empty string, so ToUpper and the engine calls always receive a
            // string.
            if (Champ == null) Champ = "";
            object obj = Item.data[_TailleLigne - 1].donnee;

            if (obj is mellaNia.NextGenEDI.Structure.Element)
            {
                mellaNia.NextGenEDI.Structure.Element Element = (mellaNia.NextGenEDI.Structure.Element)Item.data[_TailleLigne - 1].donnee;
                // The returned flag decides whether the info cell of matching rows gets the error
                // style or style 0.
                bool Erreur = _NextGenEDI.SetChampNewTypeColonne(Element, Champ);

                this.CalculListCSV(ListView, BrowseOrdre, true);  //important de le recalcule apres le SetChampNewTypeColonne

                string Key = Element.GetKeyShort();
                foreach (Listes.BListViewItem ligne in ListViewDonnee.Items)
                {
                    object obj2 = ligne.data[_TailleLigne - 1].donnee;
                    // Rows are matched by short key, so every row whose structure shares that key
                    // is updated, not only the edited one.
                    if (obj2 is mellaNia.NextGenEDI.Structure.IBloque)
                        if ((obj2 as mellaNia.NextGenEDI.Structure.IBloque).GetKeyShort() == Key)
                        {
                            // The info text is stored upper-cased, and the export icon is reset to
                            // not selected.
                            ligne.data[_IndexInfo].donnee = Champ.ToUpper();
                            ligne.data[_IndexValue].Apparence = _StyleIconeNonSelect;
                            if (Erreur) ligne.data[_IndexInfo].Apparence = _StyleErreur;
                            else ligne.data[_IndexInfo].Apparence = 0;
                        }
                }
            }

            else if (obj is mellaNia.NextGenEDI.Structure.Segment)
            {
                // Only the segment whose code equals SegmentBGM takes a field; any other segment
                // ignores the input.
                if ((obj as mellaNia.NextGenEDI.Structure.Segment).Code == mellaNia.NextGenEDI.NextGenEDI.SegmentBGM)
                {
                    _NextGenEDI.SetChampNewLigneDefaut(Champ);
                    this.CalculListCSV(ListView, BrowseOrdre, true);
                    ListView.Invalidate();
                }
            }

            else if (obj is mellaNia.NextGenEDI.Structure.BloqueSegment)
            {
                mellaNia.NextGenEDI.Structure.BloqueSegment Segment = (mellaNia.NextGenEDI.Structure.BloqueSegment)Item.data[_TailleLigne - 1].donnee;
                _NextGenEDI.SetChampNewLigne(Segment, Champ);

                this.CalculListCSV(ListView, BrowseOrdre, true);

                string Key = Segment.GetKeyShort();
                foreach (Listes.BListViewItem ligne in ListViewDonnee.Items)
                {
                    object obj2 = ligne.data[_TailleLigne - 1].donnee;
                    if (obj2 is mellaNia.NextGenEDI.Structure.IBloque)
                        if ((obj2 as mellaNia.NextGenEDI.Structure.IBloque).GetKeyShort() == Key)
                            ligne.data[_IndexValue].donnee = Champ;
                }

                ListView.Invalidate();
            }
        }
        
        /// <summary>
        /// Handles a click in the value column. When the previously selected column equals
        /// PosIndex, the selected row's style is cycled and the change goes to the engine through
        /// AddRemove. The CSV grid is then rebuilt, and every row with the same long key receives
        /// the new style.
        /// </summary>
        public void CommentOnExporte(Listes.BListView ListViewDonnee, Listes.BListView ListView, BrowseOrdre BrowseOrdre, int PosIndex)
        {
            if (ListViewDonnee.PreColSelect == PosIndex)
            {
                ListViewDonnee.AnnuleSaisie();
                Listes.BListViewItem item = ListViewDonnee.Items[ListViewDonnee.PreSelect];

                // Rows whose value style is 4 are left unchanged.
                if (item.data[_IndexValue].Apparence == 4) return;

                mellaNia.NextGenEDI.Structure.IBloque IBloque = item.data[_TailleLigne - 1].donnee as mellaNia.NextGenEDI.Structure.IBloque;
                string Key = IBloque.GetKeyLong();

                int Style = item.data[_IndexValue].Apparence;
                // Icon not-selected and selected swap with each other. New-line off goes to on, on
                // goes to return-on, and return-on or any other style goes to off. Example: a row
                // in _StyleNewLigneOn becomes _StyleNewLigneRetourOn.
                Style = Style == _StyleIconeNonSelect || Style == _StyleIconeSelect ? Style == _StyleIconeNonSelect ? _StyleIconeSelect : _StyleIconeNonSelect :
                                    Style == _StyleNewLigneOFF ? _StyleNewLigneOn : Style == _StyleNewLigneOn ? _StyleNewLigneRetourOn : _StyleNewLigneOFF;

                item.data[_IndexValue].Apparence = Style;
                // The style is written before AddRemove, and the long key is read again after it;
                // that later value is the one used to match rows.
                this.AddRemove(item);
                Key = IBloque.GetKeyLong();

                this.CalculListCSV(ListView, BrowseOrdre, true);
                object obj;
                foreach (Listes.BListViewItem ligne in ListViewDonnee.Items)
                {
                    obj = ligne.data[_TailleLigne - 1].donnee;
                    if (obj is mellaNia.NextGenEDI.Structure.IBloque)
                        if ((obj as mellaNia.NextGenEDI.Structure.IBloque).GetKeyLong() == Key)
                            ligne.data[_IndexValue].Apparence = Style;
                }

                ListViewDonnee.Invalidate();
            }
        }

        /// <summary>
        /// Passes Cle and Index to the engine's SerOrdre, then rebuilds the grid with ReCalculOrdre
        /// false. BrowseOrdre therefore receives the new label pairs without regenerating its list.
        /// </summary>
        public void SerOrdre(Listes.BListView ListView, BrowseOrdre BrowseOrdre, string Cle, int Index)
        {
            _NextGenEDI.SerOrdre(Cle, Index);
            this.CalculListCSV(ListView, BrowseOrdre, false);
        }

    }
}
