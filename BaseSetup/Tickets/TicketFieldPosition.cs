/*
 * Lists the sections of a ticket, each tagged with a French display description read through
 * System.ComponentModel and a TicketFieldPositionArgs set of boolean flags.
 */
namespace BaseSetup.Tickets
{
    public enum TicketFieldPosition
    {
        [System.ComponentModel.Description("Entête du ticket"), TicketFieldPositionArgs(false)]
        Header,
        /// <summary>
        /// Body and TVA are the only positions passing three true arguments; Reglements passes a
        /// single true, and Header, Client, Fidelite and Footer pass false.
        /// </summary>
        [TicketFieldPositionArgs(true, true, true), System.ComponentModel.Description("Articles")]
        Body,
        [TicketFieldPositionArgs(true, true, true), System.ComponentModel.Description("Détail TVA")]
        TVA,
        [TicketFieldPositionArgs(true), System.ComponentModel.Description("Règlements")]
        Reglements,
        [TicketFieldPositionArgs(false), System.ComponentModel.Description("Client")]
        Client,
        [TicketFieldPositionArgs(false), System.ComponentModel.Description("Fidélité")]
        Fidelite,
        [TicketFieldPositionArgs(false), System.ComponentModel.Description("Pied du ticket")]
        Footer
    }
}
