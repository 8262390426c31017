using System;
using System.Data;
using TemplateObjet;
using DalvaFen;
using LoadResources;
using logger;
using System.Collections.Generic;

namespace RepGestionBase.Utilitaire
{
	/// <summary>
	/// Permet d'optimisé la volumétrie de la base de donnée en fonction vis à vis de ce que l'on a dans le fichier critère.
	/// </summary>
	public class Balai
	{
		#region Membre
		/// <summary>
		/// Nom du Champ spécial, qui signifie que le produit est en quarantaine comme les produits ne sont plus utilisé, on les supprimes automatiquement.
		/// </summary>
		const string Quarantaine = "quarantaine";

		/// <summary>
		/// Nom du Schémas.
		/// </summary>
		private InfoTables _Schema = null;
		#endregion

		#region Constructors
		public Balai()
		{
		}
		#endregion

		#region Méthodes
		/// <summary>
		/// Permet de lancer la procédure
		/// </summary>
		/// <param name="SqlConnection">Connection sur laquelle on va s'exécuter.</param>
		public int Balayage(ProgressTraitment BalayageTraitment, IDbConnection SqlConnection, RepEnvironment repEnv, InfoTables Schema)
		{
			//on filtre la liste que l'on à et on supprime les maj des champs
			_Schema = new InfoTables();

			// Only base tables that carry a quarantine column are kept; every other table is
			// ignored by the sweep.
			foreach( InfoTable _in in Schema)
				if ( _in.Champs.ReturnPos(Balai.Quarantaine) != -1 && _in.TypeTable == TypeTable.Table )
					_Schema.Add(_in);

			// critmod and modele are removed and added again so that they come last in the list,
			// and each pass therefore processes them after every other quarantined table.
			DalvaFen.InfoTable critmod = _Schema.ReturnObject("critmod");
			DalvaFen.InfoTable modele = _Schema.ReturnObject("modele");
			_Schema.Remove(critmod);
			_Schema.Remove(modele);
			_Schema.Add(critmod);
			_Schema.Add(modele);
			//Maintenant qu'on a fait ça, on peux boucler jusqu'àce que l'on soit regler de supprimer
			int total = 0;
			// Keeps the count from the last pass; the loop stops as soon as a pass deletes
			// nothing.
			int deleted = 0;
			int passe = 0;
            do
            {
                passe ++;
                // Cancellation is checked once per pass, never inside a pass, so a long pass runs
                // to its end before a cancel takes effect.
                BalayageTraitment.CancelCheck();

                repEnv.Daemon.ALogs.Enter(true, "Suppression des données en quarantaine, passe n°{0}...", passe);

                try
                {
                    // A pass can free rows that the next pass then finds quarantined, so passes
                    // repeat until one deletes zero rows.
                    deleted = Passe(SqlConnection);
                    total += deleted;
                    repEnv.Daemon.Information(LoadPack.StringFormat("{0} données supprimées!", deleted));
                }
                finally
                {
                    // Exit is in a finally so the log nesting opened by Enter stays balanced even
                    // when a pass throws.
                    repEnv.Daemon.ALogs.Exit();
                }

            } while (deleted != 0);

			//Traitement des codes barres
			long deletedcode = 0;

			//Calcul
			String codesql = "SELECT count(*) FROM code WHERE code is null ";
			// Each OR branch picks barcodes matching one kind of condition (item, customer,
			// voucher, seller) that have no row in the matching link table; a null code is always
			// removed.
			codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN critcode AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL) ", ConditionCode.RetourWhereArticle("c"));
			codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN codecarte AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL)", ConditionCode.RetourWhereClient("c"));
			codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN bon AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL)", ConditionCode.RetourWhereBon("c"));
			codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN vendeur AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL)",ConditionCode.RetourWhereVendeur("c"));

			try
			{
				using (IDbCommand cmd = SqlConnection.CreateCommand())
				{
					// 10800 seconds is a three-hour limit, since this scan can run over the whole code
					// table.
					cmd.CommandTimeout = 10800;
					cmd.CommandText = codesql;
					// This count is only logged; it is taken before the delete and is not added to the
					// returned total.
					deletedcode = Convert.ToInt64(cmd.ExecuteScalar());
				}
			}
			catch (Exception ex)
			{
				// 16777236 is the code that Passe rethrows unchanged when it meets it, so this
				// error keeps its own identity.
				throw new UEG_Exception(ex, 16777236, codesql);
			}
			repEnv.Daemon.ALogs.Enter(true, "Suppression des codes barres inutile : {0}", deletedcode);
		    try
		    {
		        // Must use the same conditions as the count above, or the logged figure will not
		        // match what is deleted.
		        codesql = "DELETE FROM code WHERE code is null ";
		        codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN critcode AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL) ", ConditionCode.RetourWhereArticle("c"));
		        codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN codecarte AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL)", ConditionCode.RetourWhereClient("c"));
		        codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN bon AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL)", ConditionCode.RetourWhereBon("c"));
		        codesql += String.Format("OR no_code IN(SELECT c.no_code FROM code AS c LEFT JOIN vendeur AS cc ON(c.no_code = cc.no_code) WHERE ({0}) AND cc.no_code IS NULL)", ConditionCode.RetourWhereVendeur("c"));

		        try
		        {
		            using (IDbCommand cmd = SqlConnection.CreateCommand())
		            {
		                cmd.CommandTimeout = 10800;
		                cmd.CommandText = codesql;
		                cmd.ExecuteNonQuery();
		            }
		        }
		        catch (Exception ex)
		        {
		            throw new UEG_Exception(ex, 16777236, codesql);
		        }
		    }
		    finally
		    {
		        repEnv.Daemon.ALogs.Exit();
		    }
		    // Only quarantined rows are counted in the result; deleted barcodes are not.
		    return total;
		}

		/// <summary>
		/// Permet de faire une passe, les passes remonte jusqu'à ce que l'on ne fait plus de modifs.
		/// </summary>
		private int Passe(IDbConnection sqlConnection)
		{
			//on parcour les tables cherchant les produits inutilisé et on fait le traitment.
			//Retourne le nombre de modif faites
			int nbmodif = 0;
			// Any error not caught inside is wrapped under code 16777237, unless it already
			// carries 16777236.
			try
			{
				using (IDbCommand Cmd = sqlConnection.CreateCommand())
				foreach( DalvaFen.InfoTable _in in _Schema )
				{
					if ( _in.Champs.ReturnPos(Balai.Quarantaine) != -1 && _in.TypeTable == TypeTable.Table )
					{
						//Critère de sélection
						string where;
						where = String.Format("{0}.{1} = {2}", _in.Table.ToLower(), Balai.Quarantaine, 1);

						// The table's key column is assumed to be named no_ plus the lower-case
						// table name, and to hold text, since it is read with GetString.
						Cmd.CommandText = String.Format("SELECT no_{0} FROM {0} WHERE {1}", _in.Table.ToLower(), where);
						List<string> _listToDel = new List<string>();
						try 
						{
							// Every id is read into a list before any delete runs, because the
							// same command object is reused for the deletes.
							IDataReader Read = Cmd.ExecuteReader();
							try
							{
								while(Read.Read())
									_listToDel.Add(Read.GetString(0));
							}
							finally
							{
								Read.Close();
							}
						}
						catch{}
						//Maintenant on traite
						String sql = String.Format("DELETE FROM {0} WHERE no_{0} = '{1}'", _in.Table.ToLower(),"{0}");
						foreach (string _s in _listToDel)
						{
							try
							{
								// Single quotes are doubled so an id that contains a quote stays
								// inside the SQL literal.
								Cmd.CommandText = String.Format(sql, _s.Replace("'", "''"));
								// A failed delete is skipped and not counted; the same row will be
								// tried again on the next pass.
								nbmodif += Cmd.ExecuteNonQuery();
							}
							catch{}
						}
					}
				}
			}
            catch(Exception ex)
            {
                if (ex is UEG_Exception)
                    if ((ex as UEG_Exception).UError.IdErr == 16777236)
                        throw;
                    else
                        throw new UEG_Exception(ex, 16777237);
                
                //Dans le cas ou ce n'est pas une exception du programme on fait donc une évolution de type par defaut.
                throw new UEG_Exception(ex, 16777237);
            }
			return nbmodif;
		}

		#endregion
	}
}
