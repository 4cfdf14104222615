using System.Collections.Generic;

namespace ZenroRio
{
    /// <summary>
    /// A list of groups which each group being a list of windows
    /// </summary>
    /// <param name="groups"></param>
    public delegate void applicationGroupsHandler(List<List<Window>> groups);
}
