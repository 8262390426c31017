using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase.Replication;
using RepMetier;
using IOLicence;
using PlugIns;
using LoadResources;

using sydaZo.GestionCdes;

namespace sydaZo.GestionFP
{
    /// <summary>
    /// Holds one carrier's fee grid for one country: tiers keyed by their start amount in a
    /// dictionary, mirrored in a list kept sorted by start amount. Both collections are changed
    /// only under lock on _PaliersTries so they stay in step.
    /// </summary>
    public class FraisDePort : IEnumerable<FraisDePort.Palier>
	{
        #region Attributs

        /// <summary>
        /// No du transporteur
        /// </summary>
        private string _NoTransporteur = "";
        public string NoTransporteur
        {
            get { return _NoTransporteur; }
        }
        /// <summary>
        /// No de la grille
        /// </summary>
        private string _No_Grille = "";
        /// <summary>
        /// No du pays
        /// </summary>
        private string _NoPays = "";
        public string NoPays
        {
            get { return _NoPays; }
        }

        /// <summary>
        /// Méthode de gestion des paliers. Qte : La quantité est importante. Encombrement : L'encombrement est important. Valeur : c'est la valeur TTC de la commande qui est importante.
        /// </summary>
        private TypePalier _MethodeGestionPanier = TypePalier.Qte;
        public TypePalier MethodeGestionPanier
        {
            get { return _MethodeGestionPanier; }
            set { _MethodeGestionPanier = value; }
        }
        /// <summary>
        /// Paliers
        /// Le calcul se fera en prenant la valeur la plus grande des paliers parmi ceux qui sont inférieurs ou égaux au nombre (ou valeur) indiqué dans le panier
        /// </summary>
        private Dictionary<int, Palier> _Paliers = new Dictionary<int, Palier>();
        /// <summary>
        /// Ce tableau stocke les paliers mais sous la forme d'un tableau trié.
        /// Il est maintenu à jour par les méthodes de la classe. Si des paliers sont ajoutés, supprimés ou changé les méthodes modifient
        /// ce tableau. Il est alors trié.
        /// Ce tableau si il est trié permet de retrouver le palier plus rapidement et de manière transparente pour tout les appelants.
        /// </summary>
        private List<Palier> _PaliersTries = new List<Palier>();
        #endregion

        #region Constructeur

        private FraisDePort()
        { 
        }

        /// <summary>
        /// Builds an unsaved grid with an empty grid number, so GetInstructionSave will emit an
        /// insert for it and for every tier.
        /// </summary>
        public static FraisDePort CreateNew(string NoTransporteur, string NoPays)
        {
            return new FraisDePort { _NoTransporteur = NoTransporteur, _NoPays = NoPays };
        }

        /// <summary>
        /// Returns every grid of the carrier, one per grid row; an unknown carrier gives an empty
        /// array, never null.
        /// </summary>
        public static FraisDePort[] LoadFromBase(ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, string NoTransporteur)
        {
            return _LoadFromBaseWithCondition(LoadTraitment, SqlPool, String.Format("no_si_transporteur = '{0}'", _EscapeSql(NoTransporteur)));
        }

        /// <summary>
        /// Returns only the first grid found for the carrier and country, or null when there is
        /// none.
        /// </summary>
        public static FraisDePort LoadFromBase(ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, string NoTransporteur, string NoPays)
        {
            FraisDePort[] ArrayRes = _LoadFromBaseWithCondition(LoadTraitment, SqlPool, String.Format("no_si_transporteur = '{0}' AND no_pays = '{1}'", _EscapeSql(NoTransporteur), _EscapeSql(NoPays)));
            if (ArrayRes.Length > 0) return ArrayRes[0];
            return null;
        }        

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null value stays null.
        /// </summary>
        private static string _EscapeSql(string Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }

        /// <summary>
        /// Loads in two passes: first the grid headers keyed by grid number, then the tiers of all
        /// those grids in one IN query. The second query is skipped when no header matched, since
        /// an empty IN list would be invalid SQL.
        /// </summary>
        private static FraisDePort[] _LoadFromBaseWithCondition(ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, string WhereCondition)
        {
            Dictionary<string, FraisDePort> _ResultLoad = new Dictionary<string, FraisDePort>();
            SQLDirectReader ReaderBase = new SQLDirectReader(SqlPool, "SELECT no_si_grille_fports, no_pays, no_si_transporteur, typepalier FROM si_grille_fports WHERE " + WhereCondition);
            ReaderBase.ContextReturnData = _ResultLoad;
            ReaderBase.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readFromBase_DatasTraitment);
            ReaderBase.Execute(LoadTraitment);

            // Maintenant, pour chaque key du dictionary on va récupérer les différents paliers qui lui correspondent
            if (_ResultLoad.Count > 0)
            {
                // Tiers in quarantine are deleted ones, so they are never loaded back.
                SQLDirectReader ReaderBaseGrille = new SQLDirectReader(SqlPool, "SELECT no_si_grille_fports, no_si_det_fports, valeurpalier, montantfrais FROM si_det_fports WHERE quarantaine = 0 AND no_si_grille_fports IN (" + StringSQL.GenerationIN(_ResultLoad.Keys) + ")");
                ReaderBaseGrille.DatasTraitment +=new SQLDirectReader.DataTraitmentEventHandler(readGrilleFromBase_DatasTraitment);
                ReaderBaseGrille.ContextReturnData = _ResultLoad;
                ReaderBaseGrille.Execute(LoadTraitment);
            }
            // On construit le tableau final
            FraisDePort[] Res = new FraisDePort[_ResultLoad.Count];
            int i = 0;
            foreach (FraisDePort FP in _ResultLoad.Values)
            {
                // Tiers are appended unsorted while reading, so each grid is sorted here before
                // GetPalier relies on ascending order.
                FP._OrderPaliers();
                Res[i++] = FP;
            }
            return Res;
        }

        /// <summary>
        /// Lis les résultats du chargement depuis la base et crée la structure interne pour stocker les paliers
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private static void readGrilleFromBase_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, FraisDePort> _ResultLoad = (Dictionary<string, FraisDePort>)Reader.ContextReturnData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string NoGrille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_si_grille_fports"));
                if (_ResultLoad.ContainsKey(NoGrille))
                {
                    FraisDePort FP = _ResultLoad[NoGrille];
                    Palier _newPalier = new Palier();
                    _newPalier.NoPalier = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_si_det_fports"));
                    // The column named valeurpalier holds the tier start amount and montantfrais
                    // holds the fee; the property names are swapped against the column names.
                    _newPalier.MontantPalier = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("valeurpalier"));
                    _newPalier.MontantPalierOriginal = _newPalier.MontantPalier;
                    _newPalier.Valeur = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("montantfrais"));
                    _newPalier.ValeurOriginal = _newPalier.Valeur;
                    FP._AddPalier(_newPalier);
                }
            }
        }

        /// <summary>
        /// Lis les résultats du chargement depuis la base et crée une structure interne pour stocker les FP
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private static void readFromBase_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, FraisDePort> _ResultLoad = (Dictionary<string, FraisDePort>)Reader.ContextReturnData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                FraisDePort FP = new FraisDePort();
                FP._No_Grille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_si_grille_fports"));
                FP._MethodeGestionPanier = (TypePalier)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("typepalier"));
                FP._NoPays = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_pays"));
                FP._NoTransporteur = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_si_transporteur"));
                if (!_ResultLoad.ContainsKey(FP._No_Grille)) _ResultLoad.Add(FP._No_Grille, FP);
            }
        }

        /// <summary>
        /// Makes this grid's tiers and tier method a copy of another grid's, without changing this
        /// grid's number, carrier or country. Tiers loaded from the database are only marked
        /// zombie, so the next save quarantines them unless the copy reuses their start amount, in
        /// which case they are revived and updated. Both grids are locked, so calling it on two
        /// grids from two threads in opposite order can deadlock.
        /// </summary>
        public void ReplaceWithGrid(FraisDePort Other)
        {
            lock(_PaliersTries)
            {
                lock(Other._PaliersTries)
                {
                    // Traitement interne
                    MethodeGestionPanier = Other.MethodeGestionPanier;
                    // The list is copied first because DropPalier can remove from _PaliersTries,
                    // which would break enumeration of that list.
                    List<Palier> _PaliersCopyPrimary = new List<Palier>();
                    foreach (Palier P in _PaliersTries)
                    {
                        Palier _newPalier = P;  // Pour éviter de se prendre la tête avec Sonarlint dans la prochaine boucle
                        _PaliersCopyPrimary.Add(_newPalier);
                    }
                    foreach (Palier P in _PaliersCopyPrimary)
                    {
                        Palier _newPalier = P;  // Pour éviter de se prendre la tête avec Sonarlint dans la prochaine boucle
                        DropPalier(_newPalier.MontantPalier);
                    }
                    // Alimentation de la config depuis la grille
                    foreach (Palier P in Other._PaliersTries)
                    {
                        Palier _newPalier = P; // Pour éviter de se prendre la tête avec Sonarlint dans la prochaine boucle
                        if (!_newPalier.Zombie)
                            ConfigurationPalier(_newPalier.MontantPalier, _newPalier.Valeur);
                    }
                }
            }
        }

        /// <summary>
        /// Ordonne les paliers de la plus petite valeur à la plus grande en mettant à jour la liste dédiée à cette ordonnancement.
        /// Il doit être appelé quelque part, car AddPalier ne le fait pas dans pour des raison de performance. Cependant les autres fonctions de mettre à jour la liste
        /// y font appel de manière interne.
        /// </summary>
        private void _OrderPaliers()
        {
            lock (_PaliersTries)
            {
                _PaliersTries.Sort(Palier.CompareParMontant);
            }
        }

        #endregion

        #region Traitement interne

        /// <summary>
        /// Ignores a tier whose start amount is already present, so the first one wins. It does not
        /// sort; callers must call _OrderPaliers afterwards.
        /// </summary>
        private void _AddPalier(Palier palier)
        {
            lock (_PaliersTries)
            {
                if (!_Paliers.ContainsKey(palier.MontantPalier))
                {
                    _Paliers.Add(palier.MontantPalier, palier);
                    _PaliersTries.Add(palier);
                }
            }
        }

        #endregion

        #region Modification et configuration en cache

        /// <summary>
        /// Supprime un palier du cache. Rien n'est fait si le palier n'est pas en cache.
        /// </summary>
        /// <param name="MontantPalier">Le montant du palier</param>
        public void DropPalier(int MontantPalier)
        {
            lock (_PaliersTries)
            {
                if (_Paliers.ContainsKey(MontantPalier))
                {
                    Palier P = _Paliers[MontantPalier];
                    // A tier that exists in the database must keep its number until saving turns
                    // it into a quarantine, so it is only flagged. A tier never saved is removed
                    // at once.
                    if (P.NoPalier != "")
                        P.Zombie = true;
                    else
                    {
                        _Paliers.Remove(MontantPalier);
                        _PaliersTries.Remove(P);
                    }
                }
            }
        }
        /// <summary>
        /// Indique un palier est présent ou non dans la config.
        /// Cela permet de voir si l'on peut le supprimer.
        /// </summary>
        /// <param name="MontantPalier">Le montant du palier</param>
        /// <returns></returns>
        public bool IsPalierExists(int MontantPalier)
        {
            // Zombie tiers count as absent, so a dropped tier reads as missing even though it is
            // still held.
            lock (_PaliersTries)
            {
                if (_Paliers.ContainsKey(MontantPalier))
                    if (!_Paliers[MontantPalier].Zombie)
                        return true;
            }

            return false;
        }
        /// <summary>
        /// Change la valeur de départ d'un palier. Rien n'est fait si le palier n'existe plus
        /// </summary>
        /// <param name="MontantPalier">La valeur de départ du palier</param>
        /// <param name="NewMontantPalier">La nouvelle valeur de départ du palier</param>
        public void ChangePalier(int MontantPalier, int NewMontantPalier)
        {
            // A zombie start amount is also treated as missing, so a dropped tier cannot be moved.
            if (!IsPalierExists(MontantPalier))
                return;
            
            lock (_PaliersTries)
            {
                Palier P = _Paliers[MontantPalier];
                // The target start amount is already held: a live tier is left untouched, a zombie
                // one is revived with this tier's fee and this tier is dropped in its place.
                if (NewMontantPalier != MontantPalier && _Paliers.ContainsKey(NewMontantPalier))
                {
                    if (!_Paliers[NewMontantPalier].Zombie)
                        return;
                    ConfigurationPalier(NewMontantPalier, P.Valeur);
                    DropPalier(MontantPalier);
                    return;
                }
                // On supprime le palier pour mettre à jour la collection liée dans tous les cas. Rappel Dictionary ne peut pas changer une clef et _PaliersTries est trié.
                _Paliers.Remove(MontantPalier);
                _PaliersTries.Remove(P);
                // On remet à vrai le palier si il avait été supprimé
                P.Zombie = false;
                // On indique enfin la nouvelle valeur sur le palier
                P.MontantPalier = NewMontantPalier;
                // On réinsère le palier
                _AddPalier(P);
                // On remet de l'ordre dans les paliers
                _OrderPaliers();
            }
        }

        /// <summary>
        /// Configure un palier avec pour valeur de départ la valeur indiquée.
        /// Le nouveau palier viendra se placer dans la liste des paliers. Et si un palier existait déjà à cet emplacement il sera écrasé.
        /// </summary>
        /// <param name="MontantPalier">Valeur de départ du palier</param>
        /// <param name="Valeur">Valeur associée au palier</param>
        public void ConfigurationPalier(int MontantPalier, decimal Valeur)
        {
            lock (_PaliersTries)
            {
                Palier P = null;
                // On vérifie que le palier n'existe pas déjà, dans ce cas on le met à jour, non on le créé.
                if (_Paliers.ContainsKey(MontantPalier))
                    P = _Paliers[MontantPalier];
                else
                {
                    P = new Palier();
                    P.MontantPalier = MontantPalier;
                    _AddPalier(P);
                }
                // On remet à vrai le palier si il avait été supprimé
                P.Zombie = false;
                // On indique enfin la nouvelle valeur sur le palier
                P.Valeur = Valeur;
                // On remet de l'ordre dans les paliers
                _OrderPaliers();
            }
        }

        #endregion

        #region Sauvegarde

        /// <summary>
        /// Builds one insert or update for the grid header, with the tier inserts, updates and
        /// quarantines as child instructions. New tiers carry an empty grid number here; the
        /// replication layer is expected to supply it for a new grid.
        /// </summary>
        public Instruction GetInstructionSave()
        {
            // Instruction de base permettant de sauver toute l'affaire

            Instruction _instructionBase;

            if (_No_Grille == "")
                _instructionBase = new InstructionInsert("si_grille_fports", new Field("no_pays", _NoPays), new Field("no_si_transporteur", _NoTransporteur), new Field("typepalier", Convert.ToInt32(_MethodeGestionPanier)));
            else
                _instructionBase = new InstructionUpdate("si_grille_fports", new Field[] { new Field("no_pays", _NoPays), new Field("no_si_transporteur", _NoTransporteur), new Field("typepalier", Convert.ToInt32(_MethodeGestionPanier)) }, _No_Grille);

            // Sauvegarde des enfants
            // _PaliersTries est une version triée de _Paliers, pour n'itérer que sur l'une des deux tables
            lock (_PaliersTries)
            {
                foreach (Palier PalierInFP in _PaliersTries)
                    if (PalierInFP.NoPalier == "")
                    {
                        if (!PalierInFP.Zombie)
                            _instructionBase.Instructions.Add(new InstructionInsert("si_det_fports", new Field("no_si_grille_fports", _No_Grille), new Field("valeurpalier", PalierInFP.MontantPalier), new Field("montantfrais", PalierInFP.Valeur)));
                    }
                    else
                    {
                        if (PalierInFP.Zombie)
                            _instructionBase.Instructions.Add(new InstructionQuarantaine("si_det_fports", PalierInFP.NoPalier, TypeQuarantaine.Quarantaine));
                        else if (PalierInFP.ValeurOriginal != PalierInFP.Valeur || PalierInFP.MontantPalier != -PalierInFP.MontantPalierOriginal)      // Vu que l'on épargne la valeur key
                            _instructionBase.Instructions.Add(new InstructionUpdate("si_det_fports", new Field[] { new Field("no_si_grille_fports", _No_Grille), new Field("valeurpalier", PalierInFP.MontantPalier), new Field("montantfrais", PalierInFP.Valeur) }, PalierInFP.NoPalier));
                    }
            }
            return _instructionBase;
        }

        #endregion

        #region Attributs de gestion du coefficient associé à un nombre

        /// <summary>
        /// Retourne le coefficient associé à un nombre
        /// </summary>
        /// <param name="Nombre">Le nombre à coté duquel il faut placer le coefficient (ou Valeur si MethodeGestionPanier est de valeur Valeur)</param>
        /// <returns></returns>
        public decimal GetPalier(int Nombre)
        {
            lock (_PaliersTries)
            {
                Palier PrecedentPalier = null;
                foreach (Palier P in _PaliersTries)
                    if (!P.Zombie)
                    {
                        // Relies on ascending order, so the first tier above Nombre ends the
                        // search.
                        if (Nombre < P.MontantPalier)
                        {
                            if (PrecedentPalier == null) return new decimal();
                            return PrecedentPalier.Valeur;
                        }
                        else
                            PrecedentPalier = P;
                    }
                // On a atteind la fin de la liste, on prend le dernier palier généré
                if (PrecedentPalier == null) return new decimal();
                return PrecedentPalier.Valeur;
            }
        }

        #endregion

        #region Méthodes de calcul

        /// <summary>
        /// Retourne la valeur en cours pour une CdeCli donnée.
        /// </summary>
        /// <exception cref="NotSupportedException"></exception>
        /// <returns></returns>
        public decimal CalculFrais(CommandeClient Cde)
        {
            switch (_MethodeGestionPanier)
            {
                case TypePalier.Valeur:
                    // The order total including tax is converted to an int, which rounds to the
                    // nearest whole unit with halves going to even: 49.5 becomes 50, 48.5 becomes
                    // 48.
                    return GetPalier(Convert.ToInt32(Cde.TotalTTC));
                case TypePalier.Encombrement:
                    {
                        int Enc = 0;
                        foreach (LigneCommandeClient LCde in Cde)
                            foreach (DetailLigneCommandeClient DetailLCde in LCde)
                                Enc += DetailLCde.Qte_restante * DetailLCde.LigneCdeClient.Produit.Encombrement;
                        return GetPalier(Enc);
                    }
                case TypePalier.Qte:
                    {
                        int Enc = 0;
                        foreach (LigneCommandeClient LCde in Cde)
                            foreach (DetailLigneCommandeClient DetailLCde in LCde)
                                Enc += DetailLCde.Qte_restante;
                        return GetPalier(Enc);
                    }
                default:
                    throw new NotSupportedException(LoadPack.Translate("La méthode de calcul des paliers choisie est inconnue de la méthode CalculFrais(CommandeClient)"));
            }
        }

        #endregion

        #region Enumération des paliers

        /// <summary>
        /// Enumerates the sorted list directly, without the lock and including zombie tiers;
        /// changing the grid during enumeration throws.
        /// </summary>
        public IEnumerator<Palier> GetEnumerator()
        {
            return _PaliersTries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _PaliersTries.GetEnumerator();
        }

        #endregion

        #region Classes de gestion d'un palier (interne)

        /// <summary>
        /// Classe d'un palier
        /// Un palier est une portion de la grille de calcul des frais de port
        /// </summary>
        public class Palier
        {
            /// <summary>
            /// Indique le numéro du palier courant en base de donnée (utile uniquement pour les requêtes de sauvegarde)
            /// Cette valeur doit être vide si n'existe pas dans la base
            /// </summary>
            public string NoPalier = "";
            /// <summary>
            /// Valeur de départ du palier
            /// </summary>
            public int MontantPalier = 0;
            /// <summary>
            /// Etat du palier au chargement uniquement
            /// </summary>
            internal int MontantPalierOriginal = 0;
            /// <summary>
            /// Etat du palier au chargement uniquement
            /// </summary>
            internal decimal ValeurOriginal = new decimal();
            /// <summary>
            /// Valeur du palier (tarif appliqué)
            /// </summary>
            public decimal Valeur = new decimal();
            /// <summary>
            /// En cas de suppression, ne pas le supprimer tout de suite afin de conserver un No pour pouvoir faire un update (dans le cas d'un palier chargé de la base)
            /// il faudra dans la sauvegarde supprimer les éléments marqué comme mort. Cet attribut ne peut pas être à vrai dans le cas d'un objet chargé dynamiquement
            /// </summary>
            public bool Zombie = false;


            /// <summary>
            /// Ascending order by start amount, used as the sort order of _PaliersTries.
            /// </summary>
            public static int CompareParMontant(Palier x, Palier y)
            {
                if (x.MontantPalier < y.MontantPalier) return -1;
                else if (x.MontantPalier > y.MontantPalier) return 1;
                return 0;
            }
        }

        #endregion
    }
}
