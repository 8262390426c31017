/*
 * Switches of site configuration held as bit flags; each member is a distinct power of two, so
 * 1|16 gives 17.
 */
using System;

namespace sydaZo.GestionCdes.Enums
{
    [Flags]
    public enum FlagsConfigSite
    {
        MailEnabled = 1,
        RatingPostModeration = 2,
        RatingEnabled = 4,
        PreparateurIsVendeur = 8,
        PaiementParCheque = 16,
        PaiementCC = 32,
        PaiementSwift = 64,
        PaiementBons = 128,
        DoNotBlockReservation = 256
    }
}
