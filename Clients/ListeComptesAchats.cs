/*
 * Shows a customer's payment-account entries and purchases side by side. The constructor picks one
 * of two pairs of lists. When the current replicator service filters by store and is not the
 * master, the SQL-backed browses are hidden and the in-memory "Dist" lists are shown. Otherwise
 * the SQL browses are tied to their buttons. ContextControlChanged takes the hosting control,
 * builds member or family WHERE clauses and reloads. In SQL mode, loading browseComptes starts a
 * background read of payment modes that fills a row of quick-filter buttons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using Browse;
using Listes;
using ObnoTor;
using Filters;

using DalvaFen;
using RepGestionSQL;
using RepClient;
using LienSGBDM;
using LoadResources;
using DesignProgress;

namespace Clients
{
    /// <summary>
    /// The left splitter panel holds the account list and the filter-button row; the right panel
    /// holds the purchase list.
    /// </summary>
    public class ListeComptesAchats : ObnoTor.FormFlottante.TabForm
    {
        /// <summary>
        /// Member reference last received by ContextControlChanged, which sets it even when empty.
        /// It feeds the Dist reloads and the creation/modification context.
        /// </summary>
        private string _No_Membre = "";
        /// <summary>
        /// _Nom and _Prenom are refreshed by _ControlVariable only, just before a creation or
        /// modification context is handed out.
        /// </summary>
        private string _Nom = "";
        private string _Prenom = "";

        /// <summary>
        /// Created only in SQL mode; it stays null when the Dist lists are used.
        /// </summary>
        private TelleLio.Lieur.GenericLieurFiche _Lieur;

        /// <summary>
        /// Last control given to ContextControlChanged. It is stored before any early return, so
        /// _ControlVariable always reads the latest one.
        /// </summary>
        private Control _Parent = null;
        /// <summary>
        /// cb_Click applies its filter only while this is false.
        /// </summary>
        bool _UpdateQuickRegCheck = false;

        /// <summary>
        /// Decided once in the constructor. InitBrowse and ContextControlChanged use it to reload
        /// either the SQL browses or the Dist lists.
        /// </summary>
        private bool _RepFiltreMagasin = false;

        public ListeComptesAchats()
        {
            // Must run first, because every statement below works on controls the designer code
            // creates.
            InitializeComponent();

            // The name and first-name columns of both SQL lists are hidden in either mode; the
            // Dist equivalents are left visible.
            browseColumnHeaderCompte10.Cacher();
            browseColumnHeaderCompte11.Cacher();
            bAchatsNom.Cacher();
            bAchatsPrenom.Cacher();

            // Both the store-filter flag and a non-master service are needed to switch to the Dist
            // lists.
            if ((SGBDM.Replicateur.CurrentService.RepFiltreMagasin) && (!SGBDM.Replicateur.CurrentService.IsMasterRep))
            {
                _RepFiltreMagasin = true;

                //Désactivation des browse et des boutons
                this.browseAchats.Visible = false;
                this.browseAchats.Enabled = false;

                this.browseComptes.Visible = false;
                this.browseComptes.Enabled = false;

                // Only the modify and delete buttons are disabled here; both create buttons stay
                // enabled.
                this.vButtonModA.Enabled = false;
                this.vButtonDelA.Enabled = false;
                this.vButtonDelC.Enabled = false;
                this.vButtonModC.Enabled = false;

                //Achats
                AutoFormat.ForceFormat(bAchatsDistDebit, FormatHeaderType.N_Debit, "a");
                // The third argument matches the table prefix the SQL columns use in their
                // ChampSQL, e.g. "mod" for mod.niveau1 and "sf" for sf.libelle.
                AutoFormat.ForceFormat(bAchatsDistMagasin, FormatHeaderType.Magasin, "m");
                AutoFormat.ForceFormat(bAchatsDistN1, FormatHeaderType.Niveau1, "mod");
                AutoFormat.ForceFormat(bAchatsDistN2, FormatHeaderType.Niveau2, "mod");
                AutoFormat.ForceFormat(bAchatsDistN3, FormatHeaderType.Niveau3, "mod");
                AutoFormat.ForceFormat(bAchatsDistN4, FormatHeaderType.Niveau4, "mod");
                AutoFormat.ForceFormat(bAchatsDistLibMod, FormatHeaderType.Modele, "mod");
                AutoFormat.ForceFormat(bAchatsDistLibCrit, FormatHeaderType.Critere, "mod");
                AutoFormat.ForceFormat(bAchatsDistRFS, FormatHeaderType.Sous_famille, "sf");
                

                AutoFormat.ForceFormat(bAchatsDistPvt, FormatHeaderType.AddSymboleMonnaies, "m");
                AutoFormat.ForceFormat(bAchatsDistPvu, FormatHeaderType.AddSymboleMonnaies, "m");

                //Comptes
                browseColumnHeaderCompteDist1.ImageIndex = 1;
                browseColumnHeaderCompteDist2.ImageIndex = 0;
                browseColumnHeaderCompteDist3.ImageIndex = 0;
                browseColumnHeaderCompteDist4.ImageIndex = 0;

                AutoFormat.ForceFormat(browseColumnHeaderCompteDist4, FormatHeaderType.N_Debit, "c");
                AutoFormat.ForceFormat(browseColumnHeaderCompteDist9, FormatHeaderType.TypeReglement, "r");
                AutoFormat.ForceFormat(bCompteDistRg, FormatHeaderType.AddSymboleMonnaies, "m");
                AutoFormat.ForceFormat(browseColumnHeaderCompteDist2, FormatHeaderType.Magasin, "m");
                AutoFormat.ForceFormat(bAchatsDistVendeur, FormatHeaderType.Vendeur, "v");


            }
            else
            {
                // Only SQL mode gets a linker, attached to the purchase browse.
                _Lieur = TelleLio.Lieur.GenericLieurFiche.CreateForAddCol(browseAchats, 4);

                this.browseAchatsDist.Visible = false;
                this.browseComptesDist.Visible = false;
                this.browseAchatsDist.Enabled = false;
                this.browseComptesDist.Enabled = false;


                bAchatsDate.ImageIndex = 1;
                bAchatsMagasin.ImageIndex = 0;
                bAchatsCaisse.ImageIndex = 0;
                bAchatsDebit.ImageIndex = 0;
                AutoFormat.ForceFormat(bAchatsVendeur, FormatHeaderType.Vendeur, "v");
                AutoFormat.ForceFormat(bAchatsDebit, FormatHeaderType.N_Debit, "a");
                AutoFormat.ForceFormat(bAchatsMagasin, FormatHeaderType.Magasin, "m");
                AutoFormat.ForceFormat(bAchatsN1, FormatHeaderType.Niveau1, "mod");
                AutoFormat.ForceFormat(bAchatsN2, FormatHeaderType.Niveau2, "mod");
                AutoFormat.ForceFormat(bAchatsN3, FormatHeaderType.Niveau3, "mod");
                AutoFormat.ForceFormat(bAchatsN4, FormatHeaderType.Niveau4, "mod");
                AutoFormat.ForceFormat(bAchatsLibMod, FormatHeaderType.Modele, "mod");
                AutoFormat.ForceFormat(bAchatsLibCrit, FormatHeaderType.Critere, "mod");
                AutoFormat.ForceFormat(bAchatsRFS, FormatHeaderType.Sous_famille, "sf");

                // These re-set the same field names InitializeComponent gave these columns, after
                // ForceFormat has run on them.
                bAchatsN1.ChampSQL = "mod.niveau1";
                bAchatsN2.ChampSQL = "mod.niveau2";
                bAchatsN3.ChampSQL = "mod.niveau3";
                bAchatsN4.ChampSQL = "mod.niveau4";
                bAchatsLibMod.ChampSQL = "mod.libmod";
                bAchatsLibCrit.ChampSQL = "mod.libcrit";

                // Binding the buttons lets each browse handle create, modify and delete through
                // them. In Dist mode they are never bound.
                browseAchats.BCreer = vButtonCreaA;
                browseAchats.BModifier = vButtonModA;
                browseAchats.BSupprimer = vButtonDelA;

                browseComptes.BCreer = vButtonCreaC;
                browseComptes.BModifier = vButtonModC;
                browseComptes.BSupprimer = vButtonDelC;

                // The quick-filter buttons are only built in SQL mode, once browseComptes raises
                // Load.
                browseComptes.Load += new System.EventHandler(ListeComptesAchats_Load);

                AutoFormat.ForceFormat(bAchatsPvt, FormatHeaderType.AddSymboleMonnaies, "m");
                AutoFormat.ForceFormat(bAchatsPvu, FormatHeaderType.AddSymboleMonnaies, "m");

                //Comptes
                browseColumnHeaderCompte1.ImageIndex = 1;
                bMagCompte.ImageIndex = 0;
                browseColumnHeaderCompte3.ImageIndex = 0;
                browseColumnHeaderCompte4.ImageIndex = 0;

                AutoFormat.ForceFormat(browseColumnHeaderCompte4, FormatHeaderType.N_Debit, "c");
                AutoFormat.ForceFormat(browseColumnHeaderCompte9, FormatHeaderType.TypeReglement, "r");
                // "mag" here matches bMagCompte's field "mag.nom", whereas the Dist branch passes
                // "m".
                AutoFormat.ForceFormat(bCompteRg, FormatHeaderType.AddSymboleMonnaies, "mag");
                AutoFormat.ForceFormat(bMagCompte, FormatHeaderType.Magasin, "mag");

                //Permet de cacher les 2 filtres sur le magasin
                this.browseComptes.GetFilterComponent().AddImpossibleExtraction(new string[] { "magasin" });
                this.browseAchats.GetFilterComponent().AddImpossibleExtraction(new string[] { "magasin" });
            }
        }

        /// <summary>
        /// Both handlers are subscribed before BeginExecute so the read and its completion are both
        /// caught. The work is tied to the hosting form.
        /// </summary>
        private void ListeComptesAchats_Load(object sender, EventArgs e)
        {
            Traitment lecturereglement = new Traitment();
            lecturereglement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(lecturereglement_TraitmentComplete);
            lecturereglement.TraitmentProc += new Traitment.TraitmentEventHandler(lecturereglement_TraitmentProc);
            lecturereglement.BeginExecute(FindForm());
        }

        #region Lecteur

        /// <summary>
        /// Runs inside the Traitment. The reader's row handler builds the grouped lists, and its
        /// ContextReturnData is copied onto Source so the completion handler can read it.
        /// </summary>
        void lecturereglement_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            SQLDirectReader readreglement = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT no_reglement, flag FROM reglement");
            readreglement.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readreglement_DatasTraitment);

            readreglement.Execute(Source);

            Source.ContextReturnData = readreglement.ContextReturnData;
        }

        /// <summary>
        /// Builds six lists in a fixed order. Their indexes must match the valeur[0] to valeur[5]
        /// order used by the Bouton calls in lecturereglement_TraitmentComplete.
        /// </summary>
        void readreglement_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<List<string>> listeretour = new List<List<string>>();
            listeretour.Add(new List<string>());//avoir
            listeretour.Add(new List<string>());//credit
            listeretour.Add(new List<string>());//acompte
            listeretour.Add(new List<string>());//arrhes
            listeretour.Add(new List<string>());//bon
            listeretour.Add(new List<string>());//chèque cadeau

            while (SqlDataResult.DataReader.Read())
            {
                // Checked on each row so that a cancelled Traitment stops the loop between rows.
                Reader.CancelCheck();

                // Column 1 is the flag integer; column 0 is the reglement number read as a string
                // below.
                int type = SqlDataResult.DataReader.GetInt32(1);
                //defile
                if ((type & 2013265920) != 0)
                    continue;

                // Only the bits of this second mask are compared. A masked value equal to
                // ComportementReglement.Credit puts the number in list 1. A value matching none of
                // the six cases is silently dropped.
                switch((ComportementReglement)(type & 133693440))
                {
                    case ComportementReglement.Avoir: listeretour[0].Add(SqlDataResult.DataReader.GetString(0)); break;
                    case ComportementReglement.Credit: listeretour[1].Add(SqlDataResult.DataReader.GetString(0)); break;
                    case ComportementReglement.Acompte: listeretour[2].Add(SqlDataResult.DataReader.GetString(0)); break;
                    case ComportementReglement.Arrhes: listeretour[3].Add(SqlDataResult.DataReader.GetString(0)); break;
                    case ComportementReglement.BonCadeaux: listeretour[4].Add(SqlDataResult.DataReader.GetString(0)); break;
                    case ComportementReglement.ChequeCadeaux: listeretour[5].Add(SqlDataResult.DataReader.GetString(0)); break;
                }
            }

            // The six lists are always returned, even if some are empty.
            Reader.ContextReturnData = listeretour;
        }

        /// <summary>
        /// Buttons are only created when the read finished without error. On error the panel stays
        /// empty and ExceptionHandled is left unchanged.
        /// </summary>
        private void lecturereglement_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                // Position is passed by ref so each button starts 4 pixels after the one before
                // it. Each is 64 wide, or its text's width when wider: "Tout" ends near 500.
                int position = 0;
                // Index order is avoir, credit, acompte, arrhes, bon, chèque cadeau, as built in
                // readreglement_DatasTraitment.
                List<List<string>> valeur = (List<List<string>>)Source.ContextReturnData;

                // The text from StringSQL.GenerationIN becomes the button's Tag, which cb_Click
                // later splits on commas.
                Bouton(LoadPack.Translate("&Avoir"), ref position, StringSQL.GenerationIN(valeur[0]), LoadPack.Translate("Retour et émission d'avoirs"));
                Bouton(LoadPack.Translate("&Crédit"), ref position, StringSQL.GenerationIN(valeur[1]), LoadPack.Translate("Retour et émission de crédits"));
                Bouton(LoadPack.Translate("Ac&ompte"), ref position, StringSQL.GenerationIN(valeur[2]), LoadPack.Translate("Retour et émission d'acomptes"));
                Bouton(LoadPack.Translate("Arr&hes"), ref position, StringSQL.GenerationIN(valeur[3]), LoadPack.Translate("Retour et émission d'arrhes"));
                Bouton(LoadPack.Translate("&Bon"), ref position, StringSQL.GenerationIN(valeur[4]), LoadPack.Translate("Retour et émission de bon d'achats"));
                Bouton(LoadPack.Translate("Ch Ca&deaux"), ref position, StringSQL.GenerationIN(valeur[5]), LoadPack.Translate("Retour et émission de chèques cadeaux"));
                // The empty tag makes cb_Click reset the filter without adding any Reglements
                // restriction.
                Bouton(LoadPack.Translate("&Tout"), ref position, "", LoadPack.Translate("Tous les modes de règlements"));
            }
        }

        /// <summary>
        /// Creates one quick-filter button at the current Left and advances Left past it. Calls
        /// must be made in display order.
        /// </summary>
        private void Bouton(string Titre, ref int Left, string no_enregistrement, string tool)
        {
            MelnoBex.VButton cb = new MelnoBex.VButton();
            cb.Text = Titre;
            cb.Top = 0;
            cb.Left = Left;
            // The width is the measured text without the mnemonic "&" plus 10, and at least 64.
            // For example, text measuring 40 gives 64, and text measuring 80 gives 90.
            cb.Width = Math.Max(64, TextRenderer.MeasureText(Titre.Replace("&", ""), cb.Font).Width + 10);
            cb.TextAlign = ContentAlignment.MiddleCenter;
            // The Tag holds the list of reglement numbers that cb_Click filters on.
            cb.Tag = no_enregistrement;
            // For example, Left 0 with width 64 gives the next button Left 68.
            Left += cb.Width + 4;
            cb.Click += new EventHandler(cb_Click);

            // The buttons go into vPanelFiltres, the 24-pixel strip below the account list.
            this.vPanelFiltres.Controls.Add(cb);
            this.vToolTip.SetToolTip(cb, tool);
        }


        #endregion

        /// <summary>
        /// Resets browseComptes' current filter. For a non-empty tag it excludes every Reglements
        /// entry, then includes each listed number. It then applies the resulting XML filter and
        /// regenerates the list.
        /// </summary>
        private void cb_Click(object sender, EventArgs e)
        {
            if (!_UpdateQuickRegCheck)
            {
                //Cas pour les règlements
                //On recupère le nom de la table
                string const_nomCTableAffect = "Reglements";
                //On récupère le bouton cliqué
                MelnoBex.VButton senderControl = sender as MelnoBex.VButton;

                //On récupère le filtre courant
                FilterComponent filtreCourant = this.browseComptes.CurrentFilter;
                // Without a current filter nothing is changed and the list is not regenerated.
                if (filtreCourant == null)
                    return;

                //On reset le filtre.
                filtreCourant.ResetFilter();

                //On récupère la liste de no_enregistrement du tag. Si il y  a plusieurs enregistrement alors on enlève tout les filtres de la table et on filtre spécifiquement sur les éléments.
                string[] listeEnregistrements = (senderControl.Tag as String).Split(',');

                // An empty list, as for "Tout", gives a single empty element, so it shows
                // everything.
                if (listeEnregistrements.Length > 1 || listeEnregistrements[0].Trim() != "")
                {
                    // The exclusion must come before the includes; reversed, the includes would be
                    // wiped out.
                    filtreCourant.ExcludeAll(const_nomCTableAffect);

                    foreach (string enregistrement in listeEnregistrements)
                        filtreCourant.Include(const_nomCTableAffect, enregistrement.Trim());
                }

                // The filter only takes effect once SetFilters is given its XML and GeneListe
                // rebuilds the rows.
                this.browseComptes.SetFilters(filtreCourant.XMLFilter);
                this.browseComptes.GeneListe();
            }
        }

        /// <summary>
        /// In SQL mode it applies both WHERE clauses and rebuilds both lists. In Dist mode the
        /// arguments are ignored, and the reload uses _No_Membre, which ContextControlChanged must
        /// already have set.
        /// </summary>
        public void InitBrowse(string Caddwhere, string Aaddwhere)
        {
            if (!_RepFiltreMagasin)
            {
                browseAchats.SqlAddWhere = Aaddwhere;
                browseAchats.GeneListe();
                browseComptes.SqlAddWhere = Caddwhere;
                browseComptes.GeneListe();
            }
            else
            {
                browseAchatsDist.Reload(_No_Membre);
                browseComptesDist.Reload(_No_Membre);
            }
        }

        private void vButtonDebit_Click(object sender, EventArgs e)
        {
        }

        #region propriete

        /// <summary>
        /// Handles a change of hosting control. ClientsModif or MembreModif with an empty reference
        /// detaches this tab. When visible, a member or family restriction is set for the hosting
        /// type, and the lists reload when a reference is known.
        /// </summary>
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            _Parent = ContextControl;
            string Reference = "";
            // An empty reference makes the form dock back if it is floating, takes its tab page
            // out of its tab control, and returns without touching any list.
            if (ContextControl is ClientsModif)
            {
                Reference = (ContextControl as ClientsModif).Reference;
                if (Reference == "")
                {
                    if (ModeFenetre)
                        Encrage();
                    if (TabPageInsert.Parent != null)
                        ((TabPageInsert.Parent as MelnoBex.VTabControl).TabPages).Remove(TabPageInsert);
                    return;
                }
            }
            else if (ContextControl is MembreModif)
            {
                Reference = (ContextControl as MembreModif).Reference;
                if (Reference == "")
                {
                    if (ModeFenetre)
                        Encrage();
                    if (TabPageInsert.Parent != null)
                        ((TabPageInsert.Parent as MelnoBex.VTabControl).TabPages).Remove(TabPageInsert);
                    return;
                }
            }

            // When not visible, only _Parent is updated; WHERE clauses and _No_Membre keep their
            // previous values.
            if (IsVisible)
            {
                // For a browse, the cast below requires its form to be a ListeClients.
                if (ContextControl is Browse.Browse)
                {
                    if ((ContextControl as Browse.Browse).SelectValide())
                    {
                        Reference = Convert.ToString((ContextControl as Browse.Browse).ChampDeReference);
                        ListeClients parent = (ListeClients)ContextControl.FindForm();
                        // Checked limits the lists to the selected member. Unchecked widens them
                        // to every member sharing that member's no_familleclient. ClientsModif's
                        // vCheckCompte works the other way round.
                        if (parent.vCheckBoxChefs.Checked)
                        {
                            // Quotes are doubled before insertion: a reference O'B becomes 'O''B'
                            // in the clause.
                            this.browseAchats.SqlAddWhere = string.Format("a.no_membre = '{0}'", ProtegerSQL(Reference));
                            // The Dist lists get the same member-or-family choice as a flag
                            // instead of SQL.
                            this.browseAchatsDist.FamilleClient = false;
                            this.browseComptes.SqlAddWhere = string.Format("c.no_membre = '{0}'", ProtegerSQL(Reference));
                            this.browseComptesDist.FamilleClient = false;
                        }
                        else
                        {
                            this.browseAchats.SqlAddWhere = string.Format("a.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", ProtegerSQL(Reference));
                            this.browseAchatsDist.FamilleClient = true;
                            this.browseComptes.SqlAddWhere = string.Format("c.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", ProtegerSQL(Reference));
                            this.browseComptesDist.FamilleClient = true;
                        }
                    }
                    else
                    {
                        // With no valid selection, the "false" clause matches no row. Reference
                        // stays empty, so no reload happens below.
                        this.browseAchats.SqlAddWhere = "false";
                        this.browseComptes.SqlAddWhere = "false";
                    }
                }
                else if (ContextControl is ClientsModif)
                {
                    // ClientsModif: checked means family-wide, unchecked means the single member.
                    Reference = (ContextControl as ClientsModif).Reference;
                    if ((ContextControl as ClientsModif).vCheckCompte.Checked)
                    {
                        this.browseAchats.SqlAddWhere = string.Format("a.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", ProtegerSQL(Reference));
                        this.browseAchatsDist.FamilleClient = true;
                        this.browseComptes.SqlAddWhere = string.Format("c.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", ProtegerSQL(Reference));
                        this.browseComptesDist.FamilleClient = true;
                    }
                    else
                    {
                        this.browseAchats.SqlAddWhere = string.Format("a.no_membre = '{0}'", ProtegerSQL(Reference));
                        this.browseAchatsDist.FamilleClient = false;
                        this.browseComptes.SqlAddWhere = string.Format("c.no_membre = '{0}'", ProtegerSQL(Reference));
                        this.browseComptesDist.FamilleClient = false;
                    }

                }
                else if (ContextControl is MembreModif)//on a pas la famille en entier
                {
                    // A member form always restricts to that one member.
                    Reference = (ContextControl as MembreModif).Reference;
                    this.browseAchats.SqlAddWhere = string.Format("a.no_membre = '{0}'", ProtegerSQL(Reference));
                    this.browseAchatsDist.FamilleClient = false;
                    this.browseComptes.SqlAddWhere = string.Format("c.no_membre = '{0}'", ProtegerSQL(Reference));
                    this.browseComptesDist.FamilleClient = false;
                }
                // Stored even when empty, so a later InitBrowse in Dist mode reloads with an empty
                // reference.
                _No_Membre = Reference;

                // Lists are only regenerated when a reference is known; otherwise their rows stay
                // as they were.
                if (Reference != "")
                {
                    if (!_RepFiltreMagasin)
                    {
                        browseAchats.GeneListe();
                        browseComptes.GeneListe();
                    }
                    else
                    {
                        browseAchatsDist.Reload(_No_Membre);
                        browseComptesDist.Reload(_No_Membre);
                    }
                }
            }
        }

        /// <summary>
        /// Double les apostrophes d'une valeur insérée dans une clause SQL
        /// </summary>
        private static string ProtegerSQL(string valeur)
        {
            // A null value passes through unchanged; any other value has each ' turned into ''.
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        #endregion

        #region Evenement

        /// <summary>
        /// Shared by browseComptes' create and modify events and by browseComptesDist's create
        /// event. The context order is member number, name, first name.
        /// </summary>
        private void browseComptes_EventCreation(object sender, BrowseEventDataArgs e)
        {
            _ControlVariable();

            e.BrowseContext = new string[] { _No_Membre, _Nom, _Prenom };
        }

        /// <summary>
        /// Shared in the same way by browseAchats' create and modify events and by
        /// browseAchatsDist's create event.
        /// </summary>
        private void browseAchats_EventCreation(object sender, BrowseEventDataArgs e)
        {
            _ControlVariable();

            e.BrowseContext = new string[] { _No_Membre, _Nom, _Prenom };
        }

        /// <summary>
        /// Méthode permettant de récupérer les variables de _Parent pour les entités locales
        /// en fonction du type de _Parent
        /// </summary>
        private void _ControlVariable()
        {
            // For a browse, data[2] and data[1] of the selected row are read as first name and
            // name, so a valid selection is needed. For any other parent type the previous values
            // are kept.
            if (_Parent is Browse.Browse)
            {
                _Prenom = (String)(_Parent as Browse.Browse).Items[(_Parent as Browse.Browse).Selected].data[2].donnee;
                _Nom = (String)(_Parent as Browse.Browse).Items[(_Parent as Browse.Browse).Selected].data[1].donnee;
            }
            else if (_Parent is ClientsModif)
            {
                _Prenom = (_Parent as ClientsModif)._Membre.Prenom;
                _Nom = (_Parent as ClientsModif)._Membre.Nom;
            }
            else if (_Parent is MembreModif)
            {
                _Prenom = (_Parent as MembreModif)._Membre.Prenom;
                _Nom = (_Parent as MembreModif)._Membre.Nom;
            }
        }

        #endregion

        #region Code généré par le Concepteur

        /// <summary>
        /// SQL-backed lists and their in-memory Dist counterparts. The designer code places each
        /// pair at the same location and size, so the constructor shows only one of each pair.
        /// </summary>
        private Browse.Browse browseComptes;
        private Browse.Browse browseAchats;
        private BrowseMemAchats browseAchatsDist;
        private BrowseMemComptes browseComptesDist;
        private Browse.BrowseColumnHeader bAchatsDate;
        private Browse.BrowseColumnHeader bAchatsMagasin;
        private Browse.BrowseColumnHeader bAchatsCaisse;
        private Browse.BrowseColumnHeader bAchatsDebit;
        private Browse.BrowseColumnHeader bAchatsTaille;
        private Browse.BrowseColumnHeader bAchatsQte;
        private Browse.BrowseColumnHeader bAchatsPvu;
        private Browse.BrowseColumnHeader bAchatsPvt;
        private Browse.BrowseColumnHeader bAchatsRFS;
        private Browse.BrowseColumnHeader bAchatsVendeur;
        private Browse.BrowseColumnHeader bAchatsCodeModele;
        private Browse.BrowseColumnHeader bAchatsN1;
        private Browse.BrowseColumnHeader bAchatsN2;
        private Browse.BrowseColumnHeader bAchatsN3;
        private Browse.BrowseColumnHeader bAchatsLibMod;
        private Browse.BrowseColumnHeader bAchatsLibCrit;
        private Browse.BrowseColumnHeader bAchatsMarque;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte1;
        private Browse.BrowseColumnHeader bMagCompte;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte3;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte4;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte5;
        private Browse.BrowseColumnHeader bCompteRg;
        private MelnoBex.Templates.VButtonTemplate vButtonCreaA;
        private MelnoBex.Templates.VButtonTemplate vButtonModA;
        private MelnoBex.Templates.VButtonTemplate vButtonDelA;
        private MelnoBex.Templates.VButtonTemplate vButtonDelC;
        private MelnoBex.Templates.VButtonTemplate vButtonModC;
        private MelnoBex.Templates.VButtonTemplate vButtonCreaC;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte7;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte8;
        private MelnoBex.VButton vButtonDebit;
        private MelnoBex.VSplitContainer vSplitContainerAchatcompte;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte9;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VSeparator vSeparator1;
        private MelnoBex.VSeparator vSeparator2;
        private MelnoBex.VLabel vLabel2;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte10;
        private Browse.BrowseColumnHeader browseColumnHeaderCompte11;
        private Browse.BrowseColumnHeader bAchatsNom;
        private Browse.BrowseColumnHeader bAchatsPrenom;
        private MelnoBex.VPanel vPanelFiltres;
        private Browse.BrowseColumnHeader bAchatsN4;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        /// <summary>
        /// Dist columns get no ChampSQL; only formats and captions are set on them.
        /// </summary>
        private BColumnHeader bAchatsDistDate;
        private BColumnHeader bAchatsDistMagasin;
        private BColumnHeader bAchatsDistCaisse;
        private BColumnHeader bAchatsDistDebit;
        private BColumnHeader bAchatsDistTaille;
        private BColumnHeader bAchatsDistQte;
        private BColumnHeader bAchatsDistPvu;
        private BColumnHeader bAchatsDistPvt;
        private BColumnHeader bAchatsDistRFS;
        private BColumnHeader bAchatsDistVendeur;
        private BColumnHeader bAchatsDistCodeModele;
        private BColumnHeader bAchatsDistN1;
        private BColumnHeader bAchatsDistN2;
        private BColumnHeader bAchatsDistN3;
        private BColumnHeader bAchatsDistN4;
        private BColumnHeader bAchatsDistLibMod;
        private BColumnHeader bAchatsDistLibCrit;
        private BColumnHeader bAchatsDistMarque;
        private BColumnHeader bAchatsDistNom;
        private BColumnHeader bAchatsDistPrenom;
        private BColumnHeader bAchatsDistbrowseColumnHeader1;
        private BColumnHeader browseColumnHeaderCompteDist1;
        private BColumnHeader browseColumnHeaderCompteDist2;
        private BColumnHeader browseColumnHeaderCompteDist3;
        private BColumnHeader browseColumnHeaderCompteDist4;
        private BColumnHeader browseColumnHeaderCompteDist5;
        private BColumnHeader browseColumnHeaderCompteDist7;
        private BColumnHeader browseColumnHeaderCompteDist8;
        private BColumnHeader browseColumnHeaderCompteDist9;
        private BColumnHeader browseColumnHeaderCompteDist10;
        private BColumnHeader browseColumnHeaderCompteDist11;
        private BColumnHeader bCompteDistRg;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns a new Font on each call, so each column gets three separate instances.
        /// </summary>
        private static Font PoliceColonne()
        {
            return new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        }

        /// <summary>
        /// Common column setup. Setting ListView attaches the column to its list. Callers set
        /// ChampSQL, FormatChamp and totals before calling.
        /// </summary>
        private static void InitialiserColonne(BColumnHeader colonne, BListView liste, string texte, int largeur)
        {
            colonne.ColFont = PoliceColonne();
            colonne.ColForeColor = Color.Black;
            colonne.Font = PoliceColonne();
            colonne.ForeColor = SystemColors.ControlText;
            colonne.IconPackImg = null;
            colonne.ListView = liste;
            colonne.MargeColumn = new Rectangle(0, 0, 0, 0);
            colonne.SFont = PoliceColonne();
            colonne.Text = texte;
            colonne.Width = largeur;
        }

        /// <summary>
        /// Gives all four lists the same alternating row colours, selection colours and grid
        /// colours.
        /// </summary>
        private static void InitialiserCouleurs(BListView liste)
        {
            liste.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            liste.BackColor_ligne2 = SystemColors.Window;
            liste.ColorDisable = SystemColors.GrayText;
            liste.ColorFondTotal = SystemColors.Window;
            liste.ColorGrille = Color.LightGray;
            liste.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            liste.ColorSelectContour = SystemColors.Highlight;
            liste.ColorSelectFond = Color.FromArgb(189, 219, 248);
            liste.ColorTotal = SystemColors.WindowText;
            liste.ForeColor_ligne1 = SystemColors.WindowText;
            liste.ForeColor_ligne2 = SystemColors.WindowText;
        }

        /// <summary>
        /// Creates every control, configures it with layout suspended, then resumes layout. The
        /// joined tables for the two SQL browses come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListeComptesAchats));
            this.browseComptes = new Browse.Browse();
            this.browseColumnHeaderCompte1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte5 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte9 = new Browse.BrowseColumnHeader();
            this.bCompteRg = new Browse.BrowseColumnHeader();
            this.bMagCompte = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte8 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte7 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte4 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte10 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCompte11 = new Browse.BrowseColumnHeader();
            this.browseAchats = new Browse.Browse();
            this.bAchatsDate = new Browse.BrowseColumnHeader();
            this.bAchatsQte = new Browse.BrowseColumnHeader();
            this.bAchatsPvu = new Browse.BrowseColumnHeader();
            this.bAchatsPvt = new Browse.BrowseColumnHeader();
            this.bAchatsRFS = new Browse.BrowseColumnHeader();
            this.bAchatsVendeur = new Browse.BrowseColumnHeader();
            this.bAchatsMagasin = new Browse.BrowseColumnHeader();
            this.bAchatsTaille = new Browse.BrowseColumnHeader();
            this.bAchatsCodeModele = new Browse.BrowseColumnHeader();
            this.bAchatsN1 = new Browse.BrowseColumnHeader();
            this.bAchatsN2 = new Browse.BrowseColumnHeader();
            this.bAchatsN3 = new Browse.BrowseColumnHeader();
            this.bAchatsN4 = new Browse.BrowseColumnHeader();
            this.bAchatsLibMod = new Browse.BrowseColumnHeader();
            this.bAchatsLibCrit = new Browse.BrowseColumnHeader();
            this.bAchatsMarque = new Browse.BrowseColumnHeader();
            this.bAchatsCaisse = new Browse.BrowseColumnHeader();
            this.bAchatsDebit = new Browse.BrowseColumnHeader();
            this.bAchatsNom = new Browse.BrowseColumnHeader();
            this.bAchatsPrenom = new Browse.BrowseColumnHeader();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.vButtonCreaC = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonModC = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonDelC = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonDebit = new MelnoBex.VButton();
            this.vButtonDelA = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonModA = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonCreaA = new MelnoBex.Templates.VButtonTemplate();
            this.vSplitContainerAchatcompte = new MelnoBex.VSplitContainer();
            this.vPanelFiltres = new MelnoBex.VPanel();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.vSeparator2 = new MelnoBex.VSeparator();
            this.vLabel2 = new MelnoBex.VLabel();
            this.browseComptesDist = new BrowseMemComptes();
            this.browseColumnHeaderCompteDist1 = new BColumnHeader();
            this.browseColumnHeaderCompteDist5 = new BColumnHeader();
            this.browseColumnHeaderCompteDist9 = new BColumnHeader();
            this.bCompteDistRg = new BColumnHeader();
            this.browseColumnHeaderCompteDist2 = new BColumnHeader();
            this.browseColumnHeaderCompteDist8 = new BColumnHeader();
            this.browseColumnHeaderCompteDist7 = new BColumnHeader();
            this.browseColumnHeaderCompteDist3 = new BColumnHeader();
            this.browseColumnHeaderCompteDist4 = new BColumnHeader();
            this.browseColumnHeaderCompteDist10 = new BColumnHeader();
            this.browseColumnHeaderCompteDist11 = new BColumnHeader();
            this.browseAchatsDist = new BrowseMemAchats();
            this.bAchatsDistDate = new BColumnHeader();
            this.bAchatsDistQte = new BColumnHeader();
            this.bAchatsDistPvu = new BColumnHeader();
            this.bAchatsDistPvt = new BColumnHeader();
            this.bAchatsDistVendeur = new BColumnHeader();
            this.bAchatsDistRFS = new BColumnHeader();
            this.bAchatsDistMagasin = new BColumnHeader();
            this.bAchatsDistTaille = new BColumnHeader();
            this.bAchatsDistCodeModele = new BColumnHeader();
            this.bAchatsDistN1 = new BColumnHeader();
            this.bAchatsDistN2 = new BColumnHeader();
            this.bAchatsDistN3 = new BColumnHeader();
            this.bAchatsDistN4 = new BColumnHeader();
            this.bAchatsDistLibMod = new BColumnHeader();
            this.bAchatsDistLibCrit = new BColumnHeader();
            this.bAchatsDistMarque = new BColumnHeader();
            this.bAchatsDistCaisse = new BColumnHeader();
            this.bAchatsDistDebit = new BColumnHeader();
            this.bAchatsDistNom = new BColumnHeader();
            this.bAchatsDistPrenom = new BColumnHeader();
            this.bAchatsDistbrowseColumnHeader1 = new BColumnHeader();
            this.vSplitContainerAchatcompte.Panel1.SuspendLayout();
            this.vSplitContainerAchatcompte.Panel2.SuspendLayout();
            this.vSplitContainerAchatcompte.SuspendLayout();
            this.SuspendLayout();
            // 
            // browseComptes
            // 
            this.browseComptes.ActiveLecture = false;
            this.browseComptes.AllowDrop = true;
            this.browseComptes.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            InitialiserCouleurs(this.browseComptes);
            this.browseComptes.BCreer = null;
            this.browseComptes.BLien = null;
            this.browseComptes.BModifier = null;
            this.browseComptes.BSelect = null;
            this.browseComptes.BSupprimer = null;
            this.browseComptes.Columns.AddRange(new BColumnHeader[] {
            this.browseColumnHeaderCompte1,
            this.browseColumnHeaderCompte5,
            this.browseColumnHeaderCompte9,
            this.bCompteRg,
            this.bMagCompte,
            this.browseColumnHeaderCompte8,
            this.browseColumnHeaderCompte7,
            this.browseColumnHeaderCompte3,
            this.browseColumnHeaderCompte4,
            this.browseColumnHeaderCompte10,
            this.browseColumnHeaderCompte11});
            this.browseComptes.From_collapse_limit = 15;
            this.browseComptes.Join_collapse_limit = 15;
            this.browseComptes.LigneTotal = true;
            this.browseComptes.LinkedTabForms = null;
            this.browseComptes.Location = new Point(0, 28);
            this.browseComptes.Metro = false;
            this.browseComptes.Name = "browseComptes";
            this.browseComptes.Rights = IOLicence.CSTRights.Client_ReadCompte;
            this.browseComptes.SelectNiveauTree = 0;
            this.browseComptes.Size = new Size(336, 167);
            this.browseComptes.SqlAddColSelect = "m.no_membre, m.nom, m.prenom, c.no_modreg";
            this.browseComptes.SqlAddTable = resources.GetString("browseComptes.SqlAddTable");
            this.browseComptes.SqlAddWhereAvancer = "";
            this.browseComptes.SqlChampDeReference = "c.no_compte";
            this.browseComptes.SqlHavingFiltre = "";
            this.browseComptes.SQLLien = "";
            this.browseComptes.SupportLocalization = false;
            this.browseComptes.TabIndex = 1;
            this.browseComptes.TailleHeader = 20;
            this.browseComptes.Tailleligne = 18;
            this.browseComptes.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browseComptes, "");
            this.browseComptes.TreeColumn = null;
            this.browseComptes.TypeFormSaisie = "Clients.ModifCompte, Clients";
            this.browseComptes.EventCreation += new EventData(this.browseComptes_EventCreation);
            this.browseComptes.EventModification += new EventData(this.browseComptes_EventCreation);
            // 
            // colonnes de browseComptes
            // 
            this.browseColumnHeaderCompte1.ChampSQL = "c.date_vte";
            this.browseColumnHeaderCompte1.FormatChamp = ColumnCasing.Date;
            InitialiserColonne(this.browseColumnHeaderCompte1, this.browseComptes, "Date de vente", 100);
            this.browseColumnHeaderCompte5.ChampSQL = "c.type_reg";
            this.browseColumnHeaderCompte5.FormatChamp = ColumnCasing.Upper;
            this.browseColumnHeaderCompte5.InfoToolTip = "Indique le code du type de règlement";
            InitialiserColonne(this.browseColumnHeaderCompte5, this.browseComptes, "Code réglement", 48);
            this.browseColumnHeaderCompte9.ChampSQL = "r.libelle";
            InitialiserColonne(this.browseColumnHeaderCompte9, this.browseComptes, "Type de règlement", 65);
            this.bCompteRg.AutoTotal = true;
            this.bCompteRg.ChampSQL = "c.rg";
            this.bCompteRg.FormatChamp = ColumnCasing.Monetaire;
            InitialiserColonne(this.bCompteRg, this.browseComptes, "Montant", 65);
            this.bMagCompte.ChampSQL = "mag.nom";
            InitialiserColonne(this.bMagCompte, this.browseComptes, "Magasin", 75);
            this.browseColumnHeaderCompte8.ChampSQL = "cod.code";
            InitialiserColonne(this.browseColumnHeaderCompte8, this.browseComptes, "Code EAN de retour/émission du bon", 70);
            this.browseColumnHeaderCompte7.ChampSQL = "c.date_dif";
            this.browseColumnHeaderCompte7.FormatChamp = ColumnCasing.Date;
            InitialiserColonne(this.browseColumnHeaderCompte7, this.browseComptes, "Date remise en banque chèque différé", 75);
            this.browseColumnHeaderCompte3.ChampSQL = "c.caisse";
            this.browseColumnHeaderCompte3.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.browseColumnHeaderCompte3, this.browseComptes, "Caisse", 70);
            this.browseColumnHeaderCompte4.ChampSQL = "COALESCE(c.n_debit,0)";
            this.browseColumnHeaderCompte4.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.browseColumnHeaderCompte4, this.browseComptes, "N° du débit", 85);
            this.browseColumnHeaderCompte10.ChampSQL = "m.nom";
            this.browseColumnHeaderCompte10.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.browseColumnHeaderCompte10, this.browseComptes, "Nom", 75);
            this.browseColumnHeaderCompte11.ChampSQL = "m.prenom";
            this.browseColumnHeaderCompte11.FormatChamp = ColumnCasing.Style;
            InitialiserColonne(this.browseColumnHeaderCompte11, this.browseComptes, "Prénom", 75);
            // 
            // browseAchats
            // 
            this.browseAchats.ActiveGroupeBy = true;
            this.browseAchats.ActiveLecture = false;
            this.browseAchats.AllowDrop = true;
            this.browseAchats.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            InitialiserCouleurs(this.browseAchats);
            this.browseAchats.BCreer = null;
            this.browseAchats.BLien = null;
            this.browseAchats.BModifier = null;
            this.browseAchats.BSelect = null;
            this.browseAchats.BSupprimer = null;
            this.browseAchats.Columns.AddRange(new BColumnHeader[] {
            this.bAchatsDate,
            this.bAchatsQte,
            this.bAchatsPvu,
            this.bAchatsPvt,
            this.bAchatsRFS,
            this.bAchatsVendeur,
            this.bAchatsMagasin,
            this.bAchatsTaille,
            this.bAchatsCodeModele,
            this.bAchatsN1,
            this.bAchatsN2,
            this.bAchatsN3,
            this.bAchatsN4,
            this.bAchatsLibMod,
            this.bAchatsLibCrit,
            this.bAchatsMarque,
            this.bAchatsCaisse,
            this.bAchatsDebit,
            this.bAchatsNom,
            this.bAchatsPrenom,
            this.browseColumnHeader1});
            this.browseAchats.From_collapse_limit = 30;
            this.browseAchats.Join_collapse_limit = 30;
            this.browseAchats.LigneTotal = true;
            this.browseAchats.LinkedTabForms = null;
            this.browseAchats.Location = new Point(3, 28);
            this.browseAchats.Metro = false;
            this.browseAchats.Name = "browseAchats";
            this.browseAchats.Rights = IOLicence.CSTRights.Client_ReadAchats;
            this.browseAchats.SelectNiveauTree = 0;
            this.browseAchats.Size = new Size(354, 197);
            this.browseAchats.SqlAddColSelect = "mem.no_membre, mem.nom, mem.prenom, a.no_detvte, mod.no_critmod";
            this.browseAchats.SqlAddTable = resources.GetString("browseAchats.SqlAddTable");
            this.browseAchats.SqlAddWhereAvancer = "";
            this.browseAchats.SqlChampDeReference = "a.no_achats";
            this.browseAchats.SqlHavingFiltre = "";
            this.browseAchats.SQLLien = "";
            this.browseAchats.SupportLocalization = false;
            this.browseAchats.TabIndex = 1;
            this.browseAchats.TailleHeader = 20;
            this.browseAchats.Tailleligne = 18;
            this.browseAchats.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browseAchats, "");
            this.browseAchats.TreeColumn = null;
            this.browseAchats.TypeFormSaisie = "Clients.ModifAchat, Clients";
            this.browseAchats.EventCreation += new EventData(this.browseAchats_EventCreation);
            this.browseAchats.EventModification += new EventData(this.browseAchats_EventCreation);
            // 
            // colonnes de browseAchats
            // 
            this.bAchatsDate.ChampSQL = "a.date_vte";
            this.bAchatsDate.FormatChamp = ColumnCasing.Date;
            InitialiserColonne(this.bAchatsDate, this.browseAchats, "Date de vente", 100);
            this.bAchatsQte.AutoTotal = true;
            this.bAchatsQte.ChampSQL = "a.qt_vte";
            this.bAchatsQte.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.bAchatsQte, this.browseAchats, "Quantité", 65);
            this.bAchatsPvu.ChampSQL = "a.pv";
            this.bAchatsPvu.FormatChamp = ColumnCasing.Monetaire;
            InitialiserColonne(this.bAchatsPvu, this.browseAchats, "P.V.U.", 50);
            this.bAchatsPvt.AutoTotal = true;
            this.bAchatsPvt.ChampSQL = "a.pvt";
            this.bAchatsPvt.FormatChamp = ColumnCasing.Monetaire;
            InitialiserColonne(this.bAchatsPvt, this.browseAchats, "P.V.T.", 50);
            this.bAchatsRFS.ChampSQL = "sf.libelle";
            InitialiserColonne(this.bAchatsRFS, this.browseAchats, "Sous-famille", 75);
            this.bAchatsVendeur.ChampSQL = "v.code_vendeur, v.prenom";
            InitialiserColonne(this.bAchatsVendeur, this.browseAchats, "Vendeur", 75);
            this.bAchatsMagasin.ChampSQL = "m.nom";
            InitialiserColonne(this.bAchatsMagasin, this.browseAchats, "Magasin", 75);
            this.bAchatsTaille.ChampSQL = "a.libtaille";
            this.bAchatsTaille.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.bAchatsTaille, this.browseAchats, "Libellé taille", 75);
            this.bAchatsCodeModele.ChampSQL = "mod.code_modele";
            this.bAchatsCodeModele.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.bAchatsCodeModele, this.browseAchats, "Modèle", 70);
            this.bAchatsN1.ChampSQL = "mod.niveau1";
            InitialiserColonne(this.bAchatsN1, this.browseAchats, "Matière", 70);
            this.bAchatsN2.ChampSQL = "mod.niveau2";
            InitialiserColonne(this.bAchatsN2, this.browseAchats, "Couleur", 70);
            this.bAchatsN3.ChampSQL = "mod.niveau3";
            InitialiserColonne(this.bAchatsN3, this.browseAchats, "Divers", 70);
            this.bAchatsN4.ChampSQL = "mod.niveau4";
            InitialiserColonne(this.bAchatsN4, this.browseAchats, "Divers bis", 70);
            this.bAchatsLibMod.ChampSQL = "mod.libmod";
            InitialiserColonne(this.bAchatsLibMod, this.browseAchats, "Libellé modèle", 85);
            this.bAchatsLibCrit.ChampSQL = "mod.libcrit";
            InitialiserColonne(this.bAchatsLibCrit, this.browseAchats, "Libellé critère", 85);
            this.bAchatsMarque.ChampSQL = "mar.nom";
            InitialiserColonne(this.bAchatsMarque, this.browseAchats, "Fournisseur", 75);
            this.bAchatsCaisse.ChampSQL = "a.caisse";
            this.bAchatsCaisse.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.bAchatsCaisse, this.browseAchats, "Caisse", 70);
            this.bAchatsDebit.ChampSQL = "COALESCE(a.n_debit, 0)";
            this.bAchatsDebit.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.bAchatsDebit, this.browseAchats, "N° du débit", 85);
            this.bAchatsNom.ChampSQL = "mem.nom";
            this.bAchatsNom.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.bAchatsNom, this.browseAchats, "Nom", 75);
            this.bAchatsPrenom.ChampSQL = "mem.prenom";
            this.bAchatsPrenom.FormatChamp = ColumnCasing.Style;
            InitialiserColonne(this.bAchatsPrenom, this.browseAchats, "Prénom", 75);
            this.browseColumnHeader1.ChampSQL = "MIN(c.code)";
            this.browseColumnHeader1.FormatChamp = ColumnCasing.Normal;
            InitialiserColonne(this.browseColumnHeader1, this.browseAchats, "Code", 90);
            // 
            // vButtonCreaC
            // 
            this.vButtonCreaC.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vButtonCreaC.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
            this.vButtonCreaC.IconSize = 32;
            this.vButtonCreaC.Image = null;
            this.vButtonCreaC.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonCreaC.ImageFromIconPack = "Creer";
            this.vButtonCreaC.Location = new Point(0, 231);
            this.vButtonCreaC.MultiLineLabel = true;
            this.vButtonCreaC.Name = "vButtonCreaC";
            this.vButtonCreaC.Size = new Size(75, 23);
            this.vButtonCreaC.TabIndex = 4;
            this.vButtonCreaC.Text = "&Créer";
            this.vToolTip.SetToolTip(this.vButtonCreaC, "Crée un nouvel enregistrement");
            this.vButtonCreaC.UseVisualStyleBackColor = true;
            // 
            // vButtonModC
            // 
            this.vButtonModC.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vButtonModC.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
            this.vButtonModC.IconSize = 32;
            this.vButtonModC.Image = null;
            this.vButtonModC.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonModC.ImageFromIconPack = "Modifier";
            this.vButtonModC.Location = new Point(81, 231);
            this.vButtonModC.MultiLineLabel = true;
            this.vButtonModC.Name = "vButtonModC";
            this.vButtonModC.Size = new Size(75, 23);
            this.vButtonModC.TabIndex = 5;
            this.vButtonModC.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vButtonModC, "Modifie l'enregistrement actuellement sélectionné");
            this.vButtonModC.UseVisualStyleBackColor = true;
            // 
            // vButtonDelC
            // 
            this.vButtonDelC.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vButtonDelC.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.vButtonDelC.IconSize = 32;
            this.vButtonDelC.Image = null;
            this.vButtonDelC.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonDelC.ImageFromIconPack = "Supprimer";
            this.vButtonDelC.Location = new Point(162, 231);
            this.vButtonDelC.MultiLineLabel = true;
            this.vButtonDelC.Name = "vButtonDelC";
            this.vButtonDelC.Size = new Size(83, 23);
            this.vButtonDelC.TabIndex = 6;
            this.vButtonDelC.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonDelC, "Supprime l'enregistrement actuellement sélectionné");
            this.vButtonDelC.UseVisualStyleBackColor = true;
            // 
            // vButtonDebit
            // 
            this.vButtonDebit.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.vButtonDebit.Enabled = false;
            this.vButtonDebit.IconSize = 32;
            this.vButtonDebit.ImageFromIconPack = null;
            this.vButtonDebit.Location = new Point(251, 231);
            this.vButtonDebit.MultiLineLabel = true;
            this.vButtonDebit.Name = "vButtonDebit";
            this.vButtonDebit.Size = new Size(85, 23);
            this.vButtonDebit.TabIndex = 7;
            this.vButtonDebit.Text = "Relier un débit";
            this.vToolTip.SetToolTip(this.vButtonDebit, "");
            this.vButtonDebit.UseVisualStyleBackColor = true;
            this.vButtonDebit.Visible = false;
            this.vButtonDebit.Click += new EventHandler(this.vButtonDebit_Click);
            // 
            // vButtonDelA
            // 
            this.vButtonDelA.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vButtonDelA.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.vButtonDelA.IconSize = 32;
            this.vButtonDelA.Image = null;
            this.vButtonDelA.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonDelA.ImageFromIconPack = "Supprimer";
            this.vButtonDelA.Location = new Point(165, 231);
            this.vButtonDelA.MultiLineLabel = true;
            this.vButtonDelA.Name = "vButtonDelA";
            this.vButtonDelA.Size = new Size(83, 23);
            this.vButtonDelA.TabIndex = 5;
            this.vButtonDelA.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vButtonDelA, "Supprime l'enregistrement actuellement sélectionné");
            this.vButtonDelA.UseVisualStyleBackColor = true;
            // 
            // vButtonModA
            // 
            this.vButtonModA.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vButtonModA.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
            this.vButtonModA.IconSize = 32;
            this.vButtonModA.Image = null;
            this.vButtonModA.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonModA.ImageFromIconPack = "Modifier";
            this.vButtonModA.Location = new Point(84, 231);
            this.vButtonModA.MultiLineLabel = true;
            this.vButtonModA.Name = "vButtonModA";
            this.vButtonModA.Size = new Size(75, 23);
            this.vButtonModA.TabIndex = 4;
            this.vButtonModA.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vButtonModA, "Modifie l'enregistrement actuellement sélectionné");
            this.vButtonModA.UseVisualStyleBackColor = true;
            // 
            // vButtonCreaA
            // 
            this.vButtonCreaA.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.vButtonCreaA.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
            this.vButtonCreaA.IconSize = 32;
            this.vButtonCreaA.Image = null;
            this.vButtonCreaA.ImageAlign = ContentAlignment.MiddleLeft;
            this.vButtonCreaA.ImageFromIconPack = "Creer";
            this.vButtonCreaA.Location = new Point(3, 231);
            this.vButtonCreaA.MultiLineLabel = true;
            this.vButtonCreaA.Name = "vButtonCreaA";
            this.vButtonCreaA.Size = new Size(75, 23);
            this.vButtonCreaA.TabIndex = 3;
            this.vButtonCreaA.Text = "&Créer";
            this.vToolTip.SetToolTip(this.vButtonCreaA, "Crée un nouvel enregistrement");
            this.vButtonCreaA.UseVisualStyleBackColor = true;
            // 
            // vSplitContainerAchatcompte
            // 
            this.vSplitContainerAchatcompte.BackColor = SystemColors.Control;
            this.vSplitContainerAchatcompte.Dock = DockStyle.Fill;
            this.vSplitContainerAchatcompte.Location = new Point(0, 0);
            this.vSplitContainerAchatcompte.Name = "vSplitContainerAchatcompte";
            // 
            // vSplitContainerAchatcompte.Panel1
            // 
            this.vSplitContainerAchatcompte.Panel1.BackColor = SystemColors.Control;
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.vPanelFiltres);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.vLabel1);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.vSeparator1);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.vButtonDebit);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.vButtonCreaC);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.vButtonModC);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.vButtonDelC);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.browseComptes);
            this.vSplitContainerAchatcompte.Panel1.Controls.Add(this.browseComptesDist);
            this.vToolTip.SetToolTip(this.vSplitContainerAchatcompte.Panel1, "");
            // 
            // vSplitContainerAchatcompte.Panel2
            // 
            this.vSplitContainerAchatcompte.Panel2.BackColor = SystemColors.Control;
            this.vSplitContainerAchatcompte.Panel2.Controls.Add(this.vSeparator2);
            this.vSplitContainerAchatcompte.Panel2.Controls.Add(this.vLabel2);
            this.vSplitContainerAchatcompte.Panel2.Controls.Add(this.browseAchatsDist);
            this.vSplitContainerAchatcompte.Panel2.Controls.Add(this.browseAchats);
            this.vSplitContainerAchatcompte.Panel2.Controls.Add(this.vButtonDelA);
            this.vSplitContainerAchatcompte.Panel2.Controls.Add(this.vButtonModA);
            this.vSplitContainerAchatcompte.Panel2.Controls.Add(this.vButtonCreaA);
            this.vToolTip.SetToolTip(this.vSplitContainerAchatcompte.Panel2, "");
            this.vSplitContainerAchatcompte.Size = new Size(700, 254);
            this.vSplitContainerAchatcompte.SplitterDistance = 339;
            this.vSplitContainerAchatcompte.TabIndex = 0;
            this.vSplitContainerAchatcompte.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainerAchatcompte, "");
            // 
            // vPanelFiltres
            // 
            this.vPanelFiltres.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vPanelFiltres.BackColor = SystemColors.Control;
            this.vPanelFiltres.Location = new Point(0, 201);
            this.vPanelFiltres.Name = "vPanelFiltres";
            this.vPanelFiltres.Size = new Size(336, 24);
            this.vPanelFiltres.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vPanelFiltres, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = SystemColors.Control;
            this.vLabel1.ForeColor = SystemColors.WindowText;
            this.vLabel1.Location = new Point(3, 7);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new Size(97, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Listes des comptes";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vSeparator1.BackColor = SystemColors.Control;
            this.vSeparator1.ColorEnd = SystemColors.Control;
            this.vSeparator1.ColorStart = SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new Point(0, 23);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new Size(333, 4);
            this.vSeparator1.TabIndex = 2;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vSeparator2.BackColor = SystemColors.Control;
            this.vSeparator2.ColorEnd = SystemColors.Control;
            this.vSeparator2.ColorStart = SystemColors.Control;
            this.vSeparator2.InverseColor = true;
            this.vSeparator2.Location = new Point(3, 23);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new Size(354, 4);
            this.vSeparator2.TabIndex = 2;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = SystemColors.Control;
            this.vLabel2.ForeColor = SystemColors.WindowText;
            this.vLabel2.Location = new Point(3, 7);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new Size(84, 13);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "Liste des achats";
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // browseComptesDist
            // 
            this.browseComptesDist.ActiveLecture = false;
            this.browseComptesDist.AllowDrop = true;
            this.browseComptesDist.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            InitialiserCouleurs(this.browseComptesDist);
            this.browseComptesDist.BCreer = null;
            this.browseComptesDist.BModifier = null;
            this.browseComptesDist.BSelect = null;
            this.browseComptesDist.BSupprimer = null;
            this.browseComptesDist.Columns.AddRange(new BColumnHeader[] {
            this.browseColumnHeaderCompteDist1,
            this.browseColumnHeaderCompteDist5,
            this.browseColumnHeaderCompteDist9,
            this.bCompteDistRg,
            this.browseColumnHeaderCompteDist2,
            this.browseColumnHeaderCompteDist8,
            this.browseColumnHeaderCompteDist7,
            this.browseColumnHeaderCompteDist3,
            this.browseColumnHeaderCompteDist4,
            this.browseColumnHeaderCompteDist10,
            this.browseColumnHeaderCompteDist11});
            this.browseComptesDist.LigneTotal = true;
            this.browseComptesDist.Location = new Point(0, 28);
            this.browseComptesDist.Metro = false;
            this.browseComptesDist.Name = "browseComptesDist";
            this.browseComptesDist.Rights = IOLicence.CSTRights.Client_ReadCompte;
            this.browseComptesDist.SelectNiveauTree = 0;
            this.browseComptesDist.Size = new Size(336, 167);
            this.browseComptesDist.TabIndex = 1;
            this.browseComptesDist.TailleHeader = 20;
            this.browseComptesDist.Tailleligne = 18;
            this.browseComptesDist.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browseComptesDist, "");
            this.browseComptesDist.TreeColumn = null;
            this.browseComptesDist.TypeFormSaisie = "Clients.ModifCompte, Clients";
            this.browseComptesDist.UneLigneSur_2 = true;
            this.browseComptesDist.EventCreation += new EventData(this.browseComptes_EventCreation);
            // 
            // colonnes de browseComptesDist
            // 
            this.browseColumnHeaderCompteDist1.FormatChamp = ColumnCasing.Date;
            InitialiserColonne(this.browseColumnHeaderCompteDist1, this.browseComptesDist, "Date de vente", 100);
            this.browseColumnHeaderCompteDist5.FormatChamp = ColumnCasing.Upper;
            this.browseColumnHeaderCompteDist5.InfoToolTip = "Indique le code du type de règlement";
            InitialiserColonne(this.browseColumnHeaderCompteDist5, this.browseComptesDist, "Code réglement", 48);
            InitialiserColonne(this.browseColumnHeaderCompteDist9, this.browseComptesDist, "Type de règlement", 65);
            this.bCompteDistRg.AutoTotal = true;
            this.bCompteDistRg.FormatChamp = ColumnCasing.Monetaire;
            InitialiserColonne(this.bCompteDistRg, this.browseComptesDist, "Montant", 65);
            InitialiserColonne(this.browseColumnHeaderCompteDist2, this.browseComptesDist, "Magasin", 75);
            InitialiserColonne(this.browseColumnHeaderCompteDist8, this.browseComptesDist, "Code EAN de retour/émission du bon", 70);
            this.browseColumnHeaderCompteDist7.FormatChamp = ColumnCasing.Date;
            InitialiserColonne(this.browseColumnHeaderCompteDist7, this.browseComptesDist, "Date remise en banque chèque différé", 75);
            InitialiserColonne(this.browseColumnHeaderCompteDist3, this.browseComptesDist, "Caisse", 70);
            this.browseColumnHeaderCompteDist4.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.browseColumnHeaderCompteDist4, this.browseComptesDist, "N° du débit", 85);
            this.browseColumnHeaderCompteDist10.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.browseColumnHeaderCompteDist10, this.browseComptesDist, "Nom", 75);
            this.browseColumnHeaderCompteDist11.FormatChamp = ColumnCasing.Style;
            InitialiserColonne(this.browseColumnHeaderCompteDist11, this.browseComptesDist, "Prénom", 75);
            // 
            // browseAchatsDist
            // 
            this.browseAchatsDist.ActiveLecture = false;
            this.browseAchatsDist.AllowDrop = true;
            this.browseAchatsDist.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            InitialiserCouleurs(this.browseAchatsDist);
            this.browseAchatsDist.BCreer = null;
            this.browseAchatsDist.BModifier = null;
            this.browseAchatsDist.BSelect = null;
            this.browseAchatsDist.BSupprimer = null;
            this.browseAchatsDist.Columns.AddRange(new BColumnHeader[] {
            this.bAchatsDistDate,
            this.bAchatsDistQte,
            this.bAchatsDistPvu,
            this.bAchatsDistPvt,
            this.bAchatsDistVendeur,
            this.bAchatsDistRFS,
            this.bAchatsDistMagasin,
            this.bAchatsDistTaille,
            this.bAchatsDistCodeModele,
            this.bAchatsDistN1,
            this.bAchatsDistN2,
            this.bAchatsDistN3,
            this.bAchatsDistN4,
            this.bAchatsDistLibMod,
            this.bAchatsDistLibCrit,
            this.bAchatsDistMarque,
            this.bAchatsDistCaisse,
            this.bAchatsDistDebit,
            this.bAchatsDistNom,
            this.bAchatsDistPrenom,
            this.bAchatsDistbrowseColumnHeader1});
            this.browseAchatsDist.LigneTotal = true;
            this.browseAchatsDist.Location = new Point(3, 28);
            this.browseAchatsDist.Metro = false;
            this.browseAchatsDist.Name = "browseAchatsDist";
            this.browseAchatsDist.Rights = IOLicence.CSTRights.Client_ReadAchats;
            this.browseAchatsDist.SelectNiveauTree = 0;
            this.browseAchatsDist.Size = new Size(354, 197);
            this.browseAchatsDist.TabIndex = 1;
            this.browseAchatsDist.TailleHeader = 20;
            this.browseAchatsDist.Tailleligne = 18;
            this.browseAchatsDist.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browseAchatsDist, "");
            this.browseAchatsDist.TreeColumn = null;
            this.browseAchatsDist.TypeFormSaisie = "Clients.ModifAchat, Clients";
            this.browseAchatsDist.UneLigneSur_2 = true;
            this.browseAchatsDist.EventCreation += new EventData(this.browseAchats_EventCreation);
            // 
            // colonnes de browseAchatsDist
            // 
            this.bAchatsDistDate.FormatChamp = ColumnCasing.Date;
            InitialiserColonne(this.bAchatsDistDate, this.browseAchatsDist, "Date de vente", 100);
            this.bAchatsDistQte.AutoTotal = true;
            this.bAchatsDistQte.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.bAchatsDistQte, this.browseAchatsDist, "Quantité", 65);
            InitialiserColonne(this.bAchatsDistPvu, this.browseAchatsDist, "P.V.U.", 50);
            this.bAchatsDistPvt.AutoTotal = true;
            InitialiserColonne(this.bAchatsDistPvt, this.browseAchatsDist, "P.V.T.", 50);
            InitialiserColonne(this.bAchatsDistVendeur, this.browseAchatsDist, "Vendeurs", 75);
            InitialiserColonne(this.bAchatsDistRFS, this.browseAchatsDist, "Sous-famille", 75);
            InitialiserColonne(this.bAchatsDistMagasin, this.browseAchatsDist, "Magasin", 75);
            this.bAchatsDistTaille.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.bAchatsDistTaille, this.browseAchatsDist, "Libellé taille", 75);
            this.bAchatsDistCodeModele.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.bAchatsDistCodeModele, this.browseAchatsDist, "Modèle", 70);
            InitialiserColonne(this.bAchatsDistN1, this.browseAchatsDist, "Matière", 70);
            InitialiserColonne(this.bAchatsDistN2, this.browseAchatsDist, "Couleur", 70);
            InitialiserColonne(this.bAchatsDistN3, this.browseAchatsDist, "Divers", 70);
            InitialiserColonne(this.bAchatsDistN4, this.browseAchatsDist, "Divers bis", 70);
            InitialiserColonne(this.bAchatsDistLibMod, this.browseAchatsDist, "Libellé modèle", 85);
            InitialiserColonne(this.bAchatsDistLibCrit, this.browseAchatsDist, "Libellé critère", 85);
            InitialiserColonne(this.bAchatsDistMarque, this.browseAchatsDist, "Fournisseur", 75);
            InitialiserColonne(this.bAchatsDistCaisse, this.browseAchatsDist, "Caisse", 70);
            this.bAchatsDistDebit.FormatChamp = ColumnCasing.Entier;
            InitialiserColonne(this.bAchatsDistDebit, this.browseAchatsDist, "N° du débit", 85);
            this.bAchatsDistNom.FormatChamp = ColumnCasing.Upper;
            InitialiserColonne(this.bAchatsDistNom, this.browseAchatsDist, "Nom", 75);
            this.bAchatsDistPrenom.FormatChamp = ColumnCasing.Style;
            InitialiserColonne(this.bAchatsDistPrenom, this.browseAchatsDist, "Prénom", 75);
            this.bAchatsDistbrowseColumnHeader1.FormatChamp = ColumnCasing.Normal;
            InitialiserColonne(this.bAchatsDistbrowseColumnHeader1, this.browseAchatsDist, "Code", 90);
            // 
            // ListeComptesAchats
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.vSplitContainerAchatcompte);
            this.Name = "ListeComptesAchats";
            this.NomDeSauveGarde = "ListedesComptesAchatDansLaFenetreClient";
            this.Size = new Size(700, 254);
            this.Titre = "Comptes et achats";
            this.vToolTip.SetToolTip(this, "");
            this.vSplitContainerAchatcompte.Panel1.ResumeLayout(false);
            this.vSplitContainerAchatcompte.Panel1.PerformLayout();
            this.vSplitContainerAchatcompte.Panel2.ResumeLayout(false);
            this.vSplitContainerAchatcompte.Panel2.PerformLayout();
            this.vSplitContainerAchatcompte.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
