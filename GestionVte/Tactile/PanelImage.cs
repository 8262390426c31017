/*
 * Picture box that takes an image in three ways: a single file dropped onto it, LectureFile, or
 * the Picture property. The user can clear it from its context menu. The Picture setter keeps the
 * given image, displays the result of RetailImg sized to the control's smaller side, and raises
 * DataChanged, so every route that changes the picture notifies listeners. Drag enter loads the
 * file only to decide whether to allow a copy. The drop loads it again and stores it reduced to
 * Commun.MaxImage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MelnoBex;
using System.Threading;

namespace GestionVte.Tactile
{
    internal sealed class PanelImage : VPictureBox, IHotModifiableCtrl
    {
        private MelnoBex.VContextMenu vContext;
        private MelnoBex.VMenuItem vmSupImage;

        public Image Picture
        {
            get { return _Picture; }
            set
            {
                _Picture = value;
                // Display size follows the smaller side, so the image fits the box in both
                // directions. A null value clears the display.
                if (_Picture != null) Image = LoadResources.LoadPack.RetailImg(_Picture, Math.Min(Width, Height));
                else Image = _Picture;

                if (av != null)
                    av(this, EventArgs.Empty);

            }
        }
 

        private Boolean _bDragOut = false;
        private Image _Picture = null;

        public PanelImage()
        {
            InitializeComponent();
            ContextMenu = vContext;

            /* ===================== Ajout du Menu Contextuel ========================= */
            vmSupImage.Click += new EventHandler(vmSupImage_Click);
        }

        private void vmSupImage_Click(object sender, EventArgs e)
        {
            this.Picture = null;
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        private void InitializeComponent()
        {
            this.vContext = new MelnoBex.VContextMenu();
            this.vmSupImage = new MelnoBex.VMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // vContext
            // 
            this.vContext.ColorBar = System.Drawing.SystemColors.Highlight;
            this.vContext.IconMenu = null;
            this.vContext.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
            this.vmSupImage});
            // 
            // vmSupImage
            // 
            this.vmSupImage.Image = null;
            this.vmSupImage.ImageFromIconPack = null;
            this.vmSupImage.Index = 0;
            this.vmSupImage.OwnerDraw = true;
            this.vmSupImage.Text = "Supprimer l\'image";

            this.AllowDrop = true;
            this.SizeMode = PictureBoxSizeMode.CenterImage;

            #region événement

            this.DragDrop += new DragEventHandler(PanelImage_DragDrop);
            this.DragEnter += new DragEventHandler(PanelImage_DragEnter);
            this.DragLeave += new EventHandler(PanelImage_DragLeave);

            #endregion
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The loaded file image is disposed once the reduced version is stored, which releases the
        /// file that Image.FromFile keeps open.
        /// </summary>
        private void PanelImage_DragDrop(object sender, DragEventArgs e)
        {
            EndDragDrop();

            if (_bDragOut == true)
                return;

            /* Récupération du nom et de l'image envoyé */
            string Name;
            Image bmpNewImage = this.GetImageFromDragDrop(e, out Name);

            /* Controle si l'image est bien chargée, dans ce cas l'enregistrement est lancé */
            if (bmpNewImage != null)
            {
                lock (this)
                {
                    this.Picture = LoadResources.LoadPack.RetailImg(bmpNewImage, Commun.MaxImage);
                }
                bmpNewImage.Dispose();
            }
        }

        /// <summary>
        /// Effect stays None unless the single dropped file loads as an image. The test image is
        /// disposed at once.
        /// </summary>
        private void PanelImage_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            string a;
            Image bmpNewImag = this.GetImageFromDragDrop(e, out a);

            /* Controle si l'image est bien chargée */
            if (bmpNewImag != null)
            {
                e.Effect = DragDropEffects.Copy;
                bmpNewImag.Dispose();
            }
        }

        private void PanelImage_DragLeave(object sender, EventArgs e)
        {
            EndDragDrop();
        }

        private void EndDragDrop()
        {
        } 

        /// <summary>
        /// Returns null unless Copy is allowed and the data is a FileDrop of exactly one path. Any
        /// error while reading, such as a file that is not an image, is swallowed and also gives
        /// null.
        /// </summary>
        private Image GetImageFromDragDrop(DragEventArgs e, out string FilenameSent)
        {
            Image img = null;
            FilenameSent = "";

            try
            {
                if ((e.AllowedEffect & DragDropEffects.Copy) > 0)
                {
                    Array tab = e.Data.GetData("FileDrop") as Array;
                    if (tab != null)
                    {
                        if ((tab.Length == 1) && (tab.GetValue(0) is String))
                        {
                            FilenameSent = ((string[])tab)[0];
                            img = Image.FromFile(FilenameSent);
                        }
                    }
                }
            }
            catch { }

            return img;
        }

        /// <summary>
        /// Loads an image file and stores it reduced to Commun.MaxImage. The source is disposed
        /// after use, and on any error Picture keeps its earlier value.
        /// </summary>
        public void LectureFile(String Filename)
        {
            try
            {
                using (Image imag = Image.FromFile(Filename))
                    this.Picture = LoadResources.LoadPack.RetailImg(imag, Commun.MaxImage);
            }
            catch
            {

            }
        }

        #region Evenement Sur le Data changé

        /// <summary>
        /// Evenement Sur le Data changé
        /// </summary>
        [Category("Rensaren Event")]
        [Description("Evénement produit lorsque la valeur principale du contrôle change")]
        [Browsable(true)]
        public event EventHandler DataChanged
        {
            // Lock-free add: the combined delegate is stored only if av still holds the value that
            // was read. Otherwise the loop retries with the newer value.
            add
            {
                EventHandler av2;
                EventHandler avRef = av;
                do
                {
                    av2 = avRef;
                    EventHandler value2 = (EventHandler)System.Delegate.Combine(av2, value);
                    avRef = System.Threading.Interlocked.CompareExchange(ref av, value2, av2);
                }
                while ((object)avRef != (object)av2);
            }
            // Same retry loop as add, using Delegate.Remove.
            remove
            {
                EventHandler av2;
                EventHandler avRef = av;
                do
                {
                    av2 = avRef;
                    EventHandler value2 = (EventHandler)System.Delegate.Remove(av2, value);
                    avRef = System.Threading.Interlocked.CompareExchange(ref av, value2, av2);
                }
                while ((object)avRef != (object)av2);
            }
        }

        public void SelectToCorrect()
        {
        }
        /// <summary>
        /// Raises DataChanged without changing Picture.
        /// </summary>
        public void OnDataChanged()
        {
            if (av != null)
                av(this, EventArgs.Empty);
        }
        EventHandler av = null;

        #endregion
    }
}
