using CronDesigner.LocalControls;
using piu_Pririfen;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace Pririfen
{
    /// <summary>
    /// Options de la tâche « Pririfen importation client » (046 TachePririfenClient) : le serveur
    /// FTP ou, sans serveur, le dossier des fichiers « client » + code partenaire, et les magasins
    /// du partenaire.
    /// </summary>
    public class ArgsPririfenClient : ArgsPririfenBase, ICronConfControl
    {
        private FTPConfigurator ftpConfigurator;
        private MappingMagasins mappingMagasins;

        private CronArgsPririfenClient _data = new CronArgsPririfenClient();

        public ArgsPririfenClient()
        {
            ftpConfigurator = AddLigne("Serveur ou dossier", new FTPConfigurator(), 144);
            mappingMagasins = AddLigne("Mapping Magasin et associé", new MappingMagasins(), 95);
        }

        public void PostData(string NoProfil)
        {
        }

        public void LoadFromString(string XML)
        {
            _data = SerializableXml<CronArgsPririfenClient>.LoadFromXML(XML) ?? new CronArgsPririfenClient();
            ftpConfigurator.URL = _data.URL;
            mappingMagasins.Mapping = _data.MappingMagasin;
        }

        public string SaveToString()
        {
            _data.URL = ftpConfigurator.URL;
            _data.MappingMagasin = mappingMagasins.Mapping;
            return _data.ToXml();
        }
    }
}
