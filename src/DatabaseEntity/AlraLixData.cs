/*
 * Entity for one meter record holding meter, location, route, last reading and client details. MId
 * is the table key, while Id is a separate nullable column with no key role. Every numeric and
 * date column apart from MId is nullable, so a row can be stored with only some values known.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class AlraLixData
    {
        [Key]
        public int MId { get; set; }

        public int? Id { get; set; }

        public string MeterNumber { get; set; }

        public string ErfStandNumber { get; set; }

        public string RouteName { get; set; }

        public int? RouteEntityId { get; set; }

        public double? CoordsX { get; set; }

        public double? CoordsY { get; set; }

        public double? LastReading { get; set; }

        public string LastReadBy { get; set; }

        public DateTime? LastReadingDate { get; set; }

        public double? AverageConsumption { get; set; }

        public string MeterType { get; set; }

        public DateTime? LastIssueDate { get; set; }

        public string Flag { get; set; }

        public int? ReaderId { get; set; }

        public string ClientName { get; set; }

        public string Address { get; set; }

        public string AccountNumber { get; set; }

        public double? Factor { get; set; }

        public string BillingId { get; set; }
    }
}
