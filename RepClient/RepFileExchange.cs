/*
 * Moves files between this client and a replication server. Uploads go as base64 chunks inside
 * query packets. Downloads take one of four routes, chosen by the remote name's prefix: chunked
 * retrieval over the replicator, HTTP, FTP, or the licence-based FTP proxy. Every public transfer
 * takes the RepStream's ShouldSuspendIdleCheckMutex and raises ShouldSuspendIdleCheckCounter for
 * the whole batch, then undoes both in a finally. Progress events report a per-file and an overall
 * percentage. An optional ResumePoint records which temp file belongs to each local target, so an
 * interrupted download can append to it later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IOLicence;
using NetworkLayer.Utilitaires;
using NetworkLayer.Comm;
using LoadResources;
using System.Text;
using System.Security.Cryptography;
using RepClient.Utilitaires;
using System.Net;
using System.IO.Compression;
using logger;
using System.Threading;
using RepClient.RepMessaging;
using TemplateObjet;

namespace RepClient
{
	/// <summary>
	/// One instance is bound to a single RepStream for its lifetime. The public fields can be
	/// changed between transfers to adjust chunk size, zipping, resume tracking and the proxy used
	/// by FTP clients.
	/// </summary>
	public class RepFileExchange
	{
		/// <summary>
		/// Remote-name prefixes that pick the download route. A name with none of these prefixes,
		/// and no ftp-style scheme, is fetched from the replicator by its plain path.
		/// </summary>
		public static string HttpFileProtocol="http://me/";
		public static string FileProtocol="file://";
		public static string ProxyProtocol="proxy://";

		public static string ProxyURL="transfer-relay.example";
		public static int ProxyTTL=24;

		public class ServiceFullException:Exception
		{
			public ServiceFullException():
				base(LoadPack.Translate("Les espaces transferts de données sont actuellement tous occupés. Réessayez plus tard !"))
			{	
			}
		}

		public class BaseInPreparation:Exception
		{
			public BaseInPreparation():
				base(LoadPack.Translate("La base de données est en préparation sur le poste superviseur. Réessayez plus tard !"))
			{	
			}
		}

		/// <summary>
		/// Pairs a local path with a remote name. RemoteFilename stays writable because Upload
		/// stores the server-chosen name here when it was left empty.
		/// </summary>
		public class ExchangeFileName
		{
			public readonly string LocalFilename="";
			public string RemoteFilename="";

			public ExchangeFileName(string Filename):
				this(Filename,Filename)
			{
			}

			public ExchangeFileName(string Local,string Remote)
			{
				LocalFilename=Local;
				RemoteFilename=Remote;
			}
		}

		/// <summary>
		/// Subscribers can supply a temp file path, and an empty answer falls back to the system
		/// temp directory. The same hook is forwarded to each FtpClient this class creates.
		/// </summary>
		public event NetworkLayer.Utilitaires.FtpClient.GetTmpFileEventHandler GetTmpFileEvent=null;
		public delegate void EventProgressChangeHandler(RepFileExchange Source,EventProgressChangeEventArgs Args);
		public event EventProgressChangeHandler Progress=null;

		/// <summary>
		/// Percentages run from 0 to 100. An event with a null CurrentFile and 100/100 marks the
		/// end of a whole batch.
		/// </summary>
		public class EventProgressChangeEventArgs
		{
			public readonly TemplateObjet.ProgressTraitment Traitment=null;
			public readonly ExchangeFileName CurrentFile=null;
			public readonly float CurrentFileProgress=0f;
			public readonly float GeneralProgress=0f;

			internal EventProgressChangeEventArgs(TemplateObjet.ProgressTraitment Traitment,ExchangeFileName CurrentFile,float CurrentFileProgress,float GeneralProgress)
			{
				this.Traitment=Traitment;
				this.CurrentFile=CurrentFile;
				this.CurrentFileProgress=CurrentFileProgress;
				this.GeneralProgress=GeneralProgress;
			}
		}

		public VLogger _Logs=null;
		public readonly RepStream Replicateur=null;
		/// <summary>
		/// When set, failed replicator downloads keep their partial temp file, and later runs
		/// append to it. The same object is handed to FtpClient instances.
		/// </summary>
		public ResumeTransfertCapability ResumePoint=null;
		public VNWURL WebProxyURL=null;
		public object Tag=null;
		/// <summary>
		/// Chunk size in bytes for upload STORE packets and for replicator RETRIEVE requests. A
		/// reply shorter than this ends the download loop.
		/// </summary>
		public int BufferSize=16384;
		/// <summary>
		/// When false, every upload chunk packet is marked never to be zipped. When true, the
		/// packet keeps whatever zipping default BuildQuery gives it.
		/// </summary>
		public bool UseZipping=false;

		public RepFileExchange(RepStream replicateur,VNWURL WebProxyURL):this(logger.RensarenLogs.logs,replicateur,WebProxyURL)
		{
		}

		public RepFileExchange(VLogger Logger,RepStream replicateur,VNWURL WebProxyURL)
		{
			if (replicateur==null) throw new ArgumentException();
			_Logs=Logger;
			Replicateur=replicateur;
			this.WebProxyURL=WebProxyURL;
		}

		/// <summary>
		/// Asks GetTmpFileEvent subscribers first. If there are none, or the answer is an empty
		/// string, Path.GetTempFileName creates a new empty file and returns its path.
		/// </summary>
		string CreateTmpFile()
		{
			string Result="";

			if (GetTmpFileEvent!=null)
			{
				FtpClient.GetTmpFileEventArgs e=new FtpClient.GetTmpFileEventArgs();
				GetTmpFileEvent(this,e);
				Result=e.TmpFilename;
			}

			if (Result=="")	Result=Path.GetTempFileName();
			return Result;
		}

		/// <summary>
		/// Builds the proxy FTP address from the licence: the user is "proxy" followed by the
		/// licence ID, and the password is the licence passphrase option. The protocol is pftps
		/// unless a marker file exists, which switches it to pftp.
		/// </summary>
		public static VNWURL GetProxyURL(IOLicence.IOLicence Licence)
		{
			VNWURL Result=new VNWURL();
			
			Result.Host=ProxyURL;
			Result.Protocol="pftps";
			Result.User="proxy"+Licence.LicenceID;
			Result.Password=Licence.GetOption(IOLicenceOptions.Passphrase);
			try
			{
				// Any exception from the file check is swallowed, so the secure protocol stays in
				// place.
				if (File.Exists("/etc/Rensaren/proxy-ssl-disabled")) Result.Protocol="pftp";
			}
			catch
			{
			}
			return Result;
		}

		/// <summary>
		/// Runs one FILE DELETE query under the same mutex and counter discipline as the transfers.
		/// Any non-OK answer becomes an IOException that carries the server's error text.
		/// </summary>
		public void DeleteRemoteFile(ProgressTraitment DeleteTraitment,string RemoteName)
		{
			RepStream Rep=Replicateur;
			DeleteTraitment.CancelableEnterMonitor(Rep.ShouldSuspendIdleCheckMutex);
			try
			{					
				// Stays incremented for the whole call. The finally block always decrements it and
				// releases the mutex, even when the Send throws.
				Rep.ShouldSuspendIdleCheckCounter++;
				RepMessage Answer=Replicateur.Send(DeleteTraitment,TALDABEXPacket.BuildQuery(String.Format("FILE DELETE \"{0}\"",RemoteName)));
				if (Answer.AnswerCode!=RepProtocol.OK) throw new IOException(Answer.StrErr);
			}
			finally 
			{
				Rep.ShouldSuspendIdleCheckCounter--;
				Monitor.Exit(Rep.ShouldSuspendIdleCheckMutex);
			}
		}

		/// <summary>
		/// Files go one at a time in array order. Each file gets FILE CREATE, then a STORE per
		/// chunk, then a FINALIZE. An error on any file stops the batch, and earlier files stay
		/// finalized on the server.
		/// </summary>
		public void Upload(ProgressTraitment Traitment,ExchangeFileName[] Filenames)
		{
			RepStream Rep=Replicateur;
			Traitment.CancelableEnterMonitor(Rep.ShouldSuspendIdleCheckMutex);
			try
			{
				Rep.ShouldSuspendIdleCheckCounter++;
				for (int i=0,nbfiles=Filenames.Length;i<nbfiles;++i)
				{
					if (Traitment!=null) Traitment.CancelCheck();
					// Overall progress at the start of file i is i*100/n; for example, file 2 of 4
					// starts at 50.
					if (Progress!=null) Progress(this,new EventProgressChangeEventArgs(Traitment,Filenames[i],0f,(i*100f)/nbfiles));
					FileStream InputStream=null;
					try
					{
						InputStream=File.Open(Filenames[i].LocalFilename,FileMode.Open,FileAccess.Read,FileShare.Read);
						long Lth=InputStream.Length;
						
						// The server is told the full length up front. On success, the answer's
						// StrErr carries the server-side temp name that every later STORE and
						// FINALIZE refers to.
						RepMessage Answer=Replicateur.Send(Traitment,TALDABEXPacket.BuildQuery("FILE CREATE "+Lth.ToString()));
						if (Answer.AnswerCode!=RepProtocol.OK)
						{
							if (Answer.AnswerCode==RepProtocol.ServiceDownloadFull) throw new ServiceFullException();
							throw new IOException(LoadPack.StringFormat("Erreur à la création du fichier sur le serveur ({0})",Answer.StrErr));
						}

						string TmpFilename=Answer.StrErr;
						byte[] Data=new byte[BufferSize];
						int DataSize=Data.Length;
						long UploadLth=0;

						// The loop stops after the first read shorter than the buffer. A
						// 40000-byte file with a 16384 buffer reads 16384, 16384 and 7232. A file
						// of exactly 32768 bytes needs a third read that returns 0, and that read
						// sends nothing.
						while(DataSize==Data.Length)
						{
							if (Traitment!=null) Traitment.CancelCheck();

							DataSize=InputStream.Read(Data,0,Data.Length);
							if (DataSize>0)
							{
								StringBuilder cmd=new StringBuilder();
				
								// Chunk format: quoted temp name, the byte offset before this
								// chunk, the MD5 hex of the chunk's bytes, then the chunk in
								// base64.
								cmd.Append("FILE STORE \"");
								cmd.Append(TmpFilename);
								cmd.Append("\" ");
								cmd.Append(UploadLth.ToString());
								cmd.Append(" ");
								cmd.Append(Md5Hash.HexaHash(Data,DataSize));
								cmd.Append(" ");
								cmd.Append(Convert.ToBase64String(Data,0,DataSize));
								TALDABEXPacket Cmd=TALDABEXPacket.BuildQuery(cmd.ToString());cmd=null;
								if (!UseZipping) Cmd.SetZipping(TALDABEXZipping.Never);
								Answer=Replicateur.Send(Traitment,Cmd);

								if (Answer.AnswerCode!=RepProtocol.OK)
								{
									if (Answer.AnswerCode==RepProtocol.ServiceDownloadFull) throw new ServiceFullException();
									throw new IOException(LoadPack.StringFormat("Erreur au chargement du fichier sur le serveur ({0})",Answer.StrErr));
								}

								UploadLth+=DataSize;
								// Overall uses long integer division,
								// (i*Lth+UploadLth)*100/(Lth*n). With i=1, n=4, Lth=1000 and
								// UploadLth=500, that is 150000/4000 = 37.
								if (Progress!=null) Progress(this,new EventProgressChangeEventArgs(Traitment,Filenames[i],(100*UploadLth)/Lth,((i*Lth+UploadLth)*100)/((Lth*nbfiles))));
							}
						}

						// An empty remote name lets the server choose a unique name, which is then
						// written back into Filenames[i]. Otherwise the temp file is finalized
						// under the given name.
						if (Filenames[i].RemoteFilename=="")
						{
							Answer=Replicateur.Send(Traitment,TALDABEXPacket.BuildQuery(String.Format("FILE FINALIZEUNIQUE \"{0}\"",TmpFilename)));
							if (Answer.AnswerCode!=RepProtocol.OK)	throw new IOException(LoadPack.StringFormat("Erreur à la finalisation du téléchargement du fichier sur le serveur ({0})",Answer.StrErr));
							Filenames[i].RemoteFilename=Answer.StrErr;
						}
						else
						{
							Answer=Replicateur.Send(Traitment,TALDABEXPacket.BuildQuery(String.Format("FILE FINALIZE \"{0}\" \"{1}\"",TmpFilename,Filenames[i].RemoteFilename)));
							if (Answer.AnswerCode!=RepProtocol.OK)	throw new IOException(LoadPack.StringFormat("Erreur à la finalisation du téléchargement du fichier sur le serveur ({0})",Answer.StrErr));
						}
					}
					finally 
					{ 
						if (InputStream!=null) InputStream.Close();
					}
				}
				if (Progress!=null) Progress(this,new EventProgressChangeEventArgs(Traitment,null,100f,100f));
			}
			finally 
			{ 
				Rep.ShouldSuspendIdleCheckCounter--;
				Monitor.Exit(Rep.ShouldSuspendIdleCheckMutex);
			}
		}

		/// <summary>
		/// Delegates with DownloadUpdateFromZalvaren false, so the server is never asked to fetch
		/// the file from the remote service first.
		/// </summary>
		public void Download(ProgressTraitment Traitment,ExchangeFileName[] Filenames,bool CreateAlternateTmpFile)
		{
			Download(Traitment,Filenames,CreateAlternateTmpFile,false);
		}

		public void Download(ProgressTraitment Traitment,string RemoteName,string LocalName,bool CreateAlternateTmpFile)
		{
			Download(Traitment,new RepFileExchange.ExchangeFileName[] { new ExchangeFileName(LocalName,RemoteName) },CreateAlternateTmpFile);
		}

		public void Download(ProgressTraitment Traitment,string RemoteName,string LocalName,bool CreateAlternateTmpFile,bool DownloadUpdateFromZalvaren)
		{
			Download(Traitment,new RepFileExchange.ExchangeFileName[] { new ExchangeFileName(LocalName,RemoteName) },CreateAlternateTmpFile,DownloadUpdateFromZalvaren);
		}

		public void Download(ProgressTraitment Traitment,ExchangeFileName[] Filenames,bool CreateAlternateTmpFile,bool DownloadUpdateFromZalvaren)
		{
			RepStream Rep=Replicateur;
			Traitment.CancelableEnterMonitor(Rep.ShouldSuspendIdleCheckMutex);
			try
			{
				Rep.ShouldSuspendIdleCheckCounter++;
				int NbFiles=Filenames.Length;

				// Created at most once per call and reused for every FtpClient. Each handler reads
				// the loop variable i when it fires, so it reports the file in progress.
				FtpClient.DownloadProgressEventHandler _FtpDownloadEventHandler=null;
				FtpClient.DownloadProgressEventHandler _SimpleFtpDownloadEventHandler=null;

				for (int i=0;i<NbFiles;++i)
				{
					if (Traitment!=null) Traitment.CancelCheck();
					if (Progress!=null) Progress(this,new EventProgressChangeEventArgs(Traitment,Filenames[i],0f,(i*100f)/NbFiles));

					string RemoteFilename=Filenames[i].RemoteFilename;
					bool DownloadingFromReplicateur=true;

					bool MonoRuntime=typeof(object).Assembly.GetType("Mono.Runtime")!=null;
					if (!MonoRuntime && RemoteFilename.StartsWith(FileProtocol) && Replicateur.CurrentService.FileProtocolHandled>0) RemoteFilename=HttpFileProtocol+RemoteFilename.Substring(FileProtocol.Length);

					// Only the prefix is stripped here. DownloadingFromReplicateur stays true, so
					// the chunked replicator path below handles the file.
					if (RemoteFilename.StartsWith(FileProtocol))
					{//local server case
						RemoteFilename=RemoteFilename.Substring(FileProtocol.Length);
					}
					else if (RemoteFilename.StartsWith(HttpFileProtocol))
					{//http case
						DownloadingFromReplicateur=false;
						_HttpDownload(Traitment,new ExchangeFileName(Filenames[i].LocalFilename,RemoteFilename),i,Filenames.Length,CreateAlternateTmpFile);
					}
					else if (RemoteFilename.StartsWith(ProxyProtocol))
					{//proxy case
						RemoteFilename=RemoteFilename.Substring(ProxyProtocol.Length);
						DownloadingFromReplicateur=false;
						FtpClient Client=new FtpClient(_Logs,WebProxyURL);
						Client.GetTmpFileEvent+=new FtpClient.GetTmpFileEventHandler(delegate (Object Source,FtpClient.GetTmpFileEventArgs Args)
						{
							Args.TmpFilename=CreateTmpFile();
						});
						// The proxy branch ignores any host in the name and logs in with the
						// licence-derived address from GetProxyURL.
						Client.URL=GetProxyURL(Replicateur.CurrentLicence);
						Client.ResumePoint=ResumePoint;
						try
						{
							try
							{
								Client.Login(Traitment);

								if (Progress!=null) 
								{ 
									if (_SimpleFtpDownloadEventHandler==null) _SimpleFtpDownloadEventHandler=new FtpClient.DownloadProgressEventHandler(delegate(FtpClient Sender,FtpClient.DownloadProgressEventArgs Args)
																													       {
																														       // Overall is (i*100+p)*100/(100*n). With i=1, p=50
																														       // and n=2 that is 15000/200 = 75.
																														       Progress(this,new EventProgressChangeEventArgs(Traitment,Filenames[i],Args.PercentProgress,(i*100+Args.PercentProgress)*100/(100*NbFiles)));
																													       });
									Client.DownloadProgress +=_SimpleFtpDownloadEventHandler;
								}

								Client.Download(Traitment,RemoteFilename,Filenames[i].LocalFilename);
							}
							catch(FtpClient.ServiceFullException)
							{
								// The FTP client's own full-service exception is translated, so
								// callers only need to catch this class's ServiceFullException.
								throw new ServiceFullException();
							}
						}
						finally {Client.Close();}
					}
					else if (RemoteFilename.StartsWith("ftp://") || RemoteFilename.StartsWith("pftp://") || RemoteFilename.StartsWith("ftps://") || RemoteFilename.StartsWith("pftps://"))
					{//ftp case
						DownloadingFromReplicateur=false;
						FtpClient Client=new FtpClient(_Logs,WebProxyURL);
						Client.GetTmpFileEvent+=new FtpClient.GetTmpFileEventHandler(delegate (Object Source,FtpClient.GetTmpFileEventArgs Args)
						{
							Args.TmpFilename=CreateTmpFile();
						});
						// The full URL gives host, credentials and scheme. Only its Path is then
						// used as the file to fetch.
						Client.URL=VNWURL.FromString(RemoteFilename);
						Client.ResumePoint=ResumePoint;
						try
						{
							try
							{
								RemoteFilename=Client.URL.Path;

								Client.Login(Traitment);
								if (Progress!=null) 
								{ 
									if (_FtpDownloadEventHandler==null) _FtpDownloadEventHandler=new FtpClient.DownloadProgressEventHandler(delegate(FtpClient Sender,FtpClient.DownloadProgressEventArgs Args)
																									  {
																										  Progress(this,new EventProgressChangeEventArgs(Traitment,Filenames[i],Args.PercentProgress,(i*100+Args.PercentProgress)*100/(100*NbFiles)));
																									  });
									Client.DownloadProgress+=_FtpDownloadEventHandler;
								}

								Client.Download(Traitment,RemoteFilename,Filenames[i].LocalFilename);
							}
							catch(FtpClient.ServiceFullException)
							{
								throw new ServiceFullException();
							}
						}
						finally {Client.Close();}
					}

					if (DownloadingFromReplicateur)
					{
						if (DownloadUpdateFromZalvaren)
						{
							// When asked, the server first pulls the file from the supervising
							// service. Only after that succeeds is the size queried.
							RepMessage Answer=Replicateur.Send(Traitment,TALDABEXPacket.BuildQuery(String.Format("FILE OPEN-DISTANT \"{0}\"",RemoteFilename)));
							if (Answer.AnswerCode!=RepProtocol.OK)
							{
								if (Answer.AnswerCode==RepProtocol.ServiceDownloadFull) throw new ServiceFullException();
								throw new Exception(LoadPack.StringFormat("Impossible de rapatrier le fichier du service superviseur (Erreur du réplicateur : {0})",Answer.StrErr));
							}
						}

						RepMessage GetFileSizeAnswer=Replicateur.Send(Traitment,TALDABEXPacket.BuildQuery(String.Format("FILE SIZE \"{0}\"",RemoteFilename)));

						if (GetFileSizeAnswer.AnswerCode!=RepProtocol.OK)
						{
							if (GetFileSizeAnswer.AnswerCode==RepProtocol.ServiceDownloadFull) throw new ServiceFullException();
							throw new Exception(LoadPack.StringFormat("Impossible de rétribuer la taille du fichier (Erreur du réplicateur : {0})",GetFileSizeAnswer.StrErr));
						}

						// The size arrives as decimal text in StrErr. A size of 0 skips all local
						// file handling, so no local file is created or changed.
						long FileSize=Convert.ToInt64(GetFileSizeAnswer.StrErr);

						int LastReadSize=BufferSize;
						string LocalTmpFilename="";

						if (FileSize>0)
						{
							Stream DestDownloadStream=null;
							long TotalRead=0;

							if (ResumePoint!=null)
							{
								// A registered temp file is reopened for append. Its current
								// length becomes the next RETRIEVE offset, so the download
								// continues where it stopped.
								LocalTmpFilename=ResumePoint.GetCurrentJob(Filenames[i].LocalFilename);
								if (LocalTmpFilename!="")
								{
									DestDownloadStream=File.Open(LocalTmpFilename,FileMode.Append);
									TotalRead=DestDownloadStream.Length;
									_Logs.AddNotice(LoadPack.StringFormat("Reprise du téléchargement, {0:p0} déjà fait !",TotalRead/((double)FileSize)));
								}
							}

							if (DestDownloadStream==null)
							{
								// Without an alternate temp file, the target itself is truncated
								// and written. The job is registered before any data arrives, so a
								// failure can be resumed.
								if (CreateAlternateTmpFile) LocalTmpFilename=CreateTmpFile();
								else LocalTmpFilename=Filenames[i].LocalFilename;
								DestDownloadStream=File.Open(LocalTmpFilename,FileMode.Create);
								TotalRead=0;
								if (ResumePoint!=null) ResumePoint.RegisterJob(Filenames[i].LocalFilename,LocalTmpFilename);
							}

							try
							{
								while(LastReadSize==BufferSize)
								{
									if (Traitment!=null) Traitment.CancelCheck();
									// Requests up to BufferSize bytes at offset TotalRead. An
									// empty StrErr means no more data and sets LastReadSize to 0,
									// which ends the loop.
									GetFileSizeAnswer=Replicateur.Send(Traitment,TALDABEXPacket.BuildQuery(String.Format("FILE RETRIEVE \"{0}\" {1} {2}",RemoteFilename,TotalRead,BufferSize)));
									if (GetFileSizeAnswer.AnswerCode!=RepProtocol.OK)
									{
										if (GetFileSizeAnswer.AnswerCode==RepProtocol.ServiceDownloadFull) throw new ServiceFullException();
										throw new Exception(LoadPack.StringFormat("Impossible de rétribuer le fichier (Erreur du réplicateur : {0})",GetFileSizeAnswer.StrErr));
									}

									if (GetFileSizeAnswer.StrErr!="")
									{
										byte[] R=Convert.FromBase64String(GetFileSizeAnswer.StrErr);
										DestDownloadStream.Write(R,0,R.Length);
										TotalRead+=R.Length;
										LastReadSize=R.Length;
									}
									else LastReadSize=0;

									if (Progress!=null) Progress(this,new EventProgressChangeEventArgs(Traitment,Filenames[i],(100*TotalRead)/FileSize,((i*FileSize+TotalRead)*100)/((FileSize*NbFiles))));
								}

								if (Progress!=null) Progress(this,new EventProgressChangeEventArgs(Traitment,Filenames[i],100f,((i*FileSize+TotalRead)*100)/((FileSize*NbFiles))));

								DestDownloadStream.Close();
								DestDownloadStream=null;

								// Any existing target is deleted before the move, so the completed
								// temp file takes its place.
								if (CreateAlternateTmpFile)
								{
									File.Delete(Filenames[i].LocalFilename);
									File.Move(LocalTmpFilename,Filenames[i].LocalFilename);
								}
							}
							catch(Exception e)
							{
								if (DestDownloadStream!=null) DestDownloadStream.Close();
								// Without resume tracking, the partial file is removed; with it,
								// the file stays for a later append. When no alternate temp file
								// was used, that partial file is the target itself.
								if (ResumePoint == null) File.Delete(LocalTmpFilename);
								throw e;
							}
						}

						// Runs only after success, or when the size is 0, because any failure
						// above leaves the job registered through the exception.
						if (ResumePoint!=null) ResumePoint.UnregisterJob(Filenames[i].LocalFilename);
					}
				}

				if (Progress!=null) Progress(this,new EventProgressChangeEventArgs(Traitment,null,100f,100f));
			}
			finally 
			{ 
				Rep.ShouldSuspendIdleCheckCounter--;
				Monitor.Exit(Rep.ShouldSuspendIdleCheckMutex);
			}
		}

		void _HttpDownload(ProgressTraitment Source,ExchangeFileName ExFile,int currentFileIndex,int NbFiles,bool CreateAlternateTmpFile)
		{
			string DownloadURL;
			bool RepDownload=false;
			HttpDownloadArgs DownloadHeader=null;

			if (ExFile.RemoteFilename.StartsWith(HttpFileProtocol))
			{
				RepDownload=true;
				RepMessage Answer=Replicateur.Send(Source,TALDABEXPacket.BuildQuery(String.Format("FILE HTTP \"{0}\"",ExFile.RemoteFilename.Substring(HttpFileProtocol.Length))));
				if (Answer.AnswerCode==RepProtocol.OK && Answer.StrErr!="")
				{
					DownloadHeader=HttpDownloadArgs.FromString(Answer.StrErr);
					DownloadURL=(new VNWURL(Replicateur.Host,(ushort)Replicateur.Port) {Path="downloads/"+DownloadHeader.DownloadID, Protocol="http" }).ToString();
				}
				else throw new Exception(LoadPack.StringFormat("Impossible de rétribuer le fichier (Erreur du réplicateur : {0})",Answer.StrErr));
			}
			else DownloadURL=ExFile.RemoteFilename;

			string TmpDestDownloadFileName=String.Empty;
			Stream DestDownloadStream=null;
			HttpWebRequest httpRequest=(HttpWebRequest) WebRequest.Create(DownloadURL);

			if (ResumePoint!=null)
			{
				TmpDestDownloadFileName=ResumePoint.GetCurrentJob(ExFile.LocalFilename);
				if (TmpDestDownloadFileName!="") 
				{
					DestDownloadStream=File.Open(TmpDestDownloadFileName,FileMode.Append);
					if (DestDownloadStream.Length>0) 
					{
						// The range starts at the existing partial length, so the server sends
						// only the rest, which is appended to the file.
						httpRequest.AddRange((int)DestDownloadStream.Length);
						_Logs.AddNotice(LoadPack.StringFormat("Reprise du téléchargement, {0:p0} déjà fait !",DestDownloadStream.Length/((double)DownloadHeader.Size)));
					}
				}
			}

			if (DestDownloadStream==null)
			{
				if (CreateAlternateTmpFile) TmpDestDownloadFileName=CreateTmpFile();
				else TmpDestDownloadFileName=ExFile.LocalFilename;
				// A fresh file is created or truncated, so no earlier content remains when the
				// temp name is the final file.
				DestDownloadStream=File.Open(TmpDestDownloadFileName,FileMode.Create);
			}

			// Unlike the replicator path, the job is registered again here even when it was
			// reopened from ResumePoint.
			if (ResumePoint!=null) ResumePoint.RegisterJob(ExFile.LocalFilename,TmpDestDownloadFileName);

			try 
			{
				using (WebResponse webResponse=httpRequest.GetResponse())
				{
					Stream RawStreamInput= webResponse.GetResponseStream();
					
					Stream StreamInput;
					if (RepDownload)
					{
						// The decryptor wraps the raw stream and gzip wraps the decryptor. The
						// server's payload is therefore expected to be compressed first and
						// encrypted second.
						if (DownloadHeader.HaveToUnCrypt) StreamInput=new CryptoStream(RawStreamInput, Replicateur.ServerCaps.CryptProvider.CreateDecryptor(), CryptoStreamMode.Read); else StreamInput=RawStreamInput;
						if (DownloadHeader.HaveToUnCommpress) StreamInput=new GZipStream(StreamInput,CompressionMode.Decompress);
					}
					else StreamInput=RawStreamInput;

					try 
					{
						TALDABEXPacket Clipping=TALDABEXPacket.BuildQuery("PING");
						byte[] BytesRead=new byte[32768];
						long totalRead=0;
						DateTime LastUpdate=DateTime.Now;
						int _buffer=0;

						do
						{
							_buffer=StreamInput.Read(BytesRead,0,BytesRead.Length);
							totalRead+=_buffer;
							if (_buffer>0) DestDownloadStream.Write(BytesRead,0,_buffer);

							if (Progress!=null) 
							{
								// Both percentages are based on the header's Size, so the math
								// assumes every file in the batch has that size.
								Progress(this,new EventProgressChangeEventArgs(Source,ExFile,(totalRead*100)/DownloadHeader.Size,(currentFileIndex*DownloadHeader.Size+totalRead)*100/(DownloadHeader.Size*NbFiles)));
							}

							TimeSpan TS=DateTime.Now-LastUpdate;
							// While reading, a PING query goes over the replicator once more than
							// 60 seconds have passed since the last one. This keeps traffic on
							// that connection during long HTTP transfers.
							if (TS.TotalSeconds>60) {Replicateur.Send(Source,Clipping);LastUpdate=DateTime.Now;}
						}
						while (_buffer>0);

						// The rename happens only when a separate temp file was used. The resume
						// job is unregistered in both cases.
						if (ExFile.LocalFilename!=TmpDestDownloadFileName)
						{
							DestDownloadStream.Close();DestDownloadStream=null;
							File.Delete(ExFile.LocalFilename);
							File.Move(TmpDestDownloadFileName,ExFile.LocalFilename);
						}
						if (ResumePoint!=null) ResumePoint.UnregisterJob(ExFile.LocalFilename);
					}
					finally
					{ 
						StreamInput.Close(); 
					}
				}
			}
			catch(WebException e)
			{
				// An HTTP 503 answer maps to ServiceFullException. Every other WebException is
				// rethrown unchanged.
				if (e.Response!=null && ((HttpWebResponse)e.Response).StatusCode==HttpStatusCode.ServiceUnavailable) throw new ServiceFullException();
				throw e;
			}
			finally 
			{
				// Closes the destination when the rename step did not already do so, including on
				// any exception.
				if (DestDownloadStream!=null) DestDownloadStream.Close();
			}
		}
	}
}
