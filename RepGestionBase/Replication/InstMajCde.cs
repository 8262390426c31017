/*
 * Applies a quantity delivered through a stock movement line (detmvt) to an order detail line
 * (detcde). It reads the line's open balance, adds back what this movement had already booked, and
 * caps the result at the delivered quantity. Unless a remainder is allowed, it cancels the excess
 * and prepares a negative plan adjustment. It then updates detcde, detmvt and ligcde in that order
 * on one command object. Any failure is rethrown as a UEG_Exception carrying the last query text.
 */
using System;
using System.Data;
using System.Text;
using System.ComponentModel;

using logger;
using DalvaFen;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Instruction de mise à jour d'une commande
    /// </summary>
    public class InstMajCde : InstructionIU
    {
        #region propriétés
        /// <summary>
        /// Propose un reliquat ?
        /// </summary>
        [DefaultValue(true)]
        [System.Xml.Serialization.XmlAttribute("Reliquat")]
        public bool Reliquat
        {
            get { return _Reliquat; }
            set { _Reliquat = value; }
        }
        #endregion

        #region Variables internes
        /// <summary>
        /// When true, an undelivered remainder stays open on the order line; when false, it is
        /// cancelled.
        /// </summary>
        private bool _Reliquat = true; // Propose un reliquat ?
        #endregion

        #region constructeurs
        /// <summary>
        /// Constructeur
        /// </summary>
        public InstMajCde() { }
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="No_DetCde">Numero Interne de la ligne de la Commande</param>
        /// <param name="QteLiv">Quantité livré</param>
        /// <param name="QteModif">Quantité modifié</param>
        /// <param name="No_DetMvt">Numero Interne du mouvement entrant</param>
        /// <param name="Reliquat">Propose un reliquat ?</param>
        public InstMajCde(string No_DetCde, int QteLiv, int QteModif, string No_DetMvt, bool Reliquat)
            : base("detcde", new Field[]
                {
                    new Field("no_detcde", No_DetCde),
                    new Field("qteliv", QteLiv),
                    new Field("qtemodif", QteModif),
                    new Field("No_DetMvt", No_DetMvt)
                })
        {
            // The four values are stored as fields on table detcde; only the remainder flag is
            // kept outside them.
            _Reliquat = Reliquat;
        }
        #endregion

        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Fonction génératrice des requêtes SQL
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string Query = "";
            try
            {
                _InitEnvironement(Operation);

                NoReturn NoReturn = new NoReturn(this, this.Table);

                /// <Exclu_> DEBUT: Traitement des No internes
                this._ChangeNumeroKey();
                /// <Exclu_> FIN: Traitement des No internes

                // <Exclu_> DEBUT: Traitement principal
                string No_DetCde = this._Fields.ValeurChamp("no_detcde");
                string No_DetMvt = this._Fields.ValeurChamp("no_detmvt");
                // The movement number is resolved against detmvt only when one was supplied.
                if(No_DetMvt != "")
                {
                    No_DetMvt = _ReturnRNoInterne("no_detmvt", No_DetMvt, "detmvt");
                }

                // Both quantities are parsed from the field values, so a non-numeric value throws
                // and ends up in the wrapping UEG_Exception.
                int QteLiv = Convert.ToInt32(this._Fields.ValeurChamp("qteliv"));
                int QteModif = Convert.ToInt32(this._Fields.ValeurChamp("qtemodif"));

                IDbCommand DbCommand = _Operation._SqlConnection.CreateCommand();
                // Column 0 is the open balance: ordered minus cancelled minus delivered. The joins
                // supply the price, model, collection, store, date and size that the plan
                // adjustment needs.
                Query = 
                    "SELECT d.qt_cde - d.qt_ann - d.qt_liv, d.qt_liv, d.qt_ann, d.pa, l.no_critmod, e.no_collection, e.no_magasin, e.date_ent, a.no_libtaille " +
                    "FROM detcde AS d " +
                        "LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) " +
                        "LEFT JOIN entcde AS e ON(e.no_entcde = l.no_entcde) " +
                        "LEFT JOIN article AS a ON(a.no_article = d.no_article) " +
                    "WHERE no_detcde = @p0";
                _SetQuery(DbCommand, Query, No_DetCde);
                int Solde = 0;
                int QteLivDet = 0;
                int QteAnnDet = 0;
                decimal PA = 0;
                string No_CritMod = "";
                string No_Collection = "";
                string No_Magasin = "";
                DateTime Date = DateTime.MinValue;
                string No_LibTaille = "";

                IDataReader DataReader = null;
                try
                {
                    DataReader = new RepGestionSQL.SQLDataReaderConversion(DbCommand.ExecuteReader());
                    // If no detcde row matches, every value keeps its default, so Solde starts at
                    // 0.
                    if (DataReader.Read())
                    {
                        Solde = DataReader.GetInt32(0);
                        QteLivDet = DataReader.GetInt32(1);
                        QteAnnDet = DataReader.GetInt32(2);
                        PA = DataReader.GetDecimal(3);
                        No_CritMod = DataReader.GetString(4);
                        No_Collection = DataReader.GetString(5);
                        No_Magasin = DataReader.GetString(6);
                        Date = DataReader.GetDateTime(7);
                        No_LibTaille = DataReader.GetString(8);
                    }
                }
                finally { if (DataReader != null) DataReader.Close(); DataReader = null; }

                Query = "SELECT qt_lcde FROM detmvt WHERE no_detmvt = @p0";
                _SetQuery(DbCommand, Query, No_DetMvt);
                // A missing detmvt row gives a null scalar, which Convert.ToInt32 turns into 0.
                int QteLcde = Convert.ToInt32(DbCommand.ExecuteScalar());
                // What the movement had already booked is capped at the line's delivered quantity,
                // so no more is added back than the line records as delivered.
                if (QteLivDet - QteLcde < 0) QteLcde = QteLivDet;
                // The movement's earlier booking is added back so that QteLiv replaces it rather
                // than adding to it. For example, ordered 10, delivered 6 and qt_lcde 6 give Solde
                // 4 + 6 = 10.
                Solde += QteLcde;

                int Ann = 0;
                GenPlan genPlan = null;
                // Continuing that example with QteLiv 8: Solde 10 > 8. Without a remainder, Ann =
                // 2 and a plan line of quantity -2 at value -2 × pa is built. Solde then becomes
                // 8.
                if (Solde > QteLiv)
                {
                    if (!_Reliquat)
                    {
                        Ann = Solde - QteLiv;
                        if (Ann > 0)
                        {
                            System.Collections.Generic.List<InstPlantAchat.NiveauTaille> niveauTailles
                                = new System.Collections.Generic.List<InstPlantAchat.NiveauTaille>();
                            InstPlantAchat.NiveauTaille niveauTaille = new InstPlantAchat.NiveauTaille();
                            niveauTaille.No_LibTaille = No_LibTaille;
                            niveauTaille.Qte = -Ann;
                            niveauTaille.PA = niveauTaille.Qte * PA;
                            niveauTailles.Add(niveauTaille);
                            genPlan = new GenPlan(new Field[]
                                {
                                    new Field("no_magasin", No_Magasin),
                                    new Field("no_critmod", No_CritMod),
                                    new Field("no_collection", No_Collection),
                                    new Field("date", Date)
                                }, niveauTailles, InstPlantAchat.TypeMouvement.Cde);
                        }
                    }
                    Solde = QteLiv;
                }

                // In the example, qt_liv grows by 8 - 6 = 2 and qt_ann by 2. Both values are
                // computed integers formatted into the text; only the key is a parameter.
                Query = string.Format("UPDATE detcde SET qt_liv = qt_liv + {0}, qt_ann = qt_ann + {1} WHERE no_detcde = @p0",
                                        Solde - QteLcde, Ann);

                _SetQuery(DbCommand, Query, No_DetCde);
                DbCommand.ExecuteNonQuery();
                // The movement now records the full quantity it books against this line (8 in the
                // example), which becomes next time's QteLcde.
                Query = string.Format("UPDATE detmvt SET qt_lcde = {0} WHERE no_detmvt = @p0", Solde);
                _SetQuery(DbCommand, Query, No_DetMvt);
                DbCommand.ExecuteNonQuery();
                // The order line's real delivered quantity moves by QteLiv minus QteModif and is
                // reached through the detcde row's parent.
                Query = string.Format("UPDATE ligcde SET qtreel_liv = qtreel_liv + {0} WHERE no_ligcde IN (SELECT no_ligcde FROM detcde WHERE no_detcde = @p0)", QteLiv - QteModif);
                _SetQuery(DbCommand, Query, No_DetCde);
                DbCommand.ExecuteNonQuery();

                // The plan adjustment is written only while the instruction is still Requete,
                // which is why this check comes before the switch to Replicateur.
                if (genPlan != null && base.TypeInstruction == TypeInstruction.Requete)
                {
                    genPlan._WriteSql(Operation, Version, NoReturns);
                }

                /// <Exclu_> FIN: Traitement principal
                this.TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
                NoReturns.Add(NoReturn);
            }
            catch (Exception Exception)
            {
                // Any error, from parsing or SQL, is wrapped with a fixed code and the query text
                // in use at the time, which may be "" if the failure came before the first query.
                throw new UEG_Exception(Exception, 0x0100004D, new object[] { Query });
            }
        }

        /// <summary>
        /// Affecte la requête et ses paramètres (@p0, @p1, ...) à la commande
        /// </summary>
        private static void _SetQuery(IDbCommand DbCommand, string Query, params object[] Values)
        {
            // Clearing the parameters lets the single DbCommand in _WriteSql be rebound to each
            // successive query without leftovers.
            DbCommand.CommandText = Query;
            DbCommand.Parameters.Clear();
            for (int i = 0; i < Values.Length; i++)
            {
                IDbDataParameter Parameter = DbCommand.CreateParameter();
                Parameter.ParameterName = "@p" + i;
                // Sent untyped, as a quoted literal: PostgreSQL gives it the key's type (bigint = text has no operator)
                if (Parameter is Npgsql.NpgsqlParameter)
                    ((Npgsql.NpgsqlParameter)Parameter).NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
                // A null value is sent as "".
                Parameter.Value = Values[i] ?? "";
                DbCommand.Parameters.Add(Parameter);
            }
        }
    }
}
