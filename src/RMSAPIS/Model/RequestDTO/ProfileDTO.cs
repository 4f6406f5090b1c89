namespace CynoTix.RMSAPIS.Model.RequestDTO
{
    /// <summary>
    /// The customer's profile, read by Profile/GetProfile and written by Profile/UpdateProfile.
    /// </summary>
    public class ProfileDTO
    {
        public DateTime DOB { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Number code, as stored in CustomerDetails.Title.
        /// </summary>
        public int Title { get; set; }
    }
}
