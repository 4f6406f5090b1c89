/*
 * Holds one account's balances for a bill month: account and unit identifiers, debtor and credit
 * classification, indigent and legal status, current and previous balance, ageing buckets from 30
 * days up to 270 days and more, per-service amounts, VAT, a consolidated balance and contact
 * details. Every amount is a string, so totals need parsing, and a blank or badly formatted figure
 * fails only at that point. BillMonth ties the row to a period as text. UpdatedDate is the only
 * date-typed property and is nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class Bdp92001
    {
        [Key]
        public int Id { get; set; }
        public string AccountNo { get; set; }
        public string UnitNo { get; set; }
        public string StUnitNo { get; set; }
        public string Name { get; set; }
        public string BillingCycle { get; set; }
        public string DebtorType { get; set; }
        public string GroupDebtorType { get; set; }
        public string OwnerTenant { get; set; }
        public string VenusMunicipalId { get; set; }
        public string CreditCategoryCode { get; set; }
        public string LegalActionStatus { get; set; }
        public string IndigentStatus { get; set; }
        /// <summary>
        /// IndigentExpireDate is text, so checking it against today needs parsing first.
        /// </summary>
        public string IndigentExpireDate { get; set; }
        public string AccountType { get; set; }
        public string Ward { get; set; }
        public string ActInactiveInd { get; set; }
        /// <summary>
        /// CurrBal and PrevBal are separate columns; nothing here derives one from the other.
        /// </summary>
        public string CurrBal { get; set; }
        public string PrevBal { get; set; }
        /// <summary>
        /// These names start with an underscore because a C# identifier cannot begin with a digit;
        /// each holds its bucket's balance as text.
        /// </summary>
        public string _30daysBal { get; set; }
        public string _60daysBal { get; set; }
        public string _90DaysBal { get; set; }
        public string _120DaysBal { get; set; }
        public string _150DaysBal { get; set; }
        public string _180DaysBal { get; set; }
        public string _210DaysBal { get; set; }
        public string _240DaysBal { get; set; }
        public string _270DaysPlusBal { get; set; }
        public string AdvanceAmount { get; set; }
        /// <summary>
        /// Each per-service column keeps its amount as text under the prefix shown.
        /// </summary>
        public string WaWater { get; set; }
        public string ElElectricity { get; set; }
        public string DeDeposit { get; set; }
        public string DsDepSundry { get; set; }
        public string SeSewerage { get; set; }
        public string RfRefuseAdd { get; set; }
        public string VaRates { get; set; }
        public string HoHousing { get; set; }
        public string ReRental { get; set; }
        public string SuSundries { get; set; }
        public string LoLoans { get; set; }
        public string BeBasicElec { get; set; }
        public string BwBasicWater { get; set; }
        public string BsBasicSewer { get; set; }
        public string BrRefuse { get; set; }
        public string InInterest { get; set; }
        public string VbAddRates { get; set; }
        public string GaGas { get; set; }
        public string BgBasicGas { get; set; }
        public string Vat { get; set; }
        /// <summary>
        /// ConsolidatedBalance is stored on its own, so nothing here keeps it equal to the buckets
        /// or services added up.
        /// </summary>
        public string ConsolidatedBalance { get; set; }
        public string Address { get; set; }
        public string Idnumber { get; set; }
        public string MasterAcctNo { get; set; }
        public string CollCode { get; set; }
        public string TeamCode { get; set; }
        public string MegaCode { get; set; }
        public string MlcCode { get; set; }
        public string DeemIndigQual { get; set; }
        public string PoAdd1 { get; set; }
        public string PoAdd2 { get; set; }
        public string PoAdd3 { get; set; }
        public string PoAdd4 { get; set; }
        public string PoCode { get; set; }
        public string SuburbDesc { get; set; }
        public string CelNo { get; set; }
        public string HomeAreaCode { get; set; }
        public string HomeTelNo { get; set; }
        public string GenComm { get; set; }
        /// <summary>
        /// LastReceiptDate is text like the other dates in this row.
        /// </summary>
        public string LastReceiptDate { get; set; }
        public string BillMonth { get; set; }
        /// <summary>
        /// Null means no update time was recorded for the row.
        /// </summary>
        public DateTime? UpdatedDate { get; set; }
        public string IndexCode { get; set; }
    }
}
