namespace CronDesigner.PreparationImpression
{
    /// <summary>
    /// Une préparation d'impression (table prepaimpression) telle que l'impression et le journal la lisent
    /// </summary>
    public class ParamsImpression
    {
        /// <summary>
        /// no_prepaimpression
        /// </summary>
        public readonly string NoPrepa;
        public readonly TypeImpression typeImpression;
        /// <summary>
        /// Travail d'impression préparé (XML)
        /// </summary>
        public readonly string XmlParams;
        public readonly string libelle;
        /// <summary>
        /// Nombre d'éléments à imprimer (pages et étiquettes)
        /// </summary>
        public readonly int nb;
        public readonly int nbpages;

        public ParamsImpression(string NoPrepa, TypeImpression typeImpression, string XmlParams, string libelle, int nb, int nbpages, string Complement1, string Complement2)
        {
            this.NoPrepa = NoPrepa;
            this.typeImpression = typeImpression;
            this.XmlParams = XmlParams;
            this.libelle = libelle;
            this.nb = nb;
            this.nbpages = nbpages;
        }
    }
}
