/*
 * A photo tile: a Diaporama of photos above a caption label, painted with push-button visual
 * styles that depend on focus, multi-selection and mouse hover. Tiles can share one selection
 * list, and the MultiFocus property keeps each tile's membership in that list in step with its
 * flag. Mouse-downs on the picture or caption raise EvMouseClique. When the Diaporama binds a
 * sequence, the tile writes that number back through the MetierModele for its CritMod. The two
 * browse classes fill list view rows from Theme and CritMod objects and keep the object itself in
 * the column just past the visible ones.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Listes;
using MelnoBex;
using DesignProgress;
using ObnoTor;
using SqlPhotosCollection;
using RepGestionBase;
using MetierModele = norteRo.Metier.Mouvement.MetierModele;
using CritMod = norteRo.Metier.Mouvement.MetierModele.CritMod;
using Theme = norteRo.Metier.Mouvement.MetierModele.Theme;

namespace FicheStock.Modele
{
    public class BlockPhoto : MelnoBex.VUserControl
    {
        /// <summary>
        /// These renderers are static, so every tile shares them. OnPaint creates them lazily, and
        /// only when visual styles are supported. Hot stands for hover, pressed for focus and
        /// default for multi-selection.
        /// </summary>
        private static VisualStyleRenderer _RendererSelect = null;
        private static VisualStyleRenderer _RendererFocus = null;
        private static VisualStyleRenderer _RendererMFocus = null;

        private SqlPhotosCollection.Diaporama diaporama1;
        private MelnoBex.VLabel vName;
        private System.ComponentModel.IContainer components = null;

        private bool _MultiFocus = false;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool MultiFocus
        {
            get { return _MultiFocus; }
            set
            {
                // The list is touched only when the flag really changes. The IndexOf checks keep a
                // tile in the list at most once.
                if (_MultiFocus != value)
                {
                    _MultiFocus = value;
                    // A tile built with the parameterless constructor has no list, so only the
                    // flag changes.
                    if (_ListeSelect != null)
                    {
                        if (!value)
                        {
                            if (_ListeSelect.IndexOf(this) >= 0)
                                _ListeSelect.Remove(this);
                        }
                        else
                        {
                            if (_ListeSelect.IndexOf(this) < 0)
                                _ListeSelect.Add(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This list comes from the constructor and is shared with sibling tiles. Its order
        /// matters, because ForceSelectEnd moves a tile to the end.
        /// </summary>
        private List<BlockPhoto> _ListeSelect = null;
        private CritMod _CritMod = null;
        private MetierModele _MetierModele = null;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Libelle
        {
            get
            {
                return vName.Text;
            }
            set
            {
                vName.Text = value;
            }
        }

        public event EventHandler EvMouseClique;

        public BlockPhoto()
        {
            SetStyle(ControlStyles.Selectable, true);
            InitializeComponent();
        }

        /// <summary>
        /// This chains to this(), so the style and child controls exist before the fields are set.
        /// </summary>
        public BlockPhoto(List<BlockPhoto> ListeSelect, CritMod CritMod, MetierModele MetierModele)
            : this()
        {
            _ListeSelect = ListeSelect;
            _CritMod = CritMod;
            _MetierModele = MetierModele;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Sans styles visuels (Mono), les renderers ne se créent pas : le dessin de base
            if (!VisualStyleRenderer.IsSupported) { base.OnPaint(e); return; }
            if (_RendererSelect == null)
                _RendererSelect = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Hot);
            if (_RendererFocus == null)
                _RendererFocus = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Pressed);
            if (_RendererMFocus == null)
                _RendererMFocus = new VisualStyleRenderer(VisualStyleElement.Button.PushButton.Default);

            // The look is chosen in priority order: focus inside the tile gives pressed, then
            // multi-selection gives default, then the cursor over the tile gives hot, and
            // otherwise the plain base paint is used. The cursor is converted to parent
            // coordinates because Bounds is in the parent's space.
            if (ContainsFocus)
            {
                _RendererFocus.DrawParentBackground(e.Graphics, this.DisplayRectangle, this);
                _RendererFocus.DrawBackground(e.Graphics, this.DisplayRectangle);
            }
            else if (_MultiFocus)
            {
                _RendererMFocus.DrawParentBackground(e.Graphics, this.DisplayRectangle, this);
                _RendererMFocus.DrawBackground(e.Graphics, this.DisplayRectangle);
            }
            else if (Bounds.Contains(Parent.PointToClient(Control.MousePosition)))
            {
                _RendererSelect.DrawParentBackground(e.Graphics, this.DisplayRectangle, this);
                _RendererSelect.DrawBackground(e.Graphics, this.DisplayRectangle);
            }
            else
                base.OnPaint(e);
        }

        /// <summary>
        /// These handlers only invalidate, so OnPaint recomputes the hover state. They are also
        /// wired to both child controls, so moving over the picture or caption repaints the tile.
        /// </summary>
        private void BlockPhoto_MouseLeave(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void BlockPhoto_MouseMove(object sender, MouseEventArgs e)
        {
            Invalidate();
        }

        private void BlockPhoto_MouseEnter(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// This is shared by the MouseDown of both the diaporama and the caption, and it always
        /// raises the event with the tile as sender.
        /// </summary>
        private void diaporama1_MouseDown(object sender, MouseEventArgs e)
        {
            if (EvMouseClique != null)
                EvMouseClique(this, EventArgs.Empty);
        }

        public string No_SequencePhoto
        {
            get { return diaporama1.NoDiaporama.ToString(); }
            set {
                // An empty string or "%nil%" becomes 0, and the getter then returns "0". Any other
                // text must parse as Int64, or Convert throws: "42" gives 42.
                if (value != "" && value != "%nil%")
                    diaporama1.NoDiaporama = Convert.ToInt64(value);
                else
                    diaporama1.NoDiaporama = 0;   
            }
        }

        private void BlockPhoto_Enter(object sender, EventArgs e)
        {
            // The key check is an exact comparison. Ctrl alone, Shift alone or both leave
            // MultiFocus unchanged, but Ctrl+Alt matches none of the three, so it still sets
            // MultiFocus.
            if ((Control.ModifierKeys != Keys.Control) &&
                (Control.ModifierKeys != Keys.Shift) &&
                (Control.ModifierKeys != (Keys.Shift | Keys.Control)))
                MultiFocus = true;
            Invalidate();
        }

        private void BlockPhoto_Leave(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// This acts only on a tile already in the list. Removing and re-adding it moves it to the
        /// end, and then it takes focus and repaints.
        /// </summary>
        public void ForceSelectEnd()
        {
            if (_ListeSelect.IndexOf(this) >= 0)
            {
                _ListeSelect.Remove(this);
                _ListeSelect.Add(this);
                Select();
                Invalidate();
            }
        }

        /// <summary>
        /// This stores the bound sequence number in the model under this tile's
        /// CritMod.MagicCritMod.
        /// </summary>
        private void diaporama1_DiaporamaBinded(Diaporama Source)
        {
            _MetierModele.SetCritModNoSequencePhoto(_CritMod.MagicCritMod, Source.GetNoDiaporama());
        }

        /// <summary>
        /// This copies the photos of another tile's diaporama into this one. A null tile does
        /// nothing.
        /// </summary>
        public void ClonePhoto(DesignProgress.Traitment Source, BlockPhoto BlockPhoto)
        {
            if (BlockPhoto != null)
                diaporama1.ClonePhoto(Source, BlockPhoto.diaporama1);
        }

        /// <summary>
        /// This detaches the binding handler, so later binds no longer update the model.
        /// </summary>
        public void Close()
        {
            diaporama1.DiaporamaBinded -= diaporama1_DiaporamaBinded;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The diaporama fills the tile with a 3 px margin, and the caption is anchored along the
        /// bottom. The diaporama has TabStop off, and its Enter and Leave reuse the tile's
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.vName = new MelnoBex.VLabel();
            this.diaporama1 = new SqlPhotosCollection.Diaporama();
            this.SuspendLayout();
            // 
            // vName
            // 
            this.vName.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vName.AutoEllipsis = true;
            this.vName.BackColor = SystemColors.Control;
            this.vName.ForeColor = SystemColors.WindowText;
            this.vName.Location = new Point(3, 371);
            this.vName.Name = "vName";
            this.vName.Size = new Size(706, 22);
            this.vName.TabIndex = 1;
            this.vName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.vName.MouseLeave += new EventHandler(this.BlockPhoto_MouseLeave);
            this.vName.MouseMove += new MouseEventHandler(this.BlockPhoto_MouseMove);
            this.vName.MouseDown += new MouseEventHandler(this.diaporama1_MouseDown);
            this.vName.MouseEnter += new EventHandler(this.BlockPhoto_MouseEnter);
            // 
            // diaporama1
            // 
            this.diaporama1.AllowDrop = true;
            this.diaporama1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.diaporama1.BackColor = SystemColors.Window;
            this.diaporama1.Location = new Point(3, 3);
            this.diaporama1.Modifiable = DiaporamaModifiableState.Always;
            this.diaporama1.Name = "diaporama1";
            this.diaporama1.OnePictureOnly = false;
            this.diaporama1.PhotosSizeMax = 0;
            this.diaporama1.Size = new Size(706, 365);
            this.diaporama1.SlideTime = 0;
            this.diaporama1.TabIndex = 0;
            this.diaporama1.TabStop = false;
            this.diaporama1.TitleDiaporamaByDefault = "Diaporama";
            this.diaporama1.MouseLeave += new EventHandler(this.BlockPhoto_MouseLeave);
            this.diaporama1.DiaporamaBinded += new StdDiaporamaEvent(this.diaporama1_DiaporamaBinded);
            this.diaporama1.MouseMove += new MouseEventHandler(this.BlockPhoto_MouseMove);
            this.diaporama1.Leave += new EventHandler(this.BlockPhoto_Leave);
            this.diaporama1.MouseDown += new MouseEventHandler(this.diaporama1_MouseDown);
            this.diaporama1.Enter += new EventHandler(this.BlockPhoto_Enter);
            this.diaporama1.MouseEnter += new EventHandler(this.BlockPhoto_MouseEnter);
            // 
            // BlockPhoto
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.vName);
            this.Controls.Add(this.diaporama1);
            this.Name = "BlockPhoto";
            this.Size = new Size(712, 396);
            this.MouseLeave += new EventHandler(this.BlockPhoto_MouseLeave);
            this.MouseMove += new MouseEventHandler(this.BlockPhoto_MouseMove);
            this.Leave += new EventHandler(this.BlockPhoto_Leave);
            this.Enter += new EventHandler(this.BlockPhoto_Enter);
            this.MouseEnter += new EventHandler(this.BlockPhoto_MouseEnter);
            this.ResumeLayout(false);
        }
    }

    internal class BrowseTheme : BrowseMem<Theme>
    {
        public BrowseTheme()
            : base()
        {
            base.AppelLigneParLigne += new TAppelLigneParLigne(BrowseTheme_AppelLigneParLigne);
        }

        /// <summary>
        /// Column 0 shows Libelle. The Theme itself goes at index Columns.Count, past the visible
        /// columns, so the row leads back to its object.
        /// </summary>
        private void BrowseTheme_AppelLigneParLigne(List<Theme> Liste, Theme DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.Libelle;
            Ligne.data[base.Columns.Count].donnee = DonneeDansListe;
        }
    }

    internal class BrowseCritMod : BrowseMem<CritMod>
    {
        public BrowseCritMod()
            : base()
        {
            base.AppelLigneParLigne += new TAppelLigneParLigne(BrowseCritMod_AppelLigneParLigne);
        }

        /// <summary>
        /// Columns 0 to 7 hold the label, levels 1 to 4, the collection, the season and Pm.
        /// </summary>
        private void BrowseCritMod_AppelLigneParLigne(List<CritMod> Liste, CritMod DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.Libelle;
            Ligne.data[1].donnee = DonneeDansListe.GetNiveau(1);
            Ligne.data[2].donnee = DonneeDansListe.GetNiveau(2);
            Ligne.data[3].donnee = DonneeDansListe.GetNiveau(3);
            Ligne.data[4].donnee = DonneeDansListe.GetNiveau(4);
            Ligne.data[5].donnee = DonneeDansListe.GetCollection();
            Ligne.data[6].donnee = DonneeDansListe.GetSaison();

            Ligne.data[7].donnee = DonneeDansListe.Pm;
            // Pm is shown both as data and as the checkbox state of column 7.
            if (DonneeDansListe.Pm)
                Ligne.data[7].Check = CheckState.Checked;
            else
                Ligne.data[7].Check = CheckState.Unchecked;
            Ligne.data[base.Columns.Count].donnee = DonneeDansListe;
            // Quarantaine is cast to int and stored as text, one slot after the object.
            Ligne.data[base.Columns.Count + 1].donnee = ((int)DonneeDansListe.Quarantaine).ToString();
        }
    }
}
