/*
 * Prints one sale as a facturette on an Epson-style printer, with a fixed layout built from blank
 * lines and space indents. _Print checks the port, opens it and queries the store record, hooking
 * Read_DatasTraitment to the query's data. It then writes the date, the customer lines, one label
 * per sale line, the payment names, the total and the sale number, and ejects the paper. The
 * running total starts from the sale lines and has the active discounts subtracted. The payments
 * taken as discounts go into a list so the payment-name line can leave them out. The port is
 * closed in a finally block whatever happens after Open.
 */
namespace ImpressionDirect.Facturette {
    ///<summary>
    ///Structure d'implémentation d'un imprimante d'un facturette. Le code est génerer à l'aide l'outils ImplemCMD
    ///</summary>
    public class FacturetteSD: ImpressionDirect.Facturette.FacturetteEpson {
        ///<summary>
        ///Constructeur aucun Params
        ///</summary>
        public FacturetteSD() {}
        ///<summary>
        ///Implementation de l'impression
        ///</summary>
        ///<param name="LigVte">Instance de class TLigVte</param>
        ///<param name="OptionVente">Instance de Port.OptionVente</param>
        protected override void _Print(GestionBase.ClassWrite.TLigVte LigVte, Port.OptionVente OptionVente)	{
            // All locals are declared up front; i is reused by several loops, and ChaineCarte
            // keeps its last value after the customer block so it can be appended to the payment
            // line further down.
            RepGestionSQL.SQLDirectReader MySDR;
            System.Collections.Generic.Dictionary<decimal, ImpressionDirect.Facturette.FacturetteEpson.cTva> DicoTva;
            int i;
            System.Collections.Generic.List<string> listeLibelle;
            System.Collections.Generic.List<string> listeCivilite;
            GestionBase.ClassWrite.LMembre Membre;
            string Civilite;
            string ChaineCarte;
            string ChaineCarte2;
            int j;
            decimal tot;
            int nbarticle;
            GestionBase.ClassWrite.TModReg ModRegRemise;
            ImpressionDirect.Facturette.FacturetteEpson.cTva Current_cTva;
            System.Collections.Generic.List<GestionBase.ClassWrite.TModReg> ListeRemise;
            GestionBase.ClassWrite.TModReg miModReg;
            string totmodreg;
            string numeroVente;
			// The port check runs before the try block, so a failing check throws without calling
			// Open and never reaches the Close in finally.
			if (!base.IsPort()) {
                throw new logger.UEG_Exception(150994989, new object[] {LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible")});
            }
            try {
                base.Open();
                // Single quotes in the store number are doubled so the value stays inside the SQL
                // literal; an empty number gives an empty literal, since null + "" is "".
                MySDR = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, string.Format("SELECT m.no_magasin, m.nom, m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, m.fax, m.Mail1, m.web1, p.pays, p.province FROM magasin AS m LEFT JOIN pays AS p ON(p.no_pays = m.no_pays) WHERE m.no_magasin = '{0}'", (OptionVente.No_Magasin + "").Replace("'", "''")));
                // The handler is attached before Execute so it receives the data the store query
                // returns.
                MySDR.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(Read_DatasTraitment);
                MySDR.Execute(this.Source, new object[0]);
                // The currency symbol comes from the sale's currency when one is set, otherwise
                // from the options' SymboleMonnaies; both are trimmed.
                if (OptionVente.Devise == null) {
                    this._Symbole = OptionVente.SymboleMonnaies.Trim();
                }
                else {
                    this._Symbole = OptionVente.Devise.Symbole.Trim();
                }
                // NumberFormatInfo.Clone returns a writable copy, so the changes below affect only
                // this printout and not the culture's shared format.
                this._NumberFormatInfo = ((System.Globalization.NumberFormatInfo)(OptionVente.Culture.NumberFormat.Clone()));
                this._NumberFormatInfo.CurrencySymbol = this._Symbole.Trim();
                // With no group separator, 1234.5 prints with no separator between the 1 and the
                // 234, followed by TailleDecimal decimal digits.
                this._NumberFormatInfo.CurrencyGroupSeparator = "";
                this._NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
                // Collects HT and TTC amounts per tax rate, one entry per distinct Taxe1 value.
                DicoTva = new System.Collections.Generic.Dictionary<decimal, ImpressionDirect.Facturette.FacturetteEpson.cTva>();
                base.Command(CodePos.InitPrint);
                base.CommandCodePage();
                base.Command(CodePos.SelectFacturette);
                base.Command(CodePos.FontBNormal);
                // The shared option NbLigneDebut sets how many blank lines come before the
                // content; with the default of 0 there are none.
                for (i = 0; (i < ParamIDirect.OptionIDirect.NbLigneDebut); i++) {
                    base.Command(CodePos.RetourLigne);
                }
                listeLibelle = new System.Collections.Generic.List<string>();
                listeCivilite = new System.Collections.Generic.List<string>();
                Membre = LigVte.Carte.Membre;
                // A civility line is built only when the member has a last name or a first name;
                // otherwise listeCivilite stays empty and no customer text is printed.
                if ((base.TestChamp(Membre.Nom)
                            || base.TestChamp(Membre.Prenom)))
                {
                    // Combines the upper-cased Ident, a space and the name formatted by PMembre,
                    // then trims the result.
                    Civilite = (Membre.Ident.ToUpper() + (" " + DalvaFen.ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, new object[] {
                                            Membre.Nom,
                                            Membre.Prenom})));
                    listeCivilite.Add(Civilite.Trim());
                }
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                // Ligne 5
                base.Command(CodePos.SautLigne);
                // Ligne 6,
                this.Write(LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "                              {2:d}", new object[] {
                                OptionVente.Code_Magasin,
                                OptionVente.Caisse,
                                OptionVente.Date_Vte,
                                DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, new object[] {
                                System.Convert.ToInt64(LigVte.N_Debit)}),
                                LigVte.Vendeur.Code_Vendeur,
                                System.DateTime.Now}));
                base.Command(CodePos.SautLigne);
                // Ligne 7
                ChaineCarte = "";
                // With the default facturette font B width of 40 (below 60), the civility lines
                // print as they are; wider paper uses the padded layout in the else branch.
                if ((ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB < 60)) {
                    foreach (string ligne in listeCivilite) {
                        this.Write(ligne);
                    }
                }
                else {
                    string librairietemp;
                    // Ligne 8
                    ChaineCarte2 = "";
                    librairietemp = "";
                    // Runs once per entry of the longer list. When i is beyond listeCivilite,
                    // ChaineCarte keeps the previous line.
                    for (i = 0; (i < System.Math.Max(listeLibelle.Count, listeCivilite.Count)); i++) {
                        if ((i < listeCivilite.Count)) ChaineCarte = listeCivilite[i].ToString();
                        // Each customer line is fitted to exactly 28 characters. A 35-character
                        // line keeps its first 28, and a 14-character line gets 14 spaces, because
                        // j runs from 14 to 27.
                        if ((ChaineCarte.Length > 28)) {
                            librairietemp = ChaineCarte.Remove(28, (ChaineCarte.Length - 28));
                        }
                        else {
                            librairietemp = ChaineCarte;
                            for (j = ChaineCarte.Length; (j <= 27); j++) {
                                librairietemp = (librairietemp + " ");
                            }
                        }
                        // The fitted name is followed by four spaces and the member's Tel2, and
                        // the whole is indented by 30 spaces.
                        ChaineCarte2 = ((librairietemp + ("    " + Membre.Tel2)));
                        this.Write(("                              " + ChaineCarte2));
                    }
                }
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                // Detail
                tot = 0;
                nbarticle = 0;
                // Quarantined sale lines are skipped entirely: no label, no total and no tax
                // entry. nbarticle counts only lines with a positive quantity, so return lines
                // print but are not counted.
                foreach (GestionBase.ClassWrite.TDetVte DetVte in LigVte.DetVtes) {
                    if ((DetVte.Quarantaine == DalvaFen.TypeQuarantaine.Quarantaine)) {
                        continue;
                    }
                    if ((DetVte.QT_Vte > 0)) {
                        nbarticle++;
                    }
                    if (((DetVte.QT_Vte * DetVte.PV) > DetVte.PVT)) {
                        this.Write(("                            " + ParamIDirect.ReturnLibelleArticle(DetVte)));
                    }
                    else {
                        this.Write(("                            " + ParamIDirect.ReturnLibelleArticle(DetVte)));
                    }
                    base.Command(CodePos.SautLigne);
                    // The total adds each line's PVT after ToConvert into the sale's currency; the
                    // discounts below are subtracted from this sum.
                    tot = (tot + OptionVente.ToConvert(DetVte.PVT));
                    // The first line with a given tax rate creates its cTva entry, and each later
                    // line with that rate adds to the same entry.
                    if (!DicoTva.ContainsKey(DetVte.Taxe1)) {
                        DicoTva.Add(DetVte.Taxe1, new ImpressionDirect.Facturette.FacturetteEpson.cTva(DetVte.Taxe1));
                    }
                    Current_cTva = DicoTva[DetVte.Taxe1];
                    Current_cTva.TTC = (Current_cTva.TTC + OptionVente.ToConvert(DetVte.PVTTC_Reel));
                    Current_cTva.HT = (Current_cTva.HT + OptionVente.ToConvert(DetVte.PVHT_Reel));
                }
                ListeRemise = new System.Collections.Generic.List<GestionBase.ClassWrite.TModReg>();
                // Each of the three discount kinds is looked up once. A discount found in the
                // DeQuarantaine state is subtracted from the total and recorded in ListeRemise, so
                // it is kept out of the payment-name line.
                ModRegRemise = LigVte.ModRegs.RechercherRemise(DalvaFen.ComportementReglement.Remise);
                if (((ModRegRemise != null)
                            && (ModRegRemise.Quarantaine == DalvaFen.TypeQuarantaine.DeQuarantaine)))
                {
                    tot = (tot - OptionVente.ToConvert(ModRegRemise.Rg));
                    ListeRemise.Add(ModRegRemise);
                }
                ModRegRemise = LigVte.ModRegs.RechercherRemise(DalvaFen.ComportementReglement.Remisefidelite);
                if (((ModRegRemise != null)
                            && (ModRegRemise.Quarantaine == DalvaFen.TypeQuarantaine.DeQuarantaine)))
                {
                    tot = (tot - OptionVente.ToConvert(ModRegRemise.Rg));
                    ListeRemise.Add(ModRegRemise);
                }
                ModRegRemise = LigVte.ModRegs.RechercherRemise(DalvaFen.ComportementReglement.RemiseAuto);
                if (((ModRegRemise != null)
                            && (ModRegRemise.Quarantaine == DalvaFen.TypeQuarantaine.DeQuarantaine)))
                {
                    tot = (tot - OptionVente.ToConvert(ModRegRemise.Rg));
                    ListeRemise.Add(ModRegRemise);
                }
                // Gift vouchers count as discounts only when RbRemise is on and the activation
                // date is on or before the sale date; comparing the Date parts ignores the time of
                // day.
                if ((Parametre.CurrentUser.Params.Comportement.RbRemise
                            && (Parametre.CurrentUser.Params.Comportement.DateDActivation.Date <= OptionVente.Date_Vte.Date)))
                {
                    foreach (GestionBase.ClassWrite.TModReg modreg in LigVte.ModRegs) {
                        // A payment counts as a discount when its Type_Reglement bits equal BonCadeaux;
                        // it is printed as a negative amount.
                        if (((((modreg.Reglement.ComportementReglement & DalvaFen.ComportementReglement.Type_Reglement)
                                        == DalvaFen.ComportementReglement.BonCadeaux)
                                    && (modreg.Quarantaine == DalvaFen.TypeQuarantaine.DeQuarantaine))))
                        {
                            tot = (tot - OptionVente.ToConvert(modreg.Rg));
                            // Writes the voucher's short label with the negated converted amount,
                            // so a 20 voucher appears as -20.
                            this.WriteSommeFacturetteB(TemplateObjet.API.FormatString.Style(modreg.Reglement.LibelleCourt), -OptionVente.ToConvert(modreg.Rg));
                            ListeRemise.Add(modreg);
                        }
                    }
                }
                base.Command(CodePos.FontBNormal);
                for (i = nbarticle; (i <= 6); i++) {
                    base.Command(CodePos.SautLigne);
                }
                totmodreg = "";
                // Builds a comma-separated list of the short labels of payments that are not
                // quarantined and not already recorded in ListeRemise.
                foreach (GestionBase.ClassWrite.TModReg miLoopVariable in LigVte.ModRegs) {
                    miModReg = miLoopVariable;
                    if ((miModReg.Quarantaine == DalvaFen.TypeQuarantaine.Quarantaine)) {
                        continue;
                    }
                    if ((ListeRemise.IndexOf(miModReg) < 0)) {
                        if ((totmodreg.Length > 0)) {
                            totmodreg = (totmodreg + ", ");
                        }
                        totmodreg = (totmodreg + string.Format(TemplateObjet.API.FormatString.Style(miModReg.Reglement.LibelleCourt), new object[0]));
                    }
                }
                // Pads the payment text to 53 characters: "CB, ESPECES" (11) gets 42 spaces,
                // because i runs from 11 to 52. Longer text is left as it is.
                for (i = totmodreg.Length; (i <= 52); i++) {
                    totmodreg = (totmodreg + " ");
                }
                // The payment names are followed by ChaineCarte, which holds the last customer
                // line built in the wide layout and is empty in the narrow one.
                this.Write(("   " + (totmodreg + ChaineCarte)));
                // RECAPITULATIF
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                // The total is placed after 56 spaces and formatted as currency with the copied
                // NumberFormatInfo, so it uses the chosen symbol and decimal count.
                this.Write(("                                                        " + string.Format(this._NumberFormatInfo, "{0:c}", tot)));
                base.Command(CodePos.SautLigne);
                base.Command(CodePos.SautLigne);
                numeroVente = LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "{0}", new object[] {
                                DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, new object[] {
                                System.Convert.ToInt64(LigVte.N_Debit)})});
                base.Command(CodePos.FontBGrasX2);
                // Drops everything up to two characters past the first hyphen: for "12-34567",
                // IndexOf gives 2 and Remove(0, 5) leaves "567". With no hyphen, IndexOf is -1 and
                // only the first two characters are removed.
                numeroVente = numeroVente.Remove(0, (numeroVente.IndexOf("-") + 3));
                this.Write(("                            " + numeroVente));
                // The paper is ejected before the finally block closes the port.
                base.Command(CodePos.EjectPaper);
            }
            finally {
                base.Close();
            }
        }
    }
}
