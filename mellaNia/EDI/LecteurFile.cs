/*
 * Reads an import file into field values for a caller-supplied callback and, for EDIFACT D96A
 * interchanges, checks the envelope before turning segments into rows. LecteurFile holds the
 * shared import options, log access and error counter: ReturnLecteurEDI picks a concrete reader
 * from the NormeEDI option, and Run resets the counter, calls the subclass's Traitement and
 * returns how many errors MessageErr recorded. EanComD96A_Ligne parses the file with NextGenEDI
 * and validates UNB/UNG/UNH nesting, references and segment counts. It drops messages of other
 * types and writes each resulting row as quoted semicolon-separated text. It can append a
 * remembered header row, fills the InfoChamps through _ExtactionChamps, and then invokes the
 * callback. AvSplit is the quote-aware splitter that _ExtactionChamps relies on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionBase;
using RepGestionBase.Utilitaire;
using logger;
using TemplateObjet;
using DalvaFen;
using GestionBase;
using LoadResources;
using NetworkLayer;
using mellaNia.Common;
using mellaNia.Utilitaire;
using mellaNia.NextGenEDI.Structure;


namespace mellaNia.EDI
{

    /// <summary>
    /// Base for file readers: subclasses implement Traitement, and callers go through Run so the
    /// error counter is reset before each pass and returned after it.
    /// </summary>
    public abstract class LecteurFile
    {
        /// <summary>
        /// Callback invoked once per accepted line, after the InfoChamps have been filled from that
        /// line; it receives the progress source and the line text.
        /// </summary>
        public delegate void TraitmentEntete(ProgressTraitment Source, string Ligne);

        /// <summary>
        /// Does the whole read of _NameFile; Run calls it between resetting and returning
        /// _CptError, so it reports errors through MessageErr rather than a return value.
        /// </summary>
        protected abstract void Traitement(ProgressTraitment Source);

        /// <summary>
        /// Import options keyed by OptionImportion (encoding, separator, header, skip count, and so
        /// on) plus the InfoChamps list that _ExtactionChamps fills in place.
        /// </summary>
        protected InfoImportation _InfoImportation = null;
        protected string _NameFile = "";
        /// <summary>
        /// Per-line callback supplied by the caller; it is invoked without a null check, so a
        /// reader that reaches a data line needs it set.
        /// </summary>
        protected TraitmentEntete _TraitmentEntete = null;
        /// <summary>
        /// Source of the LogWriter used for every message this reader writes.
        /// </summary>
        protected IExtracteur _IExtracteur = null;
        /// <summary>
        /// Import type; EanComD96A_Ligne passes it to TagEdi.Return to get the list of accepted
        /// message types.
        /// </summary>
        protected TImp _TypeImport = TImp.Aucun;
        /// <summary>
        /// Count of MessageErr calls since the last Run; MessageWarning leaves it unchanged.
        /// </summary>
        protected int _CptError = 0;

        public LecteurFile(string NameFile,
            InfoImportation InfoImportation,
            TraitmentEntete TraitmentEntete,
            IExtracteur IExtracteur,
            TImp TypeImport)
        {
            _NameFile = NameFile;
            _InfoImportation = InfoImportation;
            _TraitmentEntete = TraitmentEntete;
            _IExtracteur = IExtracteur;
            _TypeImport = TypeImport;
        }

        /// <summary>
        /// Returns only the errors counted during this call, because the counter is zeroed first;
        /// anything Traitement throws propagates to the caller.
        /// </summary>
        public virtual int Run(ProgressTraitment Source)
        {
            _CptError = 0;
            Traitement(Source);
            return _CptError;
        }


        /// <summary>
        /// Maps the Encoding option to a framework Encoding; readers call it before parsing so the
        /// file is decoded as configured. An enum value outside the seven listed cases throws, with
        /// the enum name as the message argument.
        /// </summary>
        protected Encoding _Encoding()
        {
            InfoParam TmpInfoParam = _InfoImportation[OptionImportion.Encoding];
            TEncoding TmpEncoding = (TEncoding)TmpInfoParam.Donnee;

            switch (TmpEncoding)
            {
                case TEncoding.Default:
                    return Encoding.Default;
                case TEncoding.ASCII:
                    return Encoding.ASCII;
                case TEncoding.BigEndianUnicode:
                    return Encoding.BigEndianUnicode;
                case TEncoding.Unicode:
                    return Encoding.Unicode;
                case TEncoding.UTF32:
                    return Encoding.UTF32;
                case TEncoding.UTF7:
                    return Encoding.UTF7;
                case TEncoding.UTF8:
                    return Encoding.UTF8;
                default:
                    throw new UEG_Exception(16777316, new object[]{TmpEncoding.ToString()});
            }
        }

        /// <summary>
        /// Logs at Warning level like MessageWarning; the only difference is that this one adds to
        /// the count Run returns.
        /// </summary>
        protected void MessageErr(string Msg)
        {
            _CptError++;
            _IExtracteur.LogWriter.Add(Msg, Typeligne.Warning);
        }
        protected void MessageWarning(string Msg)
        {
            _IExtracteur.LogWriter.Add(Msg, Typeligne.Warning);
        }
        /// <summary>
        /// Factory choosing the reader class from the NormeEDI option. If reading or casting that
        /// option throws, the plain LecteurNormal reader is used instead, so a configuration
        /// without the option still imports. A norm value with no case here throws.
        /// </summary>
        public static LecteurFile ReturnLecteurEDI(
            string NameFile,
            InfoImportation InfoImportation,
            TraitmentEntete TraitmentEntete,
            IExtracteur IExtracteur,
            TImp TypeImport)
        {

            NormeEDI TmpNormeEDI;
            try
            {
                TmpNormeEDI = (NormeEDI)InfoImportation[OptionImportion.NormeEDI].Donnee;
            }
            catch
            {
                TmpNormeEDI = NormeEDI.Aucune;
            }

            switch (TmpNormeEDI)
            {
                case NormeEDI.Aucune:
                    return new LecteurNormal(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                case NormeEDI.Eancom_D96A:
                    return new EanComD96A(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                case NormeEDI.Eancom_D96A_Ligne:
                    return new EanComD96A_Ligne(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport);
                default:
                    throw new UEG_Exception(16777335, new object[0]);
            }
        }

        /// <summary>
        /// Fills every InfoChamp's Champ from one line. Colonne is a 1-based column and Debut/Fin a
        /// 1-based inclusive character range. Each Champ is reset to empty first, so a field with
        /// no matching column or range ends up empty rather than keeping the previous line's value.
        /// </summary>
        protected void _ExtactionChamps(string Ligne)
        {
            // With a separator the line is split once and every field picks its column; with Aucun
            // the ranges apply to the raw line.
            TSeparateur TmpSeparateur = (TSeparateur)_InfoImportation[OptionImportion.Separateur].Donnee;
            List<string> TmpChamp = null;

            if (TmpSeparateur != TSeparateur.Aucun)
                TmpChamp = AvSplit(Ligne, TmpSeparateur);


            foreach (InfoChamp TmpInfoChamp in _InfoImportation.InfoChamps)
            {
                TmpInfoChamp.Champ = "";
                try
                {
                    if (TmpSeparateur != TSeparateur.Aucun)//avec séparateur
                    {
                        // A column of 0 or past the last split value leaves Champ empty; for
                        // example, Colonne 4 on a line that split into 3 values.
                        if (TmpInfoChamp.Colonne > 0 && TmpChamp.Count > TmpInfoChamp.Colonne - 1)
                        {
                            TmpInfoChamp.Champ = TmpChamp[TmpInfoChamp.Colonne - 1];
                            // The range is applied only when both Debut and Fin are positive;
                            // otherwise the whole column value is kept.
                            if (TmpInfoChamp.Debut > 0 && TmpInfoChamp.Fin > 0)
                            {
                                if (TmpInfoChamp.Debut > TmpInfoChamp.Fin)
                                {
                                    throw new UEG_Exception(16777323, new object[0]);
                                }
                                else if (TmpInfoChamp.Debut <= TmpInfoChamp.Champ.Length)
                                {
                                    // The length is clamped to the end of the value: on "ABCDEFG"
                                    // with Debut 3 and Fin 10, Substring(2, Min(8, 5)) gives
                                    // "CDEFG".
                                    TmpInfoChamp.Champ = TmpInfoChamp.Champ.Substring(TmpInfoChamp.Debut - 1, Math.Min(TmpInfoChamp.Fin - TmpInfoChamp.Debut + 1, TmpInfoChamp.Champ.Length - TmpInfoChamp.Debut + 1));
                                }
                                else
                                    TmpInfoChamp.Champ = "";

                            }
                        }
                    }
                    else    //sans séparateur
                    {
                        // Without a separator there are no columns, so a field configured with a
                        // column is a configuration error and aborts the line.
                        if (TmpInfoChamp.Colonne > 0)
                        {
                            throw new UEG_Exception(16777324, new object[0]);
                        }

                        // In fixed-position mode a field needs both Debut and Fin; if either is 0
                        // the field stays empty.
                        if (TmpInfoChamp.Debut > 0 && TmpInfoChamp.Fin > 0)
                        {
                            if (TmpInfoChamp.Debut > TmpInfoChamp.Fin)
                            {
                                throw new UEG_Exception(16777323, new object[0]);
                            }
                            else if (TmpInfoChamp.Debut <= Ligne.Length)
                            {
                                // Same 1-based inclusive clamp as the column case, measured on the
                                // whole line: on a 20-character line, Debut 15 and Fin 30 give
                                // Substring(14, 6).
                                TmpInfoChamp.Champ = Ligne.Substring(TmpInfoChamp.Debut - 1, Math.Min(TmpInfoChamp.Fin - TmpInfoChamp.Debut + 1, Ligne.Length - TmpInfoChamp.Debut + 1));
                            }
                            else
                                TmpInfoChamp.Champ = "";


                        }
                    }
                    // Called after Champ is set, including when it was left empty; what it changes
                    // is defined by InfoChamp.
                    TmpInfoChamp.MiseEnBonneForme();
                }
                catch (Exception e)
                {
                    // Every failure, including the range errors thrown above, is rethrown wrapped
                    // with the offending line. The loop stops there, so fields after the failing
                    // one keep the values set from the previous line.
                    throw new UEG_Exception(e, 16777318, new object[]{Ligne});
                }

            }
        }

        /// <summary>
        /// Splits a line on the chosen separator while ignoring separators inside double quotes.
        /// For Aucun or any unlisted value it returns the whole line as the only element, without
        /// quote handling.
        /// </summary>
        public static List<string> AvSplit(string Ligne, TSeparateur Separateur)
        {
            List<string> retour = new List<string>();
            // Quote parity: it flips between 0 and 1 on every quote character, so a separator
            // counts only when an even number of quotes has been seen in the current value.
            int IndexGuillemet = 0;

            char Split;

            switch (Separateur)
            {
                case TSeparateur.Espace:
                    Split = ' ';
                    break;
                case TSeparateur.PointVirgule:
                    Split = ';';
                    break;
                case TSeparateur.Tabulation:
                    Split = '\t';
                    break;
                case TSeparateur.Tube:
                    Split = '|';
                    break;
                case TSeparateur.Virgule:
                    Split = ',';
                    break;
                default:
                    retour.Add(Ligne);
                    return retour;
            }
            try
            {
                char LastChar = ' ';
                string Dest = "";

                foreach (char Car in Ligne)
                {
                    // Trace of "\"a;b\";c;": the first quote sets parity 1, so the inner ';' is
                    // kept in the value. The closing quote resets the parity, the next ';' emits
                    // a;b, and the following ';' emits c.
                    if (Car == Split && IndexGuillemet == 0)
                    {
                        // Two adjacent separators add an empty string, so "a;;b" gives three
                        // values: a, an empty value, and b.
                        if (Dest.Length > 0)
                        {
                            // Only one leading and one trailing quote are removed; a doubled quote
                            // inside the value becomes one quote.
                            if (Dest[0] == '"')
                                Dest = Dest.Substring(1);

                            if (Dest[Dest.Length - 1] == '"')
                                Dest = Dest.Substring(0, Dest.Length - 1);

                            Dest = Dest.Replace("\"\"", "\"");
                        }
                        retour.Add(Dest);
                        Dest = "";
                        LastChar = ' ';
                        IndexGuillemet = 0;
                    }
                    else
                    {
                        // A doubled quote flips the parity twice, so an escaped quote inside a
                        // quoted value leaves it still open.
                        if (Car == '\"')
                            IndexGuillemet = (IndexGuillemet + 1) & 1;

                        Dest += Car;
                        LastChar = Car;
                    }
                }
                // The last value is added only when it is non-empty, so a trailing separator does
                // not produce an extra empty element; "a;b;" gives two values.
                if (Dest.Length > 0)
                {
                    if (Dest[0] == '"')
                        Dest = Dest.Substring(1);

                    if (Dest[Dest.Length - 1] == '"')
                        Dest = Dest.Substring(0, Dest.Length - 1);

                    Dest = Dest.Replace("\"\"", "\"");
                    retour.Add(Dest);
                }
            }
            catch (Exception e)
            {

                // Any failure while splitting is rethrown wrapped with the line, the same way
                // _ExtactionChamps reports field errors.
                throw new UEG_Exception(e, 16777318, new object[]{Ligne});
            }

            return retour;
        }
    }

    /// <summary>
    /// Reader for an EDIFACT interchange. It validates the envelope, keeps only messages of the
    /// selected type, and hands each converted row through the same field extraction and callback
    /// as a delimited file.
    /// </summary>
    public class EanComD96A_Ligne : LecteurFile
    {
        /// <summary>
        /// Last row recognised as a header when FusionEntete is on. It lives on the instance, so it
        /// carries over between rows and between Run calls on the same reader.
        /// </summary>
        string _ligneEntete = "";

        public EanComD96A_Ligne(string NameFile,
            InfoImportation InfoImportation,
            TraitmentEntete TraitmentEntete,
            IExtracteur IExtracteur,
            TImp TypeImport)
            : base(NameFile, InfoImportation, TraitmentEntete, IExtracteur, TypeImport)
        {

        }

        /// <summary>
        /// Any envelope or format problem is logged as Information and ends the method early,
        /// without throwing and without importing any row. Exceptions from parsing or conversion
        /// propagate to Run's caller.
        /// </summary>
        protected override void Traitement(ProgressTraitment Source)
        {
            // Two progress steps: step 0 covers parsing into segments and step 1 the per-row
            // import; step 1 is entered later with the row count.
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Lecture des données"), LoadPack.Translate("Construction de l'arbre EDI"), true));
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Traitement"), LoadPack.Translate("Importation des EDI"), true));
            Source.Stats.Invalidate();

            // TagEdi.Return gives a comma-separated list of accepted message types; an empty
            // result means this import type has no EDI support, and nothing else happens.
            string TVersion = TagEdi.Return(_TypeImport);
            if (TVersion == "")
                _IExtracteur.LogWriter.Add(LoadPack.Translate("Edi non supporté"), Typeligne.Information);
            else
            {
                // The first entry is the default. If the upper-cased file name contains any entry,
                // that entry wins: with the list "X,Y" and a file name containing "Y", TVersion
                // becomes "Y".
                string[] TabV = TVersion.ToUpper().Split(new char[]{','});
                TVersion = TabV[0];
                bool b = false;
                foreach (string s in TabV)
                {
                    if (_NameFile.ToUpper().IndexOf(s) >= 0)
                    {
                        TVersion = s;
                        b = true;
                        break;
                    }
                }

                // A non-blank DefautEDI option replaces the default only when no entry matched the
                // file name; a name match takes precedence.
                if (_InfoImportation[OptionImportion.DefautEDI].String.Trim() != "" && !b)
                {
                    TVersion = _InfoImportation[OptionImportion.DefautEDI].String.Trim().ToUpper();
                }




                mellaNia.NextGenEDI.NextGenEDI n = null;
                List<string[]> TmpListString = null;
                List<mellaNia.NextGenEDI.Structure.BloqueSegment> TabSegment = null;
                try
                {
                    n = new mellaNia.NextGenEDI.NextGenEDI(TVersion);
                    try
                    {
                        // If the parameter XML cannot be loaded for any reason, the read stops
                        // with a log line instead of an exception.
                        n.LoadParamXml((string)_InfoImportation[OptionImportion.ParametreXMLEdi].Donnee);
                    }
                    catch
                    {
                        _IExtracteur.LogWriter.Add(LoadPack.Translate("Paramétre Edi non définie"), Typeligne.Information);
                        return;
                    }
                    n.SetEncoding(_Encoding());
                    // The encoding must be set before Analyse reads the file.
                    TabSegment = n.Analyse(Source, _NameFile, true, true, false);

                    // Expected interchange sender and recipient; UNB must carry exactly these
                    // values or the file is rejected.
                    string EanEmetteur = (string)_InfoImportation[OptionImportion.ID_Fourniseur].Donnee;
                    string EanRecepteur = (string)_InfoImportation[OptionImportion.ID_Client].Donnee;

                    if (TabSegment.Count == 0)
                    {
                        _IExtracteur.LogWriter.Add(LoadPack.Translate("Edi erreur format. le ficher est vide"), Typeligne.Information);
                        return;
                    }
                    // UNB_Engagee marks that the interchange header was accepted; UNG_Reference
                    // and UNH_Reference are non-empty while a group or message is open. Ung_Cpt
                    // and Unh_Cpt count segments for the UNE and UNT totals, and SuppTabS collects
                    // segments of messages to drop.
                    bool UNB_Engagee = false;
                    string UNG_Reference = "";
                    string UNH_Reference = "";
                    int Ung_Cpt = 0;
                    int Unh_Cpt = 0;
                    List<BloqueSegment> SuppTabS = new List<BloqueSegment>();
                    bool UNH_Retirer = false;
                    for (int i = 0; i < TabSegment.Count; i++)
                    {
                        // UNA is accepted anywhere and not counted; every other segment before UNB
                        // is an error.
                        if (TabSegment[i].Code == "UNA")
                        {

                        }
                        else if (TabSegment[i].Code == "UNB")
                        {
                            if (UNB_Engagee)
                            {
                                _IExtracteur.LogWriter.Add(LoadPack.Translate("UNB est déjà définit"), Typeligne.Information);
                                return;
                            }
                            // Sender (S002-0004-1) and recipient (S003-0010-1) are each compared
                            // with the configured values; a missing element is treated as a
                            // mismatch.
                            Segment TmpS = (Segment)TabSegment[i];
                            string TmpCode = "S002-0004-1";
                            bool b_tmp = false;
                            if (TmpS.DicSElements.ContainsKey(TmpCode))
                            {
                                b_tmp = TmpS.DicSElements[TmpCode].Valeur != EanEmetteur;
                            }
                            else
                            {
                                b_tmp = true;
                            }

                            if (b_tmp)
                            {
                                _IExtracteur.LogWriter.Add(LoadPack.Translate("Ean émetteur ne correspond pas"), Typeligne.Information);
                                return;
                            }
                            TmpCode = "S003-0010-1";
                            if (TmpS.DicSElements.ContainsKey(TmpCode))
                            {
                                b_tmp = TmpS.DicSElements[TmpCode].Valeur != EanRecepteur;
                            }
                            else
                            {
                                b_tmp = true;
                            }
                            if (b_tmp)
                            {
                                _IExtracteur.LogWriter.Add(LoadPack.Translate("Ean récepteur ne correspond pas"), Typeligne.Information);
                                return;
                            }

                            // The interchange reference from UNB must also appear, unchanged, in
                            // the last segment, which must be UNZ. That check is done here once,
                            // so UNZ is simply skipped when the loop reaches it.
                            TmpCode = "0020-1";
                            string NumeroInter = "";
                            if (TmpS.DicSElements.ContainsKey(TmpCode))
                            {
                                NumeroInter = TmpS.DicSElements[TmpCode].Valeur;
                            }
                            else
                            {
                                _IExtracteur.LogWriter.Add(LoadPack.Translate("Aucune numéro d'interéchange sur UNB"), Typeligne.Information);
                                return;
                            }

                            if (TabSegment[TabSegment.Count - 1].Code == "UNZ")
                            {
                                Segment TmpS2 = (Segment)TabSegment[TabSegment.Count - 1];
                                TmpCode = "0020-1";
                                if (TmpS2.DicSElements.ContainsKey(TmpCode))
                                {
                                    if (NumeroInter != TmpS2.DicSElements[TmpCode].Valeur)
                                    {
                                        _IExtracteur.LogWriter.Add(LoadPack.StringFormat("Le numéro interéchange ne correspond pas UNZ {0} a lieu de {1}", new object[2]
                  {
                    NumeroInter,
                    TmpS2.DicSElements[TmpCode].Valeur
                   }), Typeligne.Information);
                                        return;
                                    }
                                }
                                else
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("Aucune numéro d'interéchange sur UNZ"), Typeligne.Information);
                                    return;
                                }
                            }
                            else
                            {
                                _IExtracteur.LogWriter.Add(LoadPack.Translate("Edi erreur sur UNZ"), Typeligne.Information);
                                return;
                            }

                            UNB_Engagee = true;
                        }
                        else
                        {
                            // Any segment other than UNA or UNB before an accepted UNB stops the
                            // read.
                            if (!UNB_Engagee)
                            {
                                _IExtracteur.LogWriter.Add(LoadPack.Translate("Edi erreur sur UNB"), Typeligne.Information);
                                return;
                            }

                            string TmpCode = "";
                            // Every segment after UNB is cast to Segment; an entry of another
                            // BloqueSegment type throws, and the catch below rethrows it.
                            Segment TmpS = (Segment)TabSegment[i];


                            switch (TabSegment[i].Code)
                            {
                            case "UNZ":
                                continue;
                            case "UNG":
                                // A group may only open when no group and no message is open; its
                                // reference from 0038-1 is later matched by UNE.
                                if (UNG_Reference != "" || UNH_Reference != "")
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("UNG non terminer"), Typeligne.Information);
                                    return;
                                }
                                TmpCode = "0038-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    UNG_Reference = TmpS.DicSElements[TmpCode].Valeur;
                                }
                                else
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("Identification de groupe fonctionnel inconnue"), Typeligne.Information);
                                    return;
                                }

                                Ung_Cpt++;
                                continue;

                            // A new message clears the drop flag, requires the previous message to
                            // be closed and records its reference from 0062-1 for the UNT match.
                            case "UNH":
                                UNH_Retirer = false;
                                if (UNH_Reference != "")
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("UNH non terminer"), Typeligne.Information);
                                    return;
                                }
                                TmpCode = "0062-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    UNH_Reference = TmpS.DicSElements[TmpCode].Valeur;
                                }
                                else
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("En-tête de message inconnue"), Typeligne.Information);
                                    return;
                                }

                                TmpCode = "S009-0054-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    // S009-0054-1 must be 96A, compared case-insensitively; any
                                    // other version stops the whole read.
                                    if (TmpS.DicSElements[TmpCode].Valeur.ToUpper() != "96A")
                                    {
                                        _IExtracteur.LogWriter.Add(LoadPack.StringFormat("Version {0} Incompatible", new object[1]
                  {
                    TmpS.DicSElements[TmpCode].Valeur.ToUpper()
                   }), Typeligne.Information);
                                        return;
                                    }

                                }
                                else
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("En-tête de message S009-0054 incomplète"), Typeligne.Information);
                                    return;
                                }

                                TmpCode = "S009-0065-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    // A message whose type (S009-0065-1) differs from TVersion is
                                    // not an error. Its UNH, its BGM and its UNT are queued for
                                    // removal, so the rest of the interchange is still validated.
                                    if (TmpS.DicSElements[TmpCode].Valeur.ToUpper() != TVersion)
                                    {
                                        UNH_Retirer = true;
                                        SuppTabS.Add(TabSegment[i]);
                                    }

                                }
                                else
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("En-tête de message S009-0065 incomplète"), Typeligne.Information);
                                    return;
                                }
                                // UNH starts the message count at 1, since Unh_Cpt was reset to 0
                                // by the previous UNT.
                                Ung_Cpt++;
                                Unh_Cpt++;
                                continue;

                            case "UNT":
                                if (UNH_Reference == "")
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("UNH inconnu"), Typeligne.Information);
                                    return;
                                }
                                TmpCode = "0062-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    if (UNH_Reference != TmpS.DicSElements[TmpCode].Valeur)
                                    {
                                        _IExtracteur.LogWriter.Add(LoadPack.StringFormat("Fin de message différent UNT {0} au lieu de {1}", new object[2]
                  {
                    UNH_Reference,
                    TmpS.DicSElements[TmpCode].Valeur
                   }), Typeligne.Information);
                                        return;
                                    }
                                }
                                else
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("Fin de message UNT"), Typeligne.Information);
                                    return;
                                }

                                // UNT is counted before the comparison, so the total includes both
                                // UNH and UNT. For example, UNH, a BGM for which CptSegment
                                // returns 3, two other segments and UNT give 1+3+2+1 = 7, which
                                // must equal 0074-1.
                                Unh_Cpt++;

                                int TotalSegment = 0;
                                TmpCode = "0074-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    try
                                    {
                                        // An unreadable total leaves 0, which can never equal the
                                        // count, because the count is at least 2 here.
                                        TotalSegment = Convert.ToInt32(TmpS.DicSElements[TmpCode].Valeur);
                                    }
                                    catch { }
                                }
                                if (TotalSegment != Unh_Cpt)
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.StringFormat("Le nombre des segments est insuffisant UNH {0} au lieu de {1} , Total {2}", new object[3]
                {
                  TotalSegment,
                  Unh_Cpt,
                  n.CptSegment
                 }), Typeligne.Information);
                                    return;
                                }
                                if (UNH_Retirer)
                                {
                                    SuppTabS.Add(TabSegment[i]);
                                }

                                // Closing the message resets its reference and counter; the UNT
                                // still counts toward the group total.
                                UNH_Reference = "";
                                Unh_Cpt = 0;
                                Ung_Cpt++;
                                continue;
                            case "UNE":
                                // UNE needs an open group and no open message.
                                if (UNG_Reference == "" || UNH_Reference != "")
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("UNG inconnu"), Typeligne.Information);
                                    return;
                                }
                                TmpCode = "0020-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    if (UNG_Reference != TmpS.DicSElements[TmpCode].Valeur)
                                    {
                                        _IExtracteur.LogWriter.Add(LoadPack.StringFormat("Identification de groupe fonctionnel différent UNG {0} au lieu de {1}", new object[2]
                  {
                    UNG_Reference,
                    TmpS.DicSElements[TmpCode].Valeur
                   }), Typeligne.Information);
                                        return;
                                    }
                                }
                                else
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("Aucune numéro identification de groupe fonctionnel UNG"), Typeligne.Information);
                                    return;
                                }

                                // Ung_Cpt has counted UNG, every segment after it and now UNE
                                // itself, and it must equal the value in 0036-1. It is reset only
                                // here, so segments counted before the first UNG are included in
                                // that total.
                                Ung_Cpt++;
                                int TotalSegment2 = 0;
                                TmpCode = "0036-1";
                                if (TmpS.DicSElements.ContainsKey(TmpCode))
                                {
                                    try
                                    {
                                        TotalSegment2 = Convert.ToInt32(TmpS.DicSElements[TmpCode].Valeur);
                                    }
                                    catch { }
                                }
                                if (TotalSegment2 != Ung_Cpt)
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.StringFormat("Le nombre des segments est unsuffisant UNG {0} au lieu de {1}", new object[2]
                {
                  TotalSegment2,
                  Ung_Cpt
                 }), Typeligne.Information);
                                    return;
                                }

                                UNG_Reference = "";
                                Ung_Cpt = 0;
                                continue;
                            case "BGM":
                                if (UNH_Reference == "")
                                {
                                    _IExtracteur.LogWriter.Add(LoadPack.Translate("UNH inconnu"), Typeligne.Information);
                                    return;
                                }
                                // BGM adds CptSegment's count to both totals instead of 1, so the
                                // counts include whatever that segment reports for itself.
                                int TmpTotal = TmpS.CptSegment();
                                Ung_Cpt += TmpTotal;
                                Unh_Cpt += TmpTotal;
                                if (UNH_Retirer)
                                {
                                    SuppTabS.Add(TabSegment[i]);
                                }
                                continue;

                            // Any other segment counts once toward both the message and the group
                            // total.
                            default:
                                Ung_Cpt++;
                                Unh_Cpt++;
                                continue;
                            }
                        }
                    }

                    // Removal happens after the loop so the index-based walk above is not
                    // disturbed.
                    foreach (BloqueSegment TmpB in SuppTabS)
                        TabSegment.Remove(TmpB);


                    // A group or message still open at the end means the envelope was not closed,
                    // and nothing is imported.
                    if (UNG_Reference != "")
                    {
                        _IExtracteur.LogWriter.Add(LoadPack.Translate("UNG non terminer"), Typeligne.Information);
                        return;
                    }

                    if (UNH_Reference != "")
                    {
                        _IExtracteur.LogWriter.Add(LoadPack.Translate("UNH non terminer"), Typeligne.Information);
                        return;
                    }

                    // Converts the kept segments into rows of string values; an empty result ends
                    // the read with a warning.
                    TmpListString = n.CalculCSV(TabSegment);


                    if (TmpListString.Count == 0)
                    {
                        _IExtracteur.LogWriter.Add(LoadPack.Translate("Aucune donnée à importer"), Typeligne.Warning);
                        return;
                    }

                    TabSegment = null;
                }
                catch
                {
                    TabSegment = null;
                    TmpListString = null;
                    n = null;
                    throw;
                }

                // Rows before this index are skipped; the progress counter is advanced by the same
                // amount, so it still ends at the row count given to step 1.
                int SautLigne = Convert.ToInt32(_InfoImportation[OptionImportion.SautLigne].Donnee);

                Source.Stats.ChangeToStep(1, TmpListString.Count);
                Source.Stats.CurrentNbMade += SautLigne;
                for (int i = SautLigne; i < TmpListString.Count; i++)
                {
                    Source.Stats.CurrentNbMade++;
                    System.Text.StringBuilder TmpStringBuilder = new System.Text.StringBuilder();

                    // Each value is quoted and followed by a semicolon, so the row splits again
                    // with the quote-aware splitter, for example a and b give "a";"b";. A quote
                    // inside a value is doubled.
                    foreach (string s in TmpListString[i])
                    {
                        TmpStringBuilder.Append('\"');
                        // A null value appends nothing, so it becomes an empty quoted value.
                        TmpStringBuilder.Append(s == null ? s : s.Replace("\"", "\"\""));
                        TmpStringBuilder.Append("\";");
                    }
                    string TmpLigne = TmpStringBuilder.ToString();



                    // Header merging runs only when the FusionEntete option exists and is True.
                    if (_InfoImportation.ContainsKey(OptionImportion.FusionEntete))
                    {
                        if (_InfoImportation[OptionImportion.FusionEntete].TBool == TBool.True)
                        {
                            string EnTete = _InfoImportation[OptionImportion.Entete].String.Trim().ToLower();
                            // The row text starts with a quote, so the configured Entete is
                            // matched, trimmed and case-insensitively, against that quoted form.
                            // The Entete must be non-empty and no longer than the row.
                            if (EnTete.Length > 0 && TmpLigne.Length >= EnTete.Length)
                            {
                                if (TmpLigne.Substring(0, EnTete.Length).ToLower() == EnTete)
                                {
                                    // A header row is remembered and not imported; later rows get
                                    // it appended after the configured separator.
                                    _ligneEntete = TmpLigne;
                                    continue;
                                }
                                // The appended separator follows the Separateur option, while the
                                // row itself is always joined with ';'. Before any header row has
                                // been seen, only the separator is appended.
                                switch ((TSeparateur)_InfoImportation[OptionImportion.Separateur].Donnee)
                                {
                                    case TSeparateur.Aucun:
                                        TmpLigne += _ligneEntete;
                                        break;
                                    case TSeparateur.Espace:
                                        TmpLigne += " " + _ligneEntete;
                                        break;
                                    case TSeparateur.PointVirgule:
                                        TmpLigne += ";" + _ligneEntete;
                                        break;
                                    case TSeparateur.Tabulation:
                                        TmpLigne += '\t' + _ligneEntete;
                                        break;
                                    case TSeparateur.Tube:
                                        TmpLigne += "|" + _ligneEntete;
                                        break;
                                    case TSeparateur.Virgule:
                                        TmpLigne += "," + _ligneEntete;
                                        break;
                                }
                            }
                        }
                    }




                    // Rows of 10 characters or fewer are skipped: a single value "abc" becomes
                    // "\"abc\";", 6 characters, and is not imported.
                    if (TmpLigne.Length > 10)
                    {
                        // Fields are extracted from a copy without null characters, then the
                        // callback receives the row as built, nulls included.
                        _ExtactionChamps(FiltreZero(TmpLigne));
                        _TraitmentEntete.Invoke(Source, TmpLigne);
                    }
                }
                TmpListString = null;
            }
        }


        /// <summary>
        /// Returns the text with every '\0' character removed; for example "a\0b" gives "ab", and a
        /// string with no nulls comes back with the same content.
        /// </summary>
        private string FiltreZero(string donnee)
        {
            string ret = "";
            foreach (char c in donnee)
            {
                if (c != '\0')
                {
                    ret += c;
                }
            }
            return ret;
        }
    }
}
