using System;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Description résumée de TModReg.cs
    /// </summary>
    public partial class TModReg : TClassWrite
    {
        #region Variables privées ...
        /// <summary>
        /// Identity of the payment mode row; _I_ fields hold the key, _C_ fields hold the written
        /// columns.
        /// </summary>
        internal string _I_No_ModReg = "";
        internal string _C_No_LigVte = "";
        internal string _C_No_Reglement = "";
        /// <summary>
        /// "%nil%" is the marker for "no voucher linked"; SetBonRetour(null) restores exactly this
        /// value, so an empty string is not treated the same way.
        /// </summary>
        internal string _C_No_Bon = "%nil%";
        internal DateTime _C_Date_Reg = DateTime.MinValue;
        internal string _C_TransacId = "";
        internal decimal _C_Rg = 0;
        internal decimal _C_ValeurDevise = 0;
        internal DateTime _C_Date_Dif = DateTime.MinValue;
        /// <summary>
        /// Same "%nil%" marker for "no payment card"; InstructionWrite skips the card lock when the
        /// value is "%nil%" or empty.
        /// </summary>
        internal string _C_No_CP_Carte = "%nil%";

        /// <summary>
        /// [NonWrited] keeps linked objects out of this record's own write; the emitted voucher is
        /// written separately in InstructionWrite.
        /// </summary>
        [NonWrited]
        internal TReglement _Reglement = new TReglement();
        /// <summary>
        /// Starts null and is neither read nor written with the record; only SetBonEmis sets it,
        /// and InstructionWrite checks for null before using it.
        /// </summary>
        [NonWrited]
        [NonReaded]
        internal TBon _BonEmit = null;
        [NonWrited]
        internal TBon _BonRetour = new TBon();
        [NonWrited]
        internal TCP_Carte _CP_Carte = new TCP_Carte();

        /// <summary>
        /// Set only by ActiveVerrouTPE and never cleared here, so once the card has been through
        /// the terminal the flag stays true for this instance.
        /// </summary>
        private bool _VerrouTPE = false;

        /// <summary>
        /// Compared against the IsMode-masked behaviour of the payment method to recognise a
        /// payment-card mode; changing it silently disables the single-use card lock.
        /// </summary>
        private const int ComportementCartePaiement = 8912896;
        #endregion

        #region Variables publiques ...
        /// <summary>
        /// Utilisé dans le context de la création d'une carte de paiement membre. 
        /// On considère que la carte de paiement est valide pour la premiere fois
        /// </summary>
        public bool CreationCarte = false;
        /// <summary>
        /// Utilisé pour cloturer les encours profil
        /// </summary>
        public string No_Profil = "";
        #endregion

        #region Variables privées...
        /// <summary>
        /// "%nil%" rather than "" so the emitted voucher receives the no-order marker;
        /// SetSi_EntCdeCli maps "" to it.
        /// </summary>
        private string _No_Si_EntCdeCli = "%nil%";
        #endregion

        /// <summary>
        /// Constructeur
        /// </summary>
        public TModReg() : base()
        {
            // Join condition used when the returned voucher is read together with this payment
            // mode; it ties bon rows to this row's no_bon.
            _BonRetour.AddOn = "modreg.no_bon = bon.no_bon";
            // The voucher's currency is joined beside the payment method's own: under its own alias.
            _BonRetour._Monnaies.AliasTable = "MBON";
            _BonRetour._Monnaies._Parites.AliasTable = "PBON";
            _CP_Carte._CodeBarre.AliasTable = "CCP";

            // Left join so a payment mode without a card still reads; the card parameters then
            // come back empty instead of dropping the row.
            _CP_Carte.CP_Param.Jointure = "LEFT";
        }

        /// <summary>
        /// Donne la référence vers le réglement concernée par le mode de règlement
        /// </summary>
        /// <param name="Reglement">Réglement</param>
        public void SetReglement(TReglement Reglement)
        {
            _Reglement = Reglement;
            // Only touches the id when it differs; the reference to the Reglement object is
            // replaced in every case.
            if (No_Reglement != _Reglement.No_Interne)
            {
                No_Reglement = _Reglement.No_Interne;
                // Redundant with the setter on No_Reglement, which already raises _Modifier on
                // change.
                _Modifier = true;
            }
        }

        /// <summary>
        /// Donne la référence vers le bon source
        /// </summary>
        /// <param name="Bon">Bon</param>
        public void SetBonRetour(TBon Bon)
        {
            // Null is accepted: the link is cleared and No_Bon falls back to the "%nil%" marker,
            // but BonRetour then returns null.
            _BonRetour = Bon;
            if (_BonRetour != null)
            {
                if (No_Bon != _BonRetour.No_Interne)
                {
                    No_Bon = _BonRetour.No_Interne;
                    _Modifier = true;
                }
            }
            else
            {
                if (No_Bon != "%nil%")
                {
                    No_Bon = "%nil%";
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Donne la référence vers le bon émis
        /// </summary>
        /// <param name="Bon">Bon</param>
        /// <remarks>Le bon emis sera insérer dans la base de donnée</remarks>
        public void SetBonEmis(TBon Bon)
        {
            // Bon must not be null: its No_Interne is read right away.
            _BonEmit = Bon;
            // The voucher is linked back to this payment mode only when its id differs from
            // No_Bon, so a voucher already recorded as No_Bon is stored without being relinked.
            if (No_Bon != _BonEmit.No_Interne)
            {
                _BonEmit.No_ModReg = No_Interne;
                _BonEmit.No_Si_EntCdeCli = _No_Si_EntCdeCli;
                _Modifier = true;
            }
        }

        /// <summary>
        /// Instruction d'écriture étendue
        /// </summary>
        /// <returns></returns>
        public override Instructions InstructionWrite()
        {
            // Runs before the base write so the instruction list is built from the cleaned state.
            AutoClean();

            Instructions inss = base.InstructionWrite();
            // When the base produced instructions, the voucher write is nested under this record's
            // instruction and linked to it, so both are applied together.
            if (inss.Count > 0)
            {
                if (_BonEmit != null)
                {
                    Instruction.Instructions.Add(_BonEmit.InstructionWrite());
                    if (_BonEmit.Instruction != null) Instruction.Liens.Add(_BonEmit.Instruction.IdInsttruction);
                }
            }
            else if (_BonEmit != null)
            {
                _BonEmit.No_ModReg = No_Interne;
                inss.Add(_BonEmit.InstructionWrite());
            }

            // Only when a card is linked and the payment method's mode bits equal the card
            // behaviour; for any other mode the card is left untouched.
            if ((_C_No_CP_Carte != "%nil%") && (_C_No_CP_Carte != "") && (((int)Reglement.ComportementReglement & (int)ComportementReglement.Type_Reglement) == ComportementCartePaiement))
            {
                // A single-use card is locked in the same batch as the payment, so it cannot pay a
                // second time.
                if (CP_Carte.CP_Param.OptionCarte.UtilisableUneFois == true)
                {
                    InstructionUpdate Inst = new InstructionUpdate("cp_carte", new Field[] { new Field("verrou", true) }, _C_No_CP_Carte);
                    inss.Add(Inst);
                }
            }
            return inss;
        }

        /// <summary>
        /// Active le verrou pour la validation de la cb
        /// </summary>
        public void ActiveVerrouTPE()
        {
            // Marks that the card went through the payment terminal; there is no call here that
            // unlocks it.
            _VerrouTPE = true;
        }

        /// <summary>
        /// Permet d'associer les paramètres de carte avec le mode de règlement
        /// </summary>
        /// <param name="CP_Carte"></param>
        public void SetCP_Carte(TCP_Carte CP_Carte)
        {
            // Id and object are kept in step: a null card resets both to the "%nil%" marker and an
            // empty TCP_Carte so CP_Carte is never null.
            if (CP_Carte != null)
            {
                No_CP_Carte = CP_Carte.No_Interne;
                _CP_Carte = CP_Carte;
            }
            else
            {
                No_CP_Carte = "%nil%";
                _CP_Carte = new TCP_Carte();
            }
        }

        /// <summary>
        /// Empty input is stored as "%nil%", the same marker as the initial value; null is stored
        /// as given.
        /// </summary>
        public void SetSi_EntCdeCli(string No_Si_EntCdeCli)
        {
            if (No_Si_EntCdeCli == "")
                _No_Si_EntCdeCli = "%nil%";
            else
                _No_Si_EntCdeCli = No_Si_EntCdeCli;
        }
    }
}
