/*
 * Contract that returns, for a user id, a list of EasyPay payment proof records wrapped in
 * ResponseDTO.
 */
using CynoTix.RMSAPIS.Model.ResponseDTO;
using static CynoTix.Models.CommonModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IPOPSerive
    {
        Task<ResponseDTO<List<PopModel>>> GetEasyPayPaymentProofList(int userId);
    }
}
