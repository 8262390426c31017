/*
 * Replication instructions that run their own SQL instead of a generated query. InstMajInvCode
 * applies one barcode inventory line to its invarticle row, and creates that row, or even the
 * store's article, when it is missing. InstMajPrix rewrites prices on all article rows of a model
 * in a store and can queue a copy of itself. InstMajBon counts how often a voucher came back and
 * stores that count on the voucher. Each _WriteSql first calls _InitEnvironement and then
 * _ChangeNumeroKey, works through _Operation._SqlConnection, switches TypeInstruction to
 * Replicateur and registers its NoReturn. String values are spliced into SQL only after
 * SqlEchappement.Texte.
 */
using System;
using System.Text;
using RepGestionSQL;
using DalvaFen;
using System.Data;
using RepGestionBase.Utilitaire;
using System.Security.Cryptography;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Doubles single quotes so a value can sit inside a '...' SQL literal, e.g. O'Neil becomes
    /// O''Neil. A null value is returned as null.
    /// </summary>
    internal static class SqlEchappement
    {
        internal static string Texte(string valeur)
        {
            if (valeur == null) return null;
            return valeur.Replace("'", "''");
        }
    }

    #region MAJ des codes inventaire

    /// <summary>
    /// Processes one invcode row (barcode, quantities, quarantine flag, update state) identified by
    /// the no_invcode key field. It adds the pending quantity to the qsi of the matching invarticle
    /// row and records the applied amount back in invcode.qte_m.
    /// </summary>
    public class InstMajInvCode : InstructionIU, InstLog
    {
        public InstMajInvCode()
            : base()
        { }

        /// <summary>
        /// The key value is the only field set; all other data is read from the database in
        /// _WriteSql.
        /// </summary>
        public InstMajInvCode(string No_Interne)
            : base("invcode", new Field("no_invcode", No_Interne))
        { }

        public InstMajInvCode(string No_Interne,bool ForceMaj)
            : this(No_Interne)
        { ForceReMaj = ForceMaj; }


        /// <summary>
        /// Force la mise à jour des quantité, ne tiens c'est à dire aucun compte de l'état actuel de la mise à jour
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("ForceMaj"), System.ComponentModel.DefaultValue(false)]
        public bool ForceReMaj = false;

        /// <summary>
        /// Excluded from serialization; Log creates it on first use if no writer was assigned.
        /// </summary>
        [System.NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        private LogWriter _LogWriter = null;

        [System.Xml.Serialization.XmlIgnore]
        public LogWriter LogWriter
        {
            get { return _LogWriter; }
            set { _LogWriter = value; }
        }

        /// <summary>
        /// When Args is given, the message is prefixed with the trimmed barcode through the pattern
        /// "Code «{0}» : {1}", so each warning can be traced to a scanned code.
        /// </summary>
        private void Log(Typeligne TypeLog, InvCodeInfos Args, string msg)
        {
            if (_LogWriter == null)
            {
                _LogWriter = new LogWriter();
            }
            if (Args != null) _LogWriter.Add(LoadResources.LoadPack.StringFormat("Code «{0}» : {1}", Args.CodeBarres, msg),TypeLog);
            else _LogWriter.Add(msg,TypeLog);
        }

        protected internal override string _SqlQuery()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        private class InvInfos
        {
            public string No_Invent = "";
            public string Libelle = "";
            public string XMLFilter = "";
        }

        private class InvBarInfos
        {
            public string No_EntInvBar = "";
            public string Libelle = "";
            public string No_Magasin = "";
            public string Code_Magasin = "";
        }

        /// <summary>
        /// Qte_M holds the quantity already pushed into invarticle, since UpdateInvArticle adds
        /// each applied amount to qte_m. Qte_D is the quantity the pending difference is computed
        /// against.
        /// </summary>
        private class InvCodeInfos
        {
            public InvInfos Inventaire = new InvInfos();
            public InvBarInfos EnteteFichier = new InvBarInfos();
            public string No_InvCode = "";
            public string CodeBarres = "";
            public int Qte_D = 0;
            public int Qte_M = 0;
            public OpMaj EtatMaj = OpMaj.NonMisAJour;
            public bool Quarantaine = false;
        }

        /// <summary>
        /// Columns are read by position, so the SELECT list order must stay in step with the
        /// GetValue/GetInt32 indexes below. Store and inventory are reached through the file
        /// header: invcode → entinvbar → invent and magasin. No matching row raises an exception,
        /// which _WriteSql handles.
        /// </summary>
        private InvCodeInfos LoadInfos(string No_InvCode)
        {
            InvCodeInfos infos = new InvCodeInfos();
            infos.No_InvCode = No_InvCode;
            IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
            cmd.CommandText = string.Format("SELECT i.no_invent, i.libelle, i.filtre, e.no_entinvbar, e.libelle, m.no_magasin, m.code_magasin, ic.code, ic.qte_d, ic.qte_m, ic.quarantaine, ic.maj FROM invcode AS ic LEFT JOIN entinvbar AS e ON (e.no_entinvbar = ic.no_entinvbar) LEFT JOIN invent AS i ON (i.no_invent = e.no_invent) LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) WHERE ic.no_invcode = '{0}'", SqlEchappement.Texte(No_InvCode));
            IDataReader reader = cmd.ExecuteReader();
            try
            {
                // Only the first row is read; no_invcode is expected to identify a single invcode
                // row.
                if (reader.Read())
                {
                    infos.Inventaire.No_Invent = Convert.ToString(reader.GetValue(0));
                    infos.Inventaire.Libelle = reader.GetString(1);
                    infos.Inventaire.XMLFilter = reader.GetString(2);
                    infos.EnteteFichier.No_EntInvBar = Convert.ToString(reader.GetValue(3));
                    infos.EnteteFichier.Libelle = reader.GetString(4);
                    infos.EnteteFichier.No_Magasin = Convert.ToString(reader.GetValue(5));
                    infos.EnteteFichier.Code_Magasin = Convert.ToString(reader.GetValue(6));
                    infos.CodeBarres = reader.GetString(7).Trim();
                    infos.Qte_D = reader.GetInt32(8);
                    infos.Qte_M = reader.GetInt32(9);
                    // Any non-zero quarantaine value counts as quarantined, and maj is cast
                    // directly to OpMaj.
                    infos.Quarantaine = (reader.GetInt32(10) != 0);
                    infos.EtatMaj = (OpMaj)reader.GetInt32(11);
                }
                else throw new System.Exception(LoadResources.LoadPack.Translate("Aucun élément de fichier code barres trouvé avec ce numéro !"));
            }
            finally
            {
                reader.Close();
            }
            return infos;
        }

        /// <summary>
        /// Returns the qsi of the given invarticle row, or 0 when the row does not exist. The loop
        /// returns on the first row it reads. Read errors are wrapped with a translated message.
        /// </summary>
        private int GetNombrePieceInventoriee(string No_InvArticle)
        {
            IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
            cmd.CommandText = string.Format("SELECT qsi FROM invarticle WHERE no_invarticle = '{0}'", SqlEchappement.Texte(No_InvArticle));
            IDataReader reader = null;
            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    return reader.GetInt32(0);
                }
                return 0;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(LoadResources.LoadPack.Translate("Erreur lors de la lecture du maximum de pièce à retirer des pièces déjà inventoriées"), ex);
            }
            finally
            {
                if (reader != null) reader.Close();
                reader = null;
            }
        }

        /// <summary>
        /// The barcode is trimmed and stripped of leading zeros before matching, e.g. "00012345 "
        /// becomes 12345. Every article carrying that code under the ConditionCode filter is
        /// listed, left-joined to its invarticle for this inventory only. The first row in the
        /// header's store that already has an invarticle wins. When the code exists but no row
        /// fits, AdvSearchInvArticle may create what is missing. When no row exists at all, "Code
        /// inconnu !" is logged and "" is returned.
        /// </summary>
        private string SearchInvArticle(InvCodeInfos Args)
        {
            IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
            cmd.CommandTimeout = 30000;
            cmd.CommandText = string.Format("SELECT DISTINCT a.no_article, ia.no_invarticle, a.no_magasin, ia.no_invent FROM article a LEFT JOIN invarticle AS ia ON (a.no_article = ia.no_article AND ia.no_invent = '{2}') LEFT JOIN critmod AS cm ON (cm.no_critmod = a.no_critmod) LEFT JOIN critcode AS cc ON (cc.no_critmod = cm.no_critmod AND cc.no_libtaille = a.no_libtaille) LEFT JOIN code AS c ON (c.no_code = cc.no_code) WHERE (c.code = '{0}' AND {1})",
                SqlEchappement.Texte(Args.CodeBarres.Trim().TrimStart(new char[] { '0' })), ConditionCode.RetourWhereArticle("c"), SqlEchappement.Texte(Args.Inventaire.No_Invent));
            IDataReader reader = null;
            bool unCode = false;
            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    unCode = true;
                    // A null no_invarticle means the article is not yet part of this inventory, so
                    // that row cannot be used here.
                    if (Convert.ToString(reader.GetValue(2)) == Args.EnteteFichier.No_Magasin && Convert.ToString(reader.GetValue(3)) == Args.Inventaire.No_Invent && !reader.IsDBNull(1))
                    {
                        return Convert.ToString(reader.GetValue(1));
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(LoadResources.LoadPack.Translate("Erreur lors de la vérification du code barres depuis la base"), ex);
            }
            finally
            {
                if (reader != null) reader.Close();
                reader = null;
            }
            
            // This runs after the reader is closed in finally, because AdvSearchInvArticle issues
            // its own command on the same connection.
            if (unCode)
            {
                return AdvSearchInvArticle(Args);
            }
            else
            {
                Log(Typeligne.Warning, Args, LoadResources.LoadPack.Translate("Code inconnu !"));
                return "";
            }
        }

        /// <summary>
        /// Inserts an invarticle row with qsr, qsb, qsi and decote at zero and the given PAMP. The
        /// new key is read back from NoReturns under the table name "invarticle". The insert runs
        /// immediately through InstructionInsert._WriteSql with version 0.
        /// </summary>
        private string CreateInvArticle(string NoInvent, string NoArticle, decimal PAMP)
        {
            try
            {
                InstructionInsert instrInsert = new InstructionInsert("invarticle", 
                    new Field("no_invent", NoInvent), new Field("no_article", NoArticle),
                    new Field("qsr", "0"), new Field("qsb", "0"), new Field("qsi", "0"), new Field("pamp", PAMP), new Field("decote", "0"));

                NoReturns aNR = new NoReturns();
                instrInsert._WriteSql(_Operation, 0, aNR);
                return aNR.ReturnNo_Interne("invarticle");
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(LoadResources.LoadPack.Translate("Impossible de créer une préparation d'inventaire pour un article !"), ex);
            }
        }

        private class ArtInfos
        {
            public string No_Critmod = "";
            public string No_Magasin = "";
            public string No_LibTaille = "";
            public decimal PA = 0;
            public decimal PCF = 0;
            public decimal PAMP = 0;
            public decimal PVA = 0;
            public decimal PVB = 0;
            public decimal PVC = 0;
            public decimal PVD = 0;
            public decimal PVE = 0;
            public decimal PVF = 0;
            public string No_Article = "";
        }

        /// <summary>
        /// Inserts a copy of an article for the header's store. PA feeds both premier_pa and pa,
        /// and all six sale price columns pva to pvf take PVA. AddArticle may also defer the insert
        /// instruction for later replication, and the new article key is read back from NoReturns
        /// under "article".
        /// </summary>
        private string CreateArticle(ArtInfos Infos)
        {
            try
            {
                InstArticle instrInsert = new InstArticle(
                    new Field("no_critmod", Infos.No_Critmod), new Field("no_magasin", Infos.No_Magasin),
                    new Field("no_libtaille", Infos.No_LibTaille), new Field("premier_pa", Infos.PA), new Field("pa_hc", Infos.PCF),
                    new Field("pa", Infos.PA), new Field("pva", Infos.PVA),
                    new Field("pvb", Infos.PVA), new Field("pvc", Infos.PVA),
                    new Field("pvd", Infos.PVA), new Field("pve", Infos.PVA),
                    new Field("pvf", Infos.PVA));

                NoReturns aNR = new NoReturns();
                instrInsert._WriteSql(_Operation, 0, aNR);
                AddArticle(_Operation, instrInsert);
                return aNR.ReturnNo_Interne("article");
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(LoadResources.LoadPack.Translate("Impossible de créer un article !"), ex);
            }
        }

        /// <summary>
        /// Fallback search used when the code exists but no usable invarticle was found. The
        /// inventory's XML filter is turned into SQL by UserFilterComponent, with the "Magasin"
        /// extraction excluded, and appended with AND. The cpt column counts code rows with the
        /// same value passing the same condition, which detects codes shared by several models. The
        /// code is trimmed and stripped of leading zeros exactly as in SearchInvArticle.
        /// </summary>
        private string AdvSearchInvArticle(InvCodeInfos Args)
        {
            string Sql = String.Format("SELECT a.no_article, a.no_magasin, a.no_critmod, a.pa, a.pamp, a.no_libtaille, a.pa_hc, a.pva, a.pvb, a.pvc, a.pvd, a.pve, a.pvf ,c.code, c.type, mod.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, (SELECT COUNT(*) FROM code AS c1 WHERE c1.code = c.code AND ({2})) AS cpt " +
                                          " FROM code AS c LEFT JOIN critcode AS cc ON (c.no_code = cc.no_code) LEFT JOIN article a ON (cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille)" +
                                          "LEFT JOIN critmod AS cm ON (cm.no_critmod = a.no_critmod) LEFT JOIN modele AS mod ON (mod.no_modele = cm.no_modele) LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille)" +
                                          " WHERE (c.code = '{0}' AND {1})",
                SqlEchappement.Texte(Args.CodeBarres.Trim().TrimStart(new char[] { '0' })), ConditionCode.RetourWhereArticle("c"), ConditionCode.RetourWhereArticle("c1"));

            Filters.UserFilterComponent tmpFilters = new Filters.UserFilterComponent(new SqlDirectConnection(_Operation._Environment.Daemon.SqlPool, _Operation._SqlConnection), _Operation._Environment.UserParams, "");
            tmpFilters.AddImpossibleExtraction(new string[] { "Magasin" });
            tmpFilters.FilterQuery(Sql);
            tmpFilters.XMLFilter = Args.Inventaire.XMLFilter;
            string SqlFiltre = tmpFilters.SQLFilter;
            if (SqlFiltre != "") Sql = Sql + " AND " + SqlFiltre;

            decimal PAMP = 0;
            bool artPresentNonDansModif = false;
            ArtInfos NewArticle = null;
            string ExistArtNoInvent = "";

            IDataReader reader = null;
            try
            {
                IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
                cmd.CommandText = Sql;
                cmd.CommandTimeout = 120000;
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    int nbModel = reader.GetInt32(reader.GetOrdinal("cpt"));
                    // A code with more than one match is reported with its model, levels and size,
                    // and that row is skipped.
                    if (nbModel > 1)
                    {
                       _LogWriter.Add(LoadResources.LoadPack.StringFormat("Code {0} de type doublon du modèle {1} {2} {3} n'est pas supporté par le programme de mise à jour", reader.GetString(reader.GetOrdinal("code")).Trim(), reader.GetString(reader.GetOrdinal("code_modele")).ToUpper(),
                                                                        TemplateObjet.API.FormatString.SansChaineVide(reader.GetString(reader.GetOrdinal("niv1")), reader.GetString(reader.GetOrdinal("niv2")), reader.GetString(reader.GetOrdinal("niv3")), reader.GetString(reader.GetOrdinal("niv4"))), reader.GetString(reader.GetOrdinal("taille")).ToUpper()),
                                      Typeligne.Warning);                       
                    }
                    else
                    {
                        // An article already in the header's store ends the scan. It only lacks an
                        // invarticle row, which is created after the loop with that article's
                        // PAMP.
                        if (Convert.ToString(reader.GetValue(1)) == Args.EnteteFichier.No_Magasin)
                        {
                            Log(Typeligne.Warning, Args, LoadResources.LoadPack.Translate("L'article ne fait pas partie de la préparation d'inventaire alors qu'il le devrait, ajout..."));
                            ExistArtNoInvent = Convert.ToString(reader.GetValue(0));
                            PAMP = reader.GetDecimal(4);
                            break;
                        }
                        else
                        {
                            artPresentNonDansModif = true;

                            // Only the first article from another store is kept as the template
                            // for a new article in the header's store, with its prices and the
                            // header's store number.
                            if (NewArticle == null)
                            {
                                NewArticle = new ArtInfos();
                                NewArticle.No_Critmod = Convert.ToString(reader.GetValue(2));
                                NewArticle.No_LibTaille = Convert.ToString(reader.GetValue(5));
                                NewArticle.No_Magasin = Args.EnteteFichier.No_Magasin;
                                NewArticle.PA = reader.GetDecimal(3);
                                NewArticle.PCF = reader.GetDecimal(6);
                                NewArticle.PAMP = reader.GetDecimal(4);
                                NewArticle.PVA = reader.GetDecimal(7);
                                NewArticle.PVB = reader.GetDecimal(8);
                                NewArticle.PVC = reader.GetDecimal(9);
                                NewArticle.PVD = reader.GetDecimal(10);
                                NewArticle.PVE = reader.GetDecimal(11);
                                NewArticle.PVF = reader.GetDecimal(12);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(LoadResources.LoadPack.Translate("Erreur lors de la vérification du code barres depuis la base"), ex);
            }
            finally
            {
                if (reader != null) reader.Close();
                reader = null;
            }
            
            // Precedence after the scan: the existing store article first, then a new article
            // built from the template, otherwise a warning and "" so no quantity is applied.
            if (ExistArtNoInvent != "")
            {
                return CreateInvArticle(Args.Inventaire.No_Invent, ExistArtNoInvent, PAMP);
            }
            else if (NewArticle != null)
            {
                Log(Typeligne.Warning, Args, LoadResources.LoadPack.Translate("L'article n'existe pas dans ce magasin, création et ajout à l'inventaire..."));
                return CreateInvArticle(Args.Inventaire.No_Invent, CreateArticle(NewArticle), NewArticle.PAMP);
            }
            else if (artPresentNonDansModif)
            {
                Log(Typeligne.Warning, Args, LoadResources.LoadPack.Translate("L'article associé à ce code n'a pas pu être créé car il n'existe pas de prix dans la tarification par défaut !"));
                return "";
            }
            else
            {
                Log(Typeligne.Warning, Args, LoadResources.LoadPack.Translate("L'article associé à ce code ne fait pas parti de l'inventaire spécifié !"));
                return "";
            }
        }

        /// <summary>
        /// A zero change returns before any lookup. A negative change is clamped so qsi never drops
        /// below zero: with QteModif -5 and qsi 3 only -3 is applied and logged; with qsi 0 a
        /// warning is logged and nothing changes. An empty invarticle number from SearchInvArticle
        /// also leaves both tables untouched.
        /// </summary>
        private void UpdateInvArticle(InvCodeInfos Args, int QteModif)
        {
            if (QteModif == 0) return;
            string No_InvArticle = SearchInvArticle(Args);
            if (No_InvArticle != "")
            {
                int DecoteFinal = QteModif;

                if (DecoteFinal < 0)
                {
                    int QteDejaInv = GetNombrePieceInventoriee(No_InvArticle);

                    if (QteDejaInv <= 0)
                    {
                        Log(Typeligne.Warning, Args, LoadResources.LoadPack.Translate("Impossible de retrancher la quantité désirée du stock inventorié, celui ci est déjà nul !"));
                        return;
                    }
                    if (-DecoteFinal > QteDejaInv)
                    {
                        DecoteFinal = -QteDejaInv;
                        Log(Typeligne.Information, Args, LoadResources.LoadPack.StringFormat("Impossible de retrancher la quantité désirée du stock inventorié, retrait de {0} pièces seulement !", DecoteFinal));
                    }
                }

                try
                {
                    IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
                    // Adds the signed amount to the inventoried quantity qsi, so a negative value
                    // removes pieces.
                    cmd.CommandText = string.Format("UPDATE invarticle SET qsi = qsi + '{0}' WHERE no_invarticle = '{1}'", DecoteFinal, SqlEchappement.Texte(No_InvArticle));
                    cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception(LoadResources.LoadPack.StringFormat("Impossible de mettre à jour le fichier «{0}» !", "InvArticle"), ex);
                }

                try
                {
                    IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
                    // The same amount, possibly clamped, is added to qte_m, so qte_m reflects what
                    // actually reached invarticle and the next run computes the remaining
                    // difference from it.
                    cmd.CommandText = string.Format("UPDATE invcode SET qte_m = qte_m + '{0}' WHERE no_invcode = '{1}'", DecoteFinal, SqlEchappement.Texte(Args.No_InvCode));
                    cmd.ExecuteNonQuery();
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception(LoadResources.LoadPack.StringFormat("Impossible de mettre à jour le fichier «{0}» !", "InvCode"), ex);
                }
            }
        }

        /// <summary>
        /// Loads the invcode data and applies its quantities only when the update state is
        /// NonMisAJour or EnProgression, or when ForceReMaj is set. A load failure during
        /// replication returns silently without registering a NoReturn; otherwise it is wrapped and
        /// rethrown.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            try
            {
                _InitEnvironement(Operation);

                NoReturn NoRetourActu = new NoReturn(this, Table);
                _ChangeNumeroKey();

                InvCodeInfos Args;
                try
                {
                    Args = LoadInfos(_Fields.ValeurChamp("no_invcode"));
                }
                catch (System.Exception ex)
                {
                    if (TypeInstruction == TypeInstruction.Replicateur) return;
                    else throw new System.Exception(LoadResources.LoadPack.Translate("Erreur au chargement des informations relatives au fichier d'inventaire"), ex);
                }

                try
                {
                    // Outside quarantine the pending delta is applied, e.g. Qte_D 10 and Qte_M 4
                    // add 6. ForceReMaj adds the full Qte_D regardless of Qte_M. A quarantined
                    // line withdraws everything already applied, e.g. Qte_M 4 gives -4.
                    if (Args.EtatMaj == OpMaj.NonMisAJour || Args.EtatMaj == OpMaj.EnProgression || ForceReMaj)
                    {
                        if (!Args.Quarantaine)
                        {
                            if (ForceReMaj) UpdateInvArticle(Args, Args.Qte_D);
                            else UpdateInvArticle(Args, Args.Qte_D - Args.Qte_M);
                        }
                        else
                        {
                            if (Args.Qte_M != 0) UpdateInvArticle(Args, -Args.Qte_M);
                        }
                    }

                    // Runs even when no quantity was applied, so the instruction is always marked
                    // as replicated and its NoReturn recorded.
                    TypeInstruction = TypeInstruction.Replicateur;
                    NoReturns.Add(NoRetourActu);
                }
                catch (System.Exception ex)
                {
                    throw new System.Exception(LoadResources.LoadPack.StringFormat("Erreur lors du traitement de la ligne n°{0}, CB {1}, entête {2}", Args.No_InvCode, Args.CodeBarres, Args.EnteteFichier.Libelle), ex);
                }
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(LoadResources.LoadPack.Translate("Erreur lors de la mise à jour d'un code barres d'inventaire"), ex);
            }
        }

        /// <summary>
        /// Defers the article insertion under TagOperation.ArticleInv only while the instruction is
        /// still a Requete, before _WriteSql switches it to Replicateur.
        /// </summary>
        private void AddArticle(Operation Operation, Instruction Inst)
        {
            if (TypeInstruction == TypeInstruction.Requete)
            {
                AddDifferer(TagOperation.ArticleInv, Inst, "", false, 30);
            }
        }
    }

    #endregion

    #region MAJ des prix d'un article

    /// <summary>
    /// Sets pa, pva and, when non-zero, pa_hc on every article row matching the model and store key
    /// fields.
    /// </summary>
    public class InstMajPrix : InstructionIU, IInstructionCascade
    {
        public InstMajPrix() : base() { }
        public InstMajPrix(string No_CritMod, string No_Magasin, decimal Pa_HC, decimal PA, decimal PVA, Tarification Tarification = Tarification.Magasin)
            : base("article", new Field("no_critmod", No_CritMod), new Field("no_magasin", No_Magasin), new Field("pa", PA), new Field("pva", PVA), new Field("pa_hc", Pa_HC)) { }
        
        /// <summary>
        /// Cascade switch: when true, a replicated run on a daemon flagged IsTLR queues a copy of
        /// this update. StopCascade clears it and DoCascade reports it.
        /// </summary>
        public bool MAJUpdate = true;

        protected internal override string _SqlQuery()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Prices are read back from the string fields with SQLToDecimal and written with
        /// FormatSQLDecimal. Any failure is rethrown as UEG_Exception carrying the SQL text, which
        /// is still empty if the failure happened before the statement was built.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            string Sql = "";
            try
            {
                _InitEnvironement(Operation);

                NoReturn NoRetourActu = new NoReturn(this, Table);
                _ChangeNumeroKey();

                string CritModel = _Fields.ValeurChamp("no_critmod");
                string NoMagasin = _Fields.ValeurChamp("no_magasin");
                decimal Pa_HC = StringSQL.SQLToDecimal(_Fields.ValeurChamp("pa_hc"));
                decimal Pa = StringSQL.SQLToDecimal(_Fields.ValeurChamp("pa"));
                decimal Pva = StringSQL.SQLToDecimal(_Fields.ValeurChamp("pva"));

                IDbCommand cmd = _Operation._SqlConnection.CreateCommand();

                string strPa_HC = "";
                // A zero pa_hc means that column is left out, so the stored value stays unchanged;
                // only pa and pva are always written.
                if (Pa_HC != 0)
                {
                    strPa_HC = string.Format(", pa_hc = {0}", StringSQL.FormatSQLDecimal(Pa_HC));
                }
                // Placeholders are used out of order: {2} is pa, {4} is pva and {3} is the
                // optional ", pa_hc = …" fragment added after pva.
                Sql = string.Format("UPDATE article SET pa = {2}, pva = {4}{3} WHERE no_critmod = '{0}' AND no_magasin = '{1}'", SqlEchappement.Texte(CritModel), SqlEchappement.Texte(NoMagasin),
                                                                                                             StringSQL.FormatSQLDecimal(Pa), strPa_HC, StringSQL.FormatSQLDecimal(Pva));
                cmd.CommandText = Sql;

                cmd.ExecuteNonQuery();

                // Checked before TypeInstruction is set to Replicateur below, so an instruction
                // that entered as Requete never queues a copy. The copy keeps DNRAM and has
                // MAJUpdate set to true by default.
                if (TypeInstruction == TypeInstruction.Replicateur)
                {
                    if (_Operation._Environment.Daemon.IsTLR && MAJUpdate)
                    {
                        InstMajPrix majUpdate = new InstMajPrix(CritModel, NoMagasin, Pa_HC, Pa, Pva);
                        majUpdate.DNRAM = DNRAM;
                        AddUpdate(majUpdate);
                    }
                }

                TypeInstruction = TypeInstruction.Replicateur;
                NoReturns.Add(NoRetourActu);
            }
            catch (System.Exception ex)
            {
                throw new logger.UEG_Exception(ex, 16777292, new object[] { Sql });
            }
        }

        
        public void StopCascade()
        { MAJUpdate = false; }
        public bool DoCascade()
        { return MAJUpdate; }
        /// <summary>
        /// Lets the cascade mechanism mark the instruction as a replicator run, which enables the
        /// IsTLR copy in _WriteSql.
        /// </summary>
        public void SetReplicateurInstruction()
        {
            TypeInstruction = TypeInstruction.Replicateur ;
        }
        public Instruction GetInstruction()
        {
            return this;
        }
    }
    #endregion

    #region MAJ d'un bon (stockalim)
    /// <summary>
    /// Recomputes n_retour on a voucher from the number of non-quarantined modreg rows that
    /// reference it. It logs a warning for repeated returns and for use after the validity date.
    /// </summary>
    public class InstMajBon : InstructionIU, InstLog
    {
        public InstMajBon()
            : base()
        { }

        public InstMajBon(string No_Interne)
            : base("bon", new Field("no_bon", No_Interne))
        { }

        [System.Xml.Serialization.XmlAttribute("Negatif"), System.ComponentModel.DefaultValue(false)]
        public bool Negatif = false;

        [System.NonSerialized, System.Xml.Serialization.XmlIgnore]
        private LogWriter _LogWriter = null;

        [System.Xml.Serialization.XmlIgnore]
        public LogWriter LogWriter
        {
            get { return _LogWriter; }
            set { _LogWriter = value; }
        }

        /// <summary>
        /// Both log helpers create the writer on first use, as in InstMajInvCode.Log.
        /// </summary>
        private void LogWarning(string msg)
        {
            if (_LogWriter == null)
            {
                _LogWriter = new LogWriter();
            }
            _LogWriter.Add(msg, Typeligne.Warning);
        }
        private void LogErreur(string msg)
        {
            if (_LogWriter == null)
            {
                _LogWriter = new LogWriter();
            }
            _LogWriter.Add(msg, Typeligne.Erreur);
        }

        protected internal override string _SqlQuery()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Only the first group of the aggregate query is read. When no non-quarantined modreg row
        /// references the voucher, no group is returned, Sql stays empty and the bon row is not
        /// updated. The reader is closed in finally before the same command object is reused for
        /// the UPDATE.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            NoReturn NoRetourActu = new NoReturn(this, Table);
            _ChangeNumeroKey();

            string Sql = "";
            IDbCommand cmd = _Operation._SqlConnection.CreateCommand();
            string SqlMM = String.Format("SELECT count(*), c.code, b.date_validite, MAX(e.date_vte) " +
                                         "FROM modreg AS mr LEFT JOIN bon AS b On(mr.no_bon = b.no_bon) LEFT JOIN code AS c ON(b.no_code = c.no_code) LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                                         "WHERE mr.no_bon = '{0}' AND mr.quarantaine = 0 GROUP BY c.code, b.date_validite", SqlEchappement.Texte(_Fields.ValeurChamp("no_bon")));
            cmd.CommandText = SqlMM;
            IDataReader BonData = null;
            try
            {
                BonData = cmd.ExecuteReader();
                if (BonData.Read())
                {
                    int NombreRetour = BonData.GetInt32(0);
                    Sql = string.Format("UPDATE bon SET n_retour = '{0}' WHERE no_bon = '{1}'", NombreRetour, SqlEchappement.Texte(_Fields.ValeurChamp("no_bon")));
                    // A count above one is reported with the formatted barcode but still stored,
                    // so n_retour is written for any count.
                    if (NombreRetour > 1)
                    {
                        LogWarning(LoadResources.LoadPack.StringFormat("Le bon [{1}] est revenu {0} fois", NombreRetour, TemplateObjet.API.FormatString.FormatageCodeBarre(BonData.GetString(1).Trim())));
                    }
                    // The most recent sale date among the voucher's payments is compared with
                    // date_validite only when both are present.
                    if (!BonData.IsDBNull(2) && !BonData.IsDBNull(3))
                    {
                        DateTime DateValidite = BonData.GetDateTime(2);
                        DateTime DateUtilisation = BonData.GetDateTime(3);
                        if (DateUtilisation > DateValidite)
                        {
                            LogWarning(LoadResources.LoadPack.StringFormat("Le bon [{1}] valable jusqu'au {2:d} n'était plus valide à la date du {0:d}", DateUtilisation, TemplateObjet.API.FormatString.FormatageCodeBarre(BonData.GetString(1).Trim()), DateValidite));
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Exception ex2 = ex;
                throw new logger.UEG_Exception(ex2, 16777284, new object[] { SqlMM });
            }
            finally
            {
                if (BonData != null) BonData.Close();
                BonData = null;
            }
            if (Sql.Length > 0)
            {
                cmd.CommandText = Sql;
                try
                {
                    // Zero affected rows raises a UEG_Exception, which the catch below wraps
                    // again, this time with the SQL text.
                    if (cmd.ExecuteNonQuery() < 1)
                    {
                        throw new logger.UEG_Exception(16777285, new object[] { "" });
                    }
                }
                catch (System.Exception ex)
                {
                    System.Exception ex2 = ex;
                    throw new logger.UEG_Exception(ex2, 16777285, new object[] { Sql });
                }
            }
            TypeInstruction = TypeInstruction.Replicateur;
            NoReturns.Add(NoRetourActu);
        }
    }
    #endregion

}
