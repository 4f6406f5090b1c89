/*
 * Stores one month number per row, keyed by Id; no range is enforced.
 */
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class BillMonth
    {
        [Key]
        public int Id { get; set; }
        public int month { get; set; }
    }
}
