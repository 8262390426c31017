using System;

namespace DalvaFen
{
    /// <summary>
    /// Axes de saisie / de détail d'un plan d'achat (entplan.niveausaisie, entplan.niveaudetail).
    /// </summary>
    /// <remarks>
    /// TagNInterne donne la colonne de detplan qui porte l'axe.
    /// </remarks>
    [Flags]
    public enum ElementDeSaisie
    {
        Aucun = 0,
        [TagNInterne("no_magasin")]
        PointDeVente = 0x1,
        [TagNInterne("no_marque")]
        Marque = 0x2,
        [TagNInterne("no_rayon")]
        Rayon = 0x4,
        [TagNInterne("no_famille")]
        Famille = 0x8,
        [TagNInterne("no_sous_famille")]
        SousFamille = 0x10,
        [TagNInterne("no_categorie1")]
        Categorie1 = 0x20,
        [TagNInterne("no_categorie2")]
        Categorie2 = 0x40,
        [TagNInterne("no_categorie3")]
        Categorie3 = 0x80,
        [TagNInterne("no_categorie4")]
        Categorie4 = 0x100,
        [TagNInterne("no_niveau1")]
        Niveau1 = 0x200,
        [TagNInterne("no_niveau2")]
        Niveau2 = 0x400,
        [TagNInterne("no_niveau3")]
        Niveau3 = 0x800,
        [TagNInterne("no_niveau4")]
        Niveau4 = 0x1000,
        [TagNInterne("no_libtaille")]
        Taille = 0x2000
    }
}
