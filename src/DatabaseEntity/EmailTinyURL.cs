/*
 * Stores one shortened link issued for an account number and e-mail address, with its insert time.
 * Its text fields default to empty rather than null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class EmailTinyURL
    {
        [Key]
        public int Id { get; set; }
        public string AccountNumber { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Tiny { get; set; } = string.Empty;
        public DateTime InsertedDate { get; set; }
    }
}
