using MelnoBex;
using TemplateObjet;
using RepGestionBase.Utilitaire.TacheCron;
using mellaNia.TacheCron;

namespace Referencier.Utilitaires
{
    /// <summary>
    /// Arguments de la tâche « Importation de photos » (CronArgsPhotoParDossier) : le serveur FTP
    /// ou, sans serveur, le dossier où sont les photos, les fichiers pris, la forme de leur nom,
    /// et les options de suppression et de remplacement.
    /// </summary>
    public partial class ArgsPhotoParDossier : VUserControl, ICronConfControl
    {
        private CronArgsPhotoParDossier _OptionPhoto = null;

        public ArgsPhotoParDossier()
        {
            InitializeComponent();
        }

        public void PostData(string NoProfil)
        {
        }

        /// <summary>
        /// Remplit le panneau depuis le XML enregistré ; un XML absent ou illisible donne des
        /// arguments neufs.
        /// </summary>
        public void LoadFromString(string XML)
        {
            _OptionPhoto = SerializableXml<CronArgsPhotoParDossier>.LoadFromXML(XML);
            if (_OptionPhoto == null)
                _OptionPhoto = new CronArgsPhotoParDossier();
            ftpConfigurator1.URL = _OptionPhoto.URL;
            vNameFiles.Text = _OptionPhoto.NameFiles;
            vFormeNom.Text = _OptionPhoto.FormeNom;
            vSupFile.Checked = _OptionPhoto.DeleteServeur;
            vModifier.Checked = _OptionPhoto.Modifier;
        }

        public string SaveToString()
        {
            _OptionPhoto.URL = ftpConfigurator1.URL;
            _OptionPhoto.NameFiles = vNameFiles.Text;
            _OptionPhoto.FormeNom = vFormeNom.Text;
            _OptionPhoto.DeleteServeur = vSupFile.Checked;
            _OptionPhoto.Modifier = vModifier.Checked;
            return _OptionPhoto.ToXml();
        }
    }
}
