/*
 * Bit flags for update choices; values combine with OR, and zero selects none.
 */
using System;

using DalvaFen;
using GestionBase;
using GestionBase.ClassWrite;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using LoadResources;

namespace zenbeVex
{
    [Flags]
    public enum OptionsMiseAJour
    {
        Aucune = 0,
        GenererDemandeTransfertAvecReliquats = 1,
        GenererCommandesFournisseur = 2
    }
}
