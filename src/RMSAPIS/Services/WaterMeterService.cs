/*
 * Turns ISelfSerivce lookups about water accounts, meter readings and meter forms into ResponseDTO
 * results for the API. Each method starts from a response preset to InternalServerError with a
 * generic message, so an exception, which is logged and swallowed, returns that preset. Guard
 * failures switch the response to NoContent, Unauthorized or NotFound, and success goes through
 * SetSuccess. The user-scoped methods either reject non-positive user ids or check ownership
 * against the user's approved accounts from GetAccounts before reading or writing data.
 */
using Microsoft.Extensions.Logging;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.CommonLogic;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Resource;
using static CynoTix.Models.CommonModel;

namespace CynoTix.RMSAPIS.Services
{
    public class WaterMeterService : IWaterMeterService
    {
        private readonly ILogger<WaterMeterService> _logger;
        private readonly ISelfSerivce _selfSerivce;

        public WaterMeterService(ISelfSerivce selfSerivce, ILogger<WaterMeterService> logger)
        {
            _selfSerivce = selfSerivce;
            _logger = logger;
        }

        /// <summary>
        /// Water tariffs and meter readings of the account; with a bill month, only that month's.
        /// </summary>
        public async Task<ResponseDTO<WaterMeterings>> WaterMeteringAsync(string accountNumber, string billMonth)
        {
            // Every early return and the catch hand back this object, so it has to start out as
            // the failure case.
            var res = new ResponseDTO<WaterMeterings>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            try
            {
                // A blank account number returns NoContent before any lookup is made.
                if (string.IsNullOrWhiteSpace(accountNumber))
                {
                    res.StatusCode = ResponseCode.NoContent;
                    res.Message = ApplicationStrings.AccountNumberMissing;
                    return res;
                }

                // Both lookups swallow their own database or JSON failures and return whatever
                // they gathered, so an error here shows up as missing data rather than as an
                // exception.
                var tariffs = await _selfSerivce.ExtractTarrifData(accountNumber);
                var readings = await _selfSerivce.GetMeterData(accountNumber);

                // Another trace: "112025" has length 6, so the last four characters give "2025"
                // and the first two give "11", making "202511". Tariffs are matched on the raw
                // bill month string and readings on the converted form. A bill month shorter than
                // four characters makes Substring throw, and the catch then returns the preset
                // InternalServerError.
                if (!string.IsNullOrWhiteSpace(billMonth))
                {
                    // Bill months are month then year ("32025"); readings carry Yyyymm ("202503").
                    string yyyymm = billMonth.Substring(billMonth.Length - 4) + billMonth.Substring(0, billMonth.Length - 4).PadLeft(2, '0');
                    tariffs = tariffs.Where(x => x.BillMonth == billMonth).ToList();
                    readings = readings.Where(x => x.Month == yyyymm).ToList();
                }

                // Success is reported even when both filtered lists are empty.
                res.Data = new WaterMeterings
                {
                    AccountNumber = accountNumber,
                    tariffDataum = tariffs,
                    waterDatam = readings
                };
                res.SetSuccess(ApplicationStrings.Success);
                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(WaterMeteringAsync), ex.Message);
                return res;
            }
        }

        /// <summary>
        /// The account's meter readings, newest first.
        /// </summary>
        public async Task<ResponseDTO<List<ReadinListModel>>> GetWaterMetersListAsync(string accountNumber)
        {
            var res = new ResponseDTO<List<ReadinListModel>>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            try
            {
                // A blank or unknown account number yields an empty list and therefore NotFound.
                var readings = await _selfSerivce.GetMeterData(accountNumber);

                // The property pattern treats both null and an empty list as nothing found.
                if (readings is not { Count: > 0 })
                {
                    res.SetNotFound(ApplicationStrings.List_Empty);
                    return res;
                }

                res.SetSuccess(ApplicationStrings.Success);
                res.Data = readings;
                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetWaterMetersListAsync), ex.Message);
                return res;
            }
        }

        /// <summary>
        /// The user's approved account numbers.
        /// </summary>
        public async Task<ResponseDTO<List<string>>> GetAccountNumbersAsync(int userId)
        {
            var res = new ResponseDTO<List<string>>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            try
            {
                // Non-positive ids are rejected before any query.
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }

                // Only approved accounts come back. GetAccounts returns an empty list on failure,
                // so a database error also ends as NotFound.
                var accounts = await _selfSerivce.GetAccounts(userId);

                if (accounts is not { Count: > 0 })
                {
                    res.SetNotFound(ApplicationStrings.List_Empty);
                    return res;
                }

                res.SetSuccess(ApplicationStrings.Success);
                res.Data = accounts;
                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetAccountNumbersAsync), ex.Message);
                return res;
            }
        }

        /// <summary>
        /// The meter numbers of the account, which must be one of the user's approved accounts.
        /// </summary>
        public async Task<ResponseDTO<List<string>>> GetMetersByAccountAsync(string accountNumber, int userId)
        {
            var res = new ResponseDTO<List<string>>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            try
            {
                // The account must be among the user's approved accounts. A pending account, or a
                // failed lookup that yields an empty list, ends as Unauthorized.
                if (!(await _selfSerivce.GetAccounts(userId)).Contains(accountNumber))
                {
                    res.SetUnAuthorized(ApplicationStrings.UnauthorizedAccess);
                    return res;
                }

                // Meter references are the distinct values taken from the account's reading
                // records, so a meter that has no reading is not listed.
                var meters = await _selfSerivce.GetMetersByAccountAsync(accountNumber);

                if (meters is not { Count: > 0 })
                {
                    res.SetNotFound(ApplicationStrings.List_Empty);
                    return res;
                }

                res.SetSuccess(ApplicationStrings.Success);
                res.Data = meters;
                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetMetersByAccountAsync), ex.Message);
                return res;
            }
        }

        /// <summary>
        /// Stores a meter reading form of the user, with its photo saved through BAL.SaveImageAsync.
        /// </summary>
        public async Task<ResponseDTO<object>> CreateMeterFormAsync(MeterFormsDTO req, int userId)
        {
            var res = new ResponseDTO<object>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };

            try
            {
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }

                // The request is copied into the storage DTO. The image is written through
                // BAL.SaveImageAsync before the record is saved, and when no image is sent the
                // path stays empty. A null request throws here and ends in the preset failure.
                var model = new MeterFormDTO
                {
                    AccountNumber = req.AccountNumber,
                    Meter = req.Meter,
                    MeterType = req.MeterType,
                    Readings = req.Readings,
                    ImagePath = req.MeterImage != null ? await BAL.SaveImageAsync(req.MeterImage) : string.Empty,
                    UserId = userId
                };

                var result = await _selfSerivce.SaveMeterDataAsync(model);

                // SelfService.SaveMeterDataAsync returns 200 only when a row was written; any
                // other code passes its message through with InternalServerError.
                if (result.Code == 200)
                {
                    res.SetSuccess(ApplicationStrings.Success);
                    return res;
                }

                res.StatusCode = ResponseCode.InternalServerError;
                res.Message = result.Message;
                return res;
            }
            catch (Exception ex)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(CreateMeterFormAsync), ex.Message);
                return res;
            }
        }
    }
}
