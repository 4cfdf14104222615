using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Defines spacing between window and native elements.
    /// </summary>
    public class Margins
    {
        /// <summary>
        /// Describes the type of Extended Frame margins to apply. In most default implementations, margin values are set to 0 when omitted.
        /// A value of "none" will disable Extended Frame Margins completely.
        /// A value of "auto" will add the minimum margin required to preserve full Aero Snap functionality for resized and minimized windows.
        /// </summary>
        public string MarginType { get; set; }

        /// <summary>
        /// Top margin which will be added to the auto-calculated extended frame margin.
        /// </summary>
        public int? Top { get; set; }

        /// <summary>
        /// Bottom margin which will be added to the auto-calculated extended frame margin.
        /// </summary>
        public int? Bottom { get; set; }

        /// <summary>
        /// Left margin which will be added to the auto-calculated extended frame margin.
        /// </summary>
        public int? Left { get; set; }

        /// <summary>
        /// Right margin which will be added to the auto-calculated extended frame margin.
        /// </summary>
        public int? Right { get; set; }
    }
}
