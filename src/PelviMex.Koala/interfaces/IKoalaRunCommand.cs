using System;
using System.ServiceModel;
using PelviMex.Koala.models.helpers;

namespace PelviMex.Koala.interfaces
{
    /// <summary>
    /// The contract CUI serves on its named pipe to run a KOALA command.
    /// </summary>
    [ServiceContract]
    public interface IKoalaRunCommand
    {
        /// <summary>
        /// Runs a command in CUI.
        /// </summary>
        /// <param name="args">The arguments passed to KOALA.</param>
        /// <returns>The XML answer on StandardOutput (success) or StandardError (failure), and the exit code.</returns>
        [OperationContract]
        ProcessOutput RunCommand(String[] args);
    }
}
