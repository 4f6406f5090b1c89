/*
 * Holds a mobile number with a sent flag that is false by default.
 */
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class BulkSms
    {
        [Key]
        public int Id { get; set; }
        public string MobileNumber { get; set; }
        public bool IsSent { get; set; }
    }
}
