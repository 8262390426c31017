using System;
using System.Collections.Generic;
using System.Data;
using DalvaFen;
using GestionBase.Carte;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Avantages de la carte sur le débit : compteurs ajoutés à la carte à l'enregistrement
    /// (articles, passage, montant, points), points cadeaux gagnés, cadeaux pris et message.
    /// </summary>
    public partial class TLigVte
    {
        /// <summary>
        /// Un cadeau pris sur le débit : Qte fois Point points ; un article (No_Article) ou un bon
        /// de Montant (sans article).
        /// </summary>
        [Serializable]
        public class TInfoCadeaux
        {
            public string No_Article = "";
            public decimal Montant = 0;
            public int Point = 0;
            public int Qte = 0;
        }

        /// <summary>Articles du débit comptés pour la carte.</summary>
        public int N_Article = 0;
        /// <summary>Passage compté pour la carte (1 quand le débit compte des articles).</summary>
        public int N_Passage = 0;
        /// <summary>Montant du débit compté pour la carte.</summary>
        public decimal Vente = 0;
        /// <summary>Montant des cadeaux des détails.</summary>
        public decimal MontantCadeaux = 0;
        /// <summary>Points gagnés par le débit (carte à points).</summary>
        public int N_Point = 0;
        /// <summary>Points cadeaux du palier atteint par la carte avec ce débit (carte de fidélité).</summary>
        public int FPoint = 0;
        /// <summary>Message de la carte quand son avantage est d'éditer un message.</summary>
        public string Message = "";
        /// <summary>Les compteurs de la carte repartent de zéro : un palier est atteint et l'option le demande.</summary>
        public bool FlagReset = false;
        /// <summary>Débit venu d'une commande internet.</summary>
        public bool VenteInternet = false;
        /// <summary>État du débit avant sa modification (null pour un nouveau débit).</summary>
        public TLigVte LigVteAvant = null;

        private Dictionary<string, TInfoCadeaux> _ListCadeaux = new Dictionary<string, TInfoCadeaux>();

        /// <summary>Cadeaux pris sur le débit.</summary>
        public Dictionary<string, TInfoCadeaux> ListCadeaux { get { return _ListCadeaux; } }

        /// <summary>Le débit prend au moins un article en cadeau.</summary>
        public bool Cadeaux
        {
            get
            {
                foreach (TInfoCadeaux Info in _ListCadeaux.Values)
                    if (Info.No_Article != "" && Info.Qte != 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Calcule les avantages de la carte sur le débit : les détails hors quarantaine qui ne sont
        /// pas exclus du bonus donnent les articles, le montant et les cadeaux ; une carte de remise remet
        /// son taux de ce montant ; une carte à points gagne les points du palier que ses compteurs
        /// atteignent avec ce débit (par ticket : le débit seul), une carte de fidélité les points cadeaux
        /// du palier atteint par ses compteurs avec ce débit. Une carte absente ou non valide pour le
        /// magasin à la date annule les avantages.
        /// </summary>
        public void CalCulCarte(LCarte Carte, string No_Magasin, DateTime Date_Vte, TReglement ReglementRF, int TailleDecimal)
        {
            RemiseAZeroCarte();
            if (Carte == null || Carte.TypeCarte == null || Carte.TypeCarte.OptionCarte == null || !Carte.IsValide(No_Magasin, Date_Vte))
            {
                RemiseFidelite(null, 0, TailleDecimal);
                return;
            }

            foreach (TDetVte DetVte in _DetVtes)
            {
                if (DetVte.Quarantaine == TypeQuarantaine.Quarantaine || DetVte.OptionCarte == TDetVte.TOptionCarte.Non)
                    continue;
                N_Article += DetVte.QT_Vte;
                Vente += DetVte.PVT;
                MontantCadeaux += DetVte.MontantCadeaux;
            }
            Vente = Math.Round(Vente, TailleDecimal);
            if (N_Article != 0) N_Passage = 1;

            TOptionCarte Option = Carte.TypeCarte.OptionCarte;
            // Une carte de remise remet au débit le pourcentage de la carte de ses articles comptés
            RemiseFidelite(ReglementRF, Option is TRemise ? Math.Round(Vente * Carte.P_Rem / 100, TailleDecimal) : 0, TailleDecimal);
            if (Option is TPoint)
            {
                TPoint Point = (TPoint)Option;
                // Par ticket, le débit seul atteint un palier ; sinon les compteurs de la carte avec ce débit, dont le
                // palier donne ses points quand le débit l'atteint
                bool ParTicket = Point.Declancheur == Declancheur.ITicket;
                decimal Avant = ParTicket ? 0 : ReferenceDeclancheur(Point.Declancheur, Carte.N_Article, Carte.N_Passage, Carte.Vente);
                decimal Ref = Avant + ReferenceDeclancheur(Point.Declancheur, N_Article, N_Passage, Vente);
                int Palier = Point.ReturnPalier(Ref);
                if (Palier >= 0 && (ParTicket || Point.Repeat || Palier != Point.ReturnPalier(Avant)))
                {
                    decimal Points = Point.Paliers[Palier][1];
                    // Répété : le palier compte autant de fois que le débit passe son seuil.
                    if (Point.Repeat && Point.Paliers[Palier][0] > 0)
                        Points *= Math.Floor(Ref / Point.Paliers[Palier][0]) - Math.Floor(Avant / Point.Paliers[Palier][0]);
                    N_Point = (int)Points;
                    FlagReset = Point.Reset && N_Point != 0;
                }
            }
            else if (Option is TFidelite)
            {
                TFidelite Fidelite = (TFidelite)Option;
                decimal Ref = ReferenceDeclancheur(Fidelite.Declancheur, Carte.N_Article + N_Article, Carte.N_Passage + N_Passage, Carte.Vente + Vente);
                int Palier = Fidelite.ReturnPalier(Ref);
                if (Palier >= 0)
                {
                    if (Palier < Fidelite.PointCadeaux.Count)
                        FPoint = (int)Fidelite.PointCadeaux[Palier];
                    if (Fidelite.Avantage == Avantage.TypeMessage)
                        Message = Fidelite.MessageTicket;
                    FlagReset = Fidelite.Reset;
                }
            }
        }

        /// <summary>
        /// La remise de la carte : le règlement « remise fidélité » (ReglementRF) du débit porte Montant ;
        /// sans montant il est retiré. La remise des lignes est alors répartie à nouveau.
        /// </summary>
        private void RemiseFidelite(TReglement ReglementRF, decimal Montant, int TailleDecimal)
        {
            TModReg Remise = _ModRegs.RechercherRemise(ComportementReglement.Remisefidelite);
            if (Remise == null && Montant != 0 && ReglementRF != null && ReglementRF.ReadOk())
            {
                Remise = new TModReg();
                Remise.No_LigVte = No_Interne;
                Remise.SetReglement(ReglementRF);
                _ModRegs.Add(Remise);
            }
            if (Remise == null)
                return;
            if (Montant == 0)
                SuppressionReglement(Remise);
            else
            {
                Remise.Quarantaine = TypeQuarantaine.DeQuarantaine;
                Remise.Rg = Montant;
            }
            Calcule_Remise_Article(TailleDecimal, null);
        }

        /// <summary>
        /// Décide pour chaque détail encore non décidé (hors quarantaine) s'il prend le bonus de la
        /// carte, comme la caisse : quand le type de carte filtre les produits (ou donne son
        /// avantage selon les articles), un détail dont le code n'est pas parmi les codes de ses
        /// modèles retenus par le filtre, ou sans code dont la sous-famille n'est pas retenue, est
        /// hors bonus ; un code dont l'article n'est pas lu est hors bonus sauf si l'option ArtErr
        /// le permet. Une carte absente ou non valide annule les avantages.
        /// </summary>
        public void ListeControleCarte(ProgressTraitment Traitment, ISqlConnectionsPool SqlPool, IParamsValues UserParams, LCarte Carte, string No_Magasin, DateTime Date_Vte)
        {
            if (Carte == null || Carte.TypeCarte == null || Carte.TypeCarte.OptionCarte == null || !Carte.IsValide(No_Magasin, Date_Vte))
            {
                AnnuleBonnusCarte();
                return;
            }
            TOptionCarte Option = Carte.TypeCarte.OptionCarte;
            bool SelonArticle = Option is TFidelite && ((TFidelite)Option).Avantage == Avantage.SelonArticle;
            if (!Option.Filtre && !SelonArticle)
                return;

            List<string> Critmods = new List<string>();
            List<string> SousFamilles = new List<string>();
            foreach (TDetVte DetVte in _DetVtes)
            {
                if (DetVte.OptionCarte != TDetVte.TOptionCarte.Inconnue || DetVte.Quarantaine == TypeQuarantaine.Quarantaine)
                    continue;
                if (DetVte.No_Critmod != "" && DetVte.No_Critmod != "%nil%")
                    Critmods.Add(DetVte.No_Critmod);
                if ((DetVte.Code == null || DetVte.Code == "" || DetVte.Code == "%nil%") && DetVte.No_Sous_Famille != "%nil%")
                    SousFamilles.Add(DetVte.No_Sous_Famille);
            }

            List<string> ListeCode = null, ListeSFam = null;
            if (Critmods.Count > 0)
                ListeCode = ListeFiltree(Traitment, SqlPool, UserParams, Option,
                    "SELECT co.code FROM code AS co LEFT JOIN critcode AS cc ON(co.no_code = cc.no_code) LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) WHERE cc.no_critmod = ANY(CAST(@p0 AS int8[]))",
                    Critmods, true);
            if (SousFamilles.Count > 0)
                ListeSFam = ListeFiltree(Traitment, SqlPool, UserParams, Option,
                    "SELECT sf.no_sous_famille FROM sous_famille AS sf WHERE sf.no_sous_famille = ANY(CAST(@p0 AS int8[]))",
                    SousFamilles, false);

            foreach (TDetVte DetVte in _DetVtes)
            {
                if (DetVte.OptionCarte != TDetVte.TOptionCarte.Inconnue || DetVte.Quarantaine == TypeQuarantaine.Quarantaine)
                    continue;
                bool Valide = true;
                if (DetVte.Code != "" && DetVte.Code != "%nil%" && !DetVte.Article.ReadOk())
                {
                    if (!Option.ArtErr) Valide = false;
                }
                else if (DetVte.Code != "" && DetVte.Code != "%nil%")
                {
                    if (ListeCode != null && ListeCode.IndexOf(DetVte.Code.TrimStart('0').Trim()) < 0)
                        Valide = false;
                }
                else if (ListeSFam != null && ListeSFam.IndexOf(DetVte.No_Sous_Famille) < 0)
                    Valide = false;

                DetVte.OptionCarte = Valide ? TDetVte.TOptionCarte.Oui : TDetVte.TOptionCarte.Non;
                DetVte.MontantCadeaux = 0;
                DetVte.TypeMC = -1;
            }
        }

        /// <summary>
        /// Première colonne de Query (ses numéros en @p0) restreinte par le filtre de produits du
        /// type de carte ; les codes sont rendus sans leurs zéros de tête.
        /// </summary>
        private static List<string> ListeFiltree(ProgressTraitment Traitment, ISqlConnectionsPool SqlPool, IParamsValues UserParams, TOptionCarte Option, string Query, List<string> Numeros, bool Codes)
        {
            if (Option.Filtre)
            {
                Filters.UserFilterComponent Filtre = new Filters.UserFilterComponent(SqlPool, UserParams, "");
                Filtre.XMLFilter = Option.DonneeFiltre;
                Filtre.FilterQuery(Query);
                if (Filtre.SQLFilter != "")
                    Query = Query + " AND " + Filtre.SQLFilter;
            }

            List<string> Liste = new List<string>();
            SQLDirectReader Reader = new SQLDirectReader(SqlPool);
            Reader.RawTraitement += delegate(SQLDirectReader Lecteur)
            {
                IDbCommand Command = Lecteur.CreateCommand(Query);
                try
                {
                    IDbDataParameter Parameter = Command.CreateParameter();
                    Parameter.ParameterName = "@p0";
                    Parameter.Value = Numeros.ToArray();
                    Command.Parameters.Add(Parameter);
                    using (IDataReader DataReader = Command.ExecuteReader())
                    {
                        while (DataReader.Read())
                        {
                            Lecteur.CancelCheck();
                            string Valeur = Convert.ToString(DataReader.GetValue(0));
                            Liste.Add(Codes ? Valeur.TrimStart('0').Trim() : Valeur);
                        }
                    }
                }
                finally
                {
                    Lecteur.CloseCommand(Command);
                    Command.Dispose();
                }
            };
            Reader.Execute(Traitment);
            return Liste;
        }

        /// <summary>
        /// Valeur comparée aux seuils des paliers selon le déclencheur : le nombre d'articles pour
        /// les déclencheurs en nombre ou quantité, le nombre de passages pour le ticket simple, le
        /// montant sinon ; aucun déclencheur ne compte rien.
        /// </summary>
        private static decimal ReferenceDeclancheur(Declancheur Declancheur, int N_Article, int N_Passage, decimal Vente)
        {
            switch (Declancheur)
            {
                case Declancheur.Aucun: return -1;
                case Declancheur.TicketSimple: return N_Passage;
                case Declancheur.TicketMaxiNombre:
                case Declancheur.ArticleQte: return N_Article;
                default: return Vente;
            }
        }

        /// <summary>
        /// Retire du débit les avantages de la carte : compteurs, points, message et cadeaux.
        /// </summary>
        public void AnnuleBonnusCarte()
        {
            RemiseAZeroCarte();
            _ListCadeaux.Clear();
        }

        /// <summary>
        /// Le débit porte un avantage de carte : des cadeaux, un montant cadeau ou des points.
        /// </summary>
        public bool ReturnCalCulBonus()
        {
            return _ListCadeaux.Count != 0 || MontantCadeaux != 0 || N_Point != 0;
        }

        /// <summary>
        /// Répartit les remises caisse du débit et celle de sa carte sur ses lignes hors quarantaine, au prorata de
        /// leur total ; la dernière ligne prend le reste de l'arrondi. La taxe réelle des lignes
        /// porte alors sur leur prix remisé.
        /// </summary>
        public void Calcule_Remise_Article(int TailleDecimal, LCarte Carte)
        {
            TModReg RemiseCarte = _ModRegs.RechercherRemise(ComportementReglement.Remisefidelite);
            decimal Remise = _ModRegs.RechercherRemise(true) + (RemiseCarte != null && RemiseCarte.Quarantaine != TypeQuarantaine.Quarantaine ? RemiseCarte.Rg : 0);
            decimal Total = 0;
            TDetVte Derniere = null;
            foreach (TDetVte DetVte in _DetVtes)
            {
                if (DetVte.Quarantaine == TypeQuarantaine.Quarantaine) continue;
                Total += DetVte.PVT;
                Derniere = DetVte;
            }
            decimal Reparti = 0;
            foreach (TDetVte DetVte in _DetVtes)
            {
                if (DetVte.Quarantaine == TypeQuarantaine.Quarantaine) continue;
                decimal Part = Total == 0 ? 0 : Math.Round(Remise * DetVte.PVT / Total, TailleDecimal);
                if (DetVte == Derniere) Part = Remise - Reparti;
                DetVte.Remise = Part;
                Reparti += Part;
            }
        }

        /// <summary>Compteurs, points et message remis à zéro avant un calcul ; les cadeaux pris restent.</summary>
        private void RemiseAZeroCarte()
        {
            N_Article = 0;
            N_Passage = 0;
            Vente = 0;
            MontantCadeaux = 0;
            N_Point = 0;
            FPoint = 0;
            Message = "";
            FlagReset = false;
        }
    }
}
