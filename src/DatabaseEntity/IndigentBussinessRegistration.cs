/*
 * Maps one business registration form to a row. It holds the firm's identity, its addresses and
 * contacts, banking details, service usage answers, uploaded document paths, and the applicant's
 * and official's sign-off.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    /// <summary>
    /// One indigent (informal business) registration. The three *Path columns hold paths to the
    /// uploaded files, not the file content.
    /// </summary>
    public class IndigentBussinessRegistration
    {
        [Key]
        public int Id { get; set; }
        public string PropertyNumber { get; set; }
        public string AccountNumber { get; set; }
        /// <summary>
        /// Deposit, WaterConsumption and Payment are kept as text, so any numeric use needs
        /// parsing.
        /// </summary>
        public string Deposit { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Date { get; set; }
        public string WaterConsumption { get; set; }
        public string ElectricityBusiness { get; set; }
        public string Power { get; set; }
        public string Payment { get; set; }
        public string FinancialInstitution { get; set; }
        /// <summary>
        /// Paired with FinancialInstitution. It is a separate column from AccountNumber above.
        /// </summary>
        public string AccountNumberFinancial { get; set; }
        public string FullNameFirm { get; set; }
        public string TradingAs { get; set; }
        public string RegistrationNumber { get; set; }
        public string Landlord { get; set; }
        public string VatNumber { get; set; }
        /// <summary>
        /// Partners, LegalPersons and Directors each hold all their names in one text value.
        /// </summary>
        public string Partners { get; set; }
        public string LegalPersons { get; set; }
        public string RegisteredOffice { get; set; }
        public string BusinessAddress { get; set; }
        public string ServiceAddress { get; set; }
        public string PostalAddress { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Directors { get; set; }
        public string Auditor { get; set; }
        public string IdDocumentPath { get; set; }
        public string CompanyDocumentsPath { get; set; }
        public string LeaseContractPath { get; set; }
        public string SignatureApplicant { get; set; }
        /// <summary>
        /// Kept as text, unlike Date and DateOfficial.
        /// </summary>
        public string DateApplicant { get; set; }
        public string SignatureOfficial { get; set; }
        /// <summary>
        /// Non-nullable like Date, so a form the official has not signed still carries a date,
        /// DateTime.MinValue when left unset.
        /// </summary>
        public DateTime DateOfficial { get; set; }
        /// <summary>
        /// Unlike EasyPayPaymentHistory, these have no defaults. The code saving the row must set
        /// them.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public DateTime UpdatedDate { get; set; }
    }
}
