/*
 * Declares a single asynchronous call that submits an application form and answers a
 * ResponseModel.
 */
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface IApplicationService
    {
        Task<ResponseModel> SubmitForm(ApplicationFormModel model);
    }
}
