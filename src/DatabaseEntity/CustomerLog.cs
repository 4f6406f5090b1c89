/*
 * Counts views and downloads per account and bill month; both counters are nullable, so null
 * differs from zero.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class CustomerLog
    {
        [Key]
        public int Id { get; set; }
        public string AccountNo { get; set; }
        public string BillMonth { get; set; }
        public int? ViewCount { get; set; }
        public int? DownloadCount { get; set; }
        public DateTime UpdateDate { get; set; }
    }
}
