using System;

namespace GestionVte
{
    /// <summary>
    /// Dimensions communes des claviers tactiles.
    /// </summary>
    public static class Commun
    {
        /// <summary>Côté en pixels d'une case du clavier (une touche x2x1 fait 100 x 50).</summary>
        public const int Taille = 50;
        /// <summary>Plus grand côté en pixels d'une image de touche, pour tenir dans une case.</summary>
        public const int MaxImage = 48;
        /// <summary>Cases du côté fixe d'un clavier de la caisse : sa hauteur en bas, sa largeur à droite.</summary>
        public const int Cases = 3;
    }
}
