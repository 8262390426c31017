using System;

namespace evleNex
{
    /// <summary>
    /// Types des codes (code.type, valeurs de DalvaFen.TTypeDeCode) sous lesquels un code lu dans un
    /// fichier de ventes est cherché : comme l'import EDI des ventes (mellaNia IVente), le code
    /// EAN 13 du produit ou la référence portée par le colis.
    /// </summary>
    public static class TypeCode
    {
        public const int Produit = (int)DalvaFen.TTypeDeCode.EAN13;
        public const int Colis = (int)DalvaFen.TTypeDeCode.Reference;
    }
}
