using System;

using RepGestionSQL;
using System.Data;

using DalvaFen;
using TemplateObjet.ParamsControl;

using logger;


namespace RepGestionBase.Replication
{
	/// <summary>
	/// Calcul de PAMP
	/// </summary>
	public class InstMajPAMP : InstructionIU
	{
		/// <summary>
		/// Constructeur d'instruction pour le metier InstMajPAMP
		/// </summary>
		public InstMajPAMP()
		{
		}

		/// <summary>
		/// Constructeur d'instruction pour le metier InstMajPAMP sans differenciation de taille
		/// </summary>
		/// <param name="No_CritMod">Identifiant de la fiche article à mettre a jour</param>
		/// <param name="No_Magasin">Identifiant du magasin pour le calcul</param>
		/// <param name="PA">Prix d'achat à prendre en compte dans le calcul</param>
		/// <param name="Qte">Quantite à prendre en compte dans le calcul</param>
		public InstMajPAMP(string No_CritMod, string No_Magasin, decimal PA, Int32 Qte) :
			base("article", new Field[] { new Field("no_critmod", No_CritMod), new Field("no_magasin", No_Magasin), new Field("pa", PA), new Field("qte", Qte) })
		{
		}

		/// <summary>
		/// Constructeur d'instruction pour le metier InstMajPAMP avec differenciation de taille
		/// </summary>
		/// <param name="No_CritMod">Identifiant de la fiche article à mettre a jour</param>
		/// <param name="No_Magasin">Identifiant du magasin pour le calcul</param>
		/// <param name="No_LibTaille">Identifiant de la taille</param>
		/// <param name="PA">Prix d'achat à prendre en compte dans le calcul</param>
		/// <param name="Qte">Quantite à prendre en compte dans le calcul</param>
		public InstMajPAMP(string No_CritMod, string No_Magasin, string No_LibTaille, decimal PA, Int32 Qte) :
			base("article", new Field[] { new Field("no_critmod", No_CritMod), new Field("no_magasin", No_Magasin), new Field("no_libtaille", No_LibTaille), new Field("pa", PA), new Field("qte", Qte) })
		{
		}

		/// <summary>
		/// Creation de l'instruction select pour IStandardTable
		/// </summary>
		protected internal override string _SqlQuery()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Protection des valeurs inserees dans une requete SQL
		/// </summary>
		static string ProtegeSql(string Value)
		{
			if (Value == null) return null;
			return Value.Replace("'", "''");
		}

		/// <summary>
		/// Creation de l'instruction
		/// </summary>
		protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
		{
			string sql = "";

			try
			{
				_InitEnvironement(Operation);

				// Par sécurité pour les reprises
				const decimal TAUX_OVERFLOW = 4;

				NoReturn nr = new NoReturn(this, Table);
				_ChangeNumeroKey();

				string No_CritMod = ProtegeSql(_Fields.ValeurChamp("no_critmod"));
				string No_Magasin = ProtegeSql(_Fields.ValeurChamp("no_magasin"));
				string No_LibTaille = ProtegeSql(_Fields.ValeurChamp("no_libtaille"));

				decimal Pa = DalvaFen.StringSQL.SQLToDecimal(_Fields.ValeurChamp("pa"));
				Int32 Qte = Convert.ToInt32(_Fields.ValeurChamp("qte"));

				if (Qte != 0)
				{
					// Par defaut l'article est un taille libre
					string AttributionPampCompl = "";
					string AttributionPamp = "";

					if (No_LibTaille != null && No_LibTaille != "" && No_LibTaille != "%nil%")
					{
						// on ne prend que le qte taille pour le summ
						AttributionPampCompl = String.Format(" AND no_libtaille = '{0}'", No_LibTaille);
						AttributionPamp = "pamp";
					}
					else AttributionPamp = "case when pampok THEN 0 ELSE pamp END";

					IDbCommand Command = _Operation._SqlConnection.CreateCommand();
					sql = String.Format("SELECT MAX({3}), SUM(stock) FROM article WHERE no_critmod = '{0}' AND no_magasin = '{1}'{2}", No_CritMod, No_Magasin, AttributionPampCompl, AttributionPamp);
					Command.CommandText = sql;

					IDataReader Reader = null;

					decimal PampCalcul = 0;
					Int32 StokCalcul = 0;
					try
					{
						Reader = Command.ExecuteReader();

						if (Reader.Read() == true)
						{
							PampCalcul = Reader.GetDecimal(0);
							StokCalcul = Reader.GetInt32(1);
						}
						else return; // Pas d'article donc pas de calcul

					}
					finally
					{
						if (Reader != null) Reader.Close();
						Reader = null;
					}

					if (StokCalcul != 0)
					{
						// Le pamp correspond a celui de l'article
						if (PampCalcul == 0)
						{
							Command = _Operation._SqlConnection.CreateCommand();
							sql = String.Format("SELECT MAX(pamp) FROM article WHERE no_critmod = '{0}' AND no_magasin = '{1}'{2}", No_CritMod, No_Magasin, AttributionPampCompl);
							Command.CommandText = sql;

							try
							{
								Reader = Command.ExecuteReader();

								if (Reader.Read() == true)
								{
									PampCalcul = Reader.GetDecimal(0);
								}
								else return; // Pas d'article donc pas de calcul

							}
							finally
							{
								if (Reader != null) Reader.Close();
								Reader = null;
							}
						}

						PampCalcul = (PampCalcul * (StokCalcul - Qte) + (Pa * Qte)) / StokCalcul;

						// gestion d'overflow du pamp
						if (PampCalcul < 0 || PampCalcul > Pa * TAUX_OVERFLOW) PampCalcul = Pa;

						// mais on fait un update sql
						sql = String.Format("UPDATE article SET pamp = {3}, pampok = 'false' WHERE no_critmod = '{0}' AND no_magasin = '{1}'{2}", No_CritMod, No_Magasin, AttributionPampCompl, StringSQL.FormatSQLDecimal(PampCalcul));
					}
					else
					{
						sql = String.Format("UPDATE article SET pamp = {3}, pampok = 'false' WHERE no_critmod = '{0}' AND no_magasin = '{1}'{2}", No_CritMod, No_Magasin, AttributionPampCompl, StringSQL.FormatSQLDecimal(Pa));
					}

					Command.CommandText = sql;
					Command.ExecuteNonQuery();
				}

				TypeInstruction = TypeInstruction.Replicateur;
				NoReturns.Add(nr);
			}
			catch (Exception ex)
			{
				throw new UEG_Exception(ex, 16777291, sql);
			}
		}
	}
}
