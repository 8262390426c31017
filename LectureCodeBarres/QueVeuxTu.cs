/*
 * Turns a scanned or typed entry into lookups for articles, clients, prepaid cards, vouchers,
 * sellers, payment types and sub-families. Rechercher hands the raw text to a Traitment worker.
 * The worker's procedure reads an optional one- or two-letter prefix to choose an action, strips
 * the prefix and separator, and runs one or more SQL lookups for that action. Every lookup sends
 * its rows to one shared reader callback, which maps column 0 onto a TypeInformation, builds the
 * matching Retour object and appends it to Informations. When the worker ends without error and
 * with no result, PluginLectureCode plugins are launched before the caller's completion handler,
 * and a plugin reply can hold that handler back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.ComponentModel;
using DesignProgress;
using LienSGBDM;
using TemplateObjet;
using TemplateObjet.API;
using DalvaFen;
using RepGestionSQL;
using PlugIns;
using static PlugIns.Addons.PluginComportement;

namespace LectureCodeBarres
{
    /// <summary>
    /// Holds the prefix letters, the last parsed search and its results. One instance owns one
    /// Traitment worker, so a new Rechercher call cancels the search still running.
    /// </summary>
    public class QueVeuxTu
    {
        #region Class

        /// <summary>
        /// Base of every result row. TypeInformation says which subclass a row is, and Cle gives
        /// the key used to drop duplicate rows.
        /// </summary>
        public abstract class RetourRecherche
        {
            public TypeInformation TypeInformation = TypeInformation.Action;

            /// <summary>
            /// Free slot for callers; nothing in this class sets it.
            /// </summary>
            public object Tag = null;

            /// <summary>
            /// Each subclass builds its key from the row kind and an identifier, so two rows with
            /// equal keys count as the same result.
            /// </summary>
            public abstract string Cle();
        }

        /// <summary>
        /// Article row from one of the article queries; columns 1 to 18 of those queries fill its
        /// fields.
        /// </summary>
        public class RetourArticle : RetourRecherche
        {
            /// <summary>
            /// Keyed on Action, No_CritMod and No_LibTaille, not on the code. An item reached
            /// through several codes with the same action is therefore kept once. Action 16 with 12
            /// and 3 gives "16-12-3".
            /// </summary>
            public override string Cle()
            {
                return string.Format("{0}-{1}-{2}", (int)Action, No_CritMod, No_LibTaille);
            }

            /// <summary>
            /// Holds the TAction read from column 1, so each row records how the entry was
            /// prefixed.
            /// </summary>
            public TAction Action = TAction.Article;

            public string No_CritMod = "";

            public string No_Modele = "";

            public string No_LibTaille = "";

            /// <summary>
            /// The scanned code. The reader replaces it with CodeEan when the code type is EAN13 or
            /// Colonne and CodeEan is not empty.
            /// </summary>
            public string Code = "";

            public string Code_Modele = "";

            public string LibelleModele = "";

            public string Niveau1 = "";

            public string Niveau2 = "";

            public string Niveau3 = "";

            public string Niveau4 = "";

            public string LibelleCrit = "";

            public string LibelleTaille = "";

            /// <summary>
            /// Smallest type-0 code linked to the same No_CritMod and No_LibTaille, taken from a
            /// subquery in the article queries.
            /// </summary>
            public string CodeEan = "";

            public TTypeDeCode TypeCode = TTypeDeCode.EAN13;

            /// <summary>
            /// Stock for the store in No_Magasin; 0 when the article table has no row for that
            /// store.
            /// </summary>
            public int Stock = 0;

            // Hors quarantaine sauf lu de la base : la carte pré-payée (027) et le code inconnu accepté (082) se vendent
            public TypeQuarantaine Quarantaine = TypeQuarantaine.DeQuarantaine;
        }

        /// <summary>
        /// Voucher row, from the query that puts 3 in column 0.
        /// </summary>
        public class RetourBon : RetourRecherche
        {
            public override string Cle()
            {
                return string.Format("{0}-{1}", (int)TypeInformation, No_Bon);
            }

            /// <summary>
            /// Type of the code that matched, read from column 1.
            /// </summary>
            public TTypeDeCode TypeDeCode = TTypeDeCode.Modele_Interne;

            public string No_Bon = "";

            public TType_Bon Type_Bon = TType_Bon.Bon_d_achat;

            public decimal Montant = 0;

            public string Symbole = "";

            public DateTime Date_Validite = DateTime.MinValue;
        }

        /// <summary>
        /// Prepaid card row (column 0 = 7). There is one row per card, and the stores allowed for
        /// its parameter set are gathered into No_Magasins.
        /// </summary>
        public class RetourCarteInterne : RetourRecherche
        {
            public override string Cle()
            {
                return string.Format("{0}-{1}", (int)TypeInformation, No_CP_Carte);
            }

            public string No_CP_Carte = "";

            public string No_CP_Param = "";

            public string No_Membre = "";

            public decimal Valeur = 0;

            /// <summary>
            /// Filled from the card's own cc.code column, whereas Code holds the scanned code.
            /// </summary>
            public string PW = "";

            public DateTime Date_Validite = DateTime.MinValue;

            public DateTime Date_Depart = DateTime.MinValue;

            public bool Vendue = false;

            public bool Verrou = false;

            /// <summary>
            /// One currency symbol among the card's stores, picked by MIN(mo.symbole).
            /// </summary>
            public string SymboleMonataire = "";

            public string Code = "";

            /// <summary>
            /// One entry per store number returned by the array aggregate, each converted to text.
            /// </summary>
            public List<string> No_Magasins = new List<string>();
        }

        /// <summary>
        /// Client row (column 0 = 1), from a card code or from a word search.
        /// </summary>
        public class RetourClient : RetourRecherche
        {
            public override string Cle()
            {
                // Keyed on the card number, so a member holding two matching cards gives two
                // results.
                return string.Format("{0}-{1}", (int)TypeInformation, No_Carte);
            }

            /// <summary>
            /// Code type from column 1 of the card-code query; the word search puts '-1' there.
            /// </summary>
            public int Type = -1;

            public string No_Membre = "";

            public string No_Carte = "";

            public string Nom = "";

            public string Premon = "";

            public string Ville = "";

            public string Code = "";
        }

        /// <summary>
        /// Payment-type row (column 0 = 4), found by exact type_reg or by word search.
        /// </summary>
        public class RetourReglement : RetourRecherche
        {
            public override string Cle()
            {
                return string.Format("{0}-{1}", (int)TypeInformation, No_Reglement);
            }

            public string No_Reglement = "";

            public string Type_Reg = "";

            public string Libelle = "";
        }

        /// <summary>
        /// Sub-family row (column 0 = 2), found by exact code_rfs or by word search.
        /// </summary>
        public class RetourSousFamille : RetourRecherche
        {
            public override string Cle()
            {
                return string.Format("{0}-{1}", (int)TypeInformation, No_Sous_Famille);
            }

            public string No_Sous_Famille = "";

            public string Code_RFS = "";

            public string Libelle = "";
        }

        /// <summary>
        /// Seller row (column 0 = 5), found by code, by seller number or by word search.
        /// </summary>
        public class RetourVendeur : RetourRecherche
        {
            public override string Cle()
            {
                return string.Format("{0}-{1}", (int)TypeInformation, No_Vendeur);
            }

            public string No_Vendeur = "";

            /// <summary>
            /// Read with GetInt32 from column 3, so code_vendeur must come back as an integer.
            /// </summary>
            public int Code_Vendeur = 0;

            public string Nom = "";

            public string Premon = "";
        }

        /// <summary>
        /// Result that holds no database row; it tells the caller that an action was typed.
        /// </summary>
        public class RetourAction : RetourRecherche
        {
            public override string Cle()
            {
                // Keyed only on Action, so a multiplier always gives the key "64-".
                return string.Format("{0}-{1}", (int)Action, "");
            }
            
            public TAction Action = TAction.Multiplicateur;
        }

        /// <summary>
        /// Built directly by the worker for a multiplier entry. Facteur holds the parsed number,
        /// for example 5 for "*5".
        /// </summary>
        public class RetourMultiplicateur : RetourAction
        {
            public int Facteur;
        }

        /// <summary>
        /// Pairs a type name with a free parameter object; instances live in the list exposed by
        /// ParamsPlug.
        /// </summary>
        public class ParamPlugRecherche
        {
            public string TypeName = "";

            public object Params = null;
        }

        #endregion

        #region Enum

        /// <summary>
        /// Each value is a power of two, so prefixes combine. Retour | Solde is 1 + 2 = 3, and
        /// Retour | Promo is 1 + 4096 = 4097. Indeterminer (0) means no prefix was recognised.
        /// </summary>
        [Flags]
        public enum TAction
        {
            Indeterminer = 0,
            Retour = 1,
            Solde = 2,
            Modification = 4,
            Client = 8,
            Article = 16,
            Reglement = 32,
            Multiplicateur = 64,
            Sous_famille = 128,
            Bon = 256,
            Vendeur = 512,
            Modele = 1024,
            ArticleModele = 2048,
            Promo = 4096,
            Defectueux = 8192,
            CarteInterne = 16384,
            Creation = 32768,
            TestRecherche = 65536
        }

        /// <summary>
        /// The numbers 0 to 7 match the constant that each SQL query puts in column 0, which the
        /// reader casts back to this enum. Description gives a display label.
        /// </summary>
        public enum TypeInformation
        {
            [Description("Article")]
            Article = 0,
            [Description("Client")]
            Client,
            [Description("Sous-Famille")]
            Sous_famille,
            [Description("Bon")]
            Bon,
            [Description("Règlement")]
            Reglement,
            [Description("Vendeur")]
            Vendeur,
            [Description("Action")]
            Action,
            [Description("Carte pre-payée")]
            CarteInterne,
        }

        #endregion
        #region Variables
        /// <summary>
        /// Results of the last search. Cleared when a non-empty entry is parsed and filled by the
        /// reader callback.
        /// </summary>
        private List<RetourRecherche> _Informations = new List<RetourRecherche>();

        /// <summary>
        /// These prefix letters are only defaults; the constructor replaces each with the first
        /// character of its translated label.
        /// </summary>
        public readonly char Multiplicateur = '*';

        public readonly char Retour = 'R';

        public readonly char Modification = 'M';

        public readonly char Solde = 'S';

        public readonly char Client = 'C';

        /// <summary>
        /// Shares the '*' default with Multiplicateur. The parser finds it with IndexOf, and its
        /// position (1 after a one-letter prefix, 2 after a two-letter one) marks an explicit
        /// prefix.
        /// </summary>
        public readonly char Separateur = '*';

        public readonly char Article = 'A';

        public readonly char Reglement = 'G';

        public readonly char Sous_famille = 'T';

        public readonly char Bon = 'B';

        public readonly char Vendeur = 'V';

        public readonly char Modele = 'L';

        public readonly char ArticleModele = 'W';

        public readonly char Promo = 'P';

        public readonly char Defectueux = 'D';

        public readonly char CartePrePayer = 'Y';

        /// <summary>
        /// Worker that runs the parse and all SQL lookups. It is created once in the constructor
        /// and reused by every Rechercher call.
        /// </summary>
        public readonly Traitment Traitment = null;

        public Control _Control = null;

        /// <summary>
        /// Passed to BeginExecute when a search starts; null with the parameterless constructor.
        /// </summary>
        public readonly System.Windows.Forms.Form Form = null;

        /// <summary>
        /// Search text left after the prefix and separator are removed. _CalculQuery also reads it
        /// for the ranked word searches.
        /// </summary>
        public string ChampRecherche = "";

        /// <summary>
        /// Raw entry exactly as it was passed to Rechercher.
        /// </summary>
        private string _CEstMoiQueTuRecherche = "";

        private List<ParamPlugRecherche> _ParamsPlug = new List<ParamPlugRecherche>();

        /// <summary>
        /// Caller's completion callback. _Traitment_TraitmentComplete calls it unless a plugin asks
        /// to wait.
        /// </summary>
        public readonly Traitment.TraitmentCompleteEventHandler TraitmentCompleteEventHandler = null;

        /// <summary>
        /// Action chosen by the last parse; reset to Indeterminer whenever a non-empty entry is
        /// parsed.
        /// </summary>
        public TAction Action = TAction.Indeterminer;

        /// <summary>
        /// Store number inserted into the article queries, so stock and article quarantine come
        /// from that store; "0" until set.
        /// </summary>
        private string _No_Magasin = "0";
        #endregion

        #region Constructeurs

        /// <summary>
        /// Loads the prefix letters from the translation pack and sets up the worker. This
        /// constructor on its own does not subscribe to TraitmentComplete, so no plugin run and no
        /// caller callback follow a search.
        /// </summary>
        public QueVeuxTu()
        {
            // Index 0 takes the letter that starts each translated label, so a translation changes
            // a prefix by changing its first character.
            Multiplicateur = LoadResources.LoadPack.Translate("* Code Multiplicateur")[0];
            Retour = LoadResources.LoadPack.Translate("R Code Retour")[0];
            Defectueux = LoadResources.LoadPack.Translate("D Défectueux")[0];
            Modification = LoadResources.LoadPack.Translate("M Code Modification")[0];
            Solde = LoadResources.LoadPack.Translate("S Code Solde")[0];
            Promo = LoadResources.LoadPack.Translate("P Promotion")[0];
            Client = LoadResources.LoadPack.Translate("C Code Client")[0];
            Separateur = LoadResources.LoadPack.Translate("* Code Separateur")[0];
            Article = LoadResources.LoadPack.Translate("A Code Article")[0];
            Reglement = LoadResources.LoadPack.Translate("G Code Reglement")[0];
            Sous_famille = LoadResources.LoadPack.Translate("T Code sous_famille")[0];
            Bon = LoadResources.LoadPack.Translate("B Code Bon")[0];
            Vendeur = LoadResources.LoadPack.Translate("V Code Vendeur")[0];
            Modele = LoadResources.LoadPack.Translate("L Modeles")[0];
            ArticleModele = LoadResources.LoadPack.Translate("W Article ou Modeles")[0];
            CartePrePayer  = LoadResources.LoadPack.Translate("Y Carte pré-payée")[0];

            Traitment = new Traitment();
            // Every BeginExecute runs _Traitment_TraitmentProc_Rechercher on the worker.
            Traitment.TraitmentProc += new Traitment.TraitmentEventHandler(_Traitment_TraitmentProc_Rechercher);
            Traitment.QuietTime = 5000;
        }

        /// <summary>
        /// Adds the UI context and the caller's completion handler, and hooks the worker's
        /// completion so plugins can run when nothing is found.
        /// </summary>
        public QueVeuxTu(Control Control, System.Windows.Forms.Form Form, Traitment.TraitmentCompleteEventHandler TraitmentComplete)
            : this()
        {
            _Control = Control;
            this.Form = Form;
            TraitmentCompleteEventHandler = TraitmentComplete;
            Traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(_Traitment_TraitmentComplete);
        }
        #endregion

        #region Accesseurs
        /// <summary>
        /// Returns the live list, not a copy, so its content changes with the next search.
        /// </summary>
        public List<RetourRecherche> Informations
        {
            get { return _Informations; }
        }

        public string CEstMoiQueTuRecherche
        {
            get { return _CEstMoiQueTuRecherche; }
        }

        public List<ParamPlugRecherche> ParamsPlug
        {
            get { return _ParamsPlug; }
        }

        public string No_Magasin
        {
            get { return _No_Magasin; }
            set { _No_Magasin = value; }
        }
        #endregion

        /// <summary>
        /// Starts a search. It stores the raw entry, hands the entry and this instance to the
        /// worker, cancels any running search, then starts a new run bound to Form.
        /// </summary>
        public void Rechercher(string CEstMoiQueTuRecherche)
        {
            _CEstMoiQueTuRecherche = CEstMoiQueTuRecherche;
            // The worker procedure reads the entry back from ContextData, so this must be set
            // before BeginExecute.
            Traitment.ContextData = CEstMoiQueTuRecherche;
            Traitment.ContextReturnData = this;
            // Cancel comes before BeginExecute so the previous run is stopped before the new one
            // starts.
            Traitment.Cancel();
            Traitment.BeginExecute(Form, new object[] { });
        }

        /// <summary>
        /// Parses the entry and runs the lookups for the chosen action. A prefix counts when the
        /// separator follows it directly, or when the rest is numeric and longer than one
        /// character. Vendeur drops the length rule, and G, L, W and T need the separator. "R*123"
        /// and "R123" both give Retour with text "123". "R1" is too short, so the action stays
        /// Indeterminer and "r1" is searched everywhere.
        /// </summary>
        private void _Traitment_TraitmentProc_Rechercher(Traitment Source, ProgressStats Stats)
        {
            // The entry is lower-cased here, but both letters are upper-cased before comparison,
            // so "rs12" and "RS12" parse alike. This local hides the field of the same name.
            string ChampRecherche = StringSQL.AddSlash((Source.ContextData as string).ToLower());

            // Multiplier parsed from the entry; it stays 0 unless the multiplier branch succeeds.
            int mp = 0;

            // An empty entry runs no lookup and leaves Action, ChampRecherche and Informations as
            // the previous search left them.
            if (ChampRecherche != "")
            {
                char première_lettre = char.ToUpper(ChampRecherche[0]);
                // A blank when the entry has a single character, so no two-letter prefix can
                // match.
                char deuxième_lettre = ' ';

                if (ChampRecherche.Length > 1)
                {
                    deuxième_lettre = char.ToUpper(ChampRecherche[1]);
                }

                Action = TAction.Indeterminer;

                // -1 when there is no separator; 1 after a one-letter prefix and 2 after a
                // two-letter one.
                int posséparateur = ChampRecherche.IndexOf(Separateur);

                // Default search text for when no prefix is recognised; each matching branch
                // replaces it with the part after the prefix.
                this.ChampRecherche = ChampRecherche.Trim();

                _Informations.Clear();

                // This pair forms a separate if chain from the one below. An entry starting with
                // the Defectueux letter therefore also reaches the single-letter Defectueux
                // branch, which overwrites Action only when its own test, on the text after one
                // character, passes.
                if (Defectueux == première_lettre && Solde == deuxième_lettre)
                {
                    string valeur = ChampRecherche.Substring(2);
                    // Example: "DS*45" has its separator at 2, giving Solde | Defectueux and the
                    // text "*45", which is later trimmed to "45".
                    if (posséparateur == 2 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Solde | TAction.Defectueux;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Defectueux == première_lettre && Promo == deuxième_lettre)
                {
                    string valeur = ChampRecherche.Substring(2);
                    if (posséparateur == 2 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Promo | TAction.Defectueux;
                        this.ChampRecherche = valeur;
                    }
                }

                // Two-letter forms come first in this else-if chain, so once "RS12" matches as
                // Retour | Solde the single R branch is skipped.
                if (Retour == première_lettre && Solde == deuxième_lettre)
                {
                    string valeur = ChampRecherche.Substring(2);
                    if (posséparateur == 2 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Retour | TAction.Solde;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Retour == première_lettre && Promo == deuxième_lettre)
                {
                    string valeur = ChampRecherche.Substring(2);
                    if (posséparateur == 2 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Retour | TAction.Promo;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Multiplicateur == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    // With the shared '*' default, IndexOf finds the separator at 0 in "*5", not
                    // at 1, so this branch rests on the digits. TryParse must also succeed, so a
                    // value beyond int range such as "*99999999999" stays Indeterminer.
                    // ChampRecherche is not replaced in this branch.
                    if ((posséparateur == 1 || (FormatString.IsInt64(valeur) && valeur.Length >= 1)) && int.TryParse(valeur, out mp))
                    {
                        Action = TAction.Multiplicateur;
                    }
                }

                else if (Retour == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Retour;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Defectueux == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Defectueux;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Modification == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Modification;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Solde == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Solde;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Promo == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Promo;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Client == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Client;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (CartePrePayer == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.CarteInterne;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Article == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Article;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Vendeur == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    // No length test here, so a single digit is enough: "V5" gives Vendeur with
                    // the text "5".
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur)))
                    {
                        Action = TAction.Vendeur;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Bon == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1 || (FormatString.IsNumeric(valeur) && valeur.Length > 1))
                    {
                        Action = TAction.Bon;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Reglement == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    // The payment, model, article-or-model and sub-family prefixes count only with
                    // the separator right after the letter. "G*CB" searches type_reg 'cb', because
                    // the entry was lower-cased.
                    if (posséparateur == 1)
                    {
                        Action = TAction.Reglement;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Modele == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1)
                    {
                        Action = TAction.Modele;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (ArticleModele == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1)
                    {
                        Action = TAction.ArticleModele;
                        this.ChampRecherche = valeur;
                    }
                }

                else if (Sous_famille == première_lettre)
                {
                    string valeur = ChampRecherche.Substring(1);
                    if (posséparateur == 1)
                    {
                        Action = TAction.Sous_famille;
                        this.ChampRecherche = valeur;
                    }
                }

                // Drops the separator still at the front of the text after a prefix, so "*123"
                // becomes "123".
                this.ChampRecherche = this.ChampRecherche.TrimStart(Separateur);

                // Any action carrying Promo, Defectueux, Retour, Solde, Modification or Article
                // searches by article code. The full Action is passed on so each row records it.
                if ((Action & (TAction.Promo | TAction.Defectueux | TAction.Retour | TAction.Solde | TAction.Modification | TAction.Article)) != 0)
                {
                    // With the partial option on, the code is also tried without its last
                    // character, unless the text ends with an apostrophe.
                    if (ParamCodeBarres.OptionCodeBarres.Partiel && this.ChampRecherche.Length > 0 && this.ChampRecherche[this.ChampRecherche.Length - 1] != '\'')
                    {
                        _RechercheArticlePartiel(this.ChampRecherche.Trim().TrimStart('0'), Action);
                    }
                    // Leading zeros are stripped before both lookups, so "000123" searches "123".
                    _RechercheArticle(this.ChampRecherche.TrimStart('0'), Action);
                }

                else if (Action == TAction.Modele)
                {
                    _RechercheArticleText(this.ChampRecherche, Action);
                }

                else if (Action == TAction.ArticleModele)
                {
                    if (ParamCodeBarres.OptionCodeBarres.Partiel && this.ChampRecherche.Length > 0 && this.ChampRecherche[this.ChampRecherche.Length - 1] != '\'')
                    {
                        _RechercheArticlePartiel(this.ChampRecherche.Trim().TrimStart('0'), Action);
                    }
                    // The code lookup is tagged Article, while the partial lookup above still tags
                    // its rows ArticleModele. The model word search runs only when the code
                    // lookups added nothing.
                    _RechercheArticle(this.ChampRecherche.TrimStart('0'), TAction.Article);

                    if (_Informations.Count == 0)
                        _RechercheArticleText(this.ChampRecherche, TAction.Modele);
                }

                else if (Action == TAction.Client)
                {
                    // The card-code lookup runs first. For "C*dupont" the text "dupont" is not
                    // numeric, so the client word search runs as well.
                    _RechercherClient(this.ChampRecherche.TrimStart('0'));
                    if (!FormatString.IsNumeric(this.ChampRecherche))
                        _RechercherClientText(this.ChampRecherche);
                }

                else if (Action == TAction.CarteInterne)
                {
                    _RechercherCarteInterne(this.ChampRecherche.TrimStart('0'));
                }

                else if (Action == TAction.Sous_famille)
                {
                    _RechercherSous_famille(this.ChampRecherche);
                }

                else if (Action == TAction.Bon)
                {
                    _RechercherBon(this.ChampRecherche.TrimStart('0'));
                }

                else if (Action == TAction.Multiplicateur)
                {
                    // No query is run: the parsed factor becomes a single RetourMultiplicateur
                    // result.
                    RetourMultiplicateur aR = new RetourMultiplicateur();
                    aR.TypeInformation = TypeInformation.Action;
                    aR.Facteur = mp;

                    _Informations.Add(aR);
                }

                else if (Action == TAction.Reglement)
                {
                    _RechercherReglement(this.ChampRecherche);
                }

                else if (Action == TAction.Vendeur)
                {
                    // The seller-code lookup runs first; non-numeric text also runs the seller
                    // word search.
                    _RechercherVendeur(this.ChampRecherche.TrimStart('0'));
                    if (!FormatString.IsNumeric(this.ChampRecherche))
                        _RechercherVendeurText(this.ChampRecherche);
                }

                else if (Action == TAction.Indeterminer)
                {
                    // With no prefix, every code lookup runs on the same text, so one code can
                    // match several kinds of record. Word searches run only when all of these
                    // return nothing. The name-based ones need non-numeric text, but the article
                    // word search runs in every case.
                    if (ParamCodeBarres.OptionCodeBarres.Partiel && this.ChampRecherche.Length > 0 && this.ChampRecherche[this.ChampRecherche.Length - 1] != '\'')
                    {
                        _RechercheArticlePartiel(this.ChampRecherche.Trim().TrimStart('0'), Action);
                    }
                    _RechercheArticle(this.ChampRecherche.TrimStart('0'), Action);
                    _RechercherClient(this.ChampRecherche.TrimStart('0'));
                    _RechercherCarteInterne(this.ChampRecherche.TrimStart('0'));
                    _RechercherBon(this.ChampRecherche.TrimStart('0'));
                    _RechercherVendeur(this.ChampRecherche.TrimStart('0'));
                    _RechercherReglement(this.ChampRecherche);
                    _RechercherSous_famille(this.ChampRecherche);
                    if (_Informations.Count == 0)
                    {
                        if (!FormatString.IsNumeric(this.ChampRecherche))
                        {
                            _RechercherClientText(this.ChampRecherche);
                            _RechercherVendeurText(this.ChampRecherche);
                            _RechercherReglementText(this.ChampRecherche);
                            _RechercherSous_familleText(this.ChampRecherche);
                        }
                        _RechercheArticleText(this.ChampRecherche, Action);
                    }
                }
            }
        }

        /// <summary>
        /// Word search on seller name and first name through _CalculQuery. The {1} argument puts
        /// "{0}" back into the template, leaving the slot where _CalculQuery inserts its column
        /// list; 5 in column 0 marks seller rows.
        /// </summary>
        private void _RechercherVendeurText(string ChampRecherche)
        {
            string _Query = string.Format("SELECT '{0}','-1', v.no_vendeur, v.code_vendeur, '', v.code_vendeur, v.nom, v.prenom, {1} FROM vendeur AS v WHERE v.quarantaine = 0 ",
                5,
                "{0}");

            string _Champs = "v.nom, v.prenom";

            // _CalculQuery reads the search text from the ChampRecherche field, not from this
            // method's parameter.
            SQLDirectReader _SQLReader = new SQLDirectReader(SGBDM.ListeConnexions, _CalculQuery(_Query, _Champs));
            // Rows go to the shared reader callback, which adds them to Informations.
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Client search by words. Each non-empty word gets its own join on re_client and a LIKE
        /// 'word%' test, so every word must prefix-match some champ value of the member. "dupont
        /// paris" gives r0 with 'dupont%' and r1 with 'paris%'. Double spaces produce empty words,
        /// which are skipped.
        /// </summary>
        private void _RechercherClientText(string ChampRecherche)
        {
            string _Condition = "";
            string _Join = "";
            int i = 0;
            foreach (string ch in ChampRecherche.Split(' '))
            {
                if (ch != "")
                {
                    _Join += string.Format("LEFT JOIN re_client AS r{0} ON(r{0}.no_membre = m.no_membre) ", i);
                    _Condition += string.Format("AND r{0}.champ LIKE '{1}%'", i, ch.Trim());
                    i++;
                }
            }

            // Column 0 is 1 (client) and column 1 is '-1'. {2} places the word joins before WHERE,
            // and {1} appends the conditions after it.
            string _Query = string.Format("SELECT '{0}','-1', m.no_membre,c.no_carte,'', m.nom, m.prenom, ad.ville, co.code FROM membre AS m LEFT JOIN carte AS c ON(m.no_membre = c.no_membre) LEFT JOIN codecarte AS cc ON(cc.no_carte = c.no_carte) LEFT JOIN code AS co ON(co.no_code = cc.no_code) LEFT JOIN familleclient AS fc ON(fc.no_familleclient = m.no_familleclient) LEFT JOIN adresses AS ad ON(ad.no_adresses = fc.no_adresses) {2} WHERE m.quarantaine = 0 {1}", 1, _Condition, _Join);

            // The filter that ExtractionWindow's front-end component derives from the built query
            // is ANDed in when it is not empty, and at most 50 rows are read.
            ExtractionWindow.FrontEndFilterComponent _FilterComponent = new ExtractionWindow.FrontEndFilterComponent();
            _FilterComponent.FilterQuery(_Query);

            string _Filtre = _FilterComponent.SQLFilter;
            if (_Filtre != "")
                _Query += " AND " + _Filtre;
            _Query += " LIMIT 50";

            SQLDirectReader _SQLReader = new SQLDirectReader(SGBDM.ListeConnexions, _Query);
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Seller by code: an exact match on the code joined through no_code, restricted by
        /// ConditionCode's seller condition for alias c, plus the code_vendeur alternative from
        /// _CodeVendeur.
        /// </summary>
        private void _RechercherVendeur(string ChampRecherche)
        {
            SqlConnectionsPool _LeSGBD = SGBDM.ListeConnexions;
            // {3} sits after the closing parenthesis, so the code_vendeur test is an alternative
            // to the whole code condition.
            string _Query = "SELECT '{0}',c.type, v.no_vendeur, v.code_vendeur, '', v.code_vendeur, v.nom, v.prenom FROM vendeur AS v LEFT JOIN code AS c ON(v.no_code = c.no_code) WHERE (c.code = '{1}' AND ({2})){3}";

            SQLDirectReader _SQLReader = new SQLDirectReader(_LeSGBD,
                string.Format(_Query, 5, ChampRecherche.Trim().TrimStart('0'), ConditionCode.RetourWhereVendeur("c"), _CodeVendeur(ChampRecherche)));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Adds the seller-number alternative only for an integer of at most six characters. "42"
        /// gives " OR v.code_vendeur = '42'", while "1234567" gives nothing.
        /// </summary>
        private string _CodeVendeur(string ChampRecherche)
        {
            if (FormatString.IsInt64(ChampRecherche))
            {
                if (ChampRecherche.Length <= 6)
                    return string.Format(" OR v.code_vendeur = '{0}'", ChampRecherche);
            }

            return "";
        }

        /// <summary>
        /// Exact match on type_reg with the text as given (no zero stripping), excluding
        /// quarantined rows; 4 marks payment rows.
        /// </summary>
        private void _RechercherReglement(string ChampRecherche)
        {
            string _Query = string.Format("SELECT '{0}','-1', r.no_reglement, r.type_reg, '', r.libelle FROM reglement AS r WHERE r.quarantaine = 0 AND r.type_reg = '{1}'", 4, ChampRecherche);

            SQLDirectReader _SQLReader = new SQLDirectReader(SGBDM.ListeConnexions, _Query);
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Word search on type_reg and libelle through _CalculQuery, built the same way as the
        /// seller word search.
        /// </summary>
        private void _RechercherReglementText(string ChampRecherche)
        {
            string _Query = string.Format("SELECT '{0}','-1', r.no_reglement, r.type_reg, '', r.libelle, {1} FROM reglement AS r WHERE r.quarantaine = 0 ",
                4,
                 "{0}");

            string _Champs = "r.type_reg, r.libelle";

            SQLDirectReader _SQLReader = new SQLDirectReader(SGBDM.ListeConnexions, _CalculQuery(_Query, _Champs));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Voucher by exact code, limited by ConditionCode's voucher condition. The currency join
        /// supplies the symbol in column 7, and 3 marks voucher rows.
        /// </summary>
        private void _RechercherBon(string ChampRecherche)
        {
            SqlConnectionsPool _LeSGBD = SGBDM.ListeConnexions;
            string _Query = "SELECT '{0}', c.type, b.no_bon, '', '', b.type_bon, b.montant, m.symbole, b.date_Validite FROM bon AS b LEFT JOIN code AS c ON(b.no_code = c.no_code) LEFT JOIN monnaies AS m ON(m.no_monnaies = b.no_monnaies) WHERE c.code = '{1}' AND ({2})";

            SQLDirectReader _SQLReader = new SQLDirectReader(_LeSGBD,
                string.Format(_Query, 3, ChampRecherche.Trim().TrimStart('0'), ConditionCode.RetourWhereBon("c")));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Prepaid card by exact code (7 in column 0). The stores tied to the card's parameter set
        /// are joined, then GROUP BY folds them into one row per card, with array_accum collecting
        /// their numbers and MIN picking one currency symbol.
        /// </summary>
        private void _RechercherCarteInterne(string ChampRecherche)
        {
            SqlConnectionsPool _LeSGBD = SGBDM.ListeConnexions;
            string _Query = "SELECT '{0}', '-1', cc.no_cp_carte, cc.no_cp_param, cc.no_membre, cc.valeur, cc.date_Validite, cc.date_depart, cc.code, cc.vendue, MIN(mo.symbole), c.code, cc.verrou, array_accum( pm.no_magasin) FROM cp_carte AS cc LEFT JOIN code AS c ON(c.no_code = cc.no_code) LEFT JOIN cp_magasin AS pm ON(pm.no_cp_param = cc.no_cp_param) LEFT JOIN magasin AS m ON(m.no_magasin = pm.no_magasin) LEFT JOIN monnaies AS mo ON(m.no_monnaies = mo.no_monnaies) WHERE c.code = '{1}' AND ({2}) GROUP BY cc.no_cp_carte, cc.no_cp_param, cc.no_membre, cc.valeur, cc.date_Validite, cc.date_depart, cc.code, cc.vendue, c.code, cc.verrou";

            SQLDirectReader _SQLReader = new SQLDirectReader(_LeSGBD,
                string.Format(_Query, 7, ChampRecherche.Trim().TrimStart('0'), ConditionCode.RetourWhereCarteInterne("c")));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Exact match on code_rfs with the text unchanged; 2 marks sub-family rows. Column 5
        /// repeats code_rfs, so libelle lands in column 6, where the reader takes it.
        /// </summary>
        private void _RechercherSous_famille(string ChampRecherche)
        {
            string _Query = string.Format("SELECT '{0}', '-1', no_sous_famille, code_rfs, '', code_rfs,libelle FROM sous_famille WHERE quarantaine = 0 AND code_rfs = '{1}'", 2, ChampRecherche);

            SQLDirectReader _SQLReader = new SQLDirectReader(SGBDM.ListeConnexions, _Query);
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Word search on code_rfs and libelle through _CalculQuery.
        /// </summary>
        private void _RechercherSous_familleText(string ChampRecherche)
        {
            string _Query = string.Format("SELECT '{0}', '-1', no_sous_famille, code_rfs, '', code_rfs,libelle, {1} FROM sous_famille WHERE quarantaine = 0 ",
                2,
               "{0}");

            string _Champs = "code_rfs, libelle";

            SQLDirectReader _SQLReader = new SQLDirectReader(SGBDM.ListeConnexions, _CalculQuery(_Query, _Champs));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Client by card code. codecarte links the code to a card, the card to its member, and the
        /// member's family to an address for the town. Column 1 carries the code type.
        /// </summary>
        private void _RechercherClient(string ChampRecherche)
        {
            SqlConnectionsPool _LeSGBD = SGBDM.ListeConnexions;
            string _Query = "SELECT '{0}',c.type, m.no_membre, cc.no_carte,'', m.nom, m.prenom, ad.ville, c.code FROM codecarte AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) LEFT JOIN carte AS ca ON (ca.no_carte = cc.no_carte) LEFT JOIN membre AS m ON (m.no_membre = ca.no_membre) LEFT JOIN familleclient AS fc ON(fc.no_familleclient = m.no_familleclient) LEFT JOIN adresses AS ad ON(ad.no_adresses = fc.no_adresses) WHERE c.code = '{1}' AND ({2})";

            SQLDirectReader _SQLReader = new SQLDirectReader(_LeSGBD,
                string.Format(_Query, 1, ChampRecherche.Trim().TrimStart('0'), ConditionCode.RetourWhereClient("c")));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Article by exact code with ConditionCode's article condition. Column 1 records the
        /// action, column 16 the smallest type-0 code for the same pair, and column 17 the store's
        /// stock (0 when absent). Column 18 is the bitwise OR of the m, cm and a quarantine values,
        /// each null counted as 0.
        /// </summary>
        private void _RechercheArticle(string ChampRecherche, TAction Action)
        {

            SqlConnectionsPool _LeSGBD = SGBDM.ListeConnexions;
            string _Query = "SELECT '{0}','{3}', cc.no_critmod, cc.no_libtaille, c.code, m.code_modele, m.libelle,n1.libelle, n2.libelle, n3.libelle, n4.libelle,m.libelle , cm.libelle, lt.libelle, m.no_modele, c.type, (SELECT MIN(c1.code) FROM code As c1 LEFT JOIN critcode AS cc1 ON(c1.no_code = cc1.no_code) WHERE c1.type = 0 AND cc1.no_critmod = cc.no_critmod AND cc1.no_libtaille = cc.no_libtaille), COALESCE(a.stock, 0), COALESCE(m.quarantaine, 0) | COALESCE(cm.quarantaine, 0) | COALESCE(a.quarantaine, 0) FROM critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = cm.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = cm.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = cm.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = cm.no_niveau4) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) LEFT JOIN article AS a ON(a.no_libtaille = cc.no_libtaille AND a.no_critmod = cc.no_critmod AND a.no_magasin = {4}) WHERE c.code = '{1}' AND ({2})";

            SQLDirectReader _SQLReader = new SQLDirectReader(_LeSGBD,
                string.Format(_Query, 0, ChampRecherche.Trim().TrimStart('0'), ConditionCode.RetourWhereArticle("c"), (int)Action, _No_Magasin));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Same columns as _RechercheArticle, but it looks up the text minus its last character and
        /// accepts only codes of type 2, in place of ConditionCode's condition.
        /// </summary>
        private void _RechercheArticlePartiel(string ChampRecherche, TAction Action)
        {

            SqlConnectionsPool _LeSGBD = SGBDM.ListeConnexions;
            string _Query = "SELECT '{0}','{3}', cc.no_critmod, cc.no_libtaille, c.code, m.code_modele, m.libelle,n1.libelle, n2.libelle, n3.libelle, n4.libelle,m.libelle , cm.libelle, lt.libelle, m.no_modele, c.type, (SELECT MIN(c1.code) FROM code As c1 LEFT JOIN critcode AS cc1 ON(c1.no_code = cc1.no_code) WHERE c1.type = 0 AND cc1.no_critmod = cc.no_critmod AND cc1.no_libtaille = cc.no_libtaille), COALESCE(a.stock, 0), COALESCE(m.quarantaine, 0) | COALESCE(cm.quarantaine, 0) | COALESCE(a.quarantaine, 0) FROM critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = cm.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = cm.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = cm.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = cm.no_niveau4) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) LEFT JOIN article AS a ON(a.no_libtaille = cc.no_libtaille AND a.no_critmod = cc.no_critmod AND a.no_magasin = {4}) WHERE c.code = '{1}' AND c.type = {2}";

            SQLDirectReader _SQLReader = new SQLDirectReader(_LeSGBD,
                string.Format(_Query, 0, ChampRecherche.Substring(0, Math.Max(0, ChampRecherche.Length - 1)), 2, (int)Action, _No_Magasin));
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Article search by words over re_critmod, with one join and one LIKE 'word%' per word, as
        /// in the client word search. Only type-0 codes join (argument {3}), and c.code IS not null
        /// drops rows without one. Rows whose m or cm quarantine is not 0 are excluded, and
        /// DISTINCT removes repeats.
        /// </summary>
        private void _RechercheArticleText(string ChampRecherche, TAction Action)
        {
            string _Condition = "";
            string _Join = "";
            int i = 0;
            foreach (string ch in ChampRecherche.Split(' '))
            {
                if (ch != "")
                {
                    _Join += string.Format("LEFT JOIN re_critmod AS r{0} ON(r{0}.no_critmod = cc.no_critmod) ", i);
                    _Condition += string.Format("AND r{0}.champ LIKE '{1}%'", i, ch.Trim());
                    i++;
                }
            }

            string _Query = string.Format("SELECT DISTINCT '{0}','{2}', cc.no_critmod, cc.no_libtaille, c.code, m.code_modele,m.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle,m.libelle , cm.libelle, lt.libelle, m.no_modele, c.type, (SELECT MIN(c1.code) FROM code As c1 LEFT JOIN critcode AS cc1 ON(c1.no_code = cc1.no_code) WHERE c1.type = 0 AND cc1.no_critmod = cc.no_critmod AND cc1.no_libtaille = cc.no_libtaille), COALESCE(a.stock, 0), COALESCE(m.quarantaine, 0) | COALESCE(cm.quarantaine, 0) | COALESCE(a.quarantaine, 0) FROM critcode AS cc LEFT JOIN code AS c ON(cc.no_code = c.no_code AND c.type = '{3}') LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = cm.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = cm.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = cm.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = cm.no_niveau4) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) LEFT JOIN article AS a ON(a.no_libtaille = cc.no_libtaille AND a.no_critmod = cc.no_critmod AND a.no_magasin = {5})  {1} WHERE cm.quarantaine = 0 AND m.quarantaine = 0 AND c.code IS not null {4}", 
                0, _Join, (int)Action, 0, _Condition, _No_Magasin);

            // The front-end filter and the 50-row limit are applied as in the client word search.
            ExtractionWindow.FrontEndFilterComponent _FilterComponent = new ExtractionWindow.FrontEndFilterComponent();
            _FilterComponent.FilterQuery(_Query);

            string _Filtre = _FilterComponent.SQLFilter;
            if (_Filtre != "")
                _Query += " AND " + _Filtre;
            _Query += " LIMIT 50";

            SQLDirectReader _SQLReader = new SQLDirectReader(SGBDM.ListeConnexions, _Query);
            _SQLReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLReader_DatasTraitment);
            _SQLReader.Execute(Traitment, new object[] { });
        }

        /// <summary>
        /// Shared row callback for every query. Column 0 picks the result class, then each case
        /// reads the columns its query places there. Column positions and types must stay in step
        /// with the SELECT lists above. A row is added to Informations unless its Cle was already
        /// seen.
        /// </summary>
        private void SQLReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Created on each call, so rows delivered in other calls are not checked against these
            // keys.
            Dictionary<string, bool> cles = new Dictionary<string, bool>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                TypeInformation _TypeInformation = (TypeInformation)SqlDataResult.DataReader.GetInt32(0);
                RetourRecherche aR = null;
                switch (_TypeInformation)
                {
                    case TypeInformation.Article:
                        {
                            #region Recuperation

                            RetourArticle _RetourArticle = new RetourArticle();

                            _RetourArticle.TypeInformation = _TypeInformation;
                            // Column 1 holds the TAction the query was built with.
                            _RetourArticle.Action = (TAction)SqlDataResult.DataReader.GetInt32(1);
                            _RetourArticle.No_CritMod = SqlDataResult.DataReader.GetString(2);
                            _RetourArticle.No_LibTaille = SqlDataResult.DataReader.GetString(3);
                            _RetourArticle.Code = SqlDataResult.DataReader.GetString(4);
                            _RetourArticle.Code_Modele = SqlDataResult.DataReader.GetString(5);
                            _RetourArticle.LibelleModele = SqlDataResult.DataReader.GetString(6);
                            _RetourArticle.Niveau1 = SqlDataResult.DataReader.GetString(7);
                            _RetourArticle.Niveau2 = SqlDataResult.DataReader.GetString(8);
                            _RetourArticle.Niveau3 = SqlDataResult.DataReader.GetString(9);
                            _RetourArticle.Niveau4 = SqlDataResult.DataReader.GetString(10);
                            // Column 11, a repeat of the model label, is skipped.
                            _RetourArticle.LibelleCrit = SqlDataResult.DataReader.GetString(12);
                            _RetourArticle.LibelleTaille = SqlDataResult.DataReader.GetString(13);
                            _RetourArticle.No_Modele = SqlDataResult.DataReader.GetString(14);
                            // Column 15 is the type of the matched code, and column 16 is the
                            // smallest type-0 code for the same pair.
                            _RetourArticle.TypeCode = (TTypeDeCode)SqlDataResult.DataReader.GetInt32(15);
                            _RetourArticle.CodeEan = SqlDataResult.DataReader.GetString(16);
                            _RetourArticle.Stock = SqlDataResult.DataReader.GetInt32(17);
                            // Column 18, the OR of three quarantine values, is cast to
                            // TypeQuarantaine.
                            _RetourArticle.Quarantaine = (TypeQuarantaine)SqlDataResult.DataReader.GetInt32(18);

                            // For EAN13 or Colonne, the code shown becomes the type-0 code
                            // whenever one exists.
                            if ((_RetourArticle.TypeCode == TTypeDeCode.EAN13 || _RetourArticle.TypeCode == TTypeDeCode.Colonne) && !string.IsNullOrEmpty(_RetourArticle.CodeEan))
                                _RetourArticle.Code = _RetourArticle.CodeEan;

                            #endregion

                            aR = _RetourArticle;

                            break;
                        }
                    case TypeInformation.Bon:
                        {
                            #region

                            RetourBon _RL = new RetourBon();

                            _RL.TypeInformation = _TypeInformation;
                            // Column 1 is c.type, the type of the voucher code.
                            _RL.TypeDeCode = (TTypeDeCode)SqlDataResult.DataReader.GetInt32(1);
                            _RL.No_Bon = SqlDataResult.DataReader.GetString(2);
                            _RL.Type_Bon = (TType_Bon)SqlDataResult.DataReader.GetInt32(5);
                            _RL.Montant = SqlDataResult.DataReader.GetDecimal(6);
                            _RL.Symbole = SqlDataResult.DataReader.GetString(7);
                            _RL.Date_Validite = SqlDataResult.DataReader.GetDateTime(8);

                            #endregion

                            aR = _RL;

                            break;
                        }
                    case TypeInformation.CarteInterne:
                        {
                            #region

                            RetourCarteInterne _RL = new RetourCarteInterne();

                            _RL.TypeInformation = _TypeInformation;
                            _RL.No_CP_Carte = SqlDataResult.DataReader.GetString(2);
                            _RL.No_CP_Param = SqlDataResult.DataReader.GetString(3);

                            // No_Membre may be null in the card table; null becomes an empty
                            // string.
                            if (!SqlDataResult.DataReader.IsDBNull(4))
                                _RL.No_Membre = SqlDataResult.DataReader.GetString(4);
                            else
                                _RL.No_Membre = "";

                            _RL.Valeur = SqlDataResult.DataReader.GetDecimal(5);
                            _RL.Date_Validite = SqlDataResult.DataReader.GetDateTime(6);
                            _RL.Date_Depart = SqlDataResult.DataReader.GetDateTime(7);
                            // PW takes the card's own code column (8), while Code below takes the
                            // scanned code (11).
                            _RL.PW = SqlDataResult.DataReader.GetString(8);
                            _RL.Vendue = SqlDataResult.DataReader.GetBoolean(9);
                            _RL.SymboleMonataire = SqlDataResult.DataReader.GetString(10);
                            _RL.Code = SqlDataResult.DataReader.GetString(11);
                            _RL.Verrou = SqlDataResult.DataReader.GetBoolean(12);
                            // Column 13 comes from array_accum and is read as an array of longs;
                            // each store number is stored as text.
                            foreach (long x in (long[])SqlDataResult.DataReader.GetValue(13))
                            {
                                _RL.No_Magasins.Add(System.Convert.ToString(x));
                            }
                            #endregion

                            aR = _RL;

                            break;
                        }
                    case TypeInformation.Client:
                        {
                            #region

                            RetourClient _RetourClient = new RetourClient();

                            _RetourClient.TypeInformation = _TypeInformation;
                            _RetourClient.Type = SqlDataResult.DataReader.GetInt32(1);
                            _RetourClient.No_Membre = SqlDataResult.DataReader.GetString(2);
                            _RetourClient.No_Carte = SqlDataResult.DataReader.GetString(3);
                            // Column 4 is an empty placeholder in both client queries and is
                            // skipped.
                            _RetourClient.Nom = SqlDataResult.DataReader.GetString(5);
                            _RetourClient.Premon = SqlDataResult.DataReader.GetString(6);
                            _RetourClient.Ville = SqlDataResult.DataReader.GetString(7);
                            _RetourClient.Code = SqlDataResult.DataReader.GetString(8);

                            #endregion

                            aR = _RetourClient;

                            break;
                        }
                    case TypeInformation.Reglement:
                        {
                            #region

                            RetourReglement _RR = new RetourReglement();

                            _RR.TypeInformation = _TypeInformation;
                            _RR.No_Reglement = SqlDataResult.DataReader.GetString(2);
                            _RR.Type_Reg = SqlDataResult.DataReader.GetString(3);
                            // Libelle sits in column 5 because column 4 is an empty placeholder.
                            _RR.Libelle = SqlDataResult.DataReader.GetString(5);

                            #endregion

                            aR = _RR;

                            break;
                        }
                    case TypeInformation.Sous_famille:
                        {
                            #region

                            RetourSousFamille _RI = new RetourSousFamille();

                            _RI.TypeInformation = _TypeInformation;
                            _RI.No_Sous_Famille = SqlDataResult.DataReader.GetString(2);
                            _RI.Code_RFS = SqlDataResult.DataReader.GetString(3);
                            // Column 6, not 4, because columns 4 and 5 hold '' and a repeat of
                            // code_rfs.
                            _RI.Libelle = SqlDataResult.DataReader.GetString(6);

                            #endregion

                            aR = _RI;

                            break;
                        }
                    case TypeInformation.Vendeur:
                        {
                            #region

                            RetourVendeur _RV = new RetourVendeur();

                            _RV.TypeInformation = _TypeInformation;
                            _RV.No_Vendeur = SqlDataResult.DataReader.GetString(2);
                            // Both seller queries repeat code_vendeur in columns 3 and 5; name and
                            // first name are in 6 and 7.
                            _RV.Code_Vendeur = SqlDataResult.DataReader.GetInt32(3);
                            _RV.Nom = SqlDataResult.DataReader.GetString(6);
                            _RV.Premon = SqlDataResult.DataReader.GetString(7);

                            #endregion

                            aR = _RV;

                            break;
                        }
                }

                object[] _Brutes = new object[SqlDataResult.DataReader.FieldCount];

                SqlDataResult.DataReader.GetValues(_Brutes);

                // Two rows for the same article and action both give "16-12-3", so only the first
                // is kept.
                if (!cles.ContainsKey(aR.Cle()))
                {
                    _Informations.Add(aR);

                    cles.Add(aR.Cle(), true);
                }
            }
        }

        /// <summary>
        /// Builds the ranked word search used by the seller, payment and sub-family text lookups.
        /// Query must hold a {0} slot for the column list and end where AND clauses can follow;
        /// Champs lists the searched columns, comma-separated. Two SELECTs are joined by UNION:
        /// pass 0 matches the text at the start of the joined columns, and pass 1 matches it after
        /// a space.
        /// </summary>
        private string _CalculQuery(string Query, string Champs)
        {
            StringBuilder _Query = new StringBuilder();
            string[] _Champs = Champs.Split(',');
            string _FilterWhere = "";
            ExtractionWindow.FrontEndFilterComponent _FilterComponent = new ExtractionWindow.FrontEndFilterComponent();

            for (int i = 0; i < 2; i++)
            {
                string _Wildcard = "";
                // Pass 1 prefixes the pattern with "% " so the text must start a later word. For
                // "du je", pass 0 tests LIKE 'du% je%' and pass 1 tests LIKE '% du% je%'.
                if (i == 1)
                    _Wildcard = "% ";

                StringBuilder _NewQuery = new StringBuilder();

                int j = 0;
                string _ChampsEtCompteur = "";
                foreach (string _Champ in _Champs)
                {
                    // Each searched column is also output under an alias, compter0, compter1 and
                    // so on, so the final ORDER BY can sort on it.
                    _ChampsEtCompteur += string.Format("{0} AS compter{1}, ", _Champ.Trim(), j);
                    j++;
                }
                // The pass number is output as column compter (0 or 1), so ORDER BY compter puts
                // start-of-text matches first.
                _ChampsEtCompteur += string.Format("{0} AS compter", i);

                _NewQuery.AppendFormat(Query, _ChampsEtCompteur);

                string _CondSql = "";
                // Columns are chained with ADDSTR(a, ' ', b) into one string, which is lower-cased
                // and matched. Spaces in the text become "% ", so each typed word may be followed
                // by other characters.
                if (_Champs.Length > 1 && i != 0)
                {
                    _CondSql = _Champs[0];
                    for (int k = 1; k < _Champs.Length; k++)
                    {
                        _CondSql = string.Format("ADDSTR({0}, ' ', {1})", _CondSql, _Champs[k]);
                    }
                    // ChampRecherche here is the instance field set by the parser, passed through
                    // StringSQL.AddSlash.
                    _NewQuery.AppendFormat(" AND (LOWER({0}) LIKE '{2}{1}%') ", _CondSql, StringSQL.AddSlash(ChampRecherche.Replace(" ", "% ")), _Wildcard);
                }
                else
                {
                    _CondSql = _Champs[0];
                    for (int k = 1; k < _Champs.Length; k++)
                    {
                        _CondSql = string.Format("ADDSTR({0}, ' ', {1})", _CondSql, _Champs[k]);
                    }
                    _NewQuery.AppendFormat(" AND (LOWER({0}) LIKE '{2}{1}%') ", _CondSql, StringSQL.AddSlash(ChampRecherche.Replace(" ", "% ")), _Wildcard);
                }

                // The front-end filter is derived once from the pass-0 query and appended to both
                // passes.
                if (i == 0)
                {
                    _FilterComponent.FilterQuery(_NewQuery.ToString());
                    _FilterWhere = _FilterComponent.SQLFilter;
                }

                if (_FilterWhere != "")
                    _NewQuery.AppendFormat(" AND {0}", _FilterWhere);

                // The passes are wrapped as "(pass0 UNION pass1)". Because compter differs, a row
                // matching both passes comes back twice; the reader's key check drops the repeat
                // when both arrive in the same call.
                if (i == 0)
                    _Query.AppendFormat("({0}", _NewQuery.ToString());
                else
                    _Query.AppendFormat(" UNION {0})", _NewQuery.ToString());
            }

            // Sorts by pass, then by the searched columns in the order given, keeping at most 50
            // rows.
            _Query.Append(" ORDER BY compter, ");

            int k2 = 0;
            foreach (string _Champ in _Champs)
            {
                _Query.AppendFormat("compter{0}", k2);
                k2++;
                // No comma after the last alias.
                if (k2 != _Champs.Length) _Query.Append(", ");
            }

            _Query.Append(" LIMIT 50");

            return _Query.ToString();
        }

        /// <summary>
        /// Runs when the worker ends; only the three-argument constructor hooks it. With no error
        /// and no result, each PluginLectureCode entry is launched with an environment holding this
        /// instance. If NoReturns reads "Attendre" after any launch, the caller's handler is not
        /// called. Otherwise, including on error, the handler receives the source, the error and
        /// ExceptionHandled by reference.
        /// </summary>
        private void _Traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            bool wait = true;

            if (Error == null)
            {
                if (_Informations.Count == 0)
                {
                    PluginEntry[] ep = PluginManager.DefaultManager.GetEntriesByType(typeof(PluginLectureCode));

                    // One environment object is shared by every plugin in the loop.
                    PluginComportementEnvironment pce = new PluginComportementEnvironment(new object[] { this });

                    foreach (PluginEntry pl in ep)
                    {
                        pl.Launch(pce);

                        if (pce.NoReturns == "Attendre")
                        {
                            wait = false;
                        }
                    }
                }
            }

            if (wait)
            {
                // The null test covers a null handler passed to the constructor.
                if (TraitmentCompleteEventHandler != null) TraitmentCompleteEventHandler(Source, Error, ref ExceptionHandled);
            }
        }
    }
}
