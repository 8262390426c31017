/*
 * Produces one PDF results report per incentive plan and sends them all in a single dispatch. Run
 * reads the plan numbers, narrowed by the configured user filter when it yields a condition. For
 * each plan it loads the plan, builds its report data, lays it out and renders it to a temporary
 * PDF, collecting the path and an attachment name in two parallel lists. After all plans are
 * handled it composes an HTML message and passes the files to SendFiles. A finally block deletes
 * the temporary files whether or not sending succeeded.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase.Utilitaire.TacheCron;
using VReport.Renderer;
using VReport.Formaters;
using RepDaemon;
using NetworkLayer.Comm;
using LoadResources;

namespace piu_Gueltes
{
	public class CronTaskGueltesResults : CronTacheWithArgs<CronArgsGueltes>
	{
		protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
		{
			RepDaemon.RepDaemon mDaemon = (RepDaemon.RepDaemon)Environment.Daemon;
			OutArgs.IsError = false;
			List<string> Files = new List<string>();
			List<string> mFilesNoms = new List<string>();

			SqlDirectConnection mCnx = new SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection);

			CultureInfo rci = CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode);

			try
			{
				try
				{
					string Filters = LoadFilters(CronTraitment, SqlConnection);

					List<string> planguelte = new List<string>();
					string mSql = "SELECT no_planguelte FROM planguelte";

					global::Filters.UserFilterComponent fc = new global::Filters.UserFilterComponent(mCnx, Environment.UserParams, Filters);
					fc.XMLFilter = _Configuration.ReportOptions.Filters;
					fc.FilterQuery(mSql);
					// With an empty filter no WHERE clause is added, so every plan in planguelte
					// is processed.
					if (fc.SQLFilter != "")
						mSql += " WHERE " + fc.SQLFilter;

					SQLDirectReader rq = new SQLDirectReader(SqlConnection, mSql);
					rq.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarListStringDataTraitment);
					rq.Execute(CronTraitment, planguelte);
					foreach (string noplanguelte in planguelte)
					{
						ManageGuelte mgvl = new ManageGuelte(Environment.UserParams);
						mgvl.LoadFromNoPlanGuelte(CronTraitment, mCnx, noplanguelte);

						VReport.ReportDatas.DataSet ds = mgvl.GetReportDataSet(CronTraitment, mCnx, Filters, _Configuration.GueltesOptions);
						// A plan whose data set comes back null is skipped and contributes no
						// attachment.
						if (ds != null)
						{
							_Configuration.ReportOptions.ApplyOptions(ds.Report);
							PrintableFormater pf = new PrintableFormater();
							pf.Render(ds);

							string tmpfn = mDaemon.GetNewTmpFilename();
							try
							{
								PDF pdfr = new PDF(pf);

								_Configuration.ReportOptions.AdvFormat(pdfr, pf);

								pdfr.Render(CronTraitment, Environment.UserParams, tmpfn);
								// Path and display name are added only after Render returns, so
								// Files and mFilesNoms stay index-aligned for SendFiles.
								Files.Add(tmpfn);
								mFilesNoms.Add(LoadResources.LoadPack.StringFormat("Rapport intéressements «{0}»", mgvl.LibellePlan) + ".pdf");
							}
							catch (Exception e)
							{
								// This exception is itself caught by the outer catch below, so a
								// rendering failure surfaces as the calculation error, with this
								// message as its inner exception.
								throw new Exception(LoadResources.LoadPack.StringFormat("Erreur lors du rendu du résultat du plan de guelte «{0}»", mgvl.LibellePlan), e);
							}
						}
					}
				}
				catch (Exception e)
				{
					throw new Exception(LoadResources.LoadPack.Translate("Erreur lors du calcul du résultat du plan d'intéressements !"), e);
				}

				StringBuilder mMessage = new StringBuilder();
				mMessage.AppendLine("<p class=\"hello\">");
				mMessage.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
				mMessage.AppendLine("</p>");
				mMessage.AppendLine("<p>");
				mMessage.AppendLine(LoadResources.LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire les résultats d'un ou plusieurs plans d'intéressements.", LoadResources.LoadPack.ProductName));
				mMessage.AppendLine("</p>");
				mMessage.AppendLine("<p>");
				mMessage.AppendLine(LoadResources.LoadPack.Translate("Le calcul étant terminé, vous en trouverez, jointes à ce message électronique, des copie au format PDF des résultats."));
				mMessage.AppendLine("</p>");
				mMessage.AppendLine("<p class=\"sign\">");
				mMessage.AppendLine(LoadResources.LoadPack.Translate("Le robot de tâches automatisées."));
				mMessage.AppendLine("</p>");

				// An empty configured subject falls back to the translated default.
				string Subject = _Configuration.ReportOptions.EmailSubject;
				if (Subject == string.Empty)
					Subject = LoadResources.LoadPack.StringFormat("Vos rapports d'intéressements sont prêts !", LoadResources.LoadPack.ProductName);

				SendFiles(CronTraitment, SqlConnection, _Configuration.ReportOptions.FTP_URL, _Configuration.ReportOptions.EmailAddress, _Configuration.ReportOptions.NoDestinataire, _Configuration.ReportOptions.Destinataires, Subject, mMessage.ToString(), Files.ToArray(), mFilesNoms.ToArray(), false, false);
			}
			finally
			{
				foreach (string fn in Files)
				{
					try
					{
						// Each delete failure is swallowed so the remaining files are still
						// removed and an exception from the try block is not replaced by one from
						// cleanup.
						File.Delete(fn);
					}
					catch { }
				}
			}

			OutArgs.Message = "";
		}
	}
}
