using System;

namespace PelviMex.Koala.models.helpers
{
    /// <summary>
    /// The output and exit code of a process, or of a command run by CUI.
    /// </summary>
    public class ProcessOutput
    {
        /// <summary>
        /// The exit code.
        /// </summary>
        public Int32 ExitCode { get; set; }

        /// <summary>
        /// The text written to standard output.
        /// </summary>
        public String StandardOutput { get; set; }

        /// <summary>
        /// The text written to standard error.
        /// </summary>
        public String StandardError { get; set; }
    }
}
