using System;
using System.Collections.Generic;
using System.Data;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Options d'un type de carte pré-payée (XML de cp_param.paramobject, via OptionCPXml).
    /// </summary>
    [Serializable]
    public class OptionCP
    {
        /// <summary>La carte est verrouillée après son premier règlement.</summary>
        public bool UtilisableUneFois = false;
        /// <summary>Le code de la carte est imprimé sur l'étiquette de la carte.</summary>
        public bool ImprimeLeCode = false;
        /// <summary>Texte imprimé sur la carte.</summary>
        public string TextCarte = "";
        /// <summary>Début des codes des cartes de cette sorte (027 PluginCodeCarteInterne) : suivent le rang de la
        /// taille du modèle sur deux chiffres, le numéro de la carte et la clé EAN.</summary>
        public string Prefixe = "";
    }

    /// <summary>
    /// Type de carte pré-payée (table cp_param) ; ses options sont relues du XML ParamObject.
    /// </summary>
    public class TCP_Param : TClassWrite
    {
        internal string _I_No_CP_Param = "";
        internal string _C_Libelle = "";
        internal string _C_No_CritMod = "%nil%";
        internal string _C_ParamObject = "";

        private OptionCP _OptionCarte = null;

        public OptionCP OptionCarte { get { return _OptionCarte; } }
        public string Libelle { get { return _C_Libelle; } }

        /// <summary>
        /// Un XML illisible ou absent donne les options par défaut : OptionCarte n'est jamais nulle
        /// après lecture.
        /// </summary>
        public override void Construction(IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs)
        {
            base.Construction(Reader, ListeChampRequete, ListSDs);
            try
            {
                if (_OptionCarte == null)
                    _OptionCarte = SerializableXml<OptionCPXml>.LoadFromXML(_C_ParamObject).OptionCP;
            }
            catch
            {
            }
            if (_OptionCarte == null)
                _OptionCarte = new OptionCP();
        }
    }

    /// <summary>
    /// Carte pré-payée (table cp_carte) : valeur, validité, porteur, code barre (table code) et
    /// type de carte (cp_param). Vendue à la vente de sa ligne, verrouillée quand elle ne sert
    /// qu'une fois.
    /// </summary>
    public class TCP_Carte : TClassWrite
    {
        internal string _I_No_CP_Carte = "";
        internal string _C_No_CP_Param = "%nil%";
        internal string _C_No_Membre = "%nil%";
        internal string _C_No_Code = "%nil%";
        internal decimal _C_Valeur = 0;
        internal DateTime _C_Date_Validite = DateTime.MinValue;
        internal DateTime _C_Date_Depart = DateTime.MinValue;
        internal string _C_Code = "";
        internal bool _C_Vendue = false;

        [NonWrited]
        internal TCP_Param _CP_Param = new TCP_Param();

        /// <summary>
        /// Le code barre est écrit avant la carte, qui reçoit son numéro (lien).
        /// </summary>
        [NonWrited]
        internal TCode _CodeBarre = new TCode();

        public TCP_Param CP_Param { get { return _CP_Param; } }
        public TCode CodeBarre { get { return _CodeBarre; } }

        public decimal Valeur { get { return _C_Valeur; } }
        public DateTime Date_Validite { get { return _C_Date_Validite; } }
        public bool Vendue { get { return _C_Vendue; } set { if (_C_Vendue != value) { _C_Vendue = value; _Modifier = true; } } }

        /// <summary>
        /// Lit la carte No_CP_Carte avec son type et son code.
        /// </summary>
        public static TCP_Carte CreateCP_Carte(string No_CP_Carte, SQLDirectReader Source)
        {
            TCP_Carte Carte = new TCP_Carte();
            Carte.Traitment = Source;
            Carte.Read("cp_carte.no_cp_carte = CAST(@p0 AS int8)", No_CP_Carte ?? "");
            return Carte;
        }

        /// <summary>
        /// Nouvelle carte du type No_CP_Param, de valeur Montant, valable à partir de DateDeb, au
        /// nom de No_Membre, avec le code barre Code et le code secret MotDePasse.
        /// </summary>
        public static TCP_Carte CreateCP_Carte(OptionCP Option, string No_CP_Param, decimal Montant, DateTime Date_Vte, DateTime DateDeb, string MotDePasse, string No_Membre, string Code)
        {
            TCP_Carte Carte = new TCP_Carte();
            Carte._C_No_CP_Param = No_CP_Param;
            Carte._C_Valeur = Montant;
            Carte._C_Date_Depart = DateDeb;
            Carte._C_Code = MotDePasse;
            Carte._C_No_Membre = string.IsNullOrEmpty(No_Membre) ? "%nil%" : No_Membre;
            Carte._CodeBarre.Code = Code;
            Carte._Modifier = true;
            return Carte;
        }

        public override Instructions InstructionWrite()
        {
            Instructions x = new Instructions();
            bool NouveauCode = _CodeBarre.No_Interne.Length == 0;
            if (NouveauCode)
                x.Add(_CodeBarre.InstructionWrite());
            x.Add(base.InstructionWrite());
            if (NouveauCode && _CodeBarre.Instruction != null && _Instruction != null)
                _CodeBarre.Instruction.Liens.Add(_Instruction.IdInsttruction);
            return x;
        }
    }
}
