/*
 * Reads an EDIFACT interchange of D 96A or D 01B messages and turns each article line into one
 * quoted, semicolon-separated record that is passed to the base class. Traitement first reads the
 * service string advice to learn the separators. It then reopens the file and takes one segment at
 * a time from _ReadEDI, which hides escaped separators behind tags, and from LigneEdi, Segment and
 * ChampSegment, which split a segment into data elements and components and restore the escaped
 * characters. A step counter checks the UNA/UNB, UNH and BGM envelope in order. Later segments
 * fill a BuffChamp, which _Enregistrement writes out at each LIN and at UNT. Counts and references
 * in UNT and UNZ are checked against those gathered along the way, and any failure on a segment is
 * rethrown with that segment's text attached.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using logger;
using LoadResources;

namespace mellaNia.EDI
{
    /// <summary>
    /// Members used here but not declared in this class, such as _NameFile, _Encoding(),
    /// _InfoImportation, _IExtracteur, _TypeImport, _TraitmentEntete, _ExtactionChamps and
    /// MessageErr, come from LecteurFile.
    /// </summary>
    public class EanComD96A: LecteurFile
    {
        /// <param name="NameFile">Source a exploiter</param>
        /// <param name="InfoImportation">Informations additionnel sur le fichier source</param>
        /// <param name="TraitmentEntete">Fonction de traitement de chaque ligne</param>
        public EanComD96A(string NameFile, Common.InfoImportation InfoImportation, TraitmentEntete TraitmentEntete,
        mellaNia.Utilitaire.IExtracteur IExtracteur, mellaNia.Common.TImp TypeImport)
        : base(NameFile, InfoImportation, TraitmentEntete,
        IExtracteur, TypeImport)
        {

        }
        #region Constantes
        /// <summary>
        /// Placeholder texts. _ReadEDI puts them in place of an escaped separator so that the
        /// splits in LigneEdi, Segment and ChampSegment do not cut there, and
        /// ChampSegment.Extraction turns them back into the plain character once all splitting is
        /// done.
        /// </summary>
        private static String TagTerminaison="<Terminaison>";
        private static String TagDonnee="<Donnee>";
        private static String TagElement="<Element>";
        private static String TagDecimal="<Decimal>";
        private static String TagSuspensif="<Suspensif>";
        #endregion
        #region Variables
        /// <summary>
        /// Order reference taken from RFF+ON or RFF+VN. It lives on the reader, not in BuffChamp,
        /// so it is not cleared between articles or messages. It is written into every record of
        /// the eight-value layout until another ON or VN reference replaces it.
        /// </summary>
        public string BonCde = "";
        #endregion
        /// <summary>
        /// Wraps the exception raised while handling a segment into a UEG_Exception carrying "count
        /// - segment text" and throws it. Because it is called from the per-segment catch, the
        /// first failing segment ends the whole read. The finally block of Traitement still closes
        /// the file and reports a missing UNT or UNZ.
        /// </summary>
        private void _BadLLigne(int cptligne, String ligne, Exception e)
        {
            throw new UEG_Exception(e, 16777338, new Object[]{string.Format("{0} - {1}", cptligne, ligne)});
        }
        /// <summary>
        /// Reads the file twice: the first open only takes the separators, and the second parses
        /// the segments. State for the whole run lives in the locals below. The flags tested in the
        /// finally block decide which end-of-file errors are reported, whether the loop ends
        /// normally, returns early or throws.
        /// </summary>
        protected override void Traitement(TemplateObjet.ProgressTraitment Source)
        {
            // Set once the wrong-type error has been reported for the current message, so the
            // error appears once per BGM rather than once per ignored segment. It is reset at each
            // BGM handled in the default branch.
            bool MsgErrPresense = false;
            StreamReader File = null;
            // Only UNZ sets this flag. An early return or an exception leaves it false, and the
            // finally block then reports the missing UNZ.
            bool FinTraitement = false;
            // True while no message is open. BGM sets it to false and UNT sets it back, so a BGM
            // arriving before the previous UNT, or an end of file inside a message, is reported.
            // It starts true, so a file with no message at all raises no UNT error.
            bool FinDeMessageNormal = true;
            UNA UNA = null;

            // The first pass reads only the first nine characters. A UNA service string advice
            // supplies the separators, and anything else falls back to the default set.
            // UNA.Lecture leaves the reader after those nine characters, which is why the file is
            // closed here and opened again below.
            File = new StreamReader(_NameFile, _Encoding());
            try
            {
                UNA = UNA.Lecture(File);
            }
            finally
            {
                File.Close();
            }
            // Reopened from the first character, so the UNA text, when present, comes back as the
            // first segment. Step 0 accepts it and moves on.
            File = new StreamReader(_NameFile, _Encoding());
            try
            {
                BuffChamp BuffChamp=null;
                // With a null buffer, _InitChamp creates an empty BuffChamp. Later calls carry the
                // store and the two dates over from the previous buffer.
                _InitChamp(ref BuffChamp);

                // Number of segments handled without error, shown in the segment error. UNH
                // segments met after the first message skip the increment through their continue.
                int CptLigne = 0;
                // Position in the envelope: 0 expects UNA or UNB, 1 expects UNB, 2 the first UNH,
                // 3 its BGM, and 4 or more sends every segment to the default branch. Step rises
                // after each handled segment. A UNA at step 0 lands on 1. A UNB at step 0 jumps
                // into case 1 and then lands on 2. Either way the first UNH is read at step 2.
                int Step = 0;
                // Segment count for the UNT check. UNH is not counted when read, and UNT adds two
                // (one at the top of the default branch and one in its case), which makes up for
                // it. For UNH, BGM, LIN, QTY, UNT, the count goes BGM 1, LIN 2, QTY 3, UNT 5,
                // matching a UNT count of 5.
                int CptLigneLue = 0;
                // Number of BGM segments met, raised in _TraitmentBGM. UNZ compares its own count
                // with this value.
                int NombreInterchange = 0;
                LigneEdi LigneEdi = null;
                // True once a LIN has started an article whose data sits in BuffChamp and has not
                // yet been written.
                bool TagLIN = false;
                // Set by PGI and cleared by LIN. While it is set, PRI segments of the current
                // article are reported as unsupported instead of being read.
                bool TagPIA = false;
                // Type derived from the last BGM. While it differs from the configured
                // _TypeImport, the segments of that message are ignored.
                Common.TImp TypeImportLue = Common.TImp.Aucun;
                // Interchange reference from UNB, compared with the reference repeated in UNZ.
                string Interchange = "";
                // Message reference of the current UNH, compared with the reference in UNT.
                string IdMessage = "";
                while (!File.EndOfStream)
                {
                    string Ligne = _ReadEDI(File, UNA);
                    // An empty string comes back when only line breaks, or nothing, remained
                    // before the end of the file. Such reads are skipped without touching any
                    // counter.
                    if (Ligne == "")
                        continue;
                    // Any exception in this block is caught below and rethrown with the segment
                    // count and text. This includes an index past the parsed elements or
                    // components of a short segment, or a failed number conversion.
                    try
                    {
                        switch (Step)
                        {
                            case 0:
                                // Substring(0, 3) throws on a segment shorter than three
                                // characters, which then becomes a segment error. A UNB here means
                                // the file had no UNA, so the defaults from UNA.Lecture are in
                                // force and control falls into case 1 to read the UNB.
                                if (Ligne.Substring(0, 3).ToUpper() == "UNB")
                                {
                                    Step++;
                                    _IExtracteur.Message(LoadPack.Translate("Les sépateurs par défaut sont utilisés"));
                                    goto case 1;
                                }
                                else if (Ligne.Substring(0, 3).ToUpper() == "UNA")
                                {
                                    //nothing
                                }
                                else
                                    MessageErr(LoadPack.StringFormat("Balise UNA/UNB attendue"));
                                // After any of the three branches, Step is raised at the end of
                                // the try. An unexpected segment is only reported, and the next
                                // segment must then be UNB.
                                break;
                            case 1:
                                // From here on every segment is split with the separators found in
                                // the first pass.
                                LigneEdi = LigneEdi.Extraction(UNA, Ligne);
                                if (LigneEdi.NomSegment == "UNB")
                                {
                                    // UNB data elements: 1 holds the syntax identifier and version
                                    // as components, 2 the sender, 3 the recipient and 5 the
                                    // interchange reference. Only versions 2, 3 and 4 go on, and a
                                    // version that is not a number throws from Convert.ToInt32.
                                    int Ver=Convert.ToInt32(LigneEdi.Segments[1].ChampSegments[1].Champ);
                                    if (Ver == 3 || Ver == 2 || Ver == 4)
                                    {

                                    }
                                    else
                                        throw new UEG_Exception(16777337);
                                    // An empty expected sender or recipient in the import options
                                    // turns that check off. Only the first component of elements 2
                                    // and 3 is compared.
                                    string idFour = (string)_InfoImportation[Common.OptionImportion.ID_Fourniseur].Donnee;
                                    string idCli = (string)_InfoImportation[Common.OptionImportion.ID_Client].Donnee; 
                                    if (idFour != "" && idFour != LigneEdi.Segments[2].ChampSegments[0].Champ)
                                    {
                                        MessageErr(LoadPack.StringFormat("Emetteur de l'interchange {0} n'est pas attendu", LigneEdi.Segments[2].ChampSegments[0].Champ));
                                        // The return ends the read. The finally block closes the
                                        // file and, since FinTraitement is still false, also
                                        // reports the missing UNZ.
                                        return;
                                    }
                                    if (idCli != "" && idCli != LigneEdi.Segments[3].ChampSegments[0].Champ)
                                    {
                                        MessageErr(LoadPack.StringFormat("Destinataire de l'interchange {0} n'est pas attendu", LigneEdi.Segments[3].ChampSegments[0].Champ));
                                        return;
                                    }
                                    // Kept for the comparison with UNZ element 2.
                                    Interchange = LigneEdi.Segments[5].ChampSegments[0].Champ;
                                }    
                                else
                                    throw new UEG_Exception(16777338, new Object[]{string.Format("{0} - {1}", "UNB", Ligne)});
                                break;
                            case 2:
                                LigneEdi = LigneEdi.Extraction(UNA, Ligne);
                                if (LigneEdi.NomSegment == "UNH")
                                {
                                    IdMessage = LigneEdi.Segments[1].ChampSegments[0].Champ;
                                    string Format = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                    // UNH element 2 holds message type, version, release and
                                    // agency as components. Only version D with release 96A or 01B
                                    // is accepted, compared case-insensitively. Any other pair is
                                    // reported and stops the read.
                                    if (LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper() != "D"
                                    || (LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "96A" && LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "01B"))
                                    {
                                        MessageErr(LoadPack.StringFormat("La version de {0} en {1}{2} n'est pas prise en charge par le programme", Format, LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper(), LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper()));
                                        throw new UEG_Exception(16777337);
                                    }
                                }
                                else
                                    throw new UEG_Exception(16777338, new Object[]{string.Format("{0} - {1}", "UNH", Ligne)});
                                break;
                            case 3:
                                // The first segment after the first UNH must be BGM. _TraitmentBGM
                                // throws for any other segment.
                                TypeImportLue = _TraitmentBGM(UNA, Ligne, ref NombreInterchange, ref FinDeMessageNormal);
                                CptLigneLue++;
                                break;
                            default:
                                #region Choix du type de Segment
                                // Every segment that reaches this branch is counted. A later UNH
                                // continues before any check, and a BGM sets the count back to 1.
                                CptLigneLue++;
                                LigneEdi = LigneEdi.Extraction(UNA, Ligne);
                                // A later UNH starts another message in the same interchange and
                                // is checked like the first one. TagLIN is cleared, so an article
                                // still buffered from a message without a UNT is never written.
                                // The continue skips CptLigne and Step.
                                if (LigneEdi.NomSegment == "UNH")
                                {
                                    IdMessage = LigneEdi.Segments[1].ChampSegments[0].Champ;
                                    string Format = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                    if (LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper() != "D"
                                    || (LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "96A" && LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper() != "01B"))
                                    {
                                        MessageErr(LoadPack.StringFormat("La version de {0} en {1}{2} n'est pas prise en charge par le programme", Format, LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper(), LigneEdi.Segments[2].ChampSegments[2].Champ.ToUpper()));
                                        throw new UEG_Exception(16777337);
                                    }
                                    TagLIN = false;
                                    continue;
                                }
                                else if (LigneEdi.NomSegment == "BGM")
                                {
                                    // A BGM inside the interchange starts a new message. The count
                                    // restarts at 1 for the BGM, as at step 3, and the wrong-type
                                    // error may be reported again.
                                    TypeImportLue = _TraitmentBGM(UNA, Ligne, ref NombreInterchange, ref FinDeMessageNormal);
                                    CptLigneLue = 1;
                                    MsgErrPresense = false;
                                }
                                else if (_TypeImport != TypeImportLue && LigneEdi.NomSegment != "UNT" && LigneEdi.NomSegment != "UNZ")
                                {
                                    FinDeMessageNormal = true;
                                    if (!MsgErrPresense)
                                    {
                                        MessageErr(LoadPack.Translate("Le block BGM n'est pas du bon type"));
                                        MsgErrPresense = true;
                                    }
                                }
                                else
                                {
                                    switch (LigneEdi.NomSegment)
                                    {
                                        #region Controle Fin de Imports
                                        // UNT closes a message, and the extra increment stands for
                                        // the uncounted UNH. Element 1 holds the segment count and
                                        // element 2 the message reference. The buffered article is
                                        // written before the count is checked, so a wrong count is
                                        // reported but does not hold back the record.
                                        case "UNT":
                                            CptLigneLue++;
                                            if (IdMessage != LigneEdi.Segments[2].ChampSegments[0].Champ)
                                                MessageErr(LoadPack.Translate("Erreur sur le contrôle de message"));
                                            _Enregistrement(Source, ref TagLIN, ref BuffChamp);

                                            // A count that is not a number throws from
                                            // Convert.ToInt32 and becomes a segment error.
                                            int CountMsg = Convert.ToInt32(LigneEdi.Segments[1].ChampSegments[0].Champ);
                                            if (CountMsg != CptLigneLue)
                                                MessageErr(LoadPack.Translate("Le nombre de message traité et le nombre de message attendu ne sont pas identique"));
                                            FinDeMessageNormal = true;
                                            break;
                                        case "UNZ":
                                            // UNZ element 1 is compared with the number of BGM
                                            // segments met, and element 2 with the UNB reference.
                                            // Mismatches are reported but not thrown.
                                            int CountInst = Convert.ToInt32(LigneEdi.Segments[1].ChampSegments[0].Champ);
                                            if (CountInst != NombreInterchange)
                                                MessageErr(LoadPack.Translate("Le nombre d'interchange traité et le nombre de message attendu ne sont pas identique"));
                                            if (Interchange != LigneEdi.Segments[2].ChampSegments[0].Champ)
                                                MessageErr(LoadPack.Translate("Erreur sur le contrôle de l'interchange"));
                                            FinTraitement = true;
                                            // Reading stops here, so anything after UNZ in the
                                            // file is never read. Articles were already written at
                                            // UNT.
                                            return;
                                        #endregion
                                        #region Date principal
                                        case "DTM":
                                            // Element 1 holds qualifier, value and format as
                                            // components. Qualifiers 2, 69 and 63 fill DateLiv,
                                            // and 171, 11 and 137 fill DateBon; 61, 64 and any
                                            // other qualifier are ignored. The last matching DTM
                                            // before a write wins, and both dates survive the
                                            // reset between articles.
                                            switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                            {
                                                case "2":
                                                    // The date keeps its first eight characters, for
                                                    // example CCYYMMDDHHMM becomes CCYYMMDD. A value of
                                                    // eight characters or fewer is kept as it is.
                                                    BuffChamp.DateLiv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                    if (BuffChamp.DateLiv.Length > 8)
                                                        BuffChamp.DateLiv = BuffChamp.DateLiv.Substring(0, 8);
                                                    break;
                                                case "171":
                                                    BuffChamp.DateBon = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                    if (BuffChamp.DateBon.Length > 8)
                                                        BuffChamp.DateBon = BuffChamp.DateBon.Substring(0, 8);
                                                    break;
                                                case "11":
                                                    BuffChamp.DateBon = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                    if (BuffChamp.DateBon.Length > 8)
                                                        BuffChamp.DateBon = BuffChamp.DateBon.Substring(0, 8);
                                                    break;
                                                case "69":
                                                    BuffChamp.DateLiv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                    if (BuffChamp.DateLiv.Length > 8)
                                                        BuffChamp.DateLiv = BuffChamp.DateLiv.Substring(0, 8);
                                                    break;
                                                case "137":
                                                    if (BuffChamp.DateLiv.Length > 8)
                                                        BuffChamp.DateLiv = BuffChamp.DateLiv.Substring(0, 8);
                                                    BuffChamp.DateBon = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                    if (BuffChamp.DateBon.Length > 8)
                                                        BuffChamp.DateBon = BuffChamp.DateBon.Substring(0, 8);
                                                    break;
                                                case "61":
                                                    break;
                                                case "64":
                                                    break;
                                                case "63":
                                                    BuffChamp.DateLiv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                    if (BuffChamp.DateLiv.Length > 8)
                                                        BuffChamp.DateLiv = BuffChamp.DateLiv.Substring(0, 8);
                                                    break;
                                                default:
                                                    //rien
                                                    break;
                                            }
                                            break;
                                        #endregion
                                        #region Lieu de livraison
                                        // Element 1 is the party qualifier. Only DP is kept: the
                                        // first component of element 2 becomes Code_Magasin, which
                                        // then stays in every later record until another NAD+DP.
                                        // Listed qualifiers are ignored silently and unknown ones
                                        // are reported.
                                        case "NAD":
                                            switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                            {
                                                case "SU":
                                                case "BY":
                                                case "IV":
                                                case "UC":
                                                case "MF":
                                                case "VN":
                                                case "PO":
                                                    break;
                                                case "DP":
                                                    BuffChamp.Code_Magasin = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                default:
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ, Ligne));
                                                    break;
                                            }
                                            break;
                                        #endregion
                                        #region FTX - Texte
                                        case "FTX":
                                            #region Test Présence de Segment
                                            // A bare FTX with nothing after the tag is skipped.
                                            // Element 1 is the subject qualifier; AAI, ACL and PRD
                                            // then look at element 3 and need more than three
                                            // elements.
                                            if (LigneEdi.Segments.Count <= 1)
                                                break;
                                            #endregion

                                            switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                            {
                                                case "AAI":
                                                    if (LigneEdi.Segments.Count <= 3)
                                                        break;
                                                    switch (LigneEdi.Segments[3].ChampSegments[0].Champ)
                                                    {
                                                        case "SEA":
                                                            // Collection comes from element 4. An FTX+AAI with
                                                            // exactly four elements has no element 4, so the
                                                            // index fails and the segment error is raised.
                                                            BuffChamp.Collection = LigneEdi.Segments[4].ChampSegments[0].Champ;
                                                            break;
                                                        default:
                                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[3].ChampSegments[0].Champ, Ligne));
                                                            break;
                                                    }
                                                    break;
                                                case "ACL":
                                                    if (LigneEdi.Segments.Count <= 3)
                                                        break;
                                                    switch (LigneEdi.Segments[3].ChampSegments[0].Champ)
                                                    {
                                                        case "QLT":
                                                            // Matiere is only taken while still empty and when
                                                            // element 3 has at least four components, so an
                                                            // earlier value from IMD TDS or an earlier FTX keeps
                                                            // priority.
                                                            if (BuffChamp.Matiere == "")
                                                            {
                                                                if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                                {
                                                                    BuffChamp.Matiere = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                                }
                                                            }
                                                            break;
                                                        default:
                                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[3].ChampSegments[0].Champ, Ligne));
                                                            break;
                                                    }
                                                    break;
                                                case "PRD":
                                                    if (LigneEdi.Segments.Count <= 3)
                                                        break;
                                                    switch (LigneEdi.Segments[3].ChampSegments[0].Champ)
                                                    {
                                                        case "DIV":
                                                            // Code_Rayon receives the first component of element
                                                            // 3, which in this case is the matched code DIV
                                                            // itself.
                                                            BuffChamp.Code_Rayon = LigneEdi.Segments[3].ChampSegments[0].Champ;
                                                            break;
                                                        default:
                                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[3].ChampSegments[0].Champ, Ligne));
                                                            break;
                                                    }
                                                    break;
                                                case "SUR":
                                                    break;
                                                default:
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ, Ligne));
                                                    break;
                                            }
                                            break;
                                        #endregion
                                        #region Devise
                                        case "CUX":
                                            // Element 1 holds the qualifier and the currency. A
                                            // qualifier other than 2 stops the read. A currency
                                            // other than EUR is only reported, and prices are
                                            // still read as given.
                                            if (LigneEdi.Segments[1].ChampSegments[0].Champ != "2")
                                            {
                                                MessageErr(LoadPack.StringFormat("Le fichier EDI n'est pas dans le monnaie de référence"));
                                                throw new UEG_Exception(16777337);
                                            }
                                            if (LigneEdi.Segments[1].ChampSegments[1].Champ.ToUpper() != "EUR")
                                            {
                                                MessageErr(LoadPack.StringFormat("La monnais n'est pas l'euro?!"));
                                            }
                                            break;
                                        #endregion
                                        #region Présence des codes barres
                                        case "PGI":
                                            // Codes 2 and 3 pass silently and others are reported.
                                            // In every case TagPIA is set, so later PRI segments
                                            // of this article are not read.
                                            switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                            {
                                                case "2":
                                                case "3":
                                                    //nothing
                                                    break;
                                                default:
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", "PGI", Ligne));
                                                    break;
                                            }
                                            TagPIA = true;
                                            break;
                                        #endregion
                                        #region Tarif - Prix
                                        case "PRI":
                                            // Element 1 holds the price qualifier, the amount and
                                            // further components, and the fourth component chooses
                                            // the target. AAA with NTP, EUP or LIU gives Pa, AAA
                                            // or AAE with SRP gives Pv, and INF with DPR gives
                                            // Pvs. A later PRI overwrites an earlier one for the
                                            // same target. Fewer than four components makes the
                                            // index fail.
                                            if (!TagPIA)
                                            {
                                                switch (LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper())
                                                {
                                                    case "AAA":
                                                        switch (LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper())
                                                        {
                                                            case "NTP":
                                                                BuffChamp.Pa = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                                break;
                                                            case "EUP":
                                                                BuffChamp.Pa = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                                break;
                                                            case "LIU":
                                                                BuffChamp.Pa = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                                break;
                                                            case "SRP":
                                                                BuffChamp.Pv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                                break;
                                                            default:
                                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper(), Ligne));
                                                                break;
                                                        }
                                                        break;
                                                    case "AAE":
                                                        switch (LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper())
                                                        {
                                                            case "SRP":
                                                                BuffChamp.Pv = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                                break;
                                                            default:
                                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper(), Ligne));
                                                                break;
                                                        }
                                                        break;
                                                    case "INF":
                                                        switch (LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper())
                                                        {
                                                            case "DPR":
                                                                BuffChamp.Pvs = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                                break;
                                                            default:
                                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[3].Champ.ToUpper(), Ligne));
                                                                break;
                                                        }
                                                        break;
                                                    case "AAB":
                                                        break;
                                                    default:
                                                        _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                        break;
                                                }
                                            }
                                            else
                                                _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", "PRI", Ligne));
                                            break;
                                        #endregion
                                        #region Ligne Détail
                                        // LIN starts a new article, so the previous one, if any,
                                        // is written and the buffer is reset first. Values set
                                        // before the first LIN other than store and dates, such as
                                        // a brand or a collection, are lost at this reset.
                                        case "LIN":
                                            TagPIA = false;
                                            _Enregistrement(Source, ref TagLIN, ref BuffChamp);
                                            string CodeBarre = LigneEdi.Segments[1].ChampSegments[0].Champ;
                                            // Element 3 holds the item number and its type code.
                                            // For LIN+1++123:EN, element 3 is 123:EN, so Gencod
                                            // becomes 123. Any type other than EN, UP or SRV is
                                            // reported and stops the read.
                                            switch (LigneEdi.Segments[3].ChampSegments[1].Champ.ToUpper())
                                            {
                                                case "EN":
                                                case "UP":
                                                case "SRV":
                                                    BuffChamp.Gencod = LigneEdi.Segments[3].ChampSegments[0].Champ;
                                                    break;
                                                default:
                                                    MessageErr(LoadPack.StringFormat("Format de codes barres \"{0}\" non supporté : {1}",
                                                        LigneEdi.Segments[3].ChampSegments[1].Champ.ToUpper(), Ligne));
                                                    throw new UEG_Exception(16777337);
                                            }
                                            // Set only after the barcode is accepted. Following
                                            // segments belong to this article until the next LIN
                                            // or UNT.
                                            TagLIN = true;
                                            break;
                                        #endregion
                                        #region Information de l'article
                                        case "PIA":
                                            // Element 2 holds the product identifier and its type
                                            // code. SA, SZ, CL, CG, GD and MN overwrite their
                                            // field. GU fills Marque, and GS or GN fill
                                            // Sous_Famille, only while the field is still empty.
                                            switch (LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper())
                                            {
                                                case "SA":
                                                    BuffChamp.Code_Modele = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "GU":
                                                    if (BuffChamp.Marque == "")
                                                        BuffChamp.Marque = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "GS":
                                                    if (BuffChamp.Sous_Famille == "")
                                                        BuffChamp.Sous_Famille = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "IN":
                                                    break;
                                                case "CC":
                                                    break;
                                                case "CG":
                                                    BuffChamp.Categorie1 = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "GD":
                                                    BuffChamp.Categorie2 = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "HS":
                                                case "ST":
                                                    break;
                                                case "MN":
                                                    BuffChamp.Categorie3 = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "SRV":
                                                    break;
                                                case "GN":
                                                    if (BuffChamp.Sous_Famille=="")
                                                        BuffChamp.Sous_Famille = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "SZ":
                                                    BuffChamp.Taille = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "CL":
                                                    BuffChamp.Color = LigneEdi.Segments[2].ChampSegments[0].Champ;
                                                    break;
                                                case "EN":
                                                    // Marks the article so that _Enregistrement does not
                                                    // write it. The BuffChamp copy constructor does not
                                                    // carry Filtre, so the mark lasts for this article
                                                    // only.
                                                    BuffChamp.Filtre = true; 
                                                    break;
                                                default:
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[2].ChampSegments[1].Champ.ToUpper(), Ligne));
                                                    break;
                                            }
                                            break;
                                        #endregion
                                        #region Information sur l'article
                                        case "IMD":
                                            // Element 1 is the format code, element 2 the
                                            // characteristic code and element 3 the description,
                                            // whose fourth component holds the text. For
                                            // IMD+F+35+:::RED, element 3 splits into three empty
                                            // components and RED, so Segments[3].ChampSegments[3]
                                            // is RED and Count is 4.
                                            switch(LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper()){
                                                case "A":
                                                    switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                    {
                                                        case "":
                                                            break;
                                                        case "35":
                                                            // IMD only fills an empty Color. PIA CL overwrites
                                                            // Color whenever it comes, so PIA CL wins whatever
                                                            // the order.
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            {
                                                                    if (BuffChamp.Color == "")
                                                                        BuffChamp.Color = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            }
                                                            break;
                                                        case "DSC":
                                                        case "ANM":
                                                            // A description only fills an empty Code_Modele,
                                                            // while PIA SA overwrites it whenever it comes.
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4 && BuffChamp.Code_Modele == "")
                                                                BuffChamp.Code_Modele = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        default:
                                                            //nothing
                                                            break;
                                                    }
                                                    break;
                                                case "B":
                                                    switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                    {

                                                        case "":
                                                            break;
                                                        case "35":
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            {
                                                                    if (BuffChamp.Color == "")
                                                                        BuffChamp.Color = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            }
                                                            break;
                                                        case "UP5":
                                                            // LongueurJambe is overwritten by every source that
                                                            // sets it, so the last one before the write wins.
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            {
                                                                BuffChamp.LongueurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            }
                                                            break;
                                                        default:
                                                            //nothing
                                                            break;
                                                    }
                                                    break;
                                                case "C":
                                                    switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                    {
                                                        case "":
                                                            break;
                                                        case "35":
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                            {
                                                                    if (BuffChamp.Color == "")
                                                                        BuffChamp.Color = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            }
                                                            break;
                                                        case "98":
                                                            // Taille is set from the text, or cleared when the
                                                            // fourth component is missing, so this also replaces
                                                            // a size from PIA SZ.
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                                BuffChamp.Taille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            else
                                                                BuffChamp.Taille = "";
                                                            break;
                                                        case "XX6":
                                                            // Collection is set from the text or cleared when
                                                            // the fourth component is missing, replacing any
                                                            // value from FTX, RFF or an earlier IMD.
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                                BuffChamp.Collection = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            else
                                                                BuffChamp.Collection = "";
                                                            break;
                                                        case "TDS":
                                                            if (BuffChamp.Matiere == "")
                                                            {
                                                                if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                                    BuffChamp.Matiere = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            }
                                                            break;
                                                        case "TPE":
                                                            if (BuffChamp.Sous_Famille == "")
                                                            {
                                                                if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                                    BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            }
                                                            break;
                                                        default:
                                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                            break;
                                                    }
                                                    break;
                                                case "D":
                                                    // There is no component count check here, so element
                                                    // 3 needs four components or the index fails and the
                                                    // segment error is raised.
                                                    if (BuffChamp.Sous_Famille == "")
                                                        BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                    break;
                                                case "E":
                                                    break;
                                                case "F":
                                                    // Under F, FIC and 35 give LongueurJambe, DSC gives
                                                    // LargeurJambe, ANM gives LibelleModele and SEA
                                                    // gives Collection. TPE and 2 fill Marque or
                                                    // Sous_Famille only while empty. Only 35 checks the
                                                    // component count first.
                                                    switch (LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper())
                                                    {
                                                        case "35":
                                                            if (LigneEdi.Segments[3].ChampSegments.Count >= 4)
                                                                BuffChamp.LongueurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "FIC":
                                                            BuffChamp.LongueurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "DSC":
                                                            BuffChamp.LargeurJambe = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "ANM":
                                                            BuffChamp.LibelleModele = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "TPE":
                                                            if (BuffChamp.Marque == "")
                                                                BuffChamp.Marque = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "SEA":
                                                            BuffChamp.Collection = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "2":
                                                            if (BuffChamp.Sous_Famille == "")
                                                                BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "STE":
                                                            // STE is the one source that replaces Sous_Famille
                                                            // every time. PIA GS followed by STE leaves the STE
                                                            // text, and STE followed by GS also leaves the STE
                                                            // text, because GS only fills an empty value.
                                                            BuffChamp.Sous_Famille = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "BRN":
                                                            // Length <= 1 lets BRN replace an empty or
                                                            // one-character Marque, while a longer value from
                                                            // PIA GU or IMD F/TPE stays.
                                                            if (BuffChamp.Marque.Length <= 1)
                                                                BuffChamp.Marque = LigneEdi.Segments[3].ChampSegments[3].Champ;
                                                            break;
                                                        case "SB":
                                                        case "":
                                                            break;
                                                        default:
                                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[2].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                            break;
                                                    }
                                                    break;
                                                case "FC":
                                                    break;
                                                default:
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                    break;
                                            }
                                            break;
                                        #endregion
                                        #region Quantité
                                        case "QTY":
                                            // Quantity is read only for Reception, Commande and
                                            // RecCde. Other types leave Qte empty, which the
                                            // eighteen-value layout does not use anyway.
                                            switch (TypeImportLue)
                                            {
                                                case Common.TImp.Reception:
                                                case Common.TImp.Commande:
                                                case Common.TImp.RecCde:
                                                    // Element 1 holds the qualifier, the quantity and
                                                    // the unit. A missing unit is added as PCE, so
                                                    // QTY+21:5 reads as 5 PCE. With only a qualifier,
                                                    // index 2 does not exist and the segment fails.
                                                    if (LigneEdi.Segments[1].ChampSegments.Count == 2)
                                                    {
                                                        LigneEdi.Segments[1].ChampSegments.Add(new ChampSegment());
                                                        LigneEdi.Segments[1].ChampSegments[2].Champ="PCE";
                                                    }
                                                    switch (LigneEdi.Segments[1].ChampSegments[2].Champ)
                                                    {
                                                        case "PCE":
                                                            // Only qualifiers 17, 21, 12, 192 and 193 set Qte,
                                                            // and the last one before the write wins.
                                                            switch (LigneEdi.Segments[1].ChampSegments[0].Champ)
                                                            {
                                                                case "17":
                                                                case "21":
                                                                case "12":
                                                                case "192":
                                                                case "193":
                                                                    BuffChamp.Qte = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                                    break;
                                                                default:
                                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ, Ligne));
                                                                    break;
                                                            }
                                                            break;
                                                        default:
                                                            _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[2].Champ.ToUpper(), Ligne));
                                                            break;
                                                    };
                                                    break;
                                                // The combined Modele | Commande value and any other
                                                // type leave Qte unchanged.
                                                case Common.TImp.Modele | Common.TImp.Commande:
                                                    break;
                                                default:
                                                    break;
                                            };
                                            break;
                                        #endregion
                                        #region Référence document
                                        case "RFF":
                                            // Element 1 holds the qualifier and the reference. ON
                                            // and VN both set BonCde on the reader, not in the
                                            // buffer, and SEA sets the article's Collection.
                                            switch (LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper())
                                            {
                                                case "ON":
                                                    BonCde = LigneEdi.Segments[1].ChampSegments[1].Champ; 
                                                    break;
                                                case "SEA" :
                                                    BuffChamp.Collection = LigneEdi.Segments[1].ChampSegments[1].Champ;
                                                    break;
                                                case "VN":
                                                    BonCde = LigneEdi.Segments[1].ChampSegments[1].Champ; 
                                                    break;
                                                case "DQ":
                                                case "PL":
                                                case "GN":
                                                case "VA":
                                                case "YC1":
                                                case "SS":
                                                    //pas besoin
                                                    break;
                                                default:
                                                    _IExtracteur.Message(LoadPack.StringFormat("Segment \"{0}\" non supporté : {1}", LigneEdi.Segments[1].ChampSegments[0].Champ.ToUpper(), Ligne));
                                                    break;
                                            }
                                            break;
                                        #endregion
                                        #region Différent indicateur de fonction
                                        case "CPS":
                                            // Only an element 1 value of 1 passes silently. Other
                                            // values are reported and processing goes on.
                                            if (LigneEdi.Segments[1].ChampSegments[0].Champ != "1")
                                            {
                                                _IExtracteur.Message(LoadPack.StringFormat("Descriteur CPS non supporté {0}", Ligne));
                                            }
                                            break;
                                        #endregion
                                        #region Information de partification random, ligne transport
                                        // The segments listed here are accepted and ignored, so
                                        // they raise no unsupported-segment message.
                                        case "PAC":
                                        case "GPS":
                                        case "TAX":
                                        case "TDT":
                                        case "TOD":
                                        case "LOC":
                                        case "MOA":
                                        case "UNS":
                                        case "CNT":
                                        case "EUP":
                                        case "PCI":
                                        case "GIN":
                                        case "MEA":
                                        case "ALI":
                                        case "CCI":
                                        case "CAV":
                                        case "HYN":
                                        case "HAN":
                                            //pas besoin
                                            break;
                                        #endregion
                                        default:
                                            // Any other segment tag is reported and skipped, and
                                            // the read goes on.
                                            _IExtracteur.Message(LoadPack.StringFormat("Le segment EDI {0} n'est pas pris en charge par le programme : {1}",
                                                LigneEdi.NomSegment, Ligne));
                                            break;
                                        #endregion
                                    }
                                }
                                break;
                        }
                        // Reached only when the segment ended without continue, return or
                        // exception. Once Step passes 3 it keeps selecting the default branch.
                        CptLigne++;
                        Step++;
                    }
                    catch (Exception e)
                    {
                        _BadLLigne(CptLigne, Ligne, e);
                    }
                }
            }
            finally
            {
                // Runs on a normal end, an early return and an exception alike: the file is
                // closed, and an open message or a missing UNZ is reported. After an exception
                // these reports come in addition to the thrown error.
                File.Close();
                if (!FinDeMessageNormal)
                    MessageErr(LoadPack.StringFormat("Erreur de fin de message la ligne UNT n'a pas été traité"));
                if (!FinTraitement)
                    MessageErr(LoadPack.StringFormat("Erreur de fin de fichier la ligne UNZ n'a pas été traité"));
            }
        }
        /// <summary>
        /// Checks the BGM segment, marks a message as open and maps the document code in element 1
        /// to an import type. Codes 25, 25E and 9 return the configured type, so those messages
        /// never fall into the wrong-type branch. 351 gives RecCde, and 231 and 220 give Commande.
        /// 345 throws a segment format error, and any other code is reported and stops the read.
        /// </summary>
        private Common.TImp _TraitmentBGM(UNA Una, string Ligne, ref int NombreInterchange, ref bool FinDeMessageNormal)
        {
            LigneEdi LigneEdi = LigneEdi.Extraction(Una, Ligne);
            if (LigneEdi.NomSegment == "BGM")
            {
                // An open message at this point means the previous message had no UNT. This is
                // reported, but processing goes on.
                if (!FinDeMessageNormal)
                    MessageErr(LoadPack.StringFormat("Erreur de fin de message la ligne UNT n'a pas été traité"));
                string DocumentCode = LigneEdi.Segments[1].ChampSegments[0].Champ;
                string MessageReference = LigneEdi.Segments[2].ChampSegments[0].Champ;
                // Counted once per BGM, that is once per message, for the UNZ check.
                NombreInterchange++;
                FinDeMessageNormal = false;
                switch (DocumentCode)
                {
                    case "25":
                        return _TypeImport;
                    case "25E":
                        return _TypeImport;
                    case "9":
                        return _TypeImport;
                    case "351":
                        return Common.TImp.RecCde;
                    case "231":
                        return Common.TImp.Commande;
                    case "220":
                        return Common.TImp.Commande;
                    case "345":
                        throw new UEG_Exception(16777338, new object[]{string.Format("\"{0}\" : {1} = {2}", "BGM/1", DocumentCode, Ligne)});
                    default:
                        MessageErr(LoadPack.StringFormat("Format \"{0}\" non supporté : {1}", DocumentCode, Ligne));
                        throw new UEG_Exception(16777337);
                }            
            }
            // Reached only when the segment is not a BGM.
            throw new UEG_Exception(16777338, new Object[]{string.Format("{0} - {1}", "BGM", Ligne)});
        }
        #region Fonction

        /// <summary>
        /// Replaces the caller's buffer with a new one that keeps only Code_Magasin, DateBon and
        /// DateLiv of the old one. With a null buffer, every field starts empty.
        /// </summary>
        private void _InitChamp(ref BuffChamp BuffChamp){
            BuffChamp = new BuffChamp(BuffChamp);
        }
        /// <summary>
        /// Faire l'enregistement
        /// </summary>
        /// <param name="Source">Source, peut être à null</param>
        private void _Enregistrement(TemplateObjet.ProgressTraitment Source, ref bool TagLIN, ref BuffChamp BuffChamp){

            // An article is written only if a LIN opened it and PIA EN did not filter it. In every
            // case the LIN mark is dropped and the buffer is reset, so header values other than
            // store and dates never reach a later article.
            if (TagLIN && !BuffChamp.Filtre)
            {
                // The record layout follows the configured _TypeImport and uses the reader's
                // current BonCde.
                string Entete = BuffChamp.ReturnChaine(_TypeImport, BonCde);
                // _ExtactionChamps receives the record first, and then _TraitmentEntete receives
                // the same text together with Source.
                _ExtactionChamps(Entete);
                try
                {
                    _TraitmentEntete(Source, Entete);
                }
                catch
                {
                    throw;
                }
            }
            TagLIN = false;
            _InitChamp(ref BuffChamp);
        }
        #endregion
        /// <summary>
        /// Reads one segment character by character, up to and including the next terminator that
        /// is not escaped. CLibre counts the run of release characters, and an odd count means the
        /// terminator is escaped. With ? and ', the text ABC?' goes on reading, while ABC??' ends
        /// the segment, the two release characters standing for one literal ?.
        /// </summary>
        private string _ReadEDI(StreamReader File, UNA UNA)
        {
            char[] buff=new char[1];
            String Ligne="";
            int CLibre = 0;
            while (File.Read(buff, 0, 1) != 0)
            {
                Ligne += buff[0];
                if (buff[0] == UNA.Suspensif)
                    CLibre++;
                if (buff[0] == UNA.Terminaison && (CLibre&1) == 0){
                    break;
                }
                // A line break clears what has been collected, so breaks between segments never
                // end up in the next segment. Any text of a segment that comes before a break
                // inside it is dropped as well.
                if (buff[0] == '\n' || buff[0]=='\r')
                    Ligne = "";
                // Any other character ends a run of release characters, so only directly adjacent
                // ones count.
                if (buff[0] != UNA.Suspensif)
                    CLibre = 0;                
            }
            // Reached at the terminator or at end of file. Escaped separators in the segment text
            // become the tags, so the later Splits do not cut on them. Escaped release characters
            // are replaced first.
            Ligne = Ligne
                    .Replace(UNA.Suspensif + UNA.Suspensif.ToString(), TagSuspensif)
                    .Replace(UNA.Suspensif + UNA.Terminaison.ToString(), TagTerminaison)
                    .Replace(UNA.Suspensif + UNA.Donnee.ToString(), TagDonnee)
                    .Replace(UNA.Suspensif + UNA.Element.ToString(), TagElement)
                    .Replace(UNA.Suspensif + UNA.Decimal.ToString(), TagDecimal);
            // The returned text still ends with the terminator, which LigneEdi.Extraction splits
            // off.
            return Ligne;
        }
        #region Class

        /// <summary>
        /// Holds the fields of the article being read, which segments of the message fill and
        /// ReturnChaine turns into one record. Empty strings, not null, mark a value not seen yet,
        /// and the fill-only-if-empty rules in Traitement rely on that.
        /// </summary>
        private class BuffChamp
        {
            #region Variables
            public string Code_Modele = "";
            public string LibelleModele = "";
            public string Matiere = "";
            public string Color = "";
            public string LongueurJambe = "";
            public string LargeurJambe = "";
            public string Code_Rayon = "";
            public string Sous_Famille = "";
            public string Taille = "";
            public string Gencod = ""; 
            public string Pa = "";
            public string Pv = "";
            public string Pvs = "";
            public string Marque = "";
            public string Collection = "";
            public string Categorie1 = "";
            public string Categorie2 = "";
            public string Categorie3 = "";
            public string Code_Magasin = "";
            public string Qte = "";
            public string DateLiv = "";
            public string DateBon = "";
            public bool Filtre = false;

            #endregion
            #region New
            public BuffChamp() { }
            /// <summary>
            /// Carries the header values from one article to the next: Code_Magasin and the two
            /// dates. Every other field, including Filtre, starts empty.
            /// </summary>
            public BuffChamp(BuffChamp BuffChamp) {
                if (BuffChamp != null)
                {
                    Code_Magasin = BuffChamp.Code_Magasin;
                    DateBon = BuffChamp.DateBon;
                    DateLiv = BuffChamp.DateLiv;
                }
            }
            #endregion
            #region Fonctions
                /// <summary>
                /// Builds the record as double-quoted values joined by ';', with no ';' after the
                /// last value. Reception, Commande and RecCde give eight values: DateBon,
                /// Code_Magasin, Gencod, Qte, Pa, Pv, DateLiv and BonCde. Any other type gives
                /// eighteen values. Embedded quotes are doubled only in text fields, so A"B becomes
                /// "A""B"; Gencod, Qte, Pa, Pv, Pvs, the dates and BonCde are written as read.
                /// </summary>
                public string ReturnChaine(Common.TImp TypeImport, string BonCde)
                {
                    StringBuilder Entete = new StringBuilder();
                    switch(TypeImport){
                        case Common.TImp.Reception:
                        case Common.TImp.Commande:
                        case Common.TImp.RecCde:
                            Entete
                                .Append("\"").Append(DateBon).Append("\";")//1
                                .Append("\"").Append(Code_Magasin.Replace("\"", "\"\"")).Append("\";")//2                                                                
                                .Append("\"").Append(Gencod).Append("\";")//3
                                .Append("\"").Append(Qte).Append("\";")//4
                                .Append("\"").Append(Pa).Append("\";")//5
                                .Append("\"").Append(Pv).Append("\";")//6
                                .Append("\"").Append(DateLiv).Append("\";")//7
                                .Append("\"").Append(BonCde).Append("\"");//8
                            break;
                        default:
                            Entete
                                .Append("\"").Append(Code_Modele.Replace("\"","\"\"")).Append("\";")//1
                                .Append("\"").Append(LibelleModele.Replace("\"", "\"\"")).Append("\";")//2
                                .Append("\"").Append(Matiere.Replace("\"", "\"\"")).Append("\";")//3
                                .Append("\"").Append(Color.Replace("\"", "\"\"")).Append("\";")//4
                                .Append("\"").Append(LongueurJambe.Replace("\"", "\"\"")).Append("\";")//5
                                .Append("\"").Append(LargeurJambe.Replace("\"", "\"\"")).Append("\";")//6
                                .Append("\"").Append(Code_Rayon.Replace("\"", "\"\"")).Append("\";")//7
                                .Append("\"").Append(Sous_Famille.Replace("\"", "\"\"")).Append("\";")//8
                                .Append("\"").Append(Taille.Replace("\"", "\"\"")).Append("\";")//9
                                .Append("\"").Append(Gencod).Append("\";")//10
                                .Append("\"").Append(Pa).Append("\";")//11
                                .Append("\"").Append(Pv).Append("\";")//12
                                .Append("\"").Append(Pvs).Append("\";")//13
                                .Append("\"").Append(Marque.Replace("\"", "\"\"")).Append("\";")//14
                                .Append("\"").Append(Collection.Replace("\"", "\"\"")).Append("\";")//15
                                .Append("\"").Append(Categorie1.Replace("\"", "\"\"")).Append("\";")//16
                                .Append("\"").Append(Categorie2.Replace("\"", "\"\"")).Append("\";")//17
                                .Append("\"").Append(Categorie3.Replace("\"", "\"\"")).Append("\"");//18
                            break;
                    }
                    return Entete.ToString();
                }
            #endregion
        }
        /// <summary>
        /// Separator set taken from a UNA segment: the characters at positions 3 to 6 and at 8,
        /// with the one at 7 skipped. With the default UNA:+.? ', Element is ':', Donnee is '+',
        /// Decimal is '.', Suspensif is '?' and Terminaison is the apostrophe.
        /// </summary>
        private class UNA
        {
            #region Variables
            public readonly char Element;
            public readonly char Donnee;
            public readonly char Decimal;
            public readonly char Suspensif;
            public readonly char Terminaison;
            #endregion
            #region New
            /// <summary>
            /// Needs at least nine characters, or an index fails. Text that does not start with UNA
            /// throws a format error.
            /// </summary>
            public UNA(string Ligne)
            {
                if (Ligne.Substring(0, 3).ToUpper() != "UNA")
                    throw new UEG_Exception(16777338, new Object[] { string.Format("{0} - {1}", "UNA", Ligne) });
                Element = Ligne[3];
                Donnee = Ligne[4];
                Decimal = Ligne[5];
                Suspensif = Ligne[6];
                Terminaison = Ligne[8];
            }
            /// <summary>
            /// Builds the default separators from a fixed service string.
            /// </summary>
            public UNA() : this("UNA:+.? '") { }
            #endregion
            #region Fonctions
            /// <summary>
            /// Reads exactly nine characters from the current position. If fewer are read, or they
            /// do not start with UNA, the defaults are returned. The reader is left after those
            /// characters, so the caller must start over before parsing segments.
            /// </summary>
            public static UNA Lecture(StreamReader File)
            {
                char[] buff = new char[9];
                if (File.Read(buff, 0, 9) == 9)
                {
                    String Valeur = "";
                    foreach (char A in buff)
                        Valeur += A;
                    if (Valeur.Substring(0, 3).ToUpper() == "UNA")
                    {
                        return new UNA(Valeur);
                    }
                }
                return new UNA();
            }
            /// <summary>
            /// Opens the file with the given encoding only for this check and closes it, even when
            /// reading throws.
            /// </summary>
            public static UNA Lecture(String Fichier, Encoding Encoding)
            {
                StreamReader File = new StreamReader(Fichier, Encoding);
                try
                {
                    return Lecture(File);
                }
                finally
                {
                    File.Close();
                }
            }
            #endregion
        }
        /// <summary>
        /// One segment split into data elements (Segments) and their components (ChampSegments).
        /// Segments[0].ChampSegments[0] is the segment tag, so Segments[i] is the i-th data element
        /// after the tag.
        /// </summary>
        private class LigneEdi
        {
            public string NomSegment
            {
                get
                {
                    string Ret = "";
                    try
                    {
                        // Returns an empty tag when Segments is unset or empty, so the tag tests
                        // in Traitement simply do not match.
                        Ret = Segments[0].ChampSegments[0].Champ;
                    }
                    catch
                    {
                    }
                    return Ret;
                }
            }
            public static LigneEdi Extraction(UNA UNA, string Ligne){
                LigneEdi LigneEdi = new LigneEdi();
                // Escaped terminators are tags by now, so the split only cuts at the final
                // terminator. Piece 1 is whatever follows it, normally empty, and any further
                // piece is dropped. At end of file without a terminator, Commentaire stays empty.
                string[] TableauLigne = Ligne.Split(UNA.Terminaison);
                if (TableauLigne.Length > 1)
                {
                    LigneEdi.Commentaire = TableauLigne[1];
                }
                LigneEdi.Segments = Segment.Extraction(UNA, TableauLigne[0]);
                                
                
                return LigneEdi;
            }
            public string Commentaire = "";
            /// <summary>
            /// Null until Extraction fills it.
            /// </summary>
            public List<Segment> Segments = null;
            public LigneEdi()
            {
            }
        }
        private class Segment
        {
            public List<ChampSegment> ChampSegments = null;
            public Segment()
            {
            }
            /// <summary>
            /// Splits on the data element separator, keeping empty elements, then splits each piece
            /// into components. LIN+1++123:EN gives LIN, 1, an empty element and 123:EN, which is
            /// why the item number sits at element 3.
            /// </summary>
            public static List<Segment> Extraction(UNA UNA, string Ligne)
            {
                List<Segment> Segments = new List<Segment>();
                string[] ChampSegmentString = Ligne.Split(UNA.Donnee);
                foreach (string Item in ChampSegmentString)
                {
                    Segment Segment = new Segment();
                    Segment.ChampSegments = ChampSegment.Extraction(UNA, Item);
                    Segments.Add(Segment);
                }
                return Segments;
            }
        }
        private class ChampSegment
        {
            public string Champ = "";
            public ChampSegment()
            {
            }
            /// <summary>
            /// Splits on the component separator first and only then turns each tag back into its
            /// character. AB?:C reaches this method as AB&lt;Element&gt;C, stays one component and
            /// comes out as AB:C.
            /// </summary>
            public static List<ChampSegment> Extraction(UNA UNA, string Ligne)
            {
                List<ChampSegment> Segments = new List<ChampSegment>();
                string[] ChampElementString = Ligne.Split(UNA.Element);
                foreach (string Item in ChampElementString)
                {
                    ChampSegment Segment = new ChampSegment();

                    string CleanChamp = Item
                            .Replace(TagTerminaison, UNA.Terminaison.ToString())
                            .Replace(TagDonnee, UNA.Donnee.ToString())
                            .Replace(TagElement, UNA.Element.ToString())
                            .Replace(TagDecimal, UNA.Decimal.ToString())
                            .Replace(TagSuspensif, UNA.Suspensif.ToString());
                    Segment.Champ = CleanChamp;
                    Segments.Add(Segment);
                }
                return Segments;
            }
        }
        #endregion
    }
}
