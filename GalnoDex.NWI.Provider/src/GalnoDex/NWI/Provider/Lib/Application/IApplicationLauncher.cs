/*
 * Starts one application and returns its process, or an error response.
 */
namespace GalnoDex.NWI.Provider.Lib.Application
{
    public interface IApplicationLauncher
    {
        ApiResponse<ProcessResponse> Launch(ApplicationMetadata applicationMetadata);
    }
}
