using System;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Ligne de vente (table ligvte) : un débit de caisse avec ses détails (TDetVtes), ses
    /// règlements (TModRegs), les bons qu'il émet (TBons), sa carte et son vendeur. Les options de
    /// mise à jour (TOptionMaj) et l'entête de caisse (TInfoEntete) s'appliquent aux détails à
    /// l'écriture.
    /// </summary>
    public partial class TLigVte : TClassWrite
    {
        /// <summary>
        /// Caisse où le débit est fait : date de vente, magasin, numéro de caisse, code du magasin
        /// et profil de l'utilisateur.
        /// </summary>
        public class TInfoEntete
        {
            public readonly DateTime Date_Vte;
            public readonly string No_Magasin;
            public readonly int Caisse;
            public readonly int Code_Magasin;
            public readonly string No_Profil;

            public TInfoEntete(DateTime Date_Vte, string No_Magasin, int Caisse, int Code_Magasin, string No_Profil)
            {
                this.Date_Vte = Date_Vte;
                this.No_Magasin = No_Magasin;
                this.Caisse = Caisse;
                this.Code_Magasin = Code_Magasin;
                this.No_Profil = No_Profil;
            }
        }

        /// <summary>
        /// Options de mise à jour du stock par les détails (mise à jour automatique, stock négatif
        /// permis), de remise et nombre de décimales des montants.
        /// </summary>
        public class TOptionMaj
        {
            public readonly bool MajAuto;
            public readonly bool Negatif;
            public readonly bool RbRemise;
            public readonly DateTime RbRemiseDate;
            public readonly int TailleDecimal;

            public TOptionMaj(bool MajAuto, bool Negatif, bool RbRemise, DateTime RbRemiseDate, int TailleDecimal)
            {
                this.MajAuto = MajAuto;
                this.Negatif = Negatif;
                this.RbRemise = RbRemise;
                this.RbRemiseDate = RbRemiseDate;
                this.TailleDecimal = TailleDecimal;
            }
        }

        /// <summary>Bit de ligvte.flag : débit en attente (les analyses de C.A. l'écartent).</summary>
        private const int FlagEnAttente = 1;

        internal string _I_No_LigVte = "";
        internal string _C_No_EntVte = "%nil%";
        internal string _C_N_Debit = "0";
        internal string _C_No_Carte = "%nil%";
        internal string _C_No_Vendeur = "%nil%";
        internal string _C_Libelle = "";
        internal int _C_Flag = 0;

        internal TDetVtes _DetVtes = new TDetVtes();
        internal TModRegs _ModRegs = new TModRegs();
        internal TBons _Bons = new TBons();

        [NonWrited]
        internal LCarte _Carte = new LCarte();
        [NonWrited]
        internal LVendeur _Vendeur = new LVendeur();

        private readonly TInfoEntete _InfoEntete;
        private readonly TOptionMaj _OptionMaj;
        private bool _Promo = false;

        /// <summary>Patron d'une liste de débits (TLigVtes) : jamais lu ni écrit.</summary>
        private TLigVte()
            : this(null, null)
        {
        }

        public TLigVte(TInfoEntete InfoEntete, TOptionMaj OptionMaj)
            : base()
        {
            _InfoEntete = InfoEntete;
            _OptionMaj = OptionMaj;
            // Un débit écrit sans numéro (0 : vente d'un colis, acompte d'une commande internet) est numéroté dans son entête
            _AutoCalCul = new AutoCalCul[] { new AutoCode("n_debit", "no_entvte") };
        }

        /// <summary>
        /// Le débit relu (CreateOnLigVte) est réécrit : l'état de mise à jour (maj) de ses
        /// détails est écrit avec eux au lieu d'être laissé tel qu'il est en base.
        /// </summary>
        public bool ModificationDebit = false;

        public TDetVtes DetVtes { get { return _DetVtes; } }
        public TModRegs ModRegs { get { return _ModRegs; } }
        public TBons Bons { get { return _Bons; } }
        public LCarte Carte { get { return _Carte; } }
        public LVendeur Vendeur { get { return _Vendeur; } }

        public string No_EntVte { get { return _C_No_EntVte; } set { if (_C_No_EntVte != value) { _C_No_EntVte = value; _Modifier = true; } } }
        public string N_Debit { get { return _C_N_Debit; } set { if (_C_N_Debit != value) { _C_N_Debit = value; _Modifier = true; } } }
        public string No_Vendeur { get { return _C_No_Vendeur; } set { if (_C_No_Vendeur != value) { _C_No_Vendeur = value; _Modifier = true; } } }
        public string Libelle { get { return _C_Libelle; } set { if (_C_Libelle != value) { _C_Libelle = value; _Modifier = true; } } }

        public bool DebitEnAttente
        {
            get { return (_C_Flag & FlagEnAttente) != 0; }
            set
            {
                int Flag = value ? (_C_Flag | FlagEnAttente) : (_C_Flag & ~FlagEnAttente);
                if (_C_Flag != Flag)
                {
                    _C_Flag = Flag;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Le débit porte une promotion : les détails ayant une remise automatique passent en
        /// promotion (ou en sortent).
        /// </summary>
        public bool Promo
        {
            get { return _Promo; }
            set
            {
                _Promo = value;
                foreach (TDetVte DetVte in _DetVtes)
                    if (DetVte.RemiseAuto != 0)
                        DetVte.Promo = value;
            }
        }

        /// <summary>
        /// Lit le débit No_LigVte avec ses détails, règlements, carte et vendeur. No_Pays est le
        /// pays du magasin de la caisse.
        /// </summary>
        public static TLigVte CreateOnLigVte(string No_LigVte, string No_Pays, TInfoEntete InfoEntete, TOptionMaj OptionMaj, SQLDirectReader Source)
        {
            TLigVte LigVte = new TLigVte(InfoEntete, OptionMaj);
            LigVte.Traitment = Source;
            LigVte.Read("ligvte.no_ligvte = CAST(@p0 AS int8)", No_LigVte ?? "");
            return LigVte;
        }

        public void SetCarte(LCarte Carte)
        {
            _Carte = Carte ?? new LCarte();
            string No_Carte = (Carte == null || Carte.No_Interne.Length == 0) ? "%nil%" : Carte.No_Interne;
            if (_C_No_Carte != No_Carte)
            {
                _C_No_Carte = No_Carte;
                _Modifier = true;
            }
        }

        public void SetVendeur(LVendeur Vendeur)
        {
            _Vendeur = Vendeur ?? new LVendeur();
            No_Vendeur = (Vendeur == null || Vendeur.No_Interne.Length == 0) ? "%nil%" : Vendeur.No_Interne;
        }

        /// <summary>
        /// Retire un règlement du débit : un règlement déjà enregistré passe en quarantaine, sans
        /// montant (il reste dans la liste et sera écrit ainsi), un règlement nouveau est enlevé de la liste.
        /// </summary>
        public void SuppressionReglement(TModReg ModReg)
        {
            if (ModReg.No_Interne.Length != 0)
            {
                ModReg.Quarantaine = TypeQuarantaine.Quarantaine;
                ModReg.Rg = 0;
            }
            else
                _ModRegs.Remove(ModReg);
        }

        /// <summary>
        /// Efface les remises automatiques des détails et la promotion du débit.
        /// </summary>
        public void ResetRemiseAuto()
        {
            foreach (TDetVte DetVte in _DetVtes)
            {
                DetVte.RemiseAuto = 0;
                DetVte.Promo = false;
            }
            _Promo = false;
        }

        /// <summary>
        /// Les détails sont écrits avec les options de mise à jour du stock, les décimales et le
        /// profil de la caisse.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            foreach (TDetVte DetVte in _DetVtes)
            {
                DetVte.MajAuto = _OptionMaj.MajAuto;
                DetVte.Negatif = _OptionMaj.Negatif;
                DetVte.Round = _OptionMaj.TailleDecimal;
                DetVte.No_Profil = _InfoEntete.No_Profil;
                if (ModificationDebit)
                    DetVte.NoMAJ = false;
                // Un détail compté (maj 2) dont la quantité a changé est à recompter (maj Modification)
                if (DetVte.MAJ == OpMaj.TraiteCorrectement && DetVte.QT_Vte != DetVte.QteSauv)
                    DetVte.MAJ = OpMaj.Modification;
            }
            bool Nouveau = No_Interne.Length == 0;
            Instructions Ins = base.InstructionWrite();
            // Les bons rendus en règlement : leur retour (Date_Retour) écrit, puis compté (n_retour)
            foreach (TModReg ModReg in _ModRegs)
                if (ModReg.BonRetour != null && ModReg.BonRetour.ReadOk())
                {
                    Ins.Add(ModReg.BonRetour.InstructionWrite());
                    Ins.Add(new InstMajBon(ModReg.BonRetour.No_Interne));
                }
            // Un débit d'un client (sa carte) met le client à jour (achats, comptes) et, nouveau, ajoute ses
            // compteurs à la carte, comme un détail écrit met à jour son stock (InstMajDetvte), après lui
            if (_C_No_Carte != "%nil%" && _Instruction != null)
            {
                _Instruction.Instructions.Add(new InstMajClient(No_Interne));
                if (Nouveau)
                    _Instruction.Instructions.Add(new InstMajCarte(_C_No_Carte) { N_Article = N_Article, N_Passage = N_Passage, Vente = Vente, MontantCadeaux = MontantCadeaux,
                        N_Point = N_Point, TotalArticle = N_Article, TotalPassage = N_Passage, TotalVente = Vente, Date_Vte = _InfoEntete.Date_Vte });
            }
            return Ins;
        }
    }
}
