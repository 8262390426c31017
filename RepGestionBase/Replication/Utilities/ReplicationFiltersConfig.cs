using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using RepGestionSQL;
using TemplateObjet;
using DalvaFen.Constantes;
using RepClient;
using RepClient.Utilitaires;
using RepGestionBase.Replication.Utilities;

namespace RepGestionBase.Replication.Utilities
{
	/// <summary>
	/// Store filter for one replicator: Magasins is null when no filter applies, otherwise it holds
	/// a sorted list of distinct store numbers.
	/// </summary>
	public class ReplicationFiltersConfig
	{
		// null si pas de configuration de filtre
		public string[] Magasins = null;

		// Utile pour systématiser les requêtes SQL avec l'opérateur "=ANY" ou le bonheur est de mettre a indexer sur des tableau int !
		public string SqlArrayMagasins = "";

		/// <summary>
		/// Défini si le filtre s'applique aux travaux normaux ou seulement les travaux de statistiques Rensaren
		/// </summary>
		public JobTypes JobType = JobTypes.None;

		public ReplicationFiltersConfig()
		{
		}

        /// <summary>
        /// Order-sensitive comparison; it works because Load always sorts the list. Throws if
        /// OtherGroup is null.
        /// </summary>
        public bool IsSameAs(ReplicationFiltersConfig OtherGroup)
		{
            if (JobType != OtherGroup.JobType) return false;

            if (Magasins == null && OtherGroup.Magasins == null)
            {
                return true;
            }
            else if (Magasins != null && OtherGroup.Magasins != null && Magasins.Length == OtherGroup.Magasins.Length)
            {
                for (int j = 0; j < Magasins.Length; j++)
                {
                    if (Magasins[j] != OtherGroup.Magasins[j]) return false;
                }
                return true;
            }
            else return false;
		}

		/// <summary>
		/// Throws ArgumentException for an unknown replicator. Convert.ToInt64 rejects ids that are
		/// not numeric before any query runs.
		/// </summary>
		public void Load(ProgressTraitment loadTraitment, IDbConnection SqlConnection, string NoReplicateur)
		{
			string SqlCmd = "SELECT no_magasin, no_groupe_magasins, repconf FROM rep_replicateur WHERE no_rep_replicateur = " + Convert.ToInt64(NoReplicateur).ToString();
            SQLDirectReader ReaderConfig = new SQLDirectReader(SqlConnection, SqlCmd);
			string no_groupe_magasins = "", no_magasin = "";
			RepRemoteConfig Config = null;
			ReaderConfig.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{	// Chargement configuration du réplicateur
				if (SqlDataResult.DataReader.Read())
				{
					Config =  TemplateObjet.SerializableXml<RepRemoteConfig>.LoadFromXML(SqlDataResult.DataReader.GetString(2));
					no_magasin = SqlDataResult.DataReader.GetString(0);
					no_groupe_magasins = SqlDataResult.DataReader.GetString(1);
				}
				else
					throw new ArgumentException("Réplicateur inconnu !");
			};
			ReaderConfig.Execute(loadTraitment);
			
			// Config is only set when a row was read; in the other case the delegate throws first,
			// so it is not null here.
			JobType = Config.JobType;

			if (Config.RepFiltreMagasin == false)
			{
				// C'est réplicateur d'office
				Magasins = null;
			}
			else
			{
				List<string> magasinsGroupes = new List<string>();

				if (no_groupe_magasins != null && no_groupe_magasins != "")
				{
					SqlCmd = "SELECT mg.no_magasin FROM magasin_groupe mg LEFT JOIN groupe_magasins gm ON (mg.no_groupe_magasins=gm.no_groupe_magasins) ";
					SqlCmd += string.Format("WHERE gm.no_groupe_magasins={0} ORDER BY mg.no_magasin", Convert.ToInt64(no_groupe_magasins));

					SQLDirectReader ReaderGroupe = new SQLDirectReader(SqlConnection, SqlCmd);
					ReaderGroupe.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
					{	// Chargement des magasins contenus dans le groupe
						while (SqlDataResult.DataReader.Read())
						{
							string no = SqlDataResult.DataReader.GetString(0);
							// Stores are deduplicated so a store listed both in the group and on
							// its own appears only once.
							if (!magasinsGroupes.Contains(no)) magasinsGroupes.Add(no);
						}
					};
					ReaderGroupe.Execute(loadTraitment);
				}
				if (no_magasin != null && no_magasin != "")
				{
					// on ne rajoute pas un magasin déjà listé dans le groupe
					if (!magasinsGroupes.Contains(no_magasin)) magasinsGroupes.Add(no_magasin);
				}


				if (magasinsGroupes.Count < 1)
				{
					// Si c'est vide, alors c'est un réplicateur stoppé (par le code métier)
					Magasins = null;
				}
				else
				{
					magasinsGroupes.Sort();	// Facile à débuguer
					Magasins = magasinsGroupes.ToArray();

					// Only set when there are stores; otherwise it keeps its old value, which is
					// empty for a new instance.
					SqlArrayMagasins = "ARRAY[" + DalvaFen.StringSQL.GenerationIN(Magasins) + "] :: bigint[]";             
				}
			}
		}
	}
}
