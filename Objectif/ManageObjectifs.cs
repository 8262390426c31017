using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using DesignProgress;

namespace Objectif
{
    public class ManageObjectifs : IEnumerable<ManageObjectifsGroup>
    {
        /// <summary>Types des entités disponibles</summary>
        public enum TypesObjectif { Magasin = 0, Vendeur = 1};
        /// <summary>Dictionnaire de la liste des objectifs classé par No d'entité</summary>
        private readonly Dictionary<string, ManageObjectifsGroup> _ObjectifsParEntite = new Dictionary<string, ManageObjectifsGroup>(); 
        /// <summary>Cache du CA à réaliser</summary>
        private decimal _TotalObjectifsToDo = 0;
        /// <summary>Cache du CA réellement réalisé</summary>
        private decimal _TotalObjectifsDone = 0;
        /// <summary>Type d'objectif géré</summary>
        readonly TypesObjectif _TypeObjectif = TypesObjectif.Vendeur;
        /// <summary>Specifie si les caches sont valides ou non</summary>
        private bool _IsCacheValid = false;
        /// <summary>Mois en cours archivé par de chargement</summary>
        internal int _Mois = 0;
        /// <summary>CA à réaliser sur l'année d'activité</summary>
        private Dictionary<string, decimal> _ObjectifAn = new Dictionary<string, decimal>();
        /// <summary>CA Réalisé sur l'année d'activité</summary>
        private Dictionary<string, decimal> _RealiserAn = new Dictionary<string, decimal>();
        
        public ManageObjectifs(TypesObjectif typeObjectif)
		{
            _TypeObjectif = typeObjectif;
		}
        /// <summary>Types d'objectifs de magasins ou de vendeurs</summary>
        public TypesObjectif TypeObjectif
        {
            get { return _TypeObjectif; }
        }
        /// <summary>
        /// Indique si le contenu des objectifs a été modifié depuis un chargement ou une sauvegarde
        /// </summary>
        public Boolean HasBeenModified
        {
            get
            {
                foreach (ManageObjectifsGroup detail in this)
                    if (detail.HasBeenModified)
                        return true;
                return false;
            }
        }
        public ManageObjectifsDetail this[string noEntite, DateTime date]
        {
        	get 
        	{
        	    // Reading an unknown entity or date adds a zero-target detail for it. This is how
        	    // actual sales for entities without a target get a place to be stored.
        	    if (!_ObjectifsParEntite.ContainsKey(noEntite))
        	        ModifierObjectif(noEntite, date, 0);
        	    return _ObjectifsParEntite[noEntite][date];
        	}
        }
        public ManageObjectifsGroup this[string noEntite]
        {
        	get
        	{
        	    if (!_ObjectifsParEntite.ContainsKey(noEntite))
        	        _ObjectifsParEntite.Add(noEntite, new ManageObjectifsGroup(this, noEntite));
        	    return _ObjectifsParEntite[noEntite];
        	}
        }
        /// <summary>Montant total du CA à réaliser sur toutes les dates</summary>
        public decimal TotalObjectifsToDo
        {
        	get 
        	{
        	    // Totals are recomputed lazily; any target change in a detail clears this flag
        	    // through its group.
        	    if (!_IsCacheValid)
        	        CalculCaches();
        	    return _TotalObjectifsToDo;
        	}
        }
        /// <summary>Montant total du CA réalisé sur toutes les dates</summary>
        public decimal TotalObjectifsDone
        {
        	get 
        	{
        	    if (!_IsCacheValid)
        	        CalculCaches();
        	    return _TotalObjectifsDone;
        	}
        }
        /// <summary>Invalide les caches simplement</summary>
        internal void InvalidateCaches()
        {
            _IsCacheValid = false;
        }
        /// <summary>Recalcul les caches du CA à réaliser et du CA réalisé</summary>
        private void CalculCaches()
        {
            _TotalObjectifsDone = 0;
            _TotalObjectifsToDo = 0;
            foreach (ManageObjectifsGroup detail in this)
            {
                _TotalObjectifsToDo += detail.TotalObjectifsToDo;
                _TotalObjectifsDone += detail.TotalObjectifsDone;
            }
            _IsCacheValid = true;
        }
        /// <summary>
        /// Modification d'un objectif
        /// </summary>
        /// <param name="noEntite">Vendeur ou magasin</param>
        /// <param name="date">Date de l'objectif</param>
        /// <param name="objectif">Montant de l'objectif</param>
        public void ModifierObjectif(string noEntite, DateTime date, decimal objectif)
        {
            if (_ObjectifsParEntite.ContainsKey(noEntite))
            {
                _ObjectifsParEntite[noEntite].ModifierObjectif(date, objectif);
            }
            else
            {
                ManageObjectifsGroup group = new ManageObjectifsGroup(this, noEntite);
                group.ModifierObjectif(date, objectif);
                _ObjectifsParEntite.Add(noEntite, group);
            }
        }
        /// <summary>
        /// Chargement des objectifs, suivant les dates passées en paramètres, et suivant les vendeurs ou magasins
        /// </summary>
        /// <param name="Source">ProgressBar</param>
        /// <param name="SqlPool">Pool de connections</param>
        /// <param name="dateDebut">1ère date</param>
        /// <param name="dateFin">Dernière date</param>
        /// <param name="noEntites">Tableaux des No de vendeur ou de magasins concernés</param>
        public void LoadObjectifs(Traitment Source, ISqlConnectionsPool SqlPool, DateTime dateDebut, DateTime dateFin,
        	bool Tous, params string[] noEntites)
        {
            // The reference month is taken 15 days after the start date so a period starting late
            // in the previous month still maps to the month it mostly covers; e.g. a start of 28
            // March gives 12 April, so April. Group totals only count details whose month equals
            // this value.
            _Mois = dateDebut.AddDays(15).Month;
            switch (_TypeObjectif)
            {
                case TypesObjectif.Vendeur:

                    LoadObjectifsVendeurs(Source, SqlPool, dateDebut, dateFin, Tous, noEntites);
                    break;
                case TypesObjectif.Magasin:
                    LoadObjectifsMagasins(Source, SqlPool, dateDebut, dateFin, Tous, noEntites);
                    break;
                default:
                    // Only the two entity types declared in TypesObjectif are supported.
                    throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Chargement des objectifs des vendeurs
        /// </summary>
        /// <param name="Source">ProgressBar</param>
        /// <param name="SqlPool">Pool de connections</param>
        /// <param name="dateDebut">1ère date</param>
        /// <param name="dateFin">Dernière date</param>
        /// <param name="noVendeurs">Tableaux des No de vendeurs concernés</param>
        private void LoadObjectifsVendeurs(Traitment Source, ISqlConnectionsPool SqlPool, DateTime dateDebut, DateTime dateFin,
        	bool Tous, params string[] noVendeurs)
        {
            // Groups are cleared before the targets query and the sales query fills the same
            // dictionary afterwards, so targets must be loaded first or sales would be attached to
            // groups that are then discarded.
            _ObjectifsParEntite.Clear();
            #region Chargement des objectifs
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT o.no_objectifs_vendeur AS o_id, o.no_vendeur AS o_no_entite, UPPER(o.date_vte) AS o_date_vte, o.ca_prev AS o_ca_prev FROM objectifs_vendeur AS o ");
            sb.AppendFormat("WHERE o.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(dateDebut), StringSQL.FormatSQLDate(dateFin));
            // The entity filter applies only when numbers are given and Tous is false; otherwise
            // every entity in the date range is read.
            if (noVendeurs != null && noVendeurs.Length > 0 && !Tous)
                sb.AppendFormat(" AND o.no_vendeur IN ({0})", StringSQL.GenerationIN(noVendeurs));
            SQLDirectReader SQlObjectifs = new SQLDirectReader(SqlPool, sb.ToString());
            SQlObjectifs.DatasTraitment += getObjectifs_DatasTraitment;
            SQlObjectifs.Execute(Source);
            #endregion
            #region Chargement des réalisations
            sb = new StringBuilder();
            // Salesperson sales are line prices minus discount, summed per salesperson and sale
            // date.
            sb.Append("SELECT d.no_vendeur AS no_entite, e.date_vte AS date_vte, SUM(pvt-remise) AS ca FROM detvte AS d LEFT JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) ");
            sb.AppendFormat("WHERE e.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(dateDebut), StringSQL.FormatSQLDate(dateFin));
            if (noVendeurs != null && noVendeurs.Length > 0 && !Tous)
                sb.AppendFormat(" AND d.no_vendeur IN ({0})", StringSQL.GenerationIN(noVendeurs));
            sb.Append(" GROUP BY d.no_vendeur, e.date_vte");
            SQLDirectReader SQlRealise = new SQLDirectReader(SqlPool, sb.ToString());
            SQlRealise.DatasTraitment += getRealise_DatasTraitment;
            SQlRealise.Execute(Source);
            #endregion
            // Sales were written without invalidating the caches, so this forces totals to be
            // recomputed with them.
            InvalidateCaches();
        }
        private void getRealise_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string noVendeur = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_entite"));
                DateTime date = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("date_vte")));
                decimal ca = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ca"));
                // Actual sales go through the creating indexer, so a sale on a date with no stored
                // target adds a zero-target detail that has not been modified and produces no
                // instruction on save.
                this[noVendeur, date].ModifierObjectifDone(ca);
            }
        }
        /// <summary>
        /// Chargement des objectifs des magasins
        /// </summary>
        /// <param name="Source">ProgressBar</param>
        /// <param name="SqlPool">Pool de connections</param>
        /// <param name="dateDebut">1ère date</param>
        /// <param name="dateFin">Dernière date</param>
        /// <param name="noMagasins">Tableaux des No de magasins concernés</param>
        private void LoadObjectifsMagasins(Traitment Source, ISqlConnectionsPool SqlPool, DateTime dateDebut, DateTime dateFin,
        	bool Tous, params string[] noMagasins)
        {
            // Same order as for salespeople: clear, load targets, then attach sales to the details
            // they created.
            _ObjectifsParEntite.Clear();
            #region Chargement des objectifs
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT o.no_objectif AS o_id, o.no_magasin AS o_no_entite, UPPER(o.date_vte) AS o_date_vte, o.ca_prev AS o_ca_prev FROM objectif AS o ");
            sb.AppendFormat("WHERE o.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(dateDebut), StringSQL.FormatSQLDate(dateFin));
            if (noMagasins != null && noMagasins.Length > 0 && !Tous)
                sb.AppendFormat(" AND o.no_magasin IN ({0})", StringSQL.GenerationIN(noMagasins));
            SQLDirectReader SQlObjectifs = new SQLDirectReader(SqlPool, sb.ToString());
            SQlObjectifs.DatasTraitment += getObjectifs_DatasTraitment;
            SQlObjectifs.Execute(Source);
            #endregion
            #region Chargement des réalisé
            sb = new StringBuilder();
            // Store sales use the real revenue on the sale header, summed per store and sale date.
            sb.Append("SELECT e.no_magasin AS no_entite, e.date_vte AS date_vte, SUM(e.ca_reel) AS ca FROM entvte AS e ");
            sb.AppendFormat("WHERE e.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(dateDebut), StringSQL.FormatSQLDate(dateFin));
            if (noMagasins != null && noMagasins.Length > 0 && !Tous)
                sb.AppendFormat(" AND e.no_magasin IN ({0})", StringSQL.GenerationIN(noMagasins));
            sb.Append(" GROUP BY e.no_magasin, e.date_vte");
            SQLDirectReader SQlRealise = new SQLDirectReader(SqlPool, sb.ToString());
            SQlRealise.DatasTraitment += getRealise_DatasTraitment;
            SQlRealise.Execute(Source);
            #endregion
            InvalidateCaches();
        }
        private void getObjectifs_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string noEntite = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("o_no_entite"));
                if (!_ObjectifsParEntite.ContainsKey(noEntite))
                {
                    ManageObjectifsGroup group = new ManageObjectifsGroup(this, noEntite);
                    _ObjectifsParEntite.Add(noEntite, group);
                }
                _ObjectifsParEntite[noEntite].LoadFromDataReader(SqlDataResult.DataReader);
            }
        }
        /// <summary>
        /// Sauvegarde les objectifs dans l'Instruction et le renvoie
        /// </summary>
        /// <param name="traitment">pour le cancel</param>
        /// <param name="sqlPool">pour l'insert lock</param>
        /// <returns>Instruction</returns>
        public Instructions Sauvegarde(ProgressTraitment traitment, ISqlConnectionsPool sqlPool)
        {
            Instructions instructions = new Instructions();
            foreach (ManageObjectifsGroup item in this)
                    instructions.Add(item.Sauvegarde(traitment, sqlPool));
            return instructions;
        }
        /// <summary>Enumérateur des objectifs</summary>
        public IEnumerator<ManageObjectifsGroup> GetEnumerator()
        {
            return _ObjectifsParEntite.Values.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _ObjectifsParEntite.Values.GetEnumerator();
        }
        /// <summary>
        /// calcule les totaux des objectifs par date
        /// </summary>
        public decimal CalculTotalObjectifsToDoParDate(DateTime date)
        {
            decimal vResult = 0;
            foreach (ManageObjectifsGroup item in this)
                vResult += item[date].ObjectifToDo;
            return vResult;
        }
        /// <summary>
        /// calcule les totaux des objectifs résalisés par date
        /// </summary>
        public decimal CalculTotalObjectifsDoneParDate(DateTime date)
        {
        	decimal vResult = 0;
            foreach (ManageObjectifsGroup item in this)
                vResult += item[date].ObjectifDone;
            return vResult;
        }
        /// <summary>
        /// vide les objectifs pour l'entité passée en paramètre
        /// </summary>
        public void Empty(string noEntite)
        {
            this[noEntite].Empty();
        }
        /// <summary>
        /// copie les objectifs de l'entité Source vers la destination
        /// </summary>
        /// <param name="noEntiteSource">entité source</param>
        /// <param name="noEntiteDestination">entité destination</param>
        public void Copy(string noEntiteSource, string noEntiteDestination)
        {
            // Both entities are fetched through the creating indexer, so an unknown source yields
            // an empty group and the destination is just zeroed.
            this[noEntiteDestination].CopyFrom(this[noEntiteSource]);
        }
        /// <summary>
        /// Additionne les objectifs par rapport à l'entité paramètre
        /// </summary>
        public void Add(string noEntiteSource, string noEntiteDestination)
        {
            this[noEntiteDestination].AddFrom(this[noEntiteSource]);
        }
        /// <summary>
        /// recopie tous les objectifs d'un coup
        /// </summary>
        public void CopyFrom(ManageObjectifs Source)
        {
            // Every current entity is zeroed first so entities missing from the source end with
            // zero targets instead of keeping old values.
            foreach (ManageObjectifsGroup item in this)
                item.Empty();
            foreach (ManageObjectifsGroup item in Source)
                this[item.NoEntite].CopyFrom(item);
        }
        /// <summary>
        /// Lecture des données réalisées et objectifal sur toute l'année
        /// </summary>
        public void LectureSurUnAn(Traitment Source, ISqlConnectionsPool SqlPool, DateTime DateRef, bool Tous, params string[] nos)
        {
            // Unlike the period load, the reference month here is the exact month of the given
            // date.
            _Mois = DateRef.Month;
            if (TypeObjectif == TypesObjectif.Magasin)
            {
                _LectureSurUnAnMagasin(Source, SqlPool, DateRef, Tous, nos);
            }
            else if (TypeObjectif == TypesObjectif.Vendeur)
            {
                _LectureSurUnAnVendeur(Source, SqlPool, DateRef, Tous, nos);
            }
        }
        /// <summary>
        /// Lit les données sur l'année pour le type magasin
        /// </summary>
        private void _LectureSurUnAnMagasin(Traitment Source, ISqlConnectionsPool SqlPool, DateTime DateRef, bool Tous, params string[] nos)
        {
            _ObjectifAn.Clear();
            _RealiserAn.Clear();
            // The window covers twelve whole months ending with the reference month; e.g. a
            // reference date of 10 May gives 1 June of the previous year to 31 May.
            DateTime DateDeb = TemplateObjet.API.FormatDate.PremierJourDuMois(DateRef.AddMonths(-11));
            DateTime DateFin = TemplateObjet.API.FormatDate.DernierJourDuMois(DateRef);
            #region Chargement des objectifs
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT EXTRACT(YEAR FROM o.date_vte) AS annee, EXTRACT(MONTH FROM o.date_vte) AS mois, SUM(o.ca_prev) AS o_ca_prev FROM objectif AS o ");
            sb.AppendFormat("WHERE o.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin));
            if (nos != null && nos.Length > 0 && !Tous)
                sb.AppendFormat(" AND o.no_magasin IN ({0})", StringSQL.GenerationIN(nos));
            sb.Append(" GROUP BY EXTRACT(YEAR FROM o.date_vte), EXTRACT(MONTH FROM o.date_vte)");
            sb.Append(" ORDER BY EXTRACT(YEAR FROM o.date_vte), EXTRACT(MONTH FROM o.date_vte)");
            SQLDirectReader SQlObjectifs = new SQLDirectReader(SqlPool, sb.ToString());
            SQlObjectifs.DatasTraitment += getObjectifsAn_DatasTraitment;
            SQlObjectifs.Execute(Source);
            #endregion
            #region Chargement des réalisé
            sb = new StringBuilder();
            sb.Append("SELECT EXTRACT(YEAR FROM e.date_vte) AS annee, EXTRACT(MONTH FROM e.date_vte) AS mois, SUM(e.ca_reel) AS ca FROM entvte AS e ");
            sb.AppendFormat("WHERE e.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin));
            if (nos != null && nos.Length > 0 && !Tous)
                sb.AppendFormat(" AND e.no_magasin IN ({0})", StringSQL.GenerationIN(nos));
            sb.Append(" GROUP BY EXTRACT(YEAR FROM e.date_vte), EXTRACT(MONTH FROM e.date_vte)");
            sb.Append(" ORDER BY EXTRACT(YEAR FROM e.date_vte), EXTRACT(MONTH FROM e.date_vte)");
            SQLDirectReader SQlRealise = new SQLDirectReader(SqlPool, sb.ToString());
            SQlRealise.DatasTraitment += getRealiseAn_DatasTraitment;
            SQlRealise.Execute(Source);
            #endregion
        }
        /// <summary>
        /// Lit les données sur l'année pour le type vendeur
        /// </summary>
        private void _LectureSurUnAnVendeur(Traitment Source, ISqlConnectionsPool SqlPool, DateTime DateRef, bool Tous, params string[] nos)
        {
            _RealiserAn.Clear();
            _ObjectifAn.Clear();
            DateTime DateDeb = TemplateObjet.API.FormatDate.PremierJourDuMois(DateRef.AddMonths(-11));
            DateTime DateFin = TemplateObjet.API.FormatDate.DernierJourDuMois(DateRef);
            #region Chargement des objectifs
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT EXTRACT(YEAR FROM o.date_vte) AS annee, EXTRACT(MONTH FROM o.date_vte) AS mois, SUM(o.ca_prev) AS o_ca_prev FROM objectifs_vendeur AS o ");
            sb.AppendFormat("WHERE o.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin));
            if (nos != null && nos.Length > 0 && !Tous)
                sb.AppendFormat(" AND o.no_vendeur IN ({0})", StringSQL.GenerationIN(nos));
            sb.Append(" GROUP BY EXTRACT(YEAR FROM o.date_vte), EXTRACT(MONTH FROM o.date_vte)");
            sb.Append(" ORDER BY EXTRACT(YEAR FROM o.date_vte), EXTRACT(MONTH FROM o.date_vte)");
            SQLDirectReader SQlObjectifs = new SQLDirectReader(SqlPool, sb.ToString());
            SQlObjectifs.DatasTraitment += getObjectifsAn_DatasTraitment;
            SQlObjectifs.Execute(Source);
            #endregion
            #region Chargement des réalisé
            sb = new StringBuilder();
            sb.Append("SELECT EXTRACT(YEAR FROM e.date_vte) AS annee, EXTRACT(MONTH FROM e.date_vte) AS mois, SUM(pvt-remise) AS ca FROM detvte AS d LEFT JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) ");
            sb.AppendFormat("WHERE e.date_vte BETWEEN '{0}' AND '{1}'",
                            StringSQL.FormatSQLDate(DateDeb), StringSQL.FormatSQLDate(DateFin));
            if (nos != null && nos.Length > 0 && !Tous)
                sb.AppendFormat(" AND d.no_vendeur IN ({0})", StringSQL.GenerationIN(nos));
            sb.Append(" GROUP BY EXTRACT(YEAR FROM e.date_vte), EXTRACT(MONTH FROM e.date_vte)");
            sb.Append(" ORDER BY EXTRACT(YEAR FROM e.date_vte), EXTRACT(MONTH FROM e.date_vte)");
            SQLDirectReader SQlRealise = new SQLDirectReader(SqlPool, sb.ToString());
            SQlRealise.DatasTraitment += getRealiseAn_DatasTraitment;
            SQlRealise.Execute(Source);
            #endregion
        }
        private void getRealiseAn_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                // Keys are "year-month" built from the query's first two columns, which is the
                // form GetObjectifsAn and GetRealiserAn expect. Dictionary.Add throws on a
                // duplicate key, and the GROUP BY gives one row per month.
                string Cle = string.Format("{0}-{1}", SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1));
                _RealiserAn.Add(Cle, SqlDataResult.DataReader.GetDecimal(2));
            }
        }
        private void getObjectifsAn_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                string Cle = string.Format("{0}-{1}", SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1));
                _ObjectifAn.Add(Cle, SqlDataResult.DataReader.GetDecimal(2));
            }
        }
        /// <summary>
        /// récupère la valeur de l'ojectif pour la clé paramètre
        /// </summary>
        public decimal GetObjectifsAn(string Cle)
        {
            // Months with no row count as zero.
            if (_ObjectifAn.ContainsKey(Cle))
                return _ObjectifAn[Cle];
            else
                return 0;
        }
        /// <summary>
        /// récupère la valeur de l'objectif réalisé pour la clé paramètre
        /// </summary>
        public decimal GetRealiserAn(string Cle)
        {
            if (_RealiserAn.ContainsKey(Cle))
                return _RealiserAn[Cle];
            else
                return 0;
        }
    }
    /// <summary>Définition d'un groupe d'objectifs</summary>
    public class ManageObjectifsGroup : IEnumerable<ManageObjectifsDetail>
    {
        private string _NoEntite;
        /// <summary>Numéro d'entité (vendeur ou magasin) de ce groupe d'objectifs</summary>
        public string NoEntite
        {
        	get { return _NoEntite; }
        }
    	/// <summary>Dictionnaire des objectifs classés par date</summary>
        private readonly Dictionary<DateTime, ManageObjectifsDetail> _details = new Dictionary<DateTime, ManageObjectifsDetail>();
    	/// <summary>Pointeur de l'objet Parent pour les jeux d'objectifs magasins ou vendeurs</summary>
        private readonly ManageObjectifs _EnsembleObjectifs = null;
        /// <summary>Cache du CA à réaliser</summary>
        private decimal _TotalObjectifsToDo = 0;
        /// <summary>Cache du CA réellement réalisé</summary>
        private decimal _TotalObjectifsDone = 0;
        /// <summary>Specifie si les caches sont valides ou non</summary>
        private bool _IsCacheValid = false;
        
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="ensembleObjectifs">ensemble des objectifs</param>
        /// <param name="noEntite">numéro de l'entité concernée</param>
        public ManageObjectifsGroup(ManageObjectifs ensembleObjectifs, string noEntite)
		{
            _NoEntite = noEntite;
            _EnsembleObjectifs = ensembleObjectifs;
		}
        /// <summary>Objet ManageObjectifs parent</summary>
        public ManageObjectifs ObjectifsGlobaux
        {
            get { return _EnsembleObjectifs; }
        }
        /// <summary>Accès à un objectif</summary>
        public ManageObjectifsDetail this[DateTime date]
        {
        	get 
        	{
        	    // A missing date is created through the parent with a zero target, so reading an
        	    // unknown date adds a detail as a side effect. It then appears in enumerations and
        	    // totals and is saved only if its target later becomes non-zero.
        	    if (!_details.ContainsKey(date))
        	        _EnsembleObjectifs.ModifierObjectif(_NoEntite, date, 0);
        	    return _details[date];
        	}
        }
        /// <summary>Montant total du CA à réaliser sur toutes les dates</summary>
        public decimal TotalObjectifsToDo
        {
        	get 
        	{
        	    if (!_IsCacheValid)
        	        CalculCaches();
        	    return _TotalObjectifsToDo;
        	}
        }
        /// <summary>Montant total du CA réalisé sur toutes les dates</summary>
        public decimal TotalObjectifsDone
        {
        	get 
        	{
        	    if (!_IsCacheValid)
        	        CalculCaches();
        	    return _TotalObjectifsDone;
        	}
        }
        /// <summary>
        /// Indique si le contenu des objectifs a été modifié depuis un chargement ou une sauvegarde
        /// </summary>
        public Boolean HasBeenModified
        {
            get
            {
                foreach (ManageObjectifsDetail detail in this)
                    if (detail.HasBeenModified)
                        return true;
                return false;
            }
        }
        /// <summary>Invalide les caches simplement</summary>
        internal void InvalidateCaches()
        {
            _IsCacheValid = false;
            // Invalidation goes up to the parent, because the global totals are built from group
            // totals.
            _EnsembleObjectifs.InvalidateCaches();
        }
        /// <summary>Recalcul les caches du CA à réaliser et du CA réalisé</summary>
        private void CalculCaches()
        {
            _TotalObjectifsDone = 0;
            _TotalObjectifsToDo = 0;
            foreach (ManageObjectifsDetail detail in this)
                if (detail.Date.Month == detail.Objectifs.ObjectifsGlobaux._Mois)
                {
                    _TotalObjectifsToDo += detail.ObjectifToDo;
                    _TotalObjectifsDone += detail.ObjectifDone;
                }
            _IsCacheValid = true;
        }
        /// <summary>
        /// Chargement de détail d'objectif d'un vendeur ou d'un magasin depuis un jeu de données
        /// </summary>
        public void LoadFromDataReader(System.Data.IDataReader sqlData)
        {
            // The entity number is overwritten from the row, which matches the dictionary key used
            // by the caller.
            _NoEntite = sqlData.GetString(sqlData.GetOrdinal("o_no_entite"));
            DateTime date = StringSQL.FromSQLDateTime(sqlData.GetString(sqlData.GetOrdinal("o_date_vte")));
            // Several rows for the same date fall on one detail, and the last row read wins for
            // its id and amount.
            if (!_details.ContainsKey(date))
            {
                ManageObjectifsDetail detail = new ManageObjectifsDetail(
                    this, "", date, 0);
                _details.Add(date, detail);
            }
            _details[date].LoadFromDataReader(sqlData);
            InvalidateCaches();
        }
        /// <summary>
        /// Modification d'un objectif
        /// </summary>
        /// <param name="date">Date de l'objectif</param>
        /// <param name="objectif">Montant de l'objectif</param>
        public void ModifierObjectif(DateTime date, decimal objectif)
        {
            if (_details.ContainsKey(date))
            {
                _details[date].ModifierObjectif(objectif);
            }
            else
            {
                ManageObjectifsDetail detail = new ManageObjectifsDetail(
                    this, "", date, objectif);
                _details.Add(date, detail);
                InvalidateCaches();
            }
        }
        /// <summary>
        /// Enumérateur des détails d'objectifs
        /// </summary>
        public IEnumerator<ManageObjectifsDetail> GetEnumerator()
        {
            return _details.Values.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _details.Values.GetEnumerator();
        }
        /// <summary>
        /// Sauvegarde les objectifs dans l'Instruction et le renvoie
        /// </summary>
        /// <param name="traitment">pour le cancel</param>
        /// <param name="sqlPool">pour l'insert lock</param>
        /// <returns>Instruction</returns>
        public Instructions Sauvegarde(ProgressTraitment traitment, ISqlConnectionsPool sqlPool)
        {
            Instructions instructions = new Instructions();
            foreach (ManageObjectifsDetail item in this)
                instructions.Add(item.Sauvegarde(traitment, sqlPool));
            return instructions;
        }
        public void Empty()
        {
        	// Targets are set to zero, not removed, so the dates remain and stored rows are
        	// updated to zero on save.
        	foreach (ManageObjectifsDetail item in this)
        	    item.ModifierObjectif(0);
        }
        public void CopyFrom(ManageObjectifsGroup group)
        {
            // Empty zeroes the existing dates rather than removing them, so dates absent from the
            // source end with a zero target, which is saved as a change for stored rows.
            Empty();
        	foreach (ManageObjectifsDetail item in group)
                ModifierObjectif(item.Date, item.ObjectifToDo);
        }
        public void AddFrom(ManageObjectifsGroup group)
        {
            foreach (ManageObjectifsDetail item in group)
                ModifierObjectif(item.Date, this[item.Date].ObjectifToDo + item.ObjectifToDo);
        }
    }
    /// <summary>Description du contenu d'un objectif</summary>
    public class ManageObjectifsDetail
    {
    	/// <summary>Pointeur de l'objet Parent pour les groupes d'objectifs des vendeurs</summary>
        private readonly ManageObjectifsGroup _Parent;
        /// <summary>Pointer de l'objet statique contenant les listes d'objectifs</summary>
        public ManageObjectifsGroup Objectifs
        {
            get { return _Parent; }
        }
        private string _NoObjectif = "";
        private DateTime _Date = DateTime.MinValue;
        private decimal _ObjectifToDo = 0;
        private decimal _OriginalObjectifToDo = 0;
        private decimal _ObjectifDone = 0;
        /// <summary>Date de l'objectif</summary>
        public DateTime Date
        {
        	get { return _Date; }
        }
        /// <summary>Montant de l'objectif à réaliser</summary>
        public decimal ObjectifToDo
        {
        	get { return _ObjectifToDo; }
        }
        /// <summary>Montant du CA réellement réalisé sur la date</summary>
        public decimal ObjectifDone
        {
        	get { return _ObjectifDone; }
        }
        /// <summary>
        /// Indique si l'objectif a été modifié depuis un chargement ou une sauvegarde
        /// </summary>
        public Boolean HasBeenModified
        {
            // Modified means only that the target differs from the loaded value; setting it back
            // to the loaded amount clears the flag. Changes to actual sales never count.
            get { return _OriginalObjectifToDo != _ObjectifToDo; }
        }
        /// <summary>
        /// Constructeur
        /// </summary>
        public ManageObjectifsDetail(ManageObjectifsGroup group, string noObjectif,
            DateTime date, decimal objectifToDo)
        {
            _Parent = group;
            _NoObjectif = noObjectif;
            _Date = date;
            _ObjectifToDo = objectifToDo;
        }
        /// <summary>
        /// Chargement des valeurs de l'objectif depuis un jeu de données
        /// </summary>
        public void LoadFromDataReader(System.Data.IDataReader sqlData)
        {
            _NoObjectif = sqlData.GetString(sqlData.GetOrdinal("o_id"));
            _Date = StringSQL.FromSQLDateTime(sqlData.GetString(sqlData.GetOrdinal("o_date_vte")));
            _ObjectifToDo = sqlData.GetDecimal(sqlData.GetOrdinal("o_ca_prev"));
            // The loaded amount becomes the reference value for change detection, so a freshly
            // loaded detail is unmodified and saving it adds no instruction.
            _OriginalObjectifToDo = _ObjectifToDo;
            _Parent.InvalidateCaches();
        }
        /// <summary>
        /// Modification d'un objectif
        /// </summary>
        /// <param name="objectif">Montant de l'objectif</param>
        public void ModifierObjectif(decimal objectif)
        {
            _ObjectifToDo = objectif;
            _Parent.InvalidateCaches();
        }
        public void ModifierObjectifDone(decimal ca)
        {
        	// Actual sales do not invalidate the caches, so totals read before this call keep the
        	// old actual sales until a target change or a load resets them. The load methods
        	// invalidate the caches at the end for this reason.
        	_ObjectifDone = ca;
        }
        /// <summary>
        /// Rempli l'Instructions avec les requêtes nécessaires pour sauvegarder les modifications
        /// sur cette objectif
        /// </summary>
        /// <param name="traitment">pour le Cancel</param>
        /// <param name="sqlPool">pour l'Insertkey</param>
        /// <returns>Instructions</returns>
        public Instructions Sauvegarde(ProgressTraitment traitment, ISqlConnectionsPool sqlPool)
        {
            Instructions instructions = new Instructions();
            // s'il y a modification on enregistre
            if (_ObjectifToDo != _OriginalObjectifToDo)
            {
                string NameTable, ColNameTable;
                switch (_Parent.ObjectifsGlobaux.TypeObjectif)
                {
                    case ManageObjectifs.TypesObjectif.Vendeur:
                        NameTable = "objectifs_vendeur";
                        ColNameTable = "no_vendeur";
                        break;
                    case ManageObjectifs.TypesObjectif.Magasin:
                        NameTable = "objectif";
                        ColNameTable = "no_magasin";
                        break;
                    default:
                        throw new NotSupportedException();
                }
                // An empty id marks a detail with no stored row, so an insert is produced; a
                // loaded detail carries its row id and produces an update keyed on it.
                if (_NoObjectif == "")
                {
                    instructions.Add(new InstructionInsert(NameTable,
                        new Field("date_vte", StringSQL.FormatSQLDate(_Date)),
                        new Field(ColNameTable, _Parent.NoEntite), new Field("ca_prev", _ObjectifToDo)));
                }
                else
                    instructions.Add(new InstructionUpdate(NameTable,
                        new Field[]{
                                    new Field("date_vte", StringSQL.FormatSQLDate(_Date)), new Field("ca_prev", _ObjectifToDo)},
                        _NoObjectif));
            }
            return instructions;
        }
    }
    public static class ProcedureFormatageJournee
    {
        public static string PJourneeDeVente(TemplateObjet.ParamsControl.IParamsValues UserParam, params object[] Reader)
        {
            try
            {
                string Libelle = DalvaFen.ProcedureFormatage.PJourSemaine(UserParam, Reader);
                // The day label is followed by the day number of the first argument, which must be
                // a DateTime.
                return string.Format("{0} {1}", Libelle, ((DateTime)Reader[0]).Day);
            }
            catch
            {
                return "";
            }
        }
    }
}
