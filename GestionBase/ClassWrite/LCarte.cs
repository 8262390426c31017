/*
 * A loyalty card record: it holds the card's counters and dates, exposes its member, card type and
 * code links, and decides whether the card can be used in a given store on a given sale date. Each
 * column value sits in an internal _C_ field behind a property whose setter sets _Modifier only
 * when the value really changes. IsValide is the one piece of logic. When the card type's options
 * allow it, IsValide pushes an expired validity date forward and, through _Reset, zeroes the
 * current-period counters before accepting the card. Symbole is not read from the card row; the
 * LCartes loaders fill it in afterwards.
 */
using System;
using System.Xml.Serialization;
using DalvaFen;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class LCarte : TClassWrite
    {
        internal string _I_No_Carte = "";

        /// <summary>
        /// Read-only access to the linked objects. _Symbole is internal and is filled by the
        /// LCartes loaders once the cards are read.
        /// </summary>
        public string            Symbole              { get { return _Symbole; } }
        public TTypeCarte        TypeCarte            { get { return _TypeCarte; } }
        public TCodeCartes       CodeCartes           { get { return _CodeCartes; } }
        public LMembre           Membre               { get { return _Membre; } }

        /// <summary>
        /// Every column property in this class follows the same pattern: assigning the value it
        /// already holds leaves _Modifier untouched, so only real changes mark the card as
        /// modified.
        /// </summary>
        public string No_Membre
        {
            get { return _C_No_Membre; }
            set
            {
                if (_C_No_Membre != value)
                {
                    _C_No_Membre = value;
                    _Modifier = true;
                }
            }
        }

        public string No_TypeCarte
        {
            get { return _C_No_TypeCarte; }
            set
            {
                if (_C_No_TypeCarte != value)
                {
                    _C_No_TypeCarte = value;
                    _Modifier = true;
                }
            }
        }

        public DateTime Date_Validite
        {
            get { return _C_Date_Validite; }
            set
            {
                if (_C_Date_Validite != value)
                {
                    _C_Date_Validite = value;
                    _Modifier = true;
                }
            }
        }

        public int N_Article
        {
            get { return _C_N_Article; }
            set
            {
                if (_C_N_Article != value)
                {
                    _C_N_Article = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Vente
        {
            get { return _C_Vente; }
            set
            {
                if (_C_Vente != value)
                {
                    _C_Vente = value;
                    _Modifier = true;
                }
            }
        }

        public int N_Passage
        {
            get { return _C_N_Passage; }
            set
            {
                if (_C_N_Passage != value)
                {
                    _C_N_Passage = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Montant_Cadeaux
        {
            get { return _C_Montant_Cadeaux; }
            set
            {
                if (_C_Montant_Cadeaux != value)
                {
                    _C_Montant_Cadeaux = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Total_Vente
        {
            get { return _C_Total_Vente; }
            set
            {
                if (_C_Total_Vente != value)
                {
                    _C_Total_Vente = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Total_Article
        {
            get { return _C_Total_Article; }
            set
            {
                if (_C_Total_Article != value)
                {
                    _C_Total_Article = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Total_Passage
        {
            get { return _C_Total_Passage; }
            set
            {
                if (_C_Total_Passage != value)
                {
                    _C_Total_Passage = value;
                    _Modifier = true;
                }
            }
        }

        public int N_Point
        {
            get { return _C_N_Point; }
            set
            {
                if (_C_N_Point != value)
                {
                    _C_N_Point = value;
                    _Modifier = true;
                }
            }
        }

        public DateTime Date_Passage
        {
            get { return _C_Date_Passage; }
            set
            {
                if (_C_Date_Passage != value)
                {
                    _C_Date_Passage = value;
                    _Modifier = true;
                }
            }
        }

        public DateTime Date_Emit
        {
            get { return _C_Date_Emit; }
            set
            {
                if (_C_Date_Emit != value)
                {
                    _C_Date_Emit = value;
                    _Modifier = true;
                }
            }
        }

        public decimal P_Rem
        {
            get { return _C_P_Rem; }
            set
            {
                if (_C_P_Rem != value)
                {
                    _C_P_Rem = value;
                    _Modifier = true;
                }
            }
        }

        public int Flag
        {
            get { return _C_Flag; }
            set
            {
                if (_C_Flag != value)
                {
                    _C_Flag = value;
                    _Modifier = true;
                }
            }
        }

        internal string           _C_No_Membre;
        internal string           _C_No_TypeCarte;
        /// <summary>
        /// MaxValue as the default means a card with no stored validity date passes the date test
        /// in IsValide for any sale date.
        /// </summary>
        internal DateTime         _C_Date_Validite     = DateTime.MaxValue;
        internal int              _C_N_Article         = 0;
        internal decimal          _C_Vente             = new decimal(0);
        internal int              _C_N_Passage         = 0;
        internal decimal          _C_Montant_Cadeaux   = new decimal(0);
        internal decimal          _C_Total_Vente       = new decimal(0);
        internal decimal          _C_Total_Article     = new decimal(0);
        internal decimal          _C_Total_Passage     = new decimal(0);
        internal int              _C_N_Point           = 0;
        /// <summary>
        /// MinValue stands for a card that has never had a visit recorded.
        /// </summary>
        internal DateTime         _C_Date_Passage      = DateTime.MinValue;
        internal DateTime         _C_Date_Emit;
        internal decimal          _C_P_Rem             = new decimal(0);
        internal int              _C_Flag              = 0;
        internal LMembre          _Membre              = new LMembre();
        internal TCodeCartes      _CodeCartes          = new TCodeCartes();

        /// <summary>
        /// The card type is tagged NonWrited and is joined LEFT by the constructor, together with
        /// its store list.
        /// </summary>
        [NonWrited]
        internal TTypeCarte       _TypeCarte           = new TTypeCarte();
        /// <summary>
        /// Set to true by _Reset when IsValide renews an expired card; nothing in this class clears
        /// it again.
        /// </summary>
        internal bool             Reset                = false;
        internal string           _Symbole             = "";

        /// <summary>
        /// Sets both the card type and its CarteMagasins store list to the "LEFT" join mode before
        /// any read happens.
        /// </summary>
        public LCarte()
        {
            _TypeCarte.Jointure = "LEFT";
            _TypeCarte._CarteMagasins.Jointure = "LEFT";
        }

        /// <summary>
        /// Returns true only when the card type lists No_Magasin and the card is still valid on
        /// DateVte, or can be renewed for that date. A store missing from the list gives false
        /// without looking at any date.
        /// </summary>
        public bool IsValide(string No_Magasin, DateTime DateVte)
        {
            if (TypeCarte.CarteMagasins.MagasinExist(No_Magasin))
            {
                // A validity date equal to MinValue counts as having no expiry. A date equal to
                // DateVte still counts as valid, because the test uses >=.
                if (Date_Validite >= DateVte || Date_Validite == DateTime.MinValue)
                {
                    return true;
                }
                else
                {
                    // On met a jour la date de validite d'une carte
                    if (TypeCarte.OptionCarte.Validite == GestionBase.Carte.Validite.RelativeVente)
                    {
                        // For RelativeVente the renewal happens without checking
                        // AutoModifValidite: a sale on day D with NbJour 30 moves the expiry to D
                        // + 30 days.
                        Date_Validite = DateVte.AddDays(Convert.ToDouble(TypeCarte.OptionCarte.NbJour));
                        // Renewal starts a new period, so the per-period counters are cleared
                        // before the card is accepted.
                        _Reset();
                        return true;
                    }
                    else if (TypeCarte.OptionCarte.Validite == GestionBase.Carte.Validite.Fix && TypeCarte.OptionCarte.AutoModifValidite)
                    {
                        // For the Fix mode the new date comes from FormatDate.ScriptDate, applied
                        // to the sale date and the type's ScriptDate option.
                        Date_Validite = FormatDate.ScriptDate(DateVte, TypeCarte.OptionCarte.ScriptDate);
                        _Reset();
                        return true;
                    }
                    else if (TypeCarte.OptionCarte.Validite == GestionBase.Carte.Validite.RelativeCreation && TypeCarte.OptionCarte.AutoModifValidite)
                    {
                        // RelativeCreation also counts NbJour days from the sale date, but unlike
                        // RelativeVente it only renews when AutoModifValidite is set.
                        Date_Validite = DateVte.AddDays(Convert.ToDouble(TypeCarte.OptionCarte.NbJour));
                        _Reset();
                        return true;
                    }
                }
            }
            // Reached when the store is not listed, or when the card has expired and no enabled
            // renewal mode matches.
            return false;
        }

        /// <summary>
        /// Zeroes the sale amount, article, visit and point counters and the gift amount through
        /// their setters, so _Modifier is raised if any of them changes. Total_Vente, Total_Article
        /// and Total_Passage are kept.
        /// </summary>
        private void _Reset()
        {
            Vente = new decimal(0);
            N_Article = 0;
            N_Passage = 0;
            N_Point = 0;
            Montant_Cadeaux = new decimal(0);
            Reset = true;
        }
    }
}
