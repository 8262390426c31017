using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using TemplateObjet;
using mellaNia.NextGenEDI.Structure;

namespace mellaNia.NextGenEDI
{
    /// <summary>
    /// Lecture d'un fichier EDIFACT (EANCOM D96A) selon la structure d'un type de message
    /// (ORDERS, DESADV...) et mise à plat en lignes CSV selon le paramétrage d'export.
    /// </summary>
    /// <remarks>
    /// L'arbre rendu par Analyse suit la structure du message : UNB, UNG, UNH, BGM (qui porte le
    /// corps du message), UNT, UNE, UNZ. Chaque élément y a une clé (position dans la structure)
    /// ; le paramétrage retient les éléments exportés (clé longue : clé et qualifiants du
    /// segment), leur ordre, les blocs de segments qui ouvrent une nouvelle ligne et le type des
    /// colonnes. Une ligne CSV commence par le tag de sa ligne, suivi des éléments exportés de
    /// cette ligne dans l'ordre du paramétrage.
    /// </remarks>
    public class NextGenEDI
    {
        #region Constantes

        /// <summary>Préfixe des ressources XML de la structure des messages</summary>
        public const string CheminMessage = "mellaNia.NextGenEDI.Ressources.Messages.";
        /// <summary>Préfixe des ressources XML des listes de codes (une par élément codé)</summary>
        public const string CheminOption = "mellaNia.NextGenEDI.Ressources.Options.";
        public const string CheminAideElement = "mellaNia.NextGenEDI.Ressources.AideElements.";
        public const string CheminAideSegment = "mellaNia.NextGenEDI.Ressources.AideSegments.";
        public const string CheminAideSousSegment = "mellaNia.NextGenEDI.Ressources.AideSousSegments.";
        public const string CheminAideBloqueSegment = "mellaNia.NextGenEDI.Ressources.AideBloqueSegments.";

        /// <summary>Fichier d'aide de la norme lue (répertoire EANCOM D96A)</summary>
        private const string FichierNorme = "D96A.xml";

        /// <summary>Statut d'un segment ou d'un bloque obligatoire (M : mandatory)</summary>
        public const string Obligatoire = "M";

        /// <summary>Segment de début de message : il porte le corps du message</summary>
        public const string SegmentBGM = "BGM";

        /// <summary>Types de colonne acceptés : alphanumérique, numérique, date</summary>
        private static readonly string[] TypesColonne = new string[] { "", "A", "N", "D" };

        #endregion

        #region Aides de la norme (chargées une fois)

        private static readonly object _SyncAides = new object();

        internal static AideElements _AideElements = null;
        internal static AideSegments _AideSegments = null;
        internal static AideSousSegments _AideSousSegments = null;
        internal static AideBloqueSegments _AideBloqueSegments = null;
        internal static Dictionary<string, Options> _Options = null;

        private static void _ChargerAides()
        {
            lock (_SyncAides)
            {
                if (_AideElements != null) return;

                AideElements Elements = AideElements.LoadFromRecourceXML(FichierNorme);
                AideSousSegments SousSegments = AideSousSegments.LoadFromRecourceXML(FichierNorme);
                AideSegments Segments = AideSegments.LoadFromRecourceXML(FichierNorme);
                AideBloqueSegments BloqueSegments = AideBloqueSegments.LoadFromRecourceXML(FichierNorme);
                _Options = Options.ReadOptions(CheminOption);
                _AideSousSegments = SousSegments;
                _AideSegments = Segments;
                _AideBloqueSegments = BloqueSegments;
                // Les éléments en dernier : ils marquent le chargement terminé.
                _AideElements = Elements;
            }
        }

        #endregion

        #region Types imbriqués

        /// <summary>
        /// Un élément de données d'un segment lu : ses composants séparés par le séparateur de
        /// composants. Le premier élément d'un segment est son tag.
        /// </summary>
        public class _Segment
        {
            public readonly List<_ChampSegment> ChampSegments = new List<_ChampSegment>();
        }

        /// <summary>Un composant d'un élément de données lu</summary>
        public class _ChampSegment
        {
            public string Champ = "";
        }

        /// <summary>
        /// Un bloque de segments qui ouvre une nouvelle ligne d'export : Mode 1, chaque
        /// occurrence du bloque fait une ligne puis la ligne englobante reprend ; Mode 2
        /// (retour), la ligne englobante repart sur une nouvelle ligne après le bloque.
        /// </summary>
        public class OrdreNewLigne
        {
            public string Cle = "";
            public int Mode = 1;
            public string Champ = "";
        }

        /// <summary>Type donné à la colonne d'un élément (clé courte)</summary>
        public class TypeColonne
        {
            public string Cle = "";
            public string Type = "";
        }

        /// <summary>
        /// Identification d'un élément exporté : l'élément (Donnee) et les qualifiants de son
        /// segment (InfoTags : éléments codés porteurs d'une valeur). La clé distingue par
        /// exemple la référence d'une commande (RFF+ON) de celle d'un bon de livraison (RFF+DQ).
        /// </summary>
        public class TagOptions
        {
            public class Infos
            {
                [XmlAttribute]
                public string Code = "";
                [XmlAttribute]
                public string Valeur = "";

                public Infos()
                {
                }

                public Infos(string Code, string Valeur)
                {
                    this.Code = Code;
                    this.Valeur = Valeur;
                }
            }

            /// <summary>Clé longue de l'élément exporté</summary>
            public string Cle = "";
            public Infos Donnee = new Infos();
            public List<Infos> InfoTags = new List<Infos>();

            /// <summary>Position de la colonne dans sa ligne (0 est le tag de la ligne)</summary>
            [XmlIgnore]
            public int SousOrdre = 0;

            public TagOptions()
            {
            }

            public TagOptions(Element Element)
                : this()
            {
                Donnee = new Infos(Element.Code, Element.Valeur);
                if (Element.Segment == null || _Options == null) return;

                // Les qualifiants : éléments du même segment qui ont une liste de codes et une valeur.
                List<int> Positions = new List<int>(Element.Segment.DicElements.Keys);
                Positions.Sort();
                foreach (int Pos in Positions)
                {
                    Element Qualifiant = Element.Segment.DicElements[Pos];
                    if (Qualifiant == Element || !Qualifiant.Donnee) continue;
                    if (_Options.ContainsKey(Qualifiant.Code))
                        InfoTags.Add(new Infos(Qualifiant.Code, Qualifiant.Valeur));
                }
            }

            /// <summary>
            /// Les qualifiants sous la forme code.valeur séparés par '-', "" s'il n'y en a pas.
            /// Exemple : "1153.ON".
            /// </summary>
            public string GetKey()
            {
                StringBuilder Cle = new StringBuilder();
                foreach (Infos Info in InfoTags)
                {
                    if (Cle.Length > 0) Cle.Append('-');
                    Cle.Append(Info.Code).Append('.').Append(Info.Valeur);
                }
                return Cle.ToString();
            }
        }

        /// <summary>Paramétrage d'export enregistré en XML (LoadParamXml)</summary>
        public class Parametres : SerializableXml<Parametres>
        {
            public ParametreExport ParametreExport = new ParametreExport();
            /// <summary>Eléments exportés, dans l'ordre des colonnes</summary>
            public List<TagOptions> Exports = new List<TagOptions>();
            public List<OrdreNewLigne> NewLignes = new List<OrdreNewLigne>();
            public List<TypeColonne> TypeColonnes = new List<TypeColonne>();
        }

        #endregion

        #region Variables

        private readonly string _TVersion = "";
        private readonly Messages _Messages = null;
        private Encoding _Encoding = Encoding.Default;

        /// <summary>Les parties vides en fin de segment ne sont pas gardées (voir Segment.ToSegment)</summary>
        internal bool _SansSousSeg = false;
        private bool _SansSeg = false;
        private bool _Controle = false;
        private int _CptSegment = 0;

        private ParametreExport _ParametreExport = new ParametreExport();
        private readonly Dictionary<string, TagOptions> _Exports = new Dictionary<string, TagOptions>();
        private readonly List<string> _Ordre = new List<string>();
        private readonly List<OrdreNewLigne> _NewLignes = new List<OrdreNewLigne>();
        private readonly Dictionary<string, string> _TypeColonnes = new Dictionary<string, string>();

        #endregion

        #region Construction

        /// <summary>
        /// Charge la structure du type de message TVersion (ORDERS, DESADV...) et les aides de la norme.
        /// </summary>
        public NextGenEDI(string TVersion)
        {
            _TVersion = TVersion;
            _ChargerAides();
            _Messages = Messages.LoadFromRecourceXML(TVersion + ".xml");
        }

        /// <summary>Nombre de segments lus par la dernière analyse</summary>
        public int CptSegment { get { return _CptSegment; } }

        public void SetEncoding(Encoding Encoding)
        {
            _Encoding = Encoding;
        }

        /// <summary>
        /// Charge le paramétrage d'export ; un paramétrage vide ne permet pas l'analyse et lève une exception.
        /// </summary>
        public void LoadParamXml(string ParamXml)
        {
            if (string.IsNullOrEmpty(ParamXml))
                throw new ArgumentException("Paramétrage EDI vide");

            Parametres Parametres = Parametres.LoadFromXML(ParamXml);

            _ParametreExport = Parametres.ParametreExport ?? new ParametreExport();
            _Exports.Clear();
            _Ordre.Clear();
            foreach (TagOptions To in Parametres.Exports)
            {
                if (_Exports.ContainsKey(To.Cle)) continue;
                _Exports.Add(To.Cle, To);
                _Ordre.Add(To.Cle);
            }
            _NewLignes.Clear();
            _NewLignes.AddRange(Parametres.NewLignes);
            _TypeColonnes.Clear();
            foreach (TypeColonne Tc in Parametres.TypeColonnes)
                _TypeColonnes[Tc.Cle] = Tc.Type;
        }

        #endregion

        #region Aides

        public AideSegment RetourInfo(Segment Segment)
        {
            AideSegment Aide;
            return _AideSegments.DicSegments.TryGetValue(Segment.Code, out Aide) ? Aide : null;
        }

        public AideBloqueSegment RetourInfo(BloqueSegment BloqueSegment)
        {
            AideBloqueSegment Aide;
            return _AideBloqueSegments.DicBloqueSegments.TryGetValue(BloqueSegment.Code, out Aide) ? Aide : null;
        }

        public AideSousSegment RetourInfo(SousSegment SousSegment)
        {
            AideSousSegment Aide;
            return _AideSousSegments.DicSousSegments.TryGetValue(SousSegment.Code, out Aide) ? Aide : null;
        }

        public AideElement RetourInfo(Element Element)
        {
            return RetourInfoElement(Element.Code);
        }

        public AideElement RetourInfoElement(string Code)
        {
            AideElement Aide;
            return _AideElements.DicElements.TryGetValue(Code, out Aide) ? Aide : null;
        }

        /// <summary>Liste des codes de l'élément, null s'il n'est pas codé</summary>
        public Options RetourInfoOptions(Element Element)
        {
            return RetourInfoOptions(Element.Code);
        }

        public Options RetourInfoOptions(string Code)
        {
            Options Options;
            return _Options.TryGetValue(Code, out Options) ? Options : null;
        }

        #endregion

        #region Analyse

        /// <summary>
        /// Lit le fichier et range ses segments dans la structure du message.
        /// </summary>
        /// <param name="SansSeg">ne rend que les segments présents dans le fichier ; sinon les
        /// segments absents de la structure sont rendus aussi (FileExist à false)</param>
        /// <param name="SansSousSeg">les parties vides en fin de segment ne sont pas gardées</param>
        /// <param name="Controle">un segment hors structure est rendu en erreur au lieu
        /// d'arrêter la lecture</param>
        public List<BloqueSegment> Analyse(ProgressTraitment Source, string FileName, bool SansSeg, bool SansSousSeg, bool Controle)
        {
            _SansSeg = SansSeg;
            _SansSousSeg = SansSousSeg;
            _Controle = Controle;

            List<List<_Segment>> Lignes = _LectureFichier(FileName);
            _CptSegment = Lignes.Count;

            List<BloqueSegment> Racine = new List<BloqueSegment>();
            int Pos = 0;
            _AnalyseRacine(Source, Lignes, ref Pos, Racine);

            foreach (BloqueSegment Bloque in Racine)
                Bloque._CalCulCleSegmentDeDonnee("");

            return Racine;
        }

        /// <summary>
        /// Découpe le fichier en segments, éléments et composants selon l'UNA (par défaut
        /// ":+.? '") ; le caractère d'échappement protège le séparateur qui le suit. Le segment
        /// UNA n'est pas rendu.
        /// </summary>
        private List<List<_Segment>> _LectureFichier(string FileName)
        {
            string Texte;
            using (StreamReader Reader = new StreamReader(FileName, _Encoding))
                Texte = Reader.ReadToEnd();

            char Composant = ':', Donnee = '+', Suspensif = '?', Terminaison = '\'';
            int Debut = 0;
            if (Texte.Length >= 9 && Texte.Substring(0, 3).ToUpper() == "UNA")
            {
                Composant = Texte[3];
                Donnee = Texte[4];
                Suspensif = Texte[6];
                Terminaison = Texte[8];
                Debut = 9;
            }

            List<List<_Segment>> Lignes = new List<List<_Segment>>();
            List<_Segment> Ligne = new List<_Segment>();
            _Segment Courant = new _Segment();
            StringBuilder Champ = new StringBuilder();
            bool Vide = true;

            for (int i = Debut; i < Texte.Length; i++)
            {
                char c = Texte[i];
                if (c == Suspensif && i + 1 < Texte.Length)
                {
                    Champ.Append(Texte[++i]);
                    Vide = false;
                }
                else if (c == Composant)
                {
                    Courant.ChampSegments.Add(new _ChampSegment() { Champ = Champ.ToString() });
                    Champ.Length = 0;
                    Vide = false;
                }
                else if (c == Donnee)
                {
                    Courant.ChampSegments.Add(new _ChampSegment() { Champ = Champ.ToString() });
                    Ligne.Add(Courant);
                    Courant = new _Segment();
                    Champ.Length = 0;
                    Vide = false;
                }
                else if (c == Terminaison)
                {
                    Courant.ChampSegments.Add(new _ChampSegment() { Champ = Champ.ToString() });
                    Ligne.Add(Courant);
                    Lignes.Add(Ligne);
                    Ligne = new List<_Segment>();
                    Courant = new _Segment();
                    Champ.Length = 0;
                    Vide = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    // Retours à la ligne entre les segments : ignorés.
                }
                else
                {
                    Champ.Append(c);
                    Vide = false;
                }
            }
            // Un dernier segment sans terminaison est gardé.
            if (!Vide)
            {
                Courant.ChampSegments.Add(new _ChampSegment() { Champ = Champ.ToString() });
                Ligne.Add(Courant);
                Lignes.Add(Ligne);
            }

            // Les composants vides en fin d'élément ne portent rien : un élément vide n'a aucun composant.
            foreach (List<_Segment> L in Lignes)
                foreach (_Segment S in L)
                    while (S.ChampSegments.Count > 0 && S.ChampSegments[S.ChampSegments.Count - 1].Champ == "")
                        S.ChampSegments.RemoveAt(S.ChampSegments.Count - 1);

            return Lignes;
        }

        private static string _Tag(List<_Segment> Ligne)
        {
            if (Ligne.Count == 0 || Ligne[0].ChampSegments.Count == 0) return "";
            return Ligne[0].ChampSegments[0].Champ.ToUpper();
        }

        /// <summary>Le bloque commence par ce tag : son premier segment porte ce code</summary>
        private static bool _Commence(BloqueSegment Bloque, string Tag)
        {
            if (Bloque is Segment) return Bloque.Code == Tag;
            return Bloque.Segments.Count > 0 && _Commence(Bloque.Segments[0], Tag);
        }

        /// <summary>
        /// Niveau racine : l'enveloppe (UNB, UNG, UNH, BGM, UNT, UNE, UNZ) peut se répéter, la
        /// recherche reprend au début de la structure quand le tag n'est pas plus loin.
        /// </summary>
        private void _AnalyseRacine(ProgressTraitment Source, List<List<_Segment>> Lignes, ref int Pos, List<BloqueSegment> Racine)
        {
            Segments Modele = _Messages.Segments;
            bool[] Presents = new bool[Modele.Count];
            int i = 0;
            while (Pos < Lignes.Count)
            {
                if (Source != null) Source.CancelCheck();
                string Tag = _Tag(Lignes[Pos]);
                int j = _Recherche(Modele, i, Tag);
                if (j < 0) j = _Recherche(Modele, 0, Tag);
                if (j < 0)
                {
                    _HorsStructure(Lignes[Pos], Racine);
                    Pos++;
                    continue;
                }
                Presents[j] = true;
                _AnalyseOccurrences(Source, Modele[j], Lignes, ref Pos, Racine);
                i = j + 1;
            }
            if (!_SansSeg)
                for (int k = 0; k < Modele.Count; k++)
                    if (!Presents[k]) Racine.Add(_Absent(Modele[k]));
        }

        /// <summary>
        /// Range les segments d'un niveau de la structure tant que leurs tags s'y trouvent, dans
        /// l'ordre de la structure ; un tag absent du niveau rend la main au niveau englobant.
        /// </summary>
        private void _AnalyseNiveau(ProgressTraitment Source, Segments Modele, List<List<_Segment>> Lignes, ref int Pos, Segments Sortie)
        {
            int i = 0;
            while (Pos < Lignes.Count)
            {
                if (Source != null) Source.CancelCheck();
                int j = _Recherche(Modele, i, _Tag(Lignes[Pos]));
                if (j < 0) break;
                if (!_SansSeg)
                    for (int k = i; k < j; k++) Sortie.Add(_Absent(Modele[k]));
                _AnalyseOccurrences(Source, Modele[j], Lignes, ref Pos, Sortie);
                i = j + 1;
            }
            if (!_SansSeg)
                for (int k = i; k < Modele.Count; k++) Sortie.Add(_Absent(Modele[k]));
        }

        private static int _Recherche(Segments Modele, int Debut, string Tag)
        {
            for (int j = Debut; j < Modele.Count; j++)
                if (_Commence(Modele[j], Tag)) return j;
            return -1;
        }

        /// <summary>
        /// Les occurrences successives d'un segment ou d'un bloque de la structure ; chacune est
        /// comptée (Cpt, comparé à CptMax).
        /// </summary>
        private void _AnalyseOccurrences(ProgressTraitment Source, BloqueSegment Modele, List<List<_Segment>> Lignes, ref int Pos, IList<BloqueSegment> Sortie)
        {
            List<BloqueSegment> Occurrences = new List<BloqueSegment>();
            string Tag = _Tag(Lignes[Pos]);
            do
            {
                BloqueSegment Occurrence;
                if (Modele is Segment)
                {
                    Segment Seg = ((Segment)Modele).ToSegment(this, Lignes[Pos]);
                    Pos++;
                    // Les segments fils suivent leur segment (BGM porte le corps du message).
                    _AnalyseNiveau(Source, Modele.Segments, Lignes, ref Pos, Seg.Segments);
                    Occurrence = Seg;
                }
                else
                {
                    Occurrence = Modele.ToBloqueSegment(this);
                    _AnalyseNiveau(Source, Modele.Segments, Lignes, ref Pos, Occurrence.Segments);
                }
                Occurrence._FileExist = true;
                Occurrences.Add(Occurrence);
                Sortie.Add(Occurrence);
            }
            while (Pos < Lignes.Count && _Tag(Lignes[Pos]) == Tag && _Commence(Modele, Tag));

            foreach (BloqueSegment Occurrence in Occurrences)
            {
                Occurrence._Cpt = Occurrences.Count;
                if (Occurrences.Count > Modele.CptMax && Modele.CptMax > 0 && _Controle)
                    Occurrence.AddMessageErr(string.Format("{0} : {1} / {2}", Modele.Code, Occurrences.Count, Modele.CptMax));
            }
        }

        /// <summary>
        /// Segment de la structure absent du fichier : rendu tel que la structure le décrit.
        /// </summary>
        private BloqueSegment _Absent(BloqueSegment Modele)
        {
            if (Modele is Segment)
                return ((Segment)Modele).ToSegment(this, true);
            return Modele.ToBloqueSegment(this, true);
        }

        /// <summary>
        /// Segment hors de la structure du message : en contrôle il est rendu en erreur, sinon la
        /// lecture s'arrête.
        /// </summary>
        private void _HorsStructure(List<_Segment> Ligne, List<BloqueSegment> Racine)
        {
            string Tag = _Tag(Ligne);
            string Message = string.Format("Segment {0} hors de la structure du message {1}", Tag, _TVersion);
            if (!_Controle)
                throw new Exception(Message);

            Segment Inconnu = new Segment() { Code = Tag, NextGenEDI = this };
            Inconnu._FileExist = true;
            Inconnu._Cpt = 1;
            Inconnu.AddMessageErr(Message);
            Racine.Add(Inconnu);
        }

        #endregion

        #region Paramétrage de l'export

        public bool IsExport(Element Element)
        {
            return _Exports.ContainsKey(Element.GetKeyLong());
        }

        /// <summary>Ajoute l'élément aux colonnes exportées, ou l'en retire s'il y est.</summary>
        public void AddRemoveDonnee(Element Element)
        {
            string Cle = Element.GetKeyLong();
            if (_Exports.ContainsKey(Cle))
            {
                _Exports.Remove(Cle);
                _Ordre.Remove(Cle);
            }
            else
            {
                TagOptions To = new TagOptions(Element);
                To.Cle = Cle;
                _Exports.Add(Cle, To);
                _Ordre.Add(Cle);
            }
        }

        /// <summary>Nombre de colonnes : le tag de ligne et les éléments de la plus longue ligne</summary>
        public int GetCountExport()
        {
            int Max = 0;
            foreach (List<string> Ligne in GetEnumerableOrdre())
                Max = Math.Max(Max, Ligne.Count);
            return Max + 1;
        }

        /// <summary>Les clés des éléments exportés dans l'ordre des colonnes</summary>
        public IEnumerable<string> GetEnumerableOrdreOriginal()
        {
            return new List<string>(_Ordre);
        }

        /// <summary>
        /// Les clés exportées par ligne : d'abord la ligne de message, puis la ligne de chaque
        /// bloque qui ouvre une nouvelle ligne, chacune dans l'ordre des colonnes.
        /// </summary>
        public IEnumerable<List<string>> GetEnumerableOrdre()
        {
            List<List<string>> Lignes = new List<List<string>>();
            foreach (KeyValuePair<string, List<string>> Ligne in _OrdreParLigne())
                Lignes.Add(Ligne.Value);
            return Lignes;
        }

        /// <summary>Les clés exportées rangées par ligne (clé du bloque, "" pour la ligne de message)</summary>
        private List<KeyValuePair<string, List<string>>> _OrdreParLigne()
        {
            Dictionary<string, List<string>> ParLigne = new Dictionary<string, List<string>>();
            List<KeyValuePair<string, List<string>>> Lignes = new List<KeyValuePair<string, List<string>>>();
            ParLigne.Add("", new List<string>());
            Lignes.Add(new KeyValuePair<string, List<string>>("", ParLigne[""]));
            foreach (OrdreNewLigne Nl in _NewLignes)
            {
                if (ParLigne.ContainsKey(Nl.Cle)) continue;
                ParLigne.Add(Nl.Cle, new List<string>());
                Lignes.Add(new KeyValuePair<string, List<string>>(Nl.Cle, ParLigne[Nl.Cle]));
            }
            foreach (string Cle in _Ordre)
                ParLigne[_LigneDe(Cle)].Add(Cle);
            return Lignes;
        }

        /// <summary>
        /// Les options de l'élément exporté de clé Cle, avec sa position dans sa ligne ; null si
        /// la clé n'est pas exportée.
        /// </summary>
        public TagOptions GetTagOptions(string Cle)
        {
            TagOptions To;
            if (!_Exports.TryGetValue(Cle, out To)) return null;
            foreach (List<string> Ligne in GetEnumerableOrdre())
            {
                int Index = Ligne.IndexOf(Cle);
                if (Index >= 0) To.SousOrdre = Index + 1;
            }
            return To;
        }

        /// <summary>Place l'élément exporté Cle à la position Index de l'ordre des colonnes.</summary>
        public void SerOrdre(string Cle, int Index)
        {
            if (!_Ordre.Remove(Cle)) return;
            if (Index < 0) Index = 0;
            if (Index > _Ordre.Count) Index = _Ordre.Count;
            _Ordre.Insert(Index, Cle);
        }

        /// <summary>La ligne d'un élément : le plus proche bloque englobant qui ouvre une nouvelle ligne.</summary>
        private string _LigneDe(string Cle)
        {
            string Ligne = "";
            foreach (OrdreNewLigne Nl in _NewLignes)
                if (Cle.StartsWith(Nl.Cle + "-") && Nl.Cle.Length > Ligne.Length)
                    Ligne = Nl.Cle;
            return Ligne;
        }

        private OrdreNewLigne _NewLigne(string Cle)
        {
            foreach (OrdreNewLigne Nl in _NewLignes)
                if (Nl.Cle == Cle) return Nl;
            return null;
        }

        /// <summary>
        /// Mode du bloque : 0 pas de nouvelle ligne, 1 nouvelle ligne, 2 nouvelle ligne avec
        /// retour ; Value reçoit le tag de la ligne.
        /// </summary>
        public int IsNewLigne(BloqueSegment BloqueSegment, ref string Value)
        {
            OrdreNewLigne Nl = _NewLigne(BloqueSegment.GetKeyShort());
            if (Nl == null)
            {
                Value = "";
                return 0;
            }
            Value = Nl.Champ;
            return Nl.Mode;
        }

        /// <summary>Passe le bloque au mode suivant : aucune, nouvelle ligne, avec retour, aucune.</summary>
        public void AddRemoveNewLigne(BloqueSegment BloqueSegment, string Champ)
        {
            string Cle = BloqueSegment.GetKeyShort();
            OrdreNewLigne Nl = _NewLigne(Cle);
            if (Nl == null)
                _NewLignes.Add(new OrdreNewLigne() { Cle = Cle, Mode = 1, Champ = Champ ?? "" });
            else if (Nl.Mode == 1)
                Nl.Mode = 2;
            else
                _NewLignes.Remove(Nl);
        }

        /// <summary>Tag des lignes du bloque ; le bloque ouvre une nouvelle ligne s'il ne le faisait pas.</summary>
        public void SetChampNewLigne(BloqueSegment BloqueSegment, string Champ)
        {
            string Cle = BloqueSegment.GetKeyShort();
            OrdreNewLigne Nl = _NewLigne(Cle);
            if (Nl == null)
                _NewLignes.Add(new OrdreNewLigne() { Cle = Cle, Mode = 1, Champ = Champ });
            else
                Nl.Champ = Champ;
        }

        /// <summary>Tag des lignes de message (ouvertes par BGM)</summary>
        public void SetChampNewLigneDefaut(string Champ)
        {
            _ParametreExport.DefautEntete = Champ;
        }

        /// <summary>
        /// Type de la colonne de l'élément (A, N, D ou vide) ; rend true si le type n'est pas
        /// reconnu (il est gardé, la colonne reste alors sans conversion).
        /// </summary>
        public bool SetChampNewTypeColonne(Element Element, string Champ)
        {
            string Type = (Champ ?? "").Trim().ToUpper();
            _TypeColonnes[Element.GetKeyShort()] = Type;
            return Array.IndexOf(TypesColonne, Type) < 0;
        }

        public string IsChampNewTypeColonne(Element Element)
        {
            string Type;
            return _TypeColonnes.TryGetValue(Element.GetKeyShort(), out Type) ? Type : "";
        }

        #endregion

        #region Export CSV

        private class LigneCSV
        {
            public string Cle = "";
            public string Tag = "";
            /// <summary>La ligne de message a déjà reçu son BGM</summary>
            public bool Message = false;
            public readonly Dictionary<string, string> Valeurs = new Dictionary<string, string>();
        }

        /// <summary>
        /// Met l'analyse à plat : chaque message (BGM) ouvre une ligne de message, chaque
        /// occurrence d'un bloque paramétré en nouvelle ligne ouvre une ligne de ce bloque ; une
        /// ligne porte son tag puis les valeurs de ses éléments exportés. Une ligne sans valeur
        /// n'est pas rendue.
        /// </summary>
        public List<string[]> CalculCSV(List<BloqueSegment> ListeAnalyse)
        {
            List<string[]> Resultat = new List<string[]>();
            Dictionary<string, List<string>> ParLigne = new Dictionary<string, List<string>>();
            foreach (KeyValuePair<string, List<string>> Ligne in _OrdreParLigne())
                ParLigne.Add(Ligne.Key, Ligne.Value);
            int Taille = GetCountExport();

            Stack<LigneCSV> Pile = new Stack<LigneCSV>();
            Pile.Push(new LigneCSV() { Tag = _ParametreExport.DefautEntete });
            foreach (BloqueSegment Bloque in ListeAnalyse)
                _CalculCSV(Bloque, Pile, ParLigne, Taille, Resultat);
            while (Pile.Count > 0)
                _Ecrire(Pile.Pop(), ParLigne, Taille, Resultat);
            return Resultat;
        }

        private void _CalculCSV(BloqueSegment Bloque, Stack<LigneCSV> Pile, Dictionary<string, List<string>> ParLigne, int Taille, List<string[]> Resultat)
        {
            if (!Bloque.FileExist) return;

            if (Bloque.Code == SegmentBGM && Bloque is Segment)
            {
                // Un nouveau message : la ligne du message précédent est écrite ; les valeurs
                // lues avant le premier BGM (UNB, UNH) restent sur la ligne de ce message.
                while (Pile.Count > 1) _Ecrire(Pile.Pop(), ParLigne, Taille, Resultat);
                if (Pile.Peek().Message)
                {
                    _Ecrire(Pile.Pop(), ParLigne, Taille, Resultat);
                    Pile.Push(new LigneCSV() { Tag = _ParametreExport.DefautEntete });
                }
                Pile.Peek().Message = true;
            }

            OrdreNewLigne Nl = (Bloque is Segment) ? null : _NewLigne(Bloque.GetKeyShort());
            if (Nl != null)
                Pile.Push(new LigneCSV() { Cle = Nl.Cle, Tag = Nl.Champ });

            if (Bloque is Segment)
                foreach (Element Element in ((Segment)Bloque).DicElements.Values)
                {
                    if (!Element.Donnee) continue;
                    string Cle = Element.GetKeyLong();
                    if (_Exports.ContainsKey(Cle))
                        Pile.Peek().Valeurs[Cle] = _Formate(Element);
                }

            foreach (BloqueSegment Fils in Bloque.Segments)
                _CalculCSV(Fils, Pile, ParLigne, Taille, Resultat);

            if (Nl != null)
            {
                _Ecrire(Pile.Pop(), ParLigne, Taille, Resultat);
                if (Nl.Mode == 2)
                {
                    // Retour : la ligne englobante est écrite et repart sur une nouvelle ligne.
                    LigneCSV Englobante = Pile.Pop();
                    _Ecrire(Englobante, ParLigne, Taille, Resultat);
                    Pile.Push(new LigneCSV() { Cle = Englobante.Cle, Tag = Englobante.Tag });
                }
            }
        }

        private static void _Ecrire(LigneCSV Ligne, Dictionary<string, List<string>> ParLigne, int Taille, List<string[]> Resultat)
        {
            if (Ligne.Valeurs.Count == 0) return;
            string[] Champs = new string[Taille];
            for (int i = 0; i < Taille; i++) Champs[i] = "";
            Champs[0] = Ligne.Tag ?? "";
            List<string> Cles;
            if (ParLigne.TryGetValue(Ligne.Cle, out Cles))
                for (int i = 0; i < Cles.Count; i++)
                {
                    string Valeur;
                    if (Ligne.Valeurs.TryGetValue(Cles[i], out Valeur)) Champs[i + 1] = Valeur;
                }
            Resultat.Add(Champs);
        }

        /// <summary>
        /// Valeur de l'élément selon le type de sa colonne : N nombre au séparateur décimal
        /// courant, D date CCYYMMDD ou YYMMDD en date courte ; sinon la valeur lue.
        /// </summary>
        private string _Formate(Element Element)
        {
            string Valeur = Element.Valeur;
            switch (IsChampNewTypeColonne(Element))
            {
                case "N":
                    decimal Nombre;
                    if (decimal.TryParse(Valeur.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out Nombre))
                        return Nombre.ToString(CultureInfo.CurrentCulture);
                    return Valeur;
                case "D":
                    DateTime Date;
                    if (DateTime.TryParseExact(Valeur, new string[] { "yyyyMMdd", "yyMMdd", "yyyyMMddHHmm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out Date))
                        return Date.ToShortDateString();
                    return Valeur;
                default:
                    return Valeur;
            }
        }

        #endregion
    }
}
