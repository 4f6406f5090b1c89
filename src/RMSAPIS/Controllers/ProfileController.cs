/*
 * Reads and updates the signed-in user's profile and returns account details. Each call passes the
 * user id from the token, and account details fall back to the account number claim when none is
 * given.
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
    public class ProfileController : BaseController
    {
        private readonly IProfileService _profileService;

        public ProfileController(IProfileService profileService)
        {
            _profileService = profileService;
        }

        [HttpGet]
        public async Task<IActionResult> GetProfile()
        {
            var response = await _profileService.GetProfilesAsync(userId);
            return Ok(response);
        }
        [HttpPost]
        public async Task<IActionResult> UpdateProfile(ProfileDTO updatedProfile)
        {
            // With ApiController, the complex ProfileDTO parameter binds from the request body
            // even without FromBody.
            var response = await _profileService.UpdateProfileAsync(userId, updatedProfile);
            return Ok(response);
        }

        [HttpGet]
        public async Task<IActionResult> GetAccountDetails(String accountNumber)
        {
            // A missing or blank query value falls back to the AccountNumber claim, which is "0"
            // when the claim is absent; both branches also pass userId.
            if (!string.IsNullOrWhiteSpace(accountNumber))
            {
                var response = await _profileService.GetAccountDetailsAsync(accountNumber, userId);
                return Ok(response);
            }
            else
            {
                var response = await _profileService.GetAccountDetailsAsync(AccountNumber, userId);
                return Ok(response);
            }
        }
    }
}
