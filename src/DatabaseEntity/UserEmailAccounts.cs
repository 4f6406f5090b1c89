/*
 * Entity for an email-based user registration with contact details, OTP, terms flag, account type
 * and registration state. AccountNumbers is a single string, so any list format is up to its
 * callers. DOB has no default, so unlike the other strings it starts as null.
 */
using CynoTix.Enums;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class UserEmailAccounts
    {
        [Key]
        public int Id { get; set; }
        public string Email { get; set; } = string.Empty;
        public string AccountNumbers { get; set; } = string.Empty;
        public string PhoneNumber { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string Otp { get; set; } = string.Empty;
        public int Title { get; set; }
        public string DOB { get; set; }
        public bool IsTermsCondApproved { get; set; }
        public AccountType AccountType { get; set; }
        public bool IsRegisterd { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }       
    }
}
