using System.Collections.Generic;

namespace ZenroRio
{
    /// <summary>
    /// A list of windows
    /// </summary>
    /// <param name="group"></param>
    public delegate void windowGroupHandler(List<Window> group);
}
