using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace TemplateObjet
{
	/// <summary>
	/// Lance un processus fils dont l'entrée standard est alimentée par le programme et dont les sorties standard et
	/// d'erreur sont remontées ligne par ligne par évènements. Une annulation du traitement tue le processus.
	/// </summary>
	public class ProcessCaller : ProgressTraitment
	{
		/// <summary>
		/// Signature des évènements de réception d'une ligne de sortie
		/// </summary>
		public delegate void DataReceivedEventHandler(ProcessCaller Caller, string Text);

		/// <summary>
		/// Levé pour chaque ligne écrite par le processus sur sa sortie standard
		/// </summary>
		public event DataReceivedEventHandler StdOutReceived;
		/// <summary>
		/// Levé pour chaque ligne écrite par le processus sur sa sortie d'erreur
		/// </summary>
		public event DataReceivedEventHandler StdErrReceived;

		private readonly string _FileName;
		private readonly string _Arguments;
		private readonly string _WorkingDirectory;
		private Encoding _OutputErrorEncoding = null;
		private Process _Process = null;
		private readonly ManualResetEvent _StdOutClosed = new ManualResetEvent(false);
		private readonly ManualResetEvent _StdErrClosed = new ManualResetEvent(false);

		/// <param name="FileName">L'exécutable à lancer</param>
		/// <param name="Arguments">La ligne de commande</param>
		/// <param name="WorkingDirectory">Le répertoire de travail du processus</param>
		public ProcessCaller(string FileName, string Arguments, string WorkingDirectory)
		{
			_FileName = FileName;
			_Arguments = Arguments;
			_WorkingDirectory = WorkingDirectory;
		}

		/// <summary>
		/// Encodage de lecture des sorties standard et d'erreur (celui du système par défaut)
		/// </summary>
		public Encoding OutputErrorEncoding
		{
			get { return _OutputErrorEncoding; }
			set { _OutputErrorEncoding = value; }
		}

		/// <summary>
		/// Code de retour du processus (après <see cref="WaitForExit"/>)
		/// </summary>
		public int ExitCode
		{
			get { return _Process.ExitCode; }
		}

		/// <summary>
		/// Démarre le processus sans attendre sa fin
		/// </summary>
		public void Run()
		{
			CancelCheck();
			ProcessStartInfo Info = new ProcessStartInfo(_FileName, _Arguments);
			Info.WorkingDirectory = _WorkingDirectory;
			Info.UseShellExecute = false;
			Info.CreateNoWindow = true;
			Info.RedirectStandardInput = true;
			Info.RedirectStandardOutput = true;
			Info.RedirectStandardError = true;
			if (_OutputErrorEncoding != null)
			{
				Info.StandardOutputEncoding = _OutputErrorEncoding;
				Info.StandardErrorEncoding = _OutputErrorEncoding;
			}
			_StdOutClosed.Reset();
			_StdErrClosed.Reset();
			Process P = new Process();
			P.StartInfo = Info;
			P.OutputDataReceived += delegate(object sender, DataReceivedEventArgs e)
			{
				if (e.Data == null)
					_StdOutClosed.Set();
				else if (StdOutReceived != null)
					StdOutReceived(this, e.Data);
			};
			P.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e)
			{
				if (e.Data == null)
					_StdErrClosed.Set();
				else if (StdErrReceived != null)
					StdErrReceived(this, e.Data);
			};
			P.Start();
			_Process = P;
			P.BeginOutputReadLine();
			P.BeginErrorReadLine();
		}

		/// <summary>
		/// Ecrit une ligne sur l'entrée standard du processus
		/// </summary>
		public void WriteLine(string Text)
		{
			CancelCheck();
			_Process.StandardInput.WriteLine(Text);
			_Process.StandardInput.Flush();
		}

		/// <summary>
		/// Ecrit des octets bruts sur l'entrée standard du processus
		/// </summary>
		public void WriteBytes(byte[] Buffer, int Offset, int Count)
		{
			CancelCheck();
			_Process.StandardInput.Flush();
			_Process.StandardInput.BaseStream.Write(Buffer, Offset, Count);
			_Process.StandardInput.BaseStream.Flush();
		}

		/// <summary>
		/// Attend la fin du processus et de la lecture de ses sorties. Une annulation tue le processus et lève une
		/// <see cref="CancelException"/>.
		/// </summary>
		public void WaitForExit()
		{
			while (!_Process.WaitForExit(250))
				CancelCheck();
			// Les dernières lignes sont remontées avant de rendre la main
			while (!_StdOutClosed.WaitOne(250))
				CancelCheck();
			while (!_StdErrClosed.WaitOne(250))
				CancelCheck();
			CancelCheck();
		}

		/// <summary>
		/// L'annulation tue le processus fils
		/// </summary>
		protected override void OnCancel()
		{
			base.OnCancel();
			Process P = _Process;
			try
			{
				if (P != null && !P.HasExited)
					P.Kill();
			}
			catch (InvalidOperationException)
			{
				// Le processus s'est terminé entre-temps
			}
			catch (System.ComponentModel.Win32Exception)
			{
				// Le processus est en cours de terminaison
			}
		}
	}
}
