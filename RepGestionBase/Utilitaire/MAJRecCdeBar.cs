/*
 * Applies a barcode reception file to the purchase orders linked to it, writing the scanned
 * quantities as delivery slips (entmvt, ligmvt and detmvt rows) and recording on each scanned line
 * how much has been applied. Run reads the header, supplier brands, open order details and scanned
 * lines into shared dictionaries. TraitementCB then assigns each barcode's quantities to order
 * details of the same criterion and size, or parks them by criterion. GenerationBonsLivraison
 * turns these assignments into slips and fills _Qte_Used, which Run writes back to qte_m before
 * storing the log; each step reads what the previous one left.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using TemplateObjet;
using IOLicence;
using DalvaFen;
using LoadResources;
using RepGestionBase.Replication;
using PlugIns;
using RepGestionSQL;
using static RepGestionBase.Replication.InstPlantAchat;

namespace RepGestionBase.Utilitaire
{
    /// <summary>
    /// Inherits from MAJGenericPrix, whose GuessPrice and InfoArticle price record this class uses
    /// when an article has to be found or created at the delivering store.
    /// </summary>
    public class MAJRecCdeBar : MAJGenericPrix
    {
        /// <summary>
        /// Values of the reception header as read by the header query. CreateEntMvt copies them
        /// onto every slip header it creates, whatever the order.
        /// </summary>
        private struct EnteteCB
        {
            public string No_Collection;
            public string No_Magasin;
            /// <summary>
            /// Holds the literal "%nil%" when the header's store has no value for it, otherwise the
            /// store's value.
            /// </summary>
            public string No_Double_Monnaie;
            public string No_EntCde;
            public string Libelle;
            public DateTime Date;
            public decimal CoefPA;
            /// <summary>
            /// Set to TypeMvt.Mvt by the header handler in every case and written as the slip
            /// header's flag_type.
            /// </summary>
            public TypeMvt TypeMvt;
            /// <summary>
            /// Cast from the header's flag column and written unchanged as the slip header's flag.
            /// </summary>
            public OpRec Type;
        }

        /// <summary>
        /// Created at the start of Run. Every step appends information or warning lines to it, and
        /// Run writes them to the database as the last operation.
        /// </summary>
        private LogWriter _LogWriter = null;
        /// <summary>
        /// Set by the second argument. When true, scanned lines already updated are read again and
        /// their full scanned quantity is applied, rather than only the part not applied yet.
        /// </summary>
        private bool _ForceMaj = false;
        /// <summary>
        /// Reception file number. SetParams passes it through a long conversion, so "0042" is
        /// stored as "42" and used as such in every query.
        /// </summary>
        private string _NoEntRecBar = "";
        private EnteteCB _EnteteCB = new EnteteCB();

        /// <summary>
        /// True when the reception header has no store. Each order is then delivered to its own
        /// store instead of the header's.
        /// </summary>
        private bool _UseCdeMags = false;

        /// <summary>
        /// Number of instructions gathered before an operation is sent, both for the qte_m updates
        /// in Run and for the slip lines in GenerationBonsLivraison.
        /// </summary>
        private const int _LignesBlocInstructions = 10;

        /// <summary>
        /// Brands of the suppliers of the linked orders. A scanned article whose model belongs to
        /// any other brand is logged and left out of the reception.
        /// </summary>
        private List<string> _No_Marques_Possibles = new List<string>();

        /// <summary>
        /// Key is a scanned line number (no_reccode); value is the qte_m to write back for that
        /// line, built up during reading and slip generation.
        /// </summary>
        private Dictionary<string, int> _Qte_Used = new Dictionary<string, int>();

        /// <summary>
        /// Key is the scanned barcode text. Several scanned lines with the same barcode share one
        /// entry, holding one quantity per scanned line.
        /// </summary>
        private Dictionary<string, DetReception> _CodesBarres = new Dictionary<string, DetReception>();

        // Les clefs sont les No_Critmod des codes barres
        private Dictionary<string, DetRestant> _CriteresRestants = new Dictionary<string, DetRestant>();

        // les clefs sont les couples No_Critmod / No_LibTaille
        private Dictionary<CritTailleIndex, List<_DetCde>> _CritTailleCde = new Dictionary<CritTailleIndex, List<_DetCde>>();

        /// <summary>
        /// Linked orders keyed by order number, each with its lines and their details. The details
        /// are the same objects that _CritTailleCde lists.
        /// </summary>
        private Dictionary<string, _EntCde> _EntCdes = new Dictionary<string, _EntCde>();

        /// <summary>
        /// Article cache for one store, keyed by criterion and size and filled by
        /// LectureNoArticles. It stays null until the first CreateDetMvt call that needs it.
        /// </summary>
        private Dictionary<CritTailleIndex, MAJGenericPrix.InfoArticle> _InfosArticles = null;
        /// <summary>
        /// The same articles grouped by criterion. It is used when a size has no article yet but
        /// another size of the same criterion does.
        /// </summary>
        private Dictionary<string, List<MAJGenericPrix.InfoArticle>> _InfosCritArticles = null;
        /// <summary>
        /// Store the two caches were read for. A call for a different delivering store forces them
        /// to be read again.
        /// </summary>
        private string _InfosMagasin = null;

        /// <summary>
        /// One scanned line's quantity still to place, with its line number. TraitementCB lowers
        /// Qte as it assigns it, ending at 0 once the scan is used up.
        /// </summary>
        private class DetReceptionQte
        {
            public string No_RecCode;
            public int Qte;

            public DetReceptionQte(int qte, string no_reccode)
            {
                this.Qte = qte;
                this.No_RecCode = no_reccode;
            }
        }

        /// <summary>
        /// A quantity taken from one scanned line. It is kept on an order detail or a leftover size
        /// so that GenerationBonsLivraison can credit it back to that line in _Qte_Used.
        /// </summary>
        private class DetReceptionUsedQte
        {
            public string No_RecCode;
            public int UsedQte;

            public DetReceptionUsedQte(int qte, string no_reccode)
            {
                this.UsedQte = qte;
                this.No_RecCode = no_reccode;
            }
        }

        /// <summary>
        /// Everything scanned for one barcode: its criterion, its size, the criterion's pm flag and
        /// one quantity per scanned line.
        /// </summary>
        private class DetReception
        {
            public string No_Critmod;
            public string No_LibTaille;
            public List<DetReceptionQte> Qtes = new List<DetReceptionQte>();

            public bool Pm = false;

            public DetReception(string no_crit, string no_taille, bool Pm)
            {
                this.No_Critmod = no_crit;
                this.No_LibTaille = no_taille;
                this.Pm = Pm;
            }
        }

        /// <summary>
        /// Scanned quantities of one criterion that matched no order detail. ListUQDetails is keyed
        /// by no_libtaille, with one used quantity per scanned line of that size.
        /// </summary>
        private class DetRestant
        {
            public Dictionary<string, List<DetReceptionUsedQte>> ListUQDetails = new Dictionary<string, List<DetReceptionUsedQte>>();

            // Vrai si l'article est géré au Prix Moyen, faux sinon
            public bool Pm = false;

            /// <summary>
            /// Creates the size's list on first use, so several scanned lines of the same size
            /// stack up in one list.
            /// </summary>
            public void Add(string NoLibTaille, DetReceptionUsedQte UsedQte)
            {
                if (!ListUQDetails.ContainsKey(NoLibTaille)) ListUQDetails.Add(NoLibTaille, new List<DetReceptionUsedQte>());
                ListUQDetails[NoLibTaille].Add(UsedQte);
            }
        }

        /// <summary>
        /// Dictionary key for a criterion and size pair. As a struct of two strings it is compared
        /// by value, so two indexes built from equal strings find the same entry.
        /// </summary>
        private struct CritTailleIndex
        {
            public string No_Critmod;
            public string No_LibTaille;

            public CritTailleIndex(string no_critmod, string no_libtaille)
            {
                this.No_Critmod = no_critmod;
                this.No_LibTaille = no_libtaille;
            }
        }

        /// <summary>
        /// A linked order header. Its supplier goes on the slip header, and its store, collection
        /// and date go on the order-side plan in GenPlan.
        /// </summary>
        private class _EntCde
        {
            public string No_Fournisseur;
            public string No_Magasin;
            public DateTime Date;
            public string No_Collection;

            public Dictionary<string, _LigCde> Lignes = new Dictionary<string, _LigCde>();

            public _EntCde(string no_fourn, string no_mag, string no_col, DateTime date)
            {
                this.No_Fournisseur = no_fourn;
                this.No_Magasin = no_mag;
                this.No_Collection = no_col;
                this.Date = date;
            }
        }

        /// <summary>
        /// An order line with its criterion, its details keyed by no_detcde and the criterion's pm
        /// flag.
        /// </summary>
        private class _LigCde
        {
            public string No_Critmod;

            public Dictionary<string, _DetCde> Details = new Dictionary<string, _DetCde>();

            public bool Pm = false;
        }

        /// <summary>
        /// An open order detail with the quantities and prices read from detcde. UsedQtes records
        /// what the scan assigned to it.
        /// </summary>
        private class _DetCde
        {
            public string No_Article;
            public string No_LibTaille;

            public int Qt_Cde;
            /// <summary>
            /// Read from the database, then overwritten by TraitementCB, and finally set to the sum
            /// of UsedQtes in GenerationBonsLivraison, which is the value written to detmvt.
            /// </summary>
            public int Qt_Liv;
            public int Qt_Ann;

            public decimal PA;
            public decimal PAHC;

            public decimal PA2;
            public decimal PAHC2;

            public decimal PV;
            public decimal PV2;

            public decimal Taxe1;
            public decimal Taxe2;

            /// <summary>
            /// Each entry names the scanned line it came from, so one detail can hold pieces of
            /// several scanned lines.
            /// </summary>
            public List<DetReceptionUsedQte> UsedQtes = new List<DetReceptionUsedQte>();
        }

        /// <summary>
        /// Args holds the reception file number and an on/off switch separated by one space, e.g.
        /// "42 on". The switch is compared case-insensitively, and anything but "on" means off. The
        /// number goes through Convert.ToInt64, so a non-integer throws here, as does an Args with
        /// no second part.
        /// </summary>
        protected override void SetParams(string Args)
        {
            string[] ListeParams = Args.Split(new char[] { ' ' });
            if (ListeParams[1].ToLower() == "on") _ForceMaj = true;
            else _ForceMaj = false;

            _NoEntRecBar = Convert.ToString(Convert.ToInt64(ListeParams[0]));
        }

        /// <summary>
        /// Only the right to update barcode receptions is required to run this treatment.
        /// </summary>
        public override CSTRights[] NeedRights()
        {
            CSTRights[] Rights = { CSTRights.SaisieParCodeBarre_MiseAJourRec };
            return Rights;
        }

        public override string GetTraitmentName()
        {
            return LoadPack.Translate("Mise à jour de fichier de réception sur commandes");
        }

        protected override RepGestionBase.Replication.NoReturns Run()
        {
            // The log is opened before reading so that warnings raised while the scanned lines are
            // filtered land in it.
            _LogWriter = new LogWriter(LoadPack.Translate("Mise à jour du fichier réception sur commandes"), TypeLogApplicatif.InvRec);
            _LogWriter.DateTime = DateTime.Now;

            // Entête + lignes de commande + code barres
            Lecture();
            // On traite chaque code barres pour savoir les quantités à livrer
            foreach (string cb in _CodesBarres.Keys) TraitementCB(cb);
            // With no barcode left after the reading filters (duplicates, unknown codes, foreign
            // brands, or lines already applied when not forced), no slip is made. _Qte_Used is
            // then empty too, since it is seeded only for lines that reach _CodesBarres.
            if (_CodesBarres.Count > 0) GenerationBonsLivraison();
            else _LogWriter.Add(LoadPack.Translate("Aucun code barres à traiter."), Typeligne.Information);

            // MAJ des codes barres
            Operation Op = new Operation();
            // Scanned lines recorded in _Qte_Used have qte_m set to their total: unless forced, what
            // was applied before plus what this run used. Sent in blocks of 10.
            foreach (KeyValuePair<string, int> v in _Qte_Used)
            {
                Op.Instructions.Add(new InstructionUpdateWithCondition("reccode", new Field[] { new Field("qte_m", v.Value) }, "no_reccode = '{0}'", new Field[] { new Field("no_reccode", v.Key) }));
                if (Op.Instructions.Count >= _LignesBlocInstructions)
                {
                    Op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                    Op = new Operation();
                }
            }
            // Sends the last partial block. When _Qte_Used is empty, nothing is sent.
            if (Op.Instructions.Count > 0) Op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);

            // On termine par l'écriture des traces applicatives
            Operation Op2 = new Operation();
            // The log is written in its own operation after all updates, so it includes the lines
            // added by every earlier step.
            Op2.Instructions.Add(_LogWriter.InstructionsWrite());
            NoReturns Return = Op2.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
            // The caller reads the log's error level from the Tag of the logapplicatif return.
            NoReturn NR = Return.ReturnNoReturn("logapplicatif");
            NR.Tag = _LogWriter.NiveauErreur;
            return Return;
        }

        /// <summary>
        /// Builds four queries on the reception file and runs them through one SQLDirectReader.
        /// reader_DatasTraitment tells them apart by the UID given here: 1 for the header, 4 for
        /// brands, 2 for order details and 3 for scanned lines.
        /// </summary>
        private void Lecture()
        {
            StringBuilder SQLQryEntete = new StringBuilder();
            SQLQryEntete.Append("SELECT e.date AS e_date, e.no_magasin AS e_no_magasin, e.no_collection AS e_no_collection, e.libelle AS e_libelle, ");
            SQLQryEntete.Append("e.coef_pa AS e_coef_pa, e.flag AS e_flag, et.libelle AS et_libelle, m.no_double_monnaie AS m_no_double_monnaie, et.no_entcde AS et_no_entcde ");
            SQLQryEntete.Append("FROM entrecbar AS e ");
            SQLQryEntete.Append("LEFT JOIN lienrecbar AS l ON (e.no_entrecbar = l.no_entrecbar) ");
            SQLQryEntete.Append("LEFT JOIN entcde AS et ON (l.no_entcde = et.no_entcde) ");
            SQLQryEntete.Append("LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) ");
            SQLQryEntete.AppendFormat("WHERE e.no_entrecbar = '{0}'", _NoEntRecBar);

            // Marques des lignes de commandes liées à la réception
            StringBuilder SQLQryMarques = new StringBuilder();
            // Brands come from the supplier-brand links of every order linked to the reception.
            // DISTINCT keeps each brand once.
            SQLQryMarques.Append("SELECT DISTINCT lfm.no_marque AS lfm_no_marque ");
            SQLQryMarques.Append("FROM entrecbar AS e ");
            SQLQryMarques.Append("LEFT JOIN lienrecbar AS l ON (e.no_entrecbar = l.no_entrecbar) ");
            SQLQryMarques.Append("LEFT JOIN entcde AS ent ON (l.no_entcde = ent.no_entcde) ");
            SQLQryMarques.Append("LEFT JOIN lienfourmarque AS lfm ON (lfm.no_fournisseur = ent.no_fournisseur) ");
            SQLQryMarques.AppendFormat("WHERE e.no_entrecbar = '{0}'", this._NoEntRecBar);

            // Lignes de commande liées à la réception des codes barres (quand il y en a)
            StringBuilder SQLQryLigCde = new StringBuilder();
            SQLQryLigCde.Append("SELECT ent.no_entcde AS ent_no_entcde, ent.no_fournisseur AS ent_no_fournisseur, ent.no_magasin AS ent_no_magasin, ");
            SQLQryLigCde.Append("lig.no_ligcde AS lig_no_ligcde, lig.no_critmod AS lig_no_critmod, det.no_detcde AS det_no_detcde, a.no_article AS a_no_article, ");
            SQLQryLigCde.Append("a.no_libtaille AS a_no_libtaille, det.qt_cde AS det_qt_cde, det.qt_liv AS det_qt_liv, det.qt_ann AS det_qt_ann, ");
            SQLQryLigCde.Append("det.pa AS det_pa, det.pa_hc AS det_pa_hc, det.pa2 AS det_pa2, det.pa_hc2 AS det_pa_hc2, det.pv AS det_pv, det.pv2 AS det_pv2, ");
            SQLQryLigCde.Append("det.taxe1 AS det_taxe1, det.taxe2 AS det_taxe2, ent.no_collection AS ent_no_collection, ent.date_ent AS ent_date_ent, c.pm as pm ");
            SQLQryLigCde.Append("FROM entrecbar AS e ");
            SQLQryLigCde.Append("LEFT JOIN lienrecbar AS l ON (e.no_entrecbar = l.no_entrecbar) ");
            SQLQryLigCde.Append("LEFT JOIN entcde AS ent ON (l.no_entcde = ent.no_entcde) ");
            SQLQryLigCde.Append("LEFT JOIN ligcde AS lig ON (lig.no_entcde = ent.no_entcde) ");
            SQLQryLigCde.Append("LEFT JOIN detcde AS det ON (lig.no_ligcde = det.no_ligcde) ");
            SQLQryLigCde.Append("LEFT JOIN article AS a ON (det.no_article = a.no_article) ");
            SQLQryLigCde.Append("LEFT JOIN critmod AS c ON (c.no_critmod = lig.no_critmod) ");
            // Only details with something still open (ordered minus cancelled above zero) are
            // read. ORDER BY date_liv puts the earliest delivery first in each _CritTailleCde
            // list, and TraitementCB fills the details in that order.
            SQLQryLigCde.AppendFormat("WHERE e.no_entrecbar = '{0}' AND (det.qt_cde - det.qt_ann > 0) ", _NoEntRecBar);
            SQLQryLigCde.Append("ORDER BY lig.date_liv ASC");

            // Lignes des codes barres
            StringBuilder SQLQryCodeBarre = new StringBuilder();
            SQLQryCodeBarre.Append("SELECT t.no_reccode AS t_no_reccode, t.code AS t_code, t.qte_d AS t_qte_d, t.qte_m AS t_qte_m, t.pa AS t_pa, t.pv AS t_pv, ");
            SQLQryCodeBarre.AppendFormat("cc.no_critmod ");
            // cpt counts the codes with the same barcode text that meet the article condition.
            // Above one, the handler treats the barcode as a duplicate and skips it.
            SQLQryCodeBarre.AppendFormat("AS cc_no_critmod, cc.no_libtaille AS cc_no_libtaille, c.code AS c_code, mod.no_marque AS mod_no_marque, c.type, mod.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, (SELECT COUNT(*) FROM code AS c1 WHERE c1.code = c.code AND ({0})) AS cpt, crit.pm AS cc_pm ", DalvaFen.ConditionCode.RetourWhereArticle("c1")); 
            SQLQryCodeBarre.Append("FROM reccode AS t ");
            SQLQryCodeBarre.Append("LEFT JOIN entrecbar AS entt ON (entt.no_entrecbar = t.no_entrecbar) ");
            SQLQryCodeBarre.AppendFormat("LEFT JOIN code AS c ON (c.code = t.code AND {0}) ", DalvaFen.ConditionCode.RetourWhereArticle("c"));
            SQLQryCodeBarre.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            SQLQryCodeBarre.Append("LEFT JOIN critmod AS crit ON (crit.no_critmod = cc.no_critmod) ");
            SQLQryCodeBarre.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = crit.no_niveau1) ");
            SQLQryCodeBarre.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = crit.no_niveau2) ");
            SQLQryCodeBarre.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = crit.no_niveau3) ");
            SQLQryCodeBarre.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = crit.no_niveau4) ");
            SQLQryCodeBarre.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = cc.no_libtaille) ");
            SQLQryCodeBarre.Append("LEFT JOIN modele AS mod ON (mod.no_modele = crit.no_modele) ");
            // Quarantined scanned lines are never read, whether or not the update is forced.
            SQLQryCodeBarre.AppendFormat("WHERE t.no_entrecbar = '{0}' AND t.quarantaine = '0' ", _NoEntRecBar);
            // Without the force switch, only lines not yet updated or still in progress are read.
            // With it, every non-quarantined line of the file is read again.
            if (!_ForceMaj) SQLQryCodeBarre.AppendFormat("AND ( t.maj = '{0}' OR t.maj = '{1}' ) ", (int)OpMaj.NonMisAJour, (int)OpMaj.EnProgression);
            // Sorting by criterion and size groups together the scanned lines of one article.
            SQLQryCodeBarre.Append("ORDER BY cc.no_critmod, cc.no_libtaille");

            // The brand query is listed before the barcode query, whose handler checks each
            // article's brand against _No_Marques_Possibles.
            SQLDirectReader Reader = new SQLDirectReader(_SqlConnection, new SQLQuery[] {
                new SQLQuery(1, SQLQryEntete.ToString(), "Récupération de l'entête de saisie des codes barres"),
                new SQLQuery(4, SQLQryMarques.ToString(), "Récupération des marques"),
                new SQLQuery(2, SQLQryLigCde.ToString(), "Récupération des commandes liées"),
                new SQLQuery(3, SQLQryCodeBarre.ToString(), "Récupération des codes barres")
            });
            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
            Reader.Execute(new object[] { });
        }

        /// <summary>
        /// Dispatches each result set by its query UID and fills the shared state: the header into
        /// _EnteteCB, the brands into _No_Marques_Possibles, the order tree and _CritTailleCde, and
        /// the scanned lines into _CodesBarres and _Qte_Used. CancelCheck is called on every row.
        /// </summary>
        private void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            switch (SqlDataResult.Query.UID)
            {
                case 1: // Entête de saisie de la réception de codes barres
                    string Libelle = "";
                    string LibEntCde = "";
                    // The LEFT JOIN on linked orders yields one row per linked order. With several
                    // orders, the header fields are set again for each row, the last row's order
                    // number stays in No_EntCde, and a log line is written per row.
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        Libelle = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_libelle"));
                        LibEntCde = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("et_libelle"));

                        this._EnteteCB.Date = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("e_date"));
                        this._EnteteCB.No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_magasin"));
                        // A header with no store means that each slip goes to its order's own
                        // store.
                        if (this._EnteteCB.No_Magasin == null) 
                        {
                            this._UseCdeMags = true;
                        }

                        // A missing collection falls back to the user's default collection.
                        if (SqlDataResult.DataReader.IsDBNull(SqlDataResult.DataReader.GetOrdinal("e_no_collection"))) this._EnteteCB.No_Collection = _Environment.UserParams.Comportement.CollectionDefaut;
                        else this._EnteteCB.No_Collection = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection"));
                        this._EnteteCB.Libelle = Libelle;
                        this._EnteteCB.CoefPA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_coef_pa"));
                        this._EnteteCB.Type = (OpRec)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("e_flag"));
                        if (SqlDataResult.DataReader.IsDBNull(SqlDataResult.DataReader.GetOrdinal("m_no_double_monnaie"))) this._EnteteCB.No_Double_Monnaie = "%nil%";
                        else this._EnteteCB.No_Double_Monnaie = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_double_monnaie"));
                        this._EnteteCB.No_EntCde = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("et_no_entcde"));
                        this._EnteteCB.TypeMvt = TypeMvt.Mvt;

                        if (LibEntCde != null)
                            _LogWriter.Add(LoadPack.StringFormat("Mise à jour du fichier «{0}», concernant la réception «{1}»...", Libelle, LibEntCde), Typeligne.Information);
                        else
                            _LogWriter.Add(LoadPack.StringFormat("Mise à jour du fichier «{0}»...", Libelle), Typeligne.Information);
                    }
                    break;

                // Marques présentes dans les lignes de commandes
                case 4:
                    // The list is cleared first, so a second result for this query replaces the
                    // brands instead of adding to them.
                    _No_Marques_Possibles.Clear();
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        _No_Marques_Possibles.Add(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lfm_no_marque")));
                    }
                    break;

                case 2: // Lignes de commande
                    string NoEntCde, NoLigCde, NoDetCde;
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        // Rows arrive one per order detail. The order header and the order line
                        // are created on their first row and reused after that, so each detail is
                        // attached under its own order and line.
                        NoEntCde = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("ent_no_entcde"));
                        if (!_EntCdes.ContainsKey(NoEntCde))
                            _EntCdes.Add(NoEntCde,
                                                new _EntCde(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("ent_no_fournisseur")),
                                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("ent_no_magasin")),
                                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("ent_no_collection")),
                                                            SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("ent_date_ent"))));

                        NoLigCde = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lig_no_ligcde"));
                        if (!_EntCdes[NoEntCde].Lignes.ContainsKey(NoLigCde))
                        {
                            _EntCdes[NoEntCde].Lignes.Add(NoLigCde, new _LigCde());
                            _EntCdes[NoEntCde].Lignes[NoLigCde].No_Critmod = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("lig_no_critmod"));
                            // pm comes from the line's criterion. Later it decides which price and
                            // PAMP updates GenerationBonsLivraison and CreateDetMvt add.
                            _EntCdes[NoEntCde].Lignes[NoLigCde].Pm = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("pm"));
                        }

                        NoDetCde = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("det_no_detcde"));
                        // A line with no detail row stays in the order tree with no details.
                        if (NoDetCde != null)
                        {
                            // A detail number already seen is ignored, so a detail joined twice is
                            // counted once.
                            if (!_EntCdes[NoEntCde].Lignes[NoLigCde].Details.ContainsKey(NoDetCde))
                            {
                                _EntCdes[NoEntCde].Lignes[NoLigCde].Details.Add(NoDetCde, new _DetCde());
                                _DetCde Det = _EntCdes[NoEntCde].Lignes[NoLigCde].Details[NoDetCde];

                                Det.No_Article = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article"));
                                Det.No_LibTaille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_libtaille"));
                                Det.Qt_Cde = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("det_qt_cde"));
                                Det.Qt_Liv = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("det_qt_liv"));
                                Det.Qt_Ann = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("det_qt_ann"));
                                Det.PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_pa"));
                                Det.PAHC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_pa_hc"));
                                Det.PA2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_pa2"));
                                Det.PAHC2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_pa_hc2"));
                                Det.PV = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_pv"));
                                Det.PV2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_pv2"));
                                Det.Taxe1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_taxe1"));
                                Det.Taxe2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("det_taxe2"));

                                // The same _DetCde object goes into the order tree and into the
                                // list for its criterion and size. Quantities that TraitementCB
                                // sets through the list are therefore seen when
                                // GenerationBonsLivraison walks the tree. Details of different
                                // orders with the same criterion and size share one list.
                                CritTailleIndex Index = new CritTailleIndex(_EntCdes[NoEntCde].Lignes[NoLigCde].No_Critmod, Det.No_LibTaille);
                                if (_CritTailleCde.ContainsKey(Index))
                                {
                                    _CritTailleCde[Index].Add(Det);
                                }
                                else
                                {
                                    List<_DetCde> List = new List<_DetCde>();
                                    List.Add(_EntCdes[NoEntCde].Lignes[NoLigCde].Details[NoDetCde]);
                                    _CritTailleCde.Add(Index, List);
                                }
                            }
                        }
                    }
                    break;
                case 3: // Codes barres
                    string No_Critere_CB;
                    string Libelle_Taille_CB;
                    string Code_Barre;

                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        // A barcode matched by more than one code row is only logged as a warning.
                        // None of its quantity is applied, and its line keeps its qte_m.
                        int nbLigneCritere = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("cpt"));
                        if (nbLigneCritere > 1)
                        {
                          _LogWriter.Add(LoadPack.StringFormat("Code {0} de type doublon du modèle {1} {2} {3} n'est pas supporté par le programme de mise à jour",
                                                                 SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim(),
                                                                 SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper(),
                                                                 TemplateObjet.API.FormatString.SansChaineVide(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1")),
                                                                                                 SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2")),
                                                                                                 SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3")),
                                                                                                 SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4"))),
                                                                 SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("taille")).ToUpper()),
                                                Typeligne.Warning);
                        }
                        else
                        {
                            string No_RecCode = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_no_reccode"));
                            Code_Barre = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_code"));
                            No_Critere_CB = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_critmod"));
                            bool CB_Pm = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("cc_pm"));
                            Libelle_Taille_CB = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_libtaille"));
                            string No_Code_CB = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code"));
                            int Qt_D = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("t_qte_d"));
                            int Qt_M = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("t_qte_m"));

                            // No code row was joined, so the barcode is unknown. The line is
                            // logged and skipped.
                            if (No_Code_CB == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Le code barres «{0}» est inexistant dans la base", Code_Barre), Typeligne.Warning);
                                continue;
                            }
                            // Articles whose model brand is delivered by no linked order's
                            // supplier are skipped with a warning.
                            if (!_No_Marques_Possibles.Contains(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mod_no_marque"))))
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Le fournisseur de cette commande ne peut livrer l'article ayant le code barres «{0}»", Code_Barre), Typeligne.Warning);
                                continue;
                            }

                            // On vérifie si le code barres a déjà été traité
                            DetReception DetCB;
                            // Scanned lines repeating a barcode already seen add their quantity to
                            // the existing entry, which keeps the criterion, size and pm flag of
                            // the first one.
                            if (!_CodesBarres.ContainsKey(Code_Barre))
                            {
                                DetCB = new DetReception(No_Critere_CB, Libelle_Taille_CB, CB_Pm);
                                _CodesBarres.Add(Code_Barre, DetCB);
                            }
                            else
                            {
                                DetCB = _CodesBarres[Code_Barre];
                            }

                            // Not forced, only the part not yet applied is placed: qte_d 10 and
                            // qte_m 4 give 6 to place, qte_m starts from 4 and ends at 10 if all 6
                            // are used. Forced, the full 10 is placed and qte_m is rebuilt from
                            // this run's use alone.
                            if (_ForceMaj) DetCB.Qtes.Add(new DetReceptionQte(Qt_D, No_RecCode));
                            else DetCB.Qtes.Add(new DetReceptionQte(Qt_D - Qt_M, No_RecCode));
                            // What was applied before stays counted in the line's qte_m
                            if (!_ForceMaj) _Qte_Used[No_RecCode] = Qt_M;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Assigns one barcode's scanned quantities to open order details of the same criterion and
        /// size. When no such detail exists, it parks them by criterion in _CriteresRestants for
        /// GenerationBonsLivraison. The DetReceptionQte objects are lowered as they are assigned.
        /// </summary>
        private void TraitementCB(string cb)
        {
            // Run only calls this with keys of _CodesBarres, so the exception marks a call with an
            // unknown barcode.
            if (!_CodesBarres.ContainsKey(cb)) throw new System.IndexOutOfRangeException(LoadPack.Translate("Le code barres n'existe pas !"));

            DetReception Det = _CodesBarres[cb];
            CritTailleIndex Index = new CritTailleIndex(Det.No_Critmod, Det.No_LibTaille);

            // Si l'article est présent dans les commandes attachées à la réception, on lie dynamiquement avec celle-ci
            if (_CritTailleCde.ContainsKey(Index))
            {
                // Scanned lines are spread one after the other, so a later line sees, through each
                // detail's UsedQtes, what earlier lines already took.
                foreach (DetReceptionQte VAR_QTE in Det.Qtes)
                {
                    DetReceptionQte QTE = VAR_QTE;
                    foreach (_DetCde VAR_DET in _CritTailleCde[Index])
                    {
                        // Scanned lines are spread over the order details in the order the query
                        // returned them, earliest delivery date first. A detail that the scan
                        // fully covers gets its open quantity (ordered minus cancelled, less what
                        // earlier scanned lines already took from it) as delivered. The first
                        // detail it only partly covers takes what is left of the scan, and the
                        // loop stops there. Example: open 5 then 8, scan 7, gives 5 then 2.
                        _DetCde DET = VAR_DET;
                        int Ouvert = DET.Qt_Cde - DET.Qt_Ann;
                        foreach (DetReceptionUsedQte Used in DET.UsedQtes) Ouvert -= Used.UsedQte;
                        // Clamped so that a detail already given more than its open quantity, for
                        // example by a remainder from another barcode of the same article, offers
                        // zero and never a negative amount.
                        if (Ouvert < 0) Ouvert = 0;
                        // Si la quantité de l'article est supérieure ou égale à la quantité restant à livrer
                        if (Ouvert <= QTE.Qte)
                        {
                            // A fully taken detail has Ouvert 0 and comes here, recording a use of
                            // 0 before moving on. This Qt_Liv is provisional;
                            // GenerationBonsLivraison replaces it with the sum of UsedQtes.
                            DET.Qt_Liv = Ouvert;
                            QTE.Qte -= Ouvert;
                            DET.UsedQtes.Add(new DetReceptionUsedQte(Ouvert, QTE.No_RecCode));
                        }
                        else
                        {
                            // Reached when less is left than the detail offers. A negative scanned
                            // quantity (a return) always lands here on the first detail, since
                            // Ouvert is never negative, so it is booked whole there and the loop
                            // stops.
                            DET.Qt_Liv = QTE.Qte;
                            DET.UsedQtes.Add(new DetReceptionUsedQte(QTE.Qte, QTE.No_RecCode));
                            QTE.Qte = 0;
                            break;
                        }
                    }
                }

                // Le reste éventuel est ajouté au dernier détail de commande
                foreach (DetReceptionQte VAR_QTE in Det.Qtes)
                {
                    DetReceptionQte QTE = VAR_QTE;
                    if (QTE.Qte > 0)
                    {
                        // The last detail in the list has the latest delivery date. For example,
                        // open 5 and 8 with a scan of 20 give 5 and 8 in the first pass, then the
                        // remaining 7 go to the second detail, which ends with 15 used.
                        _DetCde DET = _CritTailleCde[Index][_CritTailleCde[Index].Count - 1];
                        DET.Qt_Liv += QTE.Qte;
                        DET.UsedQtes.Add(new DetReceptionUsedQte(QTE.Qte, QTE.No_RecCode));
                        QTE.Qte = 0;
                    }
                }
            }
            else
            {
                DetRestant DR;
                // With no matching order detail, quantities are kept per criterion and size. The
                // criterion's pm flag is taken from the first barcode that creates the entry.
                if (!_CriteresRestants.ContainsKey(Index.No_Critmod))
                {
                    DR = new DetRestant();
                    DR.Pm = Det.Pm;

                    _CriteresRestants.Add(Index.No_Critmod, DR);
                }
                else DR = _CriteresRestants[Index.No_Critmod];

                foreach (DetReceptionQte QTE in Det.Qtes)
                {
                    // The full quantity left on each scanned line is kept, including zero or
                    // negative ones, together with the line number it must be credited to.
                    DR.Add(Index.No_LibTaille, new DetReceptionUsedQte(QTE.Qte, QTE.No_RecCode));
                }
            }
        }

        /// <summary>
        /// Inserts a slip header for one order, delivered to no_mag_a_livrer. It runs the insert at
        /// once so the new internal number is known before any line refers to it, then reads back
        /// the code set by AutoCode, formats it for the log and returns the internal number, not
        /// the code.
        /// </summary>
        private string CreateEntMvt(string No_EntCde, string no_mag_a_livrer, _EntCde enteteCde)
        {
            // Collection, currency, label, date, PA coefficient and flags come from the reception
            // header; only the order number, store and supplier depend on the order. The header is
            // written with maj NonMisAJour and is flagged TraiteCorrectement only at the end of
            // GenerationBonsLivraison.
            Operation Op = new Operation();

            // Entête du mouvement
            Op.Instructions.Add(new InstructionInsert("entmvt",
                                                      new Field[] {
                                                      new Field("no_entcde", No_EntCde),
                                                      new Field("no_collection", _EnteteCB.No_Collection),
                                                      new Field("no_magasin", no_mag_a_livrer),
                                                      new Field("no_double_monnaie", _EnteteCB.No_Double_Monnaie),
                                                      new Field("no_fournisseur", enteteCde.No_Fournisseur),
                                                      new Field("libelle", _EnteteCB.Libelle),
                                                      new Field("date_ent", _EnteteCB.Date),
                                                      new Field("flag_type", ((int)_EnteteCB.TypeMvt).ToString()),
                                                      new Field("coef_pa", _EnteteCB.CoefPA),
                                                      new Field("maj", Convert.ToInt32(OpMaj.NonMisAJour)),
                                                      new Field("flag", ((int)_EnteteCB.Type).ToString()) },
                                                      new AutoCalCul[] {
                                                      new AutoCode("code_ent", "no_collection", ""),
                                                      new AutoMulti("entmulti") }));
            NoReturns nr = Op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
            string No_BonLiv = nr.ReturnNo_Interne("entmvt");

            // getNoBon_DatasTraitment leaves the code in ContextReturnData, which is read right
            // after Execute.
            SQLDirectReader Last = new SQLDirectReader(_SqlConnection, string.Format("SELECT code_ent FROM entmvt WHERE no_entmvt = '{0}'", No_BonLiv));
            Last.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getNoBon_DatasTraitment);
            Last.Execute(_MAJTraitment, new object[] { });

            // The formatted code is used only for the log line.
            string BonLivraison = DalvaFen.ProcedureFormatage.PCode(_Environment.UserParams, Convert.ToString(Last.ContextReturnData));

            _LogWriter.Add(LoadPack.StringFormat("Bon n° {0} créé.", BonLivraison), Typeligne.Information);
            return No_BonLiv;
        }

        /// <summary>
        /// Stores the first column of each row in the reader's ContextReturnData, so with several
        /// rows the last one is kept.
        /// </summary>
        private void getNoBon_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
            }
        }

        /// <summary>
        /// Writes the slips. Each linked order gets one header and one ligmvt per order line with
        /// delivered quantities, carrying detmvt rows, order quantity updates, price and PAMP
        /// updates and order plan changes; leftover criteria then go on the first header created.
        /// Each used quantity is added to _Qte_Used for its scanned line along the way, and headers
        /// are flagged as processed at the end.
        /// </summary>
        private void GenerationBonsLivraison()
        {
            List<string> Codes_Entmvt = new List<string>(); ;
            int NbEnregistrement = 0;

            // On compte les quantités utilisées sur les commandes raccordées à la réception
            foreach (_EntCde ENTCDE in _EntCdes.Values)
            {
                _EntCde EntCde = ENTCDE;
                foreach (_LigCde LigCde in EntCde.Lignes.Values)
                {
                    foreach (_DetCde DetCde in LigCde.Details.Values)
                    {
                        foreach (DetReceptionUsedQte uqte in DetCde.UsedQtes)
                        {
                            // Absolute values keep a +3 and a -3 from cancelling out, so a return
                            // alone still counts as something to deliver.
                            NbEnregistrement = NbEnregistrement + System.Math.Abs(uqte.UsedQte);
                        }
                    }
                }
            }

            // Leftovers are only counted when no order detail received a quantity, since any
            // nonzero order quantity is already enough.
            if (NbEnregistrement == 0)
            {
                foreach (KeyValuePair<string, DetRestant> entry in _CriteresRestants)
                {
                    foreach (KeyValuePair<string, List<DetReceptionUsedQte>> entry2 in entry.Value.ListUQDetails)
                    {
                        foreach (DetReceptionUsedQte uqte in entry2.Value)
                        {
                            NbEnregistrement = NbEnregistrement + System.Math.Abs(uqte.UsedQte);
                        }
                    }
                }
            }

            if (NbEnregistrement != 0)
            {
                string No_MvtRef = "";
                string sMag = "";
                // Each order gets its own header, created on its first line that has something to
                // write, so an order with nothing delivered gets none.
                foreach (KeyValuePair<string, _EntCde> ENTCDE in _EntCdes)
                {
                    Operation EnteteMouv = new Operation();

                    _EntCde EntCde = ENTCDE.Value;
                    string No_MvtCde = "";
                    string no_mag_a_livrer;
                    // Without a store on the reception header, each order is delivered to its own
                    // store; otherwise every order goes to the header's store.
                    if (_UseCdeMags) no_mag_a_livrer = EntCde.No_Magasin;
                    else no_mag_a_livrer = _EnteteCB.No_Magasin;

                    EnteteMouv = new Operation();

                    foreach (string NoOfLigne in EntCde.Lignes.Keys)
                    {
                        List<RepGestionBase.Replication.InstPlantAchat.NiveauTaille> LiLig_Niveaux_Taille_Cde = new List<RepGestionBase.Replication.InstPlantAchat.NiveauTaille>();
                        List<RepGestionBase.Replication.InstPlantAchat.NiveauTaille> LiLig_Niveaux_Taille_Liv = new List<RepGestionBase.Replication.InstPlantAchat.NiveauTaille>();

                        _LigCde LigCde = EntCde.Lignes[NoOfLigne];
                        // The ligmvt insert carries its detmvt rows and updates as nested
                        // instructions. no_entmvt is added only once the header exists.
                        InstructionInsert InsIns = new InstructionInsert("ligmvt",
                                                                         new Field[] {
                                                                         new Field("no_critmod", LigCde.No_Critmod),
                                                                         new Field("no_ligcde", NoOfLigne) },
                                                                         new AutoCalCul[] {
                                                                         new AutoCode("code_ligne", "no_entmvt", ""),
                                                                         new AutoMulti("ligmulti") });

                        // Qte_Liv sums the whole line, leftovers included. pa, pv and pahc end up
                        // holding the prices of the last detail with a quantity, and they feed the
                        // line's price and PAMP updates.
                        int Qte_Liv = 0;
                        decimal pa = 0;
                        decimal pv = 0;
                        decimal pahc = 0;
                        foreach (string _no_detcde in LigCde.Details.Keys)
                        {
                            _DetCde DetCde = LigCde.Details[_no_detcde];
                            int Qte = 0;
                            // Every used quantity is credited to its scanned line, including the
                            // zeros recorded for details that had nothing open.
                            foreach (DetReceptionUsedQte uqte in DetCde.UsedQtes)
                            {
                                if (_Qte_Used.ContainsKey(uqte.No_RecCode)) _Qte_Used[uqte.No_RecCode] += uqte.UsedQte;
                                else _Qte_Used.Add(uqte.No_RecCode, uqte.UsedQte);
                                Qte += uqte.UsedQte;
                            }

                            if (Qte != 0 && DetCde.UsedQtes.Count != 0)
                            {
                                // Qt_Liv becomes the summed use: scanned lines giving 5 and 2 to
                                // this detail set it to 7. CreateDetMvt reads it as the delivered
                                // quantity.
                                DetCde.Qt_Liv = Qte;
                                Qte_Liv += Qte;
                                pa = DetCde.PA;
                                pv = DetCde.PV;
                                pahc = DetCde.PAHC;
                                // pa is passed by reference, but CreateDetMvt changes it only when
                                // it builds its own prices. It never does so here, because the
                                // detail is passed.
                                Instructions Is = CreateDetMvt(no_mag_a_livrer, EntCde, LigCde, DetCde, ref pa);
                                // The order detail's delivered quantity update is nested under the
                                // first instruction returned. That is the detmvt insert when the
                                // order's store receives the goods, and the article creation when
                                // an article has to be created first.
                                Is[0].Instructions.Add(new InstMajCde(_no_detcde, Qte, 0, "", true));

                                // On attache l'instruction de création de lignes de mouvements à l'instruction de création de l'entête
                                InsIns.Instructions.Add(Is);

                                // On garde de côté le niveau et la taille dans le cas où l'article est au PAMP
                                RepGestionBase.Replication.InstPlantAchat.NiveauTaille L = new RepGestionBase.Replication.InstPlantAchat.NiveauTaille();
                                // The order plan loses the quantity and the delivery plan gains
                                // it, both valued at the order's PA: 7 at 12 gives -7 and -84,
                                // then 7 and 84. Entries with a zero quantity or a zero value are
                                // left out.
                                L.No_LibTaille = DetCde.No_LibTaille;
                                L.Qte = -Qte;
                                L.PA = L.Qte * DetCde.PA;
                                if (L.Qte != 0 && L.PA != 0) LiLig_Niveaux_Taille_Cde.Add(L);

                                L = new RepGestionBase.Replication.InstPlantAchat.NiveauTaille();
                                L.No_LibTaille = DetCde.No_LibTaille;
                                L.Qte = Qte;
                                L.PA = L.Qte * DetCde.PA;
                                if (L.Qte != 0 && L.PA != 0) LiLig_Niveaux_Taille_Liv.Add(L);
                            }
                        }
                        
                        // Si il reste des CB non rattachés à des commandes raccordées
                        if (_CriteresRestants.ContainsKey(LigCde.No_Critmod))
                        {
                            // Det is a price template taken from the line's last delivered detail,
                            // only for non-pm lines that have details. Otherwise it stays null,
                            // and CreateDetMvt takes the prices from the store's article.
                            _DetCde Det = null;
                            if (!LigCde.Pm)
                            {
                                if (LigCde.Details.Keys.Count > 0)
                                {
                                    Det = new _DetCde();
                                    Det.PA = pa;
                                    Det.PAHC = pahc;
                                    Det.PV = pv;
                                }
                            }
                            // Leftovers of the same criterion as this order line are delivered
                            // under it, one detmvt per size, instead of on the reference header.
                            DetRestant RestantCB = _CriteresRestants[LigCde.No_Critmod];
                            foreach (KeyValuePair<string, List<DetReceptionUsedQte>> entry2 in RestantCB.ListUQDetails)
                            {
                                int Qte = 0;
                                foreach (DetReceptionUsedQte uqte in entry2.Value)
                                {
                                    // On met à jour la quantité utilisée pour mettre à jour le code barres
                                    if (uqte.UsedQte != 0)
                                    {
                                        if (_Qte_Used.ContainsKey(uqte.No_RecCode)) _Qte_Used[uqte.No_RecCode] += uqte.UsedQte;
                                        else _Qte_Used.Add(uqte.No_RecCode, uqte.UsedQte);
                                        Qte += uqte.UsedQte;
                                        Qte_Liv = Qte_Liv + uqte.UsedQte;
                                    }
                                }

                                // With Det null, pa receives the article's PA through the
                                // reference, and that is what the price and PAMP updates below
                                // use.
                                if (Qte != 0) InsIns.Instructions.Add(CreateDetMvt(no_mag_a_livrer, LigCde.No_Critmod, entry2.Key, Qte, Det, LigCde.Pm, ref pa));
                            }

                            // Removed so the same leftovers are not written again for a later line
                            // or order with the same criterion, nor in the leftover pass.
                            _CriteresRestants.Remove(LigCde.No_Critmod);
                        }

                        // The store's prices for the criterion are set to the line's last prices
                        // only for non-pm lines that have details and some delivered quantity.
                        if (!LigCde.Pm  && Qte_Liv != 0 && LigCde.Details.Keys.Count > 0)
                        {
                            InstMajPrix Maj_Prix = new InstMajPrix(
                                LigCde.No_Critmod,
                                no_mag_a_livrer,
                                pahc,
                                pa,
                                pv,
                                Tarification.Magasin
                            );
                            
                            InsIns.Instructions.Add(Maj_Prix);
                        }

                        // Mise à jour des PAMP
                        if (!LigCde.Pm && Qte_Liv != 0)
                        {
                            // Non-pm lines update the criterion's weighted average at the
                            // delivering store with pa and the line's total quantity. Pm lines get
                            // their per-size updates, when any, from CreateDetMvt.
                            InstMajPAMP Maj_Pamp = new InstMajPAMP(LigCde.No_Critmod, no_mag_a_livrer, pa, Qte_Liv);
                            InsIns.Instructions.Add(Maj_Pamp);
                        }

                        if (InsIns.Instructions.Count > 0)
                        {
                            // Si il y a des articles à qui affecter des PAMPS
                            if (LiLig_Niveaux_Taille_Cde.Count != 0 && LiLig_Niveaux_Taille_Liv.Count != 0)
                            {
                                // Both plan lists must be non-empty. The delivery plan is written
                                // for the delivering store with the reception's collection and
                                // date, and the order plan for the order's own store, collection
                                // and date.
                                GenPlan Plan1 = new GenPlan(new Field[] {
                                                                  new Field("no_magasin", no_mag_a_livrer),
                                                                  new Field("no_critmod", LigCde.No_Critmod),
                                                                  new Field("no_collection", _EnteteCB.No_Collection),
                                                                  new Field("date", _EnteteCB.Date) },
                                                                  LiLig_Niveaux_Taille_Liv,
                                                                  TypeMouvement.Mvt);

                                GenPlan Plan2 = new GenPlan(new Field[] {
                                                                  new Field("no_magasin", EntCde.No_Magasin),
                                                                  new Field("no_critmod", LigCde.No_Critmod),
                                                                  new Field("no_collection", EntCde.No_Collection),
                                                                  new Field("date", EntCde.Date) },
                                                                  LiLig_Niveaux_Taille_Cde,
                                                                  TypeMouvement.Cde);

                                InsIns.Liens.Add(Plan1.IdInsttruction);
                                InsIns.Instructions.Add(Plan1);

                                InsIns.Liens.Add(Plan2.IdInsttruction);
                                InsIns.Instructions.Add(Plan2);
                            }

                            // Si l'entête de mouvement n'a pas encore été créée
                            if (No_MvtCde == "")
                            {
                                // CreateEntMvt writes the header immediately, before the lines
                                // queued in EnteteMouv, so its number can be put in the line's
                                // no_entmvt field.
                                No_MvtCde = CreateEntMvt(ENTCDE.Key, no_mag_a_livrer, EntCde);

                                //  On utilisera cette d'entête pour les bons CB qui ne proviennent d'aucune commandes
                                if (No_MvtRef == "")
                                {
                                    No_MvtRef = No_MvtCde;
                                    sMag = no_mag_a_livrer;
                                }
                            }

                            InsIns.Fields.Add(new Field("no_entmvt", No_MvtCde));

                            EnteteMouv.Instructions.Add(InsIns);
                        }

                        // Lines of one order are sent ten at a time. Each block goes out only
                        // after the header it refers to has been written.
                        if (EnteteMouv.Instructions.Count >= _LignesBlocInstructions)
                        {
                            EnteteMouv.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            EnteteMouv = new Operation();
                        }
                    }

                    // Only headers actually created are collected, and only these are flagged at
                    // the end.
                    if (No_MvtCde != "") Codes_Entmvt.Add(No_MvtCde);

                    // Exécution des mises à jours du mouvement
                    if (EnteteMouv.Instructions.Count > 0)
                    {
                        EnteteMouv.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                    }
                }

                // Mise à jour des détails restants
                if (_CriteresRestants.Count > 0)
                {
                    // Leftovers go to the store of the first header created. If there is none,
                    // they go to the store of the first order the dictionary enumerates when
                    // orders use their own stores, otherwise to the reception's store.
                    string No_Mag = sMag;
                    if (No_Mag == "")
                    {
                        if (_UseCdeMags)
                        {
                            foreach (KeyValuePair<string, _EntCde> ENTCDE in _EntCdes)
                            {
                                No_Mag = ENTCDE.Value.No_Magasin;
                                break;
                            }
                        }
                        else
                            No_Mag = _EnteteCB.No_Magasin;
                    }

                    // On met à jour les détails trouvés dans les codes barres mais non liés à des commandes raccordées
                    Operation DetailMouv = new Operation();

                    // The reference header is reused when some order already created one;
                    // otherwise a header is created here from the first order enumerated.
                    if (No_MvtRef == "")
                    {
                        // On prend uniquement la première des commandes raccordée pour utiliser son entête pour que le bon ait les bonnes informations
                        foreach (KeyValuePair<string, _EntCde> ENTCDE in _EntCdes)
                        {
                            No_MvtRef = CreateEntMvt(ENTCDE.Key, No_Mag, ENTCDE.Value);
                            break;
                        }
                    }

                    foreach (KeyValuePair<string, DetRestant> entry in _CriteresRestants)
                    {
                        // Each remaining criterion gets one ligmvt on the reference header, with
                        // no order line number, and one detmvt per size.
                        InstructionInsert InsIns = new InstructionInsert("ligmvt",
                                                                new Field[] {
                                                                new Field("no_entmvt", No_MvtRef),
                                                                new Field("no_critmod", entry.Key) },
                                                                new AutoCalCul[] {
                                                                new AutoCode("code_ligne", "no_entmvt", ""),
                                                                new AutoMulti("ligmulti") });

                        foreach (KeyValuePair<string, List<DetReceptionUsedQte>> entry2 in entry.Value.ListUQDetails)
                        {
                            // pmp starts at 0. Since no order detail is passed, CreateDetMvt sets
                            // it to the article's PA, which then values the PAMP update.
                            decimal pmp = 0;
                            int Qte = 0;
                            foreach (DetReceptionUsedQte uqte in entry2.Value)
                            {
                                // On met à jour la quantité utilisée pour mettre à jour le code barres
                                if (uqte.UsedQte != 0)
                                {
                                    if (_Qte_Used.ContainsKey(uqte.No_RecCode)) _Qte_Used[uqte.No_RecCode] += uqte.UsedQte;
                                    else _Qte_Used.Add(uqte.No_RecCode, uqte.UsedQte);
                                    Qte += uqte.UsedQte;
                                }
                            }

                            if (Qte != 0) InsIns.Instructions.Add(CreateDetMvt(No_Mag, entry.Key, entry2.Key, Qte, null, entry.Value.Pm, ref pmp));
                            
                            // Non-pm criteria get a criterion-level PAMP update for each size,
                            // using that size's quantity and article PA. Pm criteria get theirs
                            // inside CreateDetMvt.
                            if (!entry.Value.Pm && Qte != 0)
                            {
                                InstMajPAMP Maj_Pamp = new InstMajPAMP(entry.Key, No_Mag, pmp, Qte);
                                InsIns.Instructions.Add(Maj_Pamp);
                            }
                        }
                        
                        if (InsIns.Instructions.Count > 0) DetailMouv.Instructions.Add(InsIns);
                        if (DetailMouv.Instructions.Count >= _LignesBlocInstructions)
                        {
                            DetailMouv.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            DetailMouv = new Operation();
                        }
                    }
                    
                    // The reference header may have been created here or earlier, and Contains
                    // keeps it from being flagged twice.
                    if (!Codes_Entmvt.Contains(No_MvtRef)) Codes_Entmvt.Add(No_MvtRef);
                    if (DetailMouv.Instructions.Count > 0)
                    {
                        DetailMouv.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                    }
                }

                // Mise à jour des flags de maj des entêtes de bons de livraison
                Operation BonLivMAJ = new Operation();
                // Flagging runs only after every line block has been sent, turning each collected
                // header from NonMisAJour to TraiteCorrectement.
                foreach (string code in Codes_Entmvt)
                {
                    BonLivMAJ.Instructions.Add(new InstUpdateNoInterne("entmvt",
                                                                       new Field[] { new Field("maj", (int)OpMaj.TraiteCorrectement) },
                                                                       code));
                }

                if (BonLivMAJ.Instructions.Count > 0)
                {
                    BonLivMAJ.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                }

            }
            else _LogWriter.Add(LoadPack.Translate("Il n'y a aucune quantité à livrer"), Typeligne.Information);


            _LogWriter.Add(LoadPack.Translate("Mise à jour terminée"), Typeligne.Information);
        }

        /// <summary>
        /// Reads the articles of one store whose criterion is among the scanned criteria and whose
        /// size is among the scanned sizes, with their prices and tax factors, and replaces both
        /// caches. The two IN lists are built separately, so barcodes for (A, S) and (B, M) also
        /// bring back A/M and B/S if they exist, which only widens the cache.
        /// </summary>
        private void LectureNoArticles(string no_magasin)
        {
            Dictionary<CritTailleIndex, MAJGenericPrix.InfoArticle> infosArticles = new Dictionary<CritTailleIndex, MAJGenericPrix.InfoArticle>();
            Dictionary<string, List<MAJGenericPrix.InfoArticle>> infosCritArticles = new Dictionary<string, List<MAJGenericPrix.InfoArticle>>();

            Dictionary<string, bool> No_Critere_CB = new Dictionary<string, bool>();
            Dictionary<string, bool> LibelleTaille_CB = new Dictionary<string, bool>();

            foreach (DetReception det in _CodesBarres.Values)
            {
                if (!No_Critere_CB.ContainsKey(det.No_Critmod)) No_Critere_CB.Add(det.No_Critmod, true);
                if (!LibelleTaille_CB.ContainsKey(det.No_LibTaille)) LibelleTaille_CB.Add(det.No_LibTaille, true);
            }

            StringBuilder SQLArticle = new StringBuilder();
            SQLArticle.Append("SELECT a.no_article AS a_no_article, a.no_critmod AS a_no_critmod, a.no_libtaille AS a_no_libtaille, a.pa AS a_pa, ");
            // taxe1 and taxe2 are 1 plus the rate of the tax rows with order 1 and order 10 of the
            // model's tax group in the store's country, or 1 when no rate applies: a rate of 0.2
            // gives 1.2.
            SQLArticle.Append("a.pa_hc AS a_pa_hc, a.pva AS p_pva, a.pvb AS p_pvb, a.pvc AS p_pvc, a.pvd AS p_pvd, a.pve AS p_pve, a.pvf AS p_pvf, 1 + COALESCE(tt1.taux, 0) AS taxe1, 1 + COALESCE(tt2.taux, 0) AS taxe2 ");
            SQLArticle.Append("FROM article AS a ");
            SQLArticle.Append("LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ");
            SQLArticle.Append("LEFT JOIN modele AS mod ON (mod.no_modele = c.no_modele) ");
            SQLArticle.Append("LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin) ");
            SQLArticle.Append("LEFT JOIN taxe AS t1 ON (t1.no_groupe_taxe = mod.no_groupe_taxe AND t1.no_pays = mag.no_pays AND t1.ordre = 1) ");
            SQLArticle.Append("LEFT JOIN taxe AS t2 ON (t2.no_groupe_taxe = mod.no_groupe_taxe AND t2.no_pays = mag.no_pays AND t2.ordre = 10) ");
            // A rate applies when its start date is on or before the reception date and its end
            // date is after it.
            SQLArticle.AppendFormat("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = t1.no_taxe AND tt1.date_debut <= '{0}' AND tt1.date_fin > '{0}') ", DalvaFen.StringSQL.FormatSQLDate(_EnteteCB.Date));
            SQLArticle.AppendFormat("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = t2.no_taxe AND tt2.date_debut <= '{0}' AND tt2.date_fin > '{0}') ", DalvaFen.StringSQL.FormatSQLDate(_EnteteCB.Date));
            SQLArticle.AppendFormat("WHERE a.no_magasin = '{0}' ", no_magasin);
            // An empty scanned set is not expected here, because CreateDetMvt is only reached when
            // _CodesBarres has entries.
            SQLArticle.AppendFormat("AND a.no_critmod IN ({0}) AND a.no_libtaille IN ({1}) ", StringSQL.GenerationIN(No_Critere_CB.Keys), StringSQL.GenerationIN(LibelleTaille_CB.Keys));

            SQLDirectReader Lecture = new SQLDirectReader(_SqlConnection, SQLArticle.ToString());
            Lecture.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    MAJGenericPrix.InfoArticle Info = new MAJGenericPrix.InfoArticle();
                    Info.no_article = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article"));
                    Info.pa = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                    Info.pahc = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa_hc"));
                    Info.pva = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pva"));
                    Info.pvb = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pvb"));
                    Info.pvc = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pvc"));
                    Info.pvd = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pvd"));
                    Info.pve = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pve"));
                    Info.pvf = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("p_pvf"));
                    // Second-currency prices are set to 0 for articles read here.
                    Info.pa2 = 0;
                    Info.pahc2 = 0;
                    Info.pv2 = 0;
                    Info.taxe1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1"));
                    Info.taxe2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2"));

                    string NoCritmod = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_critmod"));
                    CritTailleIndex Index = new CritTailleIndex(NoCritmod, SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_libtaille")));
                    // The first row for a criterion and size wins, and later duplicates are
                    // ignored in both caches.
                    if (!infosArticles.ContainsKey(Index))
                    {
                        infosArticles.Add(Index, Info);
                        if (!infosCritArticles.ContainsKey(NoCritmod))
                        {
                            infosCritArticles.Add(NoCritmod, new List<MAJGenericPrix.InfoArticle>());
                        }
                        infosCritArticles[NoCritmod].Add(Info);
                    }
                }
            };
            Lecture.Execute(_MAJTraitment, new object[] { });

            _InfosArticles = infosArticles;
            _InfosCritArticles = infosCritArticles;
            _InfosMagasin = no_magasin;
        }

        /// <summary>
        /// Builds the instructions for one delivered size at the delivering store: the detmvt
        /// insert, preceded by an article creation when the store has no article for that size, or
        /// followed by a price and per-size PAMP update for pm criteria. When DetCde is null,
        /// prices come from the article found or guessed and Pa is set to its PA; when DetCde is
        /// given, its prices are used and Pa is left untouched.
        /// </summary>
        private Instructions CreateDetMvt(string no_magasin_a_livrer, string No_Critmod, string No_LibTaille, int QteLiv, _DetCde DetCde, bool Pm, ref decimal Pa)
        {
            // The cache holds the articles of the store it was read for and is read again for a
            // call of another store (the orders before are written by then, with the articles
            // they created). Articles created by GuessPrice are added to it.
            if (_InfosArticles == null || _InfosMagasin != no_magasin_a_livrer) LectureNoArticles(no_magasin_a_livrer);

            MAJGenericPrix.InfoArticle article = null;
            Instruction InsertArticle = null;

            CritTailleIndex index = new CritTailleIndex(No_Critmod, No_LibTaille);
            // An article guessed below has no number yet: each delivery on it goes through its creation
            if (_InfosArticles.ContainsKey(index) && _InfosArticles[index].no_article != null)
            {
                article = _InfosArticles[index];
                if (DetCde == null)
                {
                    DetCde = new _DetCde();
                    DetCde.PA = article.pa;
                    DetCde.PAHC = article.pahc;
                    DetCde.PV = article.pva;
                    Pa = article.pa;
                }
            }
            else if (!Pm && _InfosCritArticles.ContainsKey(No_Critmod))
            {
                // Another size of the model lends its prices; the size's own article is created
                article = _InfosCritArticles[No_Critmod][0];
                // Reached only for non-pm criteria that have an article at this store for some
                // other size. Pm criteria, and criteria with no article at this store, fall
                // through to GuessPrice instead.
                InsertArticle = new InstArticle(No_Critmod, no_magasin_a_livrer, No_LibTaille);
                if (DetCde == null)
                {
                    DetCde = new _DetCde();
                    DetCde.PA = article.pa;
                    DetCde.PAHC = article.pahc;
                    DetCde.PV = article.pva;
                    Pa = article.pa;
                }
            }
            else
            {
                // 3.6:10818 Si l'article n'existe pas encore à ce magasin, à partir de ce critère et de cette taille, 
                // on va créer un nouvel article via la "devine price"
                article = this.GuessPrice(No_Critmod, no_magasin_a_livrer, No_LibTaille, _EnteteCB.Date);
                _InfosArticles[index] = article;

                // When no order prices are given, the guessed article's prices are used. The new
                // article then takes the delivery's prices for premier_pa, pa, pa_hc and pva, and
                // the guessed article's other selling prices.
                if (DetCde == null)
                {
                    DetCde = new _DetCde();
                    DetCde.PA = article.pa;
                    DetCde.PAHC = article.pahc;
                    DetCde.PV = article.pva;
                    Pa = article.pa;
                }

                // On ajoute la création de l'article dans une instruction
                InsertArticle = new InstArticle(new Field("no_critmod", No_Critmod),
                     new Field("no_magasin", no_magasin_a_livrer),
                     new Field("no_libtaille", No_LibTaille),
                     new Field("premier_pa", DetCde.PA),
                     new Field("pa_hc", DetCde.PAHC),
                     new Field("pa", DetCde.PA),
                     new Field("pva", DetCde.PV),
                     new Field("pvb", article.pvb),
                     new Field("pvc", article.pvc),
                     new Field("pvd", article.pvd),
                     new Field("pve", article.pve),
                     new Field("pvf", article.pvf));
            }

            // Ajout des mouvements de détails
            RepGestionBase.Replication.Instruction InsDetMvt = new InstructionInsert("detmvt",
                                                                                          new Field("no_article", article.no_article),
                                                                                          new Field("no_ligmvt", ""),
                                                                                          new Field("qt_liv", QteLiv),
                                                                                          new Field("pa_hc", DetCde.PAHC),
                                                                                          new Field("pa", DetCde.PA),
                                                                                          new Field("pv", DetCde.PV),
                                                                                          new Field("pa_hc2", DetCde.PAHC2),
                                                                                          new Field("pa2", DetCde.PA2),
                                                                                          new Field("pv2", DetCde.PV2),
                                                                                          new Field("taxe1", article.taxe1),
                                                                                          new Field("taxe2", article.taxe2));

            // detmvt takes its article number and tax factors from the article record found or
            // guessed, and its prices from DetCde, so second-currency prices are 0 when DetCde was
            // built here.
            Instructions Ins = new Instructions();
            if (InsertArticle != null)
            {
                // on met l'instruction insert article en premier pour avoir un id insttruction (voir MAJFinalRec pour plus d'info) sur le lien ligmvt <=> article
                InsertArticle.Liens.Add(InsDetMvt.IdInsttruction);
                Ins.Add(InsertArticle);
                Ins.Add(InsDetMvt);
            }
            else if (Pm)
            {
                // For pm criteria with an existing article, the detmvt comes first, then the
                // article's pva is set to the delivery's PV and its PAMP is updated for this size
                // with the delivery's PA and quantity.
                Ins.Add(InsDetMvt);
                Instruction InsArt = new InstructionUpdate("article", new Field[] { new Field("pva", DetCde.PV) }, article.no_article);

                Ins.Add(InsArt);
                InstMajPAMP InsPamp = new InstMajPAMP(No_Critmod, no_magasin_a_livrer, No_LibTaille, DetCde.PA, QteLiv);
                Ins.Add(InsPamp);
            }
            else  Ins.Add(InsDetMvt);

            return Ins;
        }

        /// <summary>
        /// Builds the instructions for a delivered order detail, whose Qt_Liv must already hold the
        /// summed use. When the order's own store receives the goods, the detmvt reuses the
        /// detail's article, prices and taxes directly.
        /// </summary>
        private Instructions CreateDetMvt(string no_magasin_a_livrer, _EntCde EntCde, _LigCde LigCde, _DetCde DetCde, ref decimal Pa)
        {
            if (EntCde.No_Magasin == no_magasin_a_livrer)
            {
                Instructions Ins = new Instructions();
                Ins.Add(new InstructionInsert("detmvt",
                                                      new Field("no_article", DetCde.No_Article),
                                                      new Field("no_ligmvt", ""),
                                                      new Field("qt_liv", DetCde.Qt_Liv),
                                                      new Field("pa_hc", DetCde.PAHC),
                                                      new Field("pa", DetCde.PA),
                                                      new Field("pv", DetCde.PV),
                                                      new Field("pa_hc2", DetCde.PAHC2),
                                                      new Field("pa2", DetCde.PA2),
                                                      new Field("pv2", DetCde.PV2),
                                                      new Field("taxe1", DetCde.Taxe1),
                                                      new Field("taxe2", DetCde.Taxe2)));
                // Pm lines also set the article's pva and update its per-size PAMP with the
                // order's PA and delivered quantity.
                if (LigCde.Pm)
                {
                    Instruction InsArt = new InstructionUpdate("article", new Field[] { new Field("pva", DetCde.PV) }, DetCde.No_Article);
                    Ins.Add(InsArt);
                    InstMajPAMP InsPamp = new InstMajPAMP(LigCde.No_Critmod, no_magasin_a_livrer, DetCde.No_LibTaille, DetCde.PA, DetCde.Qt_Liv);
                    Ins.Add(InsPamp);
                }

                return Ins;
            }
            else
            {
                // Another store goes through the article lookup of the other overload with the
                // order detail passed, so the order's prices are kept and Pa is not changed.
                return CreateDetMvt(no_magasin_a_livrer, LigCde.No_Critmod, DetCde.No_LibTaille, DetCde.Qt_Liv, DetCde, LigCde.Pm, ref Pa);
            }
        }
    }
}
