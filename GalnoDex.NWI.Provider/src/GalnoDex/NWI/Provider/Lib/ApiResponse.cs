using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GalnoDex.NWI.Provider.Lib
{
    /// <summary>
    /// The value of a call, or the facts of its failure: then Value is the default and at least one of
    /// the error members is set.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ApiResponse<T>
    {
        public T Value { get; set; }

        /// <summary>
        /// The Win32 last-error code of the failed call, or null.
        /// </summary>
        public int? Win32ErrorCode { get; set; }

        public Exception Exception { get; set; }

        /// <summary>
        /// The name of the Win32 function that failed, or empty.
        /// </summary>
        public string Win32Api { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// The application the failure concerns, or null.
        /// </summary>
        public ApplicationMetadata Application { get; set; }

        /// <summary>
        /// A successful response whose value is false; a new instance on each get.
        /// </summary>
        public static ApiResponse<bool> False => new ApiResponse<bool> { Value = false };

        public static ApiResponse<T> GenerateErrorResponse(int? win32ErrorCode, Exception exception, string win32Api, string message, ApplicationMetadata application)
        {
            return new ApiResponse<T>
            {
                Win32ErrorCode = win32ErrorCode,
                Exception = exception,
                Win32Api = win32Api,
                Message = message,
                Application = application
            };
        }
    }
}
