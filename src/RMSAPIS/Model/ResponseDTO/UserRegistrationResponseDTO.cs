using CynoTix.DatabaseEntity;

namespace CynoTix.RMSAPIS.Model.ResponseDTO
{
    /// <summary>
    /// Answer to a completed registration: the registered user and their account number (empty
    /// when no account is linked yet).
    /// </summary>
    public class UserRegistrationResponseDTO
    {
        public UserRegistrationResponseDTO(CustomerDetails user, string accountNumber)
        {
            UserId = user?.Id ?? 0;
            FirstName = user?.FirstName ?? string.Empty;
            LastName = user?.LastName ?? string.Empty;
            Email = user?.Email ?? string.Empty;
            PhoneNumber = user?.PhoneNumber ?? string.Empty;
            AccountNumber = accountNumber ?? string.Empty;
        }

        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string AccountNumber { get; set; }
    }
}
