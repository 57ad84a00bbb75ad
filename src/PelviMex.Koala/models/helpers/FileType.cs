namespace PelviMex.Koala.models.helpers
{
    /// <summary>
    /// Selects between files and directories when listing a directory.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// A file.
        /// </summary>
        File,

        /// <summary>
        /// A directory.
        /// </summary>
        Directory
    }
}
