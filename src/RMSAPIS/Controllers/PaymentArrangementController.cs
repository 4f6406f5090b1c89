/*
 * Lists and creates payment arrangements for the signed-in user. Both actions pass the service the
 * user id from the token claim, so the request body never names the owner.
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
    public class PaymentArrangementController : BaseController
    {
        private readonly IPaymentArngService _paymentArngService;

        public PaymentArrangementController(IPaymentArngService paymentArngService)
        {
            _paymentArngService = paymentArngService;
        }

        [HttpGet]
        public async Task<IActionResult> GetPaymentArrangements()
        {
            // userId is 0 when the claim is missing, and the service receives that value as is.
            var response = await _paymentArngService.GetPaymentArrangementsAsync(userId);
            return Ok(response);
        }
        [HttpPost]
        public async Task<IActionResult> CreatePaymentArrangment([FromBody] PayArngCreateDto req)
        {
            // The body reaches the service as bound, with no checks in this action.
            var response = await _paymentArngService.CreatePaymentArrangmentAsync(req, userId);
            return Ok(response);
        }
    }
}
