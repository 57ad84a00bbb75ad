using System;
using System.Diagnostics;
using System.IO;
using appupdatercommon.utilities;
using PelviMex.Koala.models.helpers;
using Xunit;

namespace koala.Tests
{
    /// <summary>
    /// The OS helpers that IPCHelper offers the Koala code.
    /// </summary>
    public class IPCHelperTests
    {
        /// <summary>
        /// The helper under test.
        /// </summary>
        private readonly IPCHelper _ipcHelper = new IPCHelper();

        /// <summary>
        /// Output lines are joined, and error and exit code are captured.
        /// </summary>
        [Fact]
        public void SynchronousProcessCapturesOutputErrorAndExitCode()
        {
            var output = _ipcHelper.LaunchSynchronousProcess("sh", "-c \"echo one; echo two; echo err >&2; exit 3\"", true);

            Assert.Equal("onetwo", output.StandardOutput);
            Assert.Equal("err", output.StandardError);
            Assert.Equal(3, output.ExitCode);
        }

        /// <summary>
        /// The filter selects the immediate sub-folders or the immediate files, as full paths.
        /// </summary>
        [Fact]
        public void DirectoryContentsAreFilteredByType()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var folder = Directory.CreateDirectory(Path.Combine(root, "folder")).FullName;
            var file = Path.Combine(root, "file.txt");
            File.WriteAllText(file, "");
            File.WriteAllText(Path.Combine(folder, "inner.txt"), "");
            try
            {
                Assert.Equal(new[] { folder }, _ipcHelper.GetDirectoryContents(root, FileType.Directory));
                Assert.Equal(new[] { file }, _ipcHelper.GetDirectoryContents(root, FileType.File));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// The last write time is given in whole seconds since the Unix epoch.
        /// </summary>
        [Fact]
        public void LastModifiedTimestampIsInUnixSeconds()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.SetLastWriteTimeUtc(file, new DateTime(1970, 1, 2, 0, 0, 30, DateTimeKind.Utc));
                Assert.Equal(86430, _ipcHelper.GetLastModifiedTimestamp(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A running child names this process as its parent; once it has exited, nothing can be read.
        /// </summary>
        [Fact]
        public void ParentIdIsReadWhileTheProcessRuns()
        {
            using (var child = Process.Start(new ProcessStartInfo("sleep", "5") { UseShellExecute = false }))
            {
                Assert.Equal(Process.GetCurrentProcess().Id, child.GetParentId());
                child.Kill();
                child.WaitForExit();
                Assert.Null(child.GetParentId());
            }
        }
    }
}
