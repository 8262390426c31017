using System.Collections.Generic;
using System.IO;

namespace NetworkLayer.Utilitaires
{
	/// <summary>
	/// Cette objet gère les enregistrements de nom de fichier temporaire pour la reprise sur erreur des transferts de fichiers de type XFer
	/// </summary>
	public class ResumeTransfertCapability
	{
		private readonly Dictionary<string, string> _ResumeList;

		public ResumeTransfertCapability()
		{
			_ResumeList = new Dictionary<string, string>();
		}

		/// <summary>
		/// Enregistrement d'un téléchargement</summary>
		/// <param name="JobName">Code du transfert</param>
		/// <param name="Filename">Nom temporaire du fichier de téléchargement</param>
		public void RegisterJob(string JobName, string Filename)
		{
			lock (_ResumeList)
			{
				if(_ResumeList.ContainsKey(JobName))
				{
					// Si ce Code existe déjà, on remplace l'ancien
					try
					{
						// The old temporary file is deleted before its entry is replaced, so a job
						// never leaves an orphaned file; a failed delete is ignored.
						File.Delete(_ResumeList[JobName]);
					}
					catch
					{
					}
					_ResumeList[JobName] = Filename;
				}
				else
					_ResumeList.Add(JobName, Filename);
			}
		}

		/// <summary>
		/// Obtient le nom du fichier temporaire contenant le fichier de reprise de transfert ou une chaîne vide si aucun transfert n'est enregistré
		/// </summary>
		public string GetCurrentJob(string JobName)
		{
			lock (_ResumeList)
			{
				if(_ResumeList.ContainsKey(JobName))
				{
					string Result = _ResumeList[JobName];
					// Vérification de l'existence du fichier
					if(File.Exists(Result))
						return Result;
				}

				return "";
			}
		}

		/// <summary>
		/// The finalizer deletes every registered temporary file, so a download cannot be resumed
		/// once this object has been collected.
		/// </summary>
		~ResumeTransfertCapability()
		{
			Clean();
		}

		/// <summary>
		/// Supprime les enregistrements de reprise de transfert</summary>
		public void UnregisterJob(string JobName)
		{
			lock (_ResumeList)
			{
				if(_ResumeList.ContainsKey(JobName))
				{
					try
					{
						File.Delete(_ResumeList[JobName]);
					}
					catch
					{
					}
					_ResumeList.Remove(JobName);
				}
			}
		}

		/// <summary>
		/// Nettoie les fichiers de reprise
		/// </summary>
		public void Clean()
		{
			lock (_ResumeList)
			{
				// Entries are kept after their files are deleted, so GetCurrentJob returns an
				// empty string for them afterwards.
				foreach(KeyValuePair<string, string> item in _ResumeList)
				{
					try
					{
						File.Delete(item.Value);
					}
					catch
					{
					}
				}
			}
		}
	}
}
