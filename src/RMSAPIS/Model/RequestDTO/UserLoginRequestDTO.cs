namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// Sign-in by phone number and the OTP sent to it.
    /// </summary>
    public class UserLoginRequestDTO
    {
        public string PhoneNumber { get; set; }
        public string OTP { get; set; }
    }
}
