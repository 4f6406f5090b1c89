/*
 * Contract for profile data: account details looked up by account number together with user id,
 * and reading and updating the profile of a user id.
 */
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using static CynoTix.Models.CommonModel;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IProfileService
    {
        Task<ResponseDTO<customerAccountInfoModel>> GetAccountDetailsAsync(string AccountNumber, int userId);
        Task<ResponseDTO<ProfileDTO>> GetProfilesAsync(int userId);
        Task<ResponseDTO<object>> UpdateProfileAsync(int userId, ProfileDTO updatedProfile);
    }
}
