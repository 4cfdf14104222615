using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Gdi
{
    /// <summary>
    /// <para>Contains information about a display monitor.</para>
    /// <para>
    /// The <c>MONITORINFO</c> structure is a subset of the <c>MONITORINFOEX</c> structure. The
    /// <c>MONITORINFOEX</c> structure adds a string member to contain a name for the display monitor. Most
    /// applications have no use for a display monitor name, and so can save some bytes by using a
    /// <c>MONITORINFO</c> structure.
    /// </para>
    /// <para>The <c>cbSize</c> member must be initialized to (sizeof(<c>MONITORINFO</c>)).</para>
    /// </summary>
[StructLayout(LayoutKind.Sequential)]
    internal struct MONITORINFO
    {
        /// <summary>
        /// <para>Type: <c>DWORD</c></para>
        /// <para>
        /// The size, in bytes, of the structure. Set this member to <c>sizeof(MONITORINFO)</c> (40) before calling
        /// the GetMonitorInfo function. Doing so lets the function determine the type of structure you are passing
        /// to it.
        /// </para>
        /// </summary>
        internal uint cbSize;
        /// <summary>
        /// <para>Type: <c>RECT</c></para>
        /// <para>
        /// A <c>RECT</c> structure that specifies the display monitor rectangle, expressed in virtual-screen
        /// coordinates. Note that if the monitor is not the primary display monitor, some of the rectangle's
        /// coordinates may be negative values.
        /// </para>
        /// </summary>
        internal Windows.Win32.Foundation.RECT rcMonitor;
        /// <summary>
        /// <para>Type: <c>RECT</c></para>
        /// <para>
        /// A <c>RECT</c> structure that specifies the work area rectangle of the display monitor, expressed in
        /// virtual-screen coordinates. Note that if the monitor is not the primary display monitor, some of the
        /// rectangle's coordinates may be negative values.
        /// </para>
        /// </summary>
        internal Windows.Win32.Foundation.RECT rcWork;
        /// <summary>
        /// <para>Type: <c>DWORD</c></para>
        /// <para>
        /// A set of flags that represent attributes of the display monitor. The following flag is defined.
        /// <list type="table">
        /// <listheader>
        /// <description>Value</description>
        /// <description>Meaning</description>
        /// </listheader>
        /// <item>
        /// <description>
        /// <para>FLAGS</para>
        /// </description>
        /// <description>
        /// <para>Meaning</para>
        /// </description>
        /// </item>
        /// <item>
        /// <description>
        /// <para>MONITORINFOF_PRIMARY 0x00000001</para>
        /// </description>
        /// <description>
        /// <para>This is the primary display monitor.</para>
        /// </description>
        /// </item>
        /// </list>
        /// </para>
        /// </summary>
        internal uint dwFlags;
    }

    /// <summary>
    /// <para>Used by the MonitorFromPoint, MonitorFromRect, and MonitorFromWindow functions to indicate what to return if the function fails to find the monitor which matches the given criteria.</para>
    /// </summary>
    internal enum MONITOR_FROM_FLAGS : uint
    {
        /// <summary><para>Returns a handle to the monitor that is nearest to the window.</para></summary>
        MONITOR_DEFAULTTONEAREST = 0x00000002,
        /// <summary><para>Returns <c>NULL</c>.</para></summary>
        MONITOR_DEFAULTTONULL = 0x00000000,
        /// <summary><para>Returns a handle to the primary display monitor.</para></summary>
        MONITOR_DEFAULTTOPRIMARY = 0x00000001,
    }
}
