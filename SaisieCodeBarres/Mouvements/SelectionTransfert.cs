using DalvaFen;
using Listes;
using LoadResources;
using TemplateObjet;

namespace Mouvements.Utilitaires
{
    /// <summary>
    /// Choix d'un transfert à lier à la saisie d'un transfert de type Operation.
    /// </summary>
    public class SelectionTransfert : SelectionEntete
    {
        public SelectionTransfert(OpTra Operation)
            : base(LoadPack.Translate("Transferts liés") + " : " + LoadPack.Translate(Operation.ReturnDescription()), "enttra AS e", "e.no_enttra")
        {
            browseEntetes.AjouteColonne("e.code_ent", "Numéro", 90, ColumnCasing.Numeric);
            browseEntetes.AjouteColonne("e.libelle", "Libellé", 250, ColumnCasing.Normal);
            browseEntetes.AjouteColonne("e.date_ent", "Date", 100, ColumnCasing.Date);
            browseEntetes.SqlAddWhere = "e.quarantaine = 0";
        }

        /// <summary>no_enttra du transfert retenu.</summary>
        public string No_EntTra
        {
            get { return Choix; }
        }
    }
}
