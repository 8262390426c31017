using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using LienSGBDM;
using LoadResources;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace Echeancier
{
    /// <summary>
    /// Classe permettant la manipulation d'un echeance au sein d'un echeancier
    /// </summary>
    public class ManageEcheance
    {
        #region Membres de données
        // N° de l'ecoche
        private readonly string _NoEcheance = "";
        // Echeancier parent (celui duquel dépend cette echeance
        private readonly ManageEcheancier _EcheancierParent = null;
        // Mutex d'acces au propriété et au mode opératoire
        private readonly object _Mutex = new object();
        // Date de paiement
        private DateTime _DatePaiement = DateTime.Now;
        // Type de réglemnet associé
        private string _NoTypeReglement;
        // Montant de l'échéance
        private decimal _Montant;
        // Statut de paiement
        private StatutEcheance _StatutPaiement;
        // Libellé du règlement associé
        public string LibTypeReglement;
        // Pourcentage de l'échéance
        private decimal _Pourcentage = 0.00M;
        // Vrai si les propriétés ont été modifiées
        public bool BModified = false;
        #endregion

        #region Propriétés
        /// <summary>
        /// Numero de l'echeance
        /// </summary>
        public string NoEcheance
        {
            get { return _NoEcheance; }
        }

        /// <summary>
        /// Date de paiement
        /// </summary>
        public DateTime DatePaiement
        {
            get { return _DatePaiement; }
            set { _DatePaiement = value; }
        }

        /// <summary>
        /// Numero du type de règlement associé
        /// </summary>
        public string NoTypeReglement
        {
            get { return _NoTypeReglement; }
            set { _NoTypeReglement = value; }
        }

        /// <summary>
        /// Montant de l'échéance
        /// </summary>
        public decimal Montant
        {
            get { return _Montant; }
            set { _Montant = value; }
        }

        /// <summary>
        /// Statut de l'échéance
        /// </summary>
        public StatutEcheance StatutPaiement
        {
            get { return _StatutPaiement; }
            set { _StatutPaiement = value; }
        }

        /// <summary>
        /// Pourcentage de l'échéance
        /// </summary>
        public decimal Pourcentage
        {
            get { return _Pourcentage; }
            set { _Pourcentage = value; }
        }
        #endregion

        #region Constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="echeancier">echeancier auquel l'échéance appartient</param>
        /// <param name="noEcheance">numéro de l'échéance</param>
        public ManageEcheance(ManageEcheancier echeancier, string noEcheance)
        {
            _EcheancierParent = echeancier;
            _NoEcheance = noEcheance;
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Retourne la requête de base pour accéder à l'échéance
        /// </summary>
        /// <param name="condition">Condition spécifiant l'échéance</param>
        /// <returns>La chaîne sql de base pour accéder aux données relatives à une échéance dédiée</returns>
        public static string GetBaseQuery(string condition)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT l.no_ligech AS l_no_ligech, l.no_regech AS l_no_regech, l.date_ech AS l_date_ech, l.somme AS l_somme, ");
            query.Append("l.flag AS l_flag, l.pourcentage AS l_pourcentage ");
            query.Append("FROM ligech AS l ");
            // The condition is inserted as is after WHERE. It must be valid SQL and must refer to
            // the table through the alias "l", for example "l.no_entech = '12'".
            query.AppendFormat("WHERE {0}", condition);
            return query.ToString();
        }

        /// <summary>
        /// Remplie un objet à partir du numero de l'échéance
        /// </summary>
        /// <param name="LoadingTraitment">traitement en cours pour lequel on charge</param>
        /// <param name="SqlPool">pool de connexion</param>
        /// <param name="NoEcheance">numero de l'échéance a rechercher</param>
        public void LoadFromNoEcheance(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoEcheance)
        {
            // Si aucun numero n'a été précisé
            if (NoEcheance == "" || NoEcheance == null)
                throw new ArgumentException(LoadResources.LoadPack.Translate("Aucune échéance n'a été précisée pour le chargement !"));

            // This serializes loads on the same instance, so two concurrent loads cannot
            // interleave their field writes.
            lock (_Mutex)
            {
                // Préparation de la condition pour le recalcul
                string condition;

                // Construction de la condition
                condition = String.Format("l.no_ligech = '{0}'", NoEcheance.Replace("'", "''"));

                // Création de l'objet bloquant, avec la requete de base et la condition précisée
                SQLDirectReader reader = new SQLDirectReader(SqlPool, GetBaseQuery(condition));
                // Each row read overwrites the same fields, so if several rows match, the last one
                // read wins. If no row matches, the fields keep their earlier values, and
                // DatePaiement stays at the construction time.
                reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        // Annulation du chargement si demandée
                        Reader.CancelCheck();

                        // Remplissage des objets à partir de la requete
                        _DatePaiement = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("l_date_ech"));
                        _Montant = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("l_somme"));
                        // GetString and GetDecimal throw if the column holds a database NULL, so
                        // an instalment with no payment type or no percentage stops the load.
                        _NoTypeReglement = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("l_no_regech"));
                        // The cast does not check the integer against the enum, so a flag value
                        // with no matching StatutEcheance member is kept as it is.
                        _StatutPaiement = (StatutEcheance)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("l_flag"));
                        _Pourcentage = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("l_pourcentage"));
                    }
                };

                // Attente de fin de traitement
                reader.Execute(LoadingTraitment);
            }
        }

        /// <summary>
        /// Reourne la liste des échéances à partir d'une condition
        /// </summary>
        /// <param name="Source">Traitement en cours auquel lier la requete</param>
        /// <param name="EchancierParent">Parent de toutes les échéances</param>
        /// <param name="Condition">Condtion du where</param>
        /// <returns>Liste des echéances répondant au critères</returns>
        public static List<ManageEcheance> GetEcheancesWithCondition(ProgressTraitment Source, ManageEcheancier EchancierParent, string Condition)
        {
            // Création du builder
            StringBuilder query = new StringBuilder();
            // Condition is passed on as is, so the caller is responsible for quoting any values in
            // it.
            query.Append(GetBaseQuery(Condition));

            // Création de la liste d'objet
            List<ManageEcheance> res = new List<ManageEcheance>();

            // Recherche des echéances
            SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, query.ToString());
            // Every instalment built here shares the same parent object, so a change to the parent
            // is seen by the whole list.
            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                // Remplissage de la liste
                while (SqlDataResult.DataReader.Read())
                {
                    // Annulation si demandée
                    Reader.CancelCheck();

                    // Remplie l'échéance
                    ManageEcheance echeance = new ManageEcheance(EchancierParent, SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("l_no_ligech")));
                    // The properties are set through their setters, so BModified stays false for
                    // freshly loaded instalments.
                    echeance.DatePaiement = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("l_date_ech"));
                    echeance.Montant = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("l_somme"));
                    echeance.NoTypeReglement = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("l_no_regech"));
                    echeance.StatutPaiement = (StatutEcheance)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("l_flag"));
                    echeance.Pourcentage = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("l_pourcentage"));

                    // Ajout à la liste
                    res.Add(echeance);
                }
            };

            // Attente de fin de traitement
            reader.Execute(Source);

            // Retour de la liste
            return res;
        }

        /// <summary>
        /// Supprime une echeance
        /// </summary>
        /// <param name="noEcheance">numéro à supprimer</param>
        /// <param name="etatQuarantaine">état de la quarantaine</param>
        public static Instruction DeleteEcheance(string noEcheance, string etatQuarantaine)
        {
            TypeQuarantaine typeQuarantaine = TypeQuarantaine.Quarantaine;
            // Si l'état de quarantaine est egal a 0, c'est une creation
            if (etatQuarantaine != "0")
                // Sinon c'est une supression
                typeQuarantaine = TypeQuarantaine.DeQuarantaine;

            // Only the exact string "0" gives a creation quarantine. Any other value, including
            // null or an empty string, gives a suppression quarantine on the "ligech" row named by
            // noEcheance.
            return new InstructionQuarantaine("ligech", noEcheance, typeQuarantaine);
        }

        /// <summary>
        /// Sauvegarde de l'objet
        /// </summary>
        public Instruction SaveEcheance()
        {
            List<Field> fields = new List<Field>();
            // The column names here must match those read by GetBaseQuery, so that a saved
            // instalment loads back unchanged. The status is stored as its integer value.
            Field[] afieldstemp = 
                  {
                      new Field("date_ech",_DatePaiement),
                      new Field("no_regech",_NoTypeReglement),
                      new Field("somme", _Montant),
                      new Field("flag", (int)_StatutPaiement),
                      new Field("pourcentage",_Pourcentage)
                  };
            fields.AddRange(afieldstemp);
            // The link to the parent schedule is written only when the parent already has a
            // number. A schedule that has not been saved yet produces instalment rows without
            // no_entech.
            if (_EcheancierParent.NoEcheancier != "")
                fields.Add(new Field("no_entech", _EcheancierParent.NoEcheancier));

            // An empty number means the instalment has never been stored, so an insert is built.
            // Otherwise the row is updated using _NoEcheance as its key. Once an instalment has a
            // number, it is never inserted again through this method.
            if (_NoEcheance == "")
            {
                return new InstructionInsert("ligech", fields.ToArray());
            }
            else
            {
                return new InstructionUpdate("ligech", fields.ToArray(), _NoEcheance);
            }
        }
        #endregion
    }
}
