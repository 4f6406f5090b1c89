/*
 * Serves the signed-in user's dashboard, keyed by the user id and account number that
 * BaseController reads from the token claims.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CynoTix.RMSAPIS.Controllers.AIPLeCommerceBE.Helper;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services.Interface;

namespace CynoTix.RMSAPIS.Controllers
{
    [ApiController]
    [Route("api/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [ApiKey]
    public class Dashboard : BaseController
    {
        private readonly IDashboardService _dashboardService;

        public Dashboard(IDashboardService dashboardService)
        {
            _dashboardService = dashboardService;
        }

        [HttpGet]
        public async Task<IActionResult> GetDashboardDetail()
        {
            // Missing claims reach the service as userId 0 and AccountNumber "0".
            var response = await _dashboardService.GetDashboardDetailAsync(userId, AccountNumber);
            return Ok(response);
        }

    }
}
