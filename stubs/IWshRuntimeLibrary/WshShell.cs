// Stand-in for IWshRuntimeLibrary, the COM interop of Windows Script Host (wshom.ocx) that
// 075 SetupRensaren (Components/FrontEnd.cs) uses to put shortcuts to the client on the
// desktop and in the programs menu. Without WSH, Save() writes a freedesktop.org launcher
// (a .desktop file next to the requested .lnk path) that starts the target with mono.
// Only the members that FrontEnd.cs calls are here.
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
	public interface IWshShortcut
	{
		string Description { get; set; }
		string IconLocation { get; set; }
		string TargetPath { get; set; }
		string WorkingDirectory { get; set; }
		void Save();
	}

	public interface WshShell
	{
		object CreateShortcut(string PathLink);
	}

	public class WshShellClass : WshShell
	{
		public object CreateShortcut(string PathLink)
		{
			return new WshShortcut(PathLink);
		}
	}

	internal class WshShortcut : IWshShortcut
	{
		private readonly string _FullName;

		public WshShortcut(string FullName) { _FullName = FullName; }

		public string Description { get; set; }
		public string IconLocation { get; set; }
		public string TargetPath { get; set; }
		public string WorkingDirectory { get; set; }

		public void Save()
		{
			StringBuilder Entry = new StringBuilder();
			Entry.Append("[Desktop Entry]\nType=Application\n");
			Entry.Append("Name=").Append(Path.GetFileNameWithoutExtension(_FullName)).Append('\n');
			if (!String.IsNullOrEmpty(Description))
				Entry.Append("Comment=").Append(Description).Append('\n');
			Entry.Append("Exec=mono \"").Append(TargetPath).Append("\"\n");
			if (!String.IsNullOrEmpty(WorkingDirectory))
				Entry.Append("Path=").Append(WorkingDirectory).Append('\n');
			File.WriteAllText(Path.ChangeExtension(_FullName, ".desktop"), Entry.ToString());
		}
	}
}
