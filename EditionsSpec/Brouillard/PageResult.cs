/*
 * Builds the report lines for one page of a day's sales summary: item detail lines first, then
 * cash-register totals, then per-seller lines, then optional accounting lines. PageResult gathers
 * the data as sellers and details are added, and Linearize turns it into DataSetLine rows. The
 * register totals come from the ZCaisse found on the BrouillardDataSet under this page's Key.
 * Seller rows are DataLine_Vendeur objects; the first one is a running TOTAL row that
 * AddDetailsVendeur keeps up to date and that every seller's percentage is measured against.
 */
namespace EditionsSpec.Brouillard {
    using System;
    using System.Collections.Generic;
    using VReport;
    using VReport.ReportDatas;
    using static RepGestionBase.Utilitaire.TacheCron.CronArgsBrouillard;
    using System.Globalization;
    using TemplateObjet.API;
    using DalvaFen;
    using LoadResources;
    
    /// <summary>
    /// Contient les résultat d'une journée (ventes au brouillard par exemple)
    ///  - DetailsBrouillard : liste des articles vendus qui vont apparaitre dans le brouillard
    ///  - DetailsVendeurs : liste des vendeur avec leurs ventes (CA, nb de pièces, ...)
    ///  - DetailsComptables : Liste des codes comptables utilisé dans la journée (ces footer apprais dans le document)
    ///  - Z : données extraites de l'EVT de caisse (la journée correspondante)
    ///  
    /// </summary>
    class PageResult {
        /// <summary>
        /// Identifies this page; it is stamped on every emitted line and used to look up this day's
        /// entry in Z.Details.
        /// </summary>
        public readonly DateMagCaisseIndex Key;
        public List<DataLine_Vendeur> DetailsVendeurs = new List<DataLine_Vendeur>();
        /// <summary>
        /// The string key only prevents duplicates; Linearize re-sorts the values with
        /// DataLine_Detail.Compare, so output order does not follow key order.
        /// </summary>
        public SortedList<string, DataLine_Detail> DetailsBrouillard = new SortedList<string, DataLine_Detail>();
        /// <summary>
        /// Written out only when Linearize is called with addComptable and the report has the
        /// Comptable option set.
        /// </summary>
        public DetailsComptables DocumentComptable = new DetailsComptables();

        /// <summary>
        /// Seeds DetailsVendeurs with the total row at index 0 before any seller is added;
        /// AddDetailsVendeur and CANetPerc both rely on that slot being the total.
        /// </summary>
        public PageResult(CultureInfo Culture, DateMagCaisseIndex Index) {
            Key = Index;

            // The total row gets this page as its parent, so its CANetPerc divides its own CANet
            // by itself (1 when non-zero).
            DetailsVendeurs.Add(new DataLine_Vendeur(this));
            DetailsVendeurs[0].Vendeur = LoadPack.Translate(Culture, "TOTAL");
        }

        /// <summary>
        /// Appends a seller row and adds its counters into the total row at index 0; a row added
        /// twice is counted twice. The Vendeur name is not summed, so the total keeps its
        /// translated label.
        /// </summary>
        public void AddDetailsVendeur(DataLine_Vendeur vendeur_line) {
            DetailsVendeurs.Add(vendeur_line);
            DataLine_Vendeur tot = DetailsVendeurs[0];
            tot.NbTickets    += vendeur_line.NbTickets;
            tot.Qte_Retour   += vendeur_line.Qte_Retour;
            tot.Qte_Vendues  += vendeur_line.Qte_Vendues;
            tot.Remises      += vendeur_line.Remises;
            tot.Soldes       += vendeur_line.Soldes;
            tot.CATheorique  += vendeur_line.CATheorique;
        }

        /// <summary>
        /// Builds a 6-column summary row. The first column is always 2, where seller rows write 0.
        /// Columns are then title, C, D, symbol, amount, so the symbol comes after C and D even
        /// though the parameters list it before them.
        /// </summary>
        private DataSetLine AddTotalLine(DataSet Set, DateMagCaisseIndex Key, string Titre, string Symb, decimal C, decimal D, decimal Montant) {
            var Line = new DataSetLine(Set, null, 0, 0, Key, 6);
            int X = 0;
            Line.ColumnsDatas[X++] = 2;
            Line.ColumnsDatas[X++] = Titre;
            Line.ColumnsDatas[X++] = C;
            Line.ColumnsDatas[X++] = D;
            Line.ColumnsDatas[X++] = Symb;
            Line.ColumnsDatas[X++] = Montant;
            return Line;
        }

        /// <summary>
        /// Builds one numbered line for a card, check or deferred-check deposit. The amount always
        /// goes in the last column and C and D stay zero. A date equal to DateTime.MinValue means
        /// no date, and then the date part is left out of the label.
        /// </summary>
        private DataSetLine WriteCarte(DataSet Set, DateMagCaisseIndex Key, int Cpt, DateTime DataARemettre, decimal Devise, string Symbole, decimal Montant, int CurrencyDecimalDigits) {
            // Devise 0 means a deposit in the main currency, so the label is just the counter,
            // e.g. "3" or "3 " followed by the short date.
            if (Devise == 0) {
                if (DataARemettre != DateTime.MinValue) {
                    return AddTotalLine(Set, Key, Cpt.ToString() + String.Format(" {0:d}", DataARemettre), "", 0, 0, Montant);
                } else {
                    return AddTotalLine(Set, Key, Cpt.ToString(), "", 0, 0, Montant);
                }
            }
            else {
                // Clone gives a writable copy, so the symbol, separator and decimal changes do not
                // touch the shared current culture. Example: Devise 1234.5 with 2 digits formats
                // as 1234.50 plus the trimmed symbol, placed as the culture's currency pattern
                // says, with no thousands separator.
                NumberFormatInfo format = (NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
                format.CurrencySymbol = Symbole.Trim();
                format.CurrencyGroupSeparator = "";
                format.CurrencyDecimalDigits = CurrencyDecimalDigits;
                if (DataARemettre != DateTime.MinValue) {
                    // Format indexes put the date ({2}) before the currency amount ({1}), giving
                    // "counter date amount".
                    return AddTotalLine(Set, Key, String.Format("{0} {2} {1}", Cpt, String.Format(format, "{0:c}", Devise), String.Format("{0:d}", DataARemettre)), "", 0, 0, Montant);
                } else {
                    return AddTotalLine(Set, Key, String.Format("{0} {1}", Cpt.ToString(), String.Format(format, "{0:c}", Devise)), "", 0, 0, Montant);
                }
            }
        }

        /// <summary>
        /// Writes the accounting lines. The first pass sums In + Out over entries flagged
        /// CAPourRepartition into positive turnover and negative credits, and this total is the
        /// base that each Linearize call receives.
        /// </summary>
        public void LinearizeDetailComptable(DataSet Set, List<DataSetLine> Lines, DetailsComptables Details) {
            decimal TotalCA = 0;
            decimal TotalAv = 0;
            List<Detail_Comptable> ListD = new List<Detail_Comptable>();
            foreach (Detail_Comptable Detail in Details) {
                Detail_Comptable D = Detail;
                ListD.Add(D);
                if (D.CAPourRepartition) {
                    decimal DC = D.In + D.Out;
                    // Zero and negative sums both go to TotalAv. Example: sums 100, 50 and -30
                    // give TotalCA 150 and TotalAv -30, which becomes 30 below, so TotalCABrut is
                    // 180.
                    if (DC > 0) TotalCA += DC;
                    else TotalAv += DC;
                }
            }
            TotalAv = Math.Abs(TotalAv);
            decimal TotalCABrut = TotalAv + TotalCA;
            // Sorting decides where the aggregated line lands, since it is written just before the
            // first entry without CAPourRepartition.
            ListD.Sort(Detail_Comptable.Compare);

            // Accumulator entry with code "-2" that collects every CAPourRepartition entry met
            // before the first one without the flag. It is written once, either ahead of that
            // entry or after the loop if no such entry comes. Setting it to null marks it as
            // already written.
            Detail_Comptable Avant = new Detail_Comptable("-2", true, ComportementReglement.ReventeANPourRenverse);
            foreach (Detail_Comptable Detail in ListD) {
                Detail_Comptable D = Detail;
                if (!D.CAPourRepartition) {
                    // On ecrit ce qui est ajouté !
                    if (Avant != null) {
                        Avant.Linearize(Set, Key, Lines, TotalCABrut);
                        Avant = null;
                    }
                }
                else
                    Avant.Add(D);
                // Every entry with a non-zero quantity also gets its own line, after any
                // aggregated line written at this step.
                if (D.Qte != 0)
                    D.Linearize(Set, Key, Lines, TotalCABrut);
            }
            if (Avant != null)
                Avant.Linearize(Set, Key, Lines, TotalCABrut);
        }

        /// <summary>
        /// Emits all lines for the page in a fixed order. The register block appears only when the
        /// data set has a ZCaisse with an entry for Key. Seller rows appear only when at least one
        /// real seller was added. Accounting lines appear only if requested and enabled.
        /// </summary>
        public void Linearize(DataSet Set, List<DataSetLine> Lines, bool RbRemise, bool addComptable) {
            // Le Detail Brouillard doit être en premier pour remplir ZCaisse
            List<DataLine_Detail> SortList = new List<DataLine_Detail>();
            // Copied into a list because the detail lines must be output in
            // DataLine_Detail.Compare order, not in SortedList key order.
            SortList.AddRange(DetailsBrouillard.Values);
            SortList.Sort(DataLine_Detail.Compare);
            foreach (DataLine_Detail DL in SortList)
                DL.Linearize(Set, Key, Lines, RbRemise);

            // Enrichissment via EVT de Caisse
            ZCaisse Z = ((BrouillardDataSet)Set).Z;
            // Without a ZCaisse, or without an entry for this Key, the page carries only details,
            // sellers and accounting lines.
            if (Z != null) {
                // On cherche le FondCaisse du Jour
                ZCaisse.PageResult P = null;
                if (Z.Details.ContainsKey(Key)) {
                    P = Z.Details[Key];
                    // A non-empty Controle on an unfinished day is shown as an error line; a
                    // finished day shows only the "day ended" line, whatever Controle holds.
                    if (P.Controle != "" && !P.FinDeJournee)
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Erreur sur la journée de ventes"), "", 0, 0, 0));
                    if (P.FinDeJournee)
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Journée terminée"), "", 0, 0, 0));

                    // 2eme partie
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "VENTES Article/Acces"), "", 0, 0, P.TotalVtes));
                    // Each defective return puts its code in the symbol column and its count,
                    // negated, in column C.
                    foreach (ZCaisse.PageResult.Defectueux def in P.ListDefectueux) {
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Retour défectueux"), def.Code, -def.Nombre, 0, def.Amount));
                    }
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Totaux des retours"), "", 0, 0, P.TotalRetours));

                    // Lines titled "-" and "--" act as separator rows with a zero amount, except
                    // where an amount is passed explicitly.
                    Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
                    // Turnover incl. tax is sales plus returns, so TotalRetours is added as is.
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "TOTAL C.A. T.T.C"), "=", 0, 0, P.TotalVtes + P.TotalRetours));
        
                    Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                    decimal SommeEspece = 0;
                    // First pass: payments flagged neither Devise nor SDMonnaies. Their Montant
                    // total is the "TOTAL Caisse" line.
                    foreach (ZCaisse.InfoReglement IR in P.Reglements.Values) {
                        ZCaisse.InfoReglement R = IR;
                        if ((R.Flag & (ComportementReglement.Devise | ComportementReglement.SDMonnaies)) == 0) {
                            Lines.Add(AddTotalLine(Set, Key, String.Format(R.Libelle.Style(), R.NomMonnaie2), "", R.EnPlus, R.EnMoins, R.Montant));
                            SommeEspece += R.Montant;
                        }
                    }
                    Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "TOTAL Caisse"), "=", 0, 0, SommeEspece));
                    // Second pass adds the Devise or SDMonnaies payments to the same SommeEspece,
                    // so the next turnover line is the sum of all payments.
                    foreach (ZCaisse.InfoReglement IR in P.Reglements.Values) {
                        ZCaisse.InfoReglement R = IR;
                        if ((R.Flag & (ComportementReglement.Devise | ComportementReglement.SDMonnaies)) != 0) {
                            Lines.Add(AddTotalLine(Set, Key, String.Format(R.Libelle.Style(), R.NomMonnaie2), "", R.EnPlus, R.EnMoins, R.Montant));
                            SommeEspece += R.Montant;
                        }
                    }
                    Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "TOTAL C.A. T.T.C"), "=", 0, 0, SommeEspece));
                    // The cash-drawer reconciliation only runs for a page with exactly one store.
                    // Example: fund 150, costs 20 and cash sales 300 give 430; a bank deposit of
                    // 400 leaves a new fund of 30.
                    if (P.Magasins.Count == 1) {
                        Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Fond de caisse"), "", 0, 0, P.fontCaisse));
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Frais de caisse"), "-", 0, 0, P.totalFraisDeCaisse));
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "C.A. Especes"), "+", 0, 0, P.totalEspece));
                        Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Total Espèces"), "", 0, 0, P.fontCaisse - P.totalFraisDeCaisse + P.totalEspece));

                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Remise en Banque(ES)"), "-", 0, 0, P.remiseBanque));
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Nouveau Fonds"), "", 0, 0, P.fontCaisse - P.totalFraisDeCaisse + P.totalEspece - P.remiseBanque));
                        ZCaisse.InfoMagasin[] magasins = new ZCaisse.InfoMagasin[1];
                        // Copying the single store into a one-slot array gives indexed access to
                        // it through magasins[0].
                        P.Magasins.Values.CopyTo(magasins, 0);

                        // With more than one cash-management entry, the other currencies get their
                        // own drawer blocks.
                        if (P.ListeGestionCaisse.Count > 1) {
                            Dictionary<string, decimal> modesReglDFCaisse = new Dictionary<string, decimal>();

                            foreach (ZCaisse.InfoReglement IR in P.Reglements.Values) {
                                ZCaisse.InfoReglement R = IR;
                                // Keeps Devise payments in the store's No_Double_Monnaie currency,
                                // and SDMonnaies payments without the Devise flag. Their Devise
                                // amounts are summed per No_Monnaies, and duplicate keys add up.
                                if (((R.Flag & ComportementReglement.Devise) != 0 && R.No_Monnaies == magasins[0].No_Double_Monnaie) || ((R.Flag & (ComportementReglement.SDMonnaies | ComportementReglement.Devise)) == (ComportementReglement.SDMonnaies))) {
                                    if (!modesReglDFCaisse.ContainsKey(R.No_Monnaies)) {
                                        modesReglDFCaisse.Add(R.No_Monnaies, R.Devise);
                                    }
                                    else
                                        modesReglDFCaisse[R.No_Monnaies] += R.Devise;
                                }
                            }
                            foreach (ZCaisse.InfoGestionCaisse GC in P.ListeGestionCaisse.Values) {
                                // The store's main currency was already reconciled above, so only
                                // the other currencies get a block. A currency with no matching
                                // payment shows a C.A. of 0.
                                if (GC.No_Monnaies != magasins[0].No_Monnaies) {
                                    Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                                    decimal DevisesTotal = 0;
                                    if (modesReglDFCaisse.ContainsKey(GC.No_Monnaies))
                                        DevisesTotal += modesReglDFCaisse[GC.No_Monnaies];
                                    Lines.Add(AddTotalLine(Set, Key, LoadPack.StringLangFormat(Z.RenderCulture, "Autres Monnaies : {0}", GC.Monnaies.Style()), "", 0, 0, 0));
                                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Fond de caisse"), "", 0, 0, GC.FondCaisse));
                                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "C.A."), "+", 0, 0, DevisesTotal));
                                    Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
                                    Lines.Add(AddTotalLine(Set, Key, LoadPack.StringLangFormat(Z.RenderCulture, "Total {0}", GC.Monnaies.Style()), "", 0, 0, DevisesTotal + GC.FondCaisse));
                                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Remise en Banque"), "-", 0, 0, GC.RemiseBanque));
                                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Nouveau Fonds"), "", 0, 0, (DevisesTotal + GC.FondCaisse - GC.RemiseBanque)));
                                }
                            }
                        }
                    }
                        
                    // Unlike the other separators, this one carries the current SommeEspece as its
                    // amount.
                    Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, SommeEspece));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Total remises caisses"), "", 0, 0, P.totalRemiseCaisse));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Total soldes articles"), "", 0, 0, P.TotalSoldes));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Total promotions articles"), "", 0, 0, P.TotalPromo));
                    // The rate is only written when the divisor is positive, which avoids a
                    // division by zero. Example: soldes 50, promotions 30 and discounts 20 over
                    // sales 1000 and returns -100 give 100 * 100 / 1000 = 10.
                    if ((P.TotalSoldes + P.TotalPromo + P.totalRemiseCaisse + P.TotalVtes + P.TotalRetours) > 0)
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Taux de remise en %"), "%", 0, 0, (P.TotalSoldes + P.TotalPromo + P.totalRemiseCaisse) * 100 / (P.TotalSoldes + P.TotalPromo + P.totalRemiseCaisse + P.TotalVtes + P.TotalRetours)));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Nombre de débits"), "", 0, 0, P.NbDebits));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Nombre de pièces vendues"), "", 0, 0, P.QteVte));
                    // Returned pieces are shown negated, and only when there are some.
                    if (P.QteRet != 0)
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Nombre de pièces retournées"), "", 0, 0, -P.QteRet));
                    Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Total visites"), "", 0, 0, Convert.ToInt32(P.totalPassages)));
                    // With no visits the rate is written as 0, so there is no division by zero.
                    if(P.totalPassages==0)
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Taux de transformation"), "%", 0, 0, 0));
                    else
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Taux de transformation"), "%", 0, 0, P.NbDebits / P.totalPassages * 100));
                    // One block per currency name. Lines show the Devise amount of matching
                    // payments, but SommeEspece is reset and then sums Montant, so the block's
                    // "TOTAL Caisse" is in Montant. Each block's leading separator carries the
                    // previous SommeEspece.
                    if (P.listeMonnaie.Count > 0) {
                        foreach (string Monnaie in P.listeMonnaie) {
                            Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, SommeEspece));
                            Lines.Add(AddTotalLine(Set, Key, LoadPack.StringLangFormat(Z.RenderCulture, "Règlement en {0}", Monnaie), "", 0, 0, 0));
                            SommeEspece = 0;
                            foreach (ZCaisse.InfoReglement IR in P.Reglements.Values) {
                                ZCaisse.InfoReglement R = IR;
                                if (((R.Flag & ComportementReglement.Devise) != 0) && R.NomMonnaie2 == Monnaie) {
                                    Lines.Add(AddTotalLine(Set, Key, String.Format(R.Libelle.Style(), R.NomMonnaie2), "", R.EnPlus, R.EnMoins, R.Devise));
                                    SommeEspece += R.Montant;
                                }
                            }
                            Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
                            Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "TOTAL Caisse"), "", 0, 0, SommeEspece));
                        }
                    }

                    // Appoint...
                    bool first = false;
                    foreach (ZCaisse.InfoReglement IR in P.Reglements.Values) {
                        ZCaisse.InfoReglement R = IR;
                        if ((R.Flag & (ComportementReglement.SDMonnaies | ComportementReglement.Devise)) == (ComportementReglement.SDMonnaies)) {
                            if (!first) {
                                first = true;
                                Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                                Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Règlement en devise"), "", 0, 0, 0));
                            }
                            Lines.Add(AddTotalLine(Set, Key, String.Format(R.Libelle.Style(), R.NomMonnaie2), "", R.EnPlus, R.EnMoins, R.Devise));
                        }
                    }
                    // Blind bank deposits are listed only for a single-store page, each label
                    // formatted with that store's NomMonnaies2.
                    if (P.Magasins.Count == 1 && P.ListeRemiseAveugle.Count > 0) {
                        ZCaisse.InfoMagasin[] magasins = new ZCaisse.InfoMagasin[1];
                        P.Magasins.Values.CopyTo(magasins, 0);
                        Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Remise en banque en aveugle"), "", 0, 0, 0));
                        foreach (ZCaisse.InfoRemiseAveugle IR in P.ListeRemiseAveugle.Values) {
                            Lines.Add(AddTotalLine(Set, Key, String.Format(IR.Libelle.Style(), magasins[0].NomMonnaies2), "", 0, 0, IR.Montant));
                        }
                    }

                    // The separator is written once, ahead of whichever of the three voucher lists
                    // are non-empty. In each list, entries are numbered from 1 with their date and
                    // put their code in the symbol column.
                    if (Z.Bons) {
                        // Ok pour les bons
                        if (P.ListAvoir.Count != 0 || P.ListAcompte.Count != 0 || P.ListArrhes.Count != 0) {
                            Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                            if (P.ListAvoir.Count != 0) {
                                Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Avoir émis"), "", 0, 0, 0));
                                int j = 0;
                                foreach (ZCaisse.PageResult.Emission emi in P.ListAvoir) {
                                    j++;
                                    Lines.Add(AddTotalLine(Set, Key, j.ToString()+String.Format(" {0:d}", emi.Date), emi.Code, 0, 0, emi.Montant));
                                }
                            }

                            if (P.ListAcompte.Count != 0) {
                                Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Acompte émis"), "", 0, 0, 0));
                                int j = 0;
                                foreach (ZCaisse.PageResult.Emission emi in P.ListAcompte) {
                                    j++;
                                    Lines.Add(AddTotalLine(Set, Key, j.ToString() + String.Format(" {0:d}", emi.Date), emi.Code, 0, 0, emi.Montant));
                                }
                            }

                            if (P.ListArrhes.Count != 0) {
                                Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Arrhes émis"), "", 0, 0, 0));
                                int j = 0;
                                foreach (ZCaisse.PageResult.Emission emi in P.ListArrhes) {
                                    j++;
                                    Lines.Add(AddTotalLine(Set, Key, j.ToString() + String.Format(" {0:d}", emi.Date), emi.Code, 0, 0, emi.Montant));
                                }
                            }
                        }
                    }
                    // Card and check deposits use WriteCarte with the decimal count from the
                    // report's user parameters, and are numbered from 1 per list.
                    if (Z.RemiseBanque) {
                        //Contient Carte et Cheque
                        if (P.listeCarte.Count != 0) {
                            Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                            Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Remise de carte de crédit"), "", 0, 0, 0));
                            int j = 0;
                            foreach (ZCaisse.InfoRemiseBanque emi in P.listeCarte) {
                                j++;
                                Lines.Add(WriteCarte(Set, Key, j, emi.DateRemise, emi.Devise, emi.Symbole2, emi.Montant, Set.Report.UserParams.Comportement.TailleDecimal)); //Devise != 0 = Devise
                            }
                        }
                        if (P.listeCheque.Count != 0) {
                            Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                            Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Remise de chèques"), "", 0, 0, 0));
                            int j = 0;
                            foreach (ZCaisse.InfoRemiseBanque emi in P.listeCheque) {
                                j++;
                                Lines.Add(WriteCarte(Set, Key, j, emi.DateRemise, emi.Devise, emi.Symbole2, emi.Montant, Set.Report.UserParams.Comportement.TailleDecimal));
                            }
                        }
                    }
                    // Deferred checks are listed whether or not Z.RemiseBanque is set.
                    if (P.ListeRGDIF.Count != 0) {
                        Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                        Lines.Add(AddTotalLine(Set, Key, LoadPack.Translate(Z.RenderCulture, "Chèque différé à remettre en banque"), "", 0, 0, 0));
                        int j = 0;
                        foreach (ZCaisse.InfoRemiseBanque emi in P.ListeRGDIF) {
                            j++;
                            Lines.Add(WriteCarte(Set, Key, j, emi.DateRemise, emi.Devise, emi.Symbole2, emi.Montant, Set.Report.UserParams.Comportement.TailleDecimal));
                        }
                    }
                }
            }
            // Count 1 means only the total row exists, so no seller rows are written. Otherwise
            // the total row comes first.
            if (DetailsVendeurs.Count > 1) {
                foreach (DataLine_Vendeur DV in DetailsVendeurs)
                    DV.Linearize(Set, Key, Lines);
            }

            // The cast assumes the report is a BrouillardCaisse. Both the caller's flag and the
            // report's Comptable option must be set.
            if (addComptable && (((BrouillardCaisse)Set.Report).BrouillardOptions & BrouillardOptions.Comptable) == BrouillardOptions.Comptable)
                LinearizeDetailComptable(Set, Lines, DocumentComptable);
        }
    }

    /// <summary>
    /// One seller's sales for the page, or the page's total when it sits at DetailsVendeurs[0]. The
    /// parent PageResult is kept so the share of the total can be computed.
    /// </summary>
    class DataLine_Vendeur {
        private PageResult _pr;

        public string Vendeur = "";
        public int NbTickets = 0;
        public int Qte_Vendues = 0;
        public int Qte_Retour = 0;
        public decimal CATheorique = 0;
        public decimal Soldes = 0;
        public decimal Remises = 0;
        /// <summary>
        /// Average basket is net turnover per ticket, 0 when there are no tickets. Example: CANet
        /// 850 over 10 tickets gives 85.
        /// </summary>
        public decimal PanierMoy { get { if (NbTickets == 0) return 0; return CANet / NbTickets; } }
        public decimal CABrut { get { return CATheorique; } }
        /// <summary>
        /// Example: CATheorique 1000, Soldes 100 and Remises 50 give 850.
        /// </summary>
        public decimal CANet { get { return CATheorique - Soldes - Remises; } }
        /// <summary>
        /// A fraction of the total row's CANet, not a percentage. Example: 850 against 3400 gives
        /// 0.25, and 0 when the total is 0.
        /// </summary>
        public decimal CANetPerc { get { if (_pr.DetailsVendeurs[0].CANet == 0) return 0;  return CANet / _pr.DetailsVendeurs[0].CANet; } }

        public DataLine_Vendeur(PageResult pr) {
            _pr = pr;
        }

        public void Linearize(DataSet Set, DateMagCaisseIndex Key, List<DataSetLine> Lines) {
            // 11 columns; the first column is 0, where summary rows write 2. The derived values
            // are computed at this point, so the totals must be complete before this is called.
            DataSetLine Line = new DataSetLine(Set, null, 0, 0, Key, 11);
            int X = 0;
            Line.ColumnsDatas[X++] = 0;
            Line.ColumnsDatas[X++] = Vendeur;
            Line.ColumnsDatas[X++] = CANetPerc;
            Line.ColumnsDatas[X++] = NbTickets;
            Line.ColumnsDatas[X++] = PanierMoy;
            Line.ColumnsDatas[X++] = Qte_Vendues;
            Line.ColumnsDatas[X++] = Qte_Retour;
            Line.ColumnsDatas[X++] = CABrut;
            Line.ColumnsDatas[X++] = Soldes;
            Line.ColumnsDatas[X++] = Remises;
            Line.ColumnsDatas[X++] = CANet;
            Lines.Add(Line);
        }
    }
}
