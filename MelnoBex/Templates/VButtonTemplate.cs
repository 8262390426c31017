using System.ComponentModel;
using System.Windows.Forms;
using LoadResources;

namespace MelnoBex.Templates
{
    /// <summary>
    /// Bouton standard : choisir ButtonTemplate lui donne l'icône et le libellé du
    /// modèle (Valider, Annuler, Fermer...). Les propriétés posées ensuite restent libres ;
    /// le DialogResult reste celui posé par la fenêtre.
    /// </summary>
    public class VButtonTemplate : VButton
    {
        private VButtonTemplateType _ButtonTemplate = VButtonTemplateType.OK;

        [Browsable(true), DefaultValue(VButtonTemplateType.OK), Description("Modèle du bouton : icône et libellé"), Category("Apparence")]
        public VButtonTemplateType ButtonTemplate
        {
            get { return _ButtonTemplate; }
            set
            {
                _ButtonTemplate = value;
                AppliqueModele();
            }
        }

        public VButtonTemplate()
        {
            ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        private void AppliqueModele()
        {
            string Icone, Libelle;
            switch (_ButtonTemplate)
            {
                case VButtonTemplateType.OK: Icone = "Ok"; Libelle = "&Valider"; break;
                case VButtonTemplateType.Add: Icone = "Creer"; Libelle = "A&jouter"; break;
                case VButtonTemplateType.Cancel: Icone = "Annuler"; Libelle = "&Annuler"; break;
                case VButtonTemplateType.Apply: Icone = "Appliquer"; Libelle = "A&ppliquer"; break;
                case VButtonTemplateType.Close: Icone = "Fermer"; Libelle = "&Fermer"; break;
                case VButtonTemplateType.Select: Icone = "Ok"; Libelle = "Sé&lectionner"; break;
                case VButtonTemplateType.Create: Icone = "Creer"; Libelle = "&Créer"; break;
                case VButtonTemplateType.Modify: Icone = "Modifier"; Libelle = "&Modifier"; break;
                case VButtonTemplateType.Delete: Icone = "Supprimer"; Libelle = "&Supprimer"; break;
                case VButtonTemplateType.DeleteAll: Icone = "Supprimer"; Libelle = "&Tout supprimer"; break;
                case VButtonTemplateType.Restauration: Icone = "Restauration"; Libelle = "&Restaurer"; break;
                case VButtonTemplateType.Edition: Icone = "imprimer"; Libelle = "&Editer"; break;
                case VButtonTemplateType.CronTab: Icone = "calendrier"; Libelle = "&Planifier"; break;
                case VButtonTemplateType.See: Icone = "Modifier"; Libelle = "&Voir"; break;
                case VButtonTemplateType.Clone: Icone = "Creer"; Libelle = "&Dupliquer"; break;
                default: return;
            }
            Text = LoadPack.Translate(Libelle);
            ImageFromIconPack = Icone;
        }
    }
}
