/*
 * Support ticket endpoints: the user's ticket list, a single ticket, new tickets, and the list of
 * issue types. Every action except IssuesList passes the user id from the token claim to the
 * service.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using CynoTix.RMSAPIS.Controllers.AIPLeCommerceBE.Helper;
using CynoTix.RMSAPIS.Model.RequestDTO.SupportDTO;
using CynoTix.RMSAPIS.Security;
using CynoTix.RMSAPIS.Services.Interface;

namespace CynoTix.RMSAPIS.Controllers
{
    [ApiController]
    [Route("api/[controller]/[action]")]
    [Authorize(AuthenticationSchemes = "Bearer")]
    [ApiKey]
    public class SupportController : BaseController
    {
        private readonly ISupportService _supportService;

        public SupportController(ISupportService supportService)
        {
            _supportService = supportService;
        }
        [HttpGet]
        public async Task<IActionResult> GetSupportList()
        {
            var response = await _supportService.GetSupportListAsync(userId);
            return Ok(response);
        }
        [HttpGet]
        public async Task<IActionResult> GetTicketById(int ticketId, bool reqType)
        {
            // ticketId and reqType bind from the query string; reqType goes to the service as is,
            // and a missing value binds as false.
            var response = await _supportService.GetTicketByIdAsync(ticketId, reqType, userId);
            return Ok(response);
        }

        [HttpPost]
        public async Task<IActionResult> NewTicket([FromForm] NewTicketModel model)
        {
            var response = await _supportService.NewTicketAsync(userId, model);
            return Ok(response);
        }
        [HttpGet]
        public async Task<IActionResult> IssuesList()
        {
            // Takes no user id, so every caller gets the same issues list.
            var response = await _supportService.IssuesListAsync();
            return Ok(response);
        }
    }
}
