/*
 * Maps one extract row to a table keyed by Id. Every extract field is nullable text, and only
 * UpdatedDate is typed.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One transaction line of the Extrtran999 extract. Every value is kept as text.
    /// </summary>
    public class Extrtran999
    {
        [Key]
        public int Id { get; set; }
        public string UnitNumber { get; set; }
        public string AccountNumber { get; set; }
        public string Cycle { get; set; }
        /// <summary>
        /// Yyyymm and BillMonth are both free text. Nothing here enforces a format or keeps them
        /// consistent.
        /// </summary>
        public string Yyyymm { get; set; }
        public string TransactionDate { get; set; }
        public string TransactionType { get; set; }
        public string ServiceCode { get; set; }
        public string ServiceBase { get; set; }
        public string TransactionReference { get; set; }
        public string TransactionTariffCode { get; set; }
        /// <summary>
        /// Amounts, readings, units and valuations are text. Sums or comparisons need parsing
        /// first, and a row may hold values that do not parse as numbers.
        /// </summary>
        public string TransactionAmount { get; set; }
        public string VatAmount { get; set; }
        public string StartReading { get; set; }
        public string EndReading { get; set; }
        public string Units { get; set; }
        public string GroundValuation { get; set; }
        public string ImproveValuation { get; set; }
        public string GroundExemption { get; set; }
        public string ImproveExemption { get; set; }
        public string BillMonth { get; set; }
        /// <summary>
        /// Null where no update time was recorded.
        /// </summary>
        public DateTime? UpdatedDate { get; set; }
    }
}
