/*
 * Imports sales files into the database as a scheduled task. Run fetches files whose names start
 * with ventes into a working folder: over FTP when the configured URL has a host, otherwise from a
 * local folder. It expands zip archives there, then reads every file line by line. A type 1 record
 * opens a debit with its register, day and customer card, type 2 adds a sale detail and type 3
 * adds a payment. Each new header, and the end of each file, hands the pending debit to
 * WriteLigVte, which cancels leftover stored lines, checks the balance and writes the debit.
 * Errors are reported through OutArgs; some skip a file, others end the whole run.
 */
using NetworkLayer;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using TemplateObjet;
using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using LoadResources;
using NetworkLayer.Utilitaires;
using evleNex;
using mellaNia;
using mellaNia.Common;
using GestionBase;
using mellaNia.EDI;

namespace evleNex
{
	public class TacheRalvemexImportVente : CronTacheWithArgs<CronArgsRalvemexImportVente> 
	{
     
        private Dictionary<string, string> _Pays = new Dictionary<string, string>(); // Liste des pays

        protected override void Run( ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            // Cleared at the start. Each later error sets it again and overwrites Message, so only
            // the last error message remains.
            OutArgs.IsError = false;

            try 
            {	
                // Used as a set of file names: first the files fetched, then, after Clear, every
                // file found in the working folder.
                Dictionary<String, String>             	ListeFile = new Dictionary<String, String>();           // List d'émission
                // The working folder sits under the current directory, is named after the daemon's
                // licence and is built with Windows separators.
                String                                  cheminTravail   = System.Environment.CurrentDirectory + "\\TempImport-" + Environment.Daemon.Licence.Name;
                DirectoryInfo                           diTemp = null;
	
                // An existing folder is emptied but kept, since DeleteDossier removes its content
                // and not the folder itself.
                if (Directory.Exists(cheminTravail))
                {
                    diTemp = new DirectoryInfo(cheminTravail);
                    DeleteDossier(cheminTravail);
                }
                else
                    diTemp = Directory.CreateDirectory(cheminTravail);

                // A configured host selects FTP; an empty host means URL.Path names a folder on
                // disk or on the network.
                if (_Configuration.URL.Host != "")
                {
                    FtpClient Ftp   = new FtpClient(Environment.Daemon.Config.Proxy);
                    Ftp.URL         = _Configuration.URL;
                    Ftp.Login(CronTraitment);
				
                    try
                    {
                        String[] Files = Ftp.GetFileList(CronTraitment);

                        foreach (String zzFile in Files)
                        {
                            String zFile = zzFile;

                            // Each file is taken once, and only when its name passes
                            // _ControleMapp.
                            if (!ListeFile.ContainsKey(zFile) && _ControleMapp(zFile))
                            {
                                ListeFile.Add(zFile, "");
                                // Rapatriement du fichier
                                Ftp.Download(CronTraitment, zFile, cheminTravail + "\\" + zFile);
                            }
                        }
                    }   
                    finally
                    {
                        // The FTP session is closed even when listing or a download fails.
                        Ftp.Close();
                    }
                }
                else 
                {
                    // The path is normalised inside the configuration itself: slashes become
                    // backslashes and trailing separators are removed, so 'in/ventes/' becomes
                    // 'in\ventes'.
                    _Configuration.URL.Path = _Configuration.URL.Path.Replace('/','\\').TrimEnd('\\');
                    // Only files directly in the folder are listed; subfolders are not searched.
                    FileInfo[] Files = new DirectoryInfo(_Configuration.URL.Path).GetFiles();
				
                    foreach (FileInfo fileinfo in Files)
                    {
                        if (!ListeFile.ContainsKey(fileinfo.Name) && _ControleMapp(fileinfo.Name))
                        {
                            // The copy overwrites any file of the same name already in the working
                            // folder.
                            ListeFile.Add(fileinfo.Name, "");
                            // Rapatriement du fichier
                            fileinfo.CopyTo(cheminTravail + "\\" + fileinfo.Name, true);
                        }
                    }
                }

                // Décompression 
                foreach (String name in ListeFile.Keys)
                {
                    String zFile = name;

                    // '.ZIP' anywhere in the upper-cased name marks an archive, as in
                    // ventes0042.zip.
                    if (zFile.ToUpper().IndexOf(".ZIP") >= 0)
                    {
                        // traitement des archives
                        FileInfo FInfo  = new FileInfo(cheminTravail + "\\" + zFile);
                        // The archive is opened from its copy in the working folder, not from the
                        // source.
                        FileStream FS   = new FileStream(cheminTravail + "\\" + zFile, FileMode.Open);
                        try
                        {
                            ZipSecurizedArchiveReader zip  = new ZipSecurizedArchiveReader(FS);
                            zip.SansDossier                = true;
                            zip.Password                   = null;
                            try
                            {
                                // Archive content is expanded into the working folder itself,
                                // beside the fetched files.
                                zip.ExpandTo(cheminTravail);
                            }
                            finally
                            {
                                zip.Close();
                            }
                        }
                        finally
                        {
                            FS.Close();
                        }

                        // The archive is deleted after expansion, so the folder listing below does
                        // not read it as a sales file.
                        FInfo.Delete();    
                    }
                }
                // The list is rebuilt from the folder contents. Files expanded from archives are
                // therefore imported even when their names do not start with ventes, and
                // subfolders are skipped.
                ListeFile.Clear();    

                // Traitement des fichiers
                FileSystemInfo[] files = diTemp.GetFileSystemInfos();
                foreach (FileSystemInfo fi in files)
                {
                    //Retour si dossier
                    if ((fi.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                        continue;
                    
                    ListeFile.Add(fi.Name, "");
                }

                // Field descriptions of the member and address tables; Dc_nom and Dc_prenom give
                // the sizes that names of created members are cut to.
                InfoTable                               infoMembre  = Environment.Daemon.SqlPool.BaseSchema.ReturnObject("membre");
                InfoTable                               infoAdresse = Environment.Daemon.SqlPool.BaseSchema.ReturnObject("adresses");

                DescriptionChamp                        Dc_ident    = infoMembre.Champs.ReturnObject("ident");
                DescriptionChamp                        Dc_nom      = infoMembre.Champs.ReturnObject("nom");
                DescriptionChamp                        Dc_prenom   = infoMembre.Champs.ReturnObject("prenom");
                DescriptionChamp                        Dc_mail     = infoMembre.Champs.ReturnObject("mail");
                DescriptionChamp                        Dc_Tel1     = infoMembre.Champs.ReturnObject("tel1");
                DescriptionChamp                        Dc_Tel2     = infoMembre.Champs.ReturnObject("tel2");

                DescriptionChamp                        Dc_Adresse1       = infoAdresse.Champs.ReturnObject("adresse1");
                DescriptionChamp                        Dc_Adresse2       = infoAdresse.Champs.ReturnObject("adresse2");
                DescriptionChamp                        Dc_Adresse3       = infoAdresse.Champs.ReturnObject("adresse3");
                DescriptionChamp                        Dc_codepostal     = infoAdresse.Champs.ReturnObject("code_postal");
                DescriptionChamp                        Dc_Ville          = infoAdresse.Champs.ReturnObject("ville");
                DescriptionChamp                        Dc_telephone1     = infoAdresse.Champs.ReturnObject("tel1");
                DescriptionChamp                        Dc_fax            = infoAdresse.Champs.ReturnObject("fax");
                DescriptionChamp                        Dc_PassWord       = infoAdresse.Champs.ReturnObject("motdepasse ");

                foreach (String name in ListeFile.Keys)
                {
                    using (StreamReader Read = new StreamReader(cheminTravail + "\\" + name))
                    {
                        String                                    no_magasin      = "";
                        String                                    no_pays         = "";
                        // The store code is read from characters 6 to 9 of the file name:
                        // ventes0042_01.txt gives '0042', so 42. A name too short, or with
                        // non-digits there, skips the file without an error.
                        Int32                                     code_magasin    = 0;

                        // Tax groups are cached per file, keyed by group number, so each group is
                        // loaded at most once per file.
                        Dictionary<string, LGroupe_Taxe>          liste_Groupe    = new Dictionary<string,LGroupe_Taxe>();

                        // On récup le code magasin à partir du fichier
                        try
                        {
                            // VENTESX999999999999.txt
                            code_magasin = Convert.ToInt32(name.Substring(6, 4));
                        }
                        catch
                        {
                            continue;
                        }
                        // On cherche le no_magasin à partir du code magasin
                        SQLDirectReader ReaderMagasin = new SQLDirectReader(SqlConnection, String.Format("SELECT no_magasin, no_pays FROM magasin WHERE code_magasin = {0}", code_magasin));
                        ReaderMagasin.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();

                                no_magasin  = SqlDataResult.DataReader.GetString(0);
                                no_pays     = SqlDataResult.DataReader.GetString(1);
                            }
                        };
                        ReaderMagasin.Execute(CronTraitment);

                        // Unknown store: the error is recorded and the next file is read, so the
                        // run continues.
                        if (no_magasin == "")
                        {
                            OutArgs.IsError = true;
                            OutArgs.Message = LoadPack.StringFormat("Le magasin {0} n'existe pas", code_magasin);
                            continue;
                        }

                        // Instruction des ventes
                        Instructions                            Instruction = new Instructions();

                        // Entete
                        TLigVte     ligvte          = null;
                        // State of the pending debit: its register and day, plus the counts of
                        // detail and payment records read since its header. WriteLigVte uses these
                        // counts to cancel stored lines beyond them.
                        Int32       caisse          = 0;
                        DateTime    datevte         = DateTime.MinValue;

                        Int32       NoLigneDetVente = 0;
                        Int32       NoLigneRegl     = 0;
                        Boolean     create          = false;

                        while (!Read.EndOfStream)
                        {
                            //lecture d'une ligne

                            String                Ligne = Read.ReadLine();
                            // Fields are split on semicolons. Amounts in the records use a comma
                            // as decimal separator, which is replaced by a dot before conversion.
                            List<String>          Datatemps = LecteurFile.AvSplit(Ligne, TSeparateur.PointVirgule);

                            // Record types: 1 is a header, 2 a sale detail, 3 a payment; any other
                            // type is ignored.
                            switch (Datatemps[0])
                            {
                                // A header first writes the previous debit; on the first header of
                                // a file ligvte is null and nothing is written. An unbalanced
                                // previous debit ends the whole run, leaving the rest of this file
                                // and all later files unread.
                                case "1":
                                    #region entete

                                    // Ecriture de ligvte
                                    if (WriteLigVte(ligvte, NoLigneDetVente, NoLigneRegl, datevte, code_magasin, no_magasin, caisse, CronTraitment, SqlConnection,OutArgs))
                                        return;

                                    // Création de l'entete
                                    NoLigneDetVente = 0;
                                    // Detail and payment positions restart at zero for the new
                                    // debit.
                                    NoLigneRegl = 0;
                                    ligvte = null;

                                    // Header fields used are: 2 register, 3 sale day, 4 debit
                                    // number, 5 and 6 last and first name (lower-cased), 7
                                    // comma-separated card codes, 14 card validity date; fields 8
                                    // to 13 are not read.
                                    caisse = Convert.ToInt32(Datatemps[2]);
                                    datevte = StringSQL.FromSQLDateTime(Datatemps[3]);

                                    Int64               idvte   = Convert.ToInt64(Datatemps[4]);
                                    String              Nom     = Datatemps[5].ToLower();
                                    String              Prenom  = Datatemps[6].ToLower();

                                    String              Codes   = Datatemps[7];
                                    // Datatemps[8] carte mono (obsolète)
                                    // Datatemps[9] Actif carte  (obsolète)
                                    // Datatemps[10] Taux contremarque (obsolète)
                                    // Datatemps[11] Quantité bons émis avec la carte (obsolète)
                                    // Datatemps[12] Valeur bons émis avec la carte (obsolète)
                                    // Datatemps[13] Description de la carte (obsolète)

                                    DateTime            date_validite = StringSQL.FromSQLDateTime(Datatemps[14]);

                                    // The sale header of this store, register and day is reused
                                    // when it exists; if several match, the last row read wins.
                                    String              no_entvte   =   "";

                                    SQLDirectReader ReaderEntVte = new SQLDirectReader(SqlConnection, String.Format("SELECT no_entvte, cloture FROM entvte WHERE no_magasin = '{0}' AND caisse = '{1}' AND date_vte = '{2}' ", no_magasin, caisse, StringSQL.FormatSQLDate(datevte)));
                                    ReaderEntVte.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        while (SqlDataResult.DataReader.Read())
                                        {
                                            Reader.CancelCheck();
                                            
                                            // Info sur l'entvte existant
                                            no_entvte   = SqlDataResult.DataReader.GetString(0);                                      
                                        }
                                    };
                                    ReaderEntVte.Execute(CronTraitment);

                                    // With no header for that day, one is inserted with a
                                    // translated import label through an Operation for this store.
                                    // Its number is taken from the internal numbers the write
                                    // returns.
                                    if (no_entvte == "")
                                    {
                                        Field[] Fields = new Field[4];
                                        Fields[0]      = new Field("no_magasin", no_magasin);
                                        Fields[1]      = new Field("caisse",     caisse);
                                        Fields[2]      = new Field("date_vte",   datevte);
                                        Fields[3]      = new Field("libelle",    LoadPack.Translate("Importation des ventes"));

                                        InstructionInsert Insert    = new InstructionInsert("entvte", Fields);
                                        Operation maj = new Operation();
                                        maj.Instructions.Add(Insert);
                                        maj.No_Magasins = new string[] { no_magasin };

                                        NoReturns Return            = maj.TraitementOperation(CronTraitment, Environment, SqlConnection);
                                        no_entvte                   = Return.ReturnNo_Interne("entvte");
                                    }

                                    // Controle et pré-renseignement de la carte
                                    LCarte lecarte = null;

                                    // With no card codes, the debit gets no card.
                                    if (Codes != "")
                                    {
                                        String no_membre = "";

                                        // Finds the distinct members owning a card that carries
                                        // any of the codes, limited by the customer-code condition
                                        // on the code table.
                                        SQLDirectReader ReaderMembre = new SQLDirectReader(SqlConnection, String.Format("SELECT distinct no_membre FROM carte AS c LEFT JOIN codecarte AS cc ON(cc.no_carte = c.no_carte) LEFT JOIN code AS co ON(co.no_code = cc.no_code) WHERE code IN({0}) AND ({1})", StringSQL.GenerationINCote(Codes.Split(',')), ConditionCode.RetourWhereClient("co")));
                                        ReaderMembre.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                        {
                                            Int32 TtCount = 0;

                                            while (SqlDataResult.DataReader.Read())
                                            {
                                                Reader.CancelCheck();

                                                no_membre = SqlDataResult.DataReader.GetString(0);
                                                TtCount++;
                                            }

                                            // Several members flag an error, but the run continues
                                            // with the last member read.
                                            if (TtCount > 1)
                                            {
                                                OutArgs.IsError = true;
                                                OutArgs.Message = LoadPack.StringFormat("Plus d'un client sélection avec la liste de code suivant : {0}", Codes);
                                            }
                                        };
                                        ReaderMembre.Execute(CronTraitment);

                                        if (no_membre != "")
                                        {                                        
                                            LCartes Cartes = null;

                                            SQLDirectReader ReaderCartes = new SQLDirectReader(SqlConnection);
                                            ReaderCartes.RawTraitement += delegate(SQLDirectReader Reader)
                                            {
                                                // All cards of the member are loaded in one reader
                                                // call.
                                                Cartes = LCartes.CreateOnMembre(no_membre, Reader);
                                            };
                                            ReaderCartes.Execute(CronTraitment);

                                            // chercher une carte valide avec _CodeDeb
                                            foreach (LCarte Carte in Cartes)
                                            {
                                                foreach (TCodeCarte Code in Carte.CodeCartes)
                                                {
                                                    // Prefers the first card with a code whose
                                                    // 13-character zero-padded form starts with
                                                    // _CodeDeb: '0991234567890' matches '099', while
                                                    // '99123' pads to '0000000099123' and does not.
                                                    // Failing that, the member's first card is used, or
                                                    // none when the member has no card.
                                                    if (Code.Code.Code.PadLeft(13, '0').Substring(0, 3) == _CodeDeb)
                                                    {
                                                        lecarte = Carte;
                                                        break;
                                                    }
                                                }
                                                if (lecarte != null)
                                                    break;
                                            }

                                            // Pas de carte avec _CodeDeb
                                            if (lecarte == null)
                                                if (Cartes.Count > 0)
                                                    lecarte = Cartes[0];

                                            // Date de validité de la carte
                                            if (lecarte != null)
                                            {
                                                // A card that expires before the file's validity
                                                // date is reloaded, given that date and written; a
                                                // later date already on the card is kept.
                                                if (lecarte.Date_Validite < date_validite)
                                                {
                                                    SQLDirectReader ReaderCarte = new SQLDirectReader(SqlConnection);
                                                    ReaderCarte.RawTraitement += delegate(SQLDirectReader Reader)
                                                    {
                                                        // The full TCarte is loaded so that its write
                                                        // instruction carries the new validity date.
                                                        TCarte Carte = TCarte.CreateCarte(lecarte.No_Interne, Reader);
                                                        Carte.Date_Validite = date_validite;
                                                        Operation maj = new Operation();
                                                        maj.Instructions.Add(Carte.InstructionWrite());
                                                        maj.No_Magasins = new string[] { no_magasin };

                                                        NoReturns Return1 = maj.TraitementOperation(CronTraitment, Environment, SqlConnection);
                                                    };
                                                    ReaderCarte.Execute(CronTraitment);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No member owns these codes. Each code with the
                                            // _CodeDeb prefix creates a new customer family,
                                            // member and card, so several such codes create
                                            // several customers and the debit keeps the last card.
                                            // Codes without the prefix create nothing and leave
                                            // the debit without a card.
                                            String[]    ALCodes = Codes.Split(',');
                                            // Code _CodeDeb

                                            foreach(String Code in ALCodes)
                                            {
                                                if (Code.PadLeft(13, '0').Substring(0, 3) == _CodeDeb)
                                                {
                                                    // Création d'un membre et d'une carte
                                                    // famille de client
                                                    TFamilleClient  fc              = TFamilleClient.CreateFamilleClient();
                                                    // The new family comes with one member, its
                                                    // addresses and one card with one code, all filled
                                                    // in below.
                                                    TMembre         mem             = fc.Membres[0];
                                                    TAdresses       adr             = fc.Adresses;
                                                    TCarte          ca              = mem.Cartes[0];

                                                    // Création du client
                                                    mem.Nom                         = ALaBonneTaille(Nom, Dc_nom);
                                                    // Names are cut to the sizes of the member table
                                                    // fields, and the mail is built from the card code.
                                                    mem.Prenom                      = ALaBonneTaille(Prenom, Dc_prenom);
                                                    mem.Mail                        = String.Format("{0}@ralvemex.example", Code);
                                                    mem.MotDePasse                  = "0000";
                                                    mem.TypeMailingMembre           = TypeMailingMembre.Aucun;
                                                    mem.No_SequencePhoto            = "%nil%";

                                                    // The family belongs to the file's store, is created
                                                    // on the sale day and takes the store's country for
                                                    // its address.
                                                    fc.No_Magasin                   = no_magasin;
                                                    fc.Date_Create                  = datevte;
                                                    adr.No_Pays                     = no_pays;
                                                    // The card type comes from the task configuration;
                                                    // the card is issued on the sale day and is valid
                                                    // until the file's date.
                                                    ca.No_TypeCarte                 = _Configuration.No_Type_Carte;
                                                    ca.Date_Emit                    = datevte;
                                                    ca.Date_Validite                = date_validite;
                                                    ca.CodeCartes[0].Code.Code      = Code;

                                                    // Appel la replication MIG
                                                    Operation maj = new Operation();
                                                    maj.Instructions.Add(fc.InstructionWrite());
                                                    maj.No_Magasins = new string[] { no_magasin };

                                                    NoReturns Return1 = maj.TraitementOperation(CronTraitment, Environment, SqlConnection);
                                                    // The new card's number is taken from the internal
                                                    // numbers the write returns, then the card is
                                                    // reloaded as an LCarte to attach to the debit.
                                                    String no_carte = Return1.ReturnNo_Interne("carte");

                                                    // Assignation de la carte
                                                    SQLDirectReader ReaderNouvelleCarte = new SQLDirectReader(SqlConnection);
                                                    ReaderNouvelleCarte.RawTraitement += delegate(SQLDirectReader Reader)
                                                    {
                                                        lecarte = LCartes.CreateOnCarte(no_carte, Reader)[0];
                                                    };
                                                    ReaderNouvelleCarte.Execute(CronTraitment);
                                                }
                                            }
                                        }
                                    }
                                    // Création de l'entete
                                    String no_ligvte = "";

                                    // An existing debit with the same number under this sale
                                    // header is reloaded for rewriting; otherwise a new one is
                                    // built.
                                    SQLDirectReader ReaderNoLigVte = new SQLDirectReader(SqlConnection, String.Format("SELECT no_ligvte FROM ligvte WHERE no_entvte = '{0}' AND n_debit = '{1}'", no_entvte, idvte));
                                    ReaderNoLigVte.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        while (SqlDataResult.DataReader.Read())
                                        {
                                            Reader.CancelCheck();

                                            no_ligvte = SqlDataResult.DataReader.GetString(0);
                                        }
                                    };
                                    ReaderNoLigVte.Execute(CronTraitment);


                                    if (no_ligvte != "")
                                    {
                                        SQLDirectReader ReaderLigVte = new SQLDirectReader(SqlConnection);
                                        ReaderLigVte.RawTraitement += delegate(SQLDirectReader Reader)
                                        {
                                            // The reloaded debit brings its stored details and
                                            // payments, which the following records reuse by
                                            // position.
                                            ligvte = TLigVte.CreateOnLigVte(no_ligvte, no_pays,
                                               new TLigVte.TInfoEntete(
                                            datevte, no_magasin, caisse, code_magasin, NoProfil),
                                            new TLigVte.TOptionMaj(true, false,
                                                Environment.UserParams.Comportement.RbRemise,
                                                Environment.UserParams.Comportement.DateDActivation,
                                                Environment.UserParams.Comportement.TailleDecimal),
                                                Reader);

                                            // Marks the reloaded debit as a modification of an
                                            // existing debit.
                                            ligvte.ModificationDebit = true;
                                        };
                                        ReaderLigVte.Execute(CronTraitment);
                                    }
                                    else
                                        // MAJ de l'en-tête
                                        ligvte = new TLigVte(new TLigVte.TInfoEntete(
                                        datevte, no_magasin, caisse, code_magasin, NoProfil),
                                        new TLigVte.TOptionMaj(true, false,
                                        Environment.UserParams.Comportement.RbRemise,
                                        Environment.UserParams.Comportement.DateDActivation,
                                        Environment.UserParams.Comportement.TailleDecimal));

                                    // Whether reloaded or new, the debit is tied to the sale
                                    // header, numbered from the file, given the configured seller
                                    // and the card found or created, which may be null.
                                    ligvte.No_EntVte    = no_entvte;
                                    ligvte.N_Debit      = idvte.ToString();
                                    ligvte.No_Vendeur   = _Configuration.No_Vendeur;
                                    ligvte.SetCarte(lecarte);
                                    #endregion
                                    break;
                                case "2":
                                    #region detvte
                                    // create tells whether the detail is new and must be appended
                                    // to the debit.
                                    create = false;

                                    // Création du détail de vente
                                    // détail de Vente
                                    String                    ean13 = Datatemps[7];
                                    String                    no_groupe_taxe = "";
                                    String                    no_critmod = "";
                                    String                    no_article = "";
                                    String                    no_sous_famille = "";

                                    // Detail fields used: 6 sub-family code, 7 product code, 8
                                    // quantity, 9 amount in currency (PVT), 10 PV, 11 PAMP, 12
                                    // status number, 13 defect flag.
                                    String                    code_rfs = Datatemps[6];
                                    // No time is read from the record; every detail gets
                                    // DateTime.MinValue.
                                    DateTime                  heure = DateTime.MinValue;
                                    Decimal                   pv = StringSQL.SQLToDecimal(Datatemps[10].Replace(',', '.'));
                                    Decimal                   pamp = StringSQL.SQLToDecimal(Datatemps[11].Replace(',', '.'));
                                    Decimal                   pvdevise = StringSQL.SQLToDecimal(Datatemps[9].Replace(',', '.'));
                                    Int32                     qt_vte = Convert.ToInt32(Datatemps[8]);
                                    StatutVte                 status = (StatutVte)Convert.ToInt32(Datatemps[12]);
                                    // Convert.ToBoolean accepts only true or false text, in any
                                    // case; any other text throws and ends the run through the
                                    // outer catch.
                                    Boolean                   defectueux = Convert.ToBoolean(Datatemps[13]);

                                    if (ean13 != "")
                                    {
                                        // Looks up a product or parcel code with its tax group,
                                        // critmod, sub-family and the article of this store.
                                        SQLDirectReader ReaderCode = new SQLDirectReader(SqlConnection, String.Format("SELECT co.no_code, m.no_groupe_taxe, c.no_critmod, a.no_article, m.no_sous_famille FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN article AS a ON(a.no_libtaille = cc.no_libtaille AND a.no_critmod = cc.no_critmod AND a.no_magasin = '{3}') WHERE co.code = '{0}' AND (co.type = '{1}' OR co.type = '{2}')", ean13.Replace("'", "''"), TypeCode.Produit, TypeCode.Colis, no_magasin));
                                        ReaderCode.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                        {
                                            // vérification article
                                            if (!SqlDataResult.DataReader.Read())
                                            {
                                                // Only the first row is used. An unknown code clears
                                                // ean13, so the detail falls back to the sub-family
                                                // code below.
                                                Reader.CancelCheck();
                                                ean13 = "";
                                            }
                                            else
                                            {
                                                no_groupe_taxe      = SqlDataResult.DataReader.GetString(1);
                                                no_critmod          = SqlDataResult.DataReader.GetString(2);
                                                no_sous_famille     = SqlDataResult.DataReader.GetString(4);
                                                
                                                // The article comes from a left join restricted to
                                                // this store; when that store has none the column is
                                                // NULL and no_article stays empty.
                                                if (!SqlDataResult.DataReader.IsDBNull(3))
                                                {
                                                    no_article  = SqlDataResult.DataReader.GetString(3);
                                                }
                                            }
                                        };
                                        ReaderCode.Execute(CronTraitment);
                                    }

                                    TDetVte ligdetvte = null;
                                
                                    // Déja des ligne de detail =? donc Ecriture
                                    if (ligvte.No_Interne != "")
                                    {
                                        // A stored debit reuses its detail at the same position
                                        // and only appends past its end. With 3 stored details, 4
                                        // records reuse 3 and create 1, while 2 records leave the
                                        // third for WriteLigVte to cancel.
                                        if (NoLigneDetVente >= ligvte.DetVtes.Count)
                                        {
                                            ligdetvte = new TDetVte();
                                            create = true;
                                        }
                                        else
                                            ligdetvte = ligvte.DetVtes[NoLigneDetVente];
                                    }
                                    else if (ligvte.No_Interne == "")
                                    {
                                        // A new debit has every detail created.
                                        ligdetvte = new TDetVte();
                                        create = true;
                                    }
                                
                                    if (ean13 == "")
                                    {
                                        // Without a known product code, the sub-family code gives
                                        // the tax group and sub-family, and the detail gets no
                                        // article or critmod.
                                        SQLDirectReader ReaderSousFamille = new SQLDirectReader(SqlConnection, String.Format("SELECT no_groupe_taxe, no_sous_famille FROM sous_famille WHERE code_rfs = '{0}'", code_rfs.Replace("'", "''")));
                                        ReaderSousFamille.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                        {
                                            if (SqlDataResult.DataReader.Read())
                                            {
                                                Reader.CancelCheck();
                                                no_groupe_taxe      = SqlDataResult.DataReader.GetString(0);
                                                no_sous_famille     = SqlDataResult.DataReader.GetString(1);
                                            }
                                        };
                                        ReaderSousFamille.Execute(CronTraitment);

                                        // An unknown sub-family records an error and ends the
                                        // whole run; the pending debit is not written.
                                        if (no_sous_famille == "")
                                        {
                                            OutArgs.IsError = true;
                                            OutArgs.Message = LoadPack.StringFormat("Le code sous-famille ({0}) n'est pas défini", code_rfs.ToUpper());
                                            return;
                                        }

                                        ligdetvte.No_Sous_Famille   = no_sous_famille;
                                        ligdetvte.No_Article        = "%nil%";
                                        ligdetvte.No_Critmod        = "%nil%";
                                    }
                                    else
                                    {
                                        ligdetvte.Code              = ean13;
                                        ligdetvte.No_Article        = no_article;
                                        ligdetvte.No_Critmod        = no_critmod;
                                        ligdetvte.No_Sous_Famille   = no_sous_famille;
                                    }

                                    // Every imported detail is taken out of quarantine, the state
                                    // that WriteLigVte sets back on cancelled leftovers.
                                    ligdetvte.Quarantaine   = TypeQuarantaine.DeQuarantaine;
                                    ligdetvte.Heure         = heure;
                                    // Each detail carries the configured seller, as the debit
                                    // does, and is typed as an internal ticket sale.
                                    ligdetvte.No_Vendeur    = _Configuration.No_Vendeur; 
                                    ligdetvte.PAMP          = pamp;
                                    ligdetvte.PV            = pv;
                                    ligdetvte.QT_Vte        = qt_vte;
                                    ligdetvte.TypeVente     = TTypeVente.TicketInterne;
                                    ligdetvte.PVT           = pvdevise;
                                    ligdetvte.Defectueux    = defectueux;
                                    ligdetvte.Statut        = status;
    
                            
                                    LGroupe_Taxe            gtaxe = null;
                                
                                    // A tax group is loaded for the sale day and store the first
                                    // time it appears in the file, then read from the cache.
                                    if (no_groupe_taxe != "")
                                    {
                                        // Groupe de taxe
                                        if (liste_Groupe.ContainsKey(no_groupe_taxe))
                                            gtaxe = liste_Groupe[no_groupe_taxe];
                                        else
                                        {
                                            SQLDirectReader ReaderGroupeTaxe = new SQLDirectReader(SqlConnection);
                                            ReaderGroupeTaxe.RawTraitement += delegate(SQLDirectReader Reader)
                                            {
                                                gtaxe = LGroupe_Taxe.CreateOnGroupe_Taxe(no_groupe_taxe, datevte, no_magasin, Reader);
                                                liste_Groupe.Add(no_groupe_taxe, gtaxe);
                                            };
                                            ReaderGroupeTaxe.Execute(CronTraitment);
                                        }
                                    }

                                    ligdetvte.SetTaxes(gtaxe.Taxes);

                                    ligdetvte.Quarantaine = TypeQuarantaine.DeQuarantaine;

                                    // Only new details are appended, tied to the debit's number,
                                    // which is empty for a debit not yet written.
                                    if (create)
                                    {
                                        ligvte.DetVtes.Add(ligdetvte);
                                        ligdetvte.No_LigVte = ligvte.No_Interne;
                                    }
                                    // The position advances whether the detail was reused or
                                    // created.
                                    NoLigneDetVente++;
                                    #endregion
                                    break;

                                case "3":
                                    #region reglement
                                    // Payment fields used: 5 deferred date, 6 payment type, 7
                                    // voucher code, 9 amount, 10 amount in currency. Empty fields
                                    // 5 and 10 keep DateTime.MinValue and zero.
                                    create = false;
                                    // Création des reglements
                                    // Mode de reglement
                                    String      typereg     = Datatemps[6].ToLower();

                                    String      codebon     = Datatemps[7];
                                    Decimal     rg          = StringSQL.SQLToDecimal(Datatemps[9].Replace(',', '.'));
                                    DateTime    Date_Dif    = DateTime.MinValue;

                                    if (Datatemps[5] != "")
                                        Date_Dif    = StringSQL.FromSQLDateTime(Datatemps[5]);

                                    Decimal     ValeurDevise    = new Decimal(0);

                                    if (Datatemps[10] != "")
                                        ValeurDevise = StringSQL.SQLToDecimal(Datatemps[10].Replace(',', '.'));
                                
                                
                                    TModReg     modReg  = null;
                                
                                    // Payments are matched to stored ones by position, exactly as
                                    // details are.
                                    if (ligvte.No_Interne != "")
                                    {
                                        // Création des reglements
                                        if (NoLigneRegl >= ligvte.ModRegs.Count)
                                        {
                                            modReg = new TModReg();
                                            create = true;
                                        }
                                        else
                                            modReg = ligvte.ModRegs[NoLigneRegl];
                                    }
                                    else if (ligvte.No_Interne == "")
                                    {
                                        modReg = new TModReg();
                                        create = true;
                                    }

                                    // Lecture du mode de règlement
                                    Boolean     reglementInconnu = false;
                                    // The payment type is matched case-insensitively by lowering
                                    // both sides; the first row read gives the payment number.
                                    SQLDirectReader ReaderReglement = new SQLDirectReader(SqlConnection, String.Format("SELECT no_reglement FROM reglement WHERE lower(type_reg) = '{0}'", typereg.Replace("'", "''")));
                                    ReaderReglement.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        if (SqlDataResult.DataReader.Read())
                                        {
                                            // The payment number is set inside the callback; the
                                            // definition load below needs it.
                                            modReg.No_Reglement = SqlDataResult.DataReader.GetString(0);
                                        }
                                        else
                                        {
                                            OutArgs.IsError = true;
                                            OutArgs.Message = LoadPack.StringFormat("Mode de règlement {0} inconnue", typereg);
                                            reglementInconnu = true;
                                        }
                                    };
                                    ReaderReglement.Execute(CronTraitment);

                                    // An unknown payment type records an error and ends the whole
                                    // run without writing the pending debit.
                                    if (reglementInconnu)
                                        return;

                                    SQLDirectReader ReaderTReglement = new SQLDirectReader(SqlConnection);
                                    ReaderTReglement.RawTraitement += delegate(SQLDirectReader Reader)
                                    {
                                        // The payment definition is loaded for the sale day and
                                        // attached to the payment.
                                        TReglement reg = TReglement.CreateOnReglement(modReg.No_Reglement, datevte, Reader);
                                        modReg.SetReglement(reg);
                                    };
                                    ReaderTReglement.Execute(CronTraitment);
                                    
                                    // Deferred date, amount and currency value from the record
                                    // overwrite those of a reused payment.
                                    modReg.Date_Dif     = Date_Dif;
                                    modReg.Rg           = rg;
                                    modReg.ValeurDevise = ValeurDevise;
                                    modReg.Quarantaine  = TypeQuarantaine.DeQuarantaine;

                                    // Bon de retour?
                                    if (codebon.PadLeft(13, '0').Substring(0, 3) == _CodeDebBons)
                                    {
                                        // A code that starts with _CodeDebBons after zero-padding
                                        // to 13 is looked up as a return voucher and attached only
                                        // when it reads. Any other code clears the voucher.
                                        SQLDirectReader ReaderBon = new SQLDirectReader(SqlConnection);
                                        ReaderBon.RawTraitement += delegate(SQLDirectReader Reader)
                                        {
                                            TBon bon = TBon.CreateOnCode(codebon, Reader);

                                            if (bon.ReadOk())
                                                modReg.SetBonRetour(bon);
                                            else
                                                modReg.SetBonRetour(null);
                                        };
                                        ReaderBon.Execute(CronTraitment);
                                    }
                                    else
                                        modReg.SetBonRetour(null);

                                    if (create)
                                    {
                                        ligvte.ModRegs.Add(modReg);
                                        modReg.No_LigVte = ligvte.No_Interne;
                                    }
                                    NoLigneRegl++;
                                    
                                    #endregion
                                    break;
                                default:
                                    break;
                            }

                        }
                        // The last debit of the file is written once the file ends; an unbalanced
                        // one ends the run.
                        if (WriteLigVte(ligvte, NoLigneDetVente, NoLigneRegl, datevte, code_magasin, no_magasin, caisse, CronTraitment, SqlConnection, OutArgs))
                            return;
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception ends the whole run, with the full exception text as message.
                // Debits already written stay written, and the working folder keeps its files.
                OutArgs.IsError = true;
                OutArgs.Message = ex.ToString();
            }
        }

        /// <summary>
        /// Finishes and writes one debit. It returns true only when the debit is unbalanced, which
        /// makes the caller stop the run; a null debit does nothing.
        /// </summary>
        private Boolean WriteLigVte(TLigVte ligvte ,Int32 cptDet, Int32 cptReg, DateTime datevte, Int32 code_magasin, String no_magasin, Int32 caisse, ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            if (ligvte != null)
            {
                #region effacement des eventuelles anciennes lignes
                // Stored details beyond the cptDet read from the file are marked for deletion,
                // quarantined and zeroed in quantity and amount, so they no longer count in the
                // total.
                if (cptDet < ligvte.DetVtes.Count)
                {
                    for (int i = cptDet; i < ligvte.DetVtes.Count; i++)
                    {
                        TDetVte det = ligvte.DetVtes[i];

                        det.MAJ         = OpMaj.Suppression;
                        det.NoMAJ       = false;
                        det.Quarantaine = TypeQuarantaine.Quarantaine;
                        det.QT_Vte      = 0;
                        det.PVT         = 0;
                    }
                }

                // Stored payments beyond cptReg are quarantined and zeroed, but not marked for
                // deletion.
                if (cptReg < ligvte.ModRegs.Count)
                {
                    for (int i = cptReg; i < ligvte.ModRegs.Count; i++)
                    {
                        TModReg reg = ligvte.ModRegs[i];

                        reg.Quarantaine = TypeQuarantaine.Quarantaine;
                        reg.Rg = 0;
                        reg.ValeurDevise = 0;
                    }
                }

                Decimal total_dec = 0;
                Decimal total_reg = 0;

                // controle
                foreach (TDetVte det in ligvte.DetVtes)
                {
                    total_dec += det.PVT;
                }

                foreach (TModReg reg in ligvte.ModRegs)
                {
                    total_reg += reg.Rg;
                }

                // Details' PVT and payments' Rg, zeroed leftovers included, must sum exactly
                // alike. Details of 10.00 and 5.50 against one payment of 15.50 pass; a payment of
                // 15.00 fails, and the message names the debit, day, store code and register.
                if (total_reg != total_dec)
                {
                    OutArgs.IsError = true;
                    OutArgs.Message = LoadPack.StringFormat("Erreur débit {0} à la date du {1:d} du magasin [MAG({2})] de la caisse {3} est déséquilibré ", ProcedureFormatage.PCode(Environment.UserParams, ligvte.N_Debit), datevte, code_magasin, caisse);
                    return true;
                }

                // Card checks and card computation run on the balanced debit before its
                // instructions are built.
                ligvte.ListeControleCarte(CronTraitment, new SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection),
                    Environment.UserParams, ligvte.Carte,
                    no_magasin, datevte);
                ligvte.CalCulCarte(ligvte.Carte, no_magasin, datevte, null, 2);


                // The instructions for the debit can be empty, and then nothing is written.
                Instructions inst = ligvte.InstructionWrite();

                if (inst.Count > 0)
                {
                    Operation maj   = new Operation();
                    maj.Instructions.Add(inst);
                    maj.No_Magasins = new string[] { no_magasin };

                    NoReturns ret   = maj.TraitementOperation(CronTraitment, Environment, SqlConnection);
                }


                #endregion
            }
            // A balanced or null debit returns false, so the caller carries on.
            return false;
        }

        private Boolean _ControleMapp(String fichier)
        {
            // Case-insensitive test on the first six characters; a name shorter than six
            // characters is compared truncated and fails.
            if (fichier.Substring(0, Math.Min(6, fichier.Length)).ToLower() == "ventes")
                return true;

            return false;
        }

        /// <summary>
        /// Prefixes compared with the first three characters of codes zero-padded to 13: _CodeDeb
        /// marks customer card codes and _CodeDebBons return voucher codes.
        /// </summary>
        public static String _CodeDeb = "099";
        public static String _CodeDebBons = "098";

        #region Rutinnes secondaires

        /// <summary>
        /// Empties a folder recursively: a subfolder's content is deleted before the subfolder
        /// itself, and the folder passed in is kept.
        /// </summary>
        private void DeleteDossier(String chemindetravail)
        {
            DirectoryInfo di = new DirectoryInfo(chemindetravail);
            FileSystemInfo[] files = di.GetFileSystemInfos();
            foreach (FileSystemInfo fi in files)
            {
                if ((fi.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    DeleteDossier(chemindetravail.TrimEnd(new char[] { '\\', '/' }) + '\\' + fi.Name);
                }
                fi.Delete();
            }

        }

        protected String ALaBonneTaille(String Donnne,DescriptionChamp DChamp)
		{
            // Cuts the text to the field size: with a size of 30, a 40-character name keeps its
            // first 30 characters; shorter text is returned unchanged.
            return Donnne.Substring(0, Math.Min(Convert.ToInt32(DChamp.Taille), Donnne.Length));
		}

        #endregion
    }
}
