using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using PelviMex.Koala.interfaces;
using PelviMex.Koala.models.helpers;
using appupdatercommon.utilities;

namespace koala
{
    /// <summary>
    /// This class aggregates all Helper methods related to IPC and OS features.
    /// The idea being that from platform to platform (Linux) we can just re-implement the methods.
    /// </summary>
    internal class IPCHelper : IIpcHelper
    {
        private const String CuiChannelName = "net.pipe://localhost/CuiKoalaPipe";
        private const String QueryStateChannelName = "net.pipe://localhost/ServiceStateKoalaPipe";
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private ChannelFactory<IKoalaRunCommand> _runFactory;
        private ChannelFactory<IKoalaQueryServiceState> _queryStateFactory;

        /// <summary>
        /// Returns a Windows registry value.
        /// </summary>
        /// <param name="keyName">Path to Windows registry key.</param>
        /// <param name="valueName">Target property. Passing a blank string here will return the default (empty name) value.</param>
        /// <returns>Registry string data, or null if key property is unable to be opened.</returns>
        public String GetRegistryStringValue(String keyName, String valueName)
        {
            // Returns null when the key does not exist; the cast throws if the value is stored as
            // a non-string type such as a DWORD.
            return (String)Registry.GetValue(keyName, valueName, null);
        }

        /// <summary>
        /// This method will launch the target application, but not wait for it to exit.
        /// </summary>
        /// <param name="processPath">File system path to an executable application.</param>
        /// <param name="processArgs">String of arguments to pass to the application on command line.</param>
        /// <param name="isSilent">If set, we need to suppress interface windows if possible.</param>
        public void LaunchAsynchronousProcess(String processPath, String processArgs, Boolean isSilent)
        {
            var processStartInfo = new ProcessStartInfo(processPath, processArgs);
            if (isSilent)
            {
                // CreateNoWindow only takes effect when UseShellExecute is false.
                processStartInfo.UseShellExecute = false;
                processStartInfo.CreateNoWindow = true;
            }
            using (var process = new Process { StartInfo = processStartInfo })
            {
                // Disposing releases only the handle; the child is not awaited and keeps running on its own.
                process.Start();
            }
        }

        /// <summary>
        /// This method will launch the target application, and it will wait for it to exit.
        /// </summary>
        /// <param name="processPath">File system path to an executable application.</param>
        /// <param name="processArgs">String of arguments to pass to the application on command line.</param>
        /// <param name="isSilent">If set, we need to suppress interface windows if possible.</param>
        /// <returns>A models.helpers.ProcessOutput instance.</returns>
        public ProcessOutput LaunchSynchronousProcess(String processPath, String processArgs, Boolean isSilent)
        {
            var outputBuilder = new StringBuilder();
            var errorBuilder = new StringBuilder();
            var processStartInfo = new ProcessStartInfo(processPath, processArgs);
            if (isSilent)
            {
                processStartInfo.CreateNoWindow = true;
            }
            processStartInfo.RedirectStandardOutput = true;
            processStartInfo.RedirectStandardError = true;
            // Redirecting output requires UseShellExecute to be false, otherwise Start throws.
            processStartInfo.UseShellExecute = false;
            
            using (var process = new Process { StartInfo = processStartInfo })
            {
                // Data arrives one line at a time without its newline, so lines are joined together.
                // Data is null at end of stream, which appends nothing.
                process.OutputDataReceived += (sender, args) => outputBuilder.Append(args.Data);
                process.ErrorDataReceived += (sender, args) => errorBuilder.Append(args.Data);
            
                process.Start();
                // Both streams are read asynchronously so that a full stderr pipe cannot block the
                // child while stdout is being read.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // WaitForExit() with no timeout also waits for the async readers to reach end of
                // stream, so both builders are complete afterwards.
                process.WaitForExit();

                return new ProcessOutput
                {
                    ExitCode = process.ExitCode,
                    StandardOutput = outputBuilder.ToString(),
                    StandardError = errorBuilder.ToString()
                };
            }
        }

        /// <summary>
        /// Determines if a process is running by simply scanning the process list for the executable name.
        /// </summary>
        /// <param name="processPath">Full File System path to an executable.</param>
        /// <returns>Whether the process is running or not.</returns>
        public Boolean IsProcessRunning(String processPath)
        {
            // Matching is by name only. Any process with the same file name counts, whatever its
            // folder.
            var processName = Path.GetFileNameWithoutExtension(processPath);
            var processes = Process.GetProcessesByName(processName);
            return processes.Length > 0;
        }

        /// <summary>
        /// This method blocks the Run method of this function until a given process has exited.
        /// </summary>
        /// <param name="processPath">Full File System path to an executable.</param>
        public void WaitForProcessExit(String processPath)
        {
            var processName = Path.GetFileNameWithoutExtension(processPath);
            var processes = Process.GetProcessesByName(processName);
            var count = processes.Length;
            const int MAX_WAIT_SECONDS = 30;
            var waitSeconds = 0;
            if (count == 0)
            {
                return;
            }
            // Returns as soon as the count changes in either direction, or after about 30 polls of
            // one second each. The count is not checked after the final sleep.
            while (processes.Length == count && waitSeconds++ < MAX_WAIT_SECONDS)
            {
                Thread.Sleep(1000);
                processes = Process.GetProcessesByName(processName);
            }
        }

        /// <summary>
        /// Makes a call into the operating system to check whether a file exists.
        /// </summary>
        /// <param name="filePath">Full File System path to any file.</param>
        /// <returns>Does the file exist?</returns>
        public Boolean DoesFileExist(String filePath)
        {
            return File.Exists(filePath);
        }

        /// <summary>
        /// Fetches UTF-8 text from a File and returns it as a string.
        /// </summary>
        /// <param name="filePath">Absolute or relative path to a file on the File System.</param>
        /// <returns>Text within a file.</returns>
        public String GetFileContents(String filePath)
        {
            return File.ReadAllText(filePath);
        }
        
        /// <summary>
        /// Makes a call into the operating system to check whether a directory exists.
        /// </summary>
        /// <param name="directoryPath">Full File System path to any directory.</param>
        /// <returns>Does the directory exist?</returns>
        public Boolean DoesDirectoryExist(String directoryPath)
        {
            // DirectoryInfo.Exists returns false rather than throwing for a missing or
            // inaccessible path.
            var directoryInfo = new DirectoryInfo(directoryPath);
            return directoryInfo.Exists;
        }

        /// <summary>
        /// Retrieves the list of files in a directory as fully qualified paths.
        /// </summary>
        /// <param name="directoryPath">Full File System path to any directory.</param>
        /// <param name="fileTypeFilter">Select between finding Files or Directories.</param>
        /// <returns>List of file or directory paths.</returns>
        public List<String> GetDirectoryContents(String directoryPath, FileType fileTypeFilter)
        {
            var directoryInfo = new DirectoryInfo(directoryPath);
            switch (fileTypeFilter)
            {
                case FileType.Directory:
                    // Lists only the immediate children, not subfolders. A missing folder throws
                    // DirectoryNotFoundException.
                    return directoryInfo.GetDirectories().Select(x => x.FullName).ToList();
                default:
                    // Any filter other than Directory lists files.
                    return directoryInfo.GetFiles().Select(x => x.FullName).ToList();
            }
        }

        /// <summary>
        /// Generates a timestamp of an archival file in seconds.
        /// </summary>
        /// <param name="filePath">Full File System path.</param>
        /// <returns>UTC Timestamp of last modification in seconds.</returns>
        public Int64 GetLastModifiedTimestamp(String filePath)
        {
            var fileInfo = new FileInfo(filePath);
            // Whole seconds since the Unix epoch, rounded toward zero. For example, a write at
            // 1970-01-02 00:00:30 UTC gives 86430. A missing file gives a year-1601 time, which
            // makes the result negative.
            return (Int64)(fileInfo.LastWriteTimeUtc - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// Generates a timestamp of an archival file in seconds.
        /// </summary>
        /// <param name="filePath">Full File System path.</param>
        /// <returns>UTC Timestamp of creation in seconds.</returns>
        public Int64 GetCreatedTimestamp(String filePath)
        {
            var fileInfo = new FileInfo(filePath);
            return (Int64)(fileInfo.CreationTimeUtc - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// This method will query the operating system for the program's data directory.
        /// </summary>
        /// <param name="buildId">The build ID of the application we are running cache work on behalf of.</param>
        /// <returns>Full path to cache directory.</returns>
        public String GetInstallCacheDirectory(Int32 buildId)
        {
            var programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // For example, with ProgramData at C:\ProgramData and build 42, this gives
            // C:\ProgramData\MelvaTo\42\cache. Nothing is created on disk.
            return programData + @"\PCDr\" + buildId + @"\cache";
        }
        
        /// <summary>
        /// This method is responsible for creating a named pipe connection with the target channelName.
        /// </summary>
        /// <param name="factory">In-out reference to the old connection in case the caller is reconnecting.</param>
        /// <param name="channelName">URI to initiate connection with.</param>
        /// <returns>A Client channel.</returns>
        private T CreateChannel<T>(ref ChannelFactory<T> factory, string channelName)
        {
            // If a channel already exists, use it.
            if (factory != null)
            {
                // Reuses the cached factory; each call still returns a new channel proxy.
                return factory.CreateChannel();
            }
            // Otherwise, create a new channel.
            var netNamedPipeBinding = new NetNamedPipeBinding();
            // The field is declared below, but it is an instance initializer, so it is already set
            // when this runs.
            netNamedPipeBinding.SendTimeout = _wcfChannelTimeout;
            netNamedPipeBinding.ReceiveTimeout = _wcfChannelTimeout;
            // The factory is stored through ref so that later calls, and the Close methods, use
            // the same one.
            factory = new ChannelFactory<T>(netNamedPipeBinding, new EndpointAddress(channelName));
            return factory.CreateChannel();
        }

        /// <summary>
        /// 1440 minutes, which is 24 hours, so long-running service commands do not time out.
        /// </summary>
        private readonly TimeSpan _wcfChannelTimeout = new TimeSpan(0, 1440, 0);

        /// <summary>
        /// Establishes a connection with CUI.
        /// </summary>
        /// <returns>A connection.</returns>
        public IKoalaRunCommand GetCuiConnection()
        {
            return CreateChannel(ref _runFactory, CuiChannelName);
        }

        /// <summary>
        /// Establishes a connection with ServiceState.
        /// </summary>
        /// <returns>A connection.</returns>
        public IKoalaQueryServiceState GetQueryStateConnection()
        {
            return CreateChannel(ref _queryStateFactory, QueryStateChannelName);
        }

        /// <summary>
        /// Closes the connection to CUI. Ignores ObjectDisposed exceptions.
        /// </summary>
        public void CloseCuiConnection()
        {
            if (_runFactory == null)
            {
                return;
            }
            try
            {
                // Closing the factory also closes the channels it created.
                _runFactory.Close();
            }
            catch (CommunicationException)
            {
                // quitely consume communication exceptions...
                _runFactory.Abort();
            }
            // Cleared even when Close failed, so the next Get call builds a new factory.
            _runFactory = null;
        }

        /// <summary>
        /// Closes the connection to ServiceState. Ignores ObjectDisposed exceptions.
        /// </summary>
        public void CloseQueryStateConnection()
        {
            if (_queryStateFactory == null)
            {
                return;
            }
            try
            {
                _queryStateFactory.Close();
            }
            catch (CommunicationException)
            {
                // quitely consume communication exceptions...
                _queryStateFactory.Abort();
            }
            // Cleared even when Close failed, so the next Get call builds a new factory.
            _queryStateFactory = null;
        }

        /// <summary>
        /// This function will cause the calling thread to wait for defined number of milliseconds.
        /// </summary>
        /// <param name="milliseconds">number of milliseconds to sleep.</param>
        public void ThreadSleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Determines whether this app is running as a MelvaTo Service.
        /// </summary>
        /// <returns>True if the process is running as MelvaTo Service.</returns>
        public bool RunningInServiceMode()
        {
            // A process running Session 0 is running in service mode.
            return ((Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version.Major == 5))
                ? false
                : (Process.GetCurrentProcess().SessionId == 0);
        }
		
		/// <summary>
        /// Gets the parent process ID of the process running KOALA
        /// </summary>
        /// <returns>The process ID of the parent process, if able to get it</returns>
        public int? ParentProcessId()
        {
            // Returns null when the parent cannot be determined.
            return Process.GetCurrentProcess().GetParentId();
        }
    }
}
