namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// Completes the registration of a phone number that has received an OTP.
    /// </summary>
    public class UserRegistrationRequestDTO
    {
        public string PhoneNumber { get; set; }
        public string OTP { get; set; }
        public string IdNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public bool IsTermAndCondChecked { get; set; }
        public DateTime? DOB { get; set; }
    }
}
