using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using LoadResources;

namespace MelnoBex
{
    /// <summary>
    /// Editeur des propriétés ImageFromIconPack : le nom se saisit comme un texte et la grille de
    /// propriétés montre en vignette l'image de l'IconPack correspondante.
    /// </summary>
    public class LoadPackImageDesigner : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            string Nom = e.Value as string;
            if (Nom == null || Nom.Trim() == "") return;
            Image Img = LoadPack.Images(Nom, 16);
            if (Img != null) e.Graphics.DrawImage(Img, e.Bounds);
        }
    }
}
