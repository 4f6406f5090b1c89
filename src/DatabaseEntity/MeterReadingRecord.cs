/*
 * Entity for one meter reading row. Apart from the Id key and the nullable UpdatedDate, every
 * column is a string, including dates, times, factors and the reading itself. No format or numeric
 * range is enforced here, so callers must parse values before comparing or calculating.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class MeterReadingRecord
    {
        [Key]
        public int Id { get; set; }
        public string UnitNumber { get; set; }
        public string AccountNumber { get; set; }
        public string MeterType { get; set; }
        public string YYYYMM { get; set; }
        public string MeterReference { get; set; }
        public string MeterFactor { get; set; }
        public string ReadingDate { get; set; }
        public string ReadingType { get; set; }
        public string MeterReading { get; set; }
        public string ReadFactor { get; set; }
        public string RemarkCode { get; set; }
        public string TransactionDate { get; set; }
        public string ServiceCode { get; set; }
        public string ReadingTime { get; set; }
        public string Status { get; set; }
        public string BillMonth { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
