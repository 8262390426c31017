/*
 * Builds a line-item report of invoices, with one row per invoice line grouped by invoice number
 * and line position. A subclass loads the invoices into Bills through DBConstruct. OnBuild then
 * attaches the issuer contact to every bill, either as a fixed contact taken from the options or
 * as store or company records loaded by number. It then defines the report levels and columns and
 * pushes each line's values in column order. The contact loaders share one pattern: build an SQL
 * query with an IN list, run it through SQLDirectReader, and let a row handler fill a dictionary
 * passed in as ContextData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using DalvaFen;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using VReport.ReportDatas;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using logger;
using PdfSharp.Drawing;

using System.Data;
using System.Data.SqlClient;

namespace EditionsSpec.Facture
{
    /// <summary>
    /// Abstract base for invoice-style reports: subclasses supply the report name and the database
    /// loading, and this class handles issuer lookup, column layout and data rows.
    /// </summary>
    public abstract class BillingLikeBuilder : VReport.VReport
    {
        /// <summary>
        /// Name passed to SetName once the data has been loaded in OnBuild.
        /// </summary>
        protected abstract string GetReportName();

        /// <summary>
        /// Called by OnBuild after Bills has been cleared and while the pooled connection is held;
        /// it must fill Bills, giving each bill a Fournisseur whose No is the store or company key
        /// that AffecteVendeurs looks up.
        /// </summary>
        protected abstract void DBConstruct(ProgressTraitment BuildTraitment, System.Globalization.CultureInfo RenderCulture, IDbConnection SqlConnection);

        #region Constructeurs et variables
        /// <summary>
        /// Fallback culture returned by GetCulture; starts as the current LoadPack culture and is
        /// replaced by the render culture at the start of every OnBuild.
        /// </summary>
        System.Globalization.CultureInfo _OriginalRenderCulture = LoadPack.CurrentCulture;

        /// <summary>
        /// Invoices of the current build; OnBuild clears the list before DBConstruct, so bills from
        /// an earlier build never carry over.
        /// </summary>
        public readonly List<Facture> Bills = new List<Facture>();

        /// <summary>
        /// Read at build time to pick the issuer method, the TTC or HT amounts, the photo column
        /// and translation; set by the constructor from the user parameters.
        /// </summary>
        public CronArgsFactures OptionsFactures = null;

        public BillingLikeBuilder(IParamsValues UserParam)
            : base(UserParam)
        {
            OptionsFactures = GetDefaultOptions(UserParam);
        }
        #endregion

        #region Processus
        /// <summary>
        /// Returns the client's own culture only when translation is on and the bill's client has
        /// one; a null bill, translation off, or a client without a culture all fall back to the
        /// culture recorded by OnBuild.
        /// </summary>
        protected System.Globalization.CultureInfo GetCulture(Facture Facture)
        {
            if (Facture != null && OptionsFactures.Traduire)
            {
                if (Facture.Client.RenderCulture != null)
                    return Facture.Client.RenderCulture;
            }
            return _OriginalRenderCulture;
        }

        /// <summary>
        /// Maps user parameters to invoice options: a non-empty custom company name selects the
        /// fixed Autre issuer and copies every custom address field, otherwise the
        /// FacturesC_Emetteur flag chooses between the selling company and the selling store.
        /// </summary>
        public static CronArgsFactures GetDefaultOptions(IParamsValues UserParams)
        {
            CronArgsFactures FOptions = new CronArgsFactures();

            // Any exception from the parameter reads is swallowed, so the caller gets whatever
            // fields were set before the failure plus the defaults of a new CronArgsFactures.
            try
            {
                string ICustomNom = UserParams.GetString("FacturesC_EmetteurC_RS");
                if (ICustomNom != "")
                {
                    FOptions.Emetteur = CronArgsFactures.FacturesAdrMethods.Autre;
                    FOptions.CustomNom = ICustomNom;
                    FOptions.CustomAdr1 = UserParams.GetString("FacturesC_EmetteurC_ADR1");
                    FOptions.CustomAdr2 = UserParams.GetString("FacturesC_EmetteurC_ADR2");
                    FOptions.CustomCP = UserParams.GetString("FacturesC_EmetteurC_CP");
                    FOptions.CustomVille = UserParams.GetString("FacturesC_EmetteurC_VILLE");
                    FOptions.CustomPays = UserParams.GetString("FacturesC_EmetteurC_PAYS");
                    FOptions.CustomTel = UserParams.GetString("FacturesC_EmetteurC_TEL");
                    FOptions.CustomFax = UserParams.GetString("FacturesC_EmetteurC_FAX");
                    FOptions.CustomEmail = UserParams.GetString("FacturesC_EmetteurC_EMAIL");
                    FOptions.CustomSite = UserParams.GetString("FacturesC_EmetteurC_SITE");
                    FOptions.CustomSIRET = UserParams.GetString("FacturesC_EmetteurC_RCS");
                }
                else
                {
                    if (UserParams.GetBool("FacturesC_Emetteur"))
                        FOptions.Emetteur = CronArgsFactures.FacturesAdrMethods.SocieteVendeuse;
                    else
                        FOptions.Emetteur = CronArgsFactures.FacturesAdrMethods.MagasinVendeur;
                }

                FOptions.UseTTC = UserParams.GetBool("FacturesC_ttc");
                FOptions.Traduire = UserParams.GetBool("FacturesC_Trad");
                FOptions.TitreMixe = UserParams.GetBool("FacturesC_Mixte");
                FOptions.EquivSecondeMonnaie = UserParams.GetBool("FacturesC_EqSM");

                // These two are forced regardless of the user parameters.
                FOptions.SeulementFactureAvecSoldeNonNul = false;
                FOptions.MontrerSIRET = true;
            }
            catch
            {
            }

            return FOptions;
        }

        /// <summary>
        /// Loads store contacts for the given store numbers in one query, keyed by store number;
        /// the logo comes from the store photo of the invoice-logo type, and COALESCE turns a
        /// missing photo into an empty string.
        /// </summary>
        protected Dictionary<string, Facture.ContactFacture> GetContactMagasins(ProgressTraitment ParentTraitment, IDbConnection SqlConnection, IEnumerable<string> NoMags)
        {
            Dictionary<string, Facture.ContactFacture> Contacts = new Dictionary<string, Facture.ContactFacture>();

            StringBuilder SB = new StringBuilder();
            SB.Append("SELECT m.no_magasin, ");
            // The store name spans several columns produced by ChampSqlMagasin, and the row
            // handler skips exactly NbSqlField_Magasin of them, so the two must stay in step with
            // each other.
            SB.Append(DalvaFen.ProcedureFormatage.ChampSqlMagasin("m", "s"));
            SB.Append(", m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, m.fax, m.mail1, m.web1, p.pays, p.province, COALESCE(ph.data, '') ");
            SB.Append("FROM magasin AS m LEFT JOIN societe AS s ON (s.no_societe = m.no_societe) LEFT JOIN pays AS p ON (p.no_pays = m.no_pays) LEFT JOIN magasinphoto AS mp ON (mp.no_magasin = m.no_magasin AND mp.type = '");
            SB.Append(((int)DalvaFen.LogoMagasin.Facture).ToString());
            SB.Append("') LEFT JOIN listesequencephoto AS lsp ON (lsp.no_sequencephoto = mp.no_sequencephoto) ");
            SB.Append("LEFT JOIN photo AS ph ON (ph.no_photo = lsp.no_photo)");
            SB.Append("WHERE m.no_magasin IN (");
            SB.Append(DalvaFen.StringSQL.GenerationIN(NoMags));
            SB.Append(")");

            SQLDirectReader reader_mag = new SQLDirectReader(SqlConnection, SB.ToString());
            // The handler receives the dictionary through ContextData; the same object is returned
            // after Execute, filled by the handler.
            reader_mag.ContextData = Contacts;
            reader_mag.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_mag_DatasTraitment);
            reader_mag.Execute(ParentTraitment);

            return Contacts;
        }

        /// <summary>
        /// Reads store rows in the exact column order of the query in GetContactMagasins. When a
        /// store appears on several rows, for example through several matching photos, the first
        /// row wins because later rows with the same key are skipped.
        /// </summary>
        private void reader_mag_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, Facture.ContactFacture> Contacts = (Dictionary < string, Facture.ContactFacture > )Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                // Running column index; each read post-increments it, so reordering the SELECT
                // list requires reordering these reads.
                int IcpField = 0;

                Facture.ContactFacture Contact = new Facture.ContactFacture();

                Contact.No = SqlDataResult.DataReader.GetString(IcpField++);
                if (!Contacts.ContainsKey(Contact.No))
                {
                    Contact.Titre = "";
                    // The name is formatted from the block of columns starting at index 1; with N
                    // name columns, adresse1 is then read at index 1 + N.
                    Contact.Nom = DalvaFen.ProcedureFormatage.PMagasin(UserParams, DalvaFen.ProcedureFormatage.ExtractObjects(SqlDataResult.DataReader, IcpField, DalvaFen.ProcedureFormatage.NbSqlField_Magasin));
                    IcpField += DalvaFen.ProcedureFormatage.NbSqlField_Magasin;
                    Contact.Adresse1 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Adresse2 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Adresse3 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.CP = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Ville = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Tel1 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Fax = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Email = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.WebSite = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Pays = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Province = SqlDataResult.DataReader.GetString(IcpField++);
                    string ILogoData = SqlDataResult.DataReader.GetString(IcpField++);
                    // An empty logo string means no photo row, and Logo is left unset.
                    if (ILogoData != "")
                        Contact.Logo = XImageGdi.FromGdiPlusImage(StringSQL.ImgFromSQL(ILogoData));

                    Contacts.Add(Contact.No, Contact);
                }
            }
        }
        /// <summary>
        /// Loads company contacts keyed by company number; the logo comes from the company's photo
        /// sequence, and a missing photo becomes an empty string through COALESCE.
        /// </summary>
        protected Dictionary<string, Facture.ContactFacture> GetContactSocietes(ProgressTraitment ParentTraitment, IDbConnection SqlConnection, IEnumerable<string> NoSocietes)
        {
            Dictionary<string, Facture.ContactFacture> Contacts = new Dictionary<string, Facture.ContactFacture>();

            StringBuilder SB = new StringBuilder();
            SB.Append("SELECT s.no_societe, s.nom, ");
            SB.Append("s.adresse1, s.adresse2, s.adresse3, s.code_postal, s.ville, s.tel1, s.fax, s.mail1, s.web1, s.siret, p.pays, p.province, COALESCE(ph.data, '')");
            SB.Append("FROM societe AS s LEFT JOIN pays AS p ON (p.no_pays = s.no_pays) ");
            SB.Append("LEFT JOIN listesequencephoto AS lsp ON (lsp.no_sequencephoto = s.no_sequencephoto)");
            SB.Append("LEFT JOIN photo AS ph ON (ph.no_photo = lsp.no_photo)");
            SB.Append("WHERE s.no_societe IN (");
            SB.Append(DalvaFen.StringSQL.GenerationIN(NoSocietes));
            SB.Append(")");

            SQLDirectReader reader_soc = new SQLDirectReader(SqlConnection, SB.ToString());
            reader_soc.ContextData = Contacts;
            reader_soc.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_soc_DatasTraitment);
            reader_soc.Execute(ParentTraitment);

            return Contacts;
        }
        /// <summary>
        /// Reads company rows in the order of the query in GetContactSocietes; duplicates of a
        /// company number keep the first row.
        /// </summary>
        private void reader_soc_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, Facture.ContactFacture> Contacts = (Dictionary < string, Facture.ContactFacture > )Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                int IcpField = 0;

                Facture.ContactFacture Contact = new Facture.ContactFacture();
                Contact.No = SqlDataResult.DataReader.GetString(IcpField++);
                if (!Contacts.ContainsKey(Contact.No))
                {
                    Contact.Titre = "";
                    Contact.Nom = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Adresse1 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Adresse2 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Adresse3 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.CP = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Ville = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Tel1 = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Fax = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Email = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.WebSite = SqlDataResult.DataReader.GetString(IcpField++);
                    // The siret column lands in Notes, which is also where OnBuild puts the custom
                    // SIRET of a fixed issuer.
                    Contact.Notes = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Pays = SqlDataResult.DataReader.GetString(IcpField++);
                    Contact.Province = SqlDataResult.DataReader.GetString(IcpField++);
                    string ILogoData = SqlDataResult.DataReader.GetString(IcpField++);
                    if (ILogoData != "")
                        Contact.Logo = XImageGdi.FromGdiPlusImage(StringSQL.ImgFromSQL(ILogoData));

                    Contacts.Add(Contact.No, Contact);
                }
            }
        }

        /// <summary>
        /// Loads client contacts keyed by address number, using two queries over the same address
        /// list: one reaching the member through familleclient, the other through the address's own
        /// no_membre. The CASE yields 0 when no member matches, and the shared handler drops those
        /// rows.
        /// </summary>
        protected Dictionary<string, Facture.ContactFacture> GetContactClientsByNoAddr(ProgressTraitment ParentTraitment, IDbConnection SqlConnection, IEnumerable<string> NoAddr)
        {
            Dictionary<string, Facture.ContactFacture> Contacts = new Dictionary<string, Facture.ContactFacture>();

            StringBuilder SB = new StringBuilder();
            SB.Append("SELECT a.typeadresse, CASE WHEN m.no_membre IS NULL THEN 0 ELSE a.no_adresses END, m.ident, m.nom, m.prenom, a.raisonsociale, ");
            SB.Append("a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, a.tel1, a.fax, p.pays, p.province, p.codeiso ");
            SB.Append("FROM adresses AS a LEFT JOIN familleclient AS fc ON (fc.no_adresses = a.no_adresses) LEFT JOIN membre AS m ON (m.no_familleclient = fc.no_familleclient) LEFT JOIN pays AS p ON (p.no_pays = a.no_pays) ");
            SB.Append("WHERE a.no_adresses IN (");
            SB.Append(DalvaFen.StringSQL.GenerationIN(NoAddr));
            SB.Append(")");
            StringBuilder SBFamilleClient = new StringBuilder();
            SBFamilleClient.Append("SELECT a.typeadresse, CASE WHEN m.no_membre IS NULL THEN 0 ELSE a.no_adresses END, m.ident, m.nom, m.prenom, a.raisonsociale, ");
            SBFamilleClient.Append("a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, a.tel1, a.fax, p.pays, p.province, p.codeiso ");
            SBFamilleClient.Append("FROM adresses AS a LEFT JOIN membre AS m ON (a.no_membre = m.no_membre) LEFT JOIN pays AS p ON (p.no_pays = a.no_pays) ");
            SBFamilleClient.Append("WHERE a.no_adresses IN (");
            SBFamilleClient.Append(DalvaFen.StringSQL.GenerationIN(NoAddr));
            SBFamilleClient.Append(")");

            List<SQLQuery> Queries = new List<SQLQuery>();
            Queries.Add(new SQLQuery(0, SB.ToString()));
            Queries.Add(new SQLQuery(0, SBFamilleClient.ToString()));

            // Both queries feed the same handler and dictionary, so a row from the second query
            // can overwrite fields already filled by the first one for the same key.
            SQLDirectReader reader_cli = new SQLDirectReader(SqlConnection, Queries.ToArray());
            reader_cli.ContextData = Contacts;
            reader_cli.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_cli_DatasTraitment);
            reader_cli.Execute(ParentTraitment);
            
            return Contacts;
        }

        /// <summary>
        /// Loads client contacts keyed by member number. SQLQuery.GetQueriesForWhere fills the {0}
        /// placeholder of each template with a condition on m.no_membre for the given numbers, once
        /// through familleclient and once through the address's no_membre; a missing member becomes
        /// '0' and is skipped.
        /// </summary>
        protected Dictionary<string, Facture.ContactFacture> GetContactClientsByNoClients(ProgressTraitment ParentTraitment, IDbConnection SqlConnection, IEnumerable<string> NoClients)
        {
            Dictionary<string, Facture.ContactFacture> Contacts = new Dictionary<string, Facture.ContactFacture>();

            StringBuilder SBFC = new StringBuilder();
            SBFC.Append("SELECT a.typeadresse, COALESCE(m.no_membre, '0'), m.ident, m.nom, m.prenom, a.raisonsociale, ");
            SBFC.Append("a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, a.tel1, a.fax, p.pays, p.province, p.codeiso ");
            SBFC.Append("FROM membre AS m LEFT JOIN familleclient AS fc ON (fc.no_familleclient = m.no_familleclient) LEFT JOIN adresses AS a ON (a.no_adresses = fc.no_adresses) LEFT JOIN pays AS p ON (p.no_pays = a.no_pays) ");
            SBFC.Append("WHERE {0}");
            StringBuilder SBM = new StringBuilder();
            SBM.Append("SELECT a.typeadresse, COALESCE(m.no_membre, '0'), m.ident, m.nom, m.prenom, a.raisonsociale, ");
            SBM.Append("a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, a.tel1, a.fax, p.pays, p.province, p.codeiso ");
            SBM.Append("FROM adresses AS a LEFT JOIN membre AS m ON (a.no_membre = m.no_membre) LEFT JOIN pays AS p ON (p.no_pays = a.no_pays) ");
            SBM.Append("WHERE {0}");

            List<SQLQuery> Queries = new List<SQLQuery>();
            Queries.AddRange(SQLQuery.GetQueriesForWhere(SBFC.ToString(), "m.no_membre", NoClients));
            Queries.AddRange(SQLQuery.GetQueriesForWhere(SBM.ToString(), "m.no_membre", NoClients));

            SQLDirectReader reader_cli = new SQLDirectReader(SqlConnection, Queries.ToArray());
            reader_cli.ContextData = Contacts;
            reader_cli.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_cli_DatasTraitment);
            reader_cli.Execute(ParentTraitment);

            return Contacts;
        }
        /// <summary>
        /// Shared by both client loaders, so their SELECT lists must keep the same sixteen columns
        /// in the same order.
        /// </summary>
        private void reader_cli_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, Facture.ContactFacture> Contacts = (Dictionary < string, Facture.ContactFacture > )Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                int IcpField = 0;

                Facture.ContactFacture Contact = new Facture.ContactFacture();

                DalvaFen.TypeAdresses TypeAddr = (TypeAdresses)SqlDataResult.DataReader.GetInt32(IcpField++);
                Contact.No = SqlDataResult.DataReader.GetString(IcpField++);
                // A key of "0" marks a row without a member, and nothing is recorded for it.
                if (Contact.No != "0")
                {
                    if ((!Contacts.ContainsKey(Contact.No)) || (true))
                    {
                        // An existing contact is updated in place rather than replaced, so for a
                        // repeated key the fields of the last row read are the ones kept.
                        if (Contacts.ContainsKey(Contact.No))
                            Contact = Contacts[Contact.No];

                        // The ident column is stored uppercased as the title.
                        Contact.Titre = SqlDataResult.DataReader.GetString(IcpField++).ToUpper();
                        Contact.Nom = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Prenom = SqlDataResult.DataReader.GetString(IcpField++);
                        // Fields shift here: raisonsociale fills Adresse1, adresse1 fills
                        // Adresse2, and adresse2 and adresse3 are joined by a newline into
                        // Adresse3.
                        Contact.Adresse1 = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Adresse2 = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Adresse3 = SqlDataResult.DataReader.GetString(IcpField++) + System.Environment.NewLine + SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.CP = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Ville = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Tel1 = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Fax = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Pays = SqlDataResult.DataReader.GetString(IcpField++);
                        Contact.Province = SqlDataResult.DataReader.GetString(IcpField++);
                        // The country's codeiso is read as an IETF language tag and turned into
                        // the client's render culture, which GetCulture uses when translation is
                        // on.
                        string ICodeLg = SqlDataResult.DataReader.GetString(IcpField++);
                        if (ICodeLg != null && ICodeLg != "")
                        {
                            try
                            {
                                // An unknown tag throws; the warning is logged and the build goes
                                // on, leaving RenderCulture as it was (null for a new contact).
                                Contact.RenderCulture = System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag(ICodeLg);
                            }
                            catch(Exception ex)
                            {
                                logger.RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Code région inconnu !"), ex));
                            }
                        }

                        // Only new contacts are added, because a reused one is already in the
                        // dictionary under the same key.
                        if (!Contacts.ContainsKey(Contact.No))
                            Contacts.Add(Contact.No, Contact);
                    }
                }
            }
        }

        /// <summary>
        /// Gives every bill in the list the same issuer contact; a null list means the builder's
        /// own Bills.
        /// </summary>
        protected void AffecteVendeur(ProgressTraitment LoadTraitment, Facture.ContactFacture Vendeur, List<Facture> ListeFactures)
        {
            if (ListeFactures == null)
                ListeFactures = Bills;

            foreach (Facture Fct in ListeFactures)
                Fct.Fournisseur = Vendeur;
        }
        /// <summary>
        /// Replaces each bill's placeholder Fournisseur with the full contact loaded from stores or
        /// companies, chosen by the method. For example, bills whose numbers are "12", "12" and "7"
        /// produce one query for ["12", "7"]. A bill with an empty or null number, or one not
        /// found, keeps its placeholder.
        /// </summary>
        protected void AffecteVendeurs(ProgressTraitment LoadTraitment, IDbConnection SqlConnection, CronArgsFactures.FacturesAdrMethods MethodeSelectionVendeur, List<Facture> ListeFactures)
        {
            if (ListeFactures == null)
                ListeFactures = Bills;

            // Distinct non-empty issuer numbers, so each store or company is queried once.
            List<string> AllVendeurs = new List<string>();
            foreach(Facture Fct in ListeFactures)
            {
                if (Fct.Fournisseur.No != null && Fct.Fournisseur.No != "")
                    if (!AllVendeurs.Contains(Fct.Fournisseur.No))
                        AllVendeurs.Add(Fct.Fournisseur.No);
            }

            Dictionary<string, Facture.ContactFacture> Vendeurs = null;
            // Magasin and MagasinVendeur both read stores, and SocieteVendeuse and Societe both
            // read companies.
            switch (MethodeSelectionVendeur)
            {
                case CronArgsFactures.FacturesAdrMethods.Magasin:
                case CronArgsFactures.FacturesAdrMethods.MagasinVendeur:
                    Vendeurs = GetContactMagasins(LoadTraitment, SqlConnection, AllVendeurs.ToArray());
                    break;
                case CronArgsFactures.FacturesAdrMethods.SocieteVendeuse:
                case CronArgsFactures.FacturesAdrMethods.Societe:
                    Vendeurs = GetContactSocietes(LoadTraitment, SqlConnection, AllVendeurs.ToArray());
                    break;
            }

            foreach(Facture Fct in ListeFactures)
            {
                if (Fct.Fournisseur.No != null && Fct.Fournisseur.No != "")
                {
                    if (Vendeurs.ContainsKey(Fct.Fournisseur.No))
                        Fct.Fournisseur = Vendeurs[Fct.Fournisseur.No];
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads the bills, resolves their issuers, sets the report layout and returns one data row
        /// per invoice line. The progress counter is bumped three times: before loading, before
        /// creating the DataSet and after creating it.
        /// </summary>
        protected override VReport.ReportDatas.DataSet OnBuild(ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, System.Globalization.CultureInfo RenderCulture)
        {
            BuildTraitment.Stats.ChangeToStep(0, 3);
            BuildTraitment.Stats.CurrentNbMade++;
            // Recorded before DBConstruct so that GetCulture, when called during loading, already
            // falls back to this render's culture.
            _OriginalRenderCulture = RenderCulture;
            Bills.Clear();
            // The pooled connection is used for loading and issuer lookup only; the finally block
            // returns it to the pool even if DBConstruct or a lookup throws.
            IDbConnection SqlConnection = SQLLink.GetConnection(BuildTraitment);
            try
            {
                DBConstruct(BuildTraitment, RenderCulture, SqlConnection);

                // Autre uses the fixed custom address from the options; every other method loads
                // the issuer by number from the database.
                CronArgsFactures.FacturesAdrMethods MethodeSelectionVendeur = OptionsFactures.Emetteur;
                switch (MethodeSelectionVendeur)
                {
                    case CronArgsFactures.FacturesAdrMethods.Autre:
                        {
                            Facture.ContactFacture EmetteurFixe = new Facture.ContactFacture();
                            EmetteurFixe.No = OptionsFactures.CustomNo;
                            EmetteurFixe.Nom = OptionsFactures.CustomNom;
                            EmetteurFixe.Adresse1 = OptionsFactures.CustomAdr1;
                            EmetteurFixe.Adresse2 = OptionsFactures.CustomAdr2;
                            EmetteurFixe.CP = OptionsFactures.CustomCP;
                            EmetteurFixe.Ville = OptionsFactures.CustomVille;
                            EmetteurFixe.Pays = OptionsFactures.CustomPays;
                            EmetteurFixe.Fax = OptionsFactures.CustomFax;
                            EmetteurFixe.Tel1 = OptionsFactures.CustomTel;
                            // The custom SIRET goes into Notes, matching the field the company
                            // loader fills from the siret column.
                            EmetteurFixe.Notes = OptionsFactures.CustomSIRET;
                            EmetteurFixe.Email = OptionsFactures.CustomEmail;
                            EmetteurFixe.WebSite = OptionsFactures.CustomSite;

                            AffecteVendeur(BuildTraitment, EmetteurFixe, Bills);
                        }
                        break;
                    default:
                        AffecteVendeurs(BuildTraitment, SqlConnection, OptionsFactures.Emetteur, Bills);
                        break;
                }
            }
            finally
            {
                SQLLink.Delock(SqlConnection);
            }

            Options |= VReport.Constantes.ReportOptions.HideHeaders;

            SetName(GetReportName());

            // The net result of these flag changes is: footers hidden, headers shown, no lines
            // drawn, and sub-value columns, hidden details, first-sub-level grouping and same-page
            // ignoring all turned off.
            Options &= ~VReport.Constantes.ReportOptions.SubValueColumns;
            Options &= ~VReport.Constantes.ReportOptions.HideDetails;
            Options &= ~VReport.Constantes.ReportOptions.GroupByFirstSubLevel;
            Options &= ~VReport.Constantes.ReportOptions.IgnoreSamePage;

            Options |= VReport.Constantes.ReportOptions.HideFooters;
            Options &= ~VReport.Constantes.ReportOptions.HideHeaders;
            Options |= ReportOptions.NoLines;

            // Descriptors are cleared so that a second build on the same instance does not add the
            // columns and levels again.
            ColumnsDesc.Clear();
            LevelsDesc.Clear();
            DetailsDesc.Clear();
            Description[RenderCulture] = "";
            // Only this title is translated into the render culture; the level and column labels
            // below are translated through LoadPack.Translate without a culture argument.
            RefTitle[RenderCulture] = LoadPack.Translate(RenderCulture, "Lg.");

            // Niveau
            int IColIndex = 0;
            // Two levels, invoice number then line position, which match the first two values
            // passed to each AddData call.
            LevelsDesc.Add(new LevelParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("No."), "", "", ElementFieldType.Texte));
            LevelsDesc.Add(new LevelParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("No. Ligne"), "", "", ElementFieldType.Texte));

            // Column indices restart at 0 because columns are numbered separately from levels.
            IColIndex = 0;
            // Colonne
            if (OptionsFactures.TypePhoto != CronArgsFactures.PhotoFacture.None)
            {
                ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("Photo"), "", "", ElementFieldType.Image, VReport.Constantes.VReportAgregatMode.Invariant));
                string Int_FixedSize = null;
                // Max gives a sizing string twice as long as Min; any other photo type leaves
                // FixedSizeTo null.
                switch (OptionsFactures.TypePhoto)
                {
                    case CronArgsFactures.PhotoFacture.Max: Int_FixedSize = "WWWWWWWW"; break;
                    case CronArgsFactures.PhotoFacture.Min: Int_FixedSize = "WWWW"; break;
                }
                ColumnsDesc[ColumnsDesc.Count - 1].FixedSizeTo = Int_FixedSize;
            }
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("Réf."), "", "", ElementFieldType.Texte, VReport.Constantes.VReportAgregatMode.Invariant));
            ColumnsDesc[ColumnsDesc.Count - 1].NormalStyle.TextStyle |= FontStyle.Bold;
            // Set before the increment, so it is the index of Désignation: 1 without a photo
            // column and 2 with one.
            AutoSizeableColumn = IColIndex;
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("Désignation"), "", "", ElementFieldType.Texte, VReport.Constantes.VReportAgregatMode.Invariant));
            ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("%TVA"), "", LoadPack.Translate("Taux de TVA appliqué à cet article"), ElementFieldType.Percentage, VReport.Constantes.VReportAgregatMode.Invariant));
            if (OptionsFactures.UseTTC)
                ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("P.U.TTC."), "", "", ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Invariant));
            else
                ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("P.U.HT."), "", "", ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Invariant));

                // Added in every case; the preceding if/else ends at the statement just above.
                ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("Qté."), "", "", ElementFieldType.Quantity, VReport.Constantes.VReportAgregatMode.Invariant));
            if (OptionsFactures.UseTTC)
                ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("Montant TTC."), "", LoadPack.Translate("Montant toutes taxes comprises"), ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Invariant));
            else
                ColumnsDesc.Add(new ColumnParameter(RenderCulture, IColIndex++, "", LoadPack.Translate("Montant HT."), "", LoadPack.Translate("Montant hors taxes"), ElementFieldType.Money, VReport.Constantes.VReportAgregatMode.Invariant));

            BuildTraitment.Stats.CurrentNbMade++;
            // The DataSet is built against this report after all descriptors are set, so it sees
            // the final columns.
            VReport.ReportDatas.DataSet DataReturn = new VReport.ReportDatas.DataSet(BuildTraitment, SQLLink, this, RenderCulture);
            BuildTraitment.Stats.CurrentNbMade++;

            foreach (Facture Fct in Bills)
            {
                // Position restarts at 1 for each invoice, so lines are numbered 1, 2, 3… within
                // their bill.
                int IPositionOnBill = 1;
                foreach (Facture.DetFacture Fd in Fct.Details)
                {
                    decimal DevisePuUnitRoundedDet;
                    decimal DeviseMontantRoundedDet;

                    // The unit price and amount are taken TTC or HT to match the column headers
                    // chosen above, and converted through the bill's ConvertToDevise with
                    // TailleDecimal as the precision.
                    if (OptionsFactures.UseTTC)
                    {
                        DevisePuUnitRoundedDet = Fct.ConvertToDevise(Fd.PUTTC, UserParams.Comportement.TailleDecimal);
                        DeviseMontantRoundedDet = Fct.ConvertToDevise(Fd.MontantTTC, UserParams.Comportement.TailleDecimal);
                    }
                    else
                    {
                        DevisePuUnitRoundedDet = Fct.ConvertToDevise(Fd.PUHT, UserParams.Comportement.TailleDecimal);
                        DeviseMontantRoundedDet = Fct.ConvertToDevise(Fd.MontantHT, UserParams.Comportement.TailleDecimal);
                    }

                    // The argument count must match the layout: with a photo column there are 2
                    // level values plus 7 columns, the photo sequence number coming right after
                    // the position; without one there are 2 plus 6.
                    if (OptionsFactures.TypePhoto != CronArgsFactures.PhotoFacture.None)
                    {
                        DataReturn.AddData(Fct.NoFacture,
                        IPositionOnBill++,
                        Fd.NoSequencePhoto,
                        Fd.Ref,
                        Fd.Designation,
                        Fd.TauxTVA,
                        DevisePuUnitRoundedDet,
                        Fd.Qte,
                        DeviseMontantRoundedDet
                        );
                    }
                    else
                    {
                        DataReturn.AddData(Fct.NoFacture,
                        IPositionOnBill++,
                        Fd.Ref,
                        Fd.Designation,
                        Fd.TauxTVA,
                        DevisePuUnitRoundedDet,
                        Fd.Qte,
                        DeviseMontantRoundedDet
                        );
                    }
                }
            }

            return DataReturn;
        }

        /// <summary>
        /// The default formatter for these reports is a PBillFormat.
        /// </summary>
        public override VReport.Formaters.VReportFormater CreateDefaultFormater()
        {
            return new PBillFormat();
        }
    }
}
