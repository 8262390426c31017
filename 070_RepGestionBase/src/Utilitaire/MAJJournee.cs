using System;
using System.Collections.Generic;
using RepGestionBase.Replication;

namespace RepGestionBase.Utilitaire
{
    /// <summary>
    /// Mise à jour de la journée de vente : structures de l'auto-correction que les InstMajDetvte
    /// remplissent quand un code vendu manque dans le magasin.
    /// </summary>
    public class MAJJournee
    {
        /// <summary>
        /// Ce qui reste à corriger : détails de vente à reprendre par magasin, codes à créer,
        /// stocks à ajuster par article.
        /// </summary>
        public class StuctureCorrection
        {
            public bool Actif = false;
            public bool Retour = false;
            public Dictionary<string, List<InstMajDetvte>> ListARemettreAJour = new Dictionary<string, List<InstMajDetvte>>();
            public Dictionary<string, InfoCode> ListCodeACreer = new Dictionary<string, InfoCode>();
            public Dictionary<string, InfoStock> ListArticleStock = new Dictionary<string, InfoStock>();
        }

        /// <summary>
        /// Code vendu absent du magasin, avec les quantités et prix cumulés.
        /// </summary>
        public class InfoCode
        {
            public string Libelle;
            public string No_Magasin;
            public string Code;
            public int Taille;
            public int Qte;
            public decimal PV;
            public decimal PVT;

            public InfoCode(string Libelle, string No_Magasin, string Code, int Taille, int Qte, decimal PV, decimal PVT)
            {
                this.Libelle = Libelle;
                this.No_Magasin = No_Magasin;
                this.Code = Code;
                this.Taille = Taille;
                this.Qte = Qte;
                this.PV = PV;
                this.PVT = PVT;
            }
        }

        /// <summary>
        /// Stock d'un article à ajuster : quantité manquante, ventes et ventes soldées.
        /// </summary>
        public class InfoStock
        {
            public string No_Article;
            public int Qte;
            public int QteVte;
            public int QteVts;

            public InfoStock(string No_Article, int Qte) : this(No_Article, Qte, 0, 0) { }
            public InfoStock(string No_Article, int Qte, int QteVte) : this(No_Article, Qte, QteVte, 0) { }
            public InfoStock(string No_Article, int Qte, int QteVte, int QteVts)
            {
                this.No_Article = No_Article;
                this.Qte = Qte;
                this.QteVte = QteVte;
                this.QteVts = QteVts;
            }
        }
    }
}
