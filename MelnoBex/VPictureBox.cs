using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;
using Parametre;

namespace MelnoBex
{
    /// <summary>
    /// PictureBox dont l'image peut venir de l'IconPack, à la taille donnée par son nom (ex : "IconNotice48").
    /// </summary>
    public class VPictureBox : PictureBox
    {
        private string _IconPackImg = null;

        [Browsable(true), Description("Image puisée dans l'IconPack"),
        DefaultValue(null), Editor(typeof(LoadPackImageDesigner), typeof(System.Drawing.Design.UITypeEditor)),
        Category("Apparence")]
        public string ImageFromIconPack
        {
            get { return _IconPackImg; }
            set
            {
                _IconPackImg = value;
                if (_IconPackImg != null && _IconPackImg.Trim() != "")
                {
                    if (Params.DesignMode)
                        Image = null;
                    else
                        Image = LoadPack.Images(_IconPackImg);
                }
            }
        }

        /// <summary>
        /// Début et fin de l'initialisation groupée (ISupportInitialize de PictureBox).
        /// </summary>
        public void BeginInit()
        {
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
        }

        public void EndInit()
        {
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }
    }
}
