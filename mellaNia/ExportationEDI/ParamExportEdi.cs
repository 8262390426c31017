using System.Data;
using TemplateObjet;
using RepGestionBase;
using mellaNia.TacheCron;
using mellaNia.Utilitaire;

namespace mellaNia.ExportationEDI
{
    /// <summary>
    /// Paramètres d'une exportation EDI, remplis par la tâche automatisée (TacheCronExportEDI)
    /// et lus par l'exportateur : arguments de la tâche, traitement en cours, environnement du
    /// service, connexion SQL, réplicateur (numéros EDI, journal) et fichier à écrire.
    /// </summary>
    public class ParamExportEdi
    {
        public CronArgsExportEDI CronArgsExportEDI = null;
        public ProgressTraitment CronTraitment = null;
        public RepEnvironment RepEnvironment = null;
        public IDbConnection SqlConnection = null;
        public IEReplicateur IEReplicateur = null;
        /// <summary>Chemin complet du fichier EDI écrit par l'exportation</summary>
        public string NameFileComplet = "";
    }
}
