/*
 * Collects the reception and order entries attached to one schedule number and shows them as rows
 * of a list view. GetListForEntech runs two queries one after the other, first on received
 * movements and then on order headers, and both append to one shared list. Receptions therefore
 * come before orders in the result. The per-line callback then copies each entry's six fields into
 * fixed columns of a list line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalvaFen;
using LienSGBDM;
using RepGestionSQL;
using DesignProgress;
using Listes;
using LoadResources;
using TemplateObjet;
using RepClient;
using Filters;

namespace Echeancier
{
    public class BrowseMemListeBons : BrowseMem<BonEcheancierInfo>
    {
        public BrowseMemListeBons()
        {
            // Registering the handler here means every row this browser builds is filled by the
            // method below, for the whole life of the object.
            AppelLigneParLigne += new TAppelLigneParLigne(BrowseMemListeBons_AppelLigneParLigne);
        }

        /// <summary>
        /// Column order is fixed as type, collection, entry code, quantity, purchase price, label;
        /// changing an index moves that value into another column.
        /// </summary>
        void BrowseMemListeBons_AppelLigneParLigne(List<BonEcheancierInfo> Liste, BonEcheancierInfo DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.Type;
            Ligne.data[1].donnee = DonneeDansListe.Collection;
            Ligne.data[2].donnee = DonneeDansListe.Code_Ent;
            Ligne.data[3].donnee = DonneeDansListe.Qte;
            Ligne.data[4].donnee = DonneeDansListe.PA;
            Ligne.data[5].donnee = DonneeDansListe.Libelle;
        }
        #region GetListForEntech
        public static List<BonEcheancierInfo> GetListForEntech(Traitment Source, string NoEntEch)
        {
            // Both query handlers append to this single list, so it holds all receptions first and
            // then all orders.
            List<BonEcheancierInfo> res = new List<BonEcheancierInfo>();

            string query = string.Format(
                "SELECT c.libelle, e.code_ent, e.qt_liv, e.pa, e.libelle FROM entmvt AS e "
                + "LEFT JOIN collection AS c ON (e.no_collection = c.no_collection) "
                + "WHERE e.no_entech = {0}",
                NoEntEch);
            SQLDirectReader Req = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, query);
            Req.DatasTraitment +=
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        BonEcheancierInfo bonInfo = new BonEcheancierInfo();
                        bonInfo.Type = LoadPack.Translate("Réception");
                        bonInfo.Collection = SqlDataResult.DataReader.GetString(0);
                        // The stored code packs two numbers: the low 14 bits (mask 0x3fff) give
                        // the part before the dash, and the remaining bits, shifted down by 14,
                        // give a six-digit zero-padded part; for example 16385 yields "1-000001".
                        bonInfo.Code_Ent = string.Format("{0}-{1:000000}", (SqlDataResult.DataReader.GetInt64(1) & 0x3fff), (SqlDataResult.DataReader.GetInt64(1) >> 14));
                        bonInfo.Qte = SqlDataResult.DataReader.GetInt32(2);
                        bonInfo.PA = SqlDataResult.DataReader.GetDecimal(3);
                        bonInfo.Libelle = SqlDataResult.DataReader.GetString(4);
                        res.Add(bonInfo);
                    }
                };
            // The handler above fills res from this query's rows; the order query below then
            // reuses the Req variable with a new reader.
            Req.Execute(Source);

            // For an order, the quantity is ordered minus cancelled, so 10 ordered with 3
            // cancelled gives 7, while receptions use the delivered quantity.
            query = string.Format(
                "SELECT c.libelle, e.code_ent, e.qt_cde - e.qt_ann, e.pa, e.libelle FROM entcde AS e "
                + "LEFT JOIN collection AS c ON (e.no_collection = c.no_collection) "
                + "WHERE e.no_entech = {0}",
                NoEntEch);
            Req = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, query);
            Req.DatasTraitment +=
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        BonEcheancierInfo bonInfo = new BonEcheancierInfo();
                        bonInfo.Type = LoadPack.Translate("Commande");
                        bonInfo.Collection = SqlDataResult.DataReader.GetString(0);
                        bonInfo.Code_Ent = string.Format("{0}-{1:000000}", (SqlDataResult.DataReader.GetInt64(1) & 0x3fff), (SqlDataResult.DataReader.GetInt64(1) >> 14));
                        bonInfo.Qte = SqlDataResult.DataReader.GetInt32(2);
                        bonInfo.PA = SqlDataResult.DataReader.GetDecimal(3);
                        bonInfo.Libelle = SqlDataResult.DataReader.GetString(4);
                        res.Add(bonInfo);
                    }
                };
            Req.Execute(Source);

            return res;
        }
        #endregion
    }

    /// <summary>
    /// Row holder for one entry; Type carries the translated "Réception" or "Commande" label set by
    /// GetListForEntech.
    /// </summary>
    public class BonEcheancierInfo
    {
        public string Type;
        public string Collection;
        public string Code_Ent;
        public int Qte;
        public decimal PA;
        public string Libelle;
    }
}
