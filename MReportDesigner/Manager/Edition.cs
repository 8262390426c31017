using IOLicence;
using ManagedReports.Constantes;
using TemplateObjet.Interfaces;

namespace RepMetier.Models
{
    /// <summary>
    /// Analyse rangée dans le catégoriseur des analyses (une ligne de mr_report, ou l'entrée "new"
    /// de création) : dossier, image, numéro, titre, modifiable ou non, UID d'export et options.
    /// </summary>
    public class Edition : ICategorizableItem
    {
        private readonly string _Id;
        private readonly string _Image;
        private readonly bool _IsEditable;

        public string Titre { get; set; }
        public string CategoryPath { get; set; }
        public string UidExport { get; private set; }
        public EMEditionOptions Options { get; private set; }

        public Edition(string CategoryPath, string Image, string Id, string Titre, bool IsEditable, string UidExport, EMEditionOptions Options)
        {
            this.Titre = Titre;
            _Image = Image;
            _Id = Id;
            this.CategoryPath = CategoryPath;
            _IsEditable = IsEditable;
            this.UidExport = UidExport;
            this.Options = Options;
        }

        public string Id { get { return _Id; } }
        public string Image { get { return _Image; } }
        public bool IsEditable { get { return _IsEditable; } }

        /// <summary>
        /// La requête de chargement ne retient que les analyses visibles par l'utilisateur
        /// </summary>
        public bool IsEnabled(Rights rights)
        {
            return true;
        }
    }
}
