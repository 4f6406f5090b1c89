/*
 * Contract for account-manager operations keyed by user id or account number: a user's bill
 * history, adding an account, the bills of one account, and an action URL for paying a given bill
 * month.
 */
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.RequestDTO.AccountMangerDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using static CynoTix.Models.CommonModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IAcc_ManagerService
    {
        Task<ResponseDTO<List<BillHistory>>> AccountManagerListAsync(int userId);
        Task<ResponseDTO<object>> AddNewAccountAsync(int userId, AddAccountDTO model);
        Task<ResponseDTO<List<BillsModel>>> GetBillHistoryByAccNoAsync(string accountNumber);
        Task<ResponseDTO<ActionUrlDTO>> PayNowActionAsync(string accountNumber, string billMonth);
    }
}
