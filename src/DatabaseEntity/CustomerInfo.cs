/*
 * Holds one customer account record as plain strings: account and unit identifiers, name, cycle,
 * postal and street addresses, an owner or tenant indicator, stand and town descriptions, unit
 * type and size, living units, valuations, phone numbers, debtor grouping, ID number, account type
 * and up to four email addresses. No property has a default, so unset columns stay null. Unit
 * size, living units and the two valuations are text and must be parsed before any arithmetic.
 */
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class CustomerInfo
    {
        [Key]
        public int Id { get; set; }
        public string AccountNo { get; set; }
        public string UnitNo { get; set; }
        public string StUnitNo { get; set; }
        public string Name { get; set; }
        public string Cycle { get; set; }
        /// <summary>
        /// The primary postal block has three lines and a code.
        /// </summary>
        public string PostalAddressLine1 { get; set; }
        public string PostalAddressLine2 { get; set; }
        public string PostalAddressLine3 { get; set; }
        public string PostalCode { get; set; }
        public string OwnerOrTenantInd { get; set; }
        public string StandDescription { get; set; }
        public string TownDescription { get; set; }
        public string UnitType { get; set; }
        public string UnitSize { get; set; }
        public string LivingUnits { get; set; }
        public string GroundValuation { get; set; }
        public string ImprovementValuation { get; set; }
        public string WorkTelNo { get; set; }
        public string HomeTelNo { get; set; }
        public string GroupDebtorType { get; set; }
        public string DebtorType { get; set; }
        public string IdNo { get; set; }
        public string CellPhoneNo { get; set; }
        public string StreetAddress { get; set; }
        public string EmailAddress { get; set; }
        public string AccountType { get; set; }
        public string SecondEmailAddress { get; set; }
        public string ThirdEmailAddress { get; set; }
        /// <summary>
        /// The secondary postal block allows five lines plus its own code.
        /// </summary>
        public string SecondaryPostalAddr1 { get; set; }
        public string SecondaryPostalAddr2 { get; set; }
        public string SecondaryPostalAddr3 { get; set; }
        public string SecondaryPostalAddr4 { get; set; }
        public string SecondaryPostalAddr5 { get; set; }
        public string SecondaryPostalCode { get; set; }
        public string SecondaryEmailAddress { get; set; }
    }
}
