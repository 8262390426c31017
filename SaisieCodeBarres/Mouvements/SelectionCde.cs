using System;
using Listes;
using LoadResources;
using Mouvements.Utilitaires;

namespace Mouvements.ReceptionSurCommande
{
    /// <summary>
    /// Choix d'une commande fournisseur à recevoir ; une fois une commande liée, seules celles du
    /// même regroupement (entmulti) sont proposées.
    /// </summary>
    public class SelectionCde : SelectionEntete
    {
        private string _Entmulti;

        public SelectionCde(string Entmulti)
            : base(LoadPack.Translate("Sélection d'une commande"), "entcde AS e", "e.no_entcde")
        {
            _Entmulti = Entmulti ?? "";
            browseEntetes.AjouteColonne("e.code_ent", "Numéro", 90, ColumnCasing.Numeric).ForceFormat(Browse.FormatHeaderType.Code_Ent, "e");
            browseEntetes.AjouteColonne("e.libelle", "Libellé", 250, ColumnCasing.Normal);
            browseEntetes.AjouteColonne("e.date_ent", "Date", 100, ColumnCasing.Date);
            browseEntetes.AjouteColonne("e.entmulti", "Regroupement", 0, ColumnCasing.Numeric);
            browseEntetes.SqlAddWhere = _Entmulti == "" ? "e.quarantaine = 0"
                : string.Format("e.quarantaine = 0 AND e.entmulti = '{0}'", _Entmulti.Replace("'", "''"));
        }

        protected override void ApresChoix()
        {
            _Entmulti = Convert.ToString(browseEntetes.Items[browseEntetes.Selected].data[3].donnee);
        }

        /// <summary>no_entcde de la commande retenue, "" sans choix.</summary>
        public string No_EntCde
        {
            get { return Choix; }
        }

        /// <summary>Regroupement de la commande retenue.</summary>
        public string Entmulti
        {
            get { return _Entmulti; }
        }
    }
}
