using System;

namespace Windows.Win32.Foundation
{
    /// <summary>
    /// <para>A handle to a window.</para>
    /// </summary>
    internal readonly struct HWND
    {
        internal readonly IntPtr Value;

        internal HWND(IntPtr value) => Value = value;
    }

    /// <summary>
    /// <para>A Win32 boolean: zero is false, any other value is true.</para>
    /// </summary>
    internal readonly struct BOOL
    {
        private readonly int value;

        internal BOOL(bool value) => this.value = value ? 1 : 0;

        public static implicit operator bool(BOOL value) => value.value != 0;

        public static implicit operator BOOL(bool value) => new BOOL(value);
    }

    /// <summary>
    /// <para>A message parameter.</para>
    /// </summary>
    internal readonly struct LPARAM
    {
        internal readonly nint Value;

        internal LPARAM(nint value) => Value = value;

        public static implicit operator LPARAM(nint value) => new LPARAM(value);
    }
}
