using System;
using DalvaFen;
using RepGestionBase;

namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Description résumée de TModReg
	/// </summary>
	public partial class TModReg : TClassWrite
	{

        /// <summary>
        /// Raw storage for Quarantaine; the property casts it to and from TypeQuarantaine, so it
        /// must hold one of that enum's values.
        /// </summary>
        internal int _C_Quarantaine;

        /// <summary>
        /// Permet de savoir si la Carte à été passée dans le TPE
        /// </summary>
        public bool VerrouTPE { get { return _VerrouTPE; } }

        /// <summary>
        /// Carte de paiement associée au mode de règlement
        /// </summary>
        public TCP_Carte CP_Carte { get { return _CP_Carte; } }
        /// <summary>
        /// Identifiant d'une carte de paiement
        /// </summary>
        public new string No_CP_Carte
        {
            // Like every setter here, _Modifier is raised only when the value really changes, so
            // assigning the same value again does not mark the record for writing.
            get { return _C_No_CP_Carte; } set { if (_C_No_CP_Carte != value) { _C_No_CP_Carte = value; _Modifier = true; } }
        }
       

        /// <summary>
        /// Bon généré par mode de règlement
        /// </summary>
        /// <remarks>Ecriture en plus des champs liés</remarks>
        public TBon BonEmit { get { return _BonEmit; } }

        /// <summary>
        /// Bon de retour d'un bon source
        /// </summary>
        /// <remarks>Attention lecture uniquement des champs sur le bon</remarks>
        public TBon BonRetour { get { return _BonRetour; } }

        /// <summary>
        /// Etat de quarantaine du mode de règlement
        /// </summary>
        public TypeQuarantaine Quarantaine
        {
            // The enum is stored as an int; a value outside TypeQuarantaine comes back as an
            // undefined enum value rather than failing.
            get { return (TypeQuarantaine)_C_Quarantaine; }
            set { if (_C_Quarantaine != (int)value) { _C_Quarantaine = (int)value; _Modifier = true; } }
        }

        /// <summary>
        /// Identifiant de la ligne de vente
        /// </summary>
        public string No_LigVte
        {
            // Changing the sale line id marks the payment mode as modified, which makes
            // InstructionWrite produce a write for it.
            get { return _C_No_LigVte; } set { if (_C_No_LigVte != value) { _C_No_LigVte = value; _Modifier = true; } }
        }

        /// <summary>
        /// Identifiant du réglement
        /// </summary>
        public string No_Reglement
        {
            get { return _C_No_Reglement; } set { if (_C_No_Reglement != value) { _C_No_Reglement = value; _Modifier = true; } }
        }

        /// <summary>
        /// Identifiant de la transaction
        /// </summary>
        public string TransacId
        {
            get { return _C_TransacId; } set { if (_C_TransacId != value) { _C_TransacId = value; _Modifier = true; } }
        }

        /// <summary>
        /// Date du réglement
        /// </summary>
        public DateTime Date_Reg
        {
            // DateTime.MinValue is the initial value and stands for "no date set" until a caller
            // assigns one.
            get { return _C_Date_Reg; } set { if (_C_Date_Reg != value) { _C_Date_Reg = value; _Modifier = true; } }
        }

        /// <summary>
        /// Identifiant du bon
        /// </summary>
        public string No_Bon
        {
            // SetBonRetour also writes this field, so assigning it by hand and later calling
            // SetBonRetour can overwrite it.
            get { return _C_No_Bon; } set { if (_C_No_Bon != value) { _C_No_Bon = value; _Modifier = true; } }
        }

        /// <summary>
        /// Montant réglé
        /// </summary>
        public decimal Rg
        {
            // Amount paid, in the record's own currency; ValeurDevise carries the foreign-currency
            // value alongside it.
            get { return _C_Rg; } set { if (_C_Rg != value) { _C_Rg = value; _Modifier = true; } }
        }

        /// <summary>
        /// Valeur en devise
        /// </summary>
        public decimal ValeurDevise
        {
            get { return _C_ValeurDevise; } set { if (_C_ValeurDevise != value) { _C_ValeurDevise = value; _Modifier = true; } }
        }

        /// <summary>
        /// Date différée
        /// </summary>
        public DateTime Date_Dif
        {
            get { return _C_Date_Dif; } set { if (_C_Date_Dif != value) { _C_Date_Dif = value; _Modifier = true; } }
        }

        /// <summary>
        /// Réglement concerné par le mode de règlement
        /// </summary>
        public TReglement Reglement { get { return _Reglement; } }
    }
}
