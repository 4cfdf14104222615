using System.Collections.Generic;

namespace ZenroRio
{
    /// <summary>
    /// A list of windows
    /// </summary>
    /// <param name="children"></param>
    public delegate void childWindowHandler(List<Window> children);
}
