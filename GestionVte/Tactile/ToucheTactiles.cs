using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GestionVte.Tactile
{
    /// <summary>
    /// Taille d'une touche en blocs du clavier : xAxB = A blocs de large, B blocs de haut.
    /// </summary>
    public enum TailleBouton
    {
        x1x1,
        x1x2,
        x1x3,
        x2x1,
        x2x2,
        x2x3,
        x3x1,
        x3x2,
        x3x3,
    }

    /// <summary>
    /// Une touche d'un clavier tactile : son nom (infobulle), son texte, son image et leurs
    /// alignements (valeurs de ContentAlignment), sa taille et la séquence de touches clavier
    /// (valeurs de Keys) qu'elle envoie.
    /// </summary>
    public class ToucheTactile
    {
        public string Nom = "";
        public string TextBouton = "";
        public int AlignementText = (int)ContentAlignment.MiddleCenter;
        public int AlignementImage = (int)ContentAlignment.MiddleCenter;
        public Image Image = null;
        public TailleBouton Taille = TailleBouton.x1x1;
        public List<int> SequenceTouchess = new List<int>();
    }

    /// <summary>
    /// Les touches d'un clavier tactile, dans l'ordre où le clavier les place. Elles sont écrites
    /// dans clavierstactile.donnees en XML (Donnees) et relues de là (Lire) ; l'image en PNG.
    /// </summary>
    public class ToucheTactiles : List<ToucheTactile>
    {
        public string Donnees()
        {
            return new XElement("Touches", this.Select(t => new XElement("Touche",
                new XAttribute("Nom", t.Nom), new XAttribute("Texte", t.TextBouton),
                new XAttribute("AlignementTexte", t.AlignementText), new XAttribute("AlignementImage", t.AlignementImage),
                new XAttribute("Taille", t.Taille), new XAttribute("Sequence", string.Join(",", t.SequenceTouchess)),
                new XAttribute("Image", Png(t.Image))))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Les touches écrites par Donnees ; aucune pour un clavier vide.</summary>
        public static ToucheTactiles Lire(string Donnees)
        {
            ToucheTactiles Touches = new ToucheTactiles();
            if (string.IsNullOrEmpty(Donnees)) return Touches;
            foreach (XElement e in XElement.Parse(Donnees).Elements("Touche"))
            {
                ToucheTactile t = new ToucheTactile();
                t.Nom = (string)e.Attribute("Nom");
                t.TextBouton = (string)e.Attribute("Texte");
                t.AlignementText = (int)e.Attribute("AlignementTexte");
                t.AlignementImage = (int)e.Attribute("AlignementImage");
                t.Taille = (TailleBouton)Enum.Parse(typeof(TailleBouton), (string)e.Attribute("Taille"));
                foreach (string k in ((string)e.Attribute("Sequence")).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    t.SequenceTouchess.Add(int.Parse(k));
                string Image = (string)e.Attribute("Image");
                if (Image != "") t.Image = System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(Image)));
                Touches.Add(t);
            }
            return Touches;
        }

        private static string Png(Image Image)
        {
            if (Image == null) return "";
            using (MemoryStream Flux = new MemoryStream())
            {
                Image.Save(Flux, System.Drawing.Imaging.ImageFormat.Png);
                return Convert.ToBase64String(Flux.ToArray());
            }
        }
    }
}
