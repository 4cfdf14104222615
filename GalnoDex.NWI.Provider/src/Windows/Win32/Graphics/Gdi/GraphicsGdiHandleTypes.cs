using System;

namespace Windows.Win32.Graphics.Gdi
{
    /// <summary>
    /// <para>A handle to a display monitor.</para>
    /// </summary>
    internal readonly struct HMONITOR
    {
        internal readonly IntPtr Value;

        internal HMONITOR(IntPtr value) => Value = value;
    }

    /// <summary>
    /// <para>A handle to a device context.</para>
    /// </summary>
    internal readonly struct HDC
    {
        internal readonly IntPtr Value;

        internal HDC(IntPtr value) => Value = value;
    }
}
