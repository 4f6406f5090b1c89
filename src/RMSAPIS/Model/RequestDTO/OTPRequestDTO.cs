using CynoTix.RMSAPIS.Model.APIEnum;

namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// Request for a one-time password sent by SMS.
    /// </summary>
    public class OTPRequestDTO
    {
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Passed on as the request type of ISelfSerivce.SaveOtp.
        /// </summary>
        public OTPType OTPType { get; set; }
        public string DeviceId { get; set; }
    }
}
