/*
 * Maps the membre row read alongside a card. Its _C_ fields are columns exposed through read-only
 * properties, and _FamilleClient is a linked object read with the member. The photo sequence
 * carries NonWrited, so its instructions are skipped when the member is written. LFamilleClient
 * likewise holds its creation date and an address list excluded from writing.
 */
using System;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Membre porteur d'une carte (table membre), lu avec elle : identité, téléphones, dates
    /// d'évènements (jour/mois) et famille client avec son adresse.
    /// </summary>
    public class LMembre : TClassWrite
    {
        internal string _I_No_Membre = "";
        internal string _C_Nom = "";
        internal string _C_Prenom = "";
        internal string _C_Ident = "";
        internal string _C_Tel1 = "";
        internal string _C_Tel2 = "";
        /// <summary>
        /// Three day/month pairs, with their years AA1 to AA3 further down; all stay 0 until the
        /// row is read.
        /// </summary>
        internal int _C_JJ1 = 0;
        internal int _C_MM1 = 0;
        internal int _C_JJ2 = 0;
        internal int _C_MM2 = 0;
        internal int _C_JJ3 = 0;
        internal int _C_MM3 = 0;
        internal string _C_Mail = "";
        internal int _C_AA1 = 0;
        internal int _C_AA2 = 0;
        internal int _C_AA3 = 0;
        // Critères lus en texte (colonnes numériques) pour l'affichage.
        internal string _C_Crit1 = "";
        internal string _C_Crit2 = "";
        internal string _C_Crit3 = "";
        internal int _C_Sexe = 0;
        internal string _C_Memo = "";

        internal LFamilleClient _FamilleClient = new LFamilleClient();

        /// <summary>
        /// Still read with the member, since it is not marked NonReaded, but never written with it.
        /// </summary>
        [NonWrited]
        internal TSequencePhoto _SequencePhoto = new TSequencePhoto();

        public string Nom { get { return _C_Nom; } }
        public string Prenom { get { return _C_Prenom; } }
        public string Ident { get { return _C_Ident; } }
        public string Tel1 { get { return _C_Tel1; } }
        public string Tel2 { get { return _C_Tel2; } }
        public int JJ1 { get { return _C_JJ1; } }
        public int MM1 { get { return _C_MM1; } }
        public int JJ2 { get { return _C_JJ2; } }
        public int MM2 { get { return _C_MM2; } }
        public int JJ3 { get { return _C_JJ3; } }
        public int MM3 { get { return _C_MM3; } }
        public string Mail { get { return _C_Mail; } }
        public int AA1 { get { return _C_AA1; } }
        public int AA2 { get { return _C_AA2; } }
        public int AA3 { get { return _C_AA3; } }
        public string Crit1 { get { return _C_Crit1; } }
        public string Crit2 { get { return _C_Crit2; } }
        public string Crit3 { get { return _C_Crit3; } }
        /// <summary>
        /// The stored integer is cast to DalvaFen.Sexe without a range check, so any number read
        /// passes through as is.
        /// </summary>
        public DalvaFen.Sexe Sexe { get { return (DalvaFen.Sexe)_C_Sexe; } }
        public string Memo { get { return _C_Memo; } }
        public LFamilleClient FamilleClient { get { return _FamilleClient; } }
        /// <summary>Photos du membre (sequencephoto de no_sequencephoto).</summary>
        public TSequencePhoto SequencePhoto { get { return _SequencePhoto; } }
    }

    /// <summary>
    /// Famille client d'un membre (table familleclient), lue avec lui pour son adresse principale.
    /// </summary>
    public class LFamilleClient : TClassWrite
    {
        internal string _I_No_FamilleClient = "";
        /// <summary>
        /// Stays DateTime.MinValue until the row is read.
        /// </summary>
        internal DateTime _C_Date_Create = DateTime.MinValue;

        [NonWrited]
        internal TAdresses _Adresses = new TAdresses();

        public TAdresses Adresses { get { return _Adresses; } }
        public DateTime Date_Create { get { return _C_Date_Create; } }
    }
}
