/*
 * Flattens a signed-in user and their token pair into the sign-in reply.
 */
using CynoTix.DatabaseEntity;
using CynoTix.RMSAPIS.Model.SecurityDTO;

namespace CynoTix.RMSAPIS.Model.ResponseDTO
{
    /// <summary>
    /// Answer to a successful sign-in: the user and the access and refresh tokens.
    /// </summary>
    public class UserAuthorizedDTO
    {
        /// <summary>
        /// Every field is filled even from partial input. A null user gives UserId 0 and empty
        /// names, email and phone, and a null tokens object or missing token gives an empty string,
        /// so the constructed reply holds no null strings.
        /// </summary>
        public UserAuthorizedDTO(CustomerDetails user, TokensDTO tokens)
        {
            UserId = user?.Id ?? 0;
            FirstName = user?.FirstName ?? string.Empty;
            LastName = user?.LastName ?? string.Empty;
            Email = user?.Email ?? string.Empty;
            PhoneNumber = user?.PhoneNumber ?? string.Empty;
            AccessToken = tokens?.AccessToken?.Token ?? string.Empty;
            RefreshToken = tokens?.RefreshToken?.Token ?? string.Empty;
        }

        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
