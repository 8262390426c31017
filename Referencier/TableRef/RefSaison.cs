/*
 * Sets up the shared mapping screen for seasons. The browse query joins each ref_saison row to its
 * referencier parameter, its supplier and its season. _DataRef tells the entry form which table,
 * code column, id column and lookup to use.
 */
using Browse;
using AvTextBox;

namespace Referencier.TableRef
{
    /// <summary>
    /// Classe référencant le mapping des saisons
    /// </summary>
    public class RefSaison : RefMappage
    {
        protected override void SetHandledCategorySpecifics()
        {
            Text = LoadResources.LoadPack.Translate("Mappage des saisons");
            Intro = LoadResources.LoadPack.Translate("Gérer ici les mappages des saisons.");

            browse.SqlAddTable = "ref_saison AS r LEFT JOIN param_referencier AS pr ON(r.no_param_referencier = pr.no_param_referencier) LEFT JOIN fournisseur AS f ON(f.no_fournisseur = pr.no_fournisseur) LEFT JOIN saison AS c ON(r.no_saison = c.no_saison)";
            browse.SqlChampDeReference = "no_ref_saison";
            bChamp.ChampSQL = "r.code_saison";

            AutoFormat.ForceFormat(bRef, FormatHeaderType.Saison, new string[] { "c" });
            _DataRef.Code = "code_saison";
            _DataRef.Table = "ref_saison";
            _DataRef.TableRecherche = AvRechFile.table.Saison;
            // SaisieRef strips the ref_ prefix from this id, so no_ref_saison gives no_saison, the
            // column that the browse query joins to the saison table.
            _DataRef.IdTable = "no_ref_saison";
        }
    }
}
