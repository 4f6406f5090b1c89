/*
 * Entity linking an account to a URL and its Tiny and TinyCode values, with the insert date, a
 * deposit value and the bill month.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
	public class TinyLinks
	{
        [Key]
        public int Id { get; set; }
        public string AccountNumber { get; set; }
		public string URL { get; set; }
		public string Tiny { get; set; }
        public string TinyCode { get; set; }
		public DateTime InsertedDate { get; set; }
		public string CurrentDeposit { get; set; }
		public string BillMonth { get; set; }

    }
}
