using System;
using PelviMex.Koala.models.helpers;

namespace PelviMex.Koala.interfaces
{
    /// <summary>
    /// Receives the results of a KOALA operation and reports them back to the end user.
    /// </summary>
    public interface IKoalaSubscriber
    {
        /// <summary>
        /// Contains the current state of this object's internal collection of xml objects.
        /// </summary>
        KoalaObjectType ObjectType { get; set; }

        /// <summary>
        /// Reports a successful response.
        /// </summary>
        /// <param name="success">KOALA's response, omitted XML header.</param>
        void ReportSuccess(String success);

        /// <summary>
        /// Reports a failed response.
        /// </summary>
        /// <param name="error">KOALA's response, omitted XML header.</param>
        void ReportFailure(String error);

        /// <summary>
        /// Sets the final exit code for the KOALA.exe process.
        /// </summary>
        /// <param name="exitCode">ST exit code.</param>
        void SetExitCode(Int32 exitCode);
    }
}
