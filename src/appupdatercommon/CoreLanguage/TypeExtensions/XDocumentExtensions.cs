using System;
using System.Xml.Linq;

namespace appupdatercommon.CoreLanguage.TypeExtensions
{
    /// <summary>
    /// Extensions of XML documents.
    /// </summary>
    public static class XDocumentExtensions
    {
        /// <summary>
        /// Writes the document with its XML declaration.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <returns>The declaration, UTF-8 where the document has none, a newline, then the document.</returns>
        public static String ToStringWithDeclaration(this XDocument document)
        {
            var declaration = document.Declaration ?? new XDeclaration("1.0", "utf-8", null);
            return declaration + Environment.NewLine + document;
        }
    }
}
