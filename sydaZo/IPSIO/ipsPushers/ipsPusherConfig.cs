/*
 * Pushes each site's configuration as a series of name/value entries instead of mapped columns.
 * ComputeGetDataQuery builds either the revision query (type 0) or a full site query that adds the
 * template path, currency and last sequence photo (types 1 and 2). CompletePushMessage runs the
 * query it receives and, for every row, appends fixed entries, flag-derived entries, payment
 * settings and the analytics id. It returns the ids of the sites it wrote.
 */
using LoadResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RepGestionSQL;
using System.Data;
using TemplateObjet;
using System.Web;

namespace sydaZo.IPSIO.ipsPushers
{
	class ipsPusherConfig : ipsPusher
	{
		/// <summary>
		/// Restricts rows to the site in {1}, joined with AND only when the base method reports it
		/// already wrote a condition; returning true tells callers a condition is now present.
		/// </summary>
		protected override bool ComputeAdditionalGetDataWhere(System.Text.StringBuilder StringToComplete, ipsSite Config)
		{
			if (base.ComputeAdditionalGetDataWhere(StringToComplete, Config))
				StringToComplete.Append(" AND ");
			StringToComplete.Append("t.no_si_site = {1}");
			return true;
		}

		public ipsPusherConfig()
			: base("config", "si_site", "t", 200, LoadPack.PseudoTranslate("Configurations"))
		{ }

		/// <summary>
		/// Writes one config element. Only the value is HTML-encoded, so the option name must
		/// contain no markup characters.
		/// </summary>
		private void AddConfig(PushMessage Message, string OptName, string Value)
		{
			Message.Append("<config>");
			Message.Append("<param_name>");
			Message.Append(OptName);
			Message.Append("</param_name>");
			Message.Append("<param_value>");
			Message.Append(HttpUtility.HtmlEncode(Value));
			Message.Append("</param_value>");
			Message.Append("</config>");
		}

		public override string ComputeGetDataQuery(ipsSite Config, int TypeQuery)
		{
			System.Text.StringBuilder QueryString = new StringBuilder();

			QueryString.Append("SELECT ");
			// Type 0 needs only the revision and site id; other types select the whole si_site row
			// plus joined columns used by CompletePushMessage.
			if (TypeQuery == 0)
				QueryString.Append("t.t_ipsrev, t.no_si_site ");
			else
				QueryString.Append("t.*, tpl.path, mn.symbole, mn.no_monnaies, (SELECT MAX(no_photo) FROM listesequencephoto WHERE no_sequencephoto = t.no_sequencephoto) AS no_photo, t.payment_config, t.params ");
			QueryString.Append("FROM si_site AS t ");
			QueryString.Append("LEFT JOIN si_template AS tpl ON (tpl.no_si_template = t.no_si_template) ");
			QueryString.Append("LEFT JOIN magasin AS m USING (no_magasin) ");
			QueryString.Append("LEFT JOIN monnaies AS mn USING (no_monnaies) ");
			QueryString.Append("WHERE ");

			switch (TypeQuery)
			{
				case 0:
					// Type 0 limits by site ids in {1}, revision above {0} and row count {2};
					// types 1 and 2 test a merge key or the primary key against the {0} list.
					QueryString.Append("t.no_si_site IN ({1}) AND ");
					QueryString.Append(TableAlias);
					QueryString.Append(".t_ipsrev > {0} ORDER BY t_ipsrev ASC LIMIT {2}");
					break;
				case 1:
					QueryString.Append(this.IPSMergeKey);
					QueryString.Append(" IN ({0}) ");
					break;
				case 2:
					QueryString.Append(TableAlias);
					QueryString.Append("." + SQLPrimaryKey + " IN ({0}) ");
					break;
				default: throw new ArgumentException();
			}

			return QueryString.ToString();
		}

		public override void CompletePushMessage(ProgressTraitment PushPreparationTraitment, IDbConnection SqlConnection, PushMessage Message, ipsSite Config, string Query, long revision, out List<string> UpdatedIds)
		{
			List<string> updatedIds = new List<string>();

			SQLDirectReader Reader = new SQLDirectReader(SqlConnection, Query.ToString());
			// The handler must be attached before Execute runs the query; it consumes every row of
			// the result.
			Reader.DatasTraitment += delegate(SQLDirectReader r, SQLReaderResult rs)
			{
				while (rs.DataReader.Read())
				{
					// The site id is recorded before its entries are written, and entries for one
					// site follow a fixed order.
					updatedIds.Add(rs.DataReader.GetString(rs.DataReader.GetOrdinal("no_si_site")));

					// ajout de la config
					AddConfig(Message, "THEME", rs.DataReader.GetString(rs.DataReader.GetOrdinal("path")));
					AddConfig(Message, "TITLE", rs.DataReader.GetString(rs.DataReader.GetOrdinal("title")));
					AddConfig(Message, "DESCRIPTION", rs.DataReader.GetString(rs.DataReader.GetOrdinal("description")));
					AddConfig(Message, "KEYWORDS", rs.DataReader.GetString(rs.DataReader.GetOrdinal("keywords")));
					AddConfig(Message, "ESTORE_ID", rs.DataReader.GetString(rs.DataReader.GetOrdinal("no_magasin")));
					AddConfig(Message, "ESTORE_MONEY_ID", rs.DataReader.GetString(rs.DataReader.GetOrdinal("no_monnaies")));
					AddConfig(Message, "ESTORE_MONEY_SYMBOLE", rs.DataReader.GetString(rs.DataReader.GetOrdinal("symbole")));
					AddConfig(Message, "PRODUCT_NEW", rs.DataReader.GetString(rs.DataReader.GetOrdinal("newproducts_days")));
					AddConfig(Message, "STOCK_METHOD", rs.DataReader.GetString(rs.DataReader.GetOrdinal("stock_method")));
					// CLOSED is read as an integer and sent as its decimal text.
					AddConfig(Message, "CLOSED", rs.DataReader.GetInt32(rs.DataReader.GetOrdinal("closed")).ToString());
					AddConfig(Message, "STOCK_DIFF", rs.DataReader.GetString(rs.DataReader.GetOrdinal("stock_differe")));
					AddConfig(Message, "SITE_MAIL", rs.DataReader.GetString(rs.DataReader.GetOrdinal("contact_mail")));

					// ajout de la photo vide
					string noPhoto = rs.DataReader.GetString(rs.DataReader.GetOrdinal("no_photo"));
					// If the read returns null, EMPTY_PHOTO_ID is sent as 0.
					if (noPhoto == null)
						noPhoto = "0";
					AddConfig(Message, "EMPTY_PHOTO_ID", noPhoto);

					// flags
					sydaZo.GestionCdes.Enums.FlagsConfigSite conf = (sydaZo.GestionCdes.Enums.FlagsConfigSite)rs.DataReader.GetInt32(rs.DataReader.GetOrdinal("flags"));
					// HANDLE_RESA is the inverse of the DoNotBlockReservation bit, while
					// PAYMENT_BON mirrors the PaiementBons bit; e.g. flags with only PaiementBons
					// set give HANDLE_RESA 1 and PAYMENT_BON 1.
					if ((conf & sydaZo.GestionCdes.Enums.FlagsConfigSite.DoNotBlockReservation) == 0)
						AddConfig(Message, "HANDLE_RESA", "1");
					else
						AddConfig(Message, "HANDLE_RESA", "0");
					if ((conf & sydaZo.GestionCdes.Enums.FlagsConfigSite.PaiementBons) == 0)
						AddConfig(Message, "PAYMENT_BON", "0");
					else
						AddConfig(Message, "PAYMENT_BON", "1");

					// paiement
					string paymentConfig = rs.DataReader.GetString(rs.DataReader.GetOrdinal("payment_config"));
					// Payment entries are added only when payment_config holds XML; the
					// deserialized object appends its own entries to the message.
					if (paymentConfig != null && paymentConfig != "")
					{
						sydaZo.Parametrage.PaymentsConfig.IPSPaymentConfig paymentConfigObj = SerializableXml<sydaZo.Parametrage.PaymentsConfig.IPSPaymentConfig>.LoadFromXMLWithError(paymentConfig);
						paymentConfigObj.CompleteConfig(Message);
					}

					// An empty params column keeps a default ConfigSite, so GOOGLE_A1 is still
					// written, using that object's default value.
					sydaZo.GestionCdes.ConfigSite params_ = new sydaZo.GestionCdes.ConfigSite();
					string paramsXml = rs.DataReader.GetString(rs.DataReader.GetOrdinal("params"));
					if (paramsXml != null && paramsXml != "")
						params_ = SerializableXml<sydaZo.GestionCdes.ConfigSite>.LoadFromXMLWithError(paramsXml);
					AddConfig(Message, "GOOGLE_A1", params_.GoogleAnalytics);
				}
			};

			Reader.Execute(PushPreparationTraitment);

			// The output list is assigned after Execute returns, so it holds the ids gathered
			// while rows were read.
			UpdatedIds = updatedIds;
		}
	}
}
