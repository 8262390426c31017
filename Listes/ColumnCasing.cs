/*
 * Lists the display styles a column can use; BListViewModule.formatText switches on them, and any
 * value without a case there, such as Normal, falls back to the value's ToString.
 */
using System;

namespace Listes
{
    public enum ColumnCasing
    {
        Lower = 0,
        Normal = 1,
        Upper = 2,
        Style = 3,
        StylePrenom = 4,
        Date = 5,
        DateTime = 6,
        LocalizedDateTime = 7,
        Heure = 8,
        Numeric = 9,
        Entier = 10,
        Monetaire = 11,
        Pourcentage = 12,
        ProcString = 13 ,
        ProcNumeric = 14 ,
        ProcGT = 15 ,
        Boolean = 16,
        SelonType = 17,
        Numeric0 = 18,
        Entier0 = 19,
        Duree = 20,
        StringOrdre = 21 ,
        ProcMonnaies =22,
        DateSiFuture = 23,
        
    }

    

}
