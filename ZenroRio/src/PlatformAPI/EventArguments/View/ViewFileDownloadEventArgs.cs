using Newtonsoft.Json;

namespace ZenroRio.PlatformAPI.EventArguments.View
{
    /// <summary>
    /// The shared payload for the started, progress and completed download events.
    /// </summary>
    public class ViewFileDownloadEventArgs : ViewEventArgs
    {
        /**
         * @property state 
         * @type { string } 
         * @description state of the downloaded file, either started, interrupted, completed, progressing or error
         */
        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }

        /**
         * @property url 
         * @type { string } 
         * @description url of the downloaded file
         */
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        /**
         * @property mimeType 
         * @type { string } 
         * @description the download's file type
         */
        [JsonProperty(PropertyName = "mimeType")]
        public string MimeType { get; set; }

        /**
         * @property fileName 
         * @type { string } 
         * @description the download's filename
         */
        [JsonProperty(PropertyName = "fileName")]
        public string FileName { get; set; }

        /**
         * @property originalFileName 
         * @type { string } 
         * @description the download's original filename when destination is changed by listeners
         */
        [JsonProperty(PropertyName = "originalFileName")]
        public string OriginalFilename { get; set; }

        /**
         * @property totalBytes 
         * @type { string } 
         * @description total bytes of downloaded file
         */
        [JsonProperty(PropertyName = "totalBytes")]
        public long TotalBytes { get; set; }

        /**
         * @property startTime 
         * @type {number} 
         * @description the time at which the download was initiated in second (UNIX timestamp)
         */
        [JsonProperty(PropertyName = "startTime")]
        public double StartTime { get; set; }

        /**
         * @property contentDisposition 
         * @type { string } 
         * @description the file's content disposition
         */
        [JsonProperty(PropertyName = "contentDisposition")]
        public string ContentDisposition { get; set; }

        /**
         * @property lastModifiedTime 
         * @type { string } 
         * @description the last modified chromium string
         */
        [JsonProperty(PropertyName = "lastModifiedTime")]
        public string LastModifiedTime { get; set; }

        /**
         * @property eTag 
         * @type { string } 
         * @description the file's e-tag if any
         */
        [JsonProperty(PropertyName = "eTag")]
        public string ETag { get; set; }

        /**
         * @property downloadBytes 
         * @type { number } 
         * @description bytes currently downloaded
         */
        [JsonProperty(PropertyName = "downloadBytes")]
        public long DownloadedBytes { get; set; }
    }
}
