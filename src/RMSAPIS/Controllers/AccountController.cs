/*
 * Exposes the mobile app's OTP, registration, sign-in, token refresh and issue-reporting endpoints
 * under api/Account/{action}. The ApiKey filter checks the request header before each action runs.
 * Each action hands its bound request straight to IAccountService and wraps the result in HTTP
 * 200, so a failure shows only inside the returned object.
 */
using Microsoft.AspNetCore.Mvc;
using CynoTix.RMSAPIS.Controllers.AIPLeCommerceBE.Helper;
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services.Interface;
using static CynoTix.Models.CommonModel;

namespace CynoTix.RMSAPIS.Controllers
{
    [ApiController]
    [Route("api/[controller]/[action]")]
    [ApiKey]
    public class AccountController : BaseController
    {
        private readonly IAccountService _accountService;

        public AccountController(IAccountService accountService)
        {
            _accountService = accountService;
        }

        [HttpPost]
        public async Task<IActionResult> SendOTP([FromBody] OTPRequestDTO model)
        {
            var response = await _accountService.SendOTP(model);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> UserRegistration([FromBody] UserRegistrationRequestDTO model)
        {
            var response = await _accountService.UserRegistration(model);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> UserLogin([FromBody] UserLoginRequestDTO model)
        {
            var response = await _accountService.UserLogin(model);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> RefreshToken([FromBody] RefreshTokenDTO request)
        {
            var response = await _accountService.RefreshTokenAsync(request);
            return Ok(response);
        }

        /// <summary>
        /// Binds from form fields rather than a JSON body, so the client posts form data here while
        /// the other actions send JSON.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> CreateIssue([FromForm] CreateIssueViewModel req)
        {
            var response = await _accountService.CreateIssueAsync(req);
            return Ok(response);
        }
    }
}
