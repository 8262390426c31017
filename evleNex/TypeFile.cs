using System;

namespace evleNex
{
    /// <summary>
    /// Type des fichiers déjà intégrés (filecontrol.type). La colonne porte aussi les types
    /// d'importation EDI (mellaNia.Common.TImp, un bit par type jusqu'à Transfert = 0x00080000) :
    /// l'import de données Ralvemex prend le bit suivant pour ne pas se confondre avec eux.
    /// </summary>
    public enum TypeFile
    {
        DataImport = 0x00100000
    }
}
