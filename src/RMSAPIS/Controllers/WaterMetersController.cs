/*
 * Water meter endpoints for the signed-in user. Metering data and the meter list are keyed by the
 * AccountNumber claim, while account numbers, meters by account and meter forms are keyed by the
 * user id; a missing claim gives "0" or 0.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CynoTix.RMSAPIS.Controllers.AIPLeCommerceBE.Helper;
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services.Interface;

namespace CynoTix.RMSAPIS.Controllers
{
    [ApiController]
    [Route("api/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [ApiKey]
    public class WaterMetersController : BaseController
    {
        private readonly IWaterMeterService _waterMeterService;

        public WaterMetersController(IWaterMeterService waterMeterService)
        {
            _waterMeterService = waterMeterService;
        }
        [HttpGet]
        public async Task<IActionResult> GetWaterMetering(string billMonth)
        {
            // billMonth reaches the service as the raw query string; AccountNumber is "0" when the
            // claim is missing.
            var response = await _waterMeterService.WaterMeteringAsync(AccountNumber, billMonth);
            return Ok(response);
        }
        [HttpGet]
        public async Task<IActionResult> GetWaterMetersList()
        {
            var response = await _waterMeterService.GetWaterMetersListAsync(AccountNumber);
            // The list comes from the token's account, not from a request parameter.
            return Ok(response);
        }

        [HttpGet]
        public async Task<IActionResult> GetAccountNumbers()
        {
            var response = await _waterMeterService.GetAccountNumbersAsync(userId);
            return Ok(response);
        }
        [HttpGet]
        public async Task<IActionResult> GetMetersNumbers(string accountNumber)
        {
            // The query accountNumber and the caller's userId both go to the service; no
            // IsOwnAccount check runs here, unlike AccountsManagerController.
            var response = await _waterMeterService.GetMetersByAccountAsync(accountNumber, userId);
            return Ok(response);
        }
        [HttpPost]
        public async Task<IActionResult> CreateMeterForm([FromForm] MeterFormsDTO req)
        {
            var response = await _waterMeterService.CreateMeterFormAsync(req, userId);
            return Ok(response);
        }
    }
}
