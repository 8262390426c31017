// Stand-in for AxWMPLib (AxInterop.WMPLib), the ActiveX wrapper of Windows Media Player that
// 014 DocsVideo (Windoc) uses to show the training videos. Mono's WinForms cannot host ActiveX,
// so this control shows the video's address and, on a click (or at once when
// settings.autoStart is true), hands it to the desktop's own player. Only the members that
// Windoc calls are here.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AxWMPLib
{
	public class WindowsMediaPlayerSettings
	{
		public bool autoStart = true;
	}

	public class AxWindowsMediaPlayer : Label, ISupportInitialize
	{
		private string _URL = "";
		private readonly WindowsMediaPlayerSettings _Settings = new WindowsMediaPlayerSettings();

		public AxWindowsMediaPlayer()
		{
			TextAlign = ContentAlignment.MiddleCenter;
			BackColor = Color.Black;
			ForeColor = Color.White;
			Cursor = Cursors.Hand;
		}

		/// <summary>State of the ActiveX control, from the form's resources; kept, not used.</summary>
		public AxHost.State OcxState { get; set; }

		public WindowsMediaPlayerSettings settings { get { return _Settings; } }

		public string URL
		{
			get { return _URL; }
			set
			{
				_URL = value ?? "";
				Text = _URL;
				if (_URL != "" && _Settings.autoStart)
					Play();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (_URL != "")
				Play();
		}

		private void Play()
		{
			Process.Start(new ProcessStartInfo(_URL) { UseShellExecute = true });
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}
