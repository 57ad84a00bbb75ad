using System;
using System.Text;
using PelviMex.Koala.interfaces;
using PelviMex.Koala.models.helpers;

namespace koala
{
    /// <summary>
    /// This class is responsible for reporting the results of a KOALA operation back to the end user.
    /// </summary>
    public class CommandLineSubscriber : IKoalaSubscriber
    {
        /// <summary>
        /// Contains the current state of this object's internal collection of xml objects.
        /// </summary>
        public KoalaObjectType ObjectType { get; set; }
        /// <summary>
        /// This constructor is public to use the default constructor build by C#.
        /// </summary>
        public CommandLineSubscriber()
        {
            // Starts with no object type; nothing in this class changes it afterwards.
            ObjectType = KoalaObjectType.None;
        }
        /// <summary>
        /// This function will write ST's XML output to console.
        /// </summary>
        /// <param name="success">KOALA's response, omitted XML header.</param>
        public void ReportSuccess(string success)
        {
            //This allows UTF-8 characters such as © to be written to the console window. 
            Console.OutputEncoding = Encoding.UTF8; 
            // Writes the text exactly as given, with no trailing newline, so the XML reaches
            // stdout unchanged.
            Console.Write(success);
        }
        /// <summary>
        /// This function will write ST's XML output to console.
        /// </summary>
        /// <param name="error">KOALA's response, omitted XML header.</param>
        public void ReportFailure(string error)
        {
            //This allows UTF-8 characters such as © to be written to the console window. 
            Console.OutputEncoding = Encoding.UTF8; 
            // Errors go to stderr so callers can tell them apart from results on stdout.
            Console.Error.Write(error);
        }
        /// <summary>
        /// Sets the final exit code for the KOALA.exe process.
        /// </summary>
        /// <param name="exitCode">ST exit code.</param>
        public void SetExitCode(int exitCode)
        {
            // Sets the code returned when the process ends normally; it does not end the process
            // itself.
            Environment.ExitCode = exitCode;
        }
    }
}
