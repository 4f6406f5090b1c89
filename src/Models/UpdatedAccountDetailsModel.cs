/*
 * Validated input for a customer's changed contact details; data annotations check the required
 * fields and the phone and email formats during model binding.
 */
using System.ComponentModel.DataAnnotations;

namespace CynoTix.Models
{
    /// <summary>
    /// A customer's updated contact details, mirroring the UpdatedAccountDetials entity.
    /// </summary>
    public class UpdatedAccountDetailsModel
    {
        /// <summary>
        /// [Required] rejects empty strings by default, so the string.Empty initialisers still fail
        /// validation when a field is not sent.
        /// </summary>
        [Required]
        public string AccountNumber { get; set; } = string.Empty;
        [Required]
        public string NameSurname { get; set; } = string.Empty;
        [Required]
        public string StreetAddress { get; set; } = string.Empty;
        [Required]
        public string Suburb { get; set; } = string.Empty;
        [Phone]
        [Required]
        public string Cellphone { get; set; } = string.Empty;
        [EmailAddress]
        [Required]
        public string Email { get; set; } = string.Empty;
        public bool ReceiveSMS { get; set; }
        public bool ReceiveEmail { get; set; }
    }
}
