using System;
using PelviMex.Koala.controllers.utility;
using PelviMex.Koala.interfaces;

namespace PelviMex.Koala.controllers
{
    /// <summary>
    /// Runs a KOALA command and hands its results to a subscriber.
    /// </summary>
    public static class KoalaController
    {
        /// <summary>
        /// Publishes the arguments to CUI and reports its answer and exit code to the subscriber.
        /// </summary>
        /// <param name="args">The arguments passed to KOALA.</param>
        /// <param name="subscriber">Receives the results.</param>
        /// <param name="publisher">Sends the command to CUI.</param>
        public static void Run(String[] args, IKoalaSubscriber subscriber, CuiPublisher publisher)
        {
            var output = publisher.Publish(args);
            if (!String.IsNullOrEmpty(output.StandardOutput))
            {
                subscriber.ReportSuccess(output.StandardOutput);
            }
            if (!String.IsNullOrEmpty(output.StandardError))
            {
                subscriber.ReportFailure(output.StandardError);
            }
            subscriber.SetExitCode(output.ExitCode);
        }
    }
}
