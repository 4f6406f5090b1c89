/*
 * Links an account to a nullable long EasypayNo: leading zeros are lost, and null means none.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CynoTix.DatabaseEntity
{
    public class CustomersEasyPay
    {
        [Key]
        public int Id { get; set; }
        public string AccountNo { get; set; }
        public long? EasypayNo { get; set; }
    }
}
