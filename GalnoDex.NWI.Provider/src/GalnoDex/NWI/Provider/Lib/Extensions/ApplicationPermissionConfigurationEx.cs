using GalnoDex.Utils.NativeWindowProviderUtils;
using System.Collections.Generic;

namespace GalnoDex.NWI.Provider.Lib.Extensions
{
    /// <summary>
    /// Converts permission entries into application configurations.
    /// </summary>
    public static class ApplicationPermissionConfigurationEx
    {
        /// <summary>
        /// Only Title and Name are copied, in the original order, into a new list. An empty input
        /// gives an empty list.
        /// </summary>
        public static List<ApplicationConfiguration> ToApplicationConfiguration(
            this List<ApplicationPermissionConfiguration> permissions)
        {

            List<ApplicationConfiguration> toReturn = new List<ApplicationConfiguration>();
            foreach (var permission in permissions)
            {
                toReturn.Add(new ApplicationConfiguration() {Title = permission.Title, Name = permission.Name});
            }
            return toReturn;
        }
    }
}
