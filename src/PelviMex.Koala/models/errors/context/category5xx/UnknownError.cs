using System;

namespace PelviMex.Koala.models.errors.context.category5xx
{
    /// <summary>
    /// An error nothing else describes.
    /// </summary>
    public class UnknownError : ErrorContext
    {
        /// <summary>
        /// The description of the error.
        /// </summary>
        public override String Description => "An unknown error occurred.";
    }
}
