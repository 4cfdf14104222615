/*
 * Restores sets of saved items and picks out the items that belong to a named configuration.
 */
using System.Collections.Generic;

namespace GalnoDex.NWI.Provider.Lib
{
    public interface IItemRestorer
    {
        IEnumerable<ApiResponse<RestoreItem>> RestoreApplications(IEnumerable<RestoreItem> items);
        IEnumerable<RestoreItem> GetByConfigurationName(IEnumerable<RestoreItem> items, string configurationName);
    }
}
