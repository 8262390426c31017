using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Famille client (table familleclient) : son adresse principale, ses membres, son magasin,
    /// sa date de création, son type de client et de compte.
    /// </summary>
    public class TFamilleClient : TClassWrite
    {
        internal string _I_No_FamilleClient = "";
        internal string _C_No_Adresses = "%nil%";
        internal string _C_No_Magasin = "%nil%";
        internal string _C_No_SecteurCom = "%nil%";
        internal DateTime _C_Date_Create = DateTime.MinValue;
        internal int _C_TClient = 0;
        internal int _C_TCompte = 0;

        /// <summary>
        /// L'adresse principale : une adresse nouvelle est écrite avant la famille, qui reçoit son
        /// numéro (lien) ; une adresse existante modifiée est écrite après elle.
        /// </summary>
        [NonWrited]
        internal TAdresses _Adresses = new TAdresses();

        internal TMembres _Membres = new TMembres();

        public TAdresses Adresses { get { return _Adresses; } }
        public TMembres Membres { get { return _Membres; } }

        public string No_Magasin { get { return _C_No_Magasin; } set { if (_C_No_Magasin != value) { _C_No_Magasin = value; _Modifier = true; } } }
        public string No_SecteurCom { get { return _C_No_SecteurCom; } set { if (_C_No_SecteurCom != value) { _C_No_SecteurCom = value; _Modifier = true; } } }
        public DateTime Date_Create { get { return _C_Date_Create; } set { if (_C_Date_Create != value) { _C_Date_Create = value; _Modifier = true; } } }
        public TypeClient TClient { get { return (TypeClient)_C_TClient; } set { if (_C_TClient != (int)value) { _C_TClient = (int)value; _Modifier = true; } } }
        public TypeCompte TCompte { get { return (TypeCompte)_C_TCompte; } set { if (_C_TCompte != (int)value) { _C_TCompte = (int)value; _Modifier = true; } } }

        public TFamilleClient()
            : base()
        {
            Jointure = "RIGHT";
        }

        /// <summary>
        /// Une famille nouvelle, créée ce jour, avec un membre nouveau (et sa carte).
        /// </summary>
        public static TFamilleClient CreateFamilleClient()
        {
            TFamilleClient Famille = new TFamilleClient();
            Famille.Date_Create = DateTime.Now;
            Famille._Membres.Add(TMembre.CreateMembre());
            return Famille;
        }

        /// <summary>
        /// Lit la famille du membre No_Membre avec son adresse et ses membres.
        /// </summary>
        public static TFamilleClient CreateFamilleClientToMembre(string No_Membre, SQLDirectReader Source)
        {
            TFamilleClient Famille = new TFamilleClient();
            Famille.Traitment = Source;
            Famille.Read("familleclient.no_familleclient = (SELECT m.no_familleclient FROM membre AS m WHERE m.no_membre = CAST(@p0 AS int8))",
                No_Membre ?? "");
            return Famille;
        }

        /// <summary>
        /// Fait de Adresse l'adresse principale de la famille. L'ancienne adresse principale passe
        /// en "Autre" et est rendue pour être écrite après la famille (sans ancienne adresse,
        /// Adresse elle-même est rendue).
        /// </summary>
        public TAdresses ChangeAdresses(TAdresses Adresse)
        {
            TAdresses Ancienne = _Adresses;
            Adresse.TypeAdresse = TypeAdresses.Principale;
            _Adresses = Adresse;
            string No_Adresses = Adresse.No_Interne.Length == 0 ? "%nil%" : Adresse.No_Interne;
            if (_C_No_Adresses != No_Adresses)
            {
                _C_No_Adresses = No_Adresses;
                _Modifier = true;
            }
            if (Ancienne == null || Ancienne.No_Interne.Length == 0 || Ancienne.No_Interne == Adresse.No_Interne)
                return Adresse;
            Ancienne.TypeAdresse = TypeAdresses.Autre;
            return Ancienne;
        }

        public override Instructions InstructionWrite()
        {
            Instructions x = new Instructions();
            bool NouvelleAdresse = _Adresses.No_Interne.Length == 0 && _Adresses.IsCreateInstruction();
            if (NouvelleAdresse)
                x.Add(_Adresses.InstructionWrite());
            x.Add(base.InstructionWrite());
            if (NouvelleAdresse && _Adresses.Instruction != null && _Instruction != null)
                _Adresses.Instruction.Liens.Add(_Instruction.IdInsttruction);
            else if (!NouvelleAdresse && _Adresses.IsCreateInstruction())
                x.Add(_Adresses.InstructionWrite());
            return x;
        }
    }
}
