using System;
using System.Xml.Serialization;

using TemplateObjet;
using DalvaFen;
using RepGestionBase;
using Filters;

namespace norteRo.StockMini
{
	/// <summary>
	/// Les arguments de réapprovisionnement sont la plupart des données cliniquement nécessaires aux outils
	/// de réapprovisionnement
	/// </summary>
	public class ReapproArgs : SerializableXml<ReapproArgs>
	{
        /// <summary>
        /// Méthode pour le calcul du stock de sécurité
        /// </summary>
        public ManageReappro.StockSecu StockSecuType;
        /// <summary>
        /// valeur du calcul pour stock de sécurité
        /// (dépend de stockSecuType)
        /// </summary>
        public int StockSecuValue;
		/// <summary>
		/// détermine si l'approvisionnement doit se faire par la méthode de base
		/// par transfert ou commande
		/// </summary>
        public ManageReappro.MethReappro MethodeReappro;
        /// <summary>
        /// permet d'avoir la date de réception d la MdA ou LFend
        /// </summary>
        public DateTime DatePrevLivraison;
        /// <summary>
        /// détermine le fournisseur avec qui contacter ou bien le magasin avec lequel on traite
        /// </summary>
        public int TypePriorite;
        /// <summary>
        /// détermine comment calculer les priorités en fonction du magasin ou du fournisseur
        /// </summary>
        public int ModeCalculPrioReappro;
        /// <summary>
        /// détermine la méthode de transfert
        /// la méthode permet de déterminer les articles traités et les quantités transférées
        /// </summary>
        public int ModeTransfert;
        /// <summary>
        /// Date à partir de laquelle on calcul la vente pour le seuil
        /// </summary>
        public DateTime DateRefVte;
        /// <summary>
        /// Date à partir de laquelle on calcul les MVT en fonction de leur prise en compte de la vente
        /// </summary>
        public DateTime DateRefMvt;
        /// <summary>
        /// Permet de filtrer plus finement les articles à réapprovisionner
        /// </summary>
        public string XMLFilter = "";
        /// <summary>
        /// Suite de 3 entier pour déterminer l'ordre des les priorités
        /// </summary>
        public ManagePrioFourn PrioritesFournisseur = new ManagePrioFourn();
        /// <summary>
        /// Suite de 3 entier pour déterminer l'ordre des les priorités
        /// </summary>
        public ManagePrioMag PrioritesMagasin = new ManagePrioMag();
        /// <summary>
        /// Permet de forcer un stock mini, en cas de modification via lots (actuellement, pas utilisé dans le réappro normal)
        /// -1 : pas cohérent
        /// </summary>
        public int ForcedStockMini = -1;
        /// <summary>
        /// Permet de forcer les articles avec un stock inf. à la quantité définie par ForceStockMiniInfA à avoir 
        /// un stock mini de 0, en cas de modification via lots (actuellement pas utilisé dans le réappro normal)
        /// </summary>
        public bool ForceStockMiniWhen0 = false;
        /// <summary>
        /// Associé à ForceStockMiniWhn0, permet de forcer les articles avec un stock inf. à la quantité
        /// mise dans ce champ à avoir un stock mini de 0. Attention, n'est valide que si ForceStockMiniWhen0 == true
        /// </summary>
        public int ForceStockMiniInfA = -1;
    }
}
