/*
 * Imports a transfer file between a sending and a receiving store, then writes the transfer
 * vouchers. The base class feeds each file line to Import, which resolves both stores, looks up
 * the model and size of the line's code in the database, and accumulates quantities in _DicLignes,
 * keyed by store pair, collection, model, date and tag. When no line errored, Fin calls
 * Enregistrement. It groups those entries into TEntTra headers, one TLigTra per model and one
 * TDetTra per size, with prices and taxes. It then writes the headers first to obtain their
 * numbers, then the lines in batches, and finally the MAJ update and the control file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using DalvaFen;
using RepGestionBase;
using GestionBase.ClassWrite;
using RepGestionSQL;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using LoadResources;
using mellaNia.Common;
using mellaNia.Utilitaire;
using TypeParametre = TemplateObjet.ParamsControl.TypeParametre;

namespace mellaNia.Importateur
{
	public class ITransfert : Extracteur
    {
        #region Sous-classe

        /// <summary>
        /// One transfer line per model, accumulated across file lines; the No_ fields hold resolved
        /// internal numbers while MagasinE, MagasinR and Collection keep the codes as read, so
        /// Enregistrement can resolve them again.
        /// </summary>
        class LigneTra
        {
            public DateTime   DateTra    = DateTime.MinValue;
            public string     No_CritMod = "";
            public string     No_MagasinE = "";
            public string     No_MagasinR = "";
            public string     No_Collection = "";
            public string     No_Groupe_Taxe = "";
            public bool       Pm = false;
            /// <summary>
            /// Sizes of this model keyed by the code read from the file, so the same code seen
            /// twice adds to one entry.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string,structureTaille>();

            public string     MagasinE = "";
            public string     MagasinR = "";
            public string     Collection = "";
            public string     TagTra = "";
            public OpTra      OpTra = OpTra.CommandeTransfert;
        }

        /// <summary>
        /// Per-size data captured from the lookup query: E fields come from the sending store's
        /// article, R fields from the receiving store's article, and Qte is the quantity read from
        /// the file.
        /// </summary>
        class structureTaille                 
        {
            public string No_ArticleE = "";
            public string No_ArticleR = "";
            public string No_LibTaille = "";
            public string Gencod = "";
            public decimal PaE = 0;
            public decimal Pa_hcE = 0;
            public decimal PampE = 0;
            public decimal PvE = 0;
            public decimal PaR = 0;
            public decimal Pa_hcR = 0;
            public decimal PvR = 0;
            public int Qte = 0;
        }

        #endregion

        /// <summary>
        /// Accumulated model lines keyed by sending store, receiving store, collection, model,
        /// short date and tag; created anew in Init.
        /// </summary>
        private Dictionary<string, LigneTra>              _DicLignes = null;
		/// <summary>
		/// Tax lists cached per "store-tax group" key, so each pair is read from the database once
		/// per save.
		/// </summary>
		private Dictionary<string, LTaxes>				  _Taxes = null;

        /// <summary>
        /// Values below are used when the corresponding column is inactive in the import
        /// definition; _Coef_Pa multiplies purchase prices only in the price-change or catalogue
        /// branches of Enregistrement.
        /// </summary>
        private string                                    _No_MagasinE = "";
        private string                                    _No_MagasinR = "";
        private DateTime                                  _DateBon = DateTime.MinValue;
        private decimal                                   _Coef_Pa = 1;
        private string                                    _No_Marque = "";
        private RModele                                   _RModele = null;
        private OpTra                                     _OpTra = OpTra.CommandeTransfert;


        public ITransfert(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_MagasinE, string No_MagasinR, DateTime DateBon, decimal Coef_Pa, OpTra OpTra) : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, false, "")
        {
            _No_MagasinE = No_MagasinE;
            _No_MagasinR = No_MagasinR;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _No_Marque = No_Marque;
            _OpTra = OpTra;

            // Model lookup helper built for the given brand; Import uses it to produce the WHERE
            // clause when searching by model.
            _RModele = new RModele(this, No_Marque);
        }


        #region Propriété

        public override TImp TypeImport
        {
            get
            {
                return TImp.Transfert;
            }
        }

        #endregion

        #region Import

        /// <summary>
        /// Handles one file line: resolves stores, finds the model and size, then adds or merges a
        /// size entry; returns early, without storing anything, when a store or the code cannot be
        /// resolved.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            TypeParametre.Arrondi TypeArrondi = (TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

            LigneTra          ligneTra;
            string            no_articleE=null;
            string            no_articleR=null;
            string            no_libtaille=null;
            decimal           paE=0;
            decimal           pa_hcE=0;
            decimal           paR=0;
            decimal           pa_hcR=0;
            decimal           pvE=0;
            decimal           pvR=0;
            decimal           pampE=0;

            ligneTra = new LigneTra();

            string key = "";
            string cleIgnoree = null;

            // Code read from the line; it may be rewritten by RetourWhere below, since it is
            // passed by reference, and it is the key of the size entry.
            string gencod = Gencod(Ligne);

            InfoTable        BaseMaga = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
            InfoTable        BaseColl = _IExtracteur.InfoTables.ReturnObject("ref_collection");
            DescriptionChamp DefMaga = BaseMaga.Champs.ReturnObject("code_magasin");
            DescriptionChamp DefColl = BaseColl.Champs.ReturnObject("code_collection");

            // When the sending store column is active its code is resolved per line, otherwise the
            // store given to the constructor applies to every line.
            InfoChamp MagasinE = _InfoImportation[ChampDImportation.MagasinE];
            if (MagasinE.Actif == true)
            {
                // With the option false, _CalculNo resolves the code and records it in
                // ligneTra.MagasinE; an empty result means it failed, so the pending _Instructions
                // are sent and cleared before leaving the line.
                if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
                {
                    ligneTra.No_MagasinE = _CalculNo( Source, ALaBonneTaille(MagasinE.Champ,DefMaga), _ErrMagasin, _RMagasin, 
                        ref _OpenMagasin, ref ligneTra.MagasinE, 
                        "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
                        ref key);
                    if (ligneTra.No_MagasinE == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return ;
                    }
                }
                else
                {
                    // Other path: direct lookup by code; an empty number drops the line without
                    // flushing instructions.
                    ligneTra.No_MagasinE = NoMagasin(  Source, ALaBonneTaille(MagasinE.Champ,DefMaga));
                    if (ligneTra.No_MagasinE == "") return;
                }
            }
            else ligneTra.No_MagasinE = _No_MagasinE;


            // Same resolution as for the sending store, applied to the receiving store column.
            InfoChamp MagasinR = _InfoImportation[ChampDImportation.MagasinR];
            if (MagasinR.Actif == true)
            {
                if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
                {
                    ligneTra.No_MagasinR = _CalculNo( Source, ALaBonneTaille(MagasinR.Champ,DefMaga), _ErrMagasin, _RMagasin, 
                        ref _OpenMagasin, ref ligneTra.MagasinR, 
                        "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"),
                        ref key);
                    if (ligneTra.No_MagasinR == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return ;
                    }
                }
                else
                {
                    ligneTra.No_MagasinR = NoMagasin(  Source, ALaBonneTaille(MagasinR.Champ,DefMaga));
                    if (ligneTra.No_MagasinR == "") return;
                }
            }
            else ligneTra.No_MagasinR = _No_MagasinR;



            InfoChamp EnteteTra = _InfoImportation[ChampDImportation.EnteteTra];
            if (EnteteTra.Actif == true)
            {
                InfoTable BaseTra = _IExtracteur.InfoTables.ReturnObject("enttra");
                DescriptionChamp DefTra = BaseTra.Champs.ReturnObject("tag");
                // The header tag is lowercased and cut to the size of enttra.tag, so that tags
                // differing only by case land on the same voucher.
                ligneTra.TagTra = ALaBonneTaille(EnteteTra.Champ.ToLower(), DefTra);
            }



            string sql = "";

            // Two lookup modes: by model criteria against the sending store's articles, or by code
            // through critcode. Both return the same 13 columns: 0 critmod, 1 size label, 2
            // sending article, 3 tax group, 4 to 6 sending prices, 7 pm, 8 to 10 receiving prices,
            // 11 receiving article, 12 pamp.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                sql = String.Format("SELECT ae.no_critmod, ae.no_libtaille, ae.no_article, m.no_groupe_taxe, ae.pa_hc, ae.pa, ae.pva, cm.pm, ar.pa_hc, ar.pa, ar.pva, ar.no_article, ae.pamp "+
                    " FROM article AS ae "+
                    " LEFT JOIN critmod AS cm ON(cm.no_critmod = ae.no_critmod) "+
                    " LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                    " LEFT JOIN libtaille AS lt ON(lt.no_libtaille = ae.no_libtaille) "+
                    " LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) "+
                    " LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) "+
                    " LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) "+
                    " LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) "+
                    " LEFT JOIN article AS ar ON(ar.no_critmod = ae.no_critmod AND ar.no_libtaille = ae.no_libtaille AND ar.no_magasin = '{2}') "+
                    " WHERE ae.no_magasin = '{0}'  AND {1}", 
                    ligneTra.No_MagasinE, 
                    _RModele.RetourWhere(Source, Cpt, Ligne, ref gencod),
                    ligneTra.No_MagasinR);
            }
            else 
            {
                sql = "SELECT cc.no_critmod, cc.no_libtaille, ae.no_article, m.no_groupe_taxe, ae.pa_hc, ae.pa, ae.pva, cm.pm, ar.pa_hc, ar.pa, ar.pva, ar.no_article, ae.pamp "+
                    "FROM code AS c "+
                    "LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) " +
                    "LEFT JOIN article AS ae ON(ae.no_critmod = cc.no_critmod AND ae.no_libtaille = cc.no_libtaille AND ae.no_magasin = '{0}') " +
                    "LEFT JOIN article AS ar ON(ar.no_critmod = cc.no_critmod AND ar.no_libtaille = cc.no_libtaille AND ar.no_magasin = '{3}') " +
                    "LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) "+
                    "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) "+
                    "WHERE c.code = '{1}' AND {2}";
                // Backslashes are escaped before quotes so the backslash added for a quote is not
                // doubled again: O'B\ becomes O\'B\\. A null code becomes an empty string.
                sql = String.Format(sql, ligneTra.No_MagasinE, (gencod ?? "").Replace("\\", "\\\\").Replace("'", "\\'"), ConditionCode.RetourWhereArticle("c"), ligneTra.No_MagasinR);
            }

            // Captured locals are reset so that an empty no_articleR later means the receiver has
            // no article and one must be created.
            no_articleE=""; no_articleR=""; no_libtaille=""; paE=0; pa_hcE=0; paR=0; pa_hcR=0; pvE=0; pvR=0; pampE=0;
            SQLDirectReader reader = new SQLDirectReader(_IExtracteur.SqlConnection, sql);
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
                // Cleared first so that a non-null value after Execute proves at least one row was
                // read; with several rows the last one wins.
                Reader.ContextReturnData = null;
                while (SqlDataResult.DataReader.Read())
                {
                    ligneTra.No_CritMod = SqlDataResult.DataReader.GetString(0);
                    no_libtaille= SqlDataResult.DataReader.GetString(1);
                    ligneTra.No_Groupe_Taxe = SqlDataResult.DataReader.GetString(3);
                    bool Pm = false;
                    // Prices are read only when the sending store has the article; otherwise they
                    // stay zero and Pm stays false.
                    if (!SqlDataResult.DataReader.IsDBNull(2))
                    {
                        Reader.CancelCheck();
                        no_articleE= SqlDataResult.DataReader.GetString(2);
                        pa_hcE = SqlDataResult.DataReader.GetDecimal(4);
                        paE    = SqlDataResult.DataReader.GetDecimal(5);
                        Pm     = SqlDataResult.DataReader.GetBoolean(7);
                        if (!SqlDataResult.DataReader.IsDBNull(6)) pvE = SqlDataResult.DataReader.GetDecimal(6);
                        // Receiving prices and article number are taken only when the receiver's
                        // pa_hc is present; pva is further checked on its own.
                        if (!SqlDataResult.DataReader.IsDBNull(8))
                        {
                            pa_hcR = SqlDataResult.DataReader.GetDecimal(8);
                            paR    = SqlDataResult.DataReader.GetDecimal(9);
                            no_articleR = SqlDataResult.DataReader.GetString(11);
                            if (!SqlDataResult.DataReader.IsDBNull(10)) pvR = SqlDataResult.DataReader.GetDecimal(10);
                        }
                        pampE  = SqlDataResult.DataReader.GetDecimal(12);
                    }
                    ligneTra.Pm = Pm;
                    Reader.ContextReturnData = ligneTra;


                }
            });
            reader.Execute(Source);
            if (reader.ContextReturnData == null)
            {
                // Only the part before the first '-' of the code is shown in the message.
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencod.Split('-')[0] ));
            }
            else
            {

                InfoChamp Collection = _InfoImportation[ChampDImportation.Collection];

                if (Collection.Actif == true)
                {
                    // The lookup key is discarded here; only the collection number and code are
                    // kept.
                    ligneTra.No_Collection = _CalculNo( Source, ALaBonneTaille(Collection.Champ,DefColl), _ErrCollection, _RCollection, 
                        ref _OpenCollection, ref ligneTra.Collection, 
                        "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"),
                        ref cleIgnoree);
                }
                else ligneTra.No_Collection = _No_Collection;


                InfoChamp DateLiv = _InfoImportation[ChampDImportation.DateLiv];
                // On a date format error the message is raised, but the line is still stored with
                // DateTra left at DateTime.MinValue.
                if (DateLiv.Actif == true)
                {
                    try
                    {
                        ligneTra.DateTra = DeFormatDate(DateLiv.Champ, OptionImportion.TypeDate);
                    }
                    catch
                    {
                        MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", DateLiv.Champ));
                    }
                }
                else
                    ligneTra.DateTra = _DateBon;

                // The {4:d} format keeps only the date, so two lines on the same day with
                // different times share one entry; for example "12-34--567-<date>-tag" for stores
                // 12 and 34, no collection and model 567.
                key = string.Format("{0}-{1}-{2}-{3}-{4:d}-{5}", ligneTra.No_MagasinE, ligneTra.No_MagasinR, ligneTra.No_Collection, ligneTra.No_CritMod, ligneTra.DateTra, ligneTra.TagTra);
                // A new ligneTra replaces the looked-up one only when the key is new; otherwise
                // the existing entry is reused and the values just read for stores, model and Pm
                // are dropped.
                if (!_DicLignes.ContainsKey(key))
                {
                    _DicLignes.Add(key, ligneTra);
                }
                else ligneTra = _DicLignes[key];

                if (!ligneTra.Tailles.ContainsKey(gencod))
                {
                    structureTaille to_be_added = new structureTaille();

                    to_be_added.No_ArticleE = no_articleE;
                    to_be_added.No_ArticleR = no_articleR;
                    to_be_added.No_LibTaille = no_libtaille;
                    to_be_added.Pa_hcE = pa_hcE;
                    to_be_added.Pa_hcR = pa_hcR;
                    to_be_added.PaE = paE;
                    to_be_added.PaR = paR;
                    to_be_added.PvE = pvE;
                    to_be_added.PvR = pvR;
                    to_be_added.PampE = pampE;

                    InfoChamp Qte = _InfoImportation[ChampDImportation.Qte];
                    if (Qte.Actif == true)
                    {
                        to_be_added.Qte = Qte.ChampInt;
                    }

                    // Entries need a positive quantity; when the Qte column is inactive Qte stays
                    // 0, so the size is never added and only a message is shown.
                    if (to_be_added.Qte > 0) ligneTra.Tailles.Add(gencod, to_be_added); 
                    else _IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", gencod));
                }
                else
                {
                    // A repeated code in the same model line adds its quantity to the first entry
                    // and is reported as an error, while keeping the first entry's prices.
                    InfoChamp Qte = _InfoImportation[ChampDImportation.Qte];
                    if (Qte.Actif == true)
                    {
                        ligneTra.Tailles[gencod].Qte += Qte.ChampInt;
                    }
                    MessageErr( LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod) );
                }
            }
        }

        /// <summary>
        /// Sets up the progress step and creates the two dictionaries; it must run before Import,
        /// which writes into _DicLignes.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des transferts"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            _IExtracteur.Message(LoadPack.Translate("Traitement des transferts"));

            _DicLignes = new Dictionary<string, LigneTra>();
            _Taxes = new Dictionary<string, LTaxes>();
        }

        /// <summary>
        /// Any error counted during reading stops processing and prevents saving; without errors,
        /// saving is triggered here only in graphical mode.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }

            if (_IExtracteur.Graphique) Enregistrement(Source);
        }

        #endregion

        #region Enregistrement

        /// <summary>
        /// Builds headers, lines and details from _DicLignes in memory, then sends them to the
        /// replicator; nothing is sent until the first loop ends, so the early returns inside it
        /// abandon the whole save.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            // Transfer options are read from the database once and then queried per store pair for
            // each size.
            OptionTra             OptionTra = new OptionTra(_UserParams);
            OptionTra.Lecture( Source, _IExtracteur.SqlConnection);


            int nbImportes = 0;

            InfoChamp MagasinE = _InfoImportation[ChampDImportation.MagasinE];
            InfoChamp MagasinR = _InfoImportation[ChampDImportation.MagasinR];
            InfoChamp Collection = _InfoImportation[ChampDImportation.Collection];

            Dictionary<string, TEntTra>   enttras     = new Dictionary<string, TEntTra>();
            Dictionary<TEntTra, List<TLigTra>> Lignes = new Dictionary<TEntTra, List<TLigTra>>();

            InfoTable InfoEnt = _IExtracteur.InfoTables.ReturnObject("enttra");
            DescriptionChamp DefLib = InfoEnt.Champs.ReturnObject("libelle");
            foreach (LigneTra ligne in _DicLignes.Values)
            {
                // Models whose sizes were all rejected for lacking quantity produce no line.
                if (ligne.Tailles.Count == 0) continue;


                // When the stored number is rejected by _AModifier and the column is active, the
                // saved code is resolved again; a second failure abandons the whole file.
                if (!_AModifier(ligne.No_MagasinE) && MagasinE.Actif == true)
                {
                    ligne.No_MagasinE = NoMagasin(Source, ligne.MagasinE.Replace("'", "\\'") );
                    if (!_AModifier(ligne.No_MagasinE))
                    {
                        MessageErr( LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", ligne.MagasinE.ToUpper()));
                        return;
                    }
                }

                if (!_AModifier(ligne.No_MagasinR) && MagasinR.Actif == true)
                {
                    ligne.No_MagasinR = NoMagasin(Source, ligne.MagasinR.Replace("'", "\\'") );
                    if (!_AModifier(ligne.No_MagasinR))
                    {
                        MessageErr( LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", ligne.MagasinR.ToUpper()));
                        return;
                    }
                }

                if (!_AModifier(ligne.No_Collection) && Collection.Actif == true)
                {
                    ligne.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, String.Format(_RCollection, ligne.Collection.Replace("'", "\\'"), _No_Param_Referencier ));
                    if (!_AModifier(ligne.No_Collection))
                    {
                        MessageErr( LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", ligne.Collection.ToUpper()) );
                        return;
                    }
                }

                ligne.OpTra = _OpTra;

                #region Taxes

                // Taxes are cached separately for sender and receiver, since the same tax group is
                // read per store; both use the voucher date _DateBon, not the line date.
                string key = string.Format("{0}-{1}", ligne.No_MagasinE, ligne.No_Groupe_Taxe);
                if (!_Taxes.ContainsKey(key))
                {
                    SQLDirectReader readTaxesE;
                    readTaxesE = new SQLDirectReader(_IExtracteur.SqlConnection);
                    readTaxesE.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readTaxes_RawTraitement);
                    // The three extra arguments reach readTaxes_RawTraitement as ContextDatas 0, 1
                    // and 2 in this order.
                    readTaxesE.Execute(Source, ligne.No_Groupe_Taxe, _DateBon.Date, ligne.No_MagasinE);
                    LGroupe_Taxe libgrp1 = (LGroupe_Taxe)readTaxesE.ContextReturnData;
                    _Taxes.Add(key, libgrp1.Taxes);
                }

                key = string.Format("{0}-{1}", ligne.No_MagasinR, ligne.No_Groupe_Taxe);
                if (!_Taxes.ContainsKey(key))
                {
                    SQLDirectReader readTaxesR;
                    readTaxesR = new SQLDirectReader(_IExtracteur.SqlConnection);
                    readTaxesR.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readTaxes_RawTraitement);
                    readTaxesR.Execute(Source, ligne.No_Groupe_Taxe, _DateBon.Date, ligne.No_MagasinR);
                    LGroupe_Taxe libgrp2 = (LGroupe_Taxe)readTaxesR.ContextReturnData;
                    _Taxes.Add(key, libgrp2.Taxes);
                }

                #endregion


                // Header key leaves out the model, so all models sharing stores, collection, date
                // and tag go into one voucher.
                key = string.Format("{0}-{1}-{2}-{3:d}-{4}", ligne.No_MagasinE, ligne.No_MagasinR, ligne.No_Collection, ligne.DateTra, ligne.TagTra);
                TEntTra enttra = null;
                if (!enttras.ContainsKey(key))
                {
                    enttra = new TEntTra();

                    enttra.Coef_Pa       = _Coef_Pa;
                    enttra.Date_Ent      = ligne.DateTra;
                    enttra.Flag_OpTra    = ligne.OpTra;
                    enttra.Flag_TypeTra  = TypeTra.Transfert;
                    enttra.No_Collection = ligne.No_Collection;
                    // Label built from the imported file's name, cut to the length of
                    // enttra.libelle.
                    enttra.Libelle       = ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new FileInfo(_FileName).Name), DefLib);
                    // MAJ starts at -1 and is set to its final value only after all lines are
                    // written.
                    enttra.MAJ           = -1;
                    enttra.TagTra        = ligne.TagTra;

                    enttras.Add(key, enttra);
                }
                else
                {
                    enttra = enttras[key];
                }
                // Counts model lines, matching the CurrentNbMade increments made per line while
                // writing.
                nbImportes++;


                #region Creation de ligne de transfert

                TLigTra             ligtra = new TLigTra();
                ligtra.OptionTra    = OptionTra;
                
                //Mise à jour de la structure critmod
                SCritMod critmod = new SCritMod();
                critmod.Pm = ligne.Pm;
                critmod.SetNo_Critmod( ligne.No_CritMod);

                // C side is the receiving store and D side the sending store, in the line and in
                // its details.
                ligtra.No_MagasinC = ligne.No_MagasinR;
                ligtra.No_MagasinD = ligne.No_MagasinE;
                ligtra.Date_Tra    = ligne.DateTra;

                critmod.ForceNew();
                ligtra.SetCritMod(critmod);

                if (!Lignes.ContainsKey(enttra))
                {
                    List<TLigTra> ListLigneTra = new List<TLigTra>();
                    ListLigneTra.Add(ligtra);
                    Lignes.Add(enttra, ListLigneTra);
                }
                else Lignes[enttra].Add(ligtra);

                #endregion

                #region Creation des lignes transferts

                string taxekeyE = String.Format("{0}-{1}", ligne.No_MagasinE, ligne.No_Groupe_Taxe);
                string taxekeyR = String.Format("{0}-{1}", ligne.No_MagasinR, ligne.No_Groupe_Taxe);

                Dictionary<string, TDetTra>       det = new Dictionary<string, TDetTra>();

                foreach (structureTaille taille in ligne.Tailles.Values)
                {
                    // Options depend on the sending and receiving pair, so different stores may
                    // price the same size differently.
                    OptionTra.InfoOptionTra      cOption = OptionTra.ReturnInfo(ligne.No_MagasinE, ligne.No_MagasinR);
                    // Details are keyed by size label; two codes with the same size in one model
                    // are merged into one detail.
                    string keydet = String.Format("{0}", taille.No_LibTaille);
                    if (det.ContainsKey(keydet))
                    {
                        // Merged quantity; for an order transfer the transferred quantity follows
                        // the requested one.
                        det[keydet].Qt_D += taille.Qte;
                        if (ligne.OpTra == OpTra.CommandeTransfert) 
                        {
                            det[keydet].Qt_T = det[keydet].Qt_D;
                        }
                        continue;
                    }

                    TDetTra detTra = new TDetTra();
                    det.Add(keydet, detTra);


                    detTra.No_ArticleD = taille.No_ArticleE;

                    decimal paV = 0;
                    decimal pa_hcV = 0;
                    decimal pvV = 0;

                    #region calcul des prix de ventes

                    // Price choice: with price change or catalogue on, the sender's price times
                    // _Coef_Pa is used (catalogue uses pa_hc, else PAMP when set, else pa);
                    // otherwise the receiver's prices if its pa is non-zero; otherwise the
                    // sender's prices unchanged. For example, catalogue with Pa_hcE 10 and
                    // coefficient 1.2 gives paV 12.
                    if (cOption.UseChgPrix || cOption.UseCatalogue)
                    {
                        if (cOption.UseCatalogue)
                        {
                            paV = taille.Pa_hcE * _Coef_Pa;
                            pa_hcV = taille.Pa_hcE;
                            pvV = taille.PvE;
                        }
                        else if (cOption.UsePAMP)
                        {
                            paV = taille.PampE * _Coef_Pa;
                            pa_hcV = taille.Pa_hcE;
                            pvV = taille.PvE;
                        }
                        else
                        {
                            paV = taille.PaE * _Coef_Pa;
                            pa_hcV = taille.Pa_hcE;
                            pvV = taille.PvE;
                        }
                    }
                    else if (taille.PaR != 0)
                    {
                        paV = taille.PaR;
                        pa_hcV = taille.Pa_hcR;
                        pvV = taille.PvR;
                    }
                    else
                    {
                        paV = taille.PaE;
                        pa_hcV = taille.Pa_hcE;
                        pvV = taille.PvE;
                    }
                    #endregion

                    // An existing receiving article is referenced by number; otherwise a new
                    // article for the receiving store is attached, carrying the chosen prices.
                    if (taille.No_ArticleR != "")
                    {
                        detTra.No_ArticleC= taille.No_ArticleR;
                    }
                    else
                    {
                        RArticle article = new RArticle();
                        article.No_Critmod       = ligne.No_CritMod;
                        article.No_LibTaille     = taille.No_LibTaille;
                        article.No_Magasin       = ligne.No_MagasinR;
                        article.PA               = paV;
                        article.PA_HC            = pa_hcV;
                        article.PVA              = pvV;

                        detTra.SetArticle(article);
                    }

                    detTra.Qt_D          = taille.Qte;
                    detTra.No_LibTaille  = taille.No_LibTaille;
                    // Receiving side gets the chosen prices, sending side keeps the sender's pa
                    // and pva.
                    detTra.PAC           = paV;
                    detTra.PAD           = taille.PaE;
                    detTra.PVC           = pvV;
                    detTra.PVD           = taille.PvE;
                    // Both tax keys are guaranteed present by the caching block above for this
                    // line.
                    detTra.SetTaxes(_Taxes[taxekeyE], _Taxes[taxekeyR]);

                    ligtra.DetTras.Add(detTra);

                    if (ligne.OpTra == OpTra.CommandeTransfert) 
                    {
                        detTra.Qt_T = detTra.Qt_D;
                    }
                }
                #endregion
            }

            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Ecriture dans la base"), true));
            // Progress runs over the number of model lines counted above.
            Source.Stats.ChangeToStep(0, nbImportes);
            Source.Stats.Invalidate();

            Instructions          instructions = new Instructions();
            List<string>          newIDTras = new List<string>();
            // Headers are written first, one by one, so that each returned internal number can be
            // set on its lines before those are written.
            foreach (TEntTra enttra in enttras.Values)
            {
                NoReturns ret = _IExtracteur.SendToReplicateur(Source, enttra.InstructionWrite());
                string newIDTra = ret.ReturnNo_Interne("enttra");
                newIDTras.Add( newIDTra );
                enttra.SetNoInterne(newIDTra);
                foreach (TLigTra ligtra in Lignes[enttra])
                {
                    ligtra.No_EntTra = newIDTra;
                }
                // ForceNew after SetNoInterne so that later writes for this header go out as new.
                enttra.ForceNew();

            }
            if (newIDTras.Count > 0)
            {
                // Reads back the code and collection of the created vouchers to report each one.
                SQLDirectReader reader = new SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT code_ent, no_collection FROM enttra WHERE no_enttra IN({0})", StringSQL.GenerationIN(newIDTras)));
                reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        _IExtracteur.Message( LoadPack.StringFormat("Création du bon de transfert N° {0} de la collection [(COL {1})]",  ProcedureFormatage.PCode(_UserParams, SqlDataResult.DataReader.GetInt64(0)), SqlDataResult.DataReader.GetString(1)));
                    }
                });
                reader.Execute(Source);
            }

            // Lines are flushed per header whenever more than 20 are pending, that is 21 per
            // batch, then the rest; clearing LigTras and calling ForceNew lets the next batch be
            // written as new.
            foreach(TEntTra enttra in enttras.Values)
            {
                foreach(TLigTra ligtra in Lignes[enttra])
                {
                    enttra.LigTras.Add(ligtra);
                    Source.Stats.CurrentNbMade ++;
                    if (enttra.LigTras.Count > 20)
                    {
                        instructions = enttra.LigTras.InstructionWrite();
                        NoReturns ret = _IExtracteur.SendToReplicateur(Source, instructions);
                        enttra.LigTras.Clear();
                        enttra.ForceNew();
                    }
                }
                if (enttra.LigTras.Count > 0)
                {
                    instructions = enttra.LigTras.InstructionWrite();
                    NoReturns ret = _IExtracteur.SendToReplicateur(Source, instructions);
                    enttra.LigTras.Clear();
                    enttra.ForceNew();
                }
            }

            //Mise à jour des champs MAJ
            instructions = new Instructions();
            // Order transfers end as processed correctly, other operations stay in progress; all
            // updates go in one batch with the control file.
            foreach (TEntTra enttra in enttras.Values)
            {
                OpMaj majValue;
                if (enttra.Flag_OpTra == OpTra.CommandeTransfert) majValue = OpMaj.TraiteCorrectement; else majValue = OpMaj.EnProgression; 
                InstUpdateNoInterne instUpdate = new InstUpdateNoInterne("enttra", new Field[]{new Field("maj", (int)majValue)}, enttra.No_Interne);

                instructions.Add(instUpdate);
            }
            
            instructions.Add(AddControlFile());

            NoReturns retour = _IExtracteur.SendToReplicateur(Source, instructions);
        }

        /// <summary>
        /// Loads the tax group from the context given to Execute, group, date then store, and
        /// returns it through ContextReturnData for the caller to cast.
        /// </summary>
        private void readTaxes_RawTraitement(SQLDirectReader Reader)
        {
            Reader.ContextReturnData = LGroupe_Taxe.CreateOnGroupe_Taxe((string)Reader.ContextDatas[0], (DateTime)Reader.ContextDatas[1], (string)Reader.ContextDatas[2], Reader);
        }

        #endregion
    }
}
