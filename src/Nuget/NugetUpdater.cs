/*
 * Downloads versions of one NuGet package into version-named subfolders of an update directory and
 * passes the newest complete one to a separate updater program. A folder stays hidden while it is
 * being extracted. GetLastDownloadedVersion skips hidden folders, and Cleanup, which runs from the
 * constructor, deletes any left behind by an interrupted extraction. Update writes the embedded
 * updater executable to disk, starts it for the chosen OS, then raises NeedClose.
 */
namespace Nuget
{
	using NLog;
	using NuGet;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Text.RegularExpressions;

	public class NugetUpdater
	{
		private readonly DirectoryInfo _updateRootDir;
		private readonly IPackageRepository _repo;
		private readonly string _updaterRootDir;
		private readonly Regex pattern = new Regex("(\\G\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\Z)");
		private readonly string _packageId;

		private static readonly Logger Log = LogManager.GetCurrentClassLogger();

		public delegate void PackageDownloadedDelegate(object sender, Version version);

		/// <summary>
		/// Raised by Update only after the updater process has been started.
		/// </summary>
		public event EventHandler NeedClose;

		/// <summary>
		/// Raised after extraction finishes and the folder has been made visible again.
		/// </summary>
		public event PackageDownloadedDelegate VersionDownloaded;

		public enum OS
		{
			Windows,
			Linux,
			Mac
		}

		public NugetUpdater(string updateRootDir, string updaterRootDir, string packageId, string packageSource = "https://packages.nuget.org/api/v2")
		{
			_updateRootDir = new DirectoryInfo(updateRootDir);
			_updaterRootDir = updaterRootDir;
			_packageId = packageId;
			_repo = PackageRepositoryFactory.Default.CreateRepository(packageSource);
			Cleanup();
		}

		public Version GetLastVersion()
		{
			var package = GetLastPackage();
			// Null when the repository has no package with this id.
			return package != null ? package.Version.Version : null;
		}

		public Version GetLastDownloadedVersion()
		{
			return _updateRootDir.GetDirectories()
				.Where(d => pattern.IsMatch(d.Name) && (d.Attributes & FileAttributes.Hidden) == 0)
				.Select(d => new Version(d.Name))
				.Max();
		}

		public void DownloadAndUnpack(Version version = null)
		{
			// With no version given, the newest one in the repository is used. A version the
			// repository lacks makes the method return without doing anything.
			var package = GetPackage(version ?? GetLastVersion());
			if (package == null)
			{
				return;
			}

			var updateDir = _updateRootDir.CreateSubdirectory(package.Version.ToString());
			// Hidden marks the folder as incomplete. If ExtractContents throws, the folder stays
			// hidden, so it is never chosen by Update and is removed by the next Cleanup.
			updateDir.Attributes = FileAttributes.Hidden | FileAttributes.Directory;
			package.ExtractContents(new PhysicalFileSystem(_updateRootDir.FullName), updateDir.FullName);
			updateDir.Attributes = FileAttributes.Directory | FileAttributes.Normal;
			OnVersionDownloaded(package.Version.Version);
		}

		/// <summary>
		/// Any exception, including a Mac target or a missing download, is logged and turned into a
		/// false result.
		/// </summary>
		public bool Update(string destinationDir, OS os, bool restartApplicationAfterUpdate = true)
		{

			try
			{
				var buildPath = BuildUpdateAssembly(_updaterRootDir);
				if (string.IsNullOrEmpty(buildPath))
				{
					throw new FileNotFoundException("Updater assembly not found.");
				}

				var updateDirPath = GetLastDownloadedVersion();
				if (updateDirPath == null)
				{
					throw new DirectoryNotFoundException();
				}

				// CreateSubdirectory returns the existing folder here, giving a DirectoryInfo for
				// the chosen version.
				var updateDir = _updateRootDir.CreateSubdirectory(updateDirPath.ToString());

				switch (os)
				{
					case OS.Windows:
						RunUpdater(buildPath,
						           updateDir.FullName,
						           destinationDir,
						           restartApplicationAfterUpdate);
						break;

					case OS.Linux:
						RunLinuxUpdater(buildPath,
						                updateDir.FullName,
						                destinationDir,
						                restartApplicationAfterUpdate);
						break;

					case OS.Mac:
						throw new PlatformNotSupportedException();
				}
				// Only reached once the updater process has been launched.
				OnNeedClose();
			}

			catch (Exception ex)
			{
				var message = DateTime.Now.ToString("u") + " " + ex.Message;
				Log.Error(message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies the entry assembly's resource whose name ends in "updater.exe" (any case) to
		/// buildDir/Updater.exe, overwriting any existing file. Single throws when zero or several
		/// resources match.
		/// </summary>
		private static string BuildUpdateAssembly(string buildDir)
		{
			var assemblyPath = Path.Combine(buildDir, "Updater.exe");

			var resourceName = Assembly.GetEntryAssembly().GetManifestResourceNames().Single(n => n.ToLower().EndsWith("updater.exe"));
			byte[] bytes;
			using (var strm = Assembly.GetEntryAssembly().GetManifestResourceStream(resourceName))
			{
				if (strm == null)
				{
					return null;
				}
				using (var stream = new MemoryStream())
				{
					strm.CopyTo(stream);
					bytes = stream.ToArray();
					stream.Close();
				}
				strm.Close();
			}


			File.WriteAllBytes(assemblyPath, bytes);

			return assemblyPath;
		}

		private IPackage GetLastPackage()
		{
			// On an empty result Max returns null, so the method returns null as well.
			var version = _repo.FindPackagesById(_packageId).Max(p => p.Version);
			return version != null ? GetPackage(version.Version) : null;
		}


		private IPackage GetPackage(Version version)
		{
			// Matches on the numeric Version only, so packages differing only in a prerelease
			// label resolve to the first one the repository returns.
			return _repo.FindPackagesById(_packageId).FirstOrDefault(p => p.Version.Version == version);
		}

		private static void RunUpdater(string updaterPath, string updateDir, string destinationDir, bool restartApplicationAfterUpdate)
		{
			var processId = Process.GetCurrentProcess().Id;
			var destinationExeFile = restartApplicationAfterUpdate ? Assembly.GetEntryAssembly().Location : "";
			// For example: 1234 "<updateDir>" "<destinationDir>" "". The last argument is empty
			// when no restart is requested.
			var arguments = string.Format("{0} \"{1}\" \"{2}\" \"{3}\"", processId, updateDir, destinationDir, destinationExeFile);
			StartUpdaterProcess(updaterPath, arguments);
		}

		private static void RunLinuxUpdater(string updaterPath, string updateDir, string destinationDir, bool restartApplicationAfterUpdate)
		{
			if (!updateDir.EndsWith("/"))
			{
				updateDir += "/";
			}
			var destinationExeFile = restartApplicationAfterUpdate ? Assembly.GetEntryAssembly().Location : "";
			// Runs the updater through mono, with single-quoted paths and 0 in place of the
			// current process id.
			StartUpdaterProcess("mono",
			                    "'" + updaterPath + "' 0 '" + updateDir + "' '" + destinationDir + "' '" + destinationExeFile +
			                    "'");
		}

		private static void StartUpdaterProcess(string processName, string arguments)
		{
			// Started directly, without a shell or window. The process is neither awaited nor
			// disposed.
			var startInfo = new ProcessStartInfo(processName, arguments)
			{
				RedirectStandardOutput = true,
				UseShellExecute = false,
				CreateNoWindow = true
			};
			Process.Start(startInfo);
		}

		private void OnNeedClose()
		{
			if (NeedClose != null)
			{
				NeedClose(this, EventArgs.Empty);
			}
		}

		private void OnVersionDownloaded(Version version)
		{
			if (VersionDownloaded != null)
			{
				VersionDownloaded(this, version);
			}
		}

		private void Cleanup()
		{
			try
			{
				// Deletes hidden version folders recursively. Any error, such as a missing update
				// root, is ignored.
				foreach (var d in _updateRootDir.EnumerateDirectories().Where(d => pattern.IsMatch(d.Name) && (d.Attributes & FileAttributes.Hidden ) !=0))
				{
					d.Delete(true);
				}
			}
			catch
			{
			}
		}
	}
}
