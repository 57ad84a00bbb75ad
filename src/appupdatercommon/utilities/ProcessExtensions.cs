using System;
using System.Diagnostics;
using System.IO;

namespace appupdatercommon.utilities
{
    /// <summary>
    /// Extensions of processes.
    /// </summary>
    public static class ProcessExtensions
    {
        /// <summary>
        /// Reads the id of the process that started this one from /proc/&lt;id&gt;/stat.
        /// </summary>
        /// <param name="process">The process.</param>
        /// <returns>The parent process id, or null when it cannot be determined.</returns>
        public static Int32? GetParentId(this Process process)
        {
            String stat;
            try
            {
                stat = File.ReadAllText("/proc/" + process.Id + "/stat");
            }
            catch (IOException)
            {
                return null;
            }
            // The name in brackets may hold spaces; the state and then the parent id follow the last ')'.
            var fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
            return Int32.Parse(fields[1]);
        }
    }
}
