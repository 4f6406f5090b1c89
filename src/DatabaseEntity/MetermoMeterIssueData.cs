using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One meter issue as listed by the Metermo API, stored flat. MId is the local key; Id is the
    /// API's own id. Nested API objects (issue type, category, meter) are not stored.
    /// </summary>
    public class MetermoMeterIssueData
    {
        [Key]
        public int MId { get; set; }

        public string Id { get; set; }

        public int? MeterEntityId { get; set; }

        public Guid? RouteEntityId { get; set; }

        public DateTime? DateTimeStamp { get; set; }

        public string RaiserId { get; set; }

        public string Raiser { get; set; }

        public Guid? IssueTypeEntityId { get; set; }

        public double? DistanceFromMeter { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Comments { get; set; }

        public double? CoordsX { get; set; }

        public double? CoordsY { get; set; }

        public double? CoordsZ { get; set; }

        public string Status { get; set; }

        public string BlobEntityId { get; set; }

        public string Blob { get; set; }

        public string DepartmentEntityId { get; set; }

        public string DepartmentName { get; set; }

        public string RouteName { get; set; }

        public string Organization { get; set; }
    }
}
