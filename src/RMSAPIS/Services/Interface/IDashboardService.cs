/*
 * Contract for fetching the dashboard details of one user's account, wrapped in ResponseDTO.
 */
using CynoTix.RMSAPIS.Model.ResponseDTO;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IDashboardService
    {
        Task<ResponseDTO<DashboardDTO>> GetDashboardDetailAsync(int userId, string accountNumber);
    }
}
