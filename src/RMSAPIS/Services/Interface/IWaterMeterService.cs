using CynoTix.RMSAPIS.Model.RequestDTO;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IWaterMeterService
    {
        Task<object> WaterMeteringAsync(string accountNumber, string billMonth);
        Task<object> GetWaterMetersListAsync(string accountNumber);
        Task<object> GetAccountNumbersAsync(int userId);
        Task<object> GetMetersByAccountAsync(string accountNumber);
        Task<object> CreateMeterFormAsync(MeterFormsDTO req, int userId);
    }
}
