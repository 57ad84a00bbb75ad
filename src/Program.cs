using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Xml.Linq;
using PelviMex.Koala.controllers;
using PelviMex.Koala.controllers.utility;
using PelviMex.Koala.interfaces;
using PelviMex.Koala.models.errors.categories;
using PelviMex.Koala.models.errors.context.category5xx;
using PelviMex.Koala.models.xml.common;
using appupdatercommon.CoreLanguage.TypeExtensions;

namespace koala
{
    /// <summary>
    /// Class containing the application entry point.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Removed from the arguments before they are forwarded, so the controller never sees it.
        /// </summary>
        private const String DebugMode = "-debug";

        /// <summary>
        /// Application entry point.
        /// Call the run method within the controllers.KoalaController class.
        /// Handle all returned responses and person command-line logic here (errors, output formatting).
        /// </summary>
        /// <param name="args"></param>
        private static void Main(String[] args)
        {
            // Checked before the try block so that the debug pause still happens after a failure.
            var debug = args.Contains(DebugMode);
            try
            {
                // The filtered array is kept in args, so the error report and the debug echo show
                // only the forwarded arguments.
                args = args.Where(x => x != DebugMode).ToArray();
                var subscriber = new CommandLineSubscriber();
                var publisher = new CuiPublisher(new IPCHelper());
                KoalaController.Run(args, subscriber, publisher);
            }
            catch (Exception exception)
            {
                // Fire-hose exceptional situations
                var argsElement = new KeyValueInnerXmlElement("args", "Arguments passed to KOALA.", args.Intersperse(" ").Concat());
                // Escaped because the exception text is placed inside XML and may contain angle
                // brackets or ampersands.
                var exceptionElement = new KeyValueInnerXmlElement("exception", "The exception that occurred.", SecurityElement.Escape(exception.ToString()));
                var errorXml = new ErrorXmlElement(
                    new InternalServer_500(), 
                    new UnknownError(),
                    new List<KeyValueInnerXmlElement> { argsElement, exceptionElement });
                var errorXmlDocument = new XDocument(errorXml.ToXml("error"));
                Console.Error.Write(errorXmlDocument.ToStringWithDeclaration());
                // The exit code is the negated error category value, so a failure at this level
                // gives a negative code.
                Environment.ExitCode = -(Int32)errorXml.Category.Value;
            }
            // Debug mode is easier to see called arguments observe log outputs.
            if (!debug) return;
            Console.WriteLine();
            Console.WriteLine();
            Console.WriteLine("DEBUG MODE - Invocation args:");
            Console.WriteLine(args.Intersperse(" ").Concat());
            Console.WriteLine("DEBUG MODE - Press <ENTER> to exit");
            // Waits for Enter so the console window stays open long enough to read the output.
            Console.ReadLine();
        }
        
    }
}
