using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface ISms
    {
        Task<bool> SendBulkSMs(string sms);
        Task<bool> SendSMs(string sms, string mobile, int Id);
    }
}
