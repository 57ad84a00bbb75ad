using System;
using System.Collections.Generic;
using PelviMex.Koala.models.helpers;

namespace PelviMex.Koala.interfaces
{
    /// <summary>
    /// Helper methods related to IPC and OS features, re-implemented from platform to platform.
    /// </summary>
    public interface IIpcHelper
    {
        /// <summary>
        /// Returns a Windows registry value.
        /// </summary>
        /// <param name="keyName">Path to Windows registry key.</param>
        /// <param name="valueName">Target property; a blank string gives the default value.</param>
        /// <returns>Registry string data, or null if the key cannot be opened.</returns>
        String GetRegistryStringValue(String keyName, String valueName);

        /// <summary>
        /// Launches the target application without waiting for it to exit.
        /// </summary>
        /// <param name="processPath">File system path to an executable application.</param>
        /// <param name="processArgs">String of arguments to pass to the application on command line.</param>
        /// <param name="isSilent">If set, interface windows are suppressed if possible.</param>
        void LaunchAsynchronousProcess(String processPath, String processArgs, Boolean isSilent);

        /// <summary>
        /// Launches the target application and waits for it to exit.
        /// </summary>
        /// <param name="processPath">File system path to an executable application.</param>
        /// <param name="processArgs">String of arguments to pass to the application on command line.</param>
        /// <param name="isSilent">If set, interface windows are suppressed if possible.</param>
        /// <returns>The output, error and exit code of the process.</returns>
        ProcessOutput LaunchSynchronousProcess(String processPath, String processArgs, Boolean isSilent);

        /// <summary>
        /// Determines if a process is running by its executable name.
        /// </summary>
        /// <param name="processPath">Full File System path to an executable.</param>
        /// <returns>Whether the process is running or not.</returns>
        Boolean IsProcessRunning(String processPath);

        /// <summary>
        /// Blocks until a given process has exited, or for about 30 seconds.
        /// </summary>
        /// <param name="processPath">Full File System path to an executable.</param>
        void WaitForProcessExit(String processPath);

        /// <summary>
        /// Checks whether a file exists.
        /// </summary>
        /// <param name="filePath">Full File System path to any file.</param>
        /// <returns>Does the file exist?</returns>
        Boolean DoesFileExist(String filePath);

        /// <summary>
        /// Fetches UTF-8 text from a File.
        /// </summary>
        /// <param name="filePath">Absolute or relative path to a file on the File System.</param>
        /// <returns>Text within a file.</returns>
        String GetFileContents(String filePath);

        /// <summary>
        /// Checks whether a directory exists.
        /// </summary>
        /// <param name="directoryPath">Full File System path to any directory.</param>
        /// <returns>Does the directory exist?</returns>
        Boolean DoesDirectoryExist(String directoryPath);

        /// <summary>
        /// Retrieves the list of files or directories in a directory as fully qualified paths.
        /// </summary>
        /// <param name="directoryPath">Full File System path to any directory.</param>
        /// <param name="fileTypeFilter">Select between finding Files or Directories.</param>
        /// <returns>List of file or directory paths.</returns>
        List<String> GetDirectoryContents(String directoryPath, FileType fileTypeFilter);

        /// <summary>
        /// Gives the last modification time of a file in seconds since the Unix epoch.
        /// </summary>
        /// <param name="filePath">Full File System path.</param>
        /// <returns>UTC Timestamp of last modification in seconds.</returns>
        Int64 GetLastModifiedTimestamp(String filePath);

        /// <summary>
        /// Gives the creation time of a file in seconds since the Unix epoch.
        /// </summary>
        /// <param name="filePath">Full File System path.</param>
        /// <returns>UTC Timestamp of creation in seconds.</returns>
        Int64 GetCreatedTimestamp(String filePath);

        /// <summary>
        /// Gives the program's cache directory for a build.
        /// </summary>
        /// <param name="buildId">The build ID of the application we are running cache work on behalf of.</param>
        /// <returns>Full path to cache directory.</returns>
        String GetInstallCacheDirectory(Int32 buildId);

        /// <summary>
        /// Establishes a connection with CUI.
        /// </summary>
        /// <returns>A connection.</returns>
        IKoalaRunCommand GetCuiConnection();

        /// <summary>
        /// Establishes a connection with ServiceState.
        /// </summary>
        /// <returns>A connection.</returns>
        IKoalaQueryServiceState GetQueryStateConnection();

        /// <summary>
        /// Closes the connection to CUI.
        /// </summary>
        void CloseCuiConnection();

        /// <summary>
        /// Closes the connection to ServiceState.
        /// </summary>
        void CloseQueryStateConnection();

        /// <summary>
        /// Causes the calling thread to wait for a number of milliseconds.
        /// </summary>
        /// <param name="milliseconds">number of milliseconds to sleep.</param>
        void ThreadSleep(Int32 milliseconds);

        /// <summary>
        /// Determines whether this app is running as a service.
        /// </summary>
        /// <returns>True if the process is running as a service.</returns>
        Boolean RunningInServiceMode();

        /// <summary>
        /// Gets the parent process ID of the process running KOALA.
        /// </summary>
        /// <returns>The process ID of the parent process, or null if it cannot be determined.</returns>
        Int32? ParentProcessId();
    }
}
