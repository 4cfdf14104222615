/*
 * An event payload with no fields, deriving straight from EventArgs.
 */
using System;
using ZenroRio;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    public class DesktopSessionChangedEventArgs : EventArgs
    {
    }
}
