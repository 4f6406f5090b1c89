using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One e-mail recipient with the statement JSON to send, in CustomField1.
    /// </summary>
    public class EmailJsonData
    {
        [Key]
        public int Id { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string Mobile { get; set; }
        public string Company { get; set; }
        public string CustomField1 { get; set; }
        public DateTime Created { get; set; }
    }
}
