using System.Net;

namespace PelviMex.Koala.models.errors.categories
{
    /// <summary>
    /// An internal error.
    /// </summary>
    public class InternalServer_500 : ErrorCategory
    {
        /// <summary>
        /// 500, Internal Server Error.
        /// </summary>
        public override HttpStatusCode Value => HttpStatusCode.InternalServerError;
    }
}
