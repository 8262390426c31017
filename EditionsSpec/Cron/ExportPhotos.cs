/*
 * Exports filtered photos to FTP as resized JPEG files. A count query sizes the progress step,
 * then one streamed query reads each photo's number and encoded data. The handler decodes, resizes
 * and encodes each image in memory and uploads it through a single FTP session. Decode, resize and
 * save errors become warnings in a Stats object, while an empty photo or a failed upload stops the
 * run. The final message reports count, size and duration, and flags an error when there are
 * warnings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;

using RepGestionSQL;
using TemplateObjet;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;
using logger;

namespace EditionsSpec.Cron
{
	public class ExportPhotos : CronTacheWithArgs<ExportPhotosCronArgs>
	{
		/// <summary>
		/// Counters shared by Run and the row handler. NbPhotos and TotalSize grow once a JPEG is
		/// encoded, before its upload.
		/// </summary>
		private class Stats
		{
			public ProgressStats iStats;
			public Int32 NbPhotos = 0;
			public Int64 TotalSize = 0;
			public List<string> Warnings = new List<string>();
		}

		protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			OutArgs.Message = "";

			try
			{
				string sql_count = "SELECT count(no_photo) FROM photo AS p";
				string sql = "SELECT no_photo, data FROM photo AS p";
				string FilterXml = this.LoadFilters(CronTraitment, SqlConnection);
				Filters.UserFilterComponent FilterComponent = new Filters.UserFilterComponent(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, FilterXml);

				FilterComponent.FilterQuery(sql);
				FilterComponent.XMLFilter = _Configuration.Filters;
				if (FilterComponent.SQLFilter != "") 
				{
					sql += " WHERE " + FilterComponent.SQLFilter;
					// The filter built for the photo query is also appended to the count query, so
					// both cover the same rows.
					sql_count += " WHERE " + FilterComponent.SQLFilter;
				}
				

				Stats my_stats = new Stats();				
				my_stats.iStats = CronTraitment.Stats;

				SQLDirectReader ReaderCount = new SQLDirectReader(SqlConnection, sql_count);
				ReaderCount.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarDataTraitment);
				ReaderCount.Execute(CronTraitment);
				Int32 nb_photos = Convert.ToInt32(ReaderCount.ContextReturnData);
				// An empty selection still gets a one-unit step, so the step total is never zero.
				if (nb_photos == 0)
					nb_photos = 1;
				my_stats.iStats.ChangeToStep(0, nb_photos);

				SQLDirectReader PhotoReader = new SQLDirectReader(SqlConnection, sql);
				PhotoReader.TryToDoNotPreloadReader = true;
				PhotoReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult) 
				{ 
					// One FTP session serves every row of this handler call, and the finally
					// closes it even when a row throws.
					FtpClient ftp = new FtpClient(Environment.Daemon.Config.Proxy);
					ftp.BinaryMode = true;
					ftp.URL = _Configuration.FTP_URL;
					ftp.Login(Reader);
					try
					{
						while (SqlDataResult.DataReader.Read()) 
						{
							Reader.CancelCheck();

							string Num_Photo = SqlDataResult.DataReader.GetString(0);
							string sPhoto = SqlDataResult.DataReader.GetString(1);
							
							// This throw sits outside the per-photo handlers, so it ends the whole
							// export.
							if (sPhoto == "")
								throw new Exception(LoadResources.LoadPack.StringFormat("Photo n°{0} non définie ou vide !", Num_Photo));

							Exception YET = null;

							try
							{
								System.Drawing.Image img = DalvaFen.StringSQL.ImgFromSQL(sPhoto);
								try
								{
									// Each failing stage adds a warning naming the photo, and the
									// loop moves on to the next row.
									System.Drawing.Image img2 = LoadResources.LoadPack.RetailImg(img, _Configuration.Width, _Configuration.Height, _Configuration.Strict, DalvaFen.StringSQL.FromHTMLColorCode(_Configuration.HTMLColor));
									System.IO.MemoryStream str = new System.IO.MemoryStream();
									try
									{
										img2.Save(str, System.Drawing.Imaging.ImageFormat.Jpeg);
										my_stats.NbPhotos++;
										my_stats.TotalSize += str.Length;
										// Rewinding lets Upload read the JPEG from its start.
										str.Seek(0, System.IO.SeekOrigin.Begin);
										// The remote name is the prefix plus the photo number,
										// e.g. photo- and 42 give photo-42.jpg.
										string Filename = _Configuration.Filename + SqlDataResult.DataReader.GetString(0) + ".jpg";
										
										try
										{
											// Any existing remote file is deleted first, and
											// errors here are ignored.
											ftp.DeleteRemoteFile(Reader, Filename);
										}
										catch {}

										try
										{
											ftp.Upload(Reader, str, Filename);
										}
										catch(Exception err)
										{
											// Held until the stream and images are released, then
											// rethrown below to end the run.
											YET = err; // On traite plus haut
										}
									}
									catch(Exception e)
									{
										my_stats.Warnings.Add(LoadResources.LoadPack.StringFormat("Erreur à l'extraction de la photo n°{0} : {1}", Num_Photo, e.Message));									
									}
									finally
									{
										str.Close();
										img2.Dispose();
									}
								}
								catch (Exception e)
								{
									my_stats.Warnings.Add(LoadResources.LoadPack.StringFormat("Erreur au retaillage de la photo n°{0} : {1}", Num_Photo, e.Message));
								}
								finally
								{
									if (img != null)
										img.Dispose();
								}
							}
							catch (Exception e)
							{
								my_stats.Warnings.Add(LoadResources.LoadPack.StringFormat("Erreur au décodage de la photo n°{0} : {1}", Num_Photo, e.Message));
							}

							if (YET != null)
								throw YET;

							my_stats.iStats.CurrentNbMade++;
						}
					}
					finally
					{
						ftp.Close();
					}
				};
				NetworkLayer.Utilitaires.TALDABEXChrono chrono = new NetworkLayer.Utilitaires.TALDABEXChrono();
				chrono.Start();
				PhotoReader.Execute(CronTraitment);
				chrono.Stop();
				if (my_stats.Warnings.Count == 0)
				{
					// Size is shown in whole kilobytes by integer division: 1536 bytes gives 1.
					OutArgs.Message = LoadResources.LoadPack.StringFormat("L'exportation des photos s'est bien déroulée. {0} photos ont été exportées pour un total de {1}ko, transférés en {2}.", my_stats.NbPhotos, Convert.ToInt64(my_stats.TotalSize / 1024), LoadResources.LoadPack.FormatDuration(chrono.ElapsedTime));
				}
				else
				{
					// With warnings, the message lists them in HTML and flags the run as an error,
					// even though the other photos were sent.
					System.Text.StringBuilder OutputMessage = new System.Text.StringBuilder();

					OutputMessage.Append(LoadResources.LoadPack.StringFormat("L'exportation des photos est finie. {0} photos ont été exportées pour un total de {1}ko, transférés en {2}. Il subsiste néanmoins les erreurs suivantes qui se sont produites lors de l'exportation : ", my_stats.NbPhotos, Convert.ToInt64(my_stats.TotalSize / 1024), LoadResources.LoadPack.FormatDuration(chrono.ElapsedTime)));
					OutputMessage.Append("<ul>");
					foreach(string warning in my_stats.Warnings)
					{
						OutputMessage.Append("<li>");
						OutputMessage.Append(warning);
						OutputMessage.Append("</li>");
					}
					OutputMessage.Append("</ul>");
					OutputMessage.Append("Les autres photos ont bien été exportées.");

					OutArgs.Message = OutputMessage.ToString();
					OutArgs.IsError = true;
				}
			}
			catch(Exception err)
			{
				throw new Exception(LoadResources.LoadPack.Translate("Erreur lors du calcul de l'exportation..."), err);
			}
		}
	}
}
