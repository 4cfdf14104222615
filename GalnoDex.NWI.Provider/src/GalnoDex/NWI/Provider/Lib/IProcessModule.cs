using System.Diagnostics;

namespace GalnoDex.NWI.Provider.Lib
{
    //
    // Summary:
    //     Represents a module (a dll or an exe file) that is loaded by a particular process.
    public interface IProcessModule
    {
        //
        // Summary:
        //     Gets the name of the file that was loaded into the system process memory.
        //
        // Returns:
        //     The name of the file that contains the Overload:System.Diagnostics.ProcessModule.ModuleName.
        string ModuleName { get; }
        //
        // Summary:
        //     Gets the full path to the file that contains the module.
        //
        // Returns:
        //     The path and file name that contains the Overload:System.Diagnostics.ProcessModule.ModuleName.
        string FileName { get; }

    }
}
