using System;
using System.ServiceModel;

namespace PelviMex.Koala.interfaces
{
    /// <summary>
    /// The contract the service serves on its named pipe to tell whether it can take commands.
    /// </summary>
    [ServiceContract]
    public interface IKoalaQueryServiceState
    {
        /// <summary>
        /// Asks the service whether it is ready.
        /// </summary>
        /// <returns>True when the service is ready to run commands.</returns>
        [OperationContract]
        Boolean IsServiceReady();
    }
}
