/*
 * Builds insert instructions for the business tables without touching the database. Each static
 * method takes raw values, formats dates and decimals through StringSQL and lowercases some text
 * columns. It then returns an InstructionInsert, or an Instructions batch, that names a table and
 * its Field values. Header methods (EntVte, EntInvBar, EntTraBar, EntRecBar, EntMvtBar,
 * EntPrixBar, EntMvt) nest their child inserts in the header's Instructions list without a parent
 * number. The standalone line methods (InvCode, TraCode, RecCode, MvtCode, PrixCode) take the
 * parent number as an explicit column. ListeDiffusion and Photo also read settings from
 * CurrentUser.Params.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Replication;
using DalvaFen;
using Parametre;
using logger;
using IOLicence;
using LoadResources;
using System.IO;
using System.Drawing.Imaging;

namespace GestionBase
{
    /// <summary>
    /// Has only static methods and no fields, so every call returns a new instruction object that
    /// shares nothing with earlier calls.
    /// </summary>
    public class Add
    {
        #region Tokens
        /// <summary>
        /// Ties the token to the replicator number and stores Token.ToString() as xml_def. The kind
        /// is stored as the integer value of the TokenKind enum, so renumbering enum members would
        /// change what existing rows mean.
        /// </summary>
        public static InstructionInsert Token(string no_replicateur, OriginalToken Token)
        {
            return new InstructionInsert(
                    "rep_token",
                    new Field("no_rep_replicateur", no_replicateur),
                    new Field("uid", Token.Uid),
                    new Field("type", Convert.ToString((Int32)Token.Kind)),
                    new Field("xml_def", Token.ToString())
                );
        }
        /// <summary>
        /// Argument order differs from column order: NoReplicateurTo fills no_rep_replicateur and
        /// NoReplicateurFrom fills no_rep_replicateur_from. The date is the local DateTime.Now
        /// taken when the instruction is built, not when it is applied.
        /// </summary>
        public static InstructionInsert TokenTransfert(string NoReplicateurFrom, string NoReplicateurTo, TokenKind TokenKind)
        {
            return new InstructionInsert(
                    "rep_wanted_token",
                    new Field("no_rep_replicateur", NoReplicateurTo),
                    new Field("no_rep_replicateur_from", NoReplicateurFrom),
                    new Field("date", StringSQL.FormatSQLDateTime(DateTime.Now)),
                    new Field("type", Convert.ToString((Int32)TokenKind))
                );
        }
        #endregion

        #region Achats
        /// <summary>
        /// The signature order is not the column order (no_marque comes before no_magasin in the
        /// parameters), so callers must follow the signature. date_vte keeps its time part through
        /// FormatSQLDateTime, unlike Compte, which keeps only the date. Prices go through
        /// FormatSQLDecimal.
        /// </summary>
        public static InstructionInsert Achats(string no_membre, string no_sous_famille, string no_marque, string no_magasin, string no_detvte,
                                string no_modcrit, DateTime date_vte, string caisse, string n_debit, Int32 qt_vte, decimal pv, decimal pvt, string libtaille, string no_libtaille)
        {
            return new InstructionInsert("achats",
                new Field("no_membre", no_membre),
                new Field("no_sous_famille", no_sous_famille),
                new Field("no_magasin", no_magasin),
                new Field("no_marque", no_marque),
                new Field("no_detvte", no_detvte),
                new Field("no_modcrit", no_modcrit),
                new Field("date_vte", StringSQL.FormatSQLDateTime(date_vte)),
                new Field("caisse", caisse),
                new Field("n_debit", n_debit),
                new Field("qt_vte", qt_vte.ToString()),
                new Field("pv", StringSQL.FormatSQLDecimal(pv)),
                new Field("pvt", StringSQL.FormatSQLDecimal(pvt)),
                new Field("libtaille", libtaille),
                new Field("no_libtaille", no_libtaille)
            );
        }
        #endregion

        #region Alertes
        /// <summary>
        /// The date keeps its time part. nb_jours and type_alerte are handed to Field as integers
        /// rather than strings, so their text form is left to the Field overload.
        /// </summary>
        public static InstructionInsert Alerte(string libelle, DateTime date, string filtre, Int32 nbjours, Int32 type_alerte, string valeur)
        {
            return new InstructionInsert("alerte",
                new Field("libelle", libelle),
                new Field("date", StringSQL.FormatSQLDateTime(date)),
                new Field("filtre", filtre),
                new Field("nb_jours", nbjours),
                new Field("type_alerte", type_alerte),
                new Field("valeur", valeur)
                );
        }
        #endregion

        #region Commentaires
        /// <summary>
        /// date_rating receives the raw DateTime with no StringSQL formatting, so its text form
        /// depends on Field. published becomes 1 for true and 0 for false through Convert.ToInt32.
        /// </summary>
        public static InstructionInsert CommentUser(string no_si_site, string no_modele, string no_membre, DateTime date, Int32 note, string libelle, string avis, Boolean published)
        {
            return new InstructionInsert("si_userrating",
                new Field("no_si_site", no_si_site),
                new Field("no_modele", no_modele),
                new Field("no_membre", no_membre),
                new Field("date_rating", date),
                new Field("rate", Convert.ToString(note)),
                new Field("libelle", libelle),
                new Field("avis", avis),
                new Field("published", Convert.ToInt32(published))
            );
        }
        #endregion

        #region Compte
        /// <summary>
        /// Both dates are date-only. caisse and type_reg are dereferenced (ToString, ToLower), so
        /// they must not be null, and type_reg is stored lowercased. date_dif is typed object so
        /// that the absence of a deferred date can be passed as null.
        /// </summary>
        public static InstructionInsert Compte(string no_membre, string no_magasin, string no_reglement, string no_modreg, DateTime date_vte,
                                        string caisse, string n_debit, string type_reg, decimal rg, object date_dif)
        {
            string date_difdisplay = "";

            // A null date_dif is written as the %nil% marker, the same marker Invent uses for
            // no_entmvt. A boxed DateTime is written date-only; a DateTime? with a value boxes to
            // DateTime, and one without a value boxes to null. Any other type, such as a string,
            // throws UEG_Exception before any instruction is built.
            if (date_dif == null)
                date_difdisplay = "%nil%";
            else if (date_dif is DateTime)
                date_difdisplay = StringSQL.FormatSQLDate((DateTime)date_dif);
            else
                throw new UEG_Exception(50331649, new object[0]);


            return new InstructionInsert("compte",
                new Field("no_membre", no_membre),
                new Field("no_magasin", no_magasin),
                new Field("no_reglement", no_reglement),
                new Field("no_modreg", no_modreg),
                new Field("date_vte", StringSQL.FormatSQLDate(date_vte)),
                new Field("caisse", caisse.ToString()),
                new Field("n_debit", n_debit),
                new Field("type_reg", type_reg.ToLower()),
                new Field("rg", StringSQL.FormatSQLDecimal(rg)),
                new Field("date_dif", date_difdisplay)
                );
        }
        #endregion

        #region Groupe_Taille
        /// <summary>
        /// ToLower() with no argument uses the current culture, so the stored label can vary with
        /// the machine's culture settings (Turkish casing of I, for example). A null libelle
        /// throws.
        /// </summary>
        public static InstructionInsert Groupe_Taille(string libelle)
        {
            return new InstructionInsert(
                "groupe_taille",
                new Field("libelle", libelle.ToLower())
                );
        }
        #endregion

        #region Invent
        /// <summary>
        /// Starts an inventory header. The date is stored date-only and the label lowercased. The
        /// XML filter goes through RefXMLField, a separate field type from plain Field. no_entmvt
        /// starts as the %nil% marker, percentprepa starts at 0, date_derniere_prepa is stamped
        /// with the current local time and State is stored as its integer enum value.
        /// </summary>
        public static InstructionInsert Invent(DateTime InventDate, string Libelle, string XMLFilter, string No_Monnaie, InventaireStates State)
        {
            InstructionInsert inst = new InstructionInsert(
                    "Invent",
                    new Field("Date", StringSQL.FormatSQLDate(InventDate)),
                    new Field("Libelle", Libelle.ToLower()),
                    new RefXMLField("Filtre", XMLFilter),
                    new Field("no_monnaies", No_Monnaie),
                    new Field("no_entmvt", "%nil%"),
                    new Field("date_derniere_prepa", StringSQL.FormatSQLDateTime(DateTime.Now)),
                    new Field("percentprepa", 0),
                    new Field("State", Convert.ToString((Int32)State))
                    );
            return inst;
        }
        #endregion

        #region ListeDiffusion
        /// <summary>
        /// no_profil comes from CurrentUser.Params, not from a parameter, so the list belongs to
        /// the current user's profile and CurrentUser.Params must be set up before the call. The
        /// recipients string is lowercased as a whole, and Shared is passed as a Boolean.
        /// </summary>
        public static InstructionInsert ListeDiffusion(string libelle, string Destinataires, Boolean Shared)
        {
            return new InstructionInsert("listediffusion",
                                    new Field("libelle", libelle.ToLower()),
                                    new Field("shared", Shared),
                                    new Field("no_profil", CurrentUser.Params.No_Profil),
                                    new Field("destinataires", Destinataires.ToLower())
                                    );
        }
        #endregion

        #region Photo
        /// <summary>
        /// Resizes and encodes the image, then builds an InstInsToUpdate on the photo table. That
        /// instruction carries the md5, the byte size and the base64 data, plus a nested
        /// listesequencephoto link holding the sequence number and Index. Image_out is set in the
        /// finally block: it gets the resized image on success, and the input Img if the resize
        /// itself throws.
        /// </summary>
        public static InstructionInsert Photo(Int64 no_sequence_photo, Int32 Index, System.Drawing.Image Img, Int32 PhotosSizeMax, out System.Drawing.Image Image_out)
        {
            System.Drawing.Image im_temp = Img;
            System.IO.MemoryStream mergeStream = null;
            try
            {

                // A positive PhotosSizeMax takes priority. Zero or a negative value falls back to
                // the user's DiaporamaInsertPhotoMaxSize, so 800 resizes with 800 and 0 resizes
                // with the configured limit.
                if (PhotosSizeMax > 0)
                    im_temp = LoadPack.RetailImg(Img, PhotosSizeMax);
                else
                    im_temp = LoadPack.RetailImg(Img, CurrentUser.Params.Comportement.DiaporamaInsertPhotoMaxSize);

                // Holds the encoded bytes that are hashed and stored. The finally block closes it
                // whatever the outcome.
                mergeStream = new MemoryStream();

                // The output is JPEG unless the source Img (not the resized copy) is GIF, PNG or
                // Icon, in which case its format is kept. A BMP or TIFF input is therefore stored
                // as JPEG, while a PNG stays PNG. Formats are matched by their Guid.
                ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                if (Img.RawFormat.Guid == ImageFormat.Gif.Guid ||
                    Img.RawFormat.Guid == ImageFormat.Png.Guid ||
                    Img.RawFormat.Guid == ImageFormat.Icon.Guid)
                {
                    imgFormat = Img.RawFormat;
                }

                // The resized image is saved, so the hash, size and data below describe these
                // encoded bytes, not the caller's original file.
                im_temp.Save(mergeStream, imgFormat);

                // generation du md5 de la photo
                byte[] b = mergeStream.ToArray();
                // The hash and size cover exactly the stored bytes. Base64 turns each 3 bytes into
                // 4 characters, so 3000 bytes give size 3000 and a data string of 4000 characters.
                string md5 = Md5Hash.HexaHash(b);
                InstInsToUpdate instins = new InstInsToUpdate("photo",
                    new Field("md5", md5),
                    new Field("size", b.Length),
                    new Field("data", Convert.ToBase64String(b))
                    );

                 // A sequence number of 0 is written as an empty string rather than "0", while 42
                 // becomes "42". SequencePhoto always passes 0.
                 string no_sequencephoto_s = "";
                if (no_sequence_photo != 0) no_sequencephoto_s = no_sequence_photo.ToString();

              // SequencePhoto reads Instructions[0] of the returned instruction to find this link,
              // so the order of children added here matters to it.
              instins.Instructions.Add(
                    new InstInsLien("listesequencephoto", new Field[] {
                        new Field("no_sequencephoto", no_sequencephoto_s),
                        new Field("Index", Index) }
                        )
                    );

                return instins;
            }
            finally
            {
                // ToArray has already copied the bytes into b, so closing the stream here does not
                // affect the returned data.
                if (mergeStream != null) mergeStream.Close();
                Image_out = im_temp;
            }
        }
        #endregion

        #region SequencePhoto
        /// <summary>
        /// Returns a two-step batch in this order: a SequencePhoto header with a lowercased name,
        /// then the photo instruction with its nested link. The header's Liens records the
        /// identifier of the photo's first child, the listesequencephoto link added in Photo.
        /// Because Photo receives 0, that link's no_sequencephoto is empty.
        /// </summary>
        public static Instructions SequencePhoto(string Nom, Int32 Index, System.Drawing.Image Img, Int32 PhotosSizeMax, out System.Drawing.Image Image_out)
        {
            Instructions Inss = new Instructions();
            Instruction Ins = Photo(0, Index, Img, PhotosSizeMax, out Image_out);
            InstructionInsert la = new InstructionInsert(
                    "SequencePhoto",
                    new Field("nom", Nom.ToLower())
                    );
            // Takes the identifier of the first child of the photo instruction, which is the link
            // created in Photo.
            la.Liens.Add(Ins.Instructions[0].IdInsttruction);

            Inss.Add(la);
            Inss.Add(Ins);
            return Inss;
        }
        #endregion

        #region SiteInternet
        /// <summary>
        /// Maps the arguments onto si_site columns. Several names differ: stock_dif →
        /// stock_differe, NbDaysForNewProducts → newproducts_days, idKey → auth_id, paymentArgs →
        /// payment_config and paramsArgs → params. Only main_domain_name is lowercased, so it must
        /// not be null; the other strings are passed as given.
        /// </summary>
        public static InstructionInsert SiteInternet
                (
                    string no_vendeur,
                    Int32 flags,
                    string no_profil,
                    Int32 caisse,
                    string no_magasin,
                    string no_typecarte,
                    string no_si_template,
                    string lang_iso,
                    string libelle,
                    string contact_mail,
                    string title,
                    string description,
                    string keywords,
                    string main_domain_name,
                    Int32 stock_dif,
                    Int32 closed,
                    Int32 stock_method,
                    string no_sequencephoto,
                    string mails_template,
                    Int32 NbDaysForNewProducts,
                    string paymentArgs,
                    string paramsArgs,
                    string idKey)
        {

            // A null idKey becomes an empty string, so auth_id is always given a string value. The
            // other string arguments are not adjusted this way.
            if (idKey == null)
                idKey = "";

            return new InstructionInsert("si_site",
                new Field("no_vendeur", no_vendeur),
                new Field("flags", flags),
                new Field("no_profil", no_profil),
                new Field("caisse", caisse),
                new Field("no_magasin", no_magasin),
                new Field("no_typecarte", no_typecarte),
                new Field("no_si_template", no_si_template),
                new Field("lang_iso", lang_iso),
                new Field("libelle", libelle),
                new Field("title", title),
                new Field("description", description),
                new Field("keywords", keywords),
                new Field("main_domain_name", main_domain_name.ToLower()),
                new Field("stock_differe", stock_dif),
                new Field("closed", closed),
                new Field("stock_method", stock_method),
                new Field("no_sequencephoto", no_sequencephoto),
                new Field("newproducts_days", NbDaysForNewProducts),
                new Field("mails_template", mails_template),
                new Field("auth_id", idKey),
                new Field("contact_mail", contact_mail),
                new Field("payment_config", paymentArgs),
                new Field("params", paramsArgs)
                );
        }
        #endregion

        #region Si_Reglement
        /// <summary>
        /// date_regl and montant go to Field as a raw DateTime and decimal, without StringSQL
        /// formatting, so their text form is left to the Field overloads.
        /// </summary>
        public static InstructionInsert Si_Reglement(string no_si_entcdecli, string no_reglement, DateTime date, decimal montant)
        {
            return new InstructionInsert("si_reglement",
                new Field("no_si_entcdecli", no_si_entcdecli),
                new Field("no_reglement", no_reglement),
                new Field("date_regl", date),
                new Field("montant", montant)
                );
        }
        #endregion

        #region Template
        /// <summary>
        /// Only domain and path are lowercased, so both must be non-null. libelle keeps its case.
        /// </summary>
        public static InstructionInsert Template(string libelle, string domain, string path)
        {
            return new InstructionInsert("si_template",
                new Field("libelle", libelle),
                new Field("domain_name", domain.ToLower()),
                new Field("path", path.ToLower())
                );
        }
        #endregion

        #region ThemesGroupe
        /// <summary>
        /// Creates a theme group whose label is stored lowercased.
        /// </summary>
        public static InstructionInsert ThemesGroupe(string libelle)
        {
            return new InstructionInsert(
                "groupetheme",
                new Field("libelle", libelle.ToLower())
                );
        }
        #endregion

        #region Themes
        /// <summary>
        /// The theme refers to its group through no_groupetheme, which is stored as given. The
        /// label is lowercased.
        /// </summary>
        public static InstructionInsert Themes(string no_groupetheme, string libelle)
        {
            return new InstructionInsert(
                "theme",
                new Field("no_groupetheme", no_groupetheme),
                new Field("libelle", libelle.ToLower())
                );
        }
        #endregion

        #region EntVte
        /// <summary>
        /// Builds a sales-day header for one store and register, with one GestionCaisse child per
        /// FondCaisse entry, kept in list order. Two entries give two children; an empty list gives
        /// a header with no children; a null list throws at the foreach. The date is stored
        /// date-only.
        /// </summary>
        public static InstructionInsert EntVte(DateTime Date, string no_magasin, Int32 caisse, string Libelle, List<ChampsFondCaisse> FondCaisse)
        {
            InstructionInsert Ins = new InstructionInsert(
                    "entvte",
                    new Field("date_vte", StringSQL.FormatSQLDate(Date)),
                    new Field("no_magasin", no_magasin),
                    new Field("caisse", caisse.ToString()),
                    new Field("Libelle", Libelle)
                    );

            foreach (ChampsFondCaisse Fond in FondCaisse)
            {
                // The child carries no entvte number: its link to the header comes only from being
                // nested in Ins.Instructions.
                InstructionInsert fond = new InstructionInsert(
                        "GestionCaisse",
                        new Field("No_Monnaies", Fond.No_Monnaies),
                        new Field("FondCaisse", StringSQL.FormatSQLDecimal(Fond.FondCaisse))
                        );

                Ins.Instructions.Add(fond);
            }

            return Ins;
        }
        #endregion

        #region mr_Filtre
        /// <summary>
        /// The filter XML is stored through RefXMLField. CT is written unchanged into
        /// concerned_tables, and only nom is lowercased.
        /// </summary>
        public static InstructionInsert Filtre(string no_profil, string nom, string XMLFilters, string CT)
        {
            return new InstructionInsert(
                "mr_filtre",
                new Field("no_profil", no_profil),
                new Field("nom", nom.ToLower()),
                new RefXMLField("xml_def", XMLFilters),
                new Field("concerned_tables", CT)
                );
        }
        #endregion
        #region ClaviersTactile
        /// <summary>
        /// The label is lowercased and the keyboard data is stored exactly as given.
        /// </summary>
        public static InstructionInsert ClaviersTactile(string Libelle, string Donnees)
        {
            InstructionInsert Ins = new InstructionInsert(
                "ClaviersTactile",
                new Field("libelle", Libelle.ToLower()),
                new Field("donnees", Donnees)
                );

            return Ins;
        }
        #endregion

        #region EntInvBar
        /// <summary>
        /// Creates an inventory barcode header and, if a code is given, its first code line. The
        /// date is stored date-only and the label lowercased.
        /// </summary>
        public static InstructionInsert EntInvBar(string Libelle, string No_Invent, string No_Magasin, DateTime Date, string Code, int Qte)
        {
            InstructionInsert Ins = new InstructionInsert(
                            "entinvbar",
                            new Field("libelle", Libelle.ToLower()),
                            new Field("no_invent", No_Invent),
                            new Field("no_magasin", No_Magasin),
                            new Field("maj", -1),   // -1 nouveau A classer, 0:deja classe, 
                            new Field("date", StringSQL.FormatSQLDate(Date))
                            );
            // Only an empty Code skips the child line. Code must not be null, because it is
            // lowercased inside this branch.
            if (Code != "")
            {
                InstructionInsert code = new InstructionInsert(
                                            "InvCode",
                                            new Field("code", Code.ToLower()),
                                            new Field("qte_d", Qte.ToString())
                                            );
                // The nested line has no no_entinvbar column, unlike the standalone InvCode, which
                // receives the header number explicitly.
                Ins.Instructions.Add(code);
            }
            return Ins;
        }
        #endregion

        #region InvCode
        /// <summary>
        /// Adds a code line to an existing header identified by No_EntInvBar. The code is
        /// lowercased as in EntInvBar, so "AB12" is stored as "ab12" by both paths.
        /// </summary>
        public static InstructionInsert InvCode(string Code, Int32 Qte, string No_EntInvBar)
        {
            return new InstructionInsert(
                                            "invcode",
                                            new Field("code", Code.ToLower()),
                                            new Field("qte_d", Qte.ToString()),
                                            new Field("no_entinvbar", No_EntInvBar)
                                            );

        }
        #endregion

        #region EntTraBar
        /// <summary>
        /// Unlike EntInvBar, this always adds exactly one tracode line, with no check for an empty
        /// code. flag holds the integer value of OpTra, coef_pa goes through FormatSQLDecimal, and
        /// the two store numbers fill no_magasinD and no_magasinC.
        /// </summary>
        public static InstructionInsert EntTraBar(string Libelle, string No_Collection, DateTime Date, decimal Coef_PA, OpTra OpTra, string Code, int Qte, string No_MagasinD, string No_MagasinC)
        {
            InstructionInsert Ins = new InstructionInsert(
                                "enttrabar",
                                new Field("libelle", Libelle.ToLower()),
                                new Field("no_collection", No_Collection),
                                new Field("date", StringSQL.FormatSQLDate(Date)),
                                new Field("coef_pa", StringSQL.FormatSQLDecimal(Coef_PA)),
                                new Field("maj", -1),   // -1 nouveau A classer, 0:deja classe, 
                                new Field("flag", ((Int32)OpTra).ToString())
                                );
            InstructionInsert code = new InstructionInsert(
                                        "tracode",
                                        new Field("code", Code.ToLower()),
                                        new Field("qte_d", Qte.ToString()),
                                        new Field("no_magasinD", No_MagasinD),
                                        new Field("no_magasinC", No_MagasinC)
                                        );
            Ins.Instructions.Add(code);

            return Ins;
        }
        #endregion

        #region TraCode
        /// <summary>
        /// No_MagasinEme fills no_magasinD and No_MagasinRec fills no_magasinC, the same columns
        /// the line nested by EntTraBar uses. No_EntTraBar attaches the line to its header.
        /// </summary>
        public static InstructionInsert TraCode(string Code, int Qte, string No_MagasinEme, string No_MagasinRec, string No_EntTraBar)
        {
            return new InstructionInsert(
                                    "tracode",
                                    new Field("code", Code.ToLower()),
                                    new Field("qte_d", Qte.ToString()),
                                    new Field("no_magasinD", No_MagasinEme),
                                    new Field("no_magasinC", No_MagasinRec),
                                    new Field("No_enttrabar", No_EntTraBar)
                                    );

        }
        #endregion

        #region EntRecBar
        /// <summary>
        /// Children are added in this order: one reccode line, then one lienrecbar link per entry
        /// in CdesLiees. With two order numbers the header holds reccode, link, link; an empty list
        /// leaves only reccode, and a null list throws at the foreach.
        /// </summary>
        public static InstructionInsert EntRecBar(string Libelle, string No_Collection, string No_Magasin, DateTime Date, decimal Coef_PA, OpRec OpRec, string Code, int Qte, decimal PA, decimal PV, List<string> CdesLiees)
        {
            InstructionInsert Ins = new InstructionInsert(
                                "entrecbar",
                                new Field("libelle", Libelle.ToLower()),
                                new Field("no_collection", No_Collection),
                                new Field("no_magasin", No_Magasin),
                                new Field("date", StringSQL.FormatSQLDate(Date)),
                                new Field("coef_pa", StringSQL.FormatSQLDecimal(Coef_PA)),
                                new Field("maj", -1),   // -1 nouveau A classer, 0:deja classe, 
                                new Field("flag", ((Int32)OpRec).ToString())
                                );

            // The line's flag is always "0", while the header's flag carries the integer value of
            // OpRec.
            InstructionInsert code = new InstructionInsert(
                                        "reccode",
                                        new Field("code", Code.ToLower()),
                                        new Field("qte_d", Qte.ToString()),
                                        new Field("pa", StringSQL.FormatSQLDecimal(PA)),
                                        new Field("pv", StringSQL.FormatSQLDecimal(PV)),
                                        new Field("flag", 0.ToString())
                                        );
            Ins.Instructions.Add(code);

            // Each link carries only no_entcde. It is tied to this reception through nesting, not
            // through a column.
            foreach (string s in CdesLiees)
            {
                Ins.Instructions.Add
                (new InstInsLien(
                    "lienrecbar",
                    new Field[] { new Field("no_entcde", s) }));
            }

            return Ins;
        }
        #endregion

        #region RecCode
        /// <summary>
        /// Builds the same columns as the reccode line nested by EntRecBar, including flag "0",
        /// plus no_entrecbar naming the header.
        /// </summary>
        public static InstructionInsert RecCode(string Code, Int32 Qte, decimal PA, decimal PV, string No_EntRecBar)
        {
            return new InstructionInsert(
                                            "reccode",
                                            new Field("code", Code.ToLower()),
                                            new Field("qte_d", Qte.ToString()),
                                            new Field("pa", StringSQL.FormatSQLDecimal(PA)),
                                            new Field("pv", StringSQL.FormatSQLDecimal(PV)),
                                            new Field("flag", 0.ToString()),
                                            new Field("no_entrecbar", No_EntRecBar)
                                            );

        }
        #endregion

        #region EntMvtBar
        /// <summary>
        /// A movement header with exactly one mvtcode line. flag holds the integer value of OpMvt,
        /// and the date is stored date-only.
        /// </summary>
        public static InstructionInsert EntMvtBar(string Libelle, string No_Collection, string No_Magasin, DateTime Date, OpMvt OpMvt, string Code, int Qte)
        {
            InstructionInsert Ins = new InstructionInsert(
                                "entmvtbar",
                                new Field("libelle", Libelle.ToLower()),
                                new Field("no_collection", No_Collection),
                                new Field("no_magasin", No_Magasin),
                                new Field("date", StringSQL.FormatSQLDate(Date)),
                                new Field("maj", -1),   // -1 nouveau A classer, 0:deja classe, 
                                new Field("flag", ((Int32)OpMvt).ToString())
                                );

            InstructionInsert code = new InstructionInsert(
                                        "mvtcode",
                                        new Field("code", Code.ToLower()),
                                        new Field("qte_d", Qte.ToString())
                                        );
            Ins.Instructions.Add(code);
            return Ins;
        }
        #endregion

        #region MvtCode
        /// <summary>
        /// A standalone movement line tied to its header through no_entmvtbar. The code is
        /// lowercased as in EntMvtBar.
        /// </summary>
        public static InstructionInsert MvtCode(string Code, int Qte, string No_EntMvtBar)
        {
            return new InstructionInsert(
                                            "mvtcode",
                                            new Field("code", Code.ToLower()),
                                            new Field("qte_d", Qte.ToString()),
                                            new Field("no_entmvtbar", No_EntMvtBar)
                                            );
        }
        #endregion

        #region EntPrixBar
        /// <summary>
        /// flag is not a parameter: OpPrix.Flag computes it from No_Magasin and No_SoldeEntete.
        /// NDemarque is passed as a raw integer. The header always gets one prixcode line with the
        /// lowercased code and the formatted price.
        /// </summary>
        public static InstructionInsert EntPrixBar(string Libelle, string No_Collection, string No_Magasin, DateTime Date, string No_SoldeEntete, string Code, decimal PV, int NDemarque)
        {
            InstructionInsert Ins = new InstructionInsert(
                                "entprixbar",
                                new Field("libelle", Libelle.ToLower()),
                                new Field("no_collection", No_Collection),
                                new Field("no_magasin", No_Magasin),
                                new Field("date", StringSQL.FormatSQLDate(Date)),
                                new Field("no_soldeentete", No_SoldeEntete),
                                new Field("maj", -1),   // -1 nouveau A classer, 0:deja classe, 
                                new Field("flag", OpPrix.Flag(No_Magasin, No_SoldeEntete).ToString()),
                                new Field("ndemarque", NDemarque)
                                );

            InstructionInsert code = new InstructionInsert(
                                        "prixcode",
                                        new Field("code", Code.ToLower()),
                                        new Field("pv", StringSQL.FormatSQLDecimal(PV))
                                        );
            Ins.Instructions.Add(code);
            return Ins;
        }
        #endregion

        #region PrixCode
        /// <summary>
        /// A standalone price line with the same columns as the one nested by EntPrixBar, plus
        /// no_entprixbar naming the header.
        /// </summary>
        public static InstructionInsert PrixCode(string Code, decimal PV, string No_EntPrixBar)
        {
            return new InstructionInsert(
                                            "prixcode",
                                            new Field("code", Code.ToLower()),
                                            new Field("pv", StringSQL.FormatSQLDecimal(PV)),
                                            new Field("no_entprixbar", No_EntPrixBar)
                                            );

        }
        #endregion

        #region EntMvt
        /// <summary>
        /// Writes to the EntMvt table with capitalised column names and MAJ "-1". The single nested
        /// line goes to the InvCode table, not mvtcode, and is given MAJ "0".
        /// </summary>
        public static InstructionInsert EntMvt(string Libelle, string No_Invent, string No_Magasin, DateTime Date, string Code, int Qte)
        {
            InstructionInsert Ins = new InstructionInsert(
                        "EntMvt",
                        new Field("Libelle", Libelle.ToLower()),
                        new Field("No_Invent", No_Invent),
                        new Field("No_Magasin", No_Magasin),
                        new Field("Date", StringSQL.FormatSQLDate(Date)),
                        new Field("MAJ", (-1).ToString())
                        );
            InstructionInsert code = new InstructionInsert(
                                        "InvCode",
                                        new Field("Code", Code.ToLower()),
                                        new Field("QTE_D", Qte.ToString()),
                                        new Field("MAJ", 0.ToString())
                                        );
            Ins.Instructions.Add(code);
            return Ins;
        }
        #endregion
    }
}
