using System;
using PelviMex.Koala.interfaces;
using PelviMex.Koala.models.helpers;

namespace PelviMex.Koala.controllers.utility
{
    /// <summary>
    /// Sends a command to CUI once the service is ready.
    /// </summary>
    public class CuiPublisher
    {
        /// <summary>
        /// How many times to wait one second for the service, as IPCHelper.WaitForProcessExit does.
        /// </summary>
        private const Int32 MaxWaitSeconds = 30;

        /// <summary>
        /// Opens and closes the connections.
        /// </summary>
        private readonly IIpcHelper _ipcHelper;

        /// <summary>
        /// Creates a publisher over the given helper.
        /// </summary>
        /// <param name="ipcHelper">Opens and closes the connections.</param>
        public CuiPublisher(IIpcHelper ipcHelper)
        {
            _ipcHelper = ipcHelper;
        }

        /// <summary>
        /// Waits for the service to be ready, then has CUI run the command.
        /// </summary>
        /// <param name="args">The arguments passed to KOALA.</param>
        /// <returns>CUI's answer.</returns>
        public ProcessOutput Publish(String[] args)
        {
            try
            {
                var queryState = _ipcHelper.GetQueryStateConnection();
                var waitSeconds = 0;
                while (!queryState.IsServiceReady() && waitSeconds++ < MaxWaitSeconds)
                {
                    _ipcHelper.ThreadSleep(1000);
                }
                return _ipcHelper.GetCuiConnection().RunCommand(args);
            }
            finally
            {
                _ipcHelper.CloseQueryStateConnection();
                _ipcHelper.CloseCuiConnection();
            }
        }
    }
}
