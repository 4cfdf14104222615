/*
 * Formats a handle as upper-case hex padded to eight digits: 0x1A2B gives 00001A2B.
 */
using System;

namespace GalnoDex.NWI.Provider.Lib.Extensions
{
    public static class IntPtrExt
    {
        public static string GetNativeId(this IntPtr hwnd) => hwnd.ToInt64().ToString("X8");
    }
}
