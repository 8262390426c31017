using System;
using System.Collections.Generic;
using System.Drawing;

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
    /// Les touches d'un clavier tactile, dans l'ordre où le clavier les place.
    /// </summary>
    public class ToucheTactiles : List<ToucheTactile>
    {
    }
}
