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
        internal int _C_JJ1 = 0;
        internal int _C_MM1 = 0;
        internal int _C_JJ2 = 0;
        internal int _C_MM2 = 0;
        internal int _C_JJ3 = 0;
        internal int _C_MM3 = 0;

        internal LFamilleClient _FamilleClient = new LFamilleClient();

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
        public LFamilleClient FamilleClient { get { return _FamilleClient; } }
    }

    /// <summary>
    /// Famille client d'un membre (table familleclient), lue avec lui pour son adresse principale.
    /// </summary>
    public class LFamilleClient : TClassWrite
    {
        internal string _I_No_FamilleClient = "";

        [NonWrited]
        internal TAdresses _Adresses = new TAdresses();

        public TAdresses Adresses { get { return _Adresses; } }
    }
}
