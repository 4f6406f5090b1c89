/*
 * Contract to read a user's payment arrangements and to create one, where creation answers with an
 * action URL DTO.
 */
using CynoTix.RMSAPIS.Model.RequestDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using System.Threading.Tasks;

namespace CynoTix.RMSAPIS.Services.Interface
{
    public interface IPaymentArngService
    {
        Task<ResponseDTO<PaymentArrangementsDTO>> GetPaymentArrangementsAsync(int userId);
        Task<ResponseDTO<ActionUrlDTO>> CreatePaymentArrangmentAsync(PayArngCreateDto req, int userId);
    }
}
