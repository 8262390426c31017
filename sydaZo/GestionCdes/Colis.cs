/*
 * Represents one parcel of a customer order, with its shipping data and its per-size quantities,
 * and turns its edits into write instructions and, once it is sent, a sale. Header values are held
 * twice: `_OriginData` keeps what was loaded and `_CurrentData` takes every edit, and `Sauvegarde`
 * compares the two to decide what to write. Loading runs in two queries on one pooled connection:
 * parcel headers joined to carrier, profile, address and country, then the detail rows, which are
 * matched to the details of the orders passed in. On save, a new parcel becomes an insert, and a
 * stored parcel becomes an update of only its changed columns; detail instructions are nested
 * under either one. `LinkVte` then builds a sale with item lines, possibly a shipping line, and
 * one payment, but only for a sent parcel that had no sale line number when loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Web.Configuration;
using GestionBase.ClassWrite;
using System.Collections;
using LoadResources;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using System.Text;
using RepGestionBase.Utilitaire;
using ParamsControl = TemplateObjet.ParamsControl;

namespace sydaZo.GestionCdes
{
    /// <summary>
    /// Enumerating a parcel yields its `DetailColis` entries from `_Details`, one per order detail
    /// number. `ColisQte`, `Vider` and the sale building in `DoVte_RawTraitement` all walk this
    /// enumeration.
    /// </summary>
    public class Colis : IEnumerable<DetailColis>
    {
        /// <summary>
        /// An empty number marks a parcel not yet stored, and `Sauvegarde` picks insert or update
        /// on it. Only the internal loading constructor sets it.
        /// </summary>
        private string _NoColis = "";

        public string NoColis => _NoColis;

        /// <summary>
        /// True once a sale object has been loaded or built, or when the current data carries a
        /// sale line number; `GetFactures` returns null without it.
        /// </summary>
        public bool HaveDebit => _Debit != null || (_CurrentData.NoLigVte != null && _CurrentData.NoLigVte != "");

        public string CodeColisFormated
        {
            get
            {
                if (NoColis == "") return ""; // Not registered coli
                // The number is split into two parts: the low 14 bits go before the dash, and the
                // remaining high bits go after it, padded to six digits. For example, 16385 gives
                // 16385 & 0x3FFF = 1 and 16385 >> 14 = 1, so "1-000001". A non-numeric number
                // makes `Convert.ToInt64` throw.
                long SiColis = Convert.ToInt64(NoColis);
                return string.Format("{0}-{1:000000}", SiColis & 0x3FFF, SiColis >> 14);
            }
        }

        private CommandeClient _Commande = null;
        public CommandeClient Commande => _Commande;

        public string NoLigVte => _CurrentData.NoLigVte;

        /// <summary>
        /// Sums `QteLiv` over every detail; a parcel with no details gives 0.
        /// </summary>
        public int ColisQte
        {
            get
            {
                int Total = 0;
                foreach (DetailColis Detail in this)
                    Total += Detail.QteLiv;
                return Total;
            }
        }

        public DateTime DateEnvoi => _CurrentData.DateEnvoi;
        public DateTime DateReception => _CurrentData.DateReception;

        /// <summary>
        /// 2000-01-01 is the "not set" default of `ColisData`; `ConfirmationEnvoi` replaces it with
        /// the current time. `LinkVte` needs this to be true before it builds a sale, and
        /// `DoVte_RawTraitement` reads it on the other parcels to decide on the shipping line.
        /// </summary>
        public bool IsSent => _CurrentData.DateEnvoi != new DateTime(2000, 1, 1);
        public bool IsReceived => _CurrentData.DateReception != new DateTime(2000, 1, 1);

        private InfosReaders.InfosProfil _ProfilPreparateur = null;

        /// <summary>
        /// Starts as `InfosTransporteur.Empty` rather than null, so the setter and
        /// `_AddFraisDePort` can read its members on a new parcel.
        /// </summary>
        private InfosReaders.InfosTransporteur _Transporteur = InfosReaders.InfosTransporteur.Empty;

        /// <summary>
        /// The setter also copies the carrier number into `_CurrentData`, which is how a change of
        /// carrier reaches the field comparison in `Sauvegarde`. The value is dereferenced, so it
        /// must not be null.
        /// </summary>
        public InfosReaders.InfosTransporteur Transporteur
        {
            get => _Transporteur;

            set
            {
                _Transporteur = value;
                _CurrentData.NoTransporteur = _Transporteur.NoTransporteur;
            }
        }

        /// <summary>
        /// `_OriginData` holds the values as loaded, and `_CurrentData` holds the edits. For a
        /// parcel made with the public constructor, both keep the defaults: empty strings and the
        /// 2000-01-01 dates. The internal constructor replaces `_CurrentData` with a clone, which
        /// `readonly` allows inside a constructor.
        /// </summary>
        private readonly ColisData _OriginData = new ColisData();
        private readonly ColisData _CurrentData = new ColisData();

        /// <summary>
        /// Keyed by the order detail's `NoDetail`, so a parcel holds at most one `DetailColis` per
        /// order detail. Duplicate rows found on load are merged through `UnBug`.
        /// </summary>
        private readonly Dictionary<string, DetailColis> _Details = new Dictionary<string, DetailColis>();

        /// <summary>
        /// Plain field bag compared member by member in `Sauvegarde` and copied with
        /// `AutoObject.StaticClone`. Empty strings and 2000-01-01 stand for "not set"; `DateOrNull`
        /// and the carrier handling turn them into "%nil%" on write.
        /// </summary>
        private class ColisData
        {
            public DateTime DateEnvoi = new DateTime(2000, 1, 1);
            public DateTime DateReception = new DateTime(2000, 1, 1);
            public string NoTransporteur = "";
            public string NoAdresseExpedition = "";
            public string NoProfilExpediteur = "";
            public string IdColis = "";
            public string NoLigVte = "";
        }

        /// <summary>
        /// The setter copies `NoAdresse` into `_CurrentData`, and `Sauvegarde` refuses to save
        /// while that number is empty.
        /// </summary>
        public InfosReaders.InfosAdresse AdresseExpedition
        {
            get => _AdresseExpedition;

            set
            {
                _AdresseExpedition = value;
                _CurrentData.NoAdresseExpedition = value.NoAdresse;
            }
        }

        /// <summary>
        /// The getter and setter use `_ProfilPreparateur`; the profile number copied into
        /// `_CurrentData` is required by `Sauvegarde`.
        /// </summary>
        public InfosReaders.InfosProfil ProfilExpediteur
        {
            get => _ProfilPreparateur;

            set
            {
                _ProfilPreparateur = value;
                _CurrentData.NoProfilExpediteur = value.NoProfil;
            }
        }

        public string IdColis
        {
            get => _CurrentData.IdColis;

            set => _CurrentData.IdColis = value;
        }

        private InfosReaders.InfosAdresse _AdresseExpedition = null;

        private TLigVte _Debit = null;

        /// <summary>
        /// Creates an unsaved parcel for the given order: `NoColis` stays empty, so `Sauvegarde`
        /// inserts it. Address and profile must be set first, or `Sauvegarde` throws
        /// `ArgumentException`.
        /// </summary>
        public Colis(CommandeClient Commande)
        {
            _Commande = Commande;
        }

        /// <summary>
        /// Used by `CreateFromDataReader`. The address and carrier setters first write into
        /// `_CurrentData`, then each value is stored in `_OriginData`. Null date strings become the
        /// 2000-01-01 default. The profile is assigned directly, and its number is read for
        /// `_OriginData`, so a null profile throws here.
        /// </summary>
        internal Colis(string NoSiColis, InfosReaders.InfosProfil Profil, CommandeClient CdeCli, InfosReaders.InfosAdresse AdresseExpedition, string IdColis, string NoLigVte, InfosReaders.InfosTransporteur Transporteur, string DateEnvoi, string DateReception)
            : this(CdeCli)
        {
            _NoColis = NoSiColis;
            _ProfilPreparateur = Profil;
            this.AdresseExpedition = AdresseExpedition;
            _OriginData.NoLigVte = NoLigVte;
            _OriginData.NoProfilExpediteur = _ProfilPreparateur.NoProfil;
            _OriginData.NoAdresseExpedition = AdresseExpedition.NoAdresse;
            _OriginData.IdColis = IdColis;
            this.Transporteur = Transporteur;
            _OriginData.NoTransporteur = Transporteur.NoTransporteur;

            if (DateEnvoi == null) _OriginData.DateEnvoi = new DateTime(2000, 1, 1);
            else _OriginData.DateEnvoi = StringSQL.FromSQLDateTime(DateEnvoi);
            if (DateReception == null) _OriginData.DateReception = new DateTime(2000, 1, 1);
            else _OriginData.DateReception = StringSQL.FromSQLDateTime(DateReception);
            // Replacing the current data with a clone of the origin makes both start equal.
            // Without this, `_CurrentData` would lack `IdColis`, `NoLigVte` and the dates set
            // above, and the first `Sauvegarde` would see them as changed.
            _CurrentData = (ColisData)AutoObject.StaticClone(_OriginData);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Finds the order number of the parcel in table `colis`, loads that whole order and asks
        /// it for the parcel. It returns null when no row matches, and uses only the first order
        /// number when several rows come back.
        /// </summary>
        static public Colis CreateFromNoColis(ProgressTraitment Traitment, ISqlConnectionsPool SqlPoolConnection,
            ParamsControl.IParamsValues UserParams, string NoColis)
        {
            List<string> NoCdes = new List<string>();

            SQLDirectReader Reader = new SQLDirectReader(SqlPoolConnection, string.Format("SELECT no_si_entcdecli FROM colis WHERE no_colis = '{0}'", SqlText(NoColis)));
            Reader.DatasTraitment += reader_DatasTraitment;
            Reader.ContextData = NoCdes;
            Reader.Execute(Traitment);

            if (NoCdes.Count == 0) return null;

            CommandeClient Cde = CommandeClient.CreateFromNoCdeClient(Traitment, SqlPoolConnection, UserParams, NoCdes[0]);
            return Cde.FindColisByNo(NoColis);
        }

        /// <summary>
        /// Reads the distinct order numbers of all requested parcels, loads those orders, then
        /// tries every requested number against every order. The dictionary keeps one parcel per
        /// `NoColis`, so repeated input numbers yield one entry. Numbers found in no order are
        /// simply absent from the result.
        /// </summary>
        static public Colis[] CreateFromNosColis(ProgressTraitment Traitment, ISqlConnectionsPool SqlPoolConnection,
            ParamsControl.IParamsValues UserParams, params string[] NosColis)
        {
            List<string> CdesClient = new List<string>();

            SQLDirectReader Reader = new SQLDirectReader(SqlPoolConnection, string.Format("SELECT DISTINCT no_si_entcdecli FROM colis WHERE no_colis IN ({0})", StringSQL.GenerationINCote(NosColis)));
            Reader.DatasTraitment += reader_DatasTraitment;
            Reader.ContextData = CdesClient;
            Reader.Execute(Traitment);

            Dictionary<string, Colis> Result = new Dictionary<string, Colis>();
            CommandeClient[] Cdes = CommandeClient.CreateFromNoCdesClient(Traitment, SqlPoolConnection, UserParams, CdesClient.ToArray());
            foreach (CommandeClient Cde in Cdes)
                foreach (string NoColis in NosColis)
                {
                    Colis Coli = Cde.FindColisByNo(NoColis);
                    if (Coli != null && !Result.ContainsKey(Coli.NoColis))
                        Result.Add(Coli.NoColis, Coli);
                }
            return new List<Colis>(Result.Values).ToArray();
        }

        /// <summary>
        /// Shared by both lookups: it appends column 0 of each row to the `List&lt;string&gt;`
        /// placed in `ContextData`. `CancelCheck` runs once per row, so the progress treatment can
        /// stop a long read.
        /// </summary>
        private static void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<string> NoCdes = (List<string>)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                NoCdes.Add(SqlDataResult.DataReader.GetString(0));
            }
        }

        /// <summary>
        /// Every parcel column is renamed alias_column, e.g. alias "c" gives c_no_si_colis, which
        /// `CreateFromDataReader` then finds by name. Order matters too: `no_si_entcdecli` is the
        /// third column, which `readColis_DatasTraitment` reads by ordinal 2. The trailing ", "
        /// joins the parcel columns to the address columns.
        /// </summary>
        public static string GetSqlFields(string alias_colis, string alias_profil, string alias_adresse, string alias_adresse_pays, string alias_transporteur)
        {
            return string.Format("{0}.no_si_colis AS {0}_no_si_colis, {0}.no_profil AS {0}_no_profil, {0}.no_si_entcdecli AS {0}_no_si_entcdecli, {0}.no_adresses AS {0}_no_adresses, {0}.id_colis AS {0}_id_colis, {0}.no_ligvte AS {0}_no_ligvte, upper({0}.date_envoi) AS {0}_date_envoi, upper({0}.date_recu) AS {0}_date_recu, ", alias_colis)
                + InfosReaders.InfosAdresse.GetSqlFields(alias_adresse, alias_adresse_pays) + ", "
                + InfosReaders.InfosProfil.GetSqlFields(alias_profil) + ", "
                + InfosReaders.InfosTransporteur.GetSqlFields(alias_transporteur);
        }

        public static Colis[] CreateFromCde(ProgressTraitment Traitment, ISqlConnectionsPool SqlPoolConnection,
            IEnumerable<CommandeClient> Cdes)
        {
            List<string> NosCdes = new List<string>();
            foreach (CommandeClient Cde in Cdes)
                NosCdes.Add(Cde.NoCde);

            // Builds the condition from the numbers of the given orders and loads every parcel of
            // those orders.
            return CreateFromCondition(Traitment, SqlPoolConnection, Cdes, "c.no_si_entcdecli IN (" + StringSQL.GenerationIN(NosCdes) + ")");
        }

        /// <summary>
        /// Holds one pooled connection for both queries, and `Delock` in the finally block gives it
        /// back even when a query throws. Orders with an empty `NoCde` are left out of the index,
        /// so their parcels are not built; two orders with the same number would make `Add` throw.
        /// The detail query runs only when some parcel was found, and the method returns an empty
        /// array when none was.
        /// </summary>
        private static Colis[] CreateFromCondition(ProgressTraitment Traitment, ISqlConnectionsPool SqlPoolConnection,
            IEnumerable<CommandeClient> CommandesClient, string Condition)
        {
            IDbConnection SqlConnection = SqlPoolConnection.GetConnection(Traitment);
            try
            {
                Dictionary<string, CommandeClient> IndexCommandesClient = new Dictionary<string, CommandeClient>();
                foreach (CommandeClient Cde in CommandesClient)
                {
                    if (Cde.NoCde != "")
                        IndexCommandesClient.Add(Cde.NoCde, Cde);
                }

                Dictionary<string, Colis> IndexResult = new Dictionary<string, Colis>();

                SQLDirectReader Reader = new SQLDirectReader(SqlConnection,
                   "SELECT " + GetSqlFields("c", "pp", "a", "pay", "trp") + " FROM si_colis AS c "
                   + "LEFT JOIN si_transporteur AS trp ON (trp.no_si_transporteur = c.no_si_transporteur) "
                   + "LEFT JOIN profil AS pp ON (pp.no_profil = c.no_profil) "
                   + "LEFT JOIN adresses AS a ON (a.no_adresses = c.no_adresses) "
                   + "LEFT JOIN pays AS pay ON (pay.no_pays = a.no_pays) "
                   + "WHERE " + Condition
               );
                // The handler fills `IndexResult` with parcels keyed by `NoColis` and matches rows
                // to orders through `IndexCommandesClient`.
                Reader.ContextReturnData = IndexResult;
                Reader.ContextData = IndexCommandesClient;
                Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readColis_DatasTraitment);
                Reader.Execute(Traitment);

                if (IndexResult.Count > 0)
                {
                    // The detail rows are sorted by parcel number so the handler can keep the same
                    // parcel across consecutive rows instead of looking it up each time.
                    Reader = new SQLDirectReader(SqlConnection,
                       "SELECT d.no_si_colisdet, d.no_si_colis, d.no_si_detcdecli, d.qte_liv, " + InfosReaders.InfosProfil.GetSqlFields("pp")
                       + " FROM si_colisdet AS d "
                       + "LEFT JOIN profil AS pp ON (pp.no_profil = d.no_profil) "
                       + "WHERE d.no_si_colis IN (" + StringSQL.GenerationIN(IndexResult.Keys) + ") ORDER BY no_si_colis");
                    Reader.ContextReturnData = IndexResult;
                    Reader.ContextData = IndexCommandesClient;
                    Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readDetColis_DatasTraitment);
                    Reader.Execute(Traitment);
                }

                if (IndexResult.Count > 0)
                {
                    List<Colis> Result = new List<Colis>();
                    Result.AddRange(IndexResult.Values);
                    return Result.ToArray();
                }
                return new Colis[] { };
            }
            finally
            {
                SqlPoolConnection.Delock(SqlConnection);
            }
        }

        /// <summary>
        /// Column 2 is the order number, given the column order of `GetSqlFields`. Rows whose order
        /// is not in the index are skipped. One `InfosReaderAntiDoubleInstance` is shared by all
        /// address creations of this read. A parcel number seen twice would make `Add` throw.
        /// </summary>
        private static void readColis_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, CommandeClient> Cdes = (Dictionary<string, CommandeClient>)Reader.ContextData;
            Dictionary<string, Colis> Colis = (Dictionary<string, Colis>)Reader.ContextReturnData;
            InfosReaders.InfosReaderAntiDoubleInstance ADI = new InfosReaders.InfosReaderAntiDoubleInstance();

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                var NoCli = SqlDataResult.DataReader.GetString(2);
                if (Cdes.ContainsKey(NoCli))
                {
                    Colis LeCol = CreateFromDataReader("c", "pp", "a", "pay", "trp", Cdes[NoCli], SqlDataResult.DataReader, ADI);
                    Colis.Add(LeCol.NoColis, LeCol);
                }
            }
        }

        /// <summary>
        /// Reads the parcel columns by the alias-prefixed names built by `GetSqlFields`, so the
        /// aliases passed here must be the ones used when the select was built. It then hands the
        /// values to the internal constructor.
        /// </summary>
        public static Colis CreateFromDataReader(string alias_colis, string alias_profil, string alias_adresse, string alias_adresse_pays, string alias_transporteur,
            CommandeClient Cde, IDataReader DataReader, InfosReaders.InfosReaderAntiDoubleInstance adi)
        {
            Colis Result = new Colis(DataReader.GetString(DataReader.GetOrdinal(alias_colis + "_no_si_colis")),
                InfosReaders.InfosProfil.CreateFromDataReader(alias_profil, DataReader),
                            Cde,
                            InfosReaders.InfosAdresse.CreateFromDataReader(alias_adresse, alias_adresse_pays, DataReader, adi),
                            DataReader.GetString(DataReader.GetOrdinal(alias_colis + "_id_colis")),
                            DataReader.GetString(DataReader.GetOrdinal(alias_colis + "_no_ligvte")),
                            InfosReaders.InfosTransporteur.CreateFromDataReader(alias_transporteur, DataReader),
                            DataReader.GetString(DataReader.GetOrdinal(alias_colis + "_date_envoi")),
                            DataReader.GetString(DataReader.GetOrdinal(alias_colis + "_date_recu")));
            return Result;
        }

        /// <summary>
        /// Detail columns are read by ordinal: 0 is the parcel detail id, 1 the parcel, 2 the order
        /// detail and 3 the quantity. A row for an unknown parcel is skipped without changing the
        /// cached parcel, and a row whose order detail is not found in the parcel's order is
        /// skipped as well.
        /// </summary>
        private static void readDetColis_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, CommandeClient> Cdes = (Dictionary<string, CommandeClient>)Reader.ContextData;
            Dictionary<string, Colis> Colis = (Dictionary<string, Colis>)Reader.ContextReturnData;

            Colis LeCol = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                var NoCol = SqlDataResult.DataReader.GetString(1);
                if (LeCol == null || LeCol.NoColis != NoCol)
                {
                    if (Colis.ContainsKey(NoCol)) LeCol = Colis[NoCol];
                    else continue;
                }

                DetailLigneCommandeClient Detail = null;
                var NoDetCli = SqlDataResult.DataReader.GetString(2);
                bool DetTrouv = false;
                // Linear search over every line and every detail of the parcel's order; `DetTrouv`
                // lets the outer loop stop as soon as the inner loop finds the match.
                foreach (LigneCommandeClient LigneCli in LeCol.Commande)
                {
                    foreach (DetailLigneCommandeClient detail in LigneCli)
                    {
                        if (detail.NoDetail == NoDetCli)
                        {
                            Detail = detail;
                            DetTrouv = true;
                            break;
                        }
                    }
                    if (DetTrouv)
                    {
                        break;
                    }
                }

                if (Detail == null)
                {
                    //il arrive qu'on ai pas de coli détail.....
                    continue;
                }

                DetailColis DetCol = new DetailColis(LeCol, SqlDataResult.DataReader.GetString(0),
                                            Detail,
                                            InfosReaders.InfosProfil.CreateFromDataReader("pp", SqlDataResult.DataReader),
                                            SqlDataResult.DataReader.GetInt32(3));
                // A second row for the same order detail does not add an entry. Its quantity is
                // passed to `UnBug` on the existing entry instead.
                if (!LeCol._Details.ContainsKey(DetCol.DetailCdeClient.NoDetail))
                    LeCol._Details.Add(DetCol.DetailCdeClient.NoDetail, DetCol);
                else
                {
                    LeCol._Details[DetCol.DetailCdeClient.NoDetail].UnBug(DetCol.QteLiv);
                }
            }
        }

        /// <summary>
        /// The 2000-01-01 default is written as "%nil%", the same marker `Sauvegarde` uses for an
        /// empty carrier; any other date goes through `StringSQL.FormatSQLDateTime`.
        /// </summary>
        private string DateOrNull(DateTime date)
        {
            if (date == new DateTime(2000, 1, 1)) return "%nil%";
            else return StringSQL.FormatSQLDateTime(date);
        }

        /// <summary>
        /// Does nothing without a sale line number. Otherwise it opens a reader on the pool and,
        /// inside it, calls the connection overload with the reader's connection, passing the
        /// reader itself as the progress treatment.
        /// </summary>
        public void LoadDebit(ProgressTraitment Traitment, ISqlConnectionsPool SqlPool, ParamsControl.IParamsValues UserParams)
        {
            if (_CurrentData.NoLigVte == null || _CurrentData.NoLigVte == "") return;
            SQLDirectReader Reader = new SQLDirectReader(SqlPool);
            Reader.RawTraitement += read => LoadDebit(read, read.SQLConnection, UserParams);
            Reader.Execute(Traitment);
        }

        /// <summary>
        /// Rebuilds `_Debit` from the stored sale line. It uses the store's country, a header dated
        /// now with the site's store, till and preparer profile, and update options read from the
        /// user parameters.
        /// </summary>
        public void LoadDebit(ProgressTraitment Traitment, IDbConnection SqlConnection, ParamsControl.IParamsValues UserParams)
        {
            if (_CurrentData.NoLigVte != "" && _CurrentData.NoLigVte != null)
            {
                SQLDirectReader Reader = new SQLDirectReader(SqlConnection);
                Reader.RawTraitement += read => _Debit = TLigVte.CreateOnLigVte(_CurrentData.NoLigVte,
                        Commande.SiteInternet.Magasin.Pays.NoPays,
                        new TLigVte.TInfoEntete(DateTime.Now, Commande.SiteInternet.Magasin.NoMagasin, Commande.SiteInternet.Caisse, Commande.SiteInternet.Magasin.CodeMagasin, Commande.SiteInternet.No_Profil_Preparateur),
                        new TLigVte.TOptionMaj(UserParams.GetBool("ParamsMajVenteAuto"), UserParams.GetBool("ParamsMajNegatif"),
                                               UserParams.GetBool("ParamsRbRemise"), UserParams.GetDateTime("ParamsRbRemiseDate"),
                                               UserParams.GetInt32("ParamTailleDecimal")), read);
                Reader.Execute(Traitment);
            }
        }

        /// <summary>
        /// The result starts with the parcel's own instruction and is returned alone when the
        /// parcel had a sale line number at load or is not sent. For example, a stored parcel just
        /// confirmed with `ConfirmationEnvoi` and no sale line gets a sale here.
        /// </summary>
        private Instructions LinkVte(ProgressTraitment SaveTraitment, ISqlConnectionsPool SqlPool, ParamsControl.IParamsValues UserParams, Instruction InstrColis)
        {
            Instructions Result = new Instructions();
            Result.Add(InstrColis);
            if ((_OriginData.NoLigVte != "" && _OriginData.NoLigVte != null) || !IsSent)
            {
                return Result;
            }

            SQLDirectReader Reader = new SQLDirectReader(SqlPool);
            Reader.RawTraitement += DoVte_RawTraitement;
            // The user parameters given to `Execute` are what `DoVte_RawTraitement` reads back as
            // `ContextDatas[0]`; `_Debit` is only set once this call returns.
            Reader.Execute(SaveTraitment, UserParams);

            // The list holding the parcel instruction is handed to the sale rather than returned
            // directly, so the sale write carries it.
            _Debit.InstructionsToRender = Result;

            // With no existing sale header, the sale write is nested under a new header
            // instruction from `Commande.CreateEntVte`, and a null number is normalized to empty
            // first.
            if (_Debit.No_EntVte == "" || _Debit.No_EntVte == null)
            {
                _Debit.No_EntVte = "";
                Instruction Instr = Commande.CreateEntVte();
                Instr.Instructions.Add(_Debit.InstructionWrite());
                return new Instructions { Instr };
            }
            else
            {
                return _Debit.InstructionWrite();
            }
        }

        /// <summary>
        /// Adds nothing and returns 0 when there is no sale or the quantity is 0. The code of the
        /// size and model is the first `code` in ascending order with type 0; with no row,
        /// `Convert.ToString` of null gives an empty code. Prices and taxes come from the order
        /// detail, and the line total `PVT` is returned so the caller can sum the payment.
        /// </summary>
        private decimal _AddVteItem(SQLDirectReader Reader, DetailColis DetailColis, ParamsControl.IParamsValues UserParams)
        {
            if (_Debit == null || DetailColis.QteLiv == 0) return 0;
            SQLDirectReader Code = new SQLDirectReader(Reader.SQLConnection,
                string.Format("SELECT c.code FROM critcode AS cc "
                          + "LEFT JOIN code AS c ON (c.no_code = cc.no_code) "
                          + "WHERE cc.no_libtaille = '{0}' AND cc.no_critmod = '{1}' AND \"type\" = 0 ORDER BY c.code ASC",
                          SqlText(DetailColis.DetailCdeClient.Taille.NoLibTaille), SqlText(DetailColis.DetailCdeClient.LigneCdeClient.Produit.NoCritmod)));
            Code.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
            Code.Execute(Reader);
            string SCode = Convert.ToString(Code.ContextReturnData);

            TDetVte Vte = new TDetVte();
            _Debit.DetVtes.Add(Vte);

            Vte.SetArticle(TarificationArticle.CreateOnArticle(DetailColis.DetailCdeClient.LigneCdeClient.Produit.NoCritmod,
                DetailColis.DetailCdeClient.Taille.NoLibTaille, Commande.SiteInternet.Magasin.NoMagasin, DateTime.Now, Reader));
            Vte.QT_Vte = DetailColis.QteLiv;
            Vte.PV = DetailColis.DetailCdeClient.PvuttcNormal;
            Vte.PVS = DetailColis.DetailCdeClient.Pvuttc;
            Vte.Code = SCode;
            Vte.No_Vendeur = _Debit.No_Vendeur;
            Vte.No_Critmod = DetailColis.DetailCdeClient.LigneCdeClient.Produit.NoCritmod;
            Vte.TypeVente = DalvaFen.TTypeVente.tsVteArticle;
            Vte.Heure = DateTime.Now;
            Vte.Taxe1 = DetailColis.DetailCdeClient.Taxe1;
            Vte.Taxe2 = DetailColis.DetailCdeClient.Taxe2;
            Vte.No_LigVte = _Debit.No_Interne;
            return Vte.PVT;
        }

        private decimal _AddFraisDePort(SQLDirectReader Reader, ParamsControl.IParamsValues UserParams)
        {
            // The charge line is skipped when the order has no shipping charge or the carrier has
            // no sub-family.
            if (Commande.TotalFraisDePortTTC == 0 || Transporteur == null || Transporteur.NoSousFamille == null || Transporteur.NoSousFamille == "") return 0;

            // The charge becomes one sale line of quantity 1, priced through the carrier's
            // sub-family, with the order's total shipping charge as cost, normal price and selling
            // price.
            TDetVte Vte = new TDetVte();
            _Debit.DetVtes.Add(Vte);

            VSous_Famille SFam = VSous_Famille.CreateToSousFamille(Transporteur.NoSousFamille,
                Commande.SiteInternet.Magasin.Pays.NoPays, DateTime.Now, Reader);
            Vte.SetSousFamille(SFam);

            Vte.QT_Vte = 1;
            Vte.PAMP = Commande.TotalFraisDePortTTC;
            Vte.PV = Commande.TotalFraisDePortTTC;
            Vte.PVS = Commande.TotalFraisDePortTTC;
            Vte.No_Vendeur = _Debit.No_Vendeur;
            Vte.TypeVente = DalvaFen.TTypeVente.tsVteArticle;
            Vte.Heure = DateTime.Now;
            // The default of 1 is what a zero rate gives in `readTaxe_DatasTraitment`, which
            // replaces it when a current rate exists.
            Vte.Taxe1 = 1;
            Vte.Taxe2 = 1;

            if (_Transporteur != null)
            {
                // Reads the tax order and rate of the rates in force today for the sub-family's
                // tax group in the store's country, leaving out rows in quarantine.
                SQLDirectReader Taxe = new SQLDirectReader(Reader.SQLConnection,
                    string.Format("SELECT t.ordre, tt.taux FROM sous_famille AS rfs " +
                                "LEFT JOIN taxe AS t ON (t.no_groupe_taxe = rfs.no_groupe_taxe AND t.no_pays = '{1}') " +
                                "LEFT JOIN tauxtaxe AS tt ON (tt.no_taxe = t.no_taxe) WHERE rfs.no_sous_famille = '{0}' " +
                                "AND t.ordre IS NOT NULL AND tt.taux IS NOT NULL AND t.quarantaine = 0 AND tt.quarantaine = 0 " +
                                "AND CURRENT_DATE BETWEEN tt.date_debut AND tt.date_fin",
                                SqlText(_Transporteur.NoSousFamille), SqlText(_Commande.SiteInternet.Magasin.Pays.NoPays)));
                Taxe.DatasTraitment += readTaxe_DatasTraitment;
                Taxe.ContextReturnData = Vte;
                Taxe.Execute(Reader);
            }

            Vte.No_LigVte = _Debit.No_Interne;
            return Vte.PVT;
        }

        /// <summary>
        /// Column 0 picks the tax slot: order 1 sets `Taxe1` and order 2 sets `Taxe2`, each to 1
        /// plus the rate; other orders are ignored, and a later row of the same order overwrites an
        /// earlier one.
        /// </summary>
        private void readTaxe_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            TDetVte Vte = (TDetVte)Reader.ContextReturnData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                switch (SqlDataResult.DataReader.GetInt32(0))
                {
                    case 1: Vte.Taxe1 = 1 + SqlDataResult.DataReader.GetDecimal(1); break;
                    case 2: Vte.Taxe2 = 1 + SqlDataResult.DataReader.GetDecimal(1); break;
                }
            }
        }

        /// <summary>
        /// Returns null without an order or a sale; otherwise it asks the order for the invoices of
        /// this parcel alone.
        /// </summary>
        public EditionsSpec.Facture.Factures GetFactures(ProgressTraitment GetTraitment, ParamsControl.IParamsValues UserParams, ISqlConnectionsPool SqlPool)
        {
            if (_Commande == null || !HaveDebit) return null;

            return _Commande.GetFactures(GetTraitment, UserParams, SqlPool, new Colis[] { this });
        }

        public RepEMail GetMailEnvoi(ProgressTraitment GetTraitment, ParamsControl.IParamsValues UserParams, ISqlConnectionsPool SqlPool)
        {
            // Delegates to the order, which builds the mail for this one parcel.
            return _Commande.MailForColis(GetTraitment, UserParams, SqlPool, this);
        }

        /// <summary>
        /// The shipping line is left out when any other parcel of the same order is already marked
        /// sent. The sale header uses the site's store, till and preparer, the existing sale header
        /// number if the order has one, and a label with the formatted order code. The seller is
        /// set only when the site has one, and the loyalty card comes from the customer.
        /// </summary>
        private void DoVte_RawTraitement(SQLDirectReader Reader)
        {
            bool PasDeFdp = false;
            foreach (Colis Col in Commande.GetColis())
            {
                if (Col != this && Col.IsSent)
                {
                    PasDeFdp = true;
                    break;
                }
            }

            ParamsControl.IParamsValues UserParams = (ParamsControl.IParamsValues)Reader.ContextDatas[0];

            _Debit = new TLigVte(new TLigVte.TInfoEntete(DateTime.Now, Commande.SiteInternet.Magasin.NoMagasin,
                                                         Commande.SiteInternet.Caisse,
                                                         Commande.SiteInternet.Magasin.CodeMagasin,
                                                         Commande.SiteInternet.No_Profil_Preparateur),
                                 new TLigVte.TOptionMaj(UserParams.GetBool("ParamsMajVenteAuto"), UserParams.GetBool("ParamsMajNegatif"),
                                                        UserParams.GetBool("ParamsRbRemise"), UserParams.GetDateTime("ParamsRbRemiseDate"),
                                                        UserParams.GetInt32("ParamTailleDecimal")));
            _Debit.No_EntVte = Commande.LookForEntVte(Reader, Reader.SQLConnection);
            _Debit.Libelle = LoadPack.StringFormat("Expédition commande internet n°{0}", Commande.CodeCdeFormated);
            _Debit.VenteInternet = true;
            _Debit.DebitEnAttente = false;
            _Debit.SetVendeur(Commande.SiteInternet.No_Vendeur != "" ? LVendeur.CreateOnVendeur(Commande.SiteInternet.No_Vendeur, Reader) : null);
            _Debit.SetCarte(Commande.Client.SelectCarteFidelite(Reader, Reader.SQLConnection, Commande.SiteInternet.Magasin.NoMagasin, ""));

            // The payment amount is the sum of the item line totals; for example, lines of 10 and
            // 15 plus a shipping total of 5 give 30.
            decimal MntDebit = 0;
            foreach (DetailColis DetCol in this)
                MntDebit += _AddVteItem(Reader, DetCol, UserParams);

            if (!PasDeFdp)
            {
                // The order's full shipping total is added to the payment amount only when a charge
                // line was added, so the payment matches the sale's lines.
                if (_AddFraisDePort(Reader, UserParams) != 0) MntDebit += Commande.TotalFraisDePortTTC;
            }

            // One payment for the whole amount, dated now and tied to the sale line, with the
            // payment type loaded by `CreateOnReglement`.
            TModReg Reg = new TModReg();
            Reg.No_LigVte = _Debit.No_Interne;
            Reg.Date_Reg = DateTime.Now;
            Reg.Rg = MntDebit;
            Reg.SetReglement(TReglement.CreateOnReglement("393216", DateTime.Now, Reader));
            _Debit.ModRegs.Add(Reg);
        }

        /// <summary>
        /// Order, address and profile are required; each check throws `ArgumentException` naming
        /// the missing member.
        /// </summary>
        public Instructions Sauvegarde(ProgressTraitment SaveTraitment, ISqlConnectionsPool SqlPool, ParamsControl.IParamsValues UserParams)
        {
            if (_Commande == null) throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "Commande");
            if (_CurrentData.NoAdresseExpedition == "") throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "NoAdresseExpedition");
            if (_CurrentData.NoProfilExpediteur == "") throw new ArgumentException(LoadPack.Translate("Une propriété obligatoire à l'enregistrement n'a pas été renseignée"), "NoProfilExpediteur");

            // Insert path: every column is written, with "%nil%" for an empty carrier or an unset
            // date. The non-null detail instructions are nested under the insert, and the result
            // always goes through `LinkVte`.
            if (_NoColis == "")
            {
                string NoTrp = _CurrentData.NoTransporteur; if (NoTrp == "")NoTrp = "%nil%";
                InstructionInsert InstrInsert = new InstructionInsert("si_colis", new Field("no_profil", _CurrentData.NoProfilExpediteur), new Field("no_si_entcdecli", _Commande.NoCde), new Field("no_adresses", _CurrentData.NoAdresseExpedition), new Field("id_colis", _CurrentData.IdColis),
                    new Field("no_si_transporteur", NoTrp),
                    new Field("date_envoi", DateOrNull(_CurrentData.DateEnvoi)),
                    new Field("date_recu", DateOrNull(_CurrentData.DateReception)));
                foreach (DetailColis DetCol in _Details.Values)
                {
                    Instruction InDet = DetCol.Sauvegarde();
                    if (InDet != null)
                        InstrInsert.Instructions.Add(InDet);
                }
                return LinkVte(SaveTraitment, SqlPool, UserParams, InstrInsert);
            }
            else
            {
                // Update path: only columns whose current value differs from the loaded one are
                // written; the sale line number is never among them. `_OriginData` is not changed
                // here, so later calls still compare against the loaded values.
                Fields Fields = new Fields();
                if (_CurrentData.DateEnvoi != _OriginData.DateEnvoi) Fields.Add(new Field("date_envoi", DateOrNull(_CurrentData.DateEnvoi)));
                if (_CurrentData.DateReception != _OriginData.DateReception) Fields.Add(new Field("date_recu", DateOrNull(_CurrentData.DateReception)));
                if (_CurrentData.NoTransporteur != _OriginData.NoTransporteur)
                {
                    if (_CurrentData.NoTransporteur != "") Fields.Add(new Field("no_si_transporteur", _CurrentData.NoTransporteur));
                    else Fields.Add(new Field("no_si_transporteur", "%nil%"));
                }
                if (_CurrentData.NoAdresseExpedition != _OriginData.NoAdresseExpedition) Fields.Add(new Field("no_adresses", _CurrentData.NoAdresseExpedition));
                if (_CurrentData.NoProfilExpediteur != _OriginData.NoProfilExpediteur) Fields.Add(new Field("no_profil", _CurrentData.NoProfilExpediteur));
                if (_CurrentData.IdColis != _OriginData.IdColis) Fields.Add(new Field("id_colis", _CurrentData.IdColis));

                InstructionUpdate InstrUpdate = new InstructionUpdate("si_colis", Fields, _NoColis);
                foreach (DetailColis DetCol in _Details.Values)
                {
                    Instruction InDet = DetCol.Sauvegarde();
                    if (InDet != null)
                        InstrUpdate.Instructions.Add(InDet);
                }
                // Returns null when neither a column nor a detail has anything to write.
                if (InstrUpdate.Instructions.Count > 0 || Fields.Count > 0)
                    return LinkVte(SaveTraitment, SqlPool, UserParams, InstrUpdate);
                else
                {
                    return null;
                }
            }
        }

        public void ConfirmationEnvoi()
        {
            // Setting a real date is what makes `IsSent` true, and it lets `LinkVte` build the
            // sale on the next save.
            _CurrentData.DateEnvoi = DateTime.Now;
        }

        public void ConfirmationReception()
        {
            _CurrentData.DateReception = DateTime.Now;
        }

        public void ConfirmationNonReception()
        {
            // Puts back the 2000-01-01 default, which `Sauvegarde` writes as "%nil%" if the loaded
            // date differed.
            _CurrentData.DateReception = new DateTime(2000, 1, 1);
        }

        public int QueryQty(DetailLigneCommandeClient Detail)
        {
            // An order detail with no entry in this parcel counts as 0.
            if (!_Details.ContainsKey(Detail.NoDetail)) return 0;
            return _Details[Detail.NoDetail].QteLiv;
        }

        public void ChangeQty(DetailLigneCommandeClient Detail, Int32 Qte)
        {
            DetailColis DetCol;
            // The first change for an order detail creates its entry; later changes reuse it, and
            // the quantity handling itself is left to `DetailColis.ChangeQty`.
            if (!_Details.ContainsKey(Detail.NoDetail))
            {
                DetCol = new DetailColis(this, Detail);
                _Details.Add(Detail.NoDetail, DetCol);
            }
            else DetCol = _Details[Detail.NoDetail];

            DetCol.ChangeQty(Qte);
        }

        public void ChangeQty(string no_critmod, string no_libtaille, Int32 Qte)
        {
            // Resolves the model and size to an order detail, and throws a translated exception
            // when either is not part of the order.
            LigneCommandeClient LCdeCli = Commande.FindLigneByNoCritmod(no_critmod);
            if (LCdeCli == null) throw new Exception(LoadPack.Translate("Ce modèle ne fait pas partie de la commande spécifiée !"));

            DetailLigneCommandeClient DetCdeCli = LCdeCli.FindDetailByNoLibTaille(no_libtaille);
            if (DetCdeCli == null) throw new Exception(LoadPack.Translate("Cette taille ne fait pas partie de la commande spécifiée !"));
            
            ChangeQty(DetCdeCli, Qte);
        }

        public void Vider()
        {
            // Entries stay in `_Details`; each one receives the negative of its current quantity.
            foreach (DetailColis Det in _Details.Values)
                Det.ChangeQty(-Det.QteLiv);
        }

        public IEnumerator<DetailColis> GetEnumerator()
        {
            // Enumerates the live dictionary values, so a `ChangeQty` that adds a new detail
            // during a `foreach` over the parcel throws `InvalidOperationException`.
            return _Details.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Details.Values.GetEnumerator();
        }
    }
}
