/*
 * Maps one reading returned by the Metermo API to a row keyed by the local MId. Every API-supplied
 * value is nullable, so fields the API leaves out store as null instead of failing the insert.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One meter reading as listed by the Metermo API, stored flat. MId is the local key; Id is the
    /// API's own id. Nested API objects (reader, main meter) are not stored.
    /// </summary>
    public class MetermoMeterReadingData
    {
        [Key]
        public int MId { get; set; }

        /// <summary>
        /// The API's id is an int here, unlike the string Id of MetermoMeterIssueData. Lookups by
        /// it must allow null.
        /// </summary>
        public int? Id { get; set; }

        public int? MeterEntityId { get; set; }

        public string MeterId { get; set; }

        public Guid? RouteEntityId { get; set; }

        public string RouteName { get; set; }

        public string ReaderId { get; set; }

        public DateTime? BillingCycleDate { get; set; }

        public DateTime? DateTimeStamp { get; set; }

        public DateTime? Date { get; set; }

        /// <summary>
        /// Reading and the consumption figures are nullable doubles. Null means absent, not zero,
        /// so sums should skip or default them explicitly.
        /// </summary>
        public double? Reading { get; set; }

        public double? Consumption { get; set; }

        public double? PredictedConsumption { get; set; }

        public double? AverageConsumption { get; set; }

        public double? PreviousAverageConsumption { get; set; }

        /// <summary>
        /// The Previous* fields carry the prior reading as the API reported it. They are not
        /// derived from other stored rows.
        /// </summary>
        public DateTime? PreviousDateTimeStamp { get; set; }

        public double? PreviousReading { get; set; }

        public double? PreviousConsumption { get; set; }

        /// <summary>
        /// CycleStart and CycleEnd bound the billing cycle given in BillingCycleDate, as sent by
        /// the API.
        /// </summary>
        public DateTime? CycleStart { get; set; }

        public DateTime? CycleEnd { get; set; }

        public double? MeterDistance { get; set; }

        public string Blob { get; set; }

        public string BlobEntityId { get; set; }

        public string Status { get; set; }

        public string Type { get; set; }

        public double? CoordsX { get; set; }

        public double? CoordsY { get; set; }

        public double? CoordsZ { get; set; }

        /// <summary>
        /// Null when the API did not say whether the reading came from the portal.
        /// </summary>
        public bool? IsPortalReading { get; set; }

        public string Organization { get; set; }
    }
}
