using System;
using System.ComponentModel;
using System.Xml.Serialization;
using TemplateObjet;
using TemplateObjet.ParamsControl.TypeParametre;

namespace GestionBase.Carte
{
    /// <summary>
    /// Action d'un type de carte. Les noms Carte* et Atout/Pourcentage sont les autres noms sous
    /// lesquels le code lit les mêmes valeurs (TRemise pose CarteRemise, l'écran compare à Remise).
    /// Les valeurs sont stockées dans le XML du type de carte.
    /// </summary>
    public enum TypeCarte
    {
        [Description("Carte de fidélité")]
        Fidelite = 0,
        [Description("Carte à points")]
        Point = 1,
        [Description("Carte de remise")]
        Remise = 2,
        CarteFidelite = Fidelite,
        CartePoint = Point,
        Atout = Point,
        CarteRemise = Remise,
        Pourcentage = Remise,
        /// <summary>Carte sans avantage (options communes seules) : le type d'une option qui n'est d'aucune sorte.</summary>
        [Description("Sans avantage")]
        Aucun = 3,
    }

    /// <summary>
    /// Règle de validité (et de renouvellement) d'une carte. La fiche du type nomme les mêmes règles
    /// par leur champ : JoursMaj (ses jours, renouvelée si l'option le dit), JoursFix (ses jours, toujours
    /// renouvelée) et AnDateFix (sa date).
    /// </summary>
    public enum Validite
    {
        [Description("Relative à la création")]
        RelativeCreation = 0,
        [Description("Date fixe")]
        Fix = 1,
        [Description("Relative à la dernière vente")]
        RelativeVente = 2,
        JoursMaj = RelativeCreation,
        JoursFix = RelativeVente,
        AnDateFix = Fix,
    }

    /// <summary>
    /// Ce qui déclenche l'avantage d'une carte fidélité ou à points.
    /// </summary>
    public enum Declancheur
    {
        [Description("Aucun")]
        Aucun = 0,
        [Description("Ticket simple")]
        TicketSimple = 1,
        [Description("Par ticket (palier)")]
        ITicket = 2,
        [Description("Ticket maxi (nombre)")]
        TicketMaxiNombre = 3,
        [Description("Ticket maxi (somme)")]
        TicketMaxiSomme = 4,
        [Description("Article (quantité)")]
        ArticleQte = 5,
        [Description("Article (montant)")]
        ArticleMontant = 6,
    }

    /// <summary>
    /// Options communes à tous les types de carte (stockées en XML dans typecarte.paramobject via
    /// SerialiseurOption, avec le type réel de l'option).
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TDeclancheur)), XmlInclude(typeof(TFidelite)), XmlInclude(typeof(TPoint)), XmlInclude(typeof(TRemise))]
    public class TOptionCarte
    {
        private TypeCarte _ActionCarte = TypeCarte.Aucun;
        private Validite _Validite = Validite.RelativeCreation;
        private int _NbJour = 0;
        private string _ScriptDate = "";
        private bool _AutoModifValidite = false;
        private bool _Filtre = false;
        private string _DonneeFiltre = "";
        private bool _ArtErr = false;
        private Arrondi _Arrondi = Arrondi.Empty();
        private bool _GenerationBon = false;
        private bool _SansRemise = false;
        private bool _SansSolde = false;
        private string _MessageFin = "";
        private bool _AutoEditeEtiq = false;
        private string _FormatCode = "";
        private bool _EncodageDefaut = true;

        public TypeCarte ActionCarte { get { return _ActionCarte; } set { _ActionCarte = value; } }
        public Validite Validite { get { return _Validite; } set { _Validite = value; } }
        public int NbJour { get { return _NbJour; } set { _NbJour = value; } }
        public string ScriptDate { get { return _ScriptDate; } set { _ScriptDate = value; } }
        public bool AutoModifValidite { get { return _AutoModifValidite; } set { _AutoModifValidite = value; } }
        public bool Filtre { get { return _Filtre; } set { _Filtre = value; } }
        public string DonneeFiltre { get { return _DonneeFiltre; } set { _DonneeFiltre = value; } }
        public bool ArtErr { get { return _ArtErr; } set { _ArtErr = value; } }
        public Arrondi Arrondi { get { return _Arrondi; } set { _Arrondi = value; } }
        public bool GenerationBon { get { return _GenerationBon; } set { _GenerationBon = value; } }
        public bool SansRemise { get { return _SansRemise; } set { _SansRemise = value; } }
        public bool SansSolde { get { return _SansSolde; } set { _SansSolde = value; } }
        public string MessageFin { get { return _MessageFin; } set { _MessageFin = value; } }
        public bool AutoEditeEtiq { get { return _AutoEditeEtiq; } set { _AutoEditeEtiq = value; } }
        public string FormatCode { get { return _FormatCode; } set { _FormatCode = value; } }
        public bool EncodageDefaut { get { return _EncodageDefaut; } set { _EncodageDefaut = value; } }
    }

    /// <summary>
    /// Enveloppe XML des options d'un type de carte : le type réel (fidélité, points, remise) est
    /// conservé grâce aux XmlInclude de TOptionCarte.
    /// </summary>
    [Serializable]
    public class SerialiseurOption : SerializableXml<SerialiseurOption>
    {
        public TOptionCarte OptionCarte = null;

        public SerialiseurOption()
        {
        }

        public SerialiseurOption(TOptionCarte OptionCarte)
        {
            this.OptionCarte = OptionCarte;
        }
    }
}
