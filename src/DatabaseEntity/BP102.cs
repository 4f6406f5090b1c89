/*
 * Holds one account-holder record as plain strings: account and unit identifiers, an owner or
 * tenant marker, debtor grouping, name and initials, cycle, street and postal addresses, phone and
 * fax numbers, ID number, contact indicators and several email addresses. Every property except Id
 * defaults to an empty string, so a new or partly filled row carries no null text. No value is
 * parsed or checked here, including the indicator and phone fields.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CynoTix.DatabaseEntity
{
    public class BP102
    {
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// AccountNo is text, so leading zeros and padding are kept exactly as given and matching
        /// is a string comparison.
        /// </summary>
        public string AccountNo { get; set; } = string.Empty;
        public string UnitNo { get; set; } = string.Empty;
        public string OwnerTenant { get; set; } = string.Empty;
        public string GroupDebtorType { get; set; } = string.Empty;
        public string DebtorType { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Initials { get; set; } = string.Empty;
        public string Cycle { get; set; } = string.Empty;
        public string StreetNo { get; set; } = string.Empty;
        public string StandAddress { get; set; } = string.Empty;
        public string PostalAddressLine1 { get; set; } = string.Empty;
        public string PostalAddressLine2 { get; set; } = string.Empty;
        public string PostalAddressLine3 { get; set; } = string.Empty;
        public string PostalAddressLine4 { get; set; } = string.Empty;
        public string PostalAddressLine5 { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
        public string WorkTelNo { get; set; } = string.Empty;
        public string HomeTelNo { get; set; } = string.Empty;
        public string IdNo { get; set; } = string.Empty;
        public string CellPhoneNo { get; set; } = string.Empty;
        public string DebtorIndex { get; set; } = string.Empty;
        public string IndexDesc { get; set; } = string.Empty;
        /// <summary>
        /// EmailInd, SmsInd and FaxInd are strings rather than booleans; whatever marker the source
        /// uses is stored unchanged.
        /// </summary>
        public string EmailInd { get; set; } = string.Empty;
        public string SmsInd { get; set; } = string.Empty;
        public string FaxInd { get; set; } = string.Empty;
        public string FaxNumber { get; set; } = string.Empty;
        public string StreetAddress { get; set; } = string.Empty;
        /// <summary>
        /// Email can appear in EmailAddress, SecondEmailAddress, ThirdEmailAddress and
        /// SecondaryEmailAddr; nothing here chooses among them.
        /// </summary>
        public string EmailAddress { get; set; } = string.Empty;
        public string AcctType { get; set; } = string.Empty;
        public string TownDescription { get; set; } = string.Empty;
        public string SecondEmailAddress { get; set; } = string.Empty;
        public string ThirdEmailAddress { get; set; } = string.Empty;
        /// <summary>
        /// StatementViaPost pairs with the primary postal lines, StatementViaSecondaryPost with the
        /// secondary block and StatementViaSecondaryEmail with SecondaryEmailAddr.
        /// </summary>
        public string StatementViaPost { get; set; } = string.Empty;
        /// <summary>
        /// The secondary postal block mirrors the primary one: five lines and a code.
        /// </summary>
        public string SecondaryPostalAddr1 { get; set; } = string.Empty;
        public string SecondaryPostalAddr2 { get; set; } = string.Empty;
        public string SecondaryPostalAddr3 { get; set; } = string.Empty;
        public string SecondaryPostalAddr4 { get; set; } = string.Empty;
        public string SecondaryPostalAddr5 { get; set; } = string.Empty;
        public string SecondaryPostalCode { get; set; } = string.Empty;
        public string StatementViaSecondaryPost { get; set; } = string.Empty;
        public string SecondaryEmailAddr { get; set; } = string.Empty;
        public string StatementViaSecondaryEmail { get; set; } = string.Empty;
    }
}
