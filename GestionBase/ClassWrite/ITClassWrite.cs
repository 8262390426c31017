using System;
using System.Collections.Generic;
using System.Data;
using TemplateObjet;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Un objet écrit en base (TClassWrite) ou une liste de tels objets (TClassWrites) : un objet
    /// parcourt ses champs de ce type pour lire ses liens avec lui (jointures, construction) et
    /// pour écrire leurs instructions avec les siennes.
    /// </summary>
    public interface ITClassWrite
    {
        bool IsGetModif();
        bool IsCreateInstruction();
        Instructions InstructionWrite();
        string Conditions { get; set; }
        string GetAliasTable();
        string SqlChamp();
        string SqlJoin(string TableLien, string No_Lien, ref int Cpt);
        void Construction(IDataReader Reader, HashTableClone ListeChampRequete, List<ITClassWrites> ListSDs);
        void ForceNew();
        object CloneLecture();
    }

    /// <summary>
    /// Une liste d'objets écrits en base : elle est lue par sa propre requête, après celle de
    /// l'objet qui la porte (ExecuteReader sur le même lecteur).
    /// </summary>
    public interface ITClassWrites : ITClassWrite
    {
        SQLDirectReader Traitment { get; set; }
        void ExecuteReader();
    }
}
