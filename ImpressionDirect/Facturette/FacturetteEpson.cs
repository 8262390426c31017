/*
 * Prints an invoice-style receipt for one sale through a port-attached printer. Print unpacks the
 * sale and its options and passes them to _Print. _Print checks the port, opens it, and loads the
 * store row through a SQL reader whose callback fills _InfoTicket. It then writes the header, item
 * lines, discounts, total, payments, tax breakdown and seller line, and ejects the paper before
 * closing in a finally block. The column helpers size every field from the configured PoliceB
 * width and format amounts with _NumberFormatInfo, which _Print sets before any helper is called;
 * tax totals are grouped per rate in cTva objects and sorted with CompTva.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GestionBase.ClassWrite;
using LienSGBDM;
using LoadResources;
using logger;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using Thread = System.Threading.Thread;

namespace ImpressionDirect.Facturette
{
    /// <summary>
    /// Output goes through Command and WriteLn inherited from CodePos; the fields below keep their
    /// values between prints, so each call to _Print overwrites the previous ticket's data.
    /// </summary>
    public class FacturetteEpson : CodePos, Port.IEditPort
    {
        /// <summary>
        /// Store details filled by Read_DatasTraitment during SqlDirect.Execute; _Print reads them
        /// only after that call.
        /// </summary>
        internal Ticket.TicketEpson.InfoTicket _InfoTicket = new Ticket.TicketEpson.InfoTicket();
        /// <summary>
        /// Currency symbol chosen in _Print from the sale's currency or the default symbol;
        /// WriteModReg uses its length to widen the amount column.
        /// </summary>
        protected string _Symbole = "";
        /// <summary>
        /// Currency format built in _Print and read by every amount helper; it stays null until the
        /// first print.
        /// </summary>
        protected NumberFormatInfo _NumberFormatInfo = null;

        #region Ctor
        public FacturetteEpson()
		{
        }
        #endregion Ctor

        #region IEditPort Membres
        /// <summary>
        /// donnees must hold a TLigVte at index 0 and a Port.OptionVente at index 1: fewer items
        /// throw IndexOutOfRangeException and wrong types throw InvalidCastException. Traitment is
        /// not used.
        /// </summary>
        public void Print(ProgressTraitment Traitment, params object[] donnees)
        {
            _Print((TLigVte)donnees[0], (Port.OptionVente)donnees[1]);
        }
        #endregion IEditPort Membres

        #region Methods public
        /// <summary>
        /// The port check runs before the try block, so a failure there throws without calling
        /// Close; every later step, including a failed query, still reaches Close through finally.
        /// </summary>
        protected virtual void _Print(TLigVte LigVte, Port.OptionVente OptionVente)
        {
            if (false == IsPort()) throw new UEG_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));                   

	        try
            {
		        Open();

                #region Calcul InfoTicket
                // Single quotes in the store number are doubled before it is placed in the SQL
                // text, and a null number becomes an empty string through the concatenation.
                SQLDirectReader SqlDirect = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, String.Format("SELECT m.no_magasin, m.nom, m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, m.fax, m.Mail1, m.web1, p.pays, p.province FROM magasin AS m LEFT JOIN pays AS p ON(p.no_pays = m.no_pays) WHERE m.no_magasin = '{0}'", (OptionVente.No_Magasin + "").Replace("'", "''")));
                // The handler must be attached before Execute, because _InfoTicket is only filled
                // from inside that callback.
                SqlDirect.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(Read_DatasTraitment);

                SqlDirect.Execute(Source);
                #endregion Calcul InfoTicket

                // Without a sale currency (Devise null), the default currency symbol is used.
                if (OptionVente.Devise == null) _Symbole = OptionVente.SymboleMonnaies.Trim();
                else                            _Symbole = OptionVente.Devise.Symbole.Trim();

                // The culture's format is cloned so that its shared NumberFormat is not changed.
                // The group separator is removed, so 1234.5 prints with no thousands separator,
                // and the decimal count comes from the user setting.
                _NumberFormatInfo = OptionVente.Culture.NumberFormat.Clone() as NumberFormatInfo;
                _NumberFormatInfo.CurrencySymbol = _Symbole.Trim();
                _NumberFormatInfo.CurrencyGroupSeparator = "";
                _NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

                // One cTva per distinct Taxe1 value, filled while the item lines are printed.
                Dictionary<decimal, cTva> Tvas = new Dictionary<decimal, cTva>();

                Command(InitPrint);

                CommandCodePage();
                Command(SelectFacturette);
                Command(FontBNormal);
                // The number of blank lines at the top comes from the printer options.
                for (int i = 0; i < ParamIDirect.OptionIDirect.NbLigneDebut; ++i) Command(SautLigne);

                // -------------------LIGNE DU MAGASIN-------------------------
                List<String> Magasin = new List<String>();
                // Each block of store lines is switched on by its own option, and empty fields add
                // no line.
                if (ParamIDirect.OptionIDirect.EditeFNomMag)
                {
                    if (_InfoTicket.Nom != "") Magasin.Add(_InfoTicket.Nom.ToUpper());
                }

                if (ParamIDirect.OptionIDirect.EditeFAdresseMag)
                {
                    if (_InfoTicket.Adresss1 != "")         Magasin.Add(_InfoTicket.Adresss1.Style());
                    if (_InfoTicket.Adresss2 != "")         Magasin.Add(_InfoTicket.Adresss2.Style());
                    if (_InfoTicket.Adresss3 != "")         Magasin.Add(_InfoTicket.Adresss3.Style());
                    // The postal-code line is added when either the postal code or the city is
                    // set; the member block below needs both.
                    if(_InfoTicket.Ville != "" || _InfoTicket.Code_Postal != "")  Magasin.Add(_InfoTicket.Code_Postal.ToUpper() + " " + _InfoTicket.Ville.Style());
                }

                if (ParamIDirect.OptionIDirect.EditeFPaysMag)
                {
                    string Pays = "";
                    if (_InfoTicket.Province != "") Pays = _InfoTicket.Pays.Style() + ", " + _InfoTicket.Province.Style();
                    else                            Pays = _InfoTicket.Pays.Style();
                    if (Pays != "") Magasin.Add(Pays);
                }

                if (ParamIDirect.OptionIDirect.EditeFTelFaxMag)
                {
                    string TelFax = "";
                    // Both parts may be present; Trim removes the leading space that " Fax:"
                    // leaves when there is no phone number.
                    if (_InfoTicket.Tel != "")  TelFax += LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "Tel: " + _InfoTicket.Tel);
                    if (_InfoTicket.Fax != "")  TelFax += LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, " Fax: " + _InfoTicket.Fax);
                    TelFax = TelFax.Trim();
                    if (TelFax != "") Magasin.Add(TelFax);
                }

                if (ParamIDirect.OptionIDirect.EditeFMailMag)
                {
                    if (_InfoTicket.Mail != "") Magasin.Add(_InfoTicket.Mail.Style());
                }

                if (ParamIDirect.OptionIDirect.EditeFWebMag)
                {
                    if (_InfoTicket.Web != "") Magasin.Add(_InfoTicket.Web.ToUpper());
                }
                // --------------------LIGNE MEMBRE-------------------------
                List<string> Membre = new List<string>();
                // TestChamp treats null, an empty string and "%nil%" as missing, so those member
                // fields add no line.
                LMembre Membr = LigVte.Carte.Membre;
                if (TestChamp(Membr.Nom) || TestChamp(Membr.Prenom))
                {
                    string Ident = Membr.Ident.ToUpper() + " " + ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, Membr.Nom, Membr.Prenom);
                    Membre.Add(Ident.Trim());
                }
                if (TestChamp(Membr.FamilleClient.Adresses.Adresse1)) Membre.Add(Membr.FamilleClient.Adresses.Adresse1.Style());
                if (TestChamp(Membr.FamilleClient.Adresses.Adresse2)) Membre.Add(Membr.FamilleClient.Adresses.Adresse2.Style());
                if (TestChamp(Membr.FamilleClient.Adresses.Adresse3)) Membre.Add(Membr.FamilleClient.Adresses.Adresse3.Style());
                if (TestChamp(Membr.FamilleClient.Adresses.Code_Postal) && TestChamp(Membr.FamilleClient.Adresses.Ville))
                {
                    Membre.Add(Membr.FamilleClient.Adresses.Code_Postal.ToUpper() + " " + Membr.FamilleClient.Adresses.Ville.Style());
                }
                // The member's country line is added only when at least one member line already
                // exists.
                if (Membre.Count > 0) Membre.Add(ProcedureFormatage.PPays(Parametre.CurrentUser.Params, Membr.FamilleClient.Adresses.Pays.Pays, Membr.FamilleClient.Adresses.Pays.Province));

                // -------------------Affichage des lignes-------------------
                if (ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB < 60)
                {
                    foreach (string Value in Magasin)
                    {
                        String Ligne = Value;
                        WriteLn(Ligne);
                    }
                    foreach (string Value in Membre)
                    {
                        String Ligne = Value;
                        WriteLn(Ligne);
                    }
                }
                else
                {
                    // The loop runs to the longer list, and the missing side becomes an empty
                    // string. Each store text is padded to PoliceB minus the member text length,
                    // so the member text ends at the right edge.
                    for (int x=0; x<System.Math.Max(Magasin.Count, Membre.Count); ++x)
                    {
                        string MagasinV = "";
                        string MembreV = "";
                        if (x < Magasin.Count) MagasinV = Magasin[x];
                        if (x < Membre.Count) MembreV = Membre[x];
                        WriteLn(FormatString.PadRight(MagasinV, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - MembreV.Length) + MembreV);
                    }
                }
                
                SeparateurFacturetteB();
                // Placeholders map as follows: V takes the seller code, M the store code, C the
                // till, and D the formatted debit number, followed by the sale date (short format)
                // and the current time.
                WriteLn(LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "V{4}M{0}C{1}D{3} {2:d} {5:t}", OptionVente.Code_Magasin, OptionVente.Caisse, OptionVente.Date_Vte, ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(LigVte.N_Debit)), LigVte.Vendeur.Code_Vendeur, DateTime.Now));
                Command(SautLigne);

                //afficher chaque article sur une ligne = nom et montant
                decimal Somme = 0;
                // Counts only positive quantities, so return lines do not lower the article count.
                int NombreArticle = 0;
                // For each item, an "S" prefix is added to the label when QT_Vte × PV exceeds PVT.
                // A second indented line "unit price x quantity" follows when there is such a
                // reduction or the quantity is not 1. Example: qty 2, PV 10, PVT 18 gives 20 > 18,
                // so the item prints as "S" + label with 18, then "10.00 x 2".
                foreach (TDetVte DetVte in LigVte.DetVtes)
                {
                    // Quarantined lines are skipped completely: they are not printed, counted,
                    // totalled or taxed.
                    if (DetVte.Quarantaine == TypeQuarantaine.Quarantaine) continue;
                    if (DetVte.QT_Vte > 0)
                        NombreArticle += DetVte.QT_Vte;

                    // premiere ligne de l'article
                    if ((DetVte.QT_Vte * DetVte.PV) > DetVte.PVT)
                        WriteSommeFacturetteB(LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "S{0}", ParamIDirect.ReturnLibelleArticle(DetVte)), OptionVente.ToConvert(DetVte.PVT));
                    else
                        WriteSommeFacturetteB(ParamIDirect.ReturnLibelleArticle(DetVte), OptionVente.ToConvert(DetVte.PVT));

                    // deuxieme ligne en fonction de si remise
                    if ((DetVte.QT_Vte * DetVte.PV) > DetVte.PVT || DetVte.QT_Vte != 1)
                        WriteDecaleFacturette(String.Format("{0:f} x {1}", OptionVente.ToConvert(DetVte.PV), DetVte.QT_Vte));

                    // calcul des totaux
                    Somme += OptionVente.ToConvert(DetVte.PVT);

                    // Totals are grouped by the Taxe1 value. TTC and HT accumulate in the
                    // converted currency and are used later for the per-rate tax lines.
                    if (Tvas.ContainsKey(DetVte.Taxe1) == false) Tvas.Add(DetVte.Taxe1, new cTva(DetVte.Taxe1));
                    cTva CurrentTva = Tvas[DetVte.Taxe1];

                    CurrentTva.TTC += OptionVente.ToConvert(DetVte.PVTTC_Reel);
                    CurrentTva.HT += OptionVente.ToConvert(DetVte.PVHT_Reel);
                }
                // Collects payments already printed as discounts, so that the payment list further
                // down skips them.
                List<TModReg> ModReglementRemise = new List<TModReg>();

                // Three discount kinds are looked up in turn. Each one found and not in quarantine
                // is subtracted from Somme and printed as a negative amount.
                TModReg ModReg = LigVte.ModRegs.RechercherRemise(ComportementReglement.Remise);
                if ((ModReg != null) && (ModReg.Quarantaine == TypeQuarantaine.DeQuarantaine))
                {
                    Somme -= OptionVente.ToConvert(ModReg.Rg);
                    WriteSommeFacturetteB(ModReg.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(ModReg.Rg));
                    ModReglementRemise.Add(ModReg);
                }

                ModReg = LigVte.ModRegs.RechercherRemise(ComportementReglement.Remisefidelite);
                if ((ModReg != null) && (ModReg.Quarantaine == TypeQuarantaine.DeQuarantaine))
                {
                    Somme -= OptionVente.ToConvert(ModReg.Rg);
                    WriteSommeFacturetteB(ModReg.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(ModReg.Rg));
                    ModReglementRemise.Add(ModReg);
                }

                ModReg = LigVte.ModRegs.RechercherRemise(ComportementReglement.RemiseAuto);
                if ((ModReg != null) && (ModReg.Quarantaine == TypeQuarantaine.DeQuarantaine))
                {
                    Somme -= OptionVente.ToConvert(ModReg.Rg);
                    WriteSommeFacturetteB(ModReg.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(ModReg.Rg));
                    ModReglementRemise.Add(ModReg);
                }
                
                // Gift-voucher payments count as discounts only when the option is on and the
                // sale date is on or after the activation date; the time of day is ignored.
                if (Parametre.CurrentUser.Params.Comportement.RbRemise && Parametre.CurrentUser.Params.Comportement.DateDActivation.Date <= OptionVente.Date_Vte.Date)
                {
                    // Every gift-voucher payment found is handled like the discounts above:
                    // subtracted, printed negative, and recorded in ModReglementRemise.
                    foreach (TModReg ModReg2 in LigVte.ModRegs)
                    {
                        // Only payments whose type (Type_Reglement bits) is BonCadeaux count as
                        // discounts here.
                        if ((ModReg2.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux && ModReg2.Quarantaine == TypeQuarantaine.DeQuarantaine)
                        {
                            Somme -= OptionVente.ToConvert(ModReg2.Rg);
                            WriteSommeFacturetteB(ModReg2.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(ModReg2.Rg));
                            ModReglementRemise.Add(ModReg2);
                        }
                    }
                }
                                
                // The dashes sit under the amount column that WriteSommeFacturetteB uses.
                BarTotalisationFacturetteB();

                // The total is printed in the bold double-size font; the font is switched back to
                // normal straight after.
                Command(FontBGrasX2);
                WriteSommeFacturetteBX2(LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "TOTAL"), Somme);
                Command(FontBNormal);

                // The remaining payments are listed, skipping those in quarantine and those
                // already shown as discounts.
                foreach (TModReg RegCDet in LigVte.ModRegs)
                {
                    if (RegCDet.Quarantaine == TypeQuarantaine.Quarantaine) continue;
                    if (ModReglementRemise.IndexOf(RegCDet) >= 0) continue;

                    // The label may contain a {0} placeholder, which is replaced with the
                    // secondary currency name. Payments flagged SDMonnaies show the secondary
                    // currency symbol, and all others show the payment's own currency symbol.
                    WriteModReg(string.Format(RegCDet.Reglement.LibelleCourt.Style(), OptionVente.NomMonnaies2),
                        RegCDet.Date_Dif, RegCDet.ValeurDevise, ((RegCDet.Reglement.ComportementReglement & ComportementReglement.SDMonnaies) != 0 ? OptionVente.SymboleMonnaies2 : RegCDet.Reglement.Monnaies.Symbole), OptionVente.ToConvert(RegCDet.Rg), OptionVente.Culture);

                    // The sale label is printed under the payment only when its type is Avoir.
                    if ((RegCDet.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Avoir)
                        WriteDecaleFacturette(LigVte.Libelle);
                }
                // Shows NombreArticle, the sum of positive quantities on non-quarantined lines.
                WriteLn(LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "Nombre d'articles : {0}", NombreArticle));

                #region Calcul Tva

                List<cTva> lstTva = new List<cTva>();
                lstTva.AddRange(Tvas.Values);
                // The tax lines print in ascending order of rate.
                lstTva.Sort(new CompTva());

                // This format uses Application.CurrentCulture, not the sale culture used for
                // _NumberFormatInfo, and is used only for the HT amount on the tax lines.
                NumberFormatInfo NumberFormatInfo = Application.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
                NumberFormatInfo.CurrencySymbol = _Symbole.Trim();
                NumberFormatInfo.CurrencyGroupSeparator = "";
                NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;


                Command(FontBGras);

                foreach (cTva Tva in lstTva)
                {
                    // Taux holds Taxe1, and Taux - 1 is printed as a percentage, so a Taux of 1.2
                    // shows as 20 %. With TTC 12 and HT 10, the tax shown is 2. The left part is
                    // padded to PoliceB - 18 and the HT part to 17.
                    WriteLn(string.Format("{0} {1}", FormatString.PadRight(LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "TVA:{0:p} : {1}", Tva.Taux - 1, Tva.TTC - Tva.HT), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 8), FormatString.PadLeft(LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, "HT : {0}", String.Format(NumberFormatInfo, "{0:c}", Tva.HT)), 17)));
                }
                Command(FontBNormal);
                #endregion
                
                SeparateurFacturetteB();

                // If the caption and the seller name fit within PoliceB, they go on one line with
                // the name at the right edge. Otherwise the caption is printed alone and the name
                // goes right-aligned on the next line.
                if (ParamIDirect.OptionIDirect.EditeTCaissier)
                {
                    string formatVend = ProcedureFormatage.PVendeur(Parametre.CurrentUser.Params, LigVte.Vendeur.Code_Vendeur, LigVte.Vendeur.Nom, LigVte.Vendeur.Prenom);
                    string vendeur = LoadResources.LoadPack.StringLangFormat(OptionVente.Culture, 
                        "Vous avez été servi par  : ");

                    if (formatVend.Length + vendeur.Length <= ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB)
                        WriteLn(FormatString.PadRight(vendeur, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - formatVend.Length) + formatVend);
                    else
                    {
                        WriteLn(vendeur);
                        WriteLn(FormatString.PadLeft(formatVend, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB));
                    }
                }

                // The paper is ejected inside the try, before Close runs in finally.
                Command(EjectPaper);
	        }
	        finally
	        {
		        Close();
	        }
        }

        /// <summary>
        /// The label is padded to PoliceB - 13, followed by a space and the amount right-aligned in
        /// 12 characters. With a width of 42, that gives 29 + 1 + 12 = 42.
        /// </summary>
        public void WriteSommeFacturetteB(string libelle, decimal Montant)
		{
            WriteLn(string.Format("{0} {1}", 
                                FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 3),
                                FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 12)));
        }

        /// <summary>
        /// Used with the double-width font, so the label width is taken from half of PoliceB. With
        /// 42, that gives 21 - 13 = 8 label characters + 1 + 12 = 21 double-width characters.
        /// </summary>
        public void WriteSommeFacturetteBX2(string libelle, decimal Montant)
        {
            WriteLn(string.Format("{0} {1}",
                                FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB / 2 - 10 - 3),
                                FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 12)));
        }

		/// <summary>
		/// When EnPourCentage is true, the value is formatted as a percentage in 10 characters with
		/// the current culture, and the label gets PoliceB - 11. Otherwise the output matches the
		/// two-argument overload.
		/// </summary>
		public void WriteSommeFacturetteB(string libelle, decimal Montant, bool EnPourCentage)
		{
			if(EnPourCentage) WriteLn(string.Format("{0} {1}",
				FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 1),
                FormatString.PadLeft(string.Format("{0:p}", Montant), 10)));
			else WriteLn(string.Format("{0} {1}", 
                                FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 3),
                                FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 12)));
		}

		/// <summary>
		/// The dash run lines up with the 12-character amount column of WriteSommeFacturetteB.
		/// </summary>
		public void BarTotalisationFacturetteB()
		{
            WriteLn(string.Format("{0} {1}",
                "".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 3),
                "".PadLeft(12, '-')));
		}

		/// <summary>
		/// Indents the text by four spaces and pads it to the remaining PoliceB - 4 characters.
		/// </summary>
		public void WriteDecaleFacturette(string libelle)
		{
            WriteLn(string.Format("{0}{1}",
                "".PadRight(4),
                FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 4)));
			
		}

		/// <summary>
		/// A line of dashes as wide as PoliceB.
		/// </summary>
		public void SeparateurFacturetteB()
		{
			WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB, '-'));
		}

		/// <summary>
		/// When Devise is 0, only the converted amount is printed. Otherwise the payment-currency
		/// amount is printed as well. A date column is added whenever DataARemettre is not
		/// DateTime.MinValue. The label width shrinks by the symbol lengths, so longer symbols
		/// leave less room for the label.
		/// </summary>
		public void WriteModReg(string libelle, DateTime DataARemettre, decimal Devise, string Symbole, decimal Montant, CultureInfo CultureInfo)
		{
            // A missing symbol, whether null, empty or "%nil%", is printed as "?".
            if (Symbole == null || Symbole == "" || Symbole == "%nil%") Symbole = "?";
            Symbole = Symbole.Trim();
            if (Devise == 0)
            {
                if (DataARemettre != DateTime.MinValue)
                {
                    // The placeholder order prints the label, then the date, then the amount.
                    WriteLn(string.Format("{0} {2} {1}", 
                        FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 12 - _Symbole.Length), 
                        FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length), 
                        FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10)));
                }
                else
                {
                    WriteLn(string.Format("{0} {1}", 
                        FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 1 - _Symbole.Length), 
                        FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length)));
                }
            }
            else
            {
                // The payment-currency amount uses the payment's own symbol with
                // Application.CurrentCulture, the user's decimal count and no group separator.
                NumberFormatInfo NumberFormatInfo = Application.CurrentCulture.NumberFormat.Clone() as NumberFormatInfo;
                NumberFormatInfo.CurrencySymbol = Symbole.Trim();
                NumberFormatInfo.CurrencyGroupSeparator = "";
                NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

                if (DataARemettre != DateTime.MinValue)
                {
                    // The placeholder order prints the label, then the date, then the
                    // payment-currency amount, then the converted amount.
                    WriteLn(string.Format("{0} {3} {2} {1}", 
                        FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 20 - 13 - Symbole.Length - _Symbole.Length), 
                        FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length), 
                        FormatString.PadLeft(string.Format(NumberFormatInfo, "{0:c}", Devise), 10 + Symbole.Length), 
                        FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10)));
                }
                else
                {
                    // Same layout without the date: label, then payment-currency amount, then
                    // converted amount.
                    WriteLn(string.Format("{0} {2} {1}", 
                        FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 20 - 2 - Symbole.Length - _Symbole.Length), 
                        FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length), 
                        FormatString.PadLeft(string.Format(NumberFormatInfo, "{0:c}", Devise), 10 + Symbole.Length)));
                }
            }
		}
        #endregion Methods public

        #region Methods protected
        /// <summary>
        /// Only the first row is read, and a missing row throws UEG_Exception. Column 0
        /// (no_magasin) is skipped, and indices 1 to 12 follow the SELECT order in _Print, so any
        /// change to the query must keep them in line.
        /// </summary>
        protected void Read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            if (!SqlDataResult.DataReader.Read()) throw new UEG_Exception(16777263);
            Reader.CancelCheck();

            _InfoTicket.Nom = SqlDataResult.DataReader.GetString(1);
            _InfoTicket.Adresss1 = SqlDataResult.DataReader.GetString(2);
            _InfoTicket.Adresss2 = SqlDataResult.DataReader.GetString(3);
            _InfoTicket.Adresss3 = SqlDataResult.DataReader.GetString(4);
            _InfoTicket.Code_Postal = SqlDataResult.DataReader.GetString(5);
            _InfoTicket.Ville = SqlDataResult.DataReader.GetString(6);
            _InfoTicket.Tel = SqlDataResult.DataReader.GetString(7);
            _InfoTicket.Fax = SqlDataResult.DataReader.GetString(8);
            _InfoTicket.Mail = SqlDataResult.DataReader.GetString(9);
            _InfoTicket.Web = SqlDataResult.DataReader.GetString(10);
            _InfoTicket.Pays = SqlDataResult.DataReader.GetString(11);
            _InfoTicket.Province = SqlDataResult.DataReader.GetString(12);
        }

        /// <summary>
        /// Returns false for null, an empty string and the "%nil%" marker.
        /// </summary>
        protected bool TestChamp(string Donnee)
        {
            return (Donnee != null && Donnee != "%nil%" && Donnee != "");
        }
        #endregion
        #region Tva
        /// <summary>
        /// Tax totals for one rate: Taux is the Taxe1 key, and HT and TTC are sums in the converted
        /// currency.
        /// </summary>
        protected class cTva
        {
            public decimal Taux;
            public decimal HT;
            public decimal TTC;

            public cTva(decimal Taux)
            {
                this.Taux = Taux;
            }
        }

        /// <summary>
        /// Orders tax groups by Taux in ascending order.
        /// </summary>
        protected class CompTva : IComparer<cTva>
        {
            #region IComparer<cTva> Membre

            public int Compare(cTva x, cTva y)
            {
                return x.Taux.CompareTo(y.Taux);
            }

            #endregion
        }
        #endregion
    }
}
