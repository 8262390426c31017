/*
 * Cancels an order, receipt or transfer line by reversing the quantities still open on each of its
 * details. It then writes the matching purchase-price plans (GenPlan) and average-price updates
 * (InstMajPAMP) through the same Operation. The typed constructor picks the line table and key
 * field. _WriteSql reads all details of the line with one joined query, updates them one by one,
 * then writes the follow-up instructions. The GenPlan writes happen only while the instruction is
 * a Requete. Afterwards it is marked Replicateur, which governs whether a copy is queued as an
 * update.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Annule la ligne d'id <code>No_Ligne</code> dans la table désignée par le type de ligne :
    /// <list type="bullet">
    /// <item>Commande =&gt; <c>ligcde</c></item>
    /// <item>Réception =&gt; <c>ligmvt</c></item>
    /// <item>Transfert =&gt; <c>ligtra</c></item>
    /// </list>
    /// Cette instruction agit au niveau détail, le type de ligne est donc impératif.
    /// </summary>
    public class InstSuppMouvement : InstructionIU, IInstructionCascade
    {
        /// <summary>
        /// Read by _WriteSql: when it is true and the instruction is already a Replicateur on a
        /// daemon with IsTLR set, a copy of this instruction is queued through AddUpdate.
        /// StopCascade clears it and DoCascade reports it.
        /// </summary>
        public bool MAJUpdate = true;
        private string _No_Ligne = null;
        /// <summary>
        /// Id de la ligne à supprimer.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("No_Ligne")]
        public string No_Ligne
        {
            get { return _No_Ligne; }
            set { _No_Ligne = value; }
        }
        private TTypeLigne _TypeLigne = TTypeLigne.Commande;
        /// <summary>
        /// Type de ligne pour la suppression :
        /// <list type="bullet">
        /// <item>Commande</item>
        /// <item>Reception</item>
        /// <item>Transfert</item>
        /// </list>
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("TypeLigne"), System.ComponentModel.DefaultValue(TTypeLigne.Commande)]
        public TTypeLigne TypeLigne
        {
            get { return _TypeLigne; }
            set { _TypeLigne = value; }
        }
        public InstSuppMouvement() { }
        /// <summary>
        /// Supprime "<paramref name="No_Ligne"/>" dans la table de type <paramref name="TypeLigne"/>
        /// </summary>
        /// <param name="TypeLigne">Type de ligne :
        /// <list type="bullet">
        /// <item>Commande</item>
        /// <item>Reception</item>
        /// <item>Transfert</item>
        /// </list>
        /// </param>
        /// <param name="No_Ligne">id de la ligne</param>
        public InstSuppMouvement(TTypeLigne TypeLigne, string No_Ligne)
        {
            // Only this constructor sets _Table and the key field. The parameterless one leaves
            // them untouched.
            this._No_Ligne = No_Ligne;
            this._TypeLigne = TypeLigne;
            // _WriteSql reads the line id back from the field added here through ValeurChamp,
            // using the name that matches the type. A value outside the three cases adds neither a
            // table nor a field.
            switch (TypeLigne)
            {
                case TTypeLigne.Commande:
                    this._Table = "ligcde";
                    this._Fields.Add(new Field("no_ligcde", No_Ligne));
                    break;
                case TTypeLigne.Reception:
                    this._Table = "ligmvt";
                    this._Fields.Add(new Field("no_ligmvt", No_Ligne));
                    break;
                case TTypeLigne.Transfert:
                    this._Table = "ligtra";
                    this._Fields.Add(new Field("no_ligtra", No_Ligne));
                    break;
            }
        }
        protected internal override string _SqlQuery()
        {
            throw (new Exception("The method or operation is not implemented."));
        }

        /// <summary>
        /// Valeur texte protégée pour être placée entre quotes dans une requête.
        /// </summary>
        private static string SqlTexte(object value)
        {
            // A null value gives an empty string, so the query compares against ''. For example,
            // O'Neil becomes O''Neil.
            if (value == null) return "";
            return value.ToString().Replace("'", "''");
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            // Holds the last statement built, so the wrapping exception reports the one that was
            // running when a failure happened.
            string strsql = "";
            System.Data.IDbCommand cmd = null;
            try
            {
                _InitEnvironement(Operation);
                // The trace entry is created first but added to NoReturns only after every step
                // has succeeded.
                NoReturn n = new NoReturn(this, Table);

                // Update le primarykey non renseigné
                _ChangeNumeroKey();

                // A single command is reused for the read and for every later update, which is why
                // each reader is closed before its loop issues updates.
                cmd = this._Operation._SqlConnection.CreateCommand();
                System.Data.IDataReader rdr = null;

                List<object[]> ADetails = new List<object[]>();
                GenPlan MvtCde = null;
                switch (TypeLigne)
                {
                    case TTypeLigne.Commande:
                        string No_Critere = "";
                        string No_Magasin = "";
                        string No_MGC = "";
                        DateTime Dt = DateTime.MinValue;

                        // Returns one row per order detail of the line. Store, collection, model
                        // criterion and date come from the line's single order header, so keeping
                        // the last row's copy loses nothing.
                        strsql = String.Format(@"SELECT d.qt_cde, d.qt_liv, d.qt_ann, d.no_detcde, l.no_critmod, e.no_magasin, e.no_collection, e.date_ent, a.no_libtaille, d.pa FROM detcde AS d LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) LEFT JOIN entcde AS e ON(e.no_entcde = l.no_entcde) LEFT JOIN article AS a ON(a.no_article = d.no_article) WHERE l.no_ligcde = '{0}'", SqlTexte(this._Fields.ValeurChamp("no_ligcde")));
                        cmd.CommandText = strsql;
                        // Recherche des qt_liv et qt_cde pour chaque détail de la ligne
                        try
                        {
                            rdr = cmd.ExecuteReader();
                            while (rdr.Read())
                            {
                                // Row layout: 0 qt_cde, 1 qt_liv, 2 qt_ann, 3 no_detcde, 4
                                // no_libtaille, 5 pa.
                                object[] row = new object[] { rdr.GetInt32(0), rdr.GetInt32(1), rdr.GetInt32(2),
                                                              rdr.GetString(3), rdr.GetString(8), rdr.GetDecimal(9)};
                                ADetails.Add(row);
                                No_Critere = rdr.GetString(4);
                                No_Magasin = rdr.GetString(5);
                                No_MGC = rdr.GetString(6);
                                Dt = rdr.GetDateTime(7);
                            }
                        }
                        finally
                        {
                            if (rdr != null) rdr.Close();
                            rdr = null;
                        }
                        #region Traitement pour l'évolution des PA de commande
                        // Operation Commande
                        if (ADetails.Count != 0)
                        {
                            MvtCde = new GenPlan(new Field[] { 
                                new Field("no_magasin", No_Magasin),
                                new Field("no_critmod", No_Critere),
                                new Field("no_collection", No_MGC),
                                new Field("date", Dt) }, new System.Collections.Generic.List<InstPlantAchat.NiveauTaille>(), InstPlantAchat.TypeMouvement.Cde);
                        }
                        #endregion

                        foreach (object[] row in ADetails)
                        {
                            // qt_cde - qt_liv - qt_ann
                            int Qte = (int)row[0] - (int)row[1] - (int)row[2];
                            if (Qte != 0)
                            {
                                #region Evolution des PA de commande
                                InstPlantAchat.NiveauTaille Taille = new InstPlantAchat.NiveauTaille();
                                Taille.No_LibTaille = (string)row[4];
                                Taille.Qte = -Qte;
                                Taille.PA = -Qte* (decimal)row[5];
                                MvtCde.NTailles.Add(Taille);
                                #endregion
                            }
                            // qt_ann augmenté de Qte
                            if (Qte > 0)
                            {
                                // Either branch leaves qt_ann equal to qt_cde - qt_liv. For
                                // example, 10 - 3 = 7 = 2 + 5. A negative Qte, where more was
                                // delivered or cancelled than ordered, lowers qt_ann by its
                                // absolute value to reach the same result.
                                strsql = String.Format("UPDATE detcde SET qt_ann = qt_ann + '{0}' WHERE no_detcde = '{1}'", Qte, SqlTexte((string)row[3]));
                            }
                            // qt_ann diminué de |Qte|
                            else if (Qte < 0)
                            {
                                strsql = String.Format("UPDATE detcde SET qt_ann = qt_ann - '{0}' WHERE no_detcde = '{1}'", Math.Abs(Qte), SqlTexte((string)row[3]));
                            }
                            else continue;
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }
                        // Operations sur Pamp, Pmp et Niveaux
                        if (MvtCde != null && this.TypeInstruction == DalvaFen.TypeInstruction.Requete) MvtCde._WriteSql(Operation, Version, NoReturns);
                        break;
                    case TTypeLigne.Reception:
                        No_Critere = "";
                        No_Magasin = "";
                        No_MGC = "";
                        Dt = DateTime.MinValue;
                        string No_Magasin_Cde = "";
                        string No_MGC_Cde = "";
                        DateTime Date_Cde = DateTime.MinValue;
                        // Overwritten by each row's e.flag_type. Without rows it keeps this cast
                        // value, but then no plan exists to be written.
                        DalvaFen.TypeMvt IdTypeMvt = (DalvaFen.TypeMvt)255;
                        // Returns one row per receipt detail. The LEFT JOIN to order details keeps
                        // only those of the same size (ad.no_libtaille = a.no_libtaille), or a
                        // single unmatched row when the line has no order.
                        strsql = String.Format(@"SELECT d.qt_liv, d.qt_lcde, d.no_detmvt, dc.qt_liv, dc.no_detcde, d.pa, a.no_critmod, e.no_magasin, c.pm, l.no_ligcde, a.no_libtaille, e.no_collection, e.date_ent, ec.no_magasin, ec.date_ent, ec.no_collection, dc.pa, e.flag_type  FROM detmvt AS d LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) LEFT JOIN detcde AS dc ON(dc.no_ligcde = l.no_ligcde) LEFT JOIN ligcde AS lc ON(lc.no_ligcde = dc.no_ligcde) LEFT JOIN entcde AS ec ON(ec.no_entcde = lc.no_entcde) LEFT JOIN article AS a ON(a.no_article = d.no_article) LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) LEFT JOIN article AS ad ON(ad.no_article = dc.no_article) WHERE d.no_ligmvt = '{0}' AND (ad.no_article IS null OR ad.no_libtaille = a.no_libtaille)", SqlTexte(this._Fields.ValeurChamp("no_ligmvt")));
                        cmd.CommandText = strsql;
                        // Recherche des qt_liv et qt_cde pour chaque détail de la ligne
                        try
                        {
                            rdr = cmd.ExecuteReader();
                            while (rdr.Read())
                            {
                                // Row layout: 0 receipt qt_liv, 1 qt_lcde, 2 no_detmvt, 3 order
                                // detail qt_liv, 4 no_detcde, 5 receipt pa, 6 no_libtaille, 7
                                // order pa, 8 pm flag, 9 no_ligcde or "".
                                object[] row = new object[] { rdr.GetInt32(0), rdr.GetInt32(1), rdr.GetString(2), null, null,
                                                              rdr.GetDecimal(5), rdr.GetString(10), null, rdr.GetBoolean(8), rdr.IsDBNull(9) ? "" : rdr.GetString(9)
                                                            };
                                // Without a linked order detail, slots 3, 4 and 7 stay null, and
                                // the order header variables keep whatever an earlier row set.
                                if (rdr.IsDBNull(4))
                                {
                                    row[3] = null;
                                    row[4] = null;
                                    row[7] = null;
                                }
                                else
                                {
                                    row[3] = rdr.GetInt32(3);
                                    row[4] = rdr.GetString(4);
                                    No_Magasin_Cde = rdr.GetString(13);
                                    Date_Cde = rdr.GetDateTime(14);
                                    No_MGC_Cde = rdr.GetString(15);
                                    row[7] = rdr.GetDecimal(16);
                                }
                                ADetails.Add(row);
                                No_Critere = rdr.GetString(6);
                                No_Magasin = rdr.GetString(7);
                                No_MGC = rdr.GetString(11);
                                Dt = rdr.GetDateTime(12);
                                IdTypeMvt = (DalvaFen.TypeMvt)rdr.GetInt32(17);
                            }
                        }
                        finally
                        {
                            if (rdr != null) rdr.Close();
                            rdr = null;
                        }
                        #region Traitement pour l'évolution des PA de mouvement
                        GenPlan OperationMvt = null;
                        GenPlan OperationCde = null;
                        // Opération Mouvement
                        if (ADetails.Count != 0)
                        {
                            OperationMvt = new GenPlan(new Field[] { 
                                            new Field("no_magasin", No_Magasin),
                                            new Field("no_critmod", No_Critere),
                                            new Field("no_collection", No_MGC),
                                            new Field("date", Dt) }, new System.Collections.Generic.List<InstPlantAchat.NiveauTaille>(), InstPlantAchat.TypeMouvement.Mvt);
                            // No_MGC_Cde is set only by rows that have a linked order detail, so
                            // the order-side plan exists only when the receipt is tied to an
                            // order.
                            if (No_MGC_Cde != "")
                            {
                                OperationCde = new GenPlan(new Field[] { 
                                                new Field("no_magasin", No_Magasin_Cde),
                                                new Field("no_critmod", No_Critere),
                                                new Field("no_collection", No_MGC_Cde),
                                                new Field("date", Date_Cde) }, new System.Collections.Generic.List<InstPlantAchat.NiveauTaille>(), InstPlantAchat.TypeMouvement.Cde);
                            }
                        }
                        #endregion
                        int TotalQT_Liv = 0;
                        decimal PRMP_PA = 0;
                        bool isPMP = false;
                        int NbR = 0;
                        string No_LigCde_Comp = "";
                        foreach (object[] row in ADetails)
                        {
                            // Every row comes from the same receipt line and so the same
                            // l.no_ligcde. The last value is the order line used for qtreel_liv
                            // after the loop.
                            No_LigCde_Comp = (string)row[9];
                            // On remet toutes les quantités  livrés à 0

                            strsql = String.Format("UPDATE detmvt SET qt_liv = 0, qt_lcde = 0 WHERE no_detmvt = '{0}'", SqlTexte((string)row[2]));
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();

                            // Totals the received quantities for the single average-price update
                            // used when pm is false.
                            TotalQT_Liv += (int)row[0];
                            if ((int)row[0] != 0)
                            {
                                #region Evolution des PA de mouvement
                                InstPlantAchat.NiveauTaille Taille = new InstPlantAchat.NiveauTaille();
                                Taille.No_LibTaille = (string)row[6];
                                // Removes the receipt: for example, qt_liv 4 at pa 12.5 adds
                                // quantity -4 and value -50 to the movement plan.
                                Taille.Qte = -(int)row[0];
                                Taille.PA = Taille.Qte * (decimal)row[5];
                                OperationMvt.NTailles.Add(Taille);
                                #endregion
                            }
                            // Traitement des commandes associées
                            int qt_lcde_livr = (int)row[1];
                            // Only detail rows that took quantity from an order detail give
                            // quantity back to it.
                            if (qt_lcde_livr > 0 && row[4] != null)
                            {
                                int temp_qt_liv_cde = (int)row[3];
                                // qt_lcde à l'origine
                                if (temp_qt_liv_cde - qt_lcde_livr < 0)
                                {
                                    qt_lcde_livr = temp_qt_liv_cde;
                                }
                                // qt_liv = qt_liv(ligcde) - qt_liv_livr(detmvt))
                                strsql = String.Format("UPDATE detcde SET qt_liv = qt_liv - '{1}' WHERE no_detcde = '{0}'", SqlTexte((string)row[4]), qt_lcde_livr);
                                cmd.CommandText = strsql;
                                cmd.ExecuteNonQuery();
                                // Totals the quantity returned to the order, which lowers
                                // ligcde.qtreel_liv once after the loop.
                                NbR += qt_lcde_livr;
                                #region Evolution des PA de commande
                                InstPlantAchat.NiveauTaille Taille = new InstPlantAchat.NiveauTaille();
                                Taille.No_LibTaille = (string)row[6];
                                // The order plan receives the returned quantity as a positive
                                // amount, valued at the order detail's pa.
                                Taille.Qte = qt_lcde_livr;
                                Taille.PA = Taille.Qte * (decimal)row[7];
                                OperationCde.NTailles.Add(Taille);
                                #endregion
                            }

                            // Both values are overwritten on every row. After the loop they hold
                            // the last row's pa and pm flag, which decide the aggregate update
                            // below.
                            PRMP_PA = (decimal)row[5];
                            isPMP = (bool)row[8];
                            // With pm set, each detail gets its own average-price update at its
                            // own pa. Otherwise the quantities wait for the single update after
                            // the loop.
                            if (isPMP)
                            {
                                #region Mise à jour du Pamp/Pmp
                                if((int)row[0] != 0){
                                    InstMajPAMP Op = new InstMajPAMP(No_Critere, No_Magasin, PRMP_PA, -(int)row[0]);
                                    Op._WriteSql(Operation, Version, NoReturns);
                                }
                                #endregion
                            }
                        }
                        // Mise à jour des quantités reçues associées à la commande
                        if (NbR != 0 && No_LigCde_Comp != "")
                        {
                            // qtreel_liv = qtreel_liv - NbR
                            strsql = String.Format("UPDATE ligcde SET qtreel_liv = qtreel_liv - '{1}' WHERE no_ligcde = '{0}'", SqlTexte(No_LigCde_Comp), NbR);
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }
                        // Worked example: two rows with qt_liv 4 and 6 and pm false give one
                        // InstMajPAMP for -10 at the last row's pa.
                        if (!isPMP && TotalQT_Liv != 0)
                        {
                            #region Mise à jour du Pamp/Pmp
                            InstMajPAMP Op = new InstMajPAMP(No_Critere, No_Magasin, PRMP_PA, -TotalQT_Liv);
                            Op._WriteSql(Operation, Version, NoReturns);
                            #endregion
                        }
                        #region Operations sur Pamp, Pmp et Niveaux
                        // Both plans require a Requete instruction and a header flag type that
                        // InstPlantAchat.GetTypeMvt accepts.
                        if (OperationMvt != null && InstPlantAchat.GetTypeMvt(IdTypeMvt) && this.TypeInstruction == DalvaFen.TypeInstruction.Requete) OperationMvt._WriteSql(Operation, Version, NoReturns);
                        if (OperationCde != null && InstPlantAchat.GetTypeMvt(IdTypeMvt) && this.TypeInstruction == DalvaFen.TypeInstruction.Requete) OperationCde._WriteSql(Operation, Version, NoReturns);
                        #endregion
                        break;
                    case TTypeLigne.Transfert:
                        No_Critere = "";
                        string NoMag_D = "";
                        string No_Mag_A = "";
                        No_MGC = "";
                        Dt = DateTime.MinValue;
                        // d.pac is selected twice, at columns 4 and 9. The source store comes from
                        // the article a (no_articlec) and the destination store from ad
                        // (no_articled).
                        strsql = String.Format(@"SELECT d.qt_t, d.qt_d, d.qt_a, d.no_dettra, d.pac, a.no_critmod, a.no_magasin, c.pm, ad.no_magasin, d.pac, e.no_collection, e.date_ent, a.no_libtaille FROM dettra AS d LEFT JOIN article AS a ON(a.no_article = d.no_articlec) LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) LEFT JOIN article AS ad ON(ad.no_article = d.no_articled) WHERE d.no_ligtra = '{0}'", SqlTexte(this._Fields.ValeurChamp("no_ligtra")));
                        cmd.CommandText = strsql;
                        // Recherche des qt_d et qt_a pour chaque détail de la ligne
                        try
                        {
                            rdr = cmd.ExecuteReader();
                            while (rdr.Read())
                            {
                                // Row layout: 0 qt_t, 1 qt_d, 2 qt_a, 3 no_dettra, 4 pac, 5 pac, 6
                                // no_libtaille, 7 pm flag.
                                object[] row = new object[] { rdr.GetInt32(0), rdr.GetInt32(1), rdr.GetInt32(2), rdr.GetString(3), rdr.GetDecimal(4),
                                                              rdr.GetDecimal(9), rdr.GetString(12),  rdr.GetBoolean(7)};
                                ADetails.Add(row);
                                No_Critere = rdr.GetString(5);
                                NoMag_D = rdr.GetString(6);
                                No_Mag_A = rdr.GetString(8);
                                No_MGC = rdr.GetString(10);
                                Dt = rdr.GetDateTime(11);
                            }
                        }
                        finally
                        {
                            if (rdr != null) rdr.Close();
                            rdr = null;
                        }
                        #region Traitement pour l'évolution des PA de mouvement
                        GenPlan MvtTraD = null;
                        GenPlan MvtTraA = null;
                        // MvtTraD and MvtTraA are created together, so when one exists the other
                        // does too.
                        if (ADetails.Count != 0)
                        {
                            MvtTraD = new GenPlan(new Field[] { 
                                new Field("no_magasin", NoMag_D),
                                new Field("no_critmod", No_Critere),
                                new Field("no_collection", No_MGC),
                                new Field("date", Dt) }, new System.Collections.Generic.List<InstPlantAchat.NiveauTaille>(), InstPlantAchat.TypeMouvement.Tra);
                            MvtTraA = new GenPlan(new Field[] { 
                                new Field("no_magasin", No_Mag_A),
                                new Field("no_critmod", No_Critere),
                                new Field("no_collection", No_MGC),
                                new Field("date", Dt) }, new System.Collections.Generic.List<InstPlantAchat.NiveauTaille>(), InstPlantAchat.TypeMouvement.Tra);
                        }
                        #endregion
                        TotalQT_Liv = 0;
                        PRMP_PA = 0;
                        isPMP = false;
                        foreach (object[] row in ADetails)
                        {
                            // The local qt_d holds column qt_t, and the local qt_a holds qt_d
                            // minus qt_a, the amount not yet arrived.
                            int qt_d = (int)row[0];
                            int qt_a = (int)row[1] - (int)row[2];
                            // Details with nothing outstanding are skipped entirely. They add no
                            // plan entry, no update and no average-price change.
                            if (qt_a == 0){ continue; }
                            PRMP_PA = (decimal)row[4];
                            isPMP = (bool)row[7];
                            #region Evolution des PA de mouvement
                            InstPlantAchat.NiveauTaille Taille = new InstPlantAchat.NiveauTaille();
                            Taille.No_LibTaille = (string)row[6];
                            // The source store loses qt_t and the destination store gains qt_t,
                            // both valued at pac.
                            Taille.Qte = -qt_d;
                            Taille.PA = -qt_d * (decimal)row[4];
                            MvtTraD.NTailles.Add(Taille);

                            InstPlantAchat.NiveauTaille Taille1 = new InstPlantAchat.NiveauTaille();
                            Taille1.No_LibTaille = (string)row[6];
                            Taille1.Qte = qt_d;
                            Taille1.PA = qt_d * (decimal)row[5];
                            MvtTraA.NTailles.Add(Taille1);
                            #endregion
                            TotalQT_Liv += qt_d;
                            // On remet toutes les quantités à 0
                            strsql = String.Format("UPDATE dettra SET qt_a = qt_a + '{0}', qt_t = 0 WHERE no_dettra = '{1}'", qt_a, SqlTexte((string)row[3]));
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                            #region Mise à jour du Pamp/Pmp
                            // With pm set, each detail updates the source store's average price
                            // separately. Otherwise the sum is applied once after the loop, using
                            // the last processed detail's pac and flag.
                            if (isPMP && (int)row[0] != 0)
                            {
                                InstMajPAMP Op = new InstMajPAMP(No_Critere, NoMag_D, PRMP_PA, -(int)row[0]);
                                Op._WriteSql(Operation, Version, NoReturns);
                            }
                            #endregion
                        }
                        #region Mise à jour du Pamp/Pmp
                        if (!isPMP && TotalQT_Liv != 0)
                        {
                            InstMajPAMP Op = new InstMajPAMP(No_Critere, NoMag_D, PRMP_PA, -TotalQT_Liv);
                            Op._WriteSql(Operation, Version, NoReturns);
                        }
                        #endregion
                        #region MvtTransfert
                        // MvtTraA is not checked, because it is created with MvtTraD.
                        if (MvtTraD != null && this.TypeInstruction == DalvaFen.TypeInstruction.Requete)
                        {
                            MvtTraD._WriteSql(Operation, Version, NoReturns);
                            MvtTraA._WriteSql(Operation, Version, NoReturns);
                        }
                        #endregion
                        break;
                    default: break;
                }
                // The check runs before TypeInstruction is reset below, so the copy is queued only
                // when the instruction was already a Replicateur on entry, for example after
                // SetReplicateurInstruction.
                if (this.TypeInstruction == DalvaFen.TypeInstruction.Replicateur && this._Operation._Environment.Daemon.IsTLR && this.MAJUpdate)
                {
                    InstSuppMouvement IUpdate = new InstSuppMouvement(this.TypeLigne, this._No_Ligne);
                    this.AddUpdate(IUpdate);
                }
                // After one write the instruction counts as Replicateur, so a second _WriteSql on
                // it skips the GenPlan writes.
                this.TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
                NoReturns.Add(n);
            }
            catch (Exception ex)
            {
                // Any failure, SQL or otherwise, is rethrown with the last statement built, and n
                // is not added.
                throw new logger.UEG_Exception(ex, logger.Error.UEG_DivG_ErreurSql, new object[] { strsql });
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }
        /// <summary>
        /// Type de la table utilisée pour la suppression, Commande => Ligne de commande, Reception => Ligne de mouvement, Transfert => Ligne de transfert
        /// </summary>
        public enum TTypeLigne
        {
            Commande,
            Reception,
            Transfert
        }
        /// <summary>
        /// Stop la cascade de suppression !
        /// </summary>
        public void StopCascade()
        {
            this.MAJUpdate = false;
        }
        public bool DoCascade()
        {
            return this.MAJUpdate;
        }

        /// <summary>
        /// Makes the next _WriteSql skip the GenPlan writes and allows the cascade copy to be
        /// queued.
        /// </summary>
        public void SetReplicateurInstruction()
        {
            this.TypeInstruction = DalvaFen.TypeInstruction.Replicateur;
        }

        public Instruction GetInstruction()
        {
            return this;
        }
    }
}
