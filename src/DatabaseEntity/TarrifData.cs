/*
 * Entity holding tariff and statement values per account and bill month. Every column except Id
 * and CreatedDate is a string defaulting to empty, so the Current, Days30, Days60, Days90 and
 * Deposit values must be parsed before any arithmetic.
 */
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class TarrifData
    {
        [Key]
        public int Id { get; set; }
        public string AccountNumber { get; set; } = string.Empty;
        public string VatNumber { get; set; } = string.Empty;
        public string PrepaidMeterNumber { get; set; } = string.Empty;
        public string Tarrif { get; set; } = string.Empty;
        public string Current { get; set; } = string.Empty;
        public string Days30 { get; set; } = string.Empty;
        public string Days60 { get; set; } = string.Empty;
        public string Days90 { get; set; } = string.Empty;
        public string Deposit { get; set; } = string.Empty;
        public string StatementData { get; set; } = string.Empty;
        public string BillMonth { get; set; } = string.Empty;
        public DateTime CreatedDate { get; set; }
    }
}
