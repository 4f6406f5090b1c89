using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One indigent application request. The key is RowId, not Id.
    /// </summary>
    public class IndigentRegisterRequest
    {
        [Key]
        public int RowId { get; set; }
        public string Title { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string MiddleName { get; set; } = string.Empty;
        public string SurName { get; set; } = string.Empty;
        public string IDNumber { get; set; } = string.Empty;
        public string AccountNumber { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public int? Status { get; set; }
        public int? municipalityId { get; set; }
        /// <summary>
        /// Null until the confirmation SMS has been sent.
        /// </summary>
        public bool? IsSMSSent { get; set; }
        public DateTime? createdOn { get; set; }
        public DateTime? updatedOn { get; set; }
    }
}
