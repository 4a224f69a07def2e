// Stand-in for the OpenNETCF RAPI link to a Windows CE handheld (ActiveSync). The handheld's file system is a
// local folder named by the app setting "RAPIDeviceFolder" (or the environment variable RAPI_DEVICE_FOLDER);
// the device is present when that folder exists.
using System;
using System.Collections;
using System.Configuration;
using System.IO;

namespace OpenNETCF.Desktop.Communication
{
	public delegate void RAPIConnectedHandler();
	public delegate void ActiveHandler();

	public class ActiveSync
	{
		public event ActiveHandler Active;
		internal void RaiseActive() { if (Active != null) Active(); }
	}

	public class FileInformation
	{
		public string FileName;
	}

	public class FileList : CollectionBase
	{
		public void Add(FileInformation fi) { List.Add(fi); }
		public FileInformation this[int index] { get { return (FileInformation)List[index]; } }
	}

	public class RAPI : IDisposable
	{
		public event RAPIConnectedHandler RAPIConnected;
		public ActiveSync ActiveSync { get; } = new ActiveSync();
		public bool Connected { get; private set; }

		static string Folder
		{
			get { return ConfigurationManager.AppSettings["RAPIDeviceFolder"] ?? Environment.GetEnvironmentVariable("RAPI_DEVICE_FOLDER") ?? ""; }
		}

		public bool DevicePresent { get { return Folder != "" && Directory.Exists(Folder); } }

		static string Local(string remote)
		{
			return Path.Combine(Folder, remote.Replace('\\', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar));
		}

		/// <summary>
		/// The library's connect can wait for the device up to the timeout when sync is set. This
		/// stub ignores both arguments and returns at once, unconnected, when the folder is
		/// missing.
		/// </summary>
		public void Connect(bool sync, int timeout)
		{
			if (!DevicePresent) return;
			Connected = true;
			if (RAPIConnected != null) RAPIConnected();
			ActiveSync.RaiseActive();
		}

		public void Disconnect() { Connected = false; }
		public void Dispose() { Disconnect(); }
		/// <summary>
		/// The library needs a live connection for device file calls. These work whether or not
		/// Connect has run.
		/// </summary>
		public bool DeviceFileExists(string remote) { return File.Exists(Local(remote)); }
		public void DeleteDeviceFile(string remote) { File.Delete(Local(remote)); }
		public void CreateDeviceDirectory(string remote) { Directory.CreateDirectory(Local(remote)); }
		public void CopyFileToDevice(string local, string remote, bool overwrite) { File.Copy(local, Local(remote), overwrite); }
		public void CopyFileFromDevice(string local, string remote, bool overwrite) { File.Copy(Local(remote), local, overwrite); }

		public FileList EnumFiles(string pattern)
		{
			FileList list = new FileList();
			string dir = Path.GetDirectoryName(Local(pattern));
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(Local(pattern))))
					list.Add(new FileInformation { FileName = Path.GetFileName(f) });
			// As RAPI's file search: null when nothing matches.
			return list.Count > 0 ? list : null;
		}
	}
}
