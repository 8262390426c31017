/*
 * Shared enumerations and interfaces for the import, EDI and export code. Most enums carry a
 * Description attribute holding a French display label. TImp is a bit-flag set of import kinds:
 * each kind owns one bit, some are tagged through TagEdi with the EDIFACT messages that feed them,
 * and composite members group related bits. The EDI interfaces describe objects that write
 * themselves as EDI text using a UNA service string.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace mellaNia.Common
{
    /// <summary>
    /// Aucun is the first member, so a TBouton field left unassigned has the value Aucun (0).
    /// </summary>
    public enum TBouton
    {
        Aucun,
        Arrondi,
        Ref_Marque,
        Ref_Collection,
        Ref_Magasin,
        Ref_Saison,
        Ref_Sous_Famille,
        Ref_Categorie1,
        Ref_Categorie2,
        Ref_Categorie3,
        Ref_Categorie4,
        ParamEDI,
    }

    /// <summary>
    /// Aucun is the zero value here too, so an unset TypeParam reads as Aucun.
    /// </summary>
    public enum TypeParam
    {
        Aucun,
        Boolean,
        Entier,
        Bouton,
        Separateur,
        String,
        Encoding,
        Date,
        NormeEDI,
        ChequeCad,
    }

    /// <summary>
    /// Standard has no fixed layout and follows the system date format. The other members name
    /// their layout in the description, for example YYYYMMDD for an eight-digit date with no
    /// separator.
    /// </summary>
    public enum TDate
    {
        [Description("Date du systéme")]
        Standard,
        [Description("Format de Date AAAAMMDD")]
        YYYYMMDD,
        [Description("Format de Date AAAA-MM-DD")]
        YYYY_MM_DD,
        [Description("Format de Date AAMMDD")]
        YYMMDD,
    }

    /// <summary>
    /// The member names match the static encodings of System.Text.Encoding, with Default as the
    /// zero value.
    /// </summary>
    public enum TEncoding
    {
        [Description("Défaut (Code pasge ASCII du systéme actuel)")]
        Default,
        [Description("ASCII")]
        ASCII,
        [Description("BigEndianUnicode")]
        BigEndianUnicode,
        [Description("Unicode")]
        Unicode,
        [Description("UTF32")]
        UTF32,
        [Description("UTF7")]
        UTF7,
        [Description("UTF8")]
        UTF8,
    }

    public enum TSeparateur
    {
        [Description("Aucun")]
        Aucun,
        [Description("Virgule")]
        Virgule,
        [Description("Point virgule")]
        PointVirgule,
        [Description("Tabulation")]
        Tabulation,
        [Description("Espace")]
        Espace,
        [Description("Tube")]
        Tube,
    }

    /// <summary>
    /// These are UN/EDIFACT message types: price catalogue, purchase order, order response and
    /// despatch advice.
    /// </summary>
    public enum TypeEDIImport
    {
        [Description("PRICAT")]
        PRICAT,
        [Description("ORDERS")]
        ORDERS,
        [Description("ORDRSP")]
        ORDRSP,
        [Description("DESADV")]
        DESADV,
    }

    /// <summary>
    /// Each member uses its own bit, so kinds combine with the | operator. For example, Commande |
    /// Reception gives 0x6, and testing either bit on that value succeeds.
    /// </summary>
    [Flags]
    public enum TImp
    {
        Aucun = 0x0,
        [Description("Modèles")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Modele = 0x00000001,
        /// <summary>
        /// Commande is tagged with two message types, ORDERS and ORDRSP, so one import kind can map
        /// to several messages.
        /// </summary>
        [Description("Commandes")]
        [TagEdi(TypeEDIImport.ORDERS, TypeEDIImport.ORDRSP)]
        Commande = 0x00000002,
        [Description("Réceptions")]
        [TagEdi(TypeEDIImport.ORDRSP, TypeEDIImport.DESADV)]
        Reception = 0x00000004,
        [Description("Réceptions sur commandes")]
        [TagEdi(TypeEDIImport.ORDRSP, TypeEDIImport.DESADV)]
        RecCde = 0x00000008,
        [Description("Changements de prix")]
        [TagEdi("")]
        ChangementPrix = 0x00000010,
        [Description("Ventes")]
        [TagEdi("")]
        Vente = 0x00000020,
        [Description("Categories 1")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat1 = 0x00000040,
        [Description("Categories 2")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat2 = 0x00000080,
        [Description("Categories 3")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat3 = 0x00000100,
        [Description("Categories 4")]
        [TagEdi(TypeEDIImport.PRICAT)]
        Cat4 = 0x00000200,
        [Description("Sous-familles")]
        [TagEdi("")]
        RFS = 0x00000400,
        [Description("Marques")]
        [TagEdi("")]
        Marque = 0x00000800,
        [Description("Magasins")]
        [TagEdi("")]
        Magasin = 0x00001000,
        [Description("Collections")]
        [TagEdi("")]
        Collection = 0x00002000,
        [Description("Saisons")]
        [TagEdi("")]
        Saison = 0x00004000,
        [Description("Référenciers")]
        [TagEdi("")]
        Referencier = 0x00008000,
        [Description("Cartes pré-payées")]
        [TagEdi("")]
        CartesPrepayées = 0x00010000,
        [Description("Inventaire par code barres")]
        [TagEdi("")]
        Inventaire = 0x00020000,
        [Description("Chèque cadeaux, Avoir ...")]
        [TagEdi("")]
        ChequeCad = 0x00040000,
        [Description("Transfert")]
        [TagEdi("")]
        Transfert = 0x00080000,
        /// <summary>
        /// 0x7FFFFFFF sets every bit of a positive int, including bits no member declares yet, so
        /// every flag tests as present in All.
        /// </summary>
        All = 0x7FFFFFFF,
        /// <summary>
        /// 0x2 | 0x4 | 0x8 | 0x10 | 0x80000 = 0x8001E.
        /// </summary>
        Bons = Commande | Reception | RecCde | ChangementPrix | Transfert,
        /// <summary>
        /// The category bits 0x40 through 0x200 give 0x3C0, and the remaining bits raise the total
        /// to 0x7FC0.
        /// </summary>
        Structure = Cat1 | Cat2 | Cat3 | Cat4 | RFS | Marque | Magasin | Collection | Saison,
        /// <summary>
        /// Commandes externes (option de licence BO_modifier_CDE) et traçabilité, que nomme le
        /// paramétrage de la tâche (ArgsImportations) : aucun importateur ne les traite, sans
        /// description elles ne sont pas proposées (BrowseTImp).
        /// </summary>
        Import_Commande_Externe = 0x00100000,
        /// <summary>
        /// 0x200000 is the next free bit after 0x100000. Like every declared flag, it is already
        /// included in All.
        /// </summary>
        Import_Tracabilite = 0x00200000,
    };

}

namespace mellaNia.EDI.Block
{
    using mellaNia.Common;
    using System.Security.Cryptography.X509Certificates;
    /// <summary>
    /// Unlike IWriteEDI, a segment receives the UNA on each call instead of storing it.
    /// </summary>
    interface ISegment
    {
        string WriteEDI(UNA UNA);
    }
    interface IWriteEDI
    {
        string WriteEDI();
        void SetUNA(UNA UNA);
    }

    /// <summary>
    /// The WriteEDIs list has the same interface type as its owner, so writers can nest into a tree
    /// of any depth.
    /// </summary>
    interface IWriteEDIs : IWriteEDI
    {
        ListUNA<IWriteEDIs> WriteEDIs { get; }
    }
}

namespace mellaNia.ExportationEDI
{
    using System.ComponentModel;
    
    /// <summary>
    /// INVRPT and SLSRPT are the UN/EDIFACT inventory report and sales data report messages.
    /// </summary>
    public enum TypeExportEdit
    {
        [Description("Inventaire (Invrpt)")]
        Invrpt_35,
        [Description("Vente (Slsrpt)")]
        Slsrpt,
    }
}

namespace mellaNia.NextGenEDI.Structure
{
    public interface IBloque
    {
        string GetKeyShort();
        string GetKeyLong();
    }
}
