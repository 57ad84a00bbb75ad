using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using PelviMex.Koala.models.errors.categories;
using PelviMex.Koala.models.errors.context;

namespace PelviMex.Koala.models.xml.common
{
    /// <summary>
    /// An error element with its category, context and details.
    /// </summary>
    public class ErrorXmlElement
    {
        /// <summary>
        /// What went wrong, within the category.
        /// </summary>
        private readonly ErrorContext _context;

        /// <summary>
        /// The elements placed inside the error.
        /// </summary>
        private readonly List<KeyValueInnerXmlElement> _details;

        /// <summary>
        /// Creates the error.
        /// </summary>
        /// <param name="category">The category of the error.</param>
        /// <param name="context">What went wrong, within the category.</param>
        /// <param name="details">The elements placed inside the error.</param>
        public ErrorXmlElement(ErrorCategory category, ErrorContext context, List<KeyValueInnerXmlElement> details)
        {
            Category = category;
            _context = context;
            _details = details;
        }

        /// <summary>
        /// The category of the error.
        /// </summary>
        public ErrorCategory Category { get; }

        /// <summary>
        /// Builds the element.
        /// </summary>
        /// <param name="name">The element name.</param>
        /// <returns>&lt;name category="…" context="…"&gt; with each detail inside.</returns>
        public XElement ToXml(String name)
        {
            return new XElement(name,
                new XAttribute("category", (Int32)Category.Value),
                new XAttribute("context", _context.Description),
                _details.Select(x => x.ToXml()));
        }
    }
}
