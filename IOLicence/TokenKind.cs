/*
 * Names the kinds of licence token, each with a French Description label. Members are numbered
 * implicitly from 0 (Caisse) to 9 (PLATINE), so inserting one mid-list renumbers every member
 * after it.
 */
using System;
using System.ComponentModel;

namespace IOLicence
{
    public enum TokenKind
    {
        [Description("Caisse")]
        Caisse,
        [Description("Central")]
        Central,
        [Description("Poste de gestion")]
        Gestion,
        [Description("Console")]
        Console,
        [Description("Showroom")]
        Showroom,
        [Description("Poste de consultation")]
        Consultation,
        [Description("Console de négoce")]
        Negoce,
        [Description("Sans synchronisation")]
        NoSync,
        [Description("Service de réplication")]
        SERVICE,
        [Description("Platine")]
        PLATINE,
    }
}
