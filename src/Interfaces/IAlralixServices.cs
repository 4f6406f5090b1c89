/*
 * Declares the asynchronous client calls to the meter API: log in, list and fetch meters, meter
 * issues and readings, and fetch images. The list calls take the same MeterRequest shape.
 */
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface IAlralixServices
    {
        /// <summary>
        /// LoginAsync takes no arguments, so credentials must come from the implementation.
        /// </summary>
        Task<ApiResponse> LoginAsync();
        Task<MeterResponse> ListMetersAsync(MeterRequest meter);
        Task<UtilityMeter> GetMeterByEntityIdAsync(string meterEntityId);
        Task<MeterIssueResponse> ListMeterIssuesAsync(MeterRequest meter);
        Task<IssueReport> GetMeterIssueByIdAsync(string meterIssueId);
        Task<MeterReadingResponse> MeterReadingAsync(MeterRequest meter);
        Task<MeterReadingModel> GetSingleMeterReadingByIdAsync(string meterReadingId);
        Task<string> GetImageAsync(ImagesModel model);
        Task<string> GetAlraLixImage(string blobId);
        /// <summary>
        /// Answers only a success flag, with no detail about what was stored.
        /// </summary>
        Task<bool> TempCreatedMethodToStoreDetailsInAccountTable();
    }
}
