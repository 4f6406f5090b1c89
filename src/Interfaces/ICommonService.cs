/*
 * Declares URL lookup by id and indigent registration saves. SaveIndigentRegister alone is
 * synchronous and answers an int; the others are awaited.
 */
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface ICommonService
    {
        Task<string> GetUrl(string id);
        int SaveIndigentRegister(IndigentRegister_Request model);
        Task<Apiresonse> AddIndigentRegistration(RegisterViewModel model);
        Task<Apiresonse> AddIndigentBussinessRegistration(BussinessRegisterViewModel model);
    }
}
