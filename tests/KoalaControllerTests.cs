using System;
using Moq;
using PelviMex.Koala.controllers;
using PelviMex.Koala.controllers.utility;
using PelviMex.Koala.interfaces;
using PelviMex.Koala.models.helpers;
using Xunit;

namespace koala.Tests
{
    /// <summary>
    /// Runs a command through KoalaController and CuiPublisher, as Program.Main joins them, over doubles of the pipes.
    /// </summary>
    public class KoalaControllerTests
    {
        /// <summary>
        /// The double of the helper that opens the connections.
        /// </summary>
        private readonly Mock<IIpcHelper> _ipcHelper = new Mock<IIpcHelper>();

        /// <summary>
        /// The double of CUI's connection.
        /// </summary>
        private readonly Mock<IKoalaRunCommand> _cui = new Mock<IKoalaRunCommand>();

        /// <summary>
        /// The double of the service state connection, ready unless a test says otherwise.
        /// </summary>
        private readonly Mock<IKoalaQueryServiceState> _queryState = new Mock<IKoalaQueryServiceState>();

        /// <summary>
        /// The double that receives the results.
        /// </summary>
        private readonly Mock<IKoalaSubscriber> _subscriber = new Mock<IKoalaSubscriber>();

        /// <summary>
        /// Hands the connection doubles out through the helper double.
        /// </summary>
        public KoalaControllerTests()
        {
            _ipcHelper.Setup(x => x.GetCuiConnection()).Returns(_cui.Object);
            _ipcHelper.Setup(x => x.GetQueryStateConnection()).Returns(_queryState.Object);
            _queryState.Setup(x => x.IsServiceReady()).Returns(true);
        }

        /// <summary>
        /// Runs the controller as Program.Main does.
        /// </summary>
        /// <param name="args">The arguments passed to KOALA.</param>
        private void Run(params String[] args)
        {
            KoalaController.Run(args, _subscriber.Object, new CuiPublisher(_ipcHelper.Object));
        }

        /// <summary>
        /// A success goes to ReportSuccess and a failure to ReportFailure, each with CUI's exit code.
        /// </summary>
        [Fact]
        public void AnswerIsReportedWithItsExitCode()
        {
            var args = new[] { "status", "now" };
            _cui.Setup(x => x.RunCommand(args)).Returns(new ProcessOutput { ExitCode = 0, StandardOutput = "<ok/>" });
            Run(args);
            _subscriber.Verify(x => x.ReportSuccess("<ok/>"), Times.Once);
            _subscriber.Verify(x => x.ReportFailure(It.IsAny<String>()), Times.Never);
            _subscriber.Verify(x => x.SetExitCode(0), Times.Once);

            _subscriber.Reset();
            _cui.Setup(x => x.RunCommand(It.IsAny<String[]>())).Returns(new ProcessOutput { ExitCode = 3, StandardError = "<bad/>" });
            Run("status");
            _subscriber.Verify(x => x.ReportFailure("<bad/>"), Times.Once);
            _subscriber.Verify(x => x.ReportSuccess(It.IsAny<String>()), Times.Never);
            _subscriber.Verify(x => x.SetExitCode(3), Times.Once);
        }

        /// <summary>
        /// The command waits one second for each "not ready", and is sent after 30 waits at most.
        /// </summary>
        [Fact]
        public void CommandWaitsForTheService()
        {
            _cui.Setup(x => x.RunCommand(It.IsAny<String[]>())).Returns(new ProcessOutput());
            _queryState.SetupSequence(x => x.IsServiceReady()).Returns(false).Returns(false).Returns(true);
            Run("status");
            _ipcHelper.Verify(x => x.ThreadSleep(1000), Times.Exactly(2));
            _cui.Verify(x => x.RunCommand(It.IsAny<String[]>()), Times.Once);

            _queryState.Setup(x => x.IsServiceReady()).Returns(false);
            Run("status");
            _ipcHelper.Verify(x => x.ThreadSleep(1000), Times.Exactly(2 + 30));
            _cui.Verify(x => x.RunCommand(It.IsAny<String[]>()), Times.Exactly(2));
        }

        /// <summary>
        /// A failing command reaches the caller, with both connections closed.
        /// </summary>
        [Fact]
        public void ConnectionsAreClosedWhenTheCommandThrows()
        {
            _cui.Setup(x => x.RunCommand(It.IsAny<String[]>())).Throws(new TimeoutException("CUI gone"));
            var exception = Assert.Throws<TimeoutException>(() => Run("status"));
            Assert.Equal("CUI gone", exception.Message);
            _ipcHelper.Verify(x => x.CloseCuiConnection(), Times.Once);
            _ipcHelper.Verify(x => x.CloseQueryStateConnection(), Times.Once);
        }
    }
}
