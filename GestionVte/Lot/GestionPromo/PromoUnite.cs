/*
 * Describes one rule of a promotion group: a required quantity, query strings, and sets of model
 * and sub-family numbers. Callers fill the sets with AddModeles and AddSousFamille, then test
 * articles with ExisteModele and ExisteRFS.
 */
using System.Collections.Generic;

namespace GestionVte.Lot.GestionPromo
{
    /// <summary>
    /// Une règle pour composer les promotions
    /// </summary>
    internal sealed class PromoUnite
    {
        #region Parent
        /// <summary>
        /// Set only by the second constructor; the parameterless one leaves it null.
        /// </summary>
        public readonly PromoGroup Parent = null;
        #endregion
        #region Requete pour cette promo
        internal string RequeteArticle = "";
        internal string RequeteRFS = "";
        #endregion
        /// <summary>
        /// Chaque règle à en condition de Qte Article en promotions
        /// </summary>
        public int Qte = 1;
        public string No_PromoUnite = "";
        #region Def des refs
        /// <summary>
        /// The dictionaries serve as sets: only the keys matter and every value is true.
        /// </summary>
        private Dictionary<string, bool> _Modeles = new Dictionary<string, bool>();
        private Dictionary<string, bool> _SousFamille = new Dictionary<string, bool>();
        #endregion

        #region Constructeur
        public PromoUnite()
        {

        }
        public PromoUnite(PromoGroup Parent)
        {
            this.Parent = Parent;
        }
        #endregion

        public bool ExisteModele(string No_Modele)
        {
            return _Modeles.ContainsKey(No_Modele);
        }
        /// <summary>
        /// Looks up the sub-family set, whatever the parameter is called.
        /// </summary>
        public bool ExisteRFS(string No_Modele)
        {
            return _SousFamille.ContainsKey(No_Modele);
        }
        internal void AddModeles(string No_Modele)
        {
            // The check avoids the ArgumentException that Dictionary.Add throws on a repeated key,
            // so adding twice is harmless.
            if (!_Modeles.ContainsKey(No_Modele))
                _Modeles.Add(No_Modele, true);
        }
        internal void AddSousFamille(string No_SousFamille)
        {
            if (!_SousFamille.ContainsKey(No_SousFamille))
                _SousFamille.Add(No_SousFamille, true);
        }
    }
}
