/*
 * Imports client records from semicolon-separated files into the member base. Run first indexes
 * the configured store mappings, then empties or creates a working folder. It copies into that
 * folder the files whose names start with "client" plus a mapping code, taken from an FTP host or,
 * when the host is empty, from a local folder, and expands any ZIP among them. Each line of each
 * remaining file finds a member by card code or makes a new family, sets name, title, sex, birth
 * date, address and points, and writes the changes. Any exception stops the run and is reported
 * through OutArgs.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using File = System.IO.File;
using System.Data;
using RepGestionBase.Replication;
using DalvaFen;
using StuctureTable = GestionBase.ClassWrite.StuctureTable;
using GestionBase.ClassWrite;
using Clients;
using RepGestionSQL;
using RepGestionBase.Utilitaire.TacheCron;
using System.IO;
using NetworkLayer.Utilitaires;
using mellaNia.EDI;
using TemplateObjet.API;
using System.Globalization;

namespace piu_Pririfen
{
	public class TachePririfenClient : CronTacheWithArgs<CronArgsPririfenClient>
	{
		
		/// <summary>
		/// Mapping entries keyed by trimmed mapping code, rebuilt at the start of each run.
		/// </summary>
		Dictionary<string, CronArgsPririfen.MapMagasin> _DicMapp = new Dictionary<string, CronArgsPririfen.MapMagasin>();
		protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, RepGestionBase.Utilitaire.TacheCron.CronTache.CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			
			try
			{
				#region DicMapping
				
				this._DicMapp.Clear();
				
				foreach(CronArgsPririfen.MapMagasin mapp in this._Configuration.MappingMagasin)
				{
					try
					{
						// A duplicate trimmed code makes Add throw and is skipped, so the first
						// entry with that code is kept.
						this._DicMapp.Add(mapp.Mapping.Trim(), mapp);
					}
					catch
					{
					}
				}
				
				#endregion
				
				#region Téléchargement des fichier
				
				// Names already taken, so a name listed twice is fetched only once.
				Dictionary<string, string> dico = new Dictionary<string,string>();
				// The working folder sits under the current directory and is named after the
				// licence, so every run reuses the same folder.
				string cheminsourcetravail = System.Environment.CurrentDirectory + Path.DirectorySeparatorChar + "TempImport-" + Environment.Daemon.Licence.Name;
				DirectoryInfo di;
				
				if(Directory.Exists(cheminsourcetravail))
				{
					di = new DirectoryInfo(cheminsourcetravail);
					// The existing folder is emptied but kept, so di stays valid for the later
					// listing.
					DeleteDossier(cheminsourcetravail);
				}
				else
				{
					di = Directory.CreateDirectory(cheminsourcetravail);
				}
				
				
				// An empty host means URL.Path is read as a local folder instead of an FTP
				// location.
				if(this._Configuration.URL.Host != "")
				{
					FtpClient ftp = new FtpClient(Environment.Daemon.Config.Proxy);
					ftp.URL = this._Configuration.URL;
					
					ftp.Login(CronTraitment);
					
					try
					{
						var files = ftp.GetFileList(CronTraitment);
						
						foreach(string file in files)
						{
							var fichier = file;
							
							if(!dico.ContainsKey(fichier) && this._ControleMapp(fichier))
							{
								dico.Add(fichier, "");
								
								ftp.Download(CronTraitment, fichier, cheminsourcetravail + Path.DirectorySeparatorChar + fichier);
							}
						}
					}
					finally
					{
						// The connection is closed even when listing or a download throws.
						ftp.Close();						
					}
				}
				else
				{
					// Separators become the platform's and the trailing one is removed, so the
					// path can be joined with it.
					this._Configuration.URL.Path = this._Configuration.URL.Path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
					
					// Only the folder's top-level files are considered; existing copies in the
					// working folder are overwritten.
					FileInfo[] fis = new DirectoryInfo(this._Configuration.URL.Path).GetFiles();
					
					foreach(FileInfo fi in fis)
					{
						if(!dico.ContainsKey(fi.Name) && this._ControleMapp(fi.Name))
						{
							dico.Add(fi.Name, "");
							
							fi.CopyTo(cheminsourcetravail + Path.DirectorySeparatorChar + fi.Name, true);
						}
					}
				}
				
				// Récupérer les archives ZIP
				foreach(string cle in dico.Keys)
				{
					var fichier = cle;
					// Any name containing ".zip" in any case counts as an archive, e.g.
					// "clientABCDE.ZIP".
					if(fichier.ToUpper().IndexOf(".ZIP") < 0)
						continue;

					FileInfo fichierzip = new FileInfo(cheminsourcetravail + Path.DirectorySeparatorChar + fichier);
					
					using(FileStream fs = new FileStream(cheminsourcetravail + Path.DirectorySeparatorChar + fichier, FileMode.Open))
					{
						using(ZipSecurizedArchiveReader zar = new ZipSecurizedArchiveReader(fs))
						{
							zar.SansDossier = true;
							
							zar.Password = null;
							
							try
							{
								zar.ExpandTo(cheminsourcetravail);
							}
							finally
							{
								zar.Close();
							}
						}
					}
					
					// The archive is deleted once expanded so it is not read as a text file below.
					fichierzip.Delete();
				}
				
				dico.Clear();
				
				// The list is rebuilt from the working folder, so files extracted from archives
				// are read too even though their names were never checked against the mappings.
				foreach(var fsi in di.GetFileSystemInfos())
				{
					if((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
						continue;
					dico.Add(fsi.Name, "");
				}

				#endregion

				// Table schemas give the field sizes that ALaBonneTaille truncates values to.
				InfoTable infomembres		= Environment.Daemon.SqlPool.BaseSchema.ReturnObject("membre");
				InfoTable infoadresses		= Environment.Daemon.SqlPool.BaseSchema.ReturnObject("adresses");
				
				DescriptionChamp membrenom = infomembres.Champs.ReturnObject("nom");
				DescriptionChamp membreprenom = infomembres.Champs.ReturnObject("prenom");
				DescriptionChamp membreident = infomembres.Champs.ReturnObject("ident");
				
				DescriptionChamp adresse1 = infoadresses.Champs.ReturnObject("adresse1");
				DescriptionChamp adresse2 = infoadresses.Champs.ReturnObject("adresse2");
				DescriptionChamp code_postal = infoadresses.Champs.ReturnObject("code_postal");
				DescriptionChamp ville = infoadresses.Champs.ReturnObject("ville");
				
				#region Lecture des fichiers
				foreach(var fic in dico.Keys)
				{
					using(StreamReader sr = new StreamReader(cheminsourcetravail + Path.DirectorySeparatorChar + fic))
					{
						// The first line is skipped as a header; an empty file yields no rows.
						if(!sr.EndOfStream)
							sr.ReadLine();		// Header
						
						while((!sr.EndOfStream))
						{
							string ligne = sr.ReadLine();
							
							// Fields used: 1 card code, 2 title, 3 last name, 4 first name, 5
							// birth date, 6 to 9 address, 13 points; a line with fewer than 14
							// fields throws and ends the whole run.
							List<string> infos = LecteurFile.AvSplit(ligne, mellaNia.Common.TSeparateur.PointVirgule);
							
							// Leading zeros are removed, e.g. " 000123" becomes "123", and "0000"
							// becomes empty.
							infos[1] = infos[1].Trim().TrimStart('0');
							
							// Single quotes are doubled so the code can sit inside the SQL
							// literal.
							string requete = string.Format("SELECT m.no_membre FROM membre AS m"
							                               + " LEFT JOIN carte AS c ON(c.no_membre = m.no_membre)"
							                               + " LEFT JOIN codecarte AS cc ON(cc.no_carte = c.no_carte)"
							                               + " LEFT JOIN code AS co ON(co.no_code = cc.no_code)"
							                               + " WHERE co.code = '{0}' AND {1}", infos[1].Replace("'", "''"), ConditionCode.RetourWhereClient("co"));
							
							// The handler leaves the last member number read, or null when no
							// member has this code.
							SQLDirectReader read_client = new SQLDirectReader(SqlConnection, requete);
							read_client.DatasTraitment += read_client_DatasTraitment;
							
							read_client.Execute(CronTraitment);
							
							// The member number found, or null, goes to this second reader, whose
							// handler loads that member's family or makes a new one.
							SQLDirectReader readfamille = new SQLDirectReader(SqlConnection);
							readfamille.RawTraitement += this.readfamille_RawTraitement;
							readfamille.Execute(CronTraitment, read_client.ContextReturnData);
							
							TFamilleClient famClient = (TFamilleClient)readfamille.ContextReturnData;
							
							#region Infos client
							
							famClient.Membres[0].Nom = this.ALaBonneTaille(infos[3], membrenom);
							famClient.Membres[0].Prenom = this.ALaBonneTaille(infos[4], membreprenom);
							// The title is trimmed and lowercased before being stored and matched,
							// so "MR " matches "mr".
							infos[2] = infos[2].Trim().ToLower();
							famClient.Membres[0].Ident = this.ALaBonneTaille(infos[2], membreident);
							
							switch(infos[2])
							{
								case "mr":
								case "m.":
									famClient.Membres[0].Sexe = DalvaFen.Sexe.HOMME;
									break;
								case "mme":
								case "mell":
									famClient.Membres[0].Sexe = DalvaFen.Sexe.FEMME;
									break;
								default:
									famClient.Membres[0].Sexe = DalvaFen.Sexe.INCONNU;
									break;
							}
							
							try
							{
								DateTime dt = FormatDate.GetDate(infos[5]);
								
								// Years below 1900 are moved into the 1900s, e.g. year 85 gets
								// 1900 added to give 1985, and year 1850 becomes 1950.
								if(dt.Year < 1900)
									dt = dt.AddYears(-dt.Year + (dt.Year % 100) + 1900);
								
								famClient.Membres[0].JJ1 = dt.Day;
								famClient.Membres[0].MM1 = dt.Month;
								
								// A year of exactly 1900, e.g. from "00", is stored as 0; a date
								// that fails to parse leaves the birth fields unchanged.
								if(dt.Year > 1900)
									famClient.Membres[0].AA1 = dt.Year;
								else
									famClient.Membres[0].AA1 = 0;
							}
							catch
							{}
							
							#endregion
							
							#region Adresse client
							
							famClient.Adresses.Adresse1 = this.ALaBonneTaille(infos[6], adresse1);
							famClient.Adresses.Adresse2 = this.ALaBonneTaille(infos[7], adresse2);
							famClient.Adresses.Code_Postal = this.ALaBonneTaille(infos[8], code_postal);
							famClient.Adresses.Ville = this.ALaBonneTaille(infos[9], ville);
							
							// For example "12,5" becomes 12.5 and then 12, since Convert.ToInt32
							// rounds a half to the even number.
							IFormatProvider culture = new System.Globalization.CultureInfo("en-GB", true);
							// Commas are replaced by points before conversion, and a decimal value
							// is rounded to a whole number of points.
							famClient.Membres[0].Cartes[0].N_Point = Convert.ToInt32(Convert.ToDecimal(infos[13].Replace(',', '.'), culture));

							#endregion
							
							#region Nouveau
							
							// An empty internal number is taken as a client not yet in the base,
							// which gets a store, card and defaults.
							if(famClient.No_Interne == "")
							{
								// Magasin
								int rang = 0;
								foreach(CronArgsPririfen.MapMagasin mapp in this._DicMapp.Values)
								{
									// Takes the store matching this file's name, or the first
									// mapping store in dictionary order when none matches.
									bool correspond = _FichierDuMapp(fic, mapp);
									if(rang++ == 0 || correspond)
										famClient.No_Magasin = mapp.No_Magasin;
									if(correspond)
										break;
								}
								
								famClient.Date_Create = DateTime.Now;
								famClient.Membres[0].Cartes[0].CodeCartes[0].Code.Code = infos[1];
								famClient.Membres[0].Cartes[0].No_TypeCarte = OptionClient.CarteDefaut;
								famClient.Membres[0].Cartes[0].Date_Emit = DateTime.Now;
								famClient.Membres[0].TypeMailingMembre = DalvaFen.TypeMailingMembre.DECLINE;
								famClient.Membres[0].No_SequencePhoto = "%nil%";
								famClient.Adresses.No_Pays = Environment.UserParams.Comportement.PaysDefaut;
							}
							
							#endregion

							NoReturns nr;
							
							Instructions ins = famClient.InstructionWrite();
							// A write runs only when the family produced instructions.
							if(ins.Count > 0)
							{
								nr = new Operation(){Instructions = {ins}}.TraitementOperation(CronTraitment, this.Environment, SqlConnection);
							}
						}
					}
				}
				#endregion
			}
			catch(Exception e)
			{
				// The full exception text, stack included, becomes the run's message.
				OutArgs.IsError = true;
				OutArgs.Message = e.ToString();
			}
		}
		
		/// <summary>
		/// Builds the family for the member number passed as context, or a new empty family when
		/// that number is null.
		/// </summary>
		void readfamille_RawTraitement(SQLDirectReader Reader)
		{
			string noclient = (string)Reader.ContextDatas[0];
			
			if(noclient != null)
			{
				Reader.ContextReturnData = TFamilleClient.CreateFamilleClientToMembre(noclient, Reader);
			}
			else
			{
				Reader.ContextReturnData = TFamilleClient.CreateFamilleClient();
			}
		}
		
		/// <summary>
		/// Resets the result first, so no row gives null; with several rows the last number read is
		/// kept.
		/// </summary>
		void read_client_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Reader.ContextReturnData = null;
			
			while(SqlDataResult.DataReader.Read())
			{
				// Checked on each row so a cancelled run stops while reading.
				Reader.CancelCheck();
				Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
			}
		}
		
		private static bool _FichierDuMapp(string fichier, CronArgsPririfen.MapMagasin mapp)
		{
			// The first 11 characters are compared in lowercase, so this only matches mapping
			// codes that are exactly five characters long.
			return fichier.Substring(0, Math.Min(11, fichier.Length)).ToLower() == ("client" + mapp.Mapping.Trim()).ToLower();
		}
		
		/// <summary>
		/// Returns true when any configured mapping matches the file name; it reads the
		/// configuration list, so duplicate codes do not matter.
		/// </summary>
		private bool _ControleMapp(string fichier)
		{
			bool retour = false;
			
			// Vérification client
			foreach(CronArgsPririfen.MapMagasin mapp in this._Configuration.MappingMagasin)
			{
				if(_FichierDuMapp(fichier, mapp))
				{
					retour = true;
					break;
				}
			}
			
			return retour;
		}
		
		/// <summary>
		/// Deletes everything inside the folder, emptying subfolders first, while the folder itself
		/// remains.
		/// </summary>
		private void DeleteDossier(string chemindetravail)
		{
			DirectoryInfo di = new DirectoryInfo(chemindetravail);
			
			FileSystemInfo[] fsis = di.GetFileSystemInfos();
			foreach(FileSystemInfo fsi in fsis)
			{
				if((fsi.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
				{
					// Both separator kinds are trimmed so the join gives a single separator.
					this.DeleteDossier(chemindetravail.TrimEnd(new char[]{'\\', '/'}) + Path.DirectorySeparatorChar + fsi.Name);
				}
				
				fsi.Delete();
			}
		}
		
		/// <summary>
		/// Cuts the value to the field's size, e.g. a 40-character name for a size-30 field keeps
		/// its first 30 characters.
		/// </summary>
		protected string ALaBonneTaille(string Donnne, DescriptionChamp DChamp)
		{
			return Donnne.Substring(0, Math.Min(Convert.ToInt32(DChamp.Taille), Donnne.Length));
		}
	}
}
