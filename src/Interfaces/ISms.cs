/*
 * Contract for sending one SMS or a bulk SMS, each reporting success.
 */
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface ISms
    {
        Task<bool> SendBulkSms(string sms);
        Task<bool> SendSms(string sms, string mobile, int requestId);
    }
}
