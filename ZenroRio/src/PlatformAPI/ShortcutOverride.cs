/*
 * Adds a Command string to Hotkey; PlatformOptions.Commands holds lists of these.
 */
using Newtonsoft.Json;

namespace ZenroRio.PlatformAPI
{
    public class ShortcutOverride : Hotkey
    {
        public string Command { get; set; }
    }
}
