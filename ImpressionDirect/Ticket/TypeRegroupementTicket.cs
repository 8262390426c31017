namespace ImpressionDirect.Ticket
{
    /// <summary>
    /// Regroupement des lignes du ticket (TicketEpson) : aucun, par marque ou par sous-famille.
    /// </summary>
    public enum TypeRegroupementTicket
    {
        Aucun,
        RFS,
        Marque
    }
}
