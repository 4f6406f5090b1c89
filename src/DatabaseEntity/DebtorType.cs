using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// Lookup of debtor types (the DebtorType text used on BP102, Bdp92001 and CustomerInfo rows).
    /// No code reads or writes it yet.
    /// </summary>
    public class DebtorType
    {
        [Key]
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
