using System;
using System.IO;
using System.Linq;

namespace ZenroRio
{
    /// <summary>
    /// Normalizes a file path or URL into a URI string for the manifest. Null or empty input comes
    /// back unchanged, so unset paths stay null and are dropped by NullValueHandling.Ignore.
    /// </summary>
    internal static class ManifestUtils
    {
        internal static string ConvertPathToUriString(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }

            bool pathIsRelativeUri = !Uri.TryCreate(path, UriKind.Absolute, out _);
            bool pathIsRooted = System.IO.Path.IsPathRooted(path);

            string fullPath = path;
            // Only a path that is neither an absolute URI nor rooted is resolved against the process
            // working directory, so the result depends on where the process was started.
            if (pathIsRelativeUri && !pathIsRooted)
            {
                fullPath = System.IO.Path.Combine(Environment.CurrentDirectory, path);
            }

            // Any path containing "http" anywhere, not only as a scheme, takes the AbsoluteUri
            // branch, which gives the escaped form. Other paths use Uri.ToString, which gives the
            // unescaped form.
            if (path.Contains("http"))
            {
                return new Uri(fullPath).AbsoluteUri;
            }
            else
            {
                return new Uri(fullPath).ToString();
            }
        }
    }
}
