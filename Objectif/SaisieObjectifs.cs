/*
 * Provides a form for entering daily objectives for a single store or seller over one month. Each
 * day is shown next to its realised amount, the same figures for the previous year, running
 * cumulative columns and ratio columns. Subclasses supply the title, the labels, whether the
 * entity is a seller, the entity number and the store through virtual methods. Picking an entity
 * goes through ChangeEntite, which sets the currency symbol and opening days. Once the list is
 * built, the total row and ratios are filled, cell edits are written into _CurrentObjectifs, and
 * Sauvegarde persists them in a background Traitment that forwards instructions to the replicator.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;
using MelnoBex;
using MelnoBex.Templates;
using Listes;
using AvTextBox;
using AvControl;
using LienSGBDM;
using GraphStat;
using DesignProgress;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using RepGestionBase.Replication;
using RepClient;
using IOLicence;
using Browse;
using Parametre;
using InfosReaders;

namespace Objectif
{
    public partial class SaisieObjectifs : VForm
    {
        #region VariablePrivé

        private VButtonTemplate vFermer;
        private VButtonTemplate vOk;
        private VSeparator vSeparator1;
        private VSeparator vSeparator2;
        private VLabel vLabel1;
        private BColumnHeader bJour;
        private BColumnHeader bObjectif;
        private BColumnHeader bRealiser;
        private BColumnHeader bVariation;
        private BColumnHeader bJour2;
        private BColumnHeader bOjectifAnn_1;
        private BColumnHeader bRaliserAnn_1;
        private BColumnHeader bVariationAnn_1;
        private BColumnHeader bVariationAAnn_1;
        private BColumnHeader bColumnHeader1;
        private BColumnHeader bJourC;
        private BColumnHeader bObjectifC;
        private BColumnHeader bRealiserC;
        private BColumnHeader bVariationC;
        private BColumnHeader bJour2C;
        private BColumnHeader bOjectifAnn_1C;
        private BColumnHeader bRaliserAnn_1C;
        private BColumnHeader bVariationAnn_1C;
        private BColumnHeader bVariationAAnn_1C;
        private VButton vPlusMois;
        private VButton vMoinsMois;
        private VPanel vPanel1;
        private BStyle bSamedi;
        private BStyle bSeparateur;
        private AvComboBoxEnum vTrie;
        private VRetractGroup2 vRetractGroup21;
        private VGroupBox vGroupBoxNmoins1;
        private VLabel vLabel3;
        private VRadioButton vRObjectif;
        private VRadioButton vRCa;
        private AvSelectDays avSelectDays1;
        private VGroupBox vGroupBox1;
        private AvDate avDateObjCopieMag;
        private VLabel vLabel5;
        private VLabel vLabel4;
        private AvRechFile avRechFileObjCopie;
        private VRadioButton vRSelection;
        private VRadioButton vRAnnee_1;
        private VSplitContainer vSplitContainer1;
        private VTabControl vTabControl1;
        private VTabPage vTabReport;
        private VTabPage vTabSJour;
        private VGroupBox vGroupBox2;
        private VLabel vLabel6;
        private VButtonTemplate vApRepoter;
        private VButtonTemplate vApSJour;
        private LienSGBDM.UIs.FileSchema fileobjectif;
        private LienSGBDM.UIs.SchemaNumericUpDown vSaisieJObjectif;
        private VNumericUpDown vNmoins1;
        private VTabPage vTabMagasin;
        private VButtonTemplate vDupliquation;
        private AvMultiMag avMultiMag1;
        private VLabel vTagLabel;
        private VTabControl vTabControlObjectif;
        private VTabPage vTabObjectif;
        private VTabPage vTabGrapheMois;
        private VTabPage vTabGrapheAnnee;
        private VCheckBox vCheckCn;
        private VCheckBox vCheckC;
        private VCheckBox vCheckOn;
        private VCheckBox vCheckO;
        private VCheckBox vCheckRelatif;
        private VCheckBox vCheckMJ;

        #endregion

        #region Control

        protected AvMagasin avMagasin;
        protected AvVendeur avVendeur;
        protected Objectif.Object.NewListeObjectif listeObjectif1;
        protected AvDate avDate;
        private VTabPage vTabDispatchMags;
        private VNumericUpDown vVentilObjPerc;
        private VLabel vLabel14;
        private VLabel vLabel15;
        private VButtonTemplate vButtonVentilObj;
        private AvMultiVendeurs avMultiVendeurs1;
        private VLabel vLabel16;
        private GraphStat.Statistique statistiqueMois;
        private GraphStat.Statistique statistiqueAnnee;
        private VCheckBox vCheckTout;
        private VTabPage vTabVendeur;
        private VButtonTemplate vButtonDVendeur;
        private AvMultiVendeurs avMultiVd1;

        #endregion

        /// <summary>
        /// Objectives of the displayed year, keyed by entity number and date; cell edits modify
        /// this set, and its HasBeenModified flag drives ContainHasBeenModified.
        /// </summary>
        protected ManageObjectifs _CurrentObjectifs = null;
        /// <summary>
        /// Objectives and realised figures of the year before, read for the N-1 total columns; no
        /// shown code modifies them.
        /// </summary>
        protected ManageObjectifs _AN1Objectifs = null;
        /// <summary>
        /// Number of the current store or seller as returned by Choix(); while it is null or empty
        /// the total row is left empty after the list is built.
        /// </summary>
        protected string _NoEntite = "";
        /// <summary>
        /// Opening-day pattern of the current store; ChangeEntite replaces it, falling back to
        /// Monday–Sunday when no store is available.
        /// </summary>
        private TemplateObjet.API.FormatDate.JourBase _JoursOuverture = TemplateObjet.API.FormatDate.JourBase.Ouvert_Du_Lundi_Au_Samedi;
        protected string _SymboleMonetaire = "";
        /// <summary>
        /// Running totals reset before each list build; only the current-year objective accumulator
        /// is recomputed by ValideChampSaisie when a cell is edited.
        /// </summary>
        private decimal _TotalCumulObjToDoA = 0;
        private decimal _TotalCumulObjToDoA1 = 0;
        private decimal _TotalCumulObjDoneA = 0;
        private decimal _TotalCumulObjDoneA1 = 0;
        private bool _Action = false;
        /// <summary>
        /// Four column orderings, one per quick-sort choice, indexed by the integer value of the
        /// TrieRapide item selected in vTrie; each list holds the same 18 headers in a different
        /// order.
        /// </summary>
        private List<BColumnHeader>[] _Buffer = new List<BColumnHeader>[4];
        private System.ComponentModel.IContainer components = null;

        #region Constructeur

        public SaisieObjectifs()
        {
            InitializeComponent();

            // Ordering 0: current daily columns, N-1 daily columns with the ratio column, then the
            // same sequence for the cumulative columns.
            _Buffer[0] = new List<BColumnHeader>();
            _Buffer[0].Add(bJour); 
            _Buffer[0].Add(bObjectif);
            _Buffer[0].Add(bRealiser);
            _Buffer[0].Add(bVariation);
            _Buffer[0].Add(bJour2); 
            _Buffer[0].Add(bOjectifAnn_1);
            _Buffer[0].Add(bRaliserAnn_1);
            _Buffer[0].Add(bVariationAnn_1);
            _Buffer[0].Add(bVariationAAnn_1);
            _Buffer[0].Add(bJourC); 
            _Buffer[0].Add(bObjectifC);
            _Buffer[0].Add(bRealiserC);
            _Buffer[0].Add(bVariationC);
            _Buffer[0].Add(bJour2C); 
            _Buffer[0].Add(bOjectifAnn_1C);
            _Buffer[0].Add(bRaliserAnn_1C);
            _Buffer[0].Add(bVariationAnn_1C);
            _Buffer[0].Add(bVariationAAnn_1C);

            // Ordering 1: current daily, current cumulative, N-1 daily, N-1 cumulative, and last
            // the two year-over-year ratio columns.
            _Buffer[1] = new List<BColumnHeader>();
            _Buffer[1].Add(bJour);
            _Buffer[1].Add(bObjectif);
            _Buffer[1].Add(bRealiser);
            _Buffer[1].Add(bVariation);
            _Buffer[1].Add(bJourC);
            _Buffer[1].Add(bObjectifC);
            _Buffer[1].Add(bRealiserC);
            _Buffer[1].Add(bVariationC);
            _Buffer[1].Add(bJour2);
            _Buffer[1].Add(bOjectifAnn_1);
            _Buffer[1].Add(bRaliserAnn_1);
            _Buffer[1].Add(bVariationAnn_1);
            _Buffer[1].Add(bJour2C);
            _Buffer[1].Add(bOjectifAnn_1C);
            _Buffer[1].Add(bRaliserAnn_1C);
            _Buffer[1].Add(bVariationAnn_1C);
            _Buffer[1].Add(bVariationAAnn_1);
            _Buffer[1].Add(bVariationAAnn_1C);

            // Ordering 2 is ordering 0 with the cumulative block placed before the daily block.
            _Buffer[2] = new List<BColumnHeader>();
            _Buffer[2].Add(bJourC);
            _Buffer[2].Add(bObjectifC);
            _Buffer[2].Add(bRealiserC);
            _Buffer[2].Add(bVariationC);
            _Buffer[2].Add(bJour2C);
            _Buffer[2].Add(bOjectifAnn_1C);
            _Buffer[2].Add(bRaliserAnn_1C);
            _Buffer[2].Add(bVariationAnn_1C);
            _Buffer[2].Add(bVariationAAnn_1C);
            _Buffer[2].Add(bJour);
            _Buffer[2].Add(bObjectif);
            _Buffer[2].Add(bRealiser);
            _Buffer[2].Add(bVariation);
            _Buffer[2].Add(bJour2);
            _Buffer[2].Add(bOjectifAnn_1);
            _Buffer[2].Add(bRaliserAnn_1);
            _Buffer[2].Add(bVariationAnn_1);
            _Buffer[2].Add(bVariationAAnn_1);

            // Ordering 3 alternates cumulative and daily per year (current, then N-1) and ends
            // with the cumulative ratio column before the daily one.
            _Buffer[3] = new List<BColumnHeader>();
            _Buffer[3].Add(bJourC);
            _Buffer[3].Add(bObjectifC);
            _Buffer[3].Add(bRealiserC);
            _Buffer[3].Add(bVariationC);
            _Buffer[3].Add(bJour);
            _Buffer[3].Add(bObjectif);
            _Buffer[3].Add(bRealiser);
            _Buffer[3].Add(bVariation);
            _Buffer[3].Add(bJour2C);
            _Buffer[3].Add(bOjectifAnn_1C);
            _Buffer[3].Add(bRaliserAnn_1C);
            _Buffer[3].Add(bVariationAnn_1C);
            _Buffer[3].Add(bJour2);
            _Buffer[3].Add(bOjectifAnn_1);
            _Buffer[3].Add(bRaliserAnn_1);
            _Buffer[3].Add(bVariationAnn_1);
            _Buffer[3].Add(bVariationAAnn_1C);
            _Buffer[3].Add(bVariationAAnn_1);

            // Each row of the list is filled by FillData, called with that row's date.
            listeObjectif1.AppelLigneParLigne += new Listes.BrowseMem<DateTime>.TAppelLigneParLigne(FillData);
            // All four day columns render through _Transform, which shows the weekday text
            // followed by the day of the month.
            bJour.procStyle = new DalvaFen.ProcedureFormatage.PTransform(_Transform);
            bJour2.procStyle = new DalvaFen.ProcedureFormatage.PTransform(_Transform);
            bJourC.procStyle = new DalvaFen.ProcedureFormatage.PTransform(_Transform);
            bJour2C.procStyle = new DalvaFen.ProcedureFormatage.PTransform(_Transform);
            vTrie.Enumeration = "Objectif.TrieRapide";
            vRetractGroup21.IsCollapsed = true;
            listeObjectif1.ControlSaisies.Add(new AvTextBox.AvRControlMonetaire());

            // Without the objective-write right, the action tabs are disabled and the objective
            // column cannot be edited, so the form becomes read-only for objectives.
            if (!SGBDM.Replicateur.CurrentRights[CSTRights.Ventes_WriteObjectif])
            {
                this.vTabControl1.Enabled = false;
                bObjectif.ColonneEdit = false;
            }
            // Only the eight money columns (objective and realised, daily and cumulative, both
            // years) are forced to the price format; the variation columns keep their own format.
            AutoFormat.ForceFormat(this.bObjectif, FormatHeaderType.Prix, "");
            AutoFormat.ForceFormat(this.bOjectifAnn_1, FormatHeaderType.Prix, "");
            AutoFormat.ForceFormat(this.bRaliserAnn_1, FormatHeaderType.Prix, "");
            AutoFormat.ForceFormat(this.bRealiser, FormatHeaderType.Prix, "");
            AutoFormat.ForceFormat(this.bObjectifC, FormatHeaderType.Prix, "");
            AutoFormat.ForceFormat(this.bOjectifAnn_1C, FormatHeaderType.Prix, "");
            AutoFormat.ForceFormat(this.bRaliserAnn_1C, FormatHeaderType.Prix, "");
            AutoFormat.ForceFormat(this.bRealiserC, FormatHeaderType.Prix, "");
            // Titre, TagLabel, TagLabel5 and IsVendeur are virtual calls made from the base
            // constructor, so an override runs before the derived constructor body and must not
            // depend on fields that body sets.
            this.Text = Titre();
            this.vTagLabel.Text = TagLabel();
            this.vLabel5.Text = TagLabel5();
            // Seller objectives show the seller picker and drop the store tab; store objectives
            // drop the dispatch and seller tabs. The copy search then points at the matching
            // table.
            if (IsVendeur())
            {
                this.avMagasin.Visible = false;
                this.avVendeur.Visible = true;
                this.vTabControl1.TabPages.Remove(this.vTabMagasin);
                this.avRechFileObjCopie.TableToUse = AvTextBox.AvRechFile.table.Vendeur;
            }
            else
            {
                this.avMagasin.Visible = true;
                this.avVendeur.Visible = false;
                this.vTabControl1.TabPages.Remove(this.vTabDispatchMags);
                this.vTabControl1.TabPages.Remove(this.vTabVendeur);
                this.avRechFileObjCopie.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            }
        }

        #endregion

        #region Méthode virtuelles

        /// <summary>
        /// Retourne le Titre de la page
        /// </summary>
        protected virtual string Titre()
        {
            return "";
        }

        /// <summary>
        /// Retourne le libéllé du Tag spécifique à chaque type d'objectif
        /// </summary>
        protected virtual string TagLabel()
        {
            return "";
        }

        /// <summary>
        /// Etiquette des étiquettes avant un choix (magasin).
        /// </summary>
        protected virtual string TagLabel5()
        {
            return "";
        }

        /// <summary>
        /// Retourne Vrai si notre type d'objectif est vendeur
        /// </summary>
        protected virtual bool IsVendeur()
        {
            return false;
        }

        /// <summary>
        /// Retourne le No de Magasin ou le No de Vendeur
        /// </summary>
        protected virtual string Choix()
        {
            // Default returns an empty entity number, which makes the after-build handler skip
            // filling totals.
            return "";
        }

        /// <summary>
        /// Retourne le Magasin sélectionné dans le AvTextBox
        /// </summary>
        protected virtual InfosMagasin GetCurrentMagasin()
        {
            // A null store makes ChangeEntite clear the currency symbol and assume opening every
            // day of the week.
            return null;
        }

        #endregion

        #region Chargement objectifs

        #endregion

        #region Sauvegarde objectifs

        /// <summary>
        /// Sauvegarde les Objectifs
        /// </summary>
        public void Sauvegarde(bool closeAfterSave)
        {
            // Any cell edit in progress is ended on the UI thread before the save work starts.
            Traitment tr = new Traitment(LoadPack.Translate("Sauvegarde des objectifs..."));
            listeObjectif1.AnnuleSaisie();
            // Runs inside the Traitment: the current objectives produce a set of instructions, and
            // only a non-empty set is sent to the replicator. Any answer other than OK is raised
            // as a RepException.
            tr.TraitmentProc += (sender, Stats) => 
                               {
                                   Instructions instruct = _CurrentObjectifs.Sauvegarde(sender, SGBDM.ListeConnexions);
                                   if(instruct.Count>0)
                                   {
                                       RepMessage answ = SGBDM.SendToReplicateur(sender, instruct);
                                       if (answ.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                           throw new RepException(answ);
                                   }                                    
                               };
            // On completion the form closes with DialogResult.OK only when closeAfterSave was
            // requested and the form is not already being disposed.
            tr.TraitmentComplete += (Traitment sender, Exception e, ref bool handled) =>
                                    {                                       
                                        if (!Disposing && closeAfterSave)
                                        {
                                            this.DialogResult = DialogResult.OK;
                                            this.Close();
                                        }
                                    };
            tr.BeginExecute(this);
        }


        #endregion

        #region Gestion évènement du formulaire

        /// <summary>
        /// Switching entity first updates _NoEntite, the currency and opening days, and the browse
        /// name, then calls SaveObjectifs(false).
        /// </summary>
        private void avMagasin_DataChanged(object sender, EventArgs e)
        {
            ChangeEntite(Choix());
            SaveObjectifs(false);                       
        }

        void avDate_DataChanged(object sender, EventArgs e)
        {
            // A date change refreshes the browse name for the new period before
            // SaveObjectifs(false) is called.
            UpdateBrowseName();
            SaveObjectifs(false);
        }

        void vPlusMois_Click(object sender, EventArgs e)
        {
            // Moves the displayed period one month back; the date control's DataChanged handler
            // then refreshes the list.
            avDate.Date = avDate.Date.AddMonths(-1);
        }

        void vMoinsMois_Click(object sender, EventArgs e)
        {
            // Moves the displayed period one month forward.
            avDate.Date = avDate.Date.AddMonths(1);
        }

        private void vTrie_DataChanged(object sender, EventArgs e)
        {
            // A cleared selection leaves the current column order untouched.
            if (vTrie.SelectedItem == null)
                return;
            // BeginUpdate/EndUpdate sit in try/finally so the list is never left frozen if
            // reordering throws.
            listeObjectif1.BeginUpdate();
            try
            {
                int i=0;
                // Each header's PosIndex becomes its position in the chosen ordering, e.g. with
                // ordering 2 bJourC gets 0 and bJour gets 9.
                foreach (BColumnHeader ch in _Buffer[(int)(TrieRapide)vTrie.SelectedItem])
                    ch.PosIndex = i++;
                listeObjectif1.OrderList(null);
                listeObjectif1.RefreshColumns();
            }
            finally
            {
                listeObjectif1.EndUpdate();
            }                       
        }

        private void vRetractGroup21_Collapsed(object sender, EventArgs e)
        {
            // The fixed panel is released while the splitter moves, then Panel1 is fixed again so
            // later window resizes keep the collapsed height.
            vSplitContainer1.FixedPanel = FixedPanel.None;
            vSplitContainer1.SplitterDistance = vRetractGroup21.CollapseSize.Height;
            vSplitContainer1.FixedPanel = FixedPanel.Panel1; 
        }

        private void vRetractGroup21_Expanded(object sender, EventArgs e)
        {
            // Same sequence as the collapse handler, using the expanded height of the group.
            vSplitContainer1.FixedPanel = FixedPanel.None;
            vSplitContainer1.SplitterDistance = vRetractGroup21.ExpandSize.Height;
            vSplitContainer1.FixedPanel = FixedPanel.Panel1;
        }

        private void vFermer_Click(object sender, EventArgs e)
        {
            this.Close();            
        }

        #endregion

        #region Calcul Ligne

        /// <summary>
        /// Retourne la variation
        /// </summary>
        /// <param name="Variation">Si vrai affiche le pourcentage de variation négatif</param>
        private decimal VariationAn(decimal Objectif, decimal Realiser, bool Variation)
        {
            // Returns the achievement ratio, or that ratio minus one when the relative option is
            // set; a zero objective yields 0 rather than a division by zero. Example: objective
            // 200, realised 150 gives 0.75, or -0.25 in relative mode.
            if (!Variation)
            {
                if (Objectif == 0)
                    return 0;
                else
                    return Realiser / Objectif;
            }
            else
            {
                if (Objectif == 0)
                    return 0;
                else
                    return (Realiser / Objectif) - 1;
            }
        }

        /// <summary>
        /// Same computation as VariationAn, applied to the previous year's objective and realised
        /// values.
        /// </summary>
        private decimal VariationAnn_1(decimal ObjectifAnn_1, decimal RealiserAnn_1, bool Variation)
        {
            if (!Variation)
            {
                if (ObjectifAnn_1 == 0)
                    return 0;
                else
                    return RealiserAnn_1 / ObjectifAnn_1;
            }
            else
            {
                if (ObjectifAnn_1 == 0)
                    return 0;
                else
                    return (RealiserAnn_1 / ObjectifAnn_1) - 1;
            }
        }

        /// <summary>
        /// Recomputes the variation columns of one row from the objective and realised values held
        /// in that row. The current-year and N-1 ratios are computed first; the year-over-year
        /// column divides the N-1 ratio by the current ratio, e.g. 0.9 / 0.75 = 1.2, and is 0 when
        /// the current ratio is 0. The same steps are repeated for the cumulative columns.
        /// </summary>
        private void _CalculSurLaLigne(BListViewItem Ligne)
        {
            Ligne.data[bVariation.Index].donnee = VariationAn(Convert.ToDecimal(Ligne.data[bObjectif.Index].Donnees[0]),
                                                            Convert.ToDecimal(Ligne.data[bRealiser.Index].Donnees[0]),
                                                            vCheckRelatif.Checked);

            Ligne.data[bVariationAnn_1.Index].donnee = VariationAnn_1(Convert.ToDecimal(Ligne.data[bOjectifAnn_1.Index].Donnees[0]),
                                                                      Convert.ToDecimal(Ligne.data[bRaliserAnn_1.Index].Donnees[0]),
                                                                      vCheckRelatif.Checked);

            // Reads back the value just stored, so this test follows the relative mode chosen
            // above.
            if (Ligne.data[bVariation.Index].Decimal != 0)
            {
                Ligne.data[bVariationAAnn_1.Index].donnee = Ligne.data[bVariationAnn_1.Index].Decimal / Ligne.data[bVariation.Index].Decimal;
            }
            else
            {
                Ligne.data[bVariationAAnn_1.Index].donnee = 0;
            }

            Ligne.data[bVariationC.Index].donnee = VariationAn(Convert.ToDecimal(Ligne.data[bObjectifC.Index].Donnees[0]),
                                                            Convert.ToDecimal(Ligne.data[bRealiserC.Index].Donnees[0]),
                                                            vCheckRelatif.Checked);

            Ligne.data[bVariationAnn_1C.Index].donnee = VariationAnn_1(Convert.ToDecimal(Ligne.data[bOjectifAnn_1C.Index].Donnees[0]),
                                                                      Convert.ToDecimal(Ligne.data[bRaliserAnn_1C.Index].Donnees[0]),
                                                                      vCheckRelatif.Checked);
            if (Ligne.data[bVariationC.Index].Decimal != 0)
            {
                Ligne.data[bVariationAAnn_1C.Index].donnee = Ligne.data[bVariationAnn_1C.Index].Decimal / Ligne.data[bVariationC.Index].Decimal;
            }
            else
            {
                Ligne.data[bVariationAAnn_1C.Index].donnee = 0;
            }

            // The list is repainted after every recomputation, including when it is called for the
            // total row.
            listeObjectif1.Invalidate();
        }

        #endregion

        #region Gestion événèment de la liste

        private void listeObjectif1_ApresConstructionListe(object sender, Listes.EventBrowseArgs e)
        {
            // The total row is reinitialised before any early return, so it is blank when no
            // entity or objective set is loaded.
            listeObjectif1.InitTotal();
            if (_NoEntite == null || _NoEntite == "" || _CurrentObjectifs == null || _AN1Objectifs==null)
                return;
            // Total cells hold an array of the amount and the currency symbol, the same shape the
            // money columns use for their rows.
            listeObjectif1.donneeTotal.data[bObjectif.Index].donnee = new object[] { _CurrentObjectifs[_NoEntite].TotalObjectifsToDo, _SymboleMonetaire };
            listeObjectif1.donneeTotal.data[bRealiser.Index].donnee = new object[] { _CurrentObjectifs[_NoEntite].TotalObjectifsDone, _SymboleMonetaire };
            listeObjectif1.donneeTotal.data[bOjectifAnn_1.Index].donnee = new object[] { _AN1Objectifs[_NoEntite].TotalObjectifsToDo, _SymboleMonetaire };
            listeObjectif1.donneeTotal.data[bRaliserAnn_1.Index].donnee = new object[] { _AN1Objectifs[_NoEntite].TotalObjectifsDone, _SymboleMonetaire };
            // Day and variation cells of the total row get appearance 3; the variation values
            // themselves are recomputed below.
            listeObjectif1.donneeTotal.data[bJour.Index].Apparence = 3;
            listeObjectif1.donneeTotal.data[bJour2.Index].Apparence = 3;
            listeObjectif1.donneeTotal.data[bVariation.Index].Apparence = 3;
            listeObjectif1.donneeTotal.data[bVariationAnn_1.Index].Apparence = 3;

            // Cumulative total cells receive the same yearly totals as the daily columns.
            listeObjectif1.donneeTotal.data[bObjectifC.Index].donnee = new object[] { _CurrentObjectifs[_NoEntite].TotalObjectifsToDo, _SymboleMonetaire };
            listeObjectif1.donneeTotal.data[bRealiserC.Index].donnee = new object[] { _CurrentObjectifs[_NoEntite].TotalObjectifsDone, _SymboleMonetaire };
            listeObjectif1.donneeTotal.data[bOjectifAnn_1C.Index].donnee = new object[] { _AN1Objectifs[_NoEntite].TotalObjectifsToDo, _SymboleMonetaire };
            listeObjectif1.donneeTotal.data[bRaliserAnn_1C.Index].donnee = new object[] { _AN1Objectifs[_NoEntite].TotalObjectifsDone, _SymboleMonetaire };
            listeObjectif1.donneeTotal.data[bJourC.Index].Apparence = 3;
            listeObjectif1.donneeTotal.data[bJour2C.Index].Apparence = 3;
            listeObjectif1.donneeTotal.data[bVariationC.Index].Apparence = 3;
            listeObjectif1.donneeTotal.data[bVariationAnn_1C.Index].Apparence = 3;
            // Variations on the total row come from the totals just written, so they reflect the
            // whole month.
            _CalculSurLaLigne(listeObjectif1.donneeTotal);

            // Graphs are redrawn last, from the current date, the include-all check box and the
            // entity number.
            CalculGraph(this.avDate.Date, vCheckTout.Checked, Choix());   
        }

        private void listeObjectif1_EventAvantGesliste(object sender, EventArgs e)
        {
            // Cumulative accumulators restart at zero before each list generation so running
            // totals do not carry over from the previous build.
            _TotalCumulObjToDoA = 0;
            _TotalCumulObjToDoA1 = 0;
            _TotalCumulObjDoneA = 0;
            _TotalCumulObjDoneA1 = 0;       
            // When the store picker is checked, cell entry and the action panel are disabled;
            // otherwise both are enabled.
            if (avMagasin.Checked)
            {
                this.listeObjectif1.SaisieBox = false;
                this.vRetractGroup21.vPanelContainer.Enabled = false;
            }
            else
            {
                this.listeObjectif1.SaisieBox = true;
                this.vRetractGroup21.vPanelContainer.Enabled = true;
            }
        }
                
        string _Transform(IParamsValues UserParams, object[] Reader)
        {
            // Reader[0] must be the row's DateTime; the result is the weekday text from
            // PJourSemaine, a space, then the day number, e.g. "… 14" for the 14th.
            string Jour = DalvaFen.ProcedureFormatage.PJourSemaine(UserParams, Reader);
            return String.Format("{0} {1}", Jour, ((DateTime)Reader[0]).Day);
        }

        #endregion

        public override void UpdateIU(UserConfort UserConfort)
        {
            // Nothing is themed in design mode, which also skips the base update.
            if (Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);
            // Saturday rows use the theme's second highlight colour for text, both selected and
            // unselected; grid colour is used for cell frames.
            bSamedi.SelectForeColor = CurrentUser.Params.Theme.ParamsCouleurImportant2;
            bSamedi.ForeColor = CurrentUser.Params.Theme.ParamsCouleurImportant2;
            bSamedi.CadreColor = CurrentUser.Params.Theme.ParamsCouleurGrille;
            bSeparateur.CadreColor = CurrentUser.Params.Theme.ParamsCouleurGrille;
            // The list is regenerated synchronously so the new colours appear at once.
            listeObjectif1.GeneListeNonThread();
        }

        private void vOk_Click(object sender, EventArgs e)
        {
            SaveObjectifs(false);
        }

        protected override bool ContainHasBeenModified()
        {
            // An open cell editor is ended first so the modified flag is read after the edit has
            // been handled.
            if (this.listeObjectif1.SaisieBox)
                this.listeObjectif1.AnnuleSaisie();
            return this._CurrentObjectifs.HasBeenModified;
        }

        private void vRSelection_CheckedChanged(object sender, EventArgs e)
        {
            // The copy source and its date can only be edited while the "selection" copy mode is
            // chosen.
            if (this.vRSelection.Checked)
            {
                this.avRechFileObjCopie.Enabled = true;
                this.avDateObjCopieMag.Enabled = true;
            }
            else
            {
                this.avRechFileObjCopie.Enabled = false;
                this.avDateObjCopieMag.Enabled = false;
            }
        }

        private void listeObjectif1_ValideChampSaisie(object sender, Listes.EventArgsEdit e)
        {
            // Gets the date of the edited row, then stores the entered amount (first element of
            // the second input control's value) as that day's objective.
            DateTime d = listeObjectif1.GetChampDeReference(e.Ligne);
            _CurrentObjectifs.ModifierObjectif(_NoEntite, d, Convert.ToDecimal(((object[])listeObjectif1.ControlSaisies[1].Donnee)[0]));
            // Daily and cumulative total cells both receive the new yearly objective total.
            listeObjectif1.donneeTotal.data[bObjectif.Index].Donnees[0] = _CurrentObjectifs[_NoEntite].TotalObjectifsToDo;
            listeObjectif1.donneeTotal.data[bObjectifC.Index].Donnees[0] = _CurrentObjectifs[_NoEntite].TotalObjectifsToDo;
            listeObjectif1.Items[e.Ligne].data[bObjectif.Index].donnee = listeObjectif1.ControlSaisies[1].Donnee;
            //Recalcul cumul
            _TotalCumulObjToDoA = 0;
            // The cumulative objective is rebuilt across all rows in list order from each row's
            // date. Example: daily objectives 100, 0, 50 give cumulative values 100, 100, 150.
            for (int i = 0; i < listeObjectif1.Items.Count; i++)
            {
                d = (DateTime)listeObjectif1.Items[i].data[bJourC.Index].Donnees[0];
                _TotalCumulObjToDoA += _CurrentObjectifs[_NoEntite, d].ObjectifToDo;
                listeObjectif1.Items[i].data[bObjectifC.Index].Donnees[0] = _TotalCumulObjToDoA;
            }
            // Variations are recomputed for the edited row and the total row.
            _CalculSurLaLigne(listeObjectif1.Items[e.Ligne]);
            _CalculSurLaLigne(listeObjectif1.donneeTotal);
            listeObjectif1.Invalidate();
        }

        /// <summary>
        /// Mise à jour du sélectionné dans le AvTextBox Magasin
        /// </summary>
        private void ChangeEntite(string NoEntite)
        {
            // _NoEntite is set before the store lookup and the browse-name update, which may read
            // it.
            _NoEntite = NoEntite;

            InfosMagasin magasin = GetCurrentMagasin();
            if (magasin != null)
            {
                // The currency symbol and opening days come from the store; with no store, every
                // day is treated as open.
                _SymboleMonetaire = magasin.Monnaie.Symbole;
                _JoursOuverture = magasin.JourOuvertures;
            }
            else
            {
                _SymboleMonetaire = "";
                _JoursOuverture = TemplateObjet.API.FormatDate.JourBase.Ouvert_Du_Lundi_Au_Dimanche;
            }
            UpdateBrowseName();
        }

        /// <summary>
        /// Met à jours le nom du browse.
        /// </summary>
        protected virtual void UpdateBrowseName()
        { 
        }

        private void vApSJour_Click(object sender, EventArgs e)
        {
            // Any cell edit in progress is ended before the bulk change.
            listeObjectif1.AnnuleSaisie();
            // The same amount is applied to every listed date whose weekday is selected.
            decimal ObjectifAppliquer = vSaisieJObjectif.Value;
            foreach (DateTime dt in listeObjectif1.Liste)
            {
                // A day matches when DaysList contains a comma followed by its DayOfWeek number,
                // e.g. ",1" for Monday and ",0" for Sunday.
                if (avSelectDays1.DaysList.IndexOf(string.Format(",{0}", (int)dt.DayOfWeek)) >= 0)
                    _CurrentObjectifs.ModifierObjectif(_NoEntite, dt, ObjectifAppliquer);
            }
            // The list is rebuilt synchronously so rows, cumulative columns and totals reflect the
            // new objectives.
            listeObjectif1.GeneListeNonThread();
        }
    }
}
