/*
 * Point and rectangle structs whose int fields native calls fill, such as GetWindowRect's edges
 * read in Win32.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Foundation
{
    internal struct POINT
    {
        internal int x;
        internal int y;
    }

    internal struct RECT
    {
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
    }
}
