/*
 * Contract for support tickets: a user's support list, one ticket by id with a boolean request
 * type and user id, the list of issue names, and raising a new ticket.
 */
using CynoTix.RMSAPIS.Model.RequestDTO.SupportDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Model.SupportDTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface ISupportService
    {
        Task<ResponseDTO<SupportDetailsDTO>> GetSupportListAsync(int userId);
        Task<ResponseDTO<object>> GetTicketByIdAsync(int Id, bool reqType, int userId);
        Task<ResponseDTO<List<string>>> IssuesListAsync();
        Task<ResponseDTO<object>> NewTicketAsync(int userId, NewTicketModel model);
    }
}
