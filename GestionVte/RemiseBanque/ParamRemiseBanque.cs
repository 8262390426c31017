/*
 * Sets up the list window for bank deposits (entremisebanque), with date, code and label columns
 * and er.no_entremisebanque as each row's key. Rows open in the edit form named by TypeFormSaisie.
 * The intro text, picture, title and required right are set between SuspendLayout and
 * ResumeLayout.
 */
using Templates;
using Listes;
using Browse;

namespace GestionVte.RemiseBanque
{
    /// <summary>
    /// Liste des remises en banque (entremisebanque), modifiées par ParamRemiseBanqueModif nommée
    /// dans TypeFormSaisie.
    /// </summary>
    public class ParamRemiseBanque : ManagingWindow
    {
        public ParamRemiseBanque()
        {
            SuspendLayout();
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.AjouteColonne("er.date", "Date", 90, ColumnCasing.Date);
            // Descending order on the date search column puts the newest deposits first.
            Recherche.OrdreCroissant = false;
            browse.ColonnesRecherche.Add(Recherche);
            browse.AjouteColonne("er.code_remise", "Code", 90, ColumnCasing.Normal);
            browse.AjouteColonne("er.libelle", "Libellé", 200, ColumnCasing.Normal);
            browse.SqlAddTable = "entremisebanque AS er";
            browse.SqlChampDeReference = "er.no_entremisebanque";
            browse.TypeFormSaisie = "GestionVte.RemiseBanque.ParamRemiseBanqueModif, GestionVte";
            Intro = "Les remises en banque regroupent les chèques et cartes déposés sur un compte bancaire.";
            Name = "ParamRemiseBanque";
            Picture = "paramModReg";
            Rights = IOLicence.CSTRights.Params_WriteListRemiseBanque;
            Text = "Fenêtre des remises en banque";
            ResumeLayout(false);
        }
    }
}
