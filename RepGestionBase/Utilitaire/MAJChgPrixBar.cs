/*
 * Applies one barcode price-change batch, made of an entprixbar header and its prixcode rows, to
 * stock and sale prices as a MAJGeneric job. Run depends on SetParams having set the batch number
 * and the force flag. Run first reads the header into a template and then reads the batch's price
 * codes, joined to articles, taxes and currency rates. These rows are grouped by store and by
 * model, and any missing article is created along the way. For a store whose header is linked to a
 * sale, the new price and its discount rate go into soldeprix; otherwise a stock-movement voucher
 * is created and article prices are updated. Instructions are flushed in blocks, the batch is
 * marked as processed, and the log is written last and returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TemplateObjet;
using IOLicence;
using RepGestionBase.Replication;
using RepGestionSQL;
using LoadResources;
using System.Data;

namespace RepGestionBase.Utilitaire
{
    // Désormais, on va créer les articles pour les magasins manquants, s'il y en a pas pour les affecter quand même au prix,
    // et pas pour le bon du prix barré. Ou pour les magasins traditionnels, s'il existe un article dans un autre magasin, avec le bon PRIX et non le prix barré.
    public class MAJChgPrixBar : MAJGeneric
    {
        /// <summary>
        /// Collects warnings and information lines during Run; it is written to the database in one
        /// operation at the very end.
        /// </summary>
        private LogWriter _LogWriter = null;
        /// <summary>
        /// When true, the price-code query no longer filters on prixcode.maj, so rows already
        /// processed are applied again.
        /// </summary>
        private bool _ForceMaj = false;
        /// <summary>
        /// Batch number as a normalised integer string, set by SetParams and used in every query
        /// and in the final entprixbar update.
        /// </summary>
        private string _NoEntPrixBar = "";
        /// <summary>
        /// Header template filled by readerEnt_DatasTraitment and copied into each per-store entry
        /// of _EntetesCB.
        /// </summary>
        private EnteteCB _EnteteCB = new EnteteCB();
        /// <summary>
        /// One header per store, keyed by no_magasin, each holding its own Lignes dictionary keyed
        /// by no_critmod.
        /// </summary>
        private Dictionary<string, EnteteCB> _EntetesCB = new Dictionary<string, EnteteCB>();
        /// <summary>
        /// Threshold for flushing accumulated instructions. It is checked only after a whole model
        /// line has been added, so one block can hold more than this count.
        /// </summary>
        private const int _LignesBlocInstructions = 10;

        /// <summary>
        /// Args must be "&lt;batch number&gt; &lt;on|off&gt;", split on the first space into two
        /// parts only. For "12 on" this sets _ForceMaj true and _NoEntPrixBar to "12". For "007
        /// OFF" it gives false and "7". A non-numeric first part makes Convert.ToInt64 throw, and
        /// an Args with no space leaves listeArgs[1] out of range.
        /// </summary>
        protected override void SetParams(string Args)
        {
            string[] listeArgs;
            listeArgs = Args.Split(new char[] { ' ' }, 2);
            if (listeArgs[1].ToLower() == "on") _ForceMaj = true;
            else _ForceMaj = false;
            // The round trip through Int64 strips leading zeros and whitespace, so the number is
            // embedded in the SQL in a canonical form.
            _NoEntPrixBar = Convert.ToString(Convert.ToInt64(listeArgs[0]));
        }

        /// <summary>
        /// Running this job requires exactly one right: barcode price-change update.
        /// </summary>
        public override CSTRights[] NeedRights()
        {
            CSTRights[] rights = new CSTRights[1];
            rights[0] = CSTRights.SaisieParCodeBarre_MiseAJourChgPrix;
            return rights;
        }

        public override string GetTraitmentName()
        {
            return LoadPack.Translate("Mise à jour de fichier de changement de prix");
        }

        /// <summary>
        /// Does all the work in a fixed order: header, then price codes, then the per-store writes,
        /// then the log. Each reader fills the fields that the next step consumes.
        /// </summary>
        protected override Replication.NoReturns Run()
        {
            _LogWriter = new LogWriter(LoadPack.Translate("Mise à jour du fichier de changement de prix"), TypeLogApplicatif.InvTra);
            _LogWriter.DateTime = DateTime.Now;
                StringBuilder strReqEnt = new StringBuilder();
                // The header query returns the date, store, collection, label, linked sale header
                // and markdown number of the batch; readerEnt_DatasTraitment reads these columns
                // by name.
                strReqEnt.Append("SELECT e.date AS e_date, e.no_magasin AS e_no_magasin, e.no_collection AS e_no_collection, e.libelle AS e_libelle, ");
                strReqEnt.Append("e.flag AS e_flag, e.no_soldeentete AS e_no_soldeentete, '', e.ndemarque AS e_ndemarque ");
                strReqEnt.Append("FROM entprixbar AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) ");
                strReqEnt.AppendFormat("WHERE e.no_entprixbar = '{0}'", _NoEntPrixBar);
                SQLDirectReader readerEnt = new SQLDirectReader(_SqlConnection, strReqEnt.ToString());
                readerEnt.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readerEnt_DatasTraitment);
                readerEnt.Execute();

                StringBuilder strReqCode = new StringBuilder();
                // One row per price code of the batch and per matching article. p_pv is the new
                // price and pt_pv (article.pva) the article's current price, later kept as PVA.
                strReqCode.Append("SELECT p.no_prixcode AS p_no_prixcode, p.code AS p_code, p.pv AS p_pv, p.maj AS p_maj, c.code AS c_code, cc.no_critmod AS cc_no_critmod, ");
                strReqCode.Append("cc.no_libtaille AS cc_no_libtaille, mag.no_magasin AS mag_no_magasin, mag.code_magasin AS mag_code_magasin, ");
                strReqCode.Append("a.no_article AS a_no_article, a.stock AS a_stock, a.pa AS a_pa, a.pa_hc AS a_pa_hc, a.pva AS pt_pv, lfm.no_fournisseur AS lfm_no_fournisseur, crit.pm AS crit_pm, ");
                // Tax columns are turned into multipliers: a rate of 0.2 gives 1.2, and a missing
                // tax row gives COALESCE 0 + 1 = 1.
                strReqCode.Append("COALESCE(tt1.taux,0)+1 AS taxe1, COALESCE(tt2.taux,0)+1 AS taxe2, par1.parite AS par1_parite, par1.flag AS par1_flag, par2.parite AS par2_parite, par2.flag AS par2_flag ");
                strReqCode.Append("FROM prixcode AS p ");
                strReqCode.Append("LEFT JOIN entprixbar AS entt ON (entt.no_entprixbar = p.no_entprixbar) ");
                strReqCode.AppendFormat("LEFT JOIN code AS c ON (c.code = p.code AND {0}) ", DalvaFen.ConditionCode.RetourWhereArticle("c"));
                strReqCode.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
                // When the header has a store, only that store's article for the model and size
                // joins. When the header's store is null, every store's article joins, which
                // yields one row per store.
                strReqCode.Append("LEFT JOIN article AS a ON (a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND (entt.no_magasin = a.no_magasin or entt.no_magasin is null)) ");
                strReqCode.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
                strReqCode.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
                // The row's store comes from the article when one was found; otherwise it falls
                // back to the header's store, so a missing article can still be attributed to a
                // store.
                strReqCode.Append("LEFT JOIN magasin AS mag ON (COALESCE(a.no_magasin, entt.no_magasin) = mag.no_magasin) ");
                strReqCode.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
                strReqCode.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_marque = marq.no_marque) ");
                strReqCode.Append("LEFT JOIN taxe AS tax1 ON (mod.no_groupe_taxe = tax1.no_groupe_taxe AND mag.no_pays = tax1.no_pays AND tax1.ordre = 1) ");
                strReqCode.Append("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = tax1.no_taxe AND ");
                // For each tax, this picks the latest non-quarantined rate dated on or before the
                // batch date.
                strReqCode.AppendFormat("tt1.date IN (SELECT MAX(ttx1.date) FROM tauxtaxe AS ttx1 WHERE ttx1.date <= entt.date AND ttx1.no_taxe = tax1.no_taxe AND ttx1.quarantaine = '{0}')) ", (int)DalvaFen.OuiNon.Non);
                strReqCode.Append("LEFT JOIN taxe AS tax2 ON (mod.no_groupe_taxe = tax2.no_groupe_taxe AND mag.no_pays = tax2.no_pays AND tax2.ordre = 10) ");
                strReqCode.Append("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = tax2.no_taxe AND ");
                strReqCode.AppendFormat("tt2.date IN (SELECT MAX(ttx2.date) FROM tauxtaxe AS ttx2 WHERE ttx2.date <= entt.date AND ttx2.no_taxe = tax2.no_taxe AND ttx2.quarantaine = '{0}')) ", (int)DalvaFen.OuiNon.Non);
                // Currency rates are picked by inclusive date bounds around the batch date, so a
                // batch dated exactly on a bound finds its rate.
                strReqCode.Append("LEFT JOIN parites AS par1 ON (mag.no_monnaies = par1.no_monnaies AND par1.date_debut <= entt.date AND par1.date_fin >= entt.date) ");
                // The second parity converts into the store's second currency over the same
                // inclusive date window.
                strReqCode.Append("LEFT JOIN parites AS par2 ON (mag.no_double_monnaie = par2.no_monnaies AND par2.date_debut <= entt.date AND par2.date_fin >= entt.date) ");
                strReqCode.AppendFormat("WHERE p.no_entprixbar = '{0}' AND p.quarantaine = '{1}' ", _NoEntPrixBar, (int)DalvaFen.OuiNon.Non);
                // Without the force flag, only price codes whose maj is Non or Oui are taken; rows
                // already marked OuiSurServeur by a previous run are left out.
                if (!_ForceMaj)
                    strReqCode.AppendFormat("AND (p.maj = '{0}' OR p.maj = '{1}') ", (int)DalvaFen.OuiNon.Non, (int)DalvaFen.OuiNon.Oui);
                // Sorting by model then size delivers the rows of one model together and keeps the
                // sizes in order inside each line's Tailles list.
                strReqCode.Append("ORDER BY cc.no_critmod, cc.no_libtaille");
                SQLDirectReader readerCodes = new SQLDirectReader(_SqlConnection, strReqCode.ToString());
                readerCodes.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readerCodes_DatasTraitment);
                readerCodes.Execute();

                // Checks whether any line of any store has at least one size. If none does,
                // nothing is written except the log.
                bool articleAModifier = false;
                foreach (MAJChgPrixBar.EnteteCB enteteReception in _EntetesCB.Values)
                {
                    foreach (MAJChgPrixBar._lLigneReception ligneR in enteteReception.Lignes.Values)
                    {
                        if (ligneR.Tailles.Count > 0)
                        {
                            articleAModifier = true;
                            // Only the inner loop is left here; the flag stays true whatever the
                            // outer loop does next.
                            break;
                        }
                    }
                }
                if (articleAModifier)
                {
                    foreach (MAJChgPrixBar.EnteteCB enteteReception in _EntetesCB.Values)
                    {
                        // Two paths. A header linked to a sale gets its sale prices updated in
                        // soldeprix; any other header gets a new stock-movement voucher.
                        if (enteteReception.No_SoldeEntete != null && enteteReception.No_SoldeEntete != "")
                        {
                            string no_soldemagasin = "";
                            // Looks up this store's record within the linked sale. If several rows
                            // come back, the last one read wins.
                            SQLDirectReader readerSolde = new SQLDirectReader(_SqlConnection, string.Format(
                                "SELECT no_soldemagasin FROM soldemagasin WHERE no_soldeentete = {0} AND no_magasin = {1}", 
                                enteteReception.No_SoldeEntete, enteteReception.No_Magasin));
                            readerSolde.DatasTraitment += delegate(SQLDirectReader sender, SQLReaderResult data)
                            {
                                while (data.DataReader.Read())
                                {
                                    no_soldemagasin = data.DataReader.GetString(0);
                                }
                            };
                            readerSolde.Execute(_MAJTraitment);
                            // A store that does not take part in the sale is skipped entirely,
                            // including the entprixbar update below.
                            if (no_soldemagasin == "")
                            {
                                continue;
                            }
                            Instructions insts = new Instructions();
                            foreach (MAJChgPrixBar._lLigneReception ligneReception in enteteReception.Lignes.Values)
                            {
                                if (ligneReception.Tailles.Count > 0)
                                {
                                    foreach (MAJChgPrixBar._lDetailReception detailReceptionCB in ligneReception.Tailles)
                                    {
                                        // Writes the new price on the price-code row and marks it
                                        // OuiSurServeur, which keeps it out of later runs that are
                                        // not forced.
                                        InstructionUpdate instUpdatePrixCode = new InstructionUpdate("prixcode", 
                                            new Field[] { new Field("maj", (int)DalvaFen.OuiNon.OuiSurServeur),
                                            new Field("pv", detailReceptionCB.PV) }, detailReceptionCB.No_PrixCode);
                                        insts.Add(instUpdatePrixCode);

                                        StringBuilder strReqArticle = new StringBuilder();
                                        strReqArticle.Append("SELECT no_article ");
                                        strReqArticle.Append("FROM article AS a ");
                                        // Finds every article of the same model in this store that
                                        // still carries the old price PVA, so sizes sharing that
                                        // price all get the sale price.
                                        strReqArticle.AppendFormat("WHERE a.no_magasin = {0} AND a.no_critmod = {1} AND a.pva = '{2}'",
                                            enteteReception.No_Magasin, ligneReception.No_Critmod, DalvaFen.StringSQL.FormatSQLDecimal(detailReceptionCB.PVA));
                                        List<string> lart = new List<string>();

                                        SQLDirectReader readerArticle = new SQLDirectReader(_SqlConnection, strReqArticle.ToString());
                                        readerArticle.DatasTraitment += delegate(SQLDirectReader sender, SQLReaderResult data)
                                        {
                                            while (data.DataReader.Read())
                                            {
                                                lart.Add(data.DataReader.GetString(0));
                                            }
                                        };
                                        readerArticle.Execute(_MAJTraitment);
                                        // The article that produced this detail is always
                                        // included, even when its pva no longer matches.
                                        if (!lart.Contains(detailReceptionCB.No_Art))
                                            lart.Add(detailReceptionCB.No_Art);

                                        foreach (string no_article in lart)
                                        {
                                            // The column names depend on the markdown number: with
                                            // NDemarque 2 the row is written into pvs2 and p2. The
                                            // row is keyed on no_article and no_soldemagasin.
                                            InstInsToUpdate instInsUpdateSoldePrix = new InstInsToUpdate("soldeprix",
                                                new string[] { "no_article", "no_soldemagasin" },
                                                new Field(string.Format("pvs{0}", enteteReception.NDemarque), detailReceptionCB.PV),
                                                new Field(string.Format("p{0}", enteteReception.NDemarque), detailReceptionCB.PVA != 0 ? Math.Round((1 - (detailReceptionCB.PV / detailReceptionCB.PVA)) * 100, 0) / 100 : 0),
                                                new Field("no_article", no_article),
                                                new Field("no_soldemagasin", no_soldemagasin));
                                            insts.Add(instInsUpdateSoldePrix);
                                        }
                                    }
                                    // Instructions keep accumulating across lines until at least
                                    // _LignesBlocInstructions are pending. At that point they run
                                    // as one operation and the list is emptied.
                                    if (insts.Count < _LignesBlocInstructions)
                                        continue;

                                    Replication.Operation operBloc = new Replication.Operation();
                                    operBloc.Instructions.Add(insts);
                                    operBloc.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                                    insts.Clear();
                                }
                            }

                            // Marks the whole batch OuiSurServeur and sends it along with whatever
                            // instructions were still pending for this store.
                            InstUpdateNoInterne instUpInt = new InstUpdateNoInterne("entprixbar",
                                new Field[] { new Field("maj", (int)DalvaFen.OuiNon.OuiSurServeur) }, _NoEntPrixBar);
                            insts.Add(instUpInt);
                            if (insts.Count > 0)
                            {
                                Replication.Operation oper = new Replication.Operation();
                                oper.Instructions.Add(insts);
                                oper.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                                insts.Clear();
                            }
                        }
                        else
                        {
                            // Creates the voucher header in its own operation first. Its generated
                            // internal number is needed by every ligmvt row inserted afterwards.
                            // It starts with maj NonSaufServeur and is switched to OuiSurServeur
                            // once all lines are written.
                            InstructionInsert instEnt = new InstructionInsert("entmvt",
                                new Field[] {
                                new Field("no_collection", enteteReception.No_Collection),
                                new Field("no_magasin", enteteReception.No_Magasin),
                                new Field("libelle", enteteReception.Libelle),
                                new Field("date_ent", enteteReception.Date),
                                new Field("flag_type", 256), //Flag divers pour les permissions
                                new Field("maj", (int)DalvaFen.OuiNon.NonSaufServeur) },
                                new AutoCalCul[] {
                                new AutoCode("code_ent", "no_collection"),
                                new AutoMulti("entmulti") });
                            Replication.Operation oper = new Replication.Operation();
                            oper.Instructions.Add(instEnt);
                            NoReturns noReturns = oper.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            // ReturnNo_Interne yields the internal number generated for the
                            // inserted entmvt row.
                            string NoEntete = noReturns.ReturnNo_Interne("entmvt");
                            // Reads back the voucher code generated by AutoCode.
                            // getNoBon_DatasTraitment leaves it in ContextReturnData, and PCode
                            // formats it for the log message.
                            string strReqNoBon = string.Format("SELECT code_ent FROM entmvt WHERE no_entmvt = '{0}'", NoEntete);
                            SQLDirectReader readerNoBon = new SQLDirectReader(_SqlConnection, strReqNoBon);
                            readerNoBon.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getNoBon_DatasTraitment);
                            readerNoBon.Execute(_MAJTraitment);
                            string codeBon = DalvaFen.ProcedureFormatage.PCode(_Environment.UserParams, Convert.ToString(readerNoBon.ContextReturnData));
                            _LogWriter.Add(LoadPack.StringFormat("Bon n° {0} créé.", codeBon), Typeligne.Information);

                            // A fresh operation collects the line instructions; it is flushed and
                            // replaced whenever it holds enough instructions.
                            oper = new Replication.Operation();
                            foreach (MAJChgPrixBar._lLigneReception ligneReception in enteteReception.Lignes.Values)
                            {
                                // One movement line per model. Its detmvt rows and article updates
                                // are nested inside it, so they run with the line.
                                InstructionInsert instLigmvt = new InstructionInsert("ligmvt",
                                    new Field[] {
                                    new Field("no_entmvt", NoEntete),
                                    new Field("no_critmod", ligneReception.No_Critmod) },
                                    new AutoCalCul[] {
                                    new AutoCode("code_ligne", "no_entmvt"),
                                    new AutoMulti("ligmulti") });
                                List<RepGestionBase.Replication.InstPlantAchat.NiveauTaille> _lNiv = new List<RepGestionBase.Replication.InstPlantAchat.NiveauTaille>();
                                foreach (MAJChgPrixBar._lDetailReception detailReceptionCB in ligneReception.Tailles)
                                {
                                    RepGestionBase.Replication.InstPlantAchat.NiveauTaille newNiv = new RepGestionBase.Replication.InstPlantAchat.NiveauTaille();
                                    newNiv.No_LibTaille = detailReceptionCB.No_Taille;
                                    if (newNiv.Qte == 0 && newNiv.PA == 0)
                                        continue;
                                    _lNiv.Add(newNiv);
                                }
                                if (_lNiv.Count != 0)
                                {
                                    RepGestionBase.Replication.GenPlan genPlan = new RepGestionBase.Replication.GenPlan(
                                        new Field[] {
                                        new Field("no_magasin", _EnteteCB.No_Magasin),
                                        new Field("no_critmod", ligneReception.No_Critmod),
                                        new Field("no_collection", _EnteteCB.No_Collection),
                                        new Field("date", _EnteteCB.Date) },
                                        _lNiv, RepGestionBase.Replication.InstPlantAchat.TypeMouvement.Mvt);
                                    instLigmvt.Liens.Add(genPlan.IdInsttruction);
                                    instLigmvt.Instructions.Add(genPlan);
                                }

                                if (ligneReception.Tailles.Count > 0)
                                {
                                    decimal paHC = 0;
                                    decimal paHT = 0;
                                    decimal pv = 0;
                                    foreach (MAJChgPrixBar._lDetailReception detailReceptionCB in ligneReception.Tailles)
                                    {
                                        // Same price-code update as on the sale path, so the
                                        // prixcode row is not picked up again by a run that is not
                                        // forced.
                                        InstructionUpdate instUpdatePrixCode = new InstructionUpdate("prixcode",
                                            new Field[] { new Field("maj", (int)DalvaFen.OuiNon.OuiSurServeur),
                                            new Field("pv", detailReceptionCB.PV) }, detailReceptionCB.No_PrixCode);
                                        oper.Instructions.Add(instUpdatePrixCode);

                                        // The detail records the article's current stock as the
                                        // delivered quantity, with purchase and sale prices in
                                        // both currencies and both tax multipliers.
                                        InstructionInsert instDetmvt = new InstructionInsert("detmvt",
                                            new Field("no_article", detailReceptionCB.No_Art),
                                            new Field("qt_liv", detailReceptionCB.QteStock),
                                            new Field("pa", detailReceptionCB.PA),
                                            new Field("pa_hc", detailReceptionCB.PA_HC),
                                            new Field("pa2", detailReceptionCB.PA2),
                                            new Field("pa_hc2", detailReceptionCB.PA_HC2),
                                            new Field("pv", detailReceptionCB.PV),
                                            new Field("pv2", detailReceptionCB.PV2),
                                            new Field("taxe1", detailReceptionCB.Taxe1),
                                            new Field("taxe2", detailReceptionCB.Taxe2));

                                        // These variables are overwritten on every size, so after
                                        // the loop they hold the values of the last size in the
                                        // line.
                                        paHC = detailReceptionCB.PA_HC;
                                        paHT = detailReceptionCB.PA;
                                        pv = detailReceptionCB.PV;

                                        instLigmvt.Instructions.Add(instDetmvt);

                                        // The article's pva becomes the new price. This is the
                                        // same column that the query read as PVA, the current
                                        // price.
                                        InstructionUpdate instUpdatePariteArt = new InstructionUpdate("article",
                                            new Field[] {
                                            new Field("pa", detailReceptionCB.PA),
                                            new Field("pa_hc", detailReceptionCB.PA_HC),
                                            new Field("pva", detailReceptionCB.PV) },
                                            detailReceptionCB.No_Art );
                                        instLigmvt.Instructions.Add(instUpdatePariteArt);
                                    }
                                    // The model-level price update is skipped for lines flagged
                                    // PM; otherwise it uses the purchase and sale prices of the
                                    // last size.
                                    if (!ligneReception.PM)
                                    {
                                        InstMajPrix instMajPrixArt = new InstMajPrix(ligneReception.No_Critmod, enteteReception.No_Magasin, paHC, paHT, pv, DalvaFen.Tarification.Aucune);
                                        instLigmvt.Instructions.Add(instMajPrixArt);
                                    }
                                    oper.Instructions.Add(instLigmvt);
                                }
                                // Flushes the pending lines once the operation holds at least
                                // _LignesBlocInstructions instructions, then starts a new
                                // operation for the next lines.
                                if (oper.Instructions.Count < _LignesBlocInstructions)
                                    continue;
                                oper.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                                oper = new Replication.Operation();
                            }

                            // The voucher and the batch are marked OuiSurServeur in the last
                            // operation, after all line instructions have been sent.
                            InstUpdateNoInterne instEntrMaj = new InstUpdateNoInterne("entmvt",
                                new Field[] { new Field("maj", (int)DalvaFen.OuiNon.OuiSurServeur) }, NoEntete);
                            InstUpdateNoInterne instEntbcbMaj = new InstUpdateNoInterne("entprixbar",
                                new Field[] { new Field("maj", (int)DalvaFen.OuiNon.OuiSurServeur) }, _NoEntPrixBar);
                            oper.Instructions.Add(instEntrMaj);
                            oper.Instructions.Add(instEntbcbMaj);
                            if (oper.Instructions.Count > 0)
                            {
                                oper.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            }
                        }
                    }
                    // Logged once per run, after every store has been handled, and only on the
                    // path where something was modified.
                    _LogWriter.Add(LoadPack.Translate("Mise à jour terminée"), Typeligne.Information);
                }

                // The log is always written, even when no article needed changing; its insert runs
                // as its own operation.
                Replication.Operation logging = new Replication.Operation();
                logging.Instructions.Add(_LogWriter.InstructionsWrite());
                Replication.NoReturns noReturn = logging.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                Replication.NoReturn noReturnLogApp = noReturn.ReturnNoReturn("logapplicatif");
                // The log's error level rides on the logapplicatif return entry, and the whole
                // NoReturns is handed back to the caller.
                noReturnLogApp.Tag = _LogWriter.NiveauErreur;
                return noReturn;
        }

        /// <summary>
        /// Stores the voucher code of each row read in ContextReturnData, so the caller reads the
        /// last code returned.
        /// </summary>
        private void getNoBon_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
            }
        }

        /// <summary>
        /// Builds the insert for a missing article in the given store. The purchase prices are
        /// copied from an existing article with the same model and size, in any store. It returns
        /// null when no such article exists.
        /// </summary>
        private InstructionInsert InstCreateArticle(string no_critmod, string no_magasin, MAJChgPrixBar._lDetailReception detail)
        {
            StringBuilder strSQL = new StringBuilder();
            strSQL.Append("SELECT a.premier_pa, a.pa_hc, a.pa, a.pamp FROM article AS a ");
            strSQL.AppendFormat("WHERE no_critmod = '{0}' AND no_libtaille = '{1}' ", no_critmod, detail.No_Taille);
            // Runs on a connection from the daemon's pool rather than _SqlConnection. The three
            // Execute arguments reach the handler as ContextDatas in this order: model, store,
            // detail.
            SQLDirectReader reader = new SQLDirectReader(_Environment.Daemon.SqlPool, strSQL.ToString());
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(createArt_DatasTraitment);
            reader.Execute(no_critmod, no_magasin, detail);
            return (InstructionInsert)reader.ContextReturnData;
        }

        /// <summary>
        /// Only the first matching row is used. Its premier_pa, pa_hc, pa and pamp become the new
        /// article's values, while model, store and size come from the context.
        /// </summary>
        private void createArt_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            InstructionInsert instInsert = null;
            string no_critmod = Convert.ToString(Reader.ContextDatas[0]);
            string no_magasin = Convert.ToString(Reader.ContextDatas[1]);
            _lDetailReception detCB = (_lDetailReception)Reader.ContextDatas[2];
            if(SqlDataResult.DataReader.Read())
            {
                decimal premiepa = SqlDataResult.DataReader.GetDecimal(0);
                decimal paHC = SqlDataResult.DataReader.GetDecimal(1);
                decimal paHT = SqlDataResult.DataReader.GetDecimal(2);
                decimal paMP = SqlDataResult.DataReader.GetDecimal(3);
                instInsert = new Replication.InstArticle(
                    new Field("no_critmod", no_critmod),
                    new Field("no_magasin", no_magasin),
                    new Field("no_libtaille", detCB.No_Taille),
                    new Field("premier_pa", premiepa),
                    new Field("pa_hc", paHC),
                    new Field("pa", paHT),
                    new Field("pamp", paMP));
                detCB.No_Art = ""; //Pour être sûr qu'il le remplace par le bon No_Interne.
            }
            Reader.ContextReturnData = instInsert;
        }

        /// <summary>
        /// Fills the _EnteteCB template from the header row; if more than one row came back, the
        /// last one overwrites the earlier values.
        /// </summary>
        private void readerEnt_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string libelle = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_libelle"));
                _EnteteCB.Date = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("e_date"));
                _EnteteCB.No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_magasin"));
                // A null collection read from the header falls back to the user's default
                // collection.
                if (SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection")) == null)
                    _EnteteCB.No_Collection = _Environment.UserParams.Comportement.CollectionDefaut;
                else _EnteteCB.No_Collection = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection"));
                _EnteteCB.Libelle = libelle;
                // A non-empty value here sends this batch down the sale path in Run instead of the
                // voucher path.
                _EnteteCB.No_SoldeEntete = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_soldeentete"));
                _EnteteCB.NDemarque = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("e_ndemarque"));

                _LogWriter.Add(LoadPack.StringFormat("Mise à jour du fichier «{0}»...", libelle), Typeligne.Information);
            }
        }

        /// <summary>
        /// Turns each price-code row into a detail and files it under its store in _EntetesCB, then
        /// under its model. When a row has no article in its store, the article is created first
        /// and the detail receives the new internal number.
        /// </summary>
        private void readerCodes_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            _lLigneReception detReception = null;
            string noCritTemp = "";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string noCrit = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_critmod"));
                if (noCrit != noCritTemp)
                    detReception = new _lLigneReception();
                bool err = false;

                // p_code is the barcode held in the batch; c_code is null when the code table has
                // no matching row.
                string code = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_code"));
                string code2 = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code"));
                string no_article = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article"));
                string no_magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mag_no_magasin"));
                string code_magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mag_code_magasin"));
                detReception.PM = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("crit_pm"));

                detReception.No_Critmod = noCrit;

                // Dans le cas d'un magasin manquant, on va quand même aller chercher sans le magasin,
                // pour en créer un nouveau.
                if (no_article == null)
                {
                    // A missing article is only logged at this point; err makes the block below
                    // create it once the detail is built.
                    _LogWriter.Add(LoadPack.StringFormat("Aucun article existant dans le magasin [{0}] pour le code barres «{1}»", code_magasin, code), Typeligne.Warning);
                    err = true;
                }

                // Rows with no resolvable store or an unknown barcode are logged and then dropped;
                // only the final branch stores a detail.
                if (no_magasin == null)
                    _LogWriter.Add(LoadPack.StringFormat("Pas de magasin trouvé pour le code barres «{0}»", code), Typeligne.Warning);
                else if (code2 == null)
                    _LogWriter.Add(LoadPack.StringFormat("Le code barres «{0}» est inexistant dans la base", code), Typeligne.Warning);
                else
                {
                    if (!_EntetesCB.ContainsKey(no_magasin))
                    {
                        // EnteteCB is a struct, so this assignment copies the template's header
                        // fields. Each store then gets its own No_Magasin and a new Lignes
                        // dictionary without affecting _EnteteCB.
                        EnteteCB newEnteteCB = _EnteteCB;
                        newEnteteCB.No_Magasin = no_magasin;
                        newEnteteCB.Lignes = new Dictionary<string, _lLigneReception>();
                        _EntetesCB.Add(no_magasin, newEnteteCB);
                    }
                    // The detail starts with the batch's new price as PV; stock, purchase prices
                    // and the current price PVA come from the joined article.
                    _lDetailReception newDetailReception = new _lDetailReception(no_article, SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pv")));
                    newDetailReception.No_PrixCode = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_no_prixcode"));
                    newDetailReception.No_Taille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_libtaille"));
                    newDetailReception.QteStock = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_stock"));
                    newDetailReception.PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                    newDetailReception.PA_HC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa_hc"));
                    newDetailReception.PVA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pt_pv"));
                    TemplateObjet.API.Parite parite = new TemplateObjet.API.Parite();
                    parite = new TemplateObjet.API.Parite(SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("par1_parite")), SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("par1_flag")),
                        SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("par2_parite")), SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("par2_flag")));
                    // Second-currency values come from the parities found for the batch date,
                    // rounded to the user's decimal size.
                    newDetailReception.PV2 = parite.Monnaie1ToMonnaie2(newDetailReception.PV, _Environment.UserParams.Comportement.TailleDecimal);
                    newDetailReception.PA2 = parite.Monnaie1ToMonnaie2(newDetailReception.PA, _Environment.UserParams.Comportement.TailleDecimal);
                    newDetailReception.PA_HC2 = parite.Monnaie1ToMonnaie2(newDetailReception.PA_HC, _Environment.UserParams.Comportement.TailleDecimal);
                    newDetailReception.Taxe1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1"));
                    newDetailReception.Taxe2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2"));

                    if (err)
                    {
                        // InstCreateArticle resets No_Art to an empty string, and the number
                        // returned by the insert replaces it right after.
                        InstructionInsert inst = InstCreateArticle(noCrit, no_magasin, newDetailReception);
                        _LogWriter.Add(LoadPack.Translate("Création de l'article manquant"));

                        Replication.Operation oper = new Replication.Operation();
                        oper.Instructions.Add(inst);
                        // The pooled connection is always handed back through Delock in the
                        // finally block, even when the operation throws.
                        IDbConnection connection = _Environment.Daemon.SqlPool.GetConnection(_MAJTraitment);
                        try
                        {
                            Replication.NoReturns noReturns = oper.TraitementOperation(_MAJTraitment, _Environment, connection);
                            newDetailReception.No_Art = noReturns.ReturnNo_Interne("article");
                        }
                        finally
                        {
                            _Environment.Daemon.SqlPool.Delock(connection);
                        }
                    }
                    // A model already filed for this store receives the detail in its existing
                    // line. Otherwise the current line object is stored under the model number.
                    if (_EntetesCB[no_magasin].Lignes.ContainsKey(noCrit))
                        _EntetesCB[no_magasin].Lignes[noCrit].Add(newDetailReception);
                    else
                    {
                        detReception.Add(newDetailReception);
                        _EntetesCB[no_magasin].Lignes.Add(noCrit, detReception);
                    }
                }
            }
        }

        /// <summary>
        /// One model line of a store: the PM flag and model number, plus its size details with no
        /// duplicate article number.
        /// </summary>
        private class _lLigneReception
        {
            public bool PM; //Gestion article non prévisionnel.
            public string No_Critmod;
            /// <summary>
            /// Indexes the details of Tailles by article number, so a second detail for the same
            /// article is merged instead of listed twice.
            /// </summary>
            private Dictionary<string, _lDetailReception> _DicTaille = new Dictionary<string, _lDetailReception>();
            public List<_lDetailReception> Tailles = new List<_lDetailReception>();

            /// <summary>
            /// Ajoute ou met à jour un détail
            /// </summary>
            public void Add(_lDetailReception DetailToAdd)
            {
                // A new article is appended to Tailles in arrival order. For an article already
                // present, only PV is taken from the new detail and all other fields of the first
                // one are kept.
                if (!_DicTaille.ContainsKey(DetailToAdd.No_Art))
                {
                    _DicTaille.Add(DetailToAdd.No_Art, DetailToAdd);
                    Tailles.Add(DetailToAdd);
                }
                else
                {
                    _DicTaille[DetailToAdd.No_Art].PV = DetailToAdd.PV;
                }
            }
        }

        /// <summary>
        /// Values for one article within a price change. PV is the new price and PVA the current
        /// one; the fields ending in 2 are in the store's second currency, and Taxe1 and Taxe2 are
        /// multipliers such as 1.2.
        /// </summary>
        private class _lDetailReception
        {
            public string No_Art;
            public string No_Taille;
            public string No_PrixCode;
            public int QteStock = 0;
            public decimal PA = 0;
            public decimal PA_HC = 0;
            public decimal PA2 = 0;
            public decimal PA_HC2 = 0;
            public decimal PV = 0;
            public decimal PV2 = 0;
            public decimal Taxe1 = 0;
            public decimal Taxe2 = 0;
            public decimal PVA = 0;

            /// <summary>
            /// Initialise les caractéristiques nécessaires pour le constructeur du code barres
            /// </summary>
            public _lDetailReception(string No_Art, decimal PV)
            {
                this.No_Art = No_Art;
                this.PV = PV;
            }

            /// <summary>
            /// Merges another detail for the same article by taking its PV; a detail for a
            /// different article raises ArgumentException.
            /// </summary>
            public void Add(_lDetailReception OtherDetail)
            {
                if (No_Art != OtherDetail.No_Art)
                    throw new ArgumentException("void Add(_lDetailReception OtherDetail)");
                PV = OtherDetail.PV;
            }
        }

        /// <summary>
        /// Per-store header data. As a struct it is copied on assignment, while the Lignes
        /// dictionary, keyed by model number, is shared by reference between copies.
        /// </summary>
        private struct EnteteCB
        {
            public DateTime Date;
            public string No_Collection;
            public string No_SoldeEntete;
            public string No_Magasin;
            public string Libelle;
            public int NDemarque;
            public Dictionary<string, _lLigneReception> Lignes;
        }
    }
}
