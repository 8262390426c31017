using System;

namespace IOLicence.Distribution
{
    /// <summary>
    /// Fichier de distribution : enveloppe les données d'un objet (paramètres d'une édition,
    /// formats d'étiquettes...) pour les échanger entre installations.
    /// </summary>
    /// <typeparam name="T">Type des données distribuées</typeparam>
    public class DistributionFile<T> where T : new()
    {
        /// <summary>
        /// Les données distribuées
        /// </summary>
        public T Data;

        /// <summary>
        /// Fichier de distribution vide, prêt à être rempli
        /// </summary>
        public DistributionFile()
        {
            Data = new T();
        }

        /// <summary>
        /// Fichier de distribution des données passées
        /// </summary>
        public DistributionFile(T Data)
        {
            this.Data = Data;
        }
    }
}
