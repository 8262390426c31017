using System;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Bons d'une ligne de vente (bons émis à l'encaissement), écrits bon par bon.
    /// </summary>
    public class TBons : TClassWrites<TBon>
    {
    }

    /// <summary>
    /// Bon (table bon) : avoir, bon d'achat, chèque cadeau... avec son code barre de retour
    /// (BCode, préfixe 28) et sa monnaie.
    /// </summary>
    public class TBon : TClassWrite
    {
        internal string _I_No_Bon = "";
        internal string _C_No_Membre = "%nil%";
        internal string _C_No_Code = "%nil%";
        internal string _C_No_Monnaies = "%nil%";
        internal string _C_No_ModReg = "%nil%";
        internal string _C_No_LigVte = "%nil%";
        internal string _C_No_Si_EntCdeCli = "%nil%";
        internal string _C_Libelle = "";
        internal int _C_Type_Bon = 0;
        internal decimal _C_Montant = 0;
        internal DateTime _C_Date_Emis = DateTime.MinValue;
        internal DateTime _C_Date_Validite = DateTime.MinValue;
        internal DateTime _C_Date_Retour = DateTime.MinValue;
        internal int _C_N_Retour = 0;
        internal int _C_Flag = 0;
        internal TypeQuarantaine _C_Quarantaine = TypeQuarantaine.DeQuarantaine;

        /// <summary>
        /// Le code est écrit avant le bon, qui reçoit son numéro (voir InstructionWrite).
        /// </summary>
        [NonWrited]
        internal BCode _Code = new BCode();

        [NonWrited]
        internal LMonnaies _Monnaies = new LMonnaies();

        public BCode Code { get { return _Code; } }
        public LMonnaies Monnaies { get { return _Monnaies; } }

        public string No_Membre { get { return _C_No_Membre; } set { if (_C_No_Membre != value) { _C_No_Membre = value; _Modifier = true; } } }
        public string No_Monnaies { get { return _C_No_Monnaies; } set { if (_C_No_Monnaies != value) { _C_No_Monnaies = value; _Modifier = true; } } }
        public string No_ModReg { get { return _C_No_ModReg; } set { if (_C_No_ModReg != value) { _C_No_ModReg = value; _Modifier = true; } } }
        public string No_LigVte { get { return _C_No_LigVte; } set { if (_C_No_LigVte != value) { _C_No_LigVte = value; _Modifier = true; } } }
        public string No_Si_EntCdeCli { get { return _C_No_Si_EntCdeCli; } set { if (_C_No_Si_EntCdeCli != value) { _C_No_Si_EntCdeCli = value; _Modifier = true; } } }
        public string Libelle { get { return _C_Libelle; } set { if (_C_Libelle != value) { _C_Libelle = value; _Modifier = true; } } }
        public TType_Bon Type_Bon { get { return (TType_Bon)_C_Type_Bon; } set { if (_C_Type_Bon != (int)value) { _C_Type_Bon = (int)value; _Modifier = true; } } }
        public decimal Montant { get { return _C_Montant; } set { if (_C_Montant != value) { _C_Montant = value; _Modifier = true; } } }
        public DateTime Date_Emis { get { return _C_Date_Emis; } set { if (_C_Date_Emis != value) { _C_Date_Emis = value; _Modifier = true; } } }
        public DateTime Date_Validite { get { return _C_Date_Validite; } set { if (_C_Date_Validite != value) { _C_Date_Validite = value; _Modifier = true; } } }
        public DateTime Date_Retour { get { return _C_Date_Retour; } set { if (_C_Date_Retour != value) { _C_Date_Retour = value; _Modifier = true; } } }
        /// <summary>Nombre d'utilisations du bon, compté par le service de réplication.</summary>
        public int N_Retour { get { return _C_N_Retour; } }
        /// <summary>Bit 1 : bon imprimé.</summary>
        public int Flag { get { return _C_Flag; } set { if (_C_Flag != value) { _C_Flag = value; _Modifier = true; } } }
        public TypeQuarantaine Quarantaine { get { return _C_Quarantaine; } set { if (_C_Quarantaine != value) { _C_Quarantaine = value; _Modifier = true; } } }

        /// <summary>
        /// Le bon est au nom du membre porteur de la carte (aucun membre sans carte).
        /// </summary>
        public void SetCarte(LCarte Carte)
        {
            No_Membre = (Carte == null) ? "%nil%" : Carte.No_Membre;
        }

        /// <summary>
        /// Lit le bon No_Bon avec son code et sa monnaie.
        /// </summary>
        public static TBon CreateOnBon(string No_Bon, SQLDirectReader Source)
        {
            TBon Bon = new TBon();
            Bon.Traitment = Source;
            Bon.Read("bon.no_bon = CAST(@p0 AS int8)", No_Bon ?? "");
            return Bon;
        }

        /// <summary>
        /// Lit le bon dont le code (code barres d'un bon) est Code.
        /// </summary>
        public static TBon CreateOnCode(string Code, SQLDirectReader Source)
        {
            TBon Bon = new TBon();
            Bon.Traitment = Source;
            Bon.Read(string.Format("bon.no_code IN(SELECT c.no_code FROM code AS c WHERE c.code = @p0 AND ({0}))", DalvaFen.ConditionCode.RetourWhereBon("c")), Code ?? "");
            return Bon;
        }

        /// <summary>
        /// Un nouveau code est écrit d'abord ; son instruction transmet le numéro du code créé au
        /// bon (lien), comme TCodeCarte le fait pour une carte.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            Instructions x = new Instructions();
            bool NouveauCode = _Code.IsCreateInstruction() && _Code.No_Interne.Length == 0;
            if (NouveauCode)
                x.Add(_Code.InstructionWrite());
            x.Add(base.InstructionWrite());
            if (NouveauCode && _Code.Instruction != null && _Instruction != null)
                _Code.Instruction.Liens.Add(_Instruction.IdInsttruction);
            return x;
        }
    }
}
