using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One meter reading form submitted by a portal user. MeterType is "Water" or "Electricity".
    /// </summary>
    public class MeterForms
    {
        [Key]
        public int Id { get; set; }
        public int UserId { get; set; }
        public string AccountNumber { get; set; }
        public string MeterType { get; set; }
        public string MeterNumber { get; set; }
        public string Readings { get; set; }
        /// <summary>
        /// Holds a path to the uploaded meter image, not the image itself.
        /// </summary>
        public string MeterImagePath { get; set; }
        public string FormSatus { get; set; }
        public DateTime CreatedAt { get; set; }
    }
}
