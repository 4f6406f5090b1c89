/*
 * Holds one user profile with session state: names, identity and contact data, verification and
 * terms flags, an OTP, refresh tokens, a device identifier and a role from Enums.UserRole. ChatId,
 * RefreshTokens and DeviceId default to empty strings, the other strings to null; CreatedAt is not
 * stamped here.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CynoTix.DatabaseEntity
{
    public class CustomerDetails
    {
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// Title is an integer code, not text.
        /// </summary>
        public int Title { get; set; }
        public string AccountNo { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string DOB { get; set; }
        public string UserName { get; set; }
        public string IDNumber { get; set; }
        public string ProfilePic { get; set; }
        public string PhoneNumber { get; set; }
        public string Email { get; set; }
        public bool IsVerified { get; set; }
        public string OTP { get; set; }
        public string ChatId { get; set; } = string.Empty;
        public bool IsTermsCondApproved { get; set; }
        public string RefreshTokens { get; set; } = string.Empty;
        public string DeviceId { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public Enums.UserRole UserRole { get; set; }
    }
}
