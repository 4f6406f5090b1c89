/*
 * Returns the signed-in user's EasyPay proof-of-payment list, looked up by the user id from the
 * token claim.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Controllers.AIPLeCommerceBE.Helper;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services.Interface;

namespace CynoTix.RMSAPIS.Controllers
{
    [ApiController]
    [Route("api/[Controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [ApiKey]
    public class ProofOfPaymentController : BaseController
    {
        private readonly IPOPSerive _iPOPSerive;

        public ProofOfPaymentController(IPOPSerive pOPSerive)
        {
            _iPOPSerive = pOPSerive;
        }
        [HttpGet]
        public async Task<IActionResult> ProofOfPayment()
        {
            // userId is 0 when the claim is missing; the route's [Controller] token still resolves
            // to the controller name.
            var response = await _iPOPSerive.GetEasyPayPaymentProofList(userId);
            return Ok(response);
        }
    }
}
