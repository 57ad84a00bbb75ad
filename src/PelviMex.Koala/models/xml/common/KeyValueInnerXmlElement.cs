using System;
using System.Xml.Linq;

namespace PelviMex.Koala.models.xml.common
{
    /// <summary>
    /// An element named by its key, with a description attribute and its value as inner XML.
    /// </summary>
    public class KeyValueInnerXmlElement
    {
        /// <summary>
        /// The element name.
        /// </summary>
        private readonly String _key;

        /// <summary>
        /// The description attribute.
        /// </summary>
        private readonly String _description;

        /// <summary>
        /// The inner XML.
        /// </summary>
        private readonly String _value;

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="key">The element name.</param>
        /// <param name="description">The description attribute.</param>
        /// <param name="value">The inner XML.</param>
        public KeyValueInnerXmlElement(String key, String description, String value)
        {
            _key = key;
            _description = description;
            _value = value;
        }

        /// <summary>
        /// Builds the element.
        /// </summary>
        /// <returns>&lt;key description="…"&gt;value&lt;/key&gt;</returns>
        public XElement ToXml()
        {
            var element = XElement.Parse("<" + _key + ">" + _value + "</" + _key + ">");
            element.SetAttributeValue("description", _description);
            return element;
        }
    }
}
