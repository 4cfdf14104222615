namespace ZenroRio
{
    /// <summary>
    /// Manifest URL and UUID of the application
    /// </summary>
    public class ManifestInfo
    {
        /// <summary>
        /// Application unique id
        /// </summary>
        public string UUID { get; set; }

        /// <summary>
        /// Full url of the manifest of the application.
        /// </summary>
        public string ManifestUrl { get; set; }
    }
}
