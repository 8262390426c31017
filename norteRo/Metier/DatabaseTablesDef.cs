using System;

namespace norteRo.Metier
{
    /// <summary>
    /// Noms des tables de la base utilisés par les métiers (TRefTable, GetTables).
    /// </summary>
    public static class DatabaseTablesDef
    {
        public static class Tables
        {
            public const string facture = "facture";
            public const string ligvtefacture = "ligvtefacture";
            public const string mvtmagasinfacture = "mvtmagasinfacture";
        }
    }
}
