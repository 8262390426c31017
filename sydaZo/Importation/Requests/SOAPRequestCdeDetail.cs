/*
 * Adds one product line to an order being imported. It checks the product and size numbers and
 * loads the product for the order's site and the size. It then reads the two tax multipliers for
 * the product's model in the country of the site's store. Finally it passes the quantity, the
 * prices converted from hundredths and the multipliers to FixeQte.
 */
using System;
using System.Data;

using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;

using sydaZo.GestionCdes;

using VReport;

using InfosReaders;

using LoadResources;
using TemplateObjet;

namespace sydaZo.Importation.Requests
{
	public class SOAPRequestCdeDetail : SOAPRequestWithinCde
	{
		public string NoCritmod = "";
		public string NoLibTaille = "";
		public int Qty = 0;
		/// <summary>
		/// Prices arrive in hundredths to avoid decimals in XML; 1999 becomes 19.99 when divided by
		/// 100 below.
		/// </summary>
		public int PVUTTCNormalx100 = 0;
		public int PVUTTCx100 = 0;

		public override string HumanName()
		{
			return LoadPack.Translate("Détail d'une commande");
		}

		public override void ProcessWithinCde(CommandeClient CurrentCde, ContexteMetier Context, IDbConnection SqlConnection)
		{
			// recherche produit
			_AssureIsANo("NoCritmod", NoCritmod);
			_AssureIsANo("NoLibTaille", NoLibTaille);
			// A product not found for the order's site rejects the whole order.
			InfosProduit IP = InfosProduit.CreateFromNo(Context.ProgressTraitment, Context.Pool, CurrentCde.SiteInternet.NoSite, NoCritmod);
			if (IP == null)
				throw new SOAPException(LoadPack.Translate("Tous les articles de la commande ne sont pas trouvables dans la base !"));


			InfosTaille IT = InfosTaille.CreateFromNo(Context.ProgressTraitment, Context.Pool, NoLibTaille);

			// -1 marks "not read". Because the query returns 1 plus a rate, or 1 when no tax
			// applies, -1 only survives when no critmod row is returned.
			decimal taxe1 = -1, taxe2 = -1;
			// chargement tva
			SQLDirectReader SqlReader = new SQLDirectReader(Context.Pool, String.Format(
				"SELECT 1::numeric + COALESCE(tt1.taux, 0::numeric) AS taxe1, 1::numeric + COALESCE(tt2.taux, 0::numeric) AS taxe2 " + 
				"FROM critmod c " + 
				"LEFT JOIN modele mod ON (mod.no_modele = c.no_modele) " + 
				"LEFT JOIN magasin AS monmag ON (monmag.no_magasin = '{1}') " + 
				"LEFT JOIN taxe t1 ON (t1.no_groupe_taxe = mod.no_groupe_taxe AND t1.no_pays = monmag.no_pays AND t1.quarantaine = 0 AND t1.ordre = 1) " + 
				"LEFT JOIN taxe t2 ON (t2.no_groupe_taxe = mod.no_groupe_taxe AND t2.no_pays = monmag.no_pays AND t2.quarantaine = 0 AND t2.ordre = 10) " + 
				"LEFT JOIN tauxtaxe tt1 ON (tt1.no_taxe = t1.no_taxe AND tt1.date IN (SELECT MAX(tt.date) FROM tauxtaxe AS tt WHERE tt.date <= now() AND tt.no_taxe = t1.no_taxe AND tt.quarantaine = 0)) " + 
				"LEFT JOIN tauxtaxe tt2 ON (tt2.no_taxe = t2.no_taxe AND tt2.date IN (SELECT MAX(tt.date) FROM tauxtaxe AS tt WHERE tt.date <= now() AND tt.no_taxe = t2.no_taxe AND tt.quarantaine = 0)) " +
				"WHERE c.no_critmod = '{0}'", IP.NoCritmod, CurrentCde.SiteInternet.Magasin.NoMagasin));
			// For each tax slot, the query takes the latest rate dated up to now that is not
			// quarantined. Order 1 fills taxe1 and order 10 fills taxe2. For example, a rate of
			// 0.2 gives a multiplier of 1.2.
			SqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				while (SqlDataResult.DataReader.Read())
				{
					taxe1 = SqlDataResult.DataReader.GetDecimal(0);
					taxe2 = SqlDataResult.DataReader.GetDecimal(1);
				}
			};
			SqlReader.Execute(Context.ProgressTraitment);

			// A product without this row rejects the order.
			if (taxe1 == -1 || taxe2 == -1)
				throw new SOAPException(LoadPack.Translate("Informations de taxes introuvables pour au moins un des articles ?!"));

			// finalisation des traitements
			CurrentCde.FixeQte(
				IP,
				IT,
                Qty,
                new DetailLigneCommandeClient.DetailCommandeClientArgs(
					(decimal)this.PVUTTCx100 / 100, 
					(decimal)this.PVUTTCNormalx100 / 100, 
					taxe1, 
					taxe2, 
					System.DateTime.MinValue, 
					StatutVte.Normal));
		}
	}
}
