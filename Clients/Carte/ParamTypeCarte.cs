using IOLicence;
using Listes;
using Templates;

namespace Clients.Carte
{
    /// <summary>
    /// Liste des types de cartes de fidélité (menu Clients › Fidélisation › Type des cartes) ; un type s'ouvre dans sa fiche ParamTypeCarteModif.
    /// </summary>
    public class ParamTypeCarte : ManagingWindow
    {
        public ParamTypeCarte()
        {
            this.SuspendLayout();
            Clients.ListeOngletMembre.AjouteColonnes(this.browse, "t.libelle", "Type de carte", ColumnCasing.Normal);
            this.browse.SqlAddTable = "typecarte AS t";
            this.browse.SqlChampDeReference = "t.no_typecarte";
            this.browse.TypeFormSaisie = "Clients.Carte.ParamTypeCarteModif, Clients";
            this.Intro = "Les types de cartes définissent les avantages de fidélité donnés aux clients qui les portent.";
            this.Rights = CSTRights.Client_ParametrageCarte;
            this.Text = "Fenêtre des types de cartes";
            this.Name = "ParamTypeCarte";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
