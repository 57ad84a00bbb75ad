using System.Net;

namespace PelviMex.Koala.models.errors.categories
{
    /// <summary>
    /// The category of an error, as an HTTP status code.
    /// </summary>
    public abstract class ErrorCategory
    {
        /// <summary>
        /// The status code of the category.
        /// </summary>
        public abstract HttpStatusCode Value { get; }
    }
}
