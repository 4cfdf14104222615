/*
 * Finds running processes by name and starts new ones.
 */
using GalnoDex.NWI.Provider.Lib;

namespace GalnoDex.NWI.Provider.Lib
{
    public interface IProcesses
    {
        IProcess[] GetProcessesByName(string name);
        IProcess Start(string path, string arguments);
    }
}
