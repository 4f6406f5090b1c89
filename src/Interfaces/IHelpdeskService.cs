/*
 * Declares one synchronous call that creates or updates a helpdesk agent from a HelpdeskModel.
 */
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;

namespace CynoTix.Interfaces
{
    public interface IHelpdeskService
    {
        ApiResponse CreateUpdateHelpdeskAgent(HelpdeskModel model);
    }
}
