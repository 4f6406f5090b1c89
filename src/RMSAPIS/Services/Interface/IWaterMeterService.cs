/*
 * Contract for water metering: the tariffs and readings of an account, optionally for one bill
 * month, the account's reading list, a user's account numbers, the meters of an account, and
 * submitting a meter reading form.
 */
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using static CynoTix.Models.CommonModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IWaterMeterService
    {
        Task<ResponseDTO<WaterMeterings>> WaterMeteringAsync(string accountNumber, string billMonth);
        Task<ResponseDTO<List<ReadinListModel>>> GetWaterMetersListAsync(string accountNumber);
        Task<ResponseDTO<List<string>>> GetAccountNumbersAsync(int userId);
        Task<ResponseDTO<List<string>>> GetMetersByAccountAsync(string accountNumber, int userId);
        Task<ResponseDTO<object>> CreateMeterFormAsync(MeterFormsDTO req, int userId);
    }
}
