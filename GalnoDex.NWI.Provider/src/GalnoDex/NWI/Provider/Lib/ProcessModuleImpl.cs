/*
 * Wraps a System.Diagnostics.ProcessModule so callers read its module name and file path through
 * IProcessModule.
 */
using System.Diagnostics;

namespace GalnoDex.NWI.Provider.Lib
{
    public class ProcessModuleImpl : IProcessModule
    {
        private readonly ProcessModule module;

        public ProcessModuleImpl(ProcessModule module)
        {
            this.module = module;
        }

        public string ModuleName => module.ModuleName;

        public string FileName => module.FileName;
    }
}
