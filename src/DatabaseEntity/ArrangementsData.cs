/*
 * Stores arrangement text for one account and bill month; strings default to null and CreatedDate
 * to DateTime.MinValue unless set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class ArrangementsData
    {
        [Key]
        public int Id { get; set; }
        public string AccountNumber { get; set; }
        public string VatNumber { get; set; }
        public string Arrangements { get; set; }
        public string ParentChild { get; set; }
        public string StatementData { get; set; }
        public string BillMonth { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
