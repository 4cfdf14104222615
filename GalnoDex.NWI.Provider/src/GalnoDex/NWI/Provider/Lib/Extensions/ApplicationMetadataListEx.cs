using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Win32;

namespace GalnoDex.NWI.Provider.Lib.Extensions
{
    /// <summary>
    /// Extensions over lists of application metadata: one stamps each item with its window's
    /// position in the window enumeration, the other filters the list by configuration name.
    /// </summary>
    internal static class ApplicationMetadataListEx
    {
        public static void AssignZOrder(this List<ApplicationMetadata> items)
        {
            int index = 0;
            // The index counts every enumerated top-level window, not only matched ones. So if the
            // third window enumerated belongs to an item, that item's ZOrder is 2. Items whose
            // window never appears keep their old ZOrder. If two items share a NativeId, only the
            // first is updated.
            PInvoke.EnumWindows((hWnd, param1) =>
            {
                var current = items.FirstOrDefault(x => x.NativeId == hWnd.Value.GetNativeId());
                if (current != null)
                {
                    current.ZOrder = new ApiResponse<int>() { Value = index, };
                }
                index++;
                // Returning true keeps the enumeration going through all windows.
                return true;
            }, IntPtr.Zero);
        }

        /// <summary>
        /// Exact, case-sensitive match on the name. The result is a new list, empty when nothing
        /// matches.
        /// </summary>
        public static List<ApplicationMetadata> GetByConfigurationName(this List<ApplicationMetadata> items, string configurationName)
        {
            return items.Where(x => x.ConfigurationName == configurationName).ToList();
        }
    }
}
