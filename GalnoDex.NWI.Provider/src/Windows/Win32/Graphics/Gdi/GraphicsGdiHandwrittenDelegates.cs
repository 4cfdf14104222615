using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Windows.Win32.Graphics.Gdi
{
    /// <summary>
    /// <para>The <c>EnumDisplayMonitors</c> callback.</para>
    /// </summary>
    /// <param name="hmonitor">
    /// <para>Type: <c>HMONITOR</c></para>
    /// <para>
    /// A handle to the display monitor. This value will always be non-<c>NULL</c>, and can be used in subsequent
    /// calls to Windows APIs.
    /// </para>
    /// </param>
    /// <param name="hdcMonitor">
    /// <para>Type: <c>HDC</c></para>
    /// <para>If <c>hdcMonitor</c> is <c>NULL</c>, then the device context is not provided.</para>
    /// </param>
    /// <param name="lprcMonitor">
    /// <para>Type: <c>LPRECT</c></para>
    /// <para>
    /// A pointer to a <c>RECT</c> structure. If <c>hdcMonitor</c> is <c>NULL</c>, the monitor will be on a
    /// non-visible desktop (but it still has a valid position within the virtual screen). Given the asynchronous
    /// nature of device changes, callers should not rely on this position being accurate.
    /// </para>
    /// </param>
    /// <param name="dwData">
    /// <para>Type: <c>LPARAM</c></para>
    /// <para>The <c>LPARAM</c> value that was passed to the <c>EnumDisplayMonitors</c> function.</para>
    /// </param>
    /// <returns>
    /// <para>Type: <c>BOOL</c></para>
    /// <para>
    /// To continue the enumeration, return <c>TRUE</c>. To stop the enumeration, return <c>FALSE</c>.
    /// </para>
    /// </returns>
    [UnmanagedFunctionPointer(CallingConvention.Winapi)]
    internal unsafe delegate Windows.Win32.Foundation.BOOL MONITORENUMPROC(Windows.Win32.Graphics.Gdi.HMONITOR param0, Windows.Win32.Graphics.Gdi.HDC param1, Windows.Win32.Foundation.RECT* param2, Windows.Win32.Foundation.LPARAM param3);
}
