// Stand-in for OpenNETCF.Desktop.Communication (OpenNETCF RAPI), the desktop side of
// ActiveSync / Windows Mobile Device Center that 064 RensarenSync uses to reach the handheld
// scanner. RAPI lives in Windows' rapi.dll; this build has none, so no device is ever present:
// Connect leaves DevicePresent false (the caller then reports the device as unreachable),
// the ActiveSync events never fire, and every file call throws. Only the members that
// 064 WMFiles.cs calls are here.
using System;
using System.Collections;

namespace OpenNETCF.Desktop.Communication
{
	public delegate void RAPIConnectedHandler();
	public delegate void ActiveHandler();

	public class RAPIException : Exception
	{
		public RAPIException(string message) : base(message) { }
	}

	public class FileInformation
	{
		public string FileName;
	}

	public class FileList : IEnumerable
	{
		private ArrayList _Items = new ArrayList();
		public int Count { get { return _Items.Count; } }
		public IEnumerator GetEnumerator() { return _Items.GetEnumerator(); }
	}

	public class ActiveSync
	{
		public event ActiveHandler Active { add { } remove { } }
	}

	public class RAPI : IDisposable
	{
		private readonly ActiveSync _ActiveSync = new ActiveSync();

		public event RAPIConnectedHandler RAPIConnected { add { } remove { } }

		public ActiveSync ActiveSync { get { return _ActiveSync; } }

		public bool DevicePresent { get { return false; } }

		public void Connect(bool WaitForInit, int TimeoutSeconds) { }

		public void Disconnect() { }

		public bool DeviceFileExists(string RemoteFileName) { throw NoDevice(); }
		public void DeleteDeviceFile(string RemoteFileName) { throw NoDevice(); }
		public void CreateDeviceDirectory(string PathName) { throw NoDevice(); }
		public void CopyFileToDevice(string LocalFileName, string RemoteFileName, bool Overwrite) { throw NoDevice(); }
		public void CopyFileFromDevice(string LocalFileName, string RemoteFileName, bool Overwrite) { throw NoDevice(); }
		public FileList EnumFiles(string FileName) { throw NoDevice(); }

		public void Dispose() { }

		private static RAPIException NoDevice()
		{
			return new RAPIException("No device connected (RAPI is not available on this system)");
		}
	}
}
