/*
 * TDetVte is one sale-detail line, read and written through the base TClassWrite, with a change
 * flag (_Modifier) raised by each setter only when a value actually changes. Prices are linked: PV
 * is the unit price, PVT is the line total, and _PVS is a derived unit sale price that the PV,
 * PVT, PVS and QT_Vte setters keep in step with each other. SetTaxes turns a tax list into the two
 * multipliers Taxe1 and Taxe2, and the price properties apply them. InstructionWrite builds the
 * base write instructions and can drop the maj column, chain an InstMajDetvte after quarantine,
 * and add the instructions of a newly sold internal card.
 */
using System;
using DalvaFen;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Replication;
using System.Collections.Generic;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
	/// <summary>
	/// Représente une structure d'Detail Vente
	/// </summary>
    public class TDetVte : TClassWrite
    {
        #region Constructor

        /// <summary>
        /// Only the default sub-family instance gets this alias; SetSousFamille later replaces the
        /// whole object.
        /// </summary>
        public TDetVte()
        {
            _Sous_Famille.AliasTable = "RFSV";
        }

        #endregion

        #region Methods

		/// <summary>
		/// Affecter Article
		/// </summary>
		/// <param name="Article">Structure de l'article</param>
		public void SetArticle(LArticle Article)
        {
            // The reference is kept even when reading failed; in that case the key falls back to
            // "%nil%", the same placeholder the key fields start with.
            _Article = Article;
            if (_Article.ReadOk())
            {
                // Comparing first means that assigning the same article again leaves the line
                // unmodified.
                if (No_Article != _Article.No_Interne)
                {
                    No_Article = _Article.No_Interne;
                    _Modifier = true;
                }
            }
            else
            {
                if (No_Article != "%nil%")
                {
                    No_Article = "%nil%";
                    _Modifier = true;
                }
            }
        }

		/// <summary>
		/// Affecter Critère Modèle
		/// </summary>
		/// <param name="Critmod">Structure du critère modèle</param>
		public void SetCritmod(LCritmod Critmod)
        {
            // Same pattern as SetArticle: a critère modèle that was not read sets the key to
            // "%nil%".
            _Critmod = Critmod;
            if (_Critmod.ReadOk())
            {
                if (No_Critmod != _Critmod.No_Interne)
                {
                    No_Critmod = _Critmod.No_Interne;
                    _Modifier = true;
                }
            }
            else
            {
                if (No_Critmod != "%nil%")
                {
                    No_Critmod = "%nil%";
                    _Modifier = true;
                }
            }
        }

		/// <summary>
		/// Affecter Vendeur
		/// </summary>
		/// <param name="Vendeur">Structure du vendeur</param>
		public void SetVendeur(LVendeur Vendeur)
        {
            _Vendeur = Vendeur;
            // Unlike the article and critère modèle setters, there is no ReadOk check here; the
            // vendor's No_Interne is copied as it is.
            if (No_Vendeur != Vendeur.No_Interne)
            {
                No_Vendeur = Vendeur.No_Interne;
                _Modifier = true;
            }
        }

		/// <summary>
		/// Affecter Sous Famille
		/// </summary>
		/// <param name="Sous_Famille">Structure du sous famille</param>
		public void SetSousFamille(VSous_Famille Sous_Famille)
        {
            // This replaces the instance built in the constructor, so the RFSV alias applies only
            // if the object passed in carries it.
            _Sous_Famille = Sous_Famille;
            if (No_Sous_Famille != _Sous_Famille.No_Interne)
            {
                No_Sous_Famille = _Sous_Famille.No_Interne;
                _Modifier = true;
            }
        }
		
		/// <summary>
		/// Affecter Taxes
		/// </summary>
		/// <param name="Taxes">Structure des Taxes</param>
		public void SetTaxes(LTaxes Taxes)
        {
            // Both multipliers restart at 1 and each rate is added to them. For example, TVA rates
            // 0.2 and 0.05 give Taxe1 = 1.25. An empty list leaves both at 1, and other tax types
            // are ignored.
            Taxe1 = 1;
            Taxe2 = 1;
            foreach (LTaxe Taxe in Taxes)
            {
                switch (Taxe.TypeTaxe)
                {
                    case TypeTaxe.TVA:
                        Taxe1 += Taxe.TauxTaxe.Taux;
                        break;
                    case TypeTaxe.TVA_NF:
                        Taxe2 += Taxe.TauxTaxe.Taux;
                        break;
                }
            }
        }

		/// <summary>
		/// Affecter les taxes du groupe du modèle, sinon de la sous-famille, à la date de la vente et dans le pays
		/// du magasin (comme les importations de ventes de 057 et 052) ; une ligne sans groupe n'est pas taxée
		/// </summary>
		public void SetTaxes(DateTime Date_Vte, string No_Magasin, SQLDirectReader Source)
        {
            // The model's tax group wins when it is neither empty nor "%nil%"; otherwise the
            // sub-family's group is used, which may itself be empty. This reads _Critmod.Modele,
            // so the critère modèle should be set first.
            string Groupe = _Critmod.Modele.No_Groupe_Taxe != "" && _Critmod.Modele.No_Groupe_Taxe != "%nil%" ? _Critmod.Modele.No_Groupe_Taxe : _Sous_Famille.No_Groupe_Taxe;
            // With no usable group, an empty LTaxes is passed, so Taxe1 and Taxe2 both become 1
            // and the line carries no tax.
            SetTaxes(Groupe != "" && Groupe != "%nil%" ? LGroupe_Taxe.CreateOnGroupe_Taxe(Groupe, Date_Vte, No_Magasin, Source).Taxes : new LTaxes());
        }

        public override void Construction(System.Data.IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs)
        {
            base.Construction(Reader, ListeChampRequete, ListSDs);
            // After the columns are loaded, _PVS is rebuilt as PV*PVT/(PV*QT), which reduces to
            // PVT/QT. For example, PV 50, QT 2 and PVT 80 give 50*80/100 = 40. When PV or QT is
            // zero, _PVS falls back to PV.
            if (_C_PV * _C_QT_Vte != 0)
            {
                _PVS = (_C_PV * _C_PVT) / (_C_PV * _C_QT_Vte);
            }
            else
            {
                _PVS = _C_PV;
            }
        }

        /// <summary>
        /// Définit la méthode à utiliser pour écrire l'objet en BDD
        /// </summary>
        public override bool IsCreateInstruction()
        {
            // A line whose MAJ is not TraiteCorrectement is always treated as needing a write,
            // even when nothing else changed.
            return base.IsCreateInstruction() || MAJ != OpMaj.TraiteCorrectement;
        }

		/// <summary>
		/// Affecter le N° interne du detail
		/// </summary>
		/// <param name="NoInterne">Numéro interne du détail vente</param>
		public void SetNoInterne(string NoInterne)
        {
            _I_No_DetVte = NoInterne;
        }

        public override Instructions InstructionWrite()
        {
            this.AutoClean();

            // The base test is used here, not the override, so a line with no changes gets an
            // empty list and can receive only the maj or card instructions.
            Instructions _Return = null;
            if (base.IsCreateInstruction())
            {
                _Return = base.InstructionWrite();
                // NoMAJ defaults to true. On an update, the maj field is removed so this write
                // leaves the stored maj column as it is; inserts keep it.
                if (NoMAJ)
                {
                    if (_Return[0] is InstructionUpdate)
                    {
                        InstructionUpdate _Instruction = (InstructionUpdate)_Return[0];
                        Field _Temp = _Instruction.Fields.ReturnObject("maj");
                        if (_Temp != null)
                        {
                            _Instruction.Fields.Remove(_Temp);
                        }
                    }
                }
            }
            else
                _Return = new Instructions();

            // The maj instruction is built only for a line leaving quarantine with MajAuto set. It
            // is kept in _InsMaj for the InsMaj property and nested under the first instruction,
            // or becomes the only instruction.
            if (MajAuto && Quarantaine == TypeQuarantaine.DeQuarantaine)
            {
                InstMajDetvte _InsMajTemp = new InstMajDetvte(_I_No_DetVte);
                _InsMajTemp.Negatif = Negatif;
                _InsMaj = _InsMajTemp;
                if (_Return.Count == 0)
                    _Return.Add(_InsMaj);
                else
                    _Return[0].Instructions.Add(_InsMaj);
            }

            // Card data is handled only for a quantity of exactly 1; the QT_Vte setter forces 1
            // whenever DonneeCarteInterne is set.
            if (DonneeCarteInterne != null && _C_QT_Vte == 1)
            {
                // A non-empty No_CP_Carte means the card already exists, so no card is created and
                // the line's own instructions are returned.
                if (DonneeCarteInterne.No_CP_Carte != "")
                {
                    return _Return;
                }
                // The new card is marked as sold, and its instructions are appended after the
                // line's.
                _Cp_Carte = TCP_Carte.CreateCP_Carte(DonneeCarteInterne.Option, DonneeCarteInterne.No_CP_Param, DonneeCarteInterne.Montant, DonneeCarteInterne.Date_Vte, DonneeCarteInterne.DateDeb, DonneeCarteInterne.MotDePasse, DonneeCarteInterne.No_Membre, DonneeCarteInterne.Code);
                _Cp_Carte.Vendue = true;
                _Return.Add(_Cp_Carte.InstructionWrite());
            }
			return _Return;
        }

		public enum TOptionCarte : int
		{
			/// <summary>
			/// Inconnue is the default held by _OptionCarte.
			/// </summary>
			Inconnue = 0,
			Oui = 1,
			Non = 2,
		}

        protected override void AutoRemplisage(System.Data.IDataReader Reader, HashTableClone ListeChampRequete)
        {
            base.AutoRemplisage(Reader, ListeChampRequete);
            // These are snapshots of the quantity as read. QteComptee is the read quantity only
            // for MAJ TraiteCorrectement or CLOTURE, and 0 otherwise.
            QteSauv = _C_QT_Vte;
            QteComptee = MAJ == OpMaj.TraiteCorrectement || MAJ == OpMaj.CLOTURE ? _C_QT_Vte : 0;
        }

        public override void AutoFields(Fields fields)
        {
            // The status is normalised before the base fills the fields: a full-price line is
            // forced to 0, and a reduced line still at 0 becomes 2, while other non-zero statuses
            // are kept.
            if (!this.IsSoldeOrPromo && this.Statut != StatutVte._0)
                this.Statut = StatutVte._0;

            if (this.IsSoldeOrPromo && this.Statut == StatutVte._0)
                this.Statut = StatutVte._2;

			base.AutoFields(fields);

            // Under Promo, the written status is 2, and pvt is written net of RemiseAuto, because
            // _C_PVT in memory holds the amount before the automatic discount.
            if(Promo) {
                fields.ReturnObject("StatutVte").Value = ((int)StatutVte._2).ToString();
                fields.ReturnObject("pvt").Value = StringSQL.FormatSQLDecimal(Math.Round(_C_PVT - RemiseAuto, Round));
            }

        }
		#endregion
		#region Property

        internal int _C_MAJ = 0;

        internal int _C_Quarantaine = 0;

        /// <summary>
        /// Point de Fidélité
        /// </summary>
        internal int _C_PointCadeaux = 0;

        public bool IsVteRFS
        {
            // Null, empty and "%nil%" all count as having no code.
            get { return _C_Code == "" || _C_Code == null || _C_Code == "%nil%"; }
        }

        /// <summary>
        /// Détermine si la ligne est défectueuse ou non
        /// </summary>
        public bool Defectueux
        {
            get { return _C_Defectueux; }
            set
            {
                if (_C_Defectueux != value)
                {
                    _C_Defectueux = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Statut de la vente.
        /// </summary>
        public StatutVte Statut
        {
            // The getter reports 2 for any promo line, whatever value is stored.
            get { return Promo ? StatutVte._2 : (StatutVte)_C_StatutVte; }
            set
            {
                if (_C_StatutVte != (int)value)
                {
                    _C_StatutVte = (int)value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Points de Fidélité
        /// </summary>
        public int PointCadeaux
        {
            get { return _C_PointCadeaux; }
            set
            {
                if (_C_PointCadeaux != value)
                {
                    _C_PointCadeaux = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Both are copied into the InstMajDetvte that InstructionWrite builds; Negatif goes onto
        /// it as is.
        /// </summary>
        protected internal bool MajAuto = false;
        protected internal bool Negatif = false;

        protected internal TOptionCarte _OptionCarte = TOptionCarte.Inconnue;
        public TOptionCarte OptionCarte
        {
            get { return _OptionCarte; }
            set { _OptionCarte = value; }
        }
        public decimal MontantCadeaux = 0;

        public int TypeMC = -1;
        /// <summary>
        /// QteSauv is filled by AutoRemplisage with the quantity read from the base.
        /// </summary>
        public int QteSauv = 0;
        /// <summary>
        /// La quantité que la base a déjà comptée dans le stock à la lecture : celle d'un détail que la mise à jour a
        /// compté (maj 2, ou 3 clôturé), 0 pour un détail qu'elle n'a pas compté ou qui est à recompter (maj 4).
        /// </summary>
        public int QteComptee = 0;

        /// <summary>
        /// This is derived state: Construction and the PVT setter recompute it, and setting PVS
        /// rewrites _C_PVT from it.
        /// </summary>
        private decimal _PVS = 0;

        public decimal RemiseAuto = 0;

        public bool Promo = false;

        public DonneeCarteInterne DonneeCarteInterne = null;

        private Instruction _InsMaj = null;

        private decimal _PV_Sauv = 0.0M;

        public decimal PV_Sauv
        {
            get { return this._PV_Sauv; }
            set { this._PV_Sauv = value; }
        }

        public Instruction InsMaj
        {
            get { return this._InsMaj; }
        }


        public TypeQuarantaine Quarantaine
        {
            get { return (TypeQuarantaine)_C_Quarantaine; }
            set
            {
                if (_C_Quarantaine != (int)value)
                {
                    _C_Quarantaine = (int)value;
                    _Modifier = true;
                }
            }
        }

		public OpMaj MAJ
		{
            get { return (OpMaj)_C_MAJ; }
			set
			{
				if (_C_MAJ != (int)value)
				{
					_C_MAJ = (int)value;
					_Modifier = true;
				}
			}
		}

        /// <summary>
        /// pvht = pvt / taxe1
        /// </summary>
        public decimal PVHT_Theo
        {
            get
            {
                // A zero Taxe1 returns 0 instead of dividing. For example, PVT 120 with Taxe1 1.2
                // gives 100.
                return _C_Taxe1 != 0 ? Math.Round(PVT / _C_Taxe1, Round) : 0;
            }
        }

        /// <summary>
        /// pvttc = pvt*taxe2
        /// </summary>
        public decimal PVTTC_Theo
        {
            get
            {
                // No zero guard is needed here because this is a multiplication; an untaxed line
                // with Taxe2 = 1 returns PVT.
                return Math.Round(PVT * _C_Taxe2, Round);
            }
        }

        /// <summary>
        /// pvht = (pvt - remise) / taxe1
        /// </summary>
        public decimal PVHT_Reel
        {
            get
            {
                // The discount is removed before the tax is taken out. For example, PVT 120,
                // Remise 12 and Taxe1 1.2 give 90.
                return _C_Taxe1 != 0 ? Math.Round((PVT - _C_Remise) / _C_Taxe1, Round) : 0;
            }
        }

        /// <summary>
        /// pvttc = (pvt - remise)*taxe2
        /// </summary>
        public decimal PVTTC_Reel
        {
            get { return Math.Round((PVT - _C_Remise) * _C_Taxe2, Round); }
        }
        public decimal Taxe_Theo
        {
            // The tax amount is the difference of two values that were each rounded separately.
            get { return PVTTC_Theo - PVHT_Theo; }
        }
        public decimal Taxe_Reel
        {
            get { return PVTTC_Reel - PVHT_Reel; }
        }


        /// <summary>
        /// P100 = 1 - |pvt / (pv*qte_v)|
        /// </summary>
        public decimal P100Solde
        {
            get
            {
                // For example, PV 50, QT 2 and PVT 80 give 1 - 80/100 = 0.2; the result is 0 when
                // PV or QT is zero.
                return _C_PV * _C_QT_Vte != 0 ? 1 - Math.Abs(PVT / (_C_PV * _C_QT_Vte)) : 0;
            }
        }

        public bool IsSoldeOrPromo
        {
            // Absolute values make a negative quantity compare the same way. PVT already subtracts
            // RemiseAuto under Promo, so the automatic discount alone can make a line count as
            // reduced.
            get { return Math.Abs(_C_PV * _C_QT_Vte) > Math.Abs(PVT); }
        }

        /// <summary>
        /// pvhs = qte_v * pv
        /// </summary>
        public decimal PVHS
        {
            get { return _C_QT_Vte * _C_PV; }
        }
        public decimal PVS
        {
            get { return _PVS; }
            set
            {
                // _C_PVT is set directly rather than through PVT, so _PVS is not recomputed again.
                // For example, PVS 40 with QT 2 gives a total of 80.
                if (_PVS != value)
                {
                    _PVS = value;
                    _C_PVT = _PVS * _C_QT_Vte;
                    _Modifier = true;
                }
            }
        }
        public LVendeur Vendeur
        {
            get { return _Vendeur; }
        }
        public LArticle Article
        {
            get { return _Article; }
        }
        public VSous_Famille Sous_Famille
        {
            get { return _Sous_Famille; }
        }
        public LCritmod Critmod
        {
            get { return _Critmod; }
        }

        public decimal Taxe1
        {
            get { return _C_Taxe1; }
            set
            {
                if (_C_Taxe1 != value)
                {
                    _C_Taxe1 = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Taxe2
        {
            get { return _C_Taxe2; }
            set
            {
                if (_C_Taxe2 != value)
                {
                    _C_Taxe2 = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Remise
        {
            get { return _C_Remise; }
            set
            {
                if (_C_Remise != value)
                {
                    _C_Remise = value;
                    _Modifier = true;
                }
            }
        }


        public string No_LigVte
        {
            get { return _C_No_LigVte; }
            set
            {
                if (_C_No_LigVte != value)
                {
                    _C_No_LigVte = value;
                    _Modifier = true;
                }
            }

        }

        public string No_Article
        {
            get { return _C_No_Article; }
            set
            {
                if (_C_No_Article != value)
                {
                    _C_No_Article = value;
                    _Modifier = true;
                }
            }
        }

        public string No_Critmod
        {
            get { return _C_No_Critmod; }
            set
            {
                if (_C_No_Critmod != value)
                {
                    _C_No_Critmod = value;
                    _Modifier = true;
                }
            }
        }

        public string No_Vendeur
        {
            get { return _C_No_Vendeur; }
            set
            {
                if (_C_No_Vendeur != value)
                {
                    _C_No_Vendeur = value;
                    _Modifier = true;
                }
            }
        }

        public string No_Sous_Famille
        {
            get { return _C_No_Sous_Famille; }
            set
            {
                if (_C_No_Sous_Famille != value)
                {
                    _C_No_Sous_Famille = value;
                    _Modifier = true;
                }
            }
        }

        public int QT_Vte
        {
            get { return _C_QT_Vte; }
            set
            {
                // An internal card forces the quantity to 1. The total is then rebuilt from PVS,
                // or from PV on a promo line, where the getter applies RemiseAuto. For example,
                // PVS 40 with QT 3 gives 120.
                if (_C_QT_Vte != value)
                {
                    _C_QT_Vte = value;
                    if (DonneeCarteInterne != null)
                    {
                        _C_QT_Vte = 1;
                    }
                    _Modifier = true;
                    if (!Promo)
                        _C_PVT = _PVS * _C_QT_Vte;
                    else
                        _C_PVT = _C_PV * _C_QT_Vte;
                }
            }
        }

        public decimal PV
        {
            get { return _C_PV; }
            set
            {
                if (_C_PV != value)
                {
                    _C_PV = value;
                    _Modifier = true;

                    // While no sale price is set (_PVS is 0), PVS follows PV, which also sets the
                    // total to PV*QT.
                    if (_PVS == 0)
                    {
                        PVS = _C_PV;
                    }
                }
            }
        }

        public decimal PVT
        {
            // Only the promo case rounds, using Round decimals, after taking off the automatic
            // discount.
            get { return Promo ? Math.Round(_C_PVT - RemiseAuto, Round) : _C_PVT; }
            set
            {
                if (_C_PVT != value)
                {
                    _C_PVT = value;
                    _Modifier = true;

                    // This reads the PVT getter after assignment, so RemiseAuto is already
                    // subtracted on a promo line, and the result is made positive. For example, PV
                    // 50, QT 2 and PVT 80 give 40.
                    if (_C_PV * _C_QT_Vte != 0)
                    {
                        _PVS = Math.Abs((_C_PV * PVT) / (_C_PV * _C_QT_Vte));
                    }
                    else
                    {
                        _PVS = _C_PV;
                    }
                }
            }
        }

        public string Code
        {
            get { return _C_Code; }
            set
            {
                if (_C_Code != value)
                {
                    _C_Code = value;
                    _Modifier = true;
                }
            }
        }

        public TTypeVente TypeVente
        {
            get { return _TypeVente; }
            set
            {
                if (_TypeVente != value)
                {
                    _TypeVente = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PAMP
        {
            get { return _C_PAMP; }
            set
            {
                if (_C_PAMP != value)
                {
                    _C_PAMP = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Le jour de la vente de la ligne (detvte.date_vte, que lisent l'historique et la fin de saison)
        /// </summary>
        public DateTime Date_Vte
        {
            get { return _C_Date_Vte; }
            set
            {
                if (_C_Date_Vte != value)
                {
                    _C_Date_Vte = value;
                    _Modifier = true;
                }
            }
        }

        public DateTime Heure
        {
            // The time is held as an SQL-format string, so two times that format to the same
            // string do not mark the line as modified.
            get { return StringSQL.FromSQLDateTime(_U_Heure); }
            set
            {
                if (_U_Heure != StringSQL.FormatSQLDateTime(value))
                {
                    _U_Heure = StringSQL.FormatSQLDateTime(value);
                    _Modifier = true;
                }
            }
        }

        public bool NoMAJ = true;

        /// <summary>
        /// The number of decimals is read from the current user's settings when the object is built
        /// and is used for every rounding in this class.
        /// </summary>
        public int Round = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
        #endregion
        #region Field
		internal string _I_No_DetVte = "";

		internal string _C_No_LigVte = "";

		internal string _C_No_Vendeur = "";

		internal int _C_QT_Vte = 0;

		internal decimal _C_PV = 0;

		internal decimal _C_PVT = 0;

        /// <summary>
        /// "%nil%" is the empty value for these references; SetArticle, SetCritmod and the tax
        /// lookup compare against it.
        /// </summary>
        internal string _C_Code = "%nil%";

		internal int _C_Flag = 0;

        [NonWrited]
        internal VSous_Famille _Sous_Famille = new VSous_Famille();

        internal string _C_No_Critmod = "%nil%";

        internal string _C_No_Article = "%nil%";

		internal string _C_No_Sous_Famille = "%nil%";

        [NonWrited]
		internal LArticle _Article = new LArticle();

        [NonWrited]
		internal LCritmod _Critmod = new LCritmod();

        [NonWrited]
		internal LVendeur _Vendeur = new LVendeur();

        internal TTypeVente _TypeVente = TTypeVente.tsVteArticle;

        internal decimal _C_Taxe1 = 0;

        internal decimal _C_Taxe2 = 0;

        internal decimal _C_Remise = 0;

        internal decimal _C_PAMP = 0;

		internal string _U_Heure = StringSQL.FormatSQLDateTime(DateTime.Now);

        /// <summary>
        /// DateTime.MinValue stays in place until a date is read or assigned.
        /// </summary>
        internal DateTime _C_Date_Vte = DateTime.MinValue;

        internal int _C_StatutVte = 0;

        internal bool _C_Defectueux = false;

        public string MessageDefectueux = "";

        public string No_Profil = "";

        /// <summary>
        /// This is filled by InstructionWrite when a card is created for the line.
        /// </summary>
        internal TCP_Carte _Cp_Carte = null;
        #endregion
    }
}
