/*
 * Imports a file by driving a fixed sequence of abstract steps and resolving the codes found in
 * each line to internal numbers stored in the database. Importer locks the instance and resets the
 * run state. It calls Init and, outside graphic mode, skips files already listed in filecontrol.
 * It can load a forced currency list, then runs a LecteurFile reader with TraitmentEntete as its
 * line callback, which routes accepted lines to the subclass's Import. Fin follows, then
 * Enregistrement only if _ToBeContinue is still true. Code lookups are cached per instance,
 * unknown reference codes queue inserts in _Instructions, and every error raises _CptError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using logger;
using GestionBase.ClassWrite;
using IOLicence;
using LoadResources;
using RepClient;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using mellaNia.Common;
using mellaNia.EDI;
using API = TemplateObjet.API;

namespace mellaNia.Utilitaire
{
    /// <summary>
    /// Subclasses supply TypeImport and the Init, Import, Fin and Enregistrement steps; the base
    /// holds the state shared by one run plus lookup caches that live as long as the instance.
    /// </summary>
    public abstract class Extracteur
    {
        /// <summary>
        /// Host object providing the SQL connection, the log writer, user messages, the Graphique
        /// mode flag and the number lookups used below.
        /// </summary>
        protected internal IExtracteur _IExtracteur = null;
        /// <summary>
        /// Filled by ControleDuFichier and read by AddControlFile, so the duplicate check must run
        /// before the filecontrol row is built or that row carries the previous value.
        /// </summary>
        protected String MD5 = "";
        protected IParamsValues _UserParams = null;
        protected string _No_Param_Referencier = "";
        protected OptionImp _OptionImp = null;
        protected string _No_Collection = "";
        protected bool _ForcerMonnaies = false;
        protected string _No_Monnaies = "";
        protected LMonnaies _Monnaies = null;
        /// <summary>
        /// Currency list per store number, filled by RetourMonnaiesMagasin; nothing here clears it,
        /// so entries persist across Importer calls.
        /// </summary>
        Dictionary<string, LMonnaies> _MagMonnaies = new Dictionary<string, LMonnaies>();
        /// <summary>
        /// Import settings for this TypeImport, taken from OptionImp in the constructor and read by
        /// every helper below.
        /// </summary>
        protected internal InfoImportation _InfoImportation = null;
        protected String _FileName = "";
        /// <summary>
        /// Reset to true at each Importer call; if it is false after Fin, Enregistrement is skipped
        /// and a message says nothing is imported.
        /// </summary>
        protected bool _ToBeContinue = true;
        /// <summary>
        /// Receives one InstInsNotExist per unknown reference code found by _CalculNo.
        /// </summary>
        protected Instructions _Instructions = new Instructions();
        protected internal Dictionary<string, string> _ErrCategorie1 = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrCategorie2 = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrCategorie3 = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrCategorie4 = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrSaison = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrMarque = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrMagasin = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrCollection = new Dictionary<string, string>();
        protected internal Dictionary<string, string> _ErrSous_Famille = new Dictionary<string, string>();
        protected internal bool _OpenSous_Famille = false;
        protected internal bool _OpenCollection = false;
        protected internal bool _OpenMagasin = false;
        protected internal bool _OpenSaison = false;
        protected internal bool _OpenMarque = false;
        protected internal bool _OpenCategorie1 = false;
        protected internal bool _OpenCategorie2 = false;
        protected internal bool _OpenCategorie3 = false;
        protected internal bool _OpenCategorie4 = false;
        /// <summary>
        /// Error count for the current run; MessageErr and WriteException add one each and the
        /// reader's Run result is added in bulk.
        /// </summary>
        protected int _CptError = 0;
        /// <summary>
        /// Templates whose {0} is the code with single quotes doubled by the caller and whose {1}
        /// is _No_Param_Referencier; every query excludes quarantined rows.
        /// </summary>
        protected internal const string _RMagasin = "SELECT no_magasin FROM ref_magasin WHERE code_magasin = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        /// <summary>
        /// Takes only the code, so it must be formatted with one argument, as NoMagasin does when
        /// MagasinRensaren is set.
        /// </summary>
        protected internal const string _RMagasinCode = "SELECT no_magasin FROM magasin WHERE code_magasin = '{0}' AND quarantaine = 0";
        protected internal const string _RCollection = "SELECT no_collection FROM ref_collection WHERE code_collection = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RSaison = "SELECT no_saison FROM ref_saison WHERE code_saison = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RMarque = "SELECT no_marque FROM ref_marque WHERE code_marque = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RCat1 = "SELECT no_categorie1 FROM ref_categorie1 WHERE code_categorie1 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RCat2 = "SELECT no_categorie2 FROM ref_categorie2 WHERE code_categorie2 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RCat3 = "SELECT no_categorie3 FROM ref_categorie3 WHERE code_categorie3 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RCat4 = "SELECT no_categorie4 FROM ref_categorie4 WHERE code_categorie4 = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        protected internal const string _RSousFamille = "SELECT no_sous_famille FROM ref_sous_famille WHERE code_sous_famille = '{0}' AND no_param_referencier = '{1}' AND quarantaine = 0";
        /// <summary>
        /// Single-placeholder templates like this one and _RVendeur match
        /// _CalculNoIdentiqueRensaren, which formats with the code alone.
        /// </summary>
        protected internal const string _RSousFamilleNormal = "SELECT no_sous_famille FROM sous_famille WHERE code_rfs = '{0}' AND quarantaine = 0";
        protected internal const string _RVendeur = "SELECT no_vendeur FROM vendeur WHERE code_vendeur = '{0}' AND quarantaine = 0";
        /// <summary>
        /// TypeImport is read here, while the base constructor runs, so an override must not depend
        /// on anything assigned in the subclass constructor body, which runs afterwards.
        /// </summary>
        public Extracteur( IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, String No_Param_Referencier, string No_Collection, bool ForcerMonnaies, string No_Monnaies )
        {
            _OptionImp = OptionImp;
            _No_Param_Referencier = No_Param_Referencier;
            _No_Collection = No_Collection;
            _UserParams = UserParams;
            _IExtracteur = IExtracteur;
            _InfoImportation = _OptionImp[TypeImport];
            _ForcerMonnaies = ForcerMonnaies;
            _No_Monnaies = No_Monnaies;
        }

        public virtual void Importer( String FileName, ProgressTraitment Source )
        {
            // All fields are per-run state, so the lock keeps two runs on the same instance from
            // interleaving.
            lock ( this ) {
            _CptError = 0;
            _ToBeContinue = true;
            _FileName = FileName;
            // A new log writer is made for every run in graphic mode, otherwise only when none
            // exists yet.
            if ( _IExtracteur.Graphique || _IExtracteur.LogWriter == null )
                _IExtracteur.LogWriter = new LogWriter(LoadPack.StringFormat("Importation : {0}", EnumDescription.ReturnDescription(TypeImport)), TypeLogApplicatif.ImportationEDIArticle);
            // Init runs before the duplicate check, so subclass setup happens even for a file that
            // is then skipped.
            Init( Source );
            if ( !_IExtracteur.Graphique ) {
                // The early return sits before the try, so the finally that calls WriteLog is not
                // reached for a skipped file; the skip message counts as one error.
                if ( ControleDuFichier( Source, FileName ) ) {
                    MessageErr( LoadPack.StringFormat( "Le fichier \"{0}\" a déjà été traité. Il est donc ignoré", new FileInfo( FileName ).Name.ToUpper() ) );
                    return;
                }
                _IExtracteur.Message( LoadPack.StringFormat( "Traitement du fichier \"{0}\"", new FileInfo( FileName ).Name.ToUpper() ) );
            }
            // Loads _Monnaies once per run for _No_Monnaies at today's date through the raw-reader
            // callback.
            if ( _ForcerMonnaies ) {
                SQLDirectReader readMonnaies = new SQLDirectReader( _IExtracteur.SqlConnection );
                readMonnaies.RawTraitement += new SQLDirectReader.RawTraitementEventHandler( readMonnaies_RawTraitement );
                readMonnaies.Execute( Source );
            }
            try {
                LecteurFile lf = LecteurFile.ReturnLecteurEDI( _FileName, _InfoImportation, new LecteurFile.TraitmentEntete( TraitmentEntete ), _IExtracteur, TypeImport );
                // The reader's returned count is added to errors already logged through MessageErr
                // during the lines.
                _CptError += lf.Run( Source );
                Fin( Source );
                if ( !_IExtracteur.Graphique ) {
                    // In graphic mode the run stops after Fin without saving or the error message;
                    // only "Traitement terminé" is shown.
                    if ( _ToBeContinue )
                        Enregistrement( Source );
                    else
                        _IExtracteur.Message( LoadPack.Translate( "Il y a eu des erreurs rien ne sera importer" ) );
                }
                _IExtracteur.Message( LoadPack.Translate( "Traitement terminé" ) );
            }
            catch ( Exception exception ) {
                // An exception is counted, logged and handed back to the caller through
                // Source.ContextReturnData instead of being rethrown.
                WriteException( exception );
                Source.ContextReturnData = exception;
            }
            finally {
                _IExtracteur.WriteLog( Source );
            }
        }
        }

        void readMonnaies_RawTraitement( SQLDirectReader Reader )
        {
            _Monnaies = LMonnaies.CreateOnMonnaies( _No_Monnaies, DateTime.Today, Reader );
        }

        /// <summary>
        /// When the line-header field is active, its current value is looked up in the
        /// semicolon-separated EnteteDeLigne option, and its position there becomes Cpt for Import.
        /// With option "ART;PRX" lowered to ["art","prx"], a header "prx" gives Cpt 1. A header
        /// absent from the list, or not in lower case, drops the line. Without that field every
        /// line goes to Import with Cpt 0.
        /// </summary>
        protected virtual void TraitmentEntete( ProgressTraitment Source, string Ligne )
        {
            InfoChamp info = _InfoImportation[ChampDImportation.EnteteLigne];
            if ( info != null && info.Actif ) 
            {
                string[] enteteTraitement = _InfoImportation[OptionImportion.EnteteDeLigne].String.ToLower().Split( new Char[] { ';' } );
                Boolean abroutir = false;
                int indExpected = 0;
                foreach ( string s in enteteTraitement )
                {
                    if ( info.Champ == s )
                    {
                        abroutir = true;
                        break;
                    }
                    indExpected++;
                }

                if ( abroutir )
                {
                    _Import( Source, indExpected, Ligne );
                }
            }
            else
                _Import( Source, 0, Ligne );
        }

        public string No_Log
        {
            get
            {
                return this._IExtracteur._No_LogApplicatif;
            }
        }

        public Typeligne Typeligne
        {
            get
            {
                // Without a log writer the level reads as Information.
                return this._IExtracteur.LogWriter == null ? Typeligne.Information : this._IExtracteur.LogWriter.NiveauErreur;
            }
        }

        public void WriteException( Exception e )
        {
            _CptError++;
            _IExtracteur.WriteException( e );
        }

        /// <summary>
        /// Private relay so the abstract Import can sit behind a private call.
        /// </summary>
        private void _Import( ProgressTraitment Source, int Cpt, String Ligne )
        {
            Import( Source, Cpt, Ligne );
        }

        /// <summary>
        /// Cuts the value to the field's Taille: "ABCDEFG" with Taille 4 gives "ABCD"; shorter
        /// values are returned whole.
        /// </summary>
        protected internal String ALaBonneTaille(String Donnne, DescriptionChamp DChamp)
        {
            return Donnne.Substring( 0, Math.Min( Convert.ToInt32( DChamp.Taille ), Donnne.Length ) );
        }

        public int CptError
        {
            get
            {
                return _CptError;
            }
        }

        public IExtracteur IExtracteur
        {
            get
            {
                return _IExtracteur;
            }
        }

        public OptionImp OptionImp
        {
            get
            {
                return _OptionImp;
            }
        }

        /// <summary>
        /// Returns "" at once when model search is on and this is not a Modele import. With
        /// ConstArt, the code is built from the four block fields through FormatArt, plain
        /// concatenation by default. Unless CodeBizarre is set, it is trimmed and stripped of
        /// leading zeros: blocks "00","123","45","" give "0012345", then "12345". A non-numeric
        /// result logs an error and yields "", and CalCle runs it through CalculEan. With neither
        /// ConstArt nor an active Gencod field, an exception is thrown.
        /// </summary>
        protected string Gencod( string ligne)
        {
            if ( _InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True && TypeImport != TImp.Modele)
                return "";
            InfoChamp info = _InfoImportation[mellaNia.Common.ChampDImportation.Gencod];
            if ( _InfoImportation[OptionImportion.ConstArt].TBool == TBool.True )
            {
                String format = _InfoImportation[OptionImportion.FormatArt].String;
                if ( format == "" )
                    format = "{0}{1}{2}{3}";

                InfoChamp inf = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt1];
                InfoChamp inf2 = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt2];
                InfoChamp inf3 = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt3];
                InfoChamp inf4 = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt4];
                string gencod = String.Format( format, inf.Champ, inf2.Champ, inf3.Champ, inf4.Champ );
                if ( _InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True )
                {
                    gencod = gencod.Trim().TrimStart( new Char[] { '0' } );
                    if ( gencod == "" )
                        return "";
                    if ( !API.Ean13.Numeric( gencod ) )
                    {
                        MessageErr( LoadPack.StringFormat( "Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}", gencod, ligne) );
                        return "";
                    }
                    else if ( _InfoImportation[OptionImportion.CalCle].TBool == TBool.True )
                    {
                        return API.Ean13.CalculEan( gencod );
                    }
                    else
                    {
                        return gencod;
                    }
                }
                else
                    return gencod;
            }
            else if ( info != null && info.Actif )
            {
                // Here zeros are stripped even when CodeBizarre is set, and the cleaned value is
                // written back into the field itself, so later readers of info.Champ see it
                // stripped.
                info.Champ = info.Champ.Trim().TrimStart( new Char[] {'0'} );
                if ( _InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True )
                {
                    if ( !API.Ean13.Numeric( info.Champ ) )
                    {
                        MessageErr( LoadPack.StringFormat( "Erreur sur le gencod ({0}). Il n'est pas numeric\n{1}", info.Champ, ligne ) );
                        return "";
                    }
                    else if ( _InfoImportation[OptionImportion.CalCle].TBool == TBool.True )
                    {
                        return API.Ean13.CalculEan( info.Champ );
                    }
                    else
                    {
                        return info.Champ;
                    }
                }
                else
                    return info.Champ;
            }
            else
                throw new UEG_Exception( 16777319, LoadPack.Translate( "Gencod" ) );
        }

        /// <summary>
        /// Same construction as Gencod without the model-search shortcut; in the single-field path
        /// zeros are stripped and an empty result returns "" only when CodeBizarre is not set.
        /// </summary>
        protected string Ean(String ligne)
        {
            InfoChamp info = _InfoImportation[mellaNia.Common.ChampDImportation.Ean];
            if ( _InfoImportation[OptionImportion.ConstArt].TBool == TBool.True )
            {
                String format = _InfoImportation[OptionImportion.FormatArt].String;
                if ( format == "" )
                    format = "{0}{1}{2}{3}";
                InfoChamp inf = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt1];
                InfoChamp inf2 = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt2];
                InfoChamp inf3 = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt3];
                InfoChamp inf4 = _InfoImportation[mellaNia.Common.ChampDImportation.blockArt4];
                String ean = String.Format( format, inf.Champ, inf2.Champ, inf3.Champ, inf4.Champ );
                if ( _InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True )
                {
                    ean = ean.Trim().TrimStart( new Char[] {'0'} );
                    if ( ean == "" )
                        return "";
                    if ( !API.Ean13.Numeric( ean ) )
                    {
                        MessageErr( LoadPack.StringFormat( "Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}", ean, ligne ) );
                        return "";
                    }
                    else if ( _InfoImportation[OptionImportion.CalCle].TBool == TBool.True )
                    {
                        return API.Ean13.CalculEan( ean );
                    }
                    else
                    {
                        return ean;
                    }
                }
                else
                    return ean;
            }
            else if ( info != null && info.Actif )
            {
                if ( _InfoImportation[OptionImportion.CodeBizarre].TBool != TBool.True )
                {
                    info.Champ = info.Champ.Trim().TrimStart( new Char[] {'0'} );
                    if ( info.Champ == "" )
                        return "";
                    if ( !API.Ean13.Numeric( info.Champ ) )
                    {
                        MessageErr( LoadPack.StringFormat( "Erreur sur le code ean ({0}). Il n'est pas numeric\n{1}", info.Champ, ligne ) );
                        return "";
                    }
                    else if ( _InfoImportation[OptionImportion.CalCle].TBool == TBool.True )
                    {
                        return API.Ean13.CalculEan( info.Champ );
                    }
                    else
                    {
                        return info.Champ;
                    }
                }
                else
                    return info.Champ;
            }
            else
                throw new UEG_Exception( 16777319, LoadPack.Translate( "Ean13" ) );
        }

        /// <summary>
        /// Store code to number cache used by NoMagasin; only found numbers are stored, so an
        /// unknown code is queried and reported again each time.
        /// </summary>
        Dictionary<string, string> DicMagasin = new Dictionary<string, string>();
        public String NoMagasin( ProgressTraitment Source, String Code )
        {
            if ( DicMagasin.ContainsKey( Code ) )
            {
                return DicMagasin[Code];
            }
            String No2 = "";
            // MagasinRensaren matches the code directly in magasin; otherwise the code goes
            // through ref_magasin for the current _No_Param_Referencier.
            if ( _InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.True )
            {
                No2 = IExtracteur.DonneeMoiLeNoDe( Source, String.Format( _RMagasinCode, Code.Replace( "'", "''" ) ) );
            }
            else
            {
                No2 = IExtracteur.DonneeMoiLeNoDe( Source, String.Format( _RMagasin, Code.Replace( "'", "''" ), _No_Param_Referencier ) );
            }
            // Both "" and "%nil%" from the lookup mean not found.
            if ( _AModifier( No2 ) )
            {
                DicMagasin.Add( Code, No2 );
                return No2;
            }
            else
            {
                MessageErr( LoadPack.StringFormat( "Le code magasin ({0}) n'est pas défini", Code));
                return "";
            }
        }

        /// <summary>
        /// Direct lookup without the referencing parameter: a cached number is returned as is;
        /// otherwise the query result is cached when non-empty, or the Message template is logged
        /// with the upper-cased code and "" or null is returned.
        /// </summary>
        protected internal String _CalculNoIdentiqueRensaren( ProgressTraitment Source, String Champ, String Message, Dictionary<String, String> DicNo, String ChaineSQL )
        {
            String No = "";
            if ( DicNo.ContainsKey( Champ ) )
            {
                No = DicNo[Champ];
            }
            else
            {
                No = IExtracteur.DonneeMoiLeNoDe( Source, String.Format( ChaineSQL,  Champ.Replace( "'", "''" ) ) );
                if ( No == null || No == "" )
                {
                    MessageErr( String.Format( Message, Champ.ToUpper() ) );
                }
                else
                {
                    DicNo.Add( Champ, No );
                }
            }
            return No;
        }

        /// <summary>
        /// Resolves a reference code through its cache, then through ChaineSQL with
        /// _No_Param_Referencier. On a miss it logs Message, sets OpenX, queues an insert into
        /// table of (no_param_referencier, ChampTable = code) and caches "", so later lines with
        /// the same code return "" silently without a second message or insert. Control always
        /// receives the raw code, and a non-null cle grows by "-" plus the code even on a miss: cle
        /// "A" with code "X1" becomes "A-X1".
        /// </summary>
        protected internal String _CalculNo( ProgressTraitment Source, String Champ, Dictionary<String, String> DicNo, String ChaineSQL, ref Boolean OpenX, ref String Control, String table, String ChampTable, String Message , ref String cle)
        {
            Control = Champ;
            String No = "";
            if ( DicNo.ContainsKey( Champ ) )
            {
                No = DicNo[Champ];
            }
            else
            {
                No = IExtracteur.DonneeMoiLeNoDe( Source, String.Format( ChaineSQL, Champ.Replace( "'", "''" ),_No_Param_Referencier ) );
                if ( !_AModifier( No ) )
                {
                    if ( !DicNo.ContainsKey( Champ ) )
                    {
                        MessageErr( String.Format( Message, Champ.ToUpper() ) );
                        OpenX = true;
                        InstInsNotExist ii = new InstInsNotExist( table, new Field[] { new Field( "no_param_referencier", _No_Param_Referencier ), new Field( ChampTable, Champ ) } );
                        _Instructions.Add( ii );
                        DicNo.Add( Champ, "" );
                    }
                }
                else if ( !DicNo.ContainsKey( Champ ) )
                {
                    DicNo.Add( Champ, No );
                }
            }
            if ( cle != null )
                cle = cle + "-" + Champ;
            return No;
        }

        /// <summary>
        /// True only for a real number, not "" and not "%nil%".
        /// </summary>
        protected internal Boolean _AModifier( string No )
        {
            return No != "" && No != "%nil%";
        }

        public void MessageErr( String Msg)
        {
            _CptError++;
            // Needs a log writer, which Importer sets up before any line is read.
            _IExtracteur.LogWriter.Add( Msg, Typeligne.Erreur );
        }

        public Boolean ControleDuFichier( ProgressTraitment Source, string fileName)
        {
            // Modele imports are never treated as duplicates, and MD5 is not computed for them.
            if ( TypeImport == TImp.Modele ) return false;
            // A file counts as already processed when a filecontrol row has the same hash, byte
            // size and import type.
            MD5 = IOLicence.Md5Hash.HexaHash(IOLicence.Md5Hash.Hash(fileName));
            FileInfo fi = new FileInfo( fileName );
            SQLDirectReader readcontrol = new SQLDirectReader( _IExtracteur.SqlConnection, String.Format( "SELECT Count(*) FROM filecontrol WHERE md5 = '{0}' AND size = '{1}' AND type = '{2}'", MD5, fi.Length, (Int32)TypeImport ) );
            readcontrol.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler( readcontrol_DatasTraitment );
            readcontrol.Execute( Source );
            // Null means the count query returned no row, which is turned into an exception
            // instead of a false result.
            if ( readcontrol.ContextReturnData == null )
            {
                throw new UEG_Exception( 16777332 );
            }

            return (Int32) readcontrol.ContextReturnData >= 1;
        }

        void readcontrol_DatasTraitment( SQLDirectReader Reader, SQLReaderResult SqlDataResult )
        {
            // Only the first row is read; it holds the COUNT(*) value.
            Reader.ContextReturnData = null;
            while ( SqlDataResult.DataReader.Read() )
            {
                Reader.CancelCheck();
                
                Reader.ContextReturnData = SqlDataResult.DataReader.GetInt32( 0 );
                return;
            } 
        }

        /// <summary>
        /// Row recording this file's hash, size and type so a later ControleDuFichier on the same
        /// file returns true; it needs MD5 set beforehand.
        /// </summary>
        protected InstInsToUpdate AddControlFile()
        {
            FileInfo fi = new FileInfo( _FileName );
            return new InstInsToUpdate( "filecontrol", new Field[] { new Field( "md5", MD5 ), new Field( "size", fi.Length ), new Field( "type", (Int32) TypeImport ) } );
        }

        protected DateTime DeFormatDate( String Champ, OptionImportion Type)
        {
            // The option's Donnee picks the layout. YYYYMMDD reads year, month and day at offsets
            // 0, 4 and 6, and YYYY_MM_DD at 0, 5 and 8 to skip separators. YYMMDD adds 2000 to the
            // two-digit year, so "99" becomes 2099. Short or non-numeric input throws from
            // Substring or Convert.
            switch ( (TDate) _InfoImportation[Type].Donnee )
            {
                case TDate.Standard:
                    return Convert.ToDateTime( Champ );
                case TDate.YYYYMMDD:
                    return new DateTime( Convert.ToInt32( Champ.Substring( 0, 4 ) ), Convert.ToInt32( Champ.Substring( 4, 2 ) ), Convert.ToInt32( Champ.Substring( 6, 2 ) ) );
                case TDate.YYYY_MM_DD:
                    return new DateTime( Convert.ToInt32( Champ.Substring( 0, 4 ) ), Convert.ToInt32( Champ.Substring( 5, 2 ) ), Convert.ToInt32( Champ.Substring( 8, 2 ) ) );
                case TDate.YYMMDD:
                    return new DateTime( Convert.ToInt32( Champ.Substring( 0, 2 ) ) + 2000, Convert.ToInt32( Champ.Substring( 2, 2 ) ), Convert.ToInt32( Champ.Substring( 4, 2 ) ) );
                default:
                    throw new UEG_Exception( 16777319, LoadPack.Translate( "Date non supporté" ) );
            }
        }

        /// <summary>
        /// Two queries per new store: its no_monnaies, then the currency list built from that
        /// number at today's date; the result is cached under the store number.
        /// </summary>
        protected LMonnaies RetourMonnaiesMagasin(string No_Magasin, ProgressTraitment Source)
        {
            if ( _MagMonnaies.ContainsKey( No_Magasin ) )
                return _MagMonnaies[No_Magasin];
            SQLDirectReader SagMag = new SQLDirectReader(_IExtracteur.SqlConnection, String.Format("SELECT m.no_monnaies FROM magasin AS m WHERE m.no_magasin = '{0}'", No_Magasin));
            SagMag.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler( readMonnaiesMag_DatasTraitment ); 
            SagMag.Execute(Source);
            String No_Monnaies = (string)SagMag.ContextReturnDatas[0];
            SQLDirectReader Sag = new SQLDirectReader(_IExtracteur.SqlConnection);
            Sag.RawTraitement += new SQLDirectReader.RawTraitementEventHandler( readMonnaies2_RawTraitement );
            Sag.Execute( Source, new object[] { No_Monnaies } );
            LMonnaies ret = (LMonnaies)Sag.ContextReturnDatas[0];
            _MagMonnaies.Add( No_Magasin, ret );
            return ret;

        }

        void readMonnaies2_RawTraitement( SQLDirectReader Reader )
        {
            // The currency number comes from the object array passed to Execute, and the list is
            // returned wrapped in a one-item array.
            Reader.ContextReturnData = new Object[] { LMonnaies.CreateOnMonnaies( (string) Reader.ContextDatas[0], System.DateTime.Today ,Reader) };
        }

        void readMonnaiesMag_DatasTraitment( SQLDirectReader Reader, SQLReaderResult SqlDataResult )
        {
            // If the store has no row, "" is returned; with several rows the last one wins.
            string No = "";
            while (SqlDataResult.DataReader.Read())
            {
                No = SqlDataResult.DataReader.GetString(0);
            }
            Reader.ContextReturnData = new Object[] { No };
        }

        /// <summary>
        /// Read by the base constructor, the duplicate check, the filecontrol row and the log
        /// title.
        /// </summary>
        abstract public TImp TypeImport { get;}

        /// <summary>
        /// Called by Importer before the duplicate check, then Import for each accepted line, Fin
        /// after the reader finishes, and Enregistrement last, only outside graphic mode.
        /// </summary>
        protected abstract void Init(ProgressTraitment Source);
        protected abstract void Import( ProgressTraitment Source, Int32 Cpt, String Ligne);
        protected abstract void Fin( ProgressTraitment Source);

        public abstract void Enregistrement( ProgressTraitment Source);
    }
}
