/*
 * Lets the user enter markdown (sold) prices for a MetierSolde in a BrowseSaisiePrix grid. When
 * the Metier is reassigned, the grouping checkbox and the three entry-mode radio buttons are
 * restored from the user's saved settings, and the grid is filled from Metier.GetPrix. The _Init
 * flag keeps the change handlers idle until that restore has finished. After that, each change is
 * saved back to the settings and either rebuilds the grid or switches its entry columns. Saving
 * clears the grid selection first, then calls Metier.Sauvegarde and passes the new entete number
 * to _GetMetier.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Listes;
using LienSGBDM;
using LienSGBDM.UIs;
using norteRo.Metier.Mouvement;
using RepGestionBase;
using RepMetier;
using TemplateObjet;
using TemplateRecord.Block;
using MelnoBex;

namespace GestionVte.Solde
{
    class BSoldePrix : TemplateRecord.Block.VBlockSaisie, IBlockSaisie<MetierSolde>
    {
        /// <summary>
        /// Set only at the end of the EvReAffectarion restore. While it is false, the
        /// CheckedChanged handlers and the model-change callback return early, so restoring the
        /// controls neither writes the settings back nor rebuilds the grid half-configured.
        /// </summary>
        private bool _Init;
        private IContainer components = null;
        private FileSchema fileSoldeEntete;
        private VChoixBouton vChoixSolde;
        private VCheckBox vCheckRegoupement;
        private BrowseSaisiePrix browseSaisiePrix1;
        private VSplitContainer vSplitContainerMPM;
        private VTooltip vTooltip1;
        private VPanel vPanel1;
        private VRadioButton vRadiopv;
        private VRadioButton vRadioFixe;
        private VRadioButton vRadioP100;

        public BSoldePrix()
        {
            _Init = false;
            InitializeComponent();
            EvMetierInit += (sender, e) =>
                                    {
                                        // Subscribe to demarque changes and push the current value
                                        // right away, so the grid starts in step with the Metier.
                                        Metier.EvChangedNDemarque += Metier_EvChangedNDemarque;
                                        Metier_EvChangedNDemarque(Metier, EventArgs.Empty);
                                        Metier.EvChangedModele += (sender2, e2) =>
                                        {
                                            if (FindForm() != null)
                                            {
                                                // The rebuild runs only when the block sits on a
                                                // form, and it is queued on the UI thread with
                                                // BeginInvoke instead of running inside the model's
                                                // event.
                                                BeginInvoke(new ThreadStart(() =>
                                                    {
                                                        if (_Init)
                                                            _CalculSaisie(vCheckRegoupement.Checked);
                                                    }));
                                            }
                                        };
                                    };
            EvReAffectarion += (sender, e) =>
                {
                    // Defaults when nothing is saved are grouping on and percentage mode. Setting
                    // these values fires the handlers, but _Init is still false, so the grid is
                    // built once explicitly and the radio handler is then called directly.
                    vCheckRegoupement.Checked = (bool)UserConfort.LoadParam("regoupement", true);
                    vRadioFixe.Checked = (bool)UserConfort.LoadParam("vRadioFixe", false);
                    vRadioP100.Checked = (bool)UserConfort.LoadParam("vRadioP100", true);
                    vRadiopv.Checked = (bool)UserConfort.LoadParam("vRadiopv", false);
                    _Init = true;
                    _CalculSaisie(vCheckRegoupement.Checked);
                    vRadio_CheckedChanged(this, EventArgs.Empty);
                };
            EvBoutonAction += (sender, e) => e.BoutonAction = BoutonAction.Enregistrement;
            browseSaisiePrix1.EvRestaureColonne +=
                (sender, e) =>
                    {
                        var c = (BColumnHeader)sender;
                        // In IsCritMod mode, any column the grid restores is hidden again.
                        if (Metier.IsCritMod) c.Cacher();
                    };
        }
        private void Metier_EvChangedNDemarque(object sender, EventArgs e)
        {
            browseSaisiePrix1.Metier_EvChangedNDemarque(Metier.GetSoldeEnteteNDemarque());
        }

        public MetierSolde Metier
        {
            get
            {
                return (MetierSolde)_GetMetier.Metier;
            }
        }


        private void vCheckRegoupement_CheckedChanged(object sender, EventArgs e)
        {
            if (_Init)
            {
                UserConfort.SauvParam("regoupement", vCheckRegoupement.Checked);
                _CalculSaisie(vCheckRegoupement.Checked);
            }
        }

        /// <summary>
        /// Does nothing without a Parent. The store column is shown only when there is more than
        /// one store, and the level column only outside IsCritMod. The list is then replaced,
        /// regenerated synchronously, and editing starts on the first cell.
        /// </summary>
        private void _CalculSaisie(bool Regoupement)
        {
            if (Parent != null)
            {
                if (Metier.GetMagasinNoMagasins().Count > 1)
                {
                    browseSaisiePrix1.MagasinUnHide();
                }
                else
                {
                    browseSaisiePrix1.MagasinHide();
                }
                if (!Metier.IsCritMod)
                {
                    browseSaisiePrix1.NiveauUnHide();
                }
                else
                {
                    browseSaisiePrix1.NiveauHide();
                }
                browseSaisiePrix1.Liste = Metier.GetPrix(Regoupement);
                browseSaisiePrix1.GeneListeNonThread();
                browseSaisiePrix1.Focus();
                browseSaisiePrix1.EditPremiereCase();
            }
        }

        private void vRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_Init)
            {
                browseSaisiePrix1.AnnuleSaisie();
                // The pending edit is cancelled first. The first flag is set for Pourcentage or
                // Pourcentage & Valeur, and the second for Valeur or Pourcentage & Valeur. For
                // example, vRadiopv gives (true, true) and vRadioFixe gives (false, true).
                browseSaisiePrix1.SelectSaisie(vRadioP100.Checked || vRadiopv.Checked, vRadioFixe.Checked || vRadiopv.Checked);
                UserConfort.SauvParam("vRadioFixe", vRadioFixe.Checked);
                UserConfort.SauvParam("vRadioP100", vRadioP100.Checked);
                UserConfort.SauvParam("vRadiopv", vRadiopv.Checked);
                browseSaisiePrix1.Focus();
                browseSaisiePrix1.Selected = 0;
                browseSaisiePrix1.ColSelect = 0;
                browseSaisiePrix1.EditPremiereCase();
            }
        }

        public override bool AvantEnregistrement(out object[] Options)
        {
            // Selected = -1 clears the grid selection before the base pre-save step runs.
            browseSaisiePrix1.Selected = -1;
            return base.AvantEnregistrement(out Options);
        }

        public override bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options)
        {
            Metier.Sauvegarde(new ContexteFrontEnd(ProgressTraitment), true);
            // Reads the entete number back from the Metier after Sauvegarde and hands it to
            // _GetMetier.
            _GetMetier.SetNo(Metier.GetSoldeEnteteNo_SoldeEntete());
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            fileSoldeEntete = new FileSchema(components);
            vChoixSolde = new VChoixBouton();
            vCheckRegoupement = new VCheckBox();
            vSplitContainerMPM = new VSplitContainer();
            browseSaisiePrix1 = new BrowseSaisiePrix();
            vPanel1 = new VPanel();
            vRadiopv = new VRadioButton();
            vRadioFixe = new VRadioButton();
            vRadioP100 = new VRadioButton();
            vTooltip1 = new VTooltip();
            ((ISupportInitialize)vSplitContainerMPM).BeginInit();
            vSplitContainerMPM.Panel1.SuspendLayout();
            vSplitContainerMPM.SuspendLayout();
            vPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // fileSoldeEntete
            // 
            fileSoldeEntete.Table = "soldeentete";
            // 
            // vChoixSolde
            // 
            vChoixSolde.Dock = DockStyle.Top;
            vChoixSolde.Font = new Font("Arial Black", 8.25F);
            vChoixSolde.IconSize = 32;
            vChoixSolde.ImageFromIconPack = null;
            vChoixSolde.Location = new Point(0, 0);
            vChoixSolde.MultiLineLabel = true;
            vChoixSolde.Name = "vChoixSolde";
            vChoixSolde.Size = new Size(748, 37);
            vChoixSolde.TabIndex = 18;
            vChoixSolde.Text = "Saisie modèle par modèle";
            vChoixSolde.TitreInfo = "Saisie modèle par modèle";
            vTooltip1.SetToolTip(vChoixSolde, "");
            vChoixSolde.UseVisualStyleBackColor = true;
            // 
            // vCheckRegoupement
            // 
            vCheckRegoupement.Checked = true;
            vCheckRegoupement.CheckState = CheckState.Checked;
            vCheckRegoupement.Dock = DockStyle.Top;
            vCheckRegoupement.ImageFromIconPack = null;
            vCheckRegoupement.Location = new Point(0, 37);
            vCheckRegoupement.Name = "vCheckRegoupement";
            vCheckRegoupement.Size = new Size(748, 30);
            vCheckRegoupement.TabIndex = 19;
            vCheckRegoupement.Text = "Regrouper la saisie des prix de ventes soldés pour les articles procédant des prix de ventes en boutiques identiques";
            vTooltip1.SetToolTip(vCheckRegoupement, "");
            vCheckRegoupement.UseVisualStyleBackColor = true;
            vCheckRegoupement.CheckedChanged += vCheckRegoupement_CheckedChanged;
            // 
            // vSplitContainerMPM
            // 
            vSplitContainerMPM.BackColor = SystemColors.Control;
            vSplitContainerMPM.Dock = DockStyle.Fill;
            vSplitContainerMPM.Location = new Point(0, 90);
            vSplitContainerMPM.Name = "vSplitContainerMPM";
            vSplitContainerMPM.Orientation = Orientation.Horizontal;
            vSplitContainerMPM.Panel1.BackColor = SystemColors.Control;
            vSplitContainerMPM.Panel1.Controls.Add(browseSaisiePrix1);
            vTooltip1.SetToolTip(vSplitContainerMPM.Panel1, "");
            vSplitContainerMPM.Panel2.BackColor = SystemColors.Control;
            vTooltip1.SetToolTip(vSplitContainerMPM.Panel2, "");
            vSplitContainerMPM.Size = new Size(748, 391);
            vSplitContainerMPM.SplitterDistance = 193;
            vSplitContainerMPM.TabIndex = 21;
            vSplitContainerMPM.TabStop = false;
            vTooltip1.SetToolTip(vSplitContainerMPM, "");
            // 
            // browseSaisiePrix1
            // 
            browseSaisiePrix1.ActiveLecture = false;
            browseSaisiePrix1.AllowDrop = true;
            browseSaisiePrix1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            browseSaisiePrix1.BackColor_ligne2 = SystemColors.Window;
            browseSaisiePrix1.BCreer = null;
            browseSaisiePrix1.BModifier = null;
            browseSaisiePrix1.BSelect = null;
            browseSaisiePrix1.BSupprimer = null;
            browseSaisiePrix1.ColorDisable = SystemColors.GrayText;
            browseSaisiePrix1.ColorFondTotal = SystemColors.Window;
            browseSaisiePrix1.ColorGrille = Color.LightGray;
            browseSaisiePrix1.ColorPreSelectFond = Color.FromArgb(233, 242, 250);
            browseSaisiePrix1.ColorSelectContour = SystemColors.Highlight;
            browseSaisiePrix1.ColorSelectFond = Color.FromArgb(189, 219, 248);
            browseSaisiePrix1.ColorTotal = SystemColors.WindowText;
            browseSaisiePrix1.Dock = DockStyle.Fill;
            browseSaisiePrix1.FenetrePop = false;
            browseSaisiePrix1.ForeColor_ligne1 = SystemColors.WindowText;
            browseSaisiePrix1.ForeColor_ligne2 = SystemColors.WindowText;
            browseSaisiePrix1.Location = new Point(0, 0);
            browseSaisiePrix1.Metro = false;
            browseSaisiePrix1.Name = "browseSaisiePrix1";
            browseSaisiePrix1.SaisieBox = true;
            browseSaisiePrix1.SelectNiveauTree = 0;
            browseSaisiePrix1.Size = new Size(748, 193);
            browseSaisiePrix1.TabIndex = 20;
            browseSaisiePrix1.TailleHeader = 20;
            browseSaisiePrix1.Tailleligne = 18;
            browseSaisiePrix1.TailleSupHeader = 20;
            browseSaisiePrix1.Text = "browseSaisiePrix1";
            vTooltip1.SetToolTip(browseSaisiePrix1, "");
            browseSaisiePrix1.TreeColumn = null;
            browseSaisiePrix1.TypeFormSaisie = "";
            // 
            // vPanel1
            // 
            vPanel1.Controls.Add(vRadiopv);
            vPanel1.Controls.Add(vRadioFixe);
            vPanel1.Controls.Add(vRadioP100);
            vPanel1.Dock = DockStyle.Top;
            vPanel1.Location = new Point(0, 67);
            vPanel1.Name = "vPanel1";
            vPanel1.Size = new Size(748, 23);
            vPanel1.TabIndex = 22;
            vTooltip1.SetToolTip(vPanel1, "");
            // 
            // vRadiopv
            // 
            vRadiopv.AutoSize = true;
            vRadiopv.Dock = DockStyle.Left;
            vRadiopv.Location = new Point(153, 0);
            vRadiopv.Name = "vRadiopv";
            vRadiopv.Padding = new Padding(3);
            vRadiopv.Size = new Size(134, 23);
            vRadiopv.TabIndex = 2;
            vRadiopv.Text = "Pourcentage && Valeur";
            vTooltip1.SetToolTip(vRadiopv, "Pourcentage & Valeur");
            vRadiopv.UseVisualStyleBackColor = true;
            vRadiopv.CheckedChanged += vRadio_CheckedChanged;
            // 
            // vRadioFixe
            // 
            vRadioFixe.AutoSize = true;
            vRadioFixe.Dock = DockStyle.Left;
            vRadioFixe.Location = new Point(92, 0);
            vRadioFixe.Name = "vRadioFixe";
            vRadioFixe.Padding = new Padding(3);
            vRadioFixe.Size = new Size(61, 23);
            vRadioFixe.TabIndex = 1;
            vRadioFixe.Text = "Valeur";
            vTooltip1.SetToolTip(vRadioFixe, "Saisir directement le prix de ventes soldé");
            vRadioFixe.UseVisualStyleBackColor = true;
            vRadioFixe.CheckedChanged += vRadio_CheckedChanged;
            // 
            // vRadioP100
            // 
            vRadioP100.AutoSize = true;
            vRadioP100.Checked = true;
            vRadioP100.Dock = DockStyle.Left;
            vRadioP100.Location = new Point(0, 0);
            vRadioP100.Name = "vRadioP100";
            vRadioP100.Padding = new Padding(3);
            vRadioP100.Size = new Size(92, 23);
            vRadioP100.TabIndex = 0;
            vRadioP100.TabStop = true;
            vRadioP100.Text = "Pourcentage";
            vTooltip1.SetToolTip(vRadioP100, "Saisir uniquement le prix de ventes soldé en pourcentage");
            vRadioP100.UseVisualStyleBackColor = true;
            vRadioP100.CheckedChanged += vRadio_CheckedChanged;
            // 
            // vTooltip1
            // 
            vTooltip1.AutoPopDelay = 5000;
            vTooltip1.ToolTipTitle = "";
            // 
            // BSoldePrix
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(vSplitContainerMPM);
            Controls.Add(vPanel1);
            Controls.Add(vCheckRegoupement);
            Controls.Add(vChoixSolde);
            Name = "BSoldePrix";
            Size = new Size(748, 481);
            vTooltip1.SetToolTip(this, "");
            vSplitContainerMPM.Panel1.ResumeLayout(false);
            ((ISupportInitialize)vSplitContainerMPM).EndInit();
            vSplitContainerMPM.ResumeLayout(false);
            vPanel1.ResumeLayout(false);
            vPanel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
