using System.Diagnostics;
using System.Linq;

namespace GalnoDex.NWI.Provider.Lib
{
    public class ProcessesImpl : IProcesses
    {
        public IProcess[] GetProcessesByName(string name)
        {
            return Process.GetProcessesByName(name).Select(x => (IProcess)new ProcessImpl(x)).ToArray();
        }

        /// <summary>
        /// A missing program throws Win32Exception with NativeErrorCode 2, which the launchers catch.
        /// </summary>
        public IProcess Start(string path, string arguments)
        {
            return new ProcessImpl(Process.Start(path, arguments));
        }
    }
}
