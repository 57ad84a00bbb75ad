namespace PelviMex.Koala.models.helpers
{
    /// <summary>
    /// The type of the xml objects a subscriber holds.
    /// </summary>
    public enum KoalaObjectType
    {
        /// <summary>
        /// No object type.
        /// </summary>
        None
    }
}
