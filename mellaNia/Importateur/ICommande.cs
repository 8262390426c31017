/*
 * Imports purchase orders from a text file and writes them as order headers, lines and details
 * through the replicator. Init resets the shared dictionaries and reads the supplier. Import then
 * handles one text line at a time: it looks up the model and size in the database and merges the
 * line into _DicLignes, keyed by store, collection, model, dates and tag. Fin runs Enregistrement
 * only when no error was counted. Enregistrement turns the collected lines into TEntCde, TLigCde
 * and TDetCde objects, then writes them in batches grouped by collection, order date and tag, so
 * one order can span several stores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using GestionBase.ClassWrite;
using RepGestionSQL;
using mellaNia.Utilitaire;
using mellaNia.Common;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using System.Text.RegularExpressions;
using System.IO;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using LoadResources;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Import must run after Init, because Init creates _DicLignes and _Taxes; both keep their
    /// contents across every Import call until Enregistrement reads them.
    /// </summary>
    public class ICommande : Extracteur
    {
        /// <summary>
        /// One order line being built: one model (critmod) for one store, collection, delivery
        /// date, order date and tag, with its sizes keyed by gencod.
        /// </summary>
        class LigneCde
        {
            public string No_CritMod = "";
            public DateTime DateCde = DateTime.MinValue;
            public DateTime DatePrev = DateTime.MinValue;
            public string No_Magasin = "";
            public string No_Collection = "";
            public string No_Groupe_Taxe = "";
            public bool Pm = false;
            /// <summary>
            /// Keyed by gencod; Import adds a size here only when its quantity is above zero, so a
            /// LigneCde can end up with no sizes and is then skipped by Enregistrement.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();

            //Champs RecoverCode
            public string Magasin = "";
            /// <summary>
            /// Raw collection code filled by reference in _CalculNo; Enregistrement uses it to look
            /// the number up again when _AModifier rejects No_Collection.
            /// </summary>
            public string Collection = "";
            /// <summary>
            /// Header tag from the EnteteCde field, lowercased and cut to the width of entcde.tag;
            /// it is used in the keys only when EnteteCdeRensaren is inactive.
            /// </summary>
            public string Tag = "";
            /// <summary>
            /// Lowercased EnteteCdeRensaren value; when that field is active it replaces Tag in
            /// every grouping key and is formatted by _ForamtTag to find an existing header by
            /// code_ent.
            /// </summary>
            public string TagRensaren = "";
            /// <summary>
            /// Lowercased LigCdeRensaren value, formatted by _ForamtTag to find an existing order
            /// line by code_ligne.
            /// </summary>
            public string TagLigCde = "";
        }

        /// <summary>
        /// Prices and quantity for one size of a LigneCde; the fields ending in "file" keep the
        /// file values before any currency conversion, for the second-currency fields written when
        /// _ForcerMonnaies is set.
        /// </summary>
        class structureTaille
        {
            public string No_Article = "";
            public string No_LibTaille = "";
            public string Gencod = "";
            /// <summary>
            /// Catalogue purchase price; it becomes PA_HC and, multiplied by _Coef_Pa, the purchase
            /// price PA unless the PA_Reel field is active.
            /// </summary>
            public Decimal PCF = 0;
            public Decimal Pa_Reel = 0;
            public Decimal Pv = 0;
            public Decimal PARevient = 0;
            /// <summary>
            /// Stays 0 when the Qte field is inactive, in which case Import never adds the size.
            /// </summary>
            public int Qte = 0;

            public Decimal PCFfile = 0;
            public Decimal Pvfile = 0;
            public Decimal Pa_Reelfile = 0;
        }

        /// <summary>
        /// Created by Init; keyed by the rowOrigine string built in Import, so file lines with the
        /// same store, collection, model, dates and tag share one LigneCde.
        /// </summary>
        Dictionary<string, LigneCde> _DicLignes = null;
        string _No_Fournisseur = "";
        /// <summary>
        /// Tax sets cached per "store-taxgroup" key; Enregistrement loads each one once, on the
        /// first line that needs it.
        /// </summary>
        Dictionary<string, GestionBase.ClassWrite.LTaxes> _Taxes = null;
        TypeCde _TypeCde = TypeCde.Commande;
        string _No_Magasin = "";
        DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Multiplier applied to the catalogue price: with PCF 10 and _Coef_Pa 2.2, PA is 22. It is
        /// also stored on each new header unless PA_Reel is active, in which case the header gets
        /// 1.
        /// </summary>
        decimal _Coef_Pa = 1;
        /// <summary>
        /// Default delivery date when the DateLivPre field is inactive; only its date part is used.
        /// </summary>
        DateTime _DateRec = DateTime.MinValue;
        string _No_Marque = "";
        /// <summary>
        /// Builds the WHERE clause of the model search when the RechercheModele option is true.
        /// </summary>
        RModele _RModele = null;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ICommande"/>.
        /// </summary>
        /// <param name="IExtracteur">I extracteur.</param>
        /// <param name="UserParams">Les user params.</param>
        /// <param name="OptionImp">The option imp.</param>
        /// <param name="No_Param_Referencier">No_ param_ referencier.</param>
        /// <param name="No_Collection">No_ collection.</param>
        /// <param name="No_Marque">No_ marque.</param>
        /// <param name="No_Magasin">No_ magasin.</param>
        /// <param name="DateBon">The date bon.</param>
        /// <param name="Coef_Pa">The coef_ pa.</param>
        /// <param name="DateRec">The date rec.</param>
        public ICommande(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin, DateTime DateBon, decimal Coef_Pa, DateTime DateRec, TypeCde TypeCde, bool ForcerMonnaies, string No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            this._No_Magasin = No_Magasin;
            this._DateBon = DateBon;
            this._Coef_Pa = Coef_Pa;
            this._DateRec = DateRec;
            this._No_Marque = No_Marque;
            this._TypeCde = TypeCde;
            // RModele receives this importer and the brand, which it needs to build its clause.
            this._RModele = new RModele(this, No_Marque);
        }

        /// <summary>
        /// Type de d'importation
        /// </summary>
        public override TImp TypeImport { get { return TImp.Commande; } }

        /// <summary>
        /// Importes the specified source.
        /// </summary>
        /// <param name="Source">The source.</param>
        /// <param name="Cpt">The CPT.</param>
        /// <param name="Ligne">The ligne.</param>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            //Arrondi
            TemplateObjet.ParamsControl.TypeParametre.Arrondi Arrondi = (TemplateObjet.ParamsControl.TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

            // A fresh line is filled here, but it is swapped for the one already stored under the
            // same key once the key is built.
            LigneCde lignecde = new LigneCde();
            // Passed by reference to _CalculNo for the store, then overwritten with the grouping
            // key further down.
            string rowOrigine = "";
            string col = null;

            // The line's code; _RModele.RetourWhere may rewrite it by reference in the model
            // search, and it keys the sizes of the line.
            string gencod = Gencod(Ligne);

            //Recupere les tailles max
            InfoTable itmagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
            // The code_magasin and code_collection field descriptions let ALaBonneTaille cut the
            // file values to the column widths before lookup.
            InfoTable itcollection = _IExtracteur.InfoTables.ReturnObject("ref_collection");

            DescriptionChamp it_code_magasin = itmagasin.Champs.ReturnObject("code_magasin");
            DescriptionChamp it_code_collection = itcollection.Champs.ReturnObject("code_collection");

            //Recupere les champs
            InfoChamp InfoLigEntacde = _InfoImportation[ChampDImportation.Magasin];
            // With the store field inactive, every line goes to the store given to the
            // constructor.
            if (InfoLigEntacde.Actif)
            {

                // When MagasinRensaren is false the code goes through _CalculNo; an empty result
                // sends any pending _Instructions to the replicator, clears them and skips the
                // line.
                if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
                {
                    lignecde.No_Magasin = _CalculNo(Source, ALaBonneTaille(InfoLigEntacde.Champ, it_code_magasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref lignecde.Magasin, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref rowOrigine);
                    if (lignecde.No_Magasin == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }
                }
                else
                {
                    // Otherwise NoMagasin resolves the code; an empty result skips the line
                    // without flushing _Instructions.
                    lignecde.No_Magasin = NoMagasin(Source, ALaBonneTaille(InfoLigEntacde.Champ, it_code_magasin));
                    if (lignecde.No_Magasin == "")
                        return;
                }
            }
            else
                lignecde.No_Magasin = _No_Magasin;

            //Recupere les champs
            InfoTable itentcde = _IExtracteur.InfoTables.ReturnObject("entcde");
            DescriptionChamp it_tag = itentcde.Champs.ReturnObject("tag");

            InfoChamp InfoTag = _InfoImportation[ChampDImportation.EnteteCde];
            if (InfoTag.Actif)
            {
                // Lowercasing before truncation makes tags that differ only by case fall under the
                // same grouping key.
                lignecde.Tag = ALaBonneTaille(InfoTag.Champ.ToLower(), it_tag);
            }

            InfoChamp InfoTagEnteteCde = _InfoImportation[ChampDImportation.EnteteCdeRensaren];
            if (InfoTagEnteteCde.Actif)
            {
                lignecde.TagRensaren = InfoTagEnteteCde.Champ.ToLower();
            }

            InfoChamp InfoTagLigCde = _InfoImportation[ChampDImportation.LigCdeRensaren];
            if (InfoTagLigCde.Actif)
            {
                lignecde.TagLigCde = InfoTagLigCde.Champ.ToLower();
            }

            string SqlSearch = "";

            // Both queries return the same seven columns in the same order (critmod, size label,
            // article, tax group, pa_hc, pva, pm); readGencode_DatasTraitment reads them by
            // position.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                // Model search: starts from the store's articles, so a row exists only when the
                // article is already created for that store; the condition comes from _RModele.
                SqlSearch = string.Format(
                @"SELECT 
                    a.no_critmod, 
                    a.no_libtaille,
                    a.no_article,
                    m.no_groupe_taxe, 
                    a.pa_hc, 
                    a.pva, 
                    cm.pm 
                FROM 
                    article AS a 
                LEFT JOIN 
                    critmod AS cm 
                ON (cm.no_critmod = a.no_critmod) 
                LEFT JOIN 
                    modele AS m 
                ON (m.no_modele = cm.no_modele) 
                LEFT JOIN 
                    libtaille AS lt 
                ON(lt.no_libtaille = a.no_libtaille) 
                LEFT JOIN 
                    niveau1 AS n1 
                ON(cm.no_niveau1 = n1.no_niveau1) 
                LEFT JOIN 
                    niveau2 AS n2 
                ON(cm.no_niveau2 = n2.no_niveau2) 
                LEFT JOIN 
                    niveau3 AS n3 
                ON(cm.no_niveau3 = n3.no_niveau3) 
                LEFT JOIN 
                    niveau4 AS n4 
                ON(cm.no_niveau4 = n4.no_niveau4) 
                WHERE 
                    a.no_magasin = '{0}'
                AND 
                    {1}"
                , lignecde.No_Magasin, _RModele.RetourWhere(Source, Cpt, Ligne, ref gencod));
            }
            else
            {
                // Code search: starts from the code table and LEFT JOINs the store's article, so a
                // known code for a size not yet created in the store still returns a row with a
                // null article.
                SqlSearch = string.Format(
                @"SELECT 
                    cc.no_critmod, 
                    cc.no_libtaille,
                    a.no_article,
                    m.no_groupe_taxe, 
                    a.pa_hc, 
                    a.pva, 
                    cm.pm 
                FROM
                    code AS c 
                LEFT JOIN 
                    critcode AS cc 
                ON(cc.no_code = c.no_code) 
                LEFT JOIN 
                    article AS a 
                ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}')
                LEFT JOIN 
                    critmod AS cm 
                ON(cm.no_critmod = cc.no_critmod) 
                LEFT JOIN 
                    modele AS m 
                ON (m.no_modele = cm.no_modele) 
                WHERE 
                    c.code = '{1}' 
                AND 
                    {2}"
                , lignecde.No_Magasin, _ProtegerSQL(gencod), ConditionCode.RetourWhereArticle("c"));
            }

            // Runs the lookup synchronously through the handler below, which leaves the last
            // returned row in the reader's context.
            SQLDirectReader readGencode = new SQLDirectReader(_IExtracteur.SqlConnection, SqlSearch);
            readGencode.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readGencode_DatasTraitment);
            readGencode.Execute(Source);

            // No row means the code or model is unknown: an error is reported with the text before
            // the first '-' of gencod, and the line is dropped.
            if(readGencode.ContextReturnData == null)
            {
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencod.Split('-')[0]));
                return;
            }

            lignecde.No_CritMod = (string)readGencode.ContextReturnDatas[0];
            lignecde.No_Groupe_Taxe = (string)readGencode.ContextReturnDatas[3];
            // The casts rely on the handler's column order and on its default of false for pm.
            lignecde.Pm = (bool)readGencode.ContextReturnDatas[6];

            #region Collection

            InfoChamp InfoLigCollect = _InfoImportation[ChampDImportation.Collection];
            if (InfoLigCollect.Actif)
            {
                // The collection number comes from _CalculNo; an unresolved number is not checked
                // here, and Enregistrement tries the lookup again with the raw code kept in
                // lignecde.Collection.
                lignecde.No_Collection = _CalculNo(Source, ALaBonneTaille(InfoLigCollect.Champ, it_code_collection), _ErrCollection, _RCollection, ref _OpenCollection, ref lignecde.Collection, "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref col);
            }
            else
                lignecde.No_Collection = _No_Collection;

            #endregion


            #region Date Livraison

            InfoChamp InfoLigDateLivPrev = _InfoImportation[ChampDImportation.DateLivPre];
            if (InfoLigDateLivPrev.Actif)
            {
                try
                {
                    // A date that cannot be parsed is reported and leaves DatePrev at
                    // DateTime.MinValue, which then becomes part of the key.
                    lignecde.DatePrev = DeFormatDate(InfoLigDateLivPrev.Champ, OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", InfoLigDateLivPrev.Champ));
                }
            }
            else
                lignecde.DatePrev = _DateRec.Date;
            
            #endregion

            #region date commande

            InfoChamp InfoLigDateCde = _InfoImportation[ChampDImportation.DateCde];
            if (InfoLigDateCde.Actif)
            {
                try
                {
                    // Parse failures are handled as for the delivery date, leaving DateCde at
                    // DateTime.MinValue.
                    lignecde.DateCde = DeFormatDate(InfoLigDateCde.Champ, OptionImportion.TypeDate);
                }
                catch
                {
                    MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", InfoLigDateCde.Champ));
                }
            }
            else
                lignecde.DateCde = _DateBon;

            #endregion

            #region Defintion d'une cle

            //cle
            rowOrigine = string.Format("'{0}-{1}-{2}-{3:d}-{4:d}-{5}"
                , lignecde.No_Magasin
                , lignecde.No_Collection
                , lignecde.No_CritMod
                , lignecde.DatePrev
                , lignecde.DateCde
                , InfoTagEnteteCde.Actif ? lignecde.TagRensaren : lignecde.Tag);
            // A later file line with the same key merges into the first LigneCde; the collection,
            // dates and tags of the new object are dropped. For store M1, collection C2 and
            // critmod 55 the key reads "'M1-C2-55-<delivery>-<order>-<tag>".
            if (!_DicLignes.ContainsKey(rowOrigine))
            {
                _DicLignes.Add(rowOrigine, lignecde);
            }
            else
                lignecde = _DicLignes[rowOrigine];
            #endregion

            #region Ligne


            //cle
            if (!lignecde.Tailles.ContainsKey(gencod))
            {
                structureTaille stTaille = new structureTaille();
                stTaille.No_Article = (string)readGencode.ContextReturnDatas[2];
                stTaille.No_LibTaille = (string)readGencode.ContextReturnDatas[1];
                // When the PA field is active, the file value fills the catalogue price, the real
                // price and both file copies.
                InfoChamp InfoPaCat = _InfoImportation[ChampDImportation.PA];
                if (InfoPaCat.Actif)
                {
                    stTaille.PCF = InfoPaCat.ChampNumeric;
                    stTaille.PCFfile = InfoPaCat.ChampNumeric;
                    stTaille.Pa_Reel = InfoPaCat.ChampNumeric;
                    stTaille.Pa_Reelfile = InfoPaCat.ChampNumeric;
                }
                else
                {
                    // Without a file price, the base pa_hc is used when the article exists and the
                    // price is non-zero. Taking prices from the base clears _ForcerMonnaies for
                    // the rest of the run, so conversion and the second-currency fields are
                    // skipped from then on.
                    if (stTaille.No_Article != "")
                    {
                        //PA HC
                        if (((decimal)readGencode.ContextReturnDatas[4] != 0))
                        {
                            stTaille.PCF = (decimal)readGencode.ContextReturnDatas[4];
                            stTaille.Pa_Reel = (decimal)readGencode.ContextReturnDatas[4];
                        }
                        _ForcerMonnaies = false;
                    }
                    else
                        MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat catalogue dans le magasin ([(MAG {1})]) pour le gencod({0})",gencod,lignecde.No_Magasin));
                }
                // An active PA_Reel field overrides only the real price, leaving PCF from the
                // catalogue field or the base.
                InfoChamp InfoPaReel = _InfoImportation[ChampDImportation.PA_Reel];
                if (InfoPaReel.Actif)
                {
                    stTaille.Pa_Reel = InfoPaReel.ChampNumeric;

                    stTaille.Pa_Reelfile = InfoPaReel.ChampNumeric;
                }
                else
                {
                    if (stTaille.No_Article != "")
                    {
                        // As for PCF, the real price falls back to the base pa_hc and clears
                        // _ForcerMonnaies.
                        if (((decimal)readGencode.ContextReturnDatas[4] != 0))
                            stTaille.Pa_Reel = (decimal)readGencode.ContextReturnDatas[4];
                        _ForcerMonnaies = false;
                    }
                    else
                        MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat catalogue dans le magasin ([(MAG {1})]) pour le gencod({0})", gencod, lignecde.No_Magasin));
                }

                // The sale price comes from the file, or from the base pva when the article exists
                // and the price is non-zero.
                InfoChamp InfoPv = _InfoImportation[ChampDImportation.PV];
                if (InfoPv.Actif)
                {
                    stTaille.Pv = InfoPv.ChampNumeric;
                    stTaille.Pvfile = InfoPv.ChampNumeric;
                }
                else
                {
                    if (stTaille.No_Article != "")
                    {
                        if (((decimal)readGencode.ContextReturnDatas[5] != 0))
                            stTaille.Pv = (decimal)readGencode.ContextReturnDatas[5];
                        _ForcerMonnaies = false;
                    }
                    else
                        MessageErr(LoadPack.StringFormat("Il n'a pas de prix de vente dans le magasin ([(MAG {1})]) pour le gencod({0})", gencod, lignecde.No_Magasin));
                }

                // With TypeDePrix true, file prices are in hundredths and are divided by 100 (1250
                // becomes 12.50). Only values that came from the file are divided; base prices are
                // left alone.
                if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                {
                    if (InfoPaCat.Actif)
                    {
                        stTaille.PCF = stTaille.PCF / 100;
                        stTaille.PCFfile = stTaille.PCFfile / 100;
                        stTaille.Pa_Reel = stTaille.Pa_Reel / 100;
                        stTaille.Pa_Reelfile = stTaille.Pa_Reelfile / 100;
                    }
                    else
                        if (InfoPaReel.Actif)
                        {
                            stTaille.Pa_Reel = stTaille.Pa_Reel / 100;
                            stTaille.Pa_Reelfile = stTaille.Pa_Reelfile / 100;
                        }

                    if (InfoPv.Actif)
                    {
                        stTaille.Pv = stTaille.Pv / 100;
                        stTaille.Pvfile = stTaille.Pvfile / 100;
                    }

                }
                // When currency forcing is still on, file prices are converted into the store's
                // currency with TailleDecimal decimals, and the sale price is also rounded with
                // the configured Arrondi. The "file" copies keep the unconverted values.
                if (_ForcerMonnaies)
                {
                    GestionBase.ClassWrite.LMonnaies monnaiesmagasin = RetourMonnaiesMagasin(lignecde.No_Magasin, Source);
                    if (InfoPaCat.Actif)
                    {
                        stTaille.PCF = monnaiesmagasin.ToConvert(stTaille.PCF, _Monnaies, _UserParams.Comportement.TailleDecimal);
                        stTaille.Pa_Reel = monnaiesmagasin.ToConvert(stTaille.Pa_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                    }
                    else if (InfoPaReel.Actif)
                    {
                        stTaille.Pa_Reel = monnaiesmagasin.ToConvert(stTaille.Pa_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                    }
                    if (InfoPv.Actif)
                        stTaille.Pv = Arrondi.Round(monnaiesmagasin.ToConvert(stTaille.Pv, _Monnaies, _UserParams.Comportement.TailleDecimal), _UserParams.Comportement.TailleDecimal);
                }

                // Quantity is read only when the Qte field is active; otherwise it stays 0.
                InfoChamp InfoQte = _InfoImportation[ChampDImportation.Qte];
                if (InfoQte.Actif)
                {
                    stTaille.Qte = InfoQte.ChampInt;
                }

                // A size with zero or negative quantity is not kept; it gets an information
                // message rather than an error.
                if (stTaille.Qte > 0)
                    lignecde.Tailles.Add(gencod, stTaille);
                else
                    IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", gencod));
            }
            else
            {
                // A repeated gencod is reported as an error; its quantity is still added to the
                // first entry, whose prices are kept.
                MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
                InfoChamp InfoQte = _InfoImportation[ChampDImportation.Qte];
                //Mise à jour de la quantité
                if (InfoQte.Actif)
                {
                    lignecde.Tailles[gencod].Qte += InfoQte.ChampInt;
                }
            }
            #endregion
        }

        /// <summary>
        /// Clears the context first, so a query with no rows leaves it null for the caller's test;
        /// each row then overwrites it, so the last row wins. Columns 0, 1 and 3 are read as
        /// strings without a null test. When the article is null, no_article stays "" and pa_hc,
        /// pva and pm keep 0/false. When only pva is null, PVA stays 0.
        /// </summary>
        void readGencode_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string no_crit_mod = SqlDataResult.DataReader.GetString(0);
                string no_libtaille = SqlDataResult.DataReader.GetString(1);
                string no_groupe_taxe = SqlDataResult.DataReader.GetString(3);
                decimal pa_hc = 0;
                decimal PVA = 0;
                bool pm = false;
                string no_article = "";
                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    no_article = SqlDataResult.DataReader.GetString(2);
                    pa_hc = SqlDataResult.DataReader.GetDecimal(4);
                    pm = SqlDataResult.DataReader.GetBoolean(6);
                    if (!SqlDataResult.DataReader.IsDBNull(5))
                        PVA = SqlDataResult.DataReader.GetDecimal(5);
                }
                Reader.ContextReturnData = new object[] { no_crit_mod, no_libtaille, no_article, no_groupe_taxe, pa_hc, PVA, pm };
            }
        }


        /// <summary>
        /// INIT
        /// </summary>
        /// <param name="Source"></param>
        protected override void Init(ProgressTraitment Source)
        {
            // Resets the progress display to a single file-processing step before the lines are
            // read.
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des commandes"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            IExtracteur.Message(LoadPack.Translate("Traitement des commandes"));
            // Fresh dictionaries make each run start with no lines and no cached taxes.
            _DicLignes = new Dictionary<string, LigneCde>();
            _Taxes = new Dictionary<string, GestionBase.ClassWrite.LTaxes>();

            // The supplier comes from the referencing parameters and is copied onto every header
            // Enregistrement creates.
            _No_Fournisseur = IExtracteur.DonneeMoiLeNoDe(Source, string.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", _No_Param_Referencier));
        }

        /// <summary>
        /// Fin
        /// </summary>
        /// <param name="Source"></param>
        protected override void Fin(ProgressTraitment Source)
        {
            // Any counted error cancels the rest of the processing and nothing is written.
            if (CptError != 0)
                _ToBeContinue = false;
            else
            {
                // With no errors, Fin writes only in graphical mode; otherwise Fin writes nothing.
                if (_IExtracteur.Graphique)
                    Enregistrement(Source);
            }
        }

        /// <summary>
        /// Enregistrement en base
        /// </summary>
        /// <param name="Source"></param>
        public override void Enregistrement(ProgressTraitment Source)
        {
            // Counts the LigneCde objects turned into order lines; it is the total for the write
            // progress step.
            int compteur = 0;
            InfoChamp InfoLigMagasin = _InfoImportation[ChampDImportation.Magasin];
            InfoChamp InfoLigCollect = _InfoImportation[ChampDImportation.Collection];
            // Headers keyed by store, collection, order date and tag; the delivery date is left
            // out, so lines with different delivery dates share a header.
            Dictionary<string, TEntCde> TEntCdeList = new Dictionary<string, TEntCde>();
            // Headers grouped by collection, order date and tag across stores; each group is
            // written as one multi-store order.
            Dictionary<string, List<TEntCde>> entCdeMulti = new Dictionary<string, List<TEntCde>>();
            // Order lines of each header, used to set their header number once the headers are
            // written.
            Dictionary<TEntCde, List<TLigCde>> lignescdeMulti = new Dictionary<TEntCde, List<TLigCde>>();
            // Per collection/date/tag group, the order lines keyed by model, dates, collection and
            // tag, so each write batch holds the same model line for every store of the group.
            Dictionary<string, Dictionary<string, List<TLigCde>>> toutescdeMulti = new Dictionary<string, Dictionary<string, List<TLigCde>>>();

            InfoTable itentcde = _IExtracteur.InfoTables.ReturnObject("entcde");
            DescriptionChamp it_libelle = itentcde.Champs.ReturnObject("libelle");
            DescriptionChamp it_tag = itentcde.Champs.ReturnObject("tag");

            InfoChamp InfoTagEnteteCde = _InfoImportation[ChampDImportation.EnteteCdeRensaren];
            InfoChamp InfoTagPaReel = _InfoImportation[ChampDImportation.PA_Reel];

            foreach (LigneCde lignecde in _DicLignes.Values)
            {
                structureTaille stTaille;
                Dictionary<string, TDetCde> detcdedico;
                Dictionary<string, List<TLigCde>> lignescdedico;

                SQLDirectReader readmaxno;
                string taxeskey;
                string key;
                TEntCde entcde=null;
                TLigCde ligcde;
                RArticle rArticle;
                TPaMonnaies tPaMonnaies;
                TDetCde detcde;

                List<TEntCde> entcdelist;
                List<TLigCde> ligcdelist;
                SQLDirectReader readIdLigmulti;
                SQLDirectReader.DataTraitmentEventHandler evfct_readent = null;
                SQLDirectReader.DataTraitmentEventHandler evfct_readlig = null;
                SQLDirectReader.DataTraitmentEventHandler evfct_readdet = null;

                // Lines whose sizes were all dropped for zero quantity produce nothing.
                if (lignecde.Tailles.Count == 0)
                    continue;


                // When _AModifier rejects the store number and the store field is active, the raw
                // code is resolved again. A failure aborts the whole write with return, before
                // anything is sent, because sending only happens after this loop.
                if (!_AModifier(lignecde.No_Magasin) && InfoLigMagasin.Actif)
                {
                    lignecde.No_Magasin = NoMagasin(Source, lignecde.Magasin);
                    if (!_AModifier(lignecde.No_Magasin))
                    {
                        MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", lignecde.Magasin.ToUpper()));
                        return;
                    }
                }
                // Same second lookup for the collection, using the _RCollection query with the raw
                // code and the referencing parameter.
                if (!_AModifier(lignecde.No_Collection) && InfoLigCollect.Actif)
                {
                    lignecde.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, _ProtegerSQL(lignecde.Collection), _No_Param_Referencier));
                    if (!_AModifier(lignecde.No_Collection))
                    {
                        MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", lignecde.Collection.ToUpper()));
                        return;
                    }
                }

                //Taxe
                key = string.Format("{0}-{1}", lignecde.No_Magasin, lignecde.No_Groupe_Taxe);
                // Taxes are loaded once per store and tax group, as of the date part of _DateBon,
                // and reused for every detail.
                if (!_Taxes.ContainsKey(key))
                {
                    LGroupe_Taxe taxes = null;
                    SQLDirectReader readtaxes = new SQLDirectReader(_IExtracteur.SqlConnection);
                    readtaxes.RawTraitement += delegate(SQLDirectReader Reader)
                        {
                            taxes = LGroupe_Taxe.CreateOnGroupe_Taxe(lignecde.No_Groupe_Taxe, _DateBon.Date, lignecde.No_Magasin, Reader);
                        };

                    readtaxes.Execute(Source);
                    _Taxes.Add(key, taxes.Taxes);
                }
                //On recherche l'entete
                key = string.Format("{0}-{1}-{2:d}-{3}", lignecde.No_Magasin, lignecde.No_Collection, lignecde.DateCde, InfoTagEnteteCde.Actif ? lignecde.TagRensaren : lignecde.Tag);
                entcde = null;
                if (!TEntCdeList.ContainsKey(key))
                {
                    //L'entete n'est pas trouve
                    entcde = new TEntCde();
                    // When the real price comes from the file it is already final, so the header
                    // coefficient is 1.
                    if (!InfoTagPaReel.Actif)
                        entcde.Coef_Pa = _Coef_Pa;
                    else
                        entcde.Coef_Pa = 1;
                    entcde.Date_Ent = lignecde.DateCde;
                    entcde.Flag_Type = _TypeCde;
                    entcde.No_Collection = lignecde.No_Collection;
                    entcde.No_Fournisseur = _No_Fournisseur;
                    entcde.No_Magasin = lignecde.No_Magasin;
                    entcde.Libelle = ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(_FileName).Name), it_libelle);
                    // MAJ starts at -1; the last batch for the group sets it to NonMisAJour after
                    // all lines are written.
                    entcde.MAJ = -1;
                    entcde.Tag = ALaBonneTaille(lignecde.Tag, it_tag);

                    // With ModifCde on, an existing header is searched for, by code_ent when
                    // EnteteCdeRensaren is active, otherwise by tag. With neither, no query runs
                    // and a new header is created.
                    if ((TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == TBool.True)
                    {
                        string requete = "";

                        if (InfoTagEnteteCde.Actif)
                        {
                            requete = string.Format("SELECT no_entcde, no_fournisseur, no_magasin, code_ent, entmulti FROM entcde WHERE code_ent = '{0}'",
                                _ProtegerSQL(_ForamtTag(lignecde.TagRensaren, (string)_InfoImportation[OptionImportion.FormatCodeEnteteCde].Donnee))
                            );
                        }
                        else if (entcde.Tag != "")
                        {
                            requete = string.Format("SELECT no_entcde, no_fournisseur, no_magasin, code_ent, entmulti  FROM entcde WHERE tag = '{0}'", _ProtegerSQL(entcde.Tag));
                        }
                        if (requete != "")
                        {
                            readmaxno = new SQLDirectReader(_IExtracteur.SqlConnection, requete);
                            // evfct_readent is declared inside the loop, so it is always null here
                            // and a new handler bound to this entcde is built each time.
                            if (evfct_readent == null)
                                evfct_readent += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        int jj = 0;
                                        while (SqlDataResult.DataReader.Read())
                                        {
                                            Reader.CancelCheck();
                                            jj++;

                                            // A header found under the tag but for another
                                            // supplier or store stops the read and reports an
                                            // error; entcde then keeps no number and is written as
                                            // new.
                                            if (entcde.No_Fournisseur != SqlDataResult.DataReader.GetString(1))
                                            {
                                                MessageErr(LoadPack.StringFormat("Le fournisseur n'est pas le même que la commande du tag {0}", entcde.Tag.ToUpper()));
                                                return;
                                            }
                                            if (entcde.No_Magasin != SqlDataResult.DataReader.GetString(2))
                                            {
                                                MessageErr(LoadPack.StringFormat("Le magasin n'est pas le même que la commande du tag {0}", entcde.Tag.ToUpper()));
                                                return;
                                            }
                                            entcde.SetNoInterne(SqlDataResult.DataReader.GetString(0));
                                            entcde.Code_Ent = SqlDataResult.DataReader.GetString(3);
                                            entcde.Entmulti = SqlDataResult.DataReader.GetString(4);
                                        }
                                        // Several matching headers are reported; the values of the
                                        // last row read remain on entcde.
                                        if (jj > 1)
                                        {
                                            MessageErr(LoadPack.StringFormat("Il y a plus d'une entête de commande pour le  tag {0}", entcde.Tag.ToUpper()));
                                        }
                                    };
                            readmaxno.DatasTraitment += evfct_readent;
                            readmaxno.Execute(Source);
                        }
                    }
                    TEntCdeList.Add(key, entcde);

                    //On vérifie que la commande a déjà été faite pour une autre magasin dans la meme collection
                    key = string.Format("{0}-{1:d}-{2}", lignecde.No_Collection, lignecde.DateCde, InfoTagEnteteCde.Actif ? lignecde.TagRensaren : lignecde.Tag);
                    if (!entCdeMulti.ContainsKey(key))
                    {
                        entcdelist = new List<TEntCde>();
                        entcdelist.Add(entcde);
                        entCdeMulti.Add(key, entcdelist);
                    }
                    else
                        entCdeMulti[key].Add(entcde);
                }
                else
                {
                    entcde = TEntCdeList[key];
                }
                // Counted once per LigneCde, the same unit as CurrentNbMade in the write phase.
                compteur++;

                //Ligne commande
                //On recherche le critmod
                ligcde = new TLigCde();
                ligcde.No_Critmod = lignecde.No_CritMod;
                ligcde.Date_Liv = lignecde.DatePrev;
                if (!lignescdeMulti.ContainsKey(entcde))
                {
                    ligcdelist = new List<TLigCde>();
                    ligcdelist.Add(ligcde);
                    lignescdeMulti.Add(entcde, ligcdelist);
                }
                else
                    lignescdeMulti[entcde].Add(ligcde);

                if ((TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == TBool.True)
                {
                    // Existing lines are searched for only when entcde.ReadOk() is true: by
                    // code_ligne when LigCdeRensaren is active, otherwise by critmod, and also by
                    // delivery date unless CritModCde is true.
                    if (entcde.ReadOk())
                    {
                        InfoChamp tagLigcde;
                        tagLigcde = this._InfoImportation[ChampDImportation.LigCdeRensaren];

                        string requete = "";

                        if (tagLigcde.Actif)
                        {
                            requete = string.Format("SELECT no_ligcde, code_ligne, no_critmod, ligmulti FROM ligcde WHERE no_entcde = {0} AND code_ligne = '{1}'",
                                entcde.No_Interne,
                                _ProtegerSQL(_ForamtTag(lignecde.TagLigCde, (string)_InfoImportation[OptionImportion.FormatCodeEnteteCde].Donnee)));
                        }
                        else
                        {
                            requete = string.Format("SELECT no_ligcde, code_ligne, no_critmod, ligmulti FROM ligcde WHERE no_entcde = {0} AND no_critmod = {1}"
                                , entcde.No_Interne
                                , lignecde.No_CritMod
                                );

                            if ((TBool)_InfoImportation[OptionImportion.CritModCde].Donnee == TBool.False)
                            {
                                requete += string.Format(" AND date_liv = '{0}'", StringSQL.FormatSQLDate(lignecde.DatePrev));
                            }
                        }
                        if (requete!="")
                        {
                            readIdLigmulti = new SQLDirectReader(_IExtracteur.SqlConnection, requete);
                            if (evfct_readlig == null)
                                evfct_readlig += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        int jj = 0;
                                        while (SqlDataResult.DataReader.Read())
                                        {
                                            Reader.CancelCheck();
                                            jj++;
                                            // A line found under the tag but for another model
                                            // stops the read, leaving ligcde unnumbered; the error
                                            // is reported only for a tag lookup.
                                            if (lignecde.No_CritMod != SqlDataResult.DataReader.GetString(2))
                                            {
                                                if (tagLigcde.Actif)
                                                    MessageErr(LoadPack.StringFormat("Le critmod n'est pas le même que la ligne commande du tag {0}", lignecde.TagLigCde.ToUpper()));
                                                return;
                                            }
                                            ligcde.SetNoInterne(SqlDataResult.DataReader.GetString(0));
                                            ligcde.Code_Ligne = SqlDataResult.DataReader.GetString(1);
                                            ligcde.Ligmulti = SqlDataResult.DataReader.GetString(3);
                                        }
                                        // Several matches are reported; the last row read stays on
                                        // ligcde.
                                        if (jj > 1)
                                        {
                                            if (tagLigcde.Actif)
                                                MessageErr(LoadPack.StringFormat("Il y a plus d'une ligne de commande pour le  tag {0}", lignecde.TagLigCde.ToUpper()));
                                            else
                                                MessageErr(LoadPack.StringFormat("Il y a plus d'une ligne de commande pour le critère {0}", lignecde.No_CritMod));
                                        }
                                    };
                            readIdLigmulti.DatasTraitment += evfct_readlig;
                            readIdLigmulti.Execute(Source);
                        }

                    }
                }
                //On vérifie que la ligne de commande a déjà été faite dans la meme collection
                key = string.Format("{0}-{1:d}-{2}", lignecde.No_Collection, lignecde.DateCde, InfoTagEnteteCde.Actif ? lignecde.TagRensaren : lignecde.Tag);
                if (!toutescdeMulti.ContainsKey(key))
                {
                    lignescdedico = new Dictionary<string, List<TLigCde>>();
                    toutescdeMulti.Add(key, lignescdedico);
                }
                else
                    lignescdedico = toutescdeMulti[key];

                // Lines with the same model, dates, collection and tag from different stores share
                // one list and are written in one batch.
                key = string.Format("{0}-{1:d}-{2:d}-{3}-{4}", lignecde.No_CritMod, lignecde.DateCde, lignecde.DatePrev, lignecde.No_Collection, InfoTagEnteteCde.Actif ? lignecde.TagRensaren : lignecde.Tag);
                if (!lignescdedico.ContainsKey(key))
                {
                    List<TLigCde> temp = new List<TLigCde>();
                    temp.Add(ligcde);
                    lignescdedico.Add(key, temp);
                }
                else
                    lignescdedico[key].Add(ligcde);

                //Détail de ligne commande
                taxeskey = string.Format("{0}-{1}", lignecde.No_Magasin, lignecde.No_Groupe_Taxe);
                //on ajoute les details
                detcdedico = new Dictionary<string, TDetCde>();
                //'On insert les détails
                foreach (structureTaille sttaille in lignecde.Tailles.Values)
                {
                    stTaille = sttaille;

                    detcde = null;
                    // Built for each size and bound to the current detcde and stTaille; it copies
                    // the number, quantity and price of the existing detail onto detcde, and the
                    // second-currency price too while forcing is on.
                    evfct_readdet = delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {
                            int jj = 0;
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                jj++;
                                detcde.SetNoInterne(SqlDataResult.DataReader.GetString(0));
                                detcde.QteModif = SqlDataResult.DataReader.GetInt32(1);
                                detcde.PaModif = SqlDataResult.DataReader.GetDecimal(2);
                                if (_ForcerMonnaies)
                                {
                                    detcde.PaMonnaies.PaModif = SqlDataResult.DataReader.GetDecimal(3);
                                }
                            }
                            if (jj > 1)
                            {
                                MessageErr(LoadPack.StringFormat("Il y a plus d'une detcde de commande pour l'article {0}", stTaille.No_Article));
                            }
                        };

                    key = string.Format("{0}", stTaille.No_LibTaille);
                    if (detcdedico.ContainsKey(key))
                    {
                        // A repeated size label only adds quantity; prices stay those of the first
                        // gencod.
                        detcdedico[key].Qt_Cde += stTaille.Qte;
                    }
                    else
                    {
                        detcde = new TDetCde();
                        detcdedico.Add(key, detcde);

                        // An existing article is referenced by its number; otherwise an RArticle
                        // with the model, size, store and prices is attached so the article can be
                        // created with the detail.
                        if (stTaille.No_Article != "")
                        {
                            detcde.No_Article = stTaille.No_Article;
                            detcde.Qt_Cde += stTaille.Qte;
                        }
                        else
                        {
                            rArticle = new RArticle();
                            rArticle.No_Critmod = lignecde.No_CritMod;
                            rArticle.No_LibTaille = stTaille.No_LibTaille;
                            rArticle.No_Magasin = lignecde.No_Magasin;
                            // PA is the real price when PA_Reel is active, otherwise PCF times
                            // _Coef_Pa: PCF 8 with coefficient 2.5 gives 20.
                            if (InfoTagPaReel.Actif)
                                rArticle.PA = stTaille.Pa_Reel;
                            else
                                rArticle.PA = stTaille.PCF * _Coef_Pa;
                            rArticle.PA_HC = stTaille.PCF;
                            rArticle.PVA = stTaille.Pv;
                            detcde.SetArticle(rArticle);
                            detcde.Qt_Cde += stTaille.Qte;
                        }

                        detcde.No_LibTaille = stTaille.No_LibTaille;

                        if (InfoTagPaReel.Actif)
                            detcde.PA = stTaille.Pa_Reel;
                        else
                            detcde.PA = stTaille.PCF * _Coef_Pa;
                        detcde.PA_HC = stTaille.PCF;

                        detcde.PV = stTaille.Pv;
                        // Second-currency prices use the unconverted file values and the same PA
                        // rule, and are also carried in a TPaMonnaies for the forced currency.
                        if (_ForcerMonnaies)
                        {
                            if (InfoTagPaReel.Actif)
                                detcde.PA2 = stTaille.Pa_Reelfile;
                            else
                                detcde.PA2 = stTaille.PCFfile * _Coef_Pa;
                            detcde.PA_HC2 = stTaille.PCFfile;
                            detcde.PV2 = stTaille.Pvfile;
                            tPaMonnaies = new TPaMonnaies();
                            tPaMonnaies.No_Article = detcde.No_Article;
                            tPaMonnaies.No_Monnaies = _Monnaies.No_Interne;
                            tPaMonnaies.Pa_HC = detcde.PA_HC2;
                            tPaMonnaies.PaModif = detcde.PA_HC2;
                            tPaMonnaies.PA = detcde.PA2;
                            detcde.PaMonnaies = tPaMonnaies;
                        }
                        // The cache entry always exists here, since the tax step above ran for
                        // this store and tax group.
                        detcde.SetTaxes(_Taxes[taxeskey]);
                        if ((TBool)_InfoImportation[OptionImportion.ModifCde].Donnee == TBool.True)
                        {
                            // An existing detail is searched for only when its line was found and
                            // the article already exists.
                            if (ligcde.ReadOk() && stTaille.No_Article != "")
                            {
                                detcde.No_LigCde = ligcde.No_Interne;
                                string requete = string.Format("SELECT no_detcde, qt_cde, pa, pa_hc2 FROM detcde WHERE no_ligcde = {0} AND no_article = {1}", ligcde.No_Interne, stTaille.No_Article);

                                readmaxno = new SQLDirectReader(_IExtracteur.SqlConnection, requete);
                                readmaxno.DatasTraitment += evfct_readdet;
                                readmaxno.Execute(Source);
                            }
                        }

                        ligcde.DetCdes.Add(detcde);
                    }
                }
            }
            // Switches the progress display to the write step, with compteur lines to write.
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des commandes"), LoadPack.Translate("Ecriture dans la base"), true));
            Source.Stats.ChangeToStep(0, compteur);
            Source.Stats.Invalidate();

            // Each group is written in three stages: the headers alone, then one batch per model
            // line, then a final update of the headers' MAJ flag.
            foreach(string multikey in entCdeMulti.Keys)
            {
                List<TEntCde> entcdesmulti = entCdeMulti[multikey];
                TEntCde entcde;
                string key;
                string multi = "";
                Dictionary<string, string> tableno = new Dictionary<string, string>();
                TEntCdes entcdes = new TEntCdes();
                //On remplie les magasins
                foreach (TEntCde unentcde in entcdesmulti)
                {
                    entcde = unentcde;
                    // With currency forcing, each header records the forced currency and a parity
                    // equal to the value of 1 converted into the store's currency.
                    if (_ForcerMonnaies)
                    {
                        entcde.No_Double_Monnaie = _Monnaies.No_Interne;

                        LMonnaies monnaiemagasin = RetourMonnaiesMagasin(entcde.No_Magasin, Source);
                        entcde.Multi = true;
                        entcde.Parite = monnaiemagasin.ToConvert(1, _Monnaies, _UserParams.Comportement.TailleDecimal);
                    }
                    entcdes.Add(entcde);
                }

                // The first write holds only the headers, as no lines are attached to them yet.
                Instructions inst = entcdes.InstructionWrite();
                NoReturns retournoWrite = _IExtracteur.SendToReplicateur(Source, inst);
                string no = retournoWrite.ReturnNo_Interne("entcde");

                // Finds every header that shares the entmulti of the written header, mapping store
                // to header number and keeping the shared entmulti value and a creation message
                // for each.
                SQLDirectReader readIdLigmulti = new SQLDirectReader(_IExtracteur.SqlConnection,
                    string.Format("SELECT DISTINCT e.no_magasin, e.no_entcde, e.entmulti, e.code_ent, e.no_collection FROM entcde AS e WHERE e.entmulti IN(SELECT entmulti FROM entcde WHERE no_entcde = '{0}')", no));
                readIdLigmulti.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            multi = SqlDataResult.DataReader.GetString(2);
                            tableno.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1));
                            IExtracteur.Message(LoadPack.StringFormat("Création du bon de commande N° {0} de la collection [(COL {1})]",
                                ProcedureFormatage.PCode(_UserParams, SqlDataResult.DataReader.GetInt64(3)), SqlDataResult.DataReader.GetString(4)));
                        }
                    };
                readIdLigmulti.Execute(Source);

                //on fait un update de code entete et code ligne avec la données du rt

                foreach (TEntCde unentcde in entcdesmulti)
                {
                    entcde = unentcde;
                    // Each header gets back the number written for its store, and its order lines
                    // are pointed at that number.
                    string arentitem = tableno[entcde.No_Magasin];
                    entcde.SetNoInterne(arentitem);
                    entcde.Entmulti = multi;
                    //on ajoute les lignes commande 
                    foreach (TLigCde aLigItem in lignescdeMulti[entcde])
                    {
                        aLigItem.No_EntCde = arentitem;
                    }
                }

                entcdes.ForceNew();
                key = multikey;
                // For each model line key, the lines of all stores are attached to their headers
                // by number and written in one batch; the headers' line lists are then cleared so
                // the next batch does not send them again.
                foreach (List<TLigCde> unelignecdesmulti in toutescdeMulti[key].Values)
                {
                    //ecriture bis
                    foreach (TLigCde ligne in unelignecdesmulti)
                    {
                        entcde = entcdes.RetClassWrite(ligne.No_EntCde);
                        entcde.LigCdes.Add(ligne);
                        Source.Stats.CurrentNbMade += 1;
                    }

                    inst = entcdes.InstructionWrite();
                    retournoWrite = _IExtracteur.SendToReplicateur(Source, inst);

                    //on vide pour la prochaine
                    foreach (TEntCde anEntcde in entcdes)
                    {
                        anEntcde.LigCdes.Clear();
                    }
                    entcdes.ForceNew();
                }

                //READY
                inst = new Instructions();
                foreach (TEntCde anEntcde in entcdes)
                {
                    InstUpdateNoInterne updinst = new InstUpdateNoInterne("entcde",
                        new Field[] { new Field("maj", (int)OpMaj.NonMisAJour) }, anEntcde.No_Interne);
                    inst.Add(updinst);
                }
                inst.Add(AddControlFile());
                retournoWrite = _IExtracteur.SendToReplicateur(Source, inst);
            }
        }

        /// <summary>
        /// Without a format, the tag is returned as is, or "0" when empty. With a format, the regex
        /// must define groups "cpt" and "nur". The first match on the lowercased tag returns (cpt
        /// &lt;&lt; 14) + nur, so cpt 3 and nur 25 give 3 * 16384 + 25 = 49177. No match returns
        /// "0".
        /// </summary>
        private string _ForamtTag(string Chaine, string Format)
        {
            if (Format == null || Format == "")
            {
                if (Chaine == "")
                    return "0";
                else
                    return Chaine;
            }
            else
            {
                string retour = "0";
                Regex R = new Regex(Format);
                MatchCollection correspondances = R.Matches(Chaine.ToLower());
                foreach (Match m in correspondances)
                {
                    GroupCollection gc = m.Groups;
                    string cpt = gc["cpt"].Value.Trim();
                    string nur = gc["nur"].Value.Trim();
                    return ((Convert.ToInt64(cpt) << 14) + Convert.ToInt64(nur)).ToString();;
                }
                return retour;
            }
        }

        /// <summary>
        /// Doubles backslashes, then puts a backslash before each single quote; null is returned
        /// unchanged.
        /// </summary>
        private static string _ProtegerSQL(string Valeur)
        {
            if (Valeur == null)
                return Valeur;
            return Valeur.Replace("\\", "\\\\").Replace("'", "\\'");
        }

    }
}
