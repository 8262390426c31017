namespace TemplateObjet.ParamsControl.TypeParametre
{
    /// <summary>
    /// Options d'impression et de validité d'un type de bon (chèque cadeau, avoir, arrhes…).
    /// </summary>
    public class OptionsBon
    {
        /// <summary>
        /// Support d'impression du bon.
        /// </summary>
        public enum TSupport
        {
            Ticket = 0
        }

        public string Titre = "";
        public string TextDebutTicket = "";
        public string TextFinTicket = "";
        public TSupport Support = TSupport.Ticket;
        /// <summary>
        /// Durée de validité du bon, en jours.
        /// </summary>
        public int NombreJours = 0;
    }
}
