/*
 * Holds one property record as text: township and stand identifiers, owner and account, category
 * and tariff, sizes and values, roll numbers, zoning and usage codes, postal address, deed and
 * registration details and contact data. No property has a default, so any column not set stays
 * null. Sizes, values and dates are strings too, so sorting or summing needs parsing first, and a
 * blank or malformed value only surfaces then.
 */
using System.ComponentModel.DataAnnotations;

namespace CynoTix.DatabaseEntity
{
    public class BP752
    {
        [Key]
        public int Id { get; set; }
        public string Township { get; set; }
        public string StandNo { get; set; }
        public string SectTitleNo { get; set; }
        public string StandDescrip { get; set; }
        public string OwnerName { get; set; }
        public string AccountNo { get; set; }
        public string PropCategory { get; set; }
        public string TariffCode { get; set; }
        public string PhysicalAddr { get; set; }
        public string StreetNo { get; set; }
        /// <summary>
        /// Size, MarketValue and the exemption fields compare as text: ordinally "1000" sorts
        /// before "900".
        /// </summary>
        public string Size { get; set; }
        public string UpLevelSize { get; set; }
        public string MarketValue { get; set; }
        public string ExempSize { get; set; }
        public string ExempValue { get; set; }
        public string MainRollNo { get; set; }
        public string SuppRollNo { get; set; }
        public string OwnerType { get; set; }
        /// <summary>
        /// ValuationDate, EffectDate, DeedDate, RegisterDate, CaptureDate and the BC_ dates keep
        /// whatever format the source supplies, not DateTime.
        /// </summary>
        public string ValuationDate { get; set; }
        public string EffectDate { get; set; }
        public string UpLevelInd { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneDescrip { get; set; }
        public string UsageCode { get; set; }
        public string UsageDescrip { get; set; }
        public string EmptyStandInd { get; set; }
        public string ValuationType { get; set; }
        public string ValuationLink { get; set; }
        public string GISLink { get; set; }
        public string SGNumber { get; set; }
        public string Ward { get; set; }
        public string Cycle { get; set; }
        public string MeterBook { get; set; }
        public string Status { get; set; }
        public string ValCnt { get; set; }
        public string PostalAddr1 { get; set; }
        public string PostalAddr2 { get; set; }
        public string PostalAddr3 { get; set; }
        public string PostalAddr4 { get; set; }
        public string PostalAddr5 { get; set; }
        public string PostalCode { get; set; }
        public string BC_CreateDate { get; set; }
        public string BC_OrigDate { get; set; }
        public string BC_AlternDate { get; set; }
        public string BC_Value { get; set; }
        public string BC_Tariff { get; set; }
        public string DeedDate { get; set; }
        public string DeedNo { get; set; }
        public string RegisterDate { get; set; }
        public string RegisterNo { get; set; }
        public string CaptureDate { get; set; }
        /// <summary>
        /// IDNumber and CompanyRegistrationNo sit side by side; nothing here requires either.
        /// </summary>
        public string IDNumber { get; set; }
        public string CompanyRegistrationNo { get; set; }
        public string Owner { get; set; }
        public string EmailAddress { get; set; }
    }
}
