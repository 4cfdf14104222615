using Newtonsoft.Json;

namespace ZenroRio
{
    /// <summary>
    /// Options to build install dialog UI.
    /// </summary>
    /// <example>
    /// Default build of install dialog is used. Only half progress is shown.
    /// <code>
    /// InstallDialogOptions options = new InstallDialogOptions();
    /// Application app = new Application(applicationOptions, desktop, onSuccess, onError);
    /// app.RegisterRemoteAppInstaller(options);
    /// desktop.setProgress(0.5);
    /// </code>
    /// </example>
    public class InstallDialogOptions
    {
        /// <summary>
        /// Path of logo image file to display in dialog.
        /// </summary>
        [JsonIgnore]
        public string LogoPath { get; set; }
        /// <summary>
        /// This property is read-only and derived from LogoPath. A null LogoPath serializes as
        /// "logo": null, because this property does not ignore nulls.
        /// </summary>
        [JsonProperty(PropertyName = "logo")]
        public string LogoUrl
        {
            get
            {
                return ManifestUtils.ConvertPathToUriString(this.LogoPath);
            }
        }

        /// <summary>
        /// Integer representation of a background color represented as hexadecimal.
        /// </summary>
        [JsonProperty(PropertyName = "bgColor")]
        public uint? BackgroundColor { get; set; }

        /// <summary>
        /// Integer representation of a text color represented as hexadecimal.
        /// </summary>
        [JsonProperty(PropertyName = "textColor")]
        public uint? TextColor { get; set; }

        /// <summary>
        /// Integer representation of a progressBarBackgroundColor color represented as hexadecimal.
        /// </summary>
        [JsonProperty(PropertyName = "progressBarBgColor", NullValueHandling = NullValueHandling.Ignore)]
        public uint? ProgressBarBackgroundColor { get; set; }

        /// <summary>
        /// Integer representation of a progressBarFillColor color represented as hexadecimal.
        /// </summary>
        [JsonProperty(PropertyName = "progressBarFillColor")]
        public uint? ProgressBarFillColor { get; set; }

        /// <summary>
        /// Integer representation of a progressBarBorderColor color represented as hexadecimal.
        /// </summary>
        [JsonProperty(PropertyName = "progressBarBorder")]
        public uint? ProgressBarBorderColor { get; set; }
    }
}
