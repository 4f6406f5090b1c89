/*
 * Entity row for a customer's account number, linked through UserId to a CustomerDetails record,
 * holding its active flag, approval status, approver id and approval comment.
 */
using CynoTix.Enums;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CynoTix.DatabaseEntity
{
    public class AccountDetails
    {
        [Key]
        public int Id { get; set; }

        public string AccountNumber { get; set; } = string.Empty;
        public string AccountHolderName { get; set; } = string.Empty;
        public bool IsActive { get; set; }

        /// <summary>
        /// Set to local server time when the object is built; UpdatedDate has no default and stays
        /// DateTime.MinValue until assigned.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.Now;

        public int ApprovedBy { get; set; }

        public string ApprovedComment { get; set; } = string.Empty;

        [ForeignKey("User")]
        public int UserId { get; set; }

        public AccountStatus IsApproved { get; set; }

        public DateTime UpdatedDate { get; set; }
        public virtual CustomerDetails User { get; set; }
    }
}
