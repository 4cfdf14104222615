using System;

namespace ZenroRio
{
    /// <summary>
    /// For <see cref="RuntimeConnectOptions.DirectLaunch"/> connect option, uses by <see cref="Desktop.RuntimeOptions"/> 
    /// to control how it resolves the full file path of the Runtime executable.  Other connect options 
    /// ignore this setting. 
    /// </summary>
    [Flags]
    public enum RvmCacheMode
    {
        /// <summary>
        /// No caching mode.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Application's presumed immutable GUID.
        /// </summary>
        ApplicationGuid = 0x1,

        /// <summary>
        /// The Product Name.  This setting instructs <see cref="Desktop.RuntimeOptions"/> to caches 
        /// the Runtime in a subdirectory with this name.   The Product Name should use characters that 
        /// are legal in a file system and should be descriptive in a Task Manager.
        /// </summary>
        ProductName = 0x2,

        /// <summary>
        /// The Product Version.  The expected format is major.minor.build.revision but this is not a requirement.  
        /// </summary>
        ProductVersion = 0x4,

        /// <summary>
        /// The Company.name. Added to the product name folder if requested.
        /// </summary>
        CompanyName = 0x8,

        /// <summary>
        /// The GalnoDexRVM version. When specified <see cref="Desktop.RuntimeOptions"/> will caches 
        /// the Runtime in a subdirectory with this version for the given product and product version.
        /// </summary>
        RuntimeVersion = 0x10,

        /// <summary>
        /// The Assembly's AssemblyName.Name (version-neutral) is used as a subfolder in the cache structure
        /// </summary>
        ApplicationAssemblyName = 0x20,

        /// <summary>
        /// The Assembly's 'date modified' (.LastChangeTimeUtc) is used as a subfolder in the cache structure
        /// </summary>
        ApplicationDateModified = 0x40,

        /// <summary>
        /// Default caching mode, uses ProductName, ProductVersion, CompanyName, and RuntimeVersion.
        /// </summary>
        Default = ProductName | ProductVersion | CompanyName | RuntimeVersion
    }
}
