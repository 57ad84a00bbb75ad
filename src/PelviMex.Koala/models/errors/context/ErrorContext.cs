using System;

namespace PelviMex.Koala.models.errors.context
{
    /// <summary>
    /// What went wrong, within an error category.
    /// </summary>
    public abstract class ErrorContext
    {
        /// <summary>
        /// The description of the error.
        /// </summary>
        public abstract String Description { get; }
    }
}
