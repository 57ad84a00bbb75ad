using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace koala.Tests
{
    /// <summary>
    /// Runs the built KOALA.exe as a user does.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Runs KOALA.exe under Mono with the given arguments and stdin.
        /// </summary>
        /// <param name="arguments">The command line.</param>
        /// <param name="input">Text written to stdin.</param>
        /// <returns>The exit code, stdout and stderr.</returns>
        private static (Int32 ExitCode, String Output, String Error) RunKoala(String arguments, String input)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KOALA.exe");
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = Process.Start(startInfo))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output, error.Result);
            }
        }

        /// <summary>
        /// An unreachable CUI ends in the 500 error report on stderr and exit code -500.
        /// </summary>
        [Fact]
        public void FailureIsReportedAsError500()
        {
            var result = RunKoala("status", "");

            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", result.Error);
            var error = XDocument.Parse(result.Error).Root;
            Assert.Equal("500", error.Attribute("category").Value);
            Assert.Equal("status", error.Element("args").Value);
            Assert.NotNull(error.Element("exception"));
            Assert.Equal(-500 & 0xFF, result.ExitCode);
        }

        /// <summary>
        /// -debug is not forwarded, and the forwarded arguments are echoed before waiting for Enter.
        /// </summary>
        [Fact]
        public void DebugModeEchoesForwardedArguments()
        {
            var result = RunKoala("-debug status now", Environment.NewLine);

            Assert.Contains("DEBUG MODE - Invocation args:" + Environment.NewLine + "status now" + Environment.NewLine, result.Output);
            Assert.Equal("status now", XDocument.Parse(result.Error).Root.Element("args").Value);
        }
    }
}
