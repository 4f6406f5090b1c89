/*
 * Translates billing transaction codes into printable descriptions using a fixed code-to-text
 * table, and supplies a month-number enum. GetDescription builds the table on every call, then
 * looks up the description code; when that code is "NA" it looks up the transaction type instead,
 * appending the transaction reference for payments received. Matching ignores case and surrounding
 * spaces, the first matching entry wins, and a missing code, an unknown code or a failed lookup
 * yields an empty string instead of an exception.
 */
using static CynoTix.Models.CommonModel;
namespace CynoTix.Helper
{
    /// <summary>
    /// Holds no shared state, since the table is local to each call, so calls may run concurrently.
    /// </summary>
    public static class BillMonthHelper
    {
        /// <summary>
        /// transactionType is read only when description is "NA", and transactionReference only for
        /// the RB type, so in other cases either may be null.
        /// </summary>
        public static string GetDescription(string description, string transactionType, string transactionReference)
        {
            // Name holds the billing code and DescriptionName the text shown; several codes share
            // a text, e.g. IN, INZERO and IN0001 all give "INTEREST ON ARREARS".
            List<Description> listofDescriptions = new List<Description>();
            listofDescriptions.Add(new Description { Name = "BEESKO", DescriptionName = "ESKOM LEVY" });
            listofDescriptions.Add(new Description { Name = "BS", DescriptionName = "BAS SEWERAGE" });
            listofDescriptions.Add(new Description { Name = "BSSACK", DescriptionName = "SEWER AVAILABILITY" });
            listofDescriptions.Add(new Description { Name = "BW", DescriptionName = "BASIC WATER" });
            listofDescriptions.Add(new Description { Name = "BWFLAT", DescriptionName = "RURAL WATER CONSUMPTION" });
            listofDescriptions.Add(new Description { Name = "BWWAAV", DescriptionName = "WATER AVAILABILITY CHARGE" });
            listofDescriptions.Add(new Description { Name = "DE", DescriptionName = "CONSUMER DEPOSIT" });
            listofDescriptions.Add(new Description { Name = "IN", DescriptionName = "INTEREST ON ARREARS" });
            listofDescriptions.Add(new Description { Name = "IN9999", DescriptionName = "ZERO INTEREST" });
            listofDescriptions.Add(new Description { Name = "INBS", DescriptionName = "INTEREST ON BASIC SEWERAGE ARREARS" });
            listofDescriptions.Add(new Description { Name = "INBW", DescriptionName = "INTEREST ON BASIC WATER ARREARS" });
            listofDescriptions.Add(new Description { Name = "INWA", DescriptionName = "INTEREST ON WATER ARREARS" });
            listofDescriptions.Add(new Description { Name = "INZERO", DescriptionName = "INTEREST ON ARREARS" });
            listofDescriptions.Add(new Description { Name = "SU", DescriptionName = "SUNDRY DEBTORS" });
            listofDescriptions.Add(new Description { Name = "SUARBF", DescriptionName = "SU ARRANGEMENT B/F" });
            listofDescriptions.Add(new Description { Name = "SUBAD", DescriptionName = "BAD DEBTS WRITTEN OFF" });
            listofDescriptions.Add(new Description { Name = "SUCLY2", DescriptionName = "CLY2" });
            listofDescriptions.Add(new Description { Name = "SUCONN", DescriptionName = "WATER CONNECTIONS - GOV PROPS" });
            listofDescriptions.Add(new Description { Name = "SUDA", DescriptionName = "SU NOR-ABEY B/F" });
            listofDescriptions.Add(new Description { Name = "SUDI", DescriptionName = "SU IND-ABEY B/F" });
            listofDescriptions.Add(new Description { Name = "SUIR80", DescriptionName = "IR80 REVERSAL SERVICE" });
            listofDescriptions.Add(new Description { Name = "SULEGA", DescriptionName = "LEGAL FEES" });
            listofDescriptions.Add(new Description { Name = "SUOH", DescriptionName = "RECEIPT TRANSFER/REVERSAL" });
            listofDescriptions.Add(new Description { Name = "SUPEN", DescriptionName = "WATER/SANITATION CONNECTION PENALTY" });
            listofDescriptions.Add(new Description { Name = "SURECO", DescriptionName = "RECONNECTION FEE" });
            listofDescriptions.Add(new Description { Name = "SUTAMP", DescriptionName = "ILLEGAL CONNECTIONS" });
            listofDescriptions.Add(new Description { Name = "SUWOFF", DescriptionName = "amnesty write-off - 12% Discount" });
            listofDescriptions.Add(new Description { Name = "VA", DescriptionName = "ASSESSMENT RATES" });
            listofDescriptions.Add(new Description { Name = "WA", DescriptionName = "WATER INTERIM READING" });
            listofDescriptions.Add(new Description { Name = "WADF1", DescriptionName = "MUNICIPAL WATER CONSUMPTION" });
            listofDescriptions.Add(new Description { Name = "WAWADF", DescriptionName = "CONSUMPTION - DWAF" });
            listofDescriptions.Add(new Description { Name = "WAWADL", DescriptionName = "CONSUMPTION DWAF LMS" });
            listofDescriptions.Add(new Description { Name = "WAWARL", DescriptionName = "WATER RESEARCH LEVY" });
            // RB is the only code whose text gets the transaction reference appended, and only on
            // the "NA" path.
            listofDescriptions.Add(new Description { Name = "RB", DescriptionName = "PAYMENTS RECEIVED" });
            listofDescriptions.Add(new Description { Name = "EX", DescriptionName = "INCENTIVE PAYMENT" });
            listofDescriptions.Add(new Description { Name = "JB", DescriptionName = "JOURNAL" });
            listofDescriptions.Add(new Description { Name = "L", DescriptionName = "LEVY" });
            listofDescriptions.Add(new Description { Name = "LF", DescriptionName = "FINAL LEVY" });
            listofDescriptions.Add(new Description { Name = "VB", DescriptionName = "REFUND" });
            listofDescriptions.Add(new Description { Name = "BE", DescriptionName = "BAS ELECTRICITY" });
            listofDescriptions.Add(new Description { Name = "BR", DescriptionName = "BAS REFUSE RESIDENTIAL" });
            listofDescriptions.Add(new Description { Name = "DEWE", DescriptionName = "DEPOSIT WATER AND ELECTRICITY" });
            listofDescriptions.Add(new Description { Name = "EL", DescriptionName = "ELECTRICITY CONSUMPTION" });
            listofDescriptions.Add(new Description { Name = "IN0001", DescriptionName = "INTEREST ON ARREARS" });
            listofDescriptions.Add(new Description { Name = "INBE", DescriptionName = "INTEREST ON BASIC ELEC ARREARS" });
            listofDescriptions.Add(new Description { Name = "INBR", DescriptionName = "INTEREST ON BASIC REFUSE ARREARS" });
            listofDescriptions.Add(new Description { Name = "INEL", DescriptionName = "INTEREST ON ELEC ARREARS" });
            listofDescriptions.Add(new Description { Name = "INRF", DescriptionName = "INTEREST ON REFUSE ARREARS" });
            listofDescriptions.Add(new Description { Name = "INSE", DescriptionName = "INTEREST ON SEWERAGE ARREARS" });
            listofDescriptions.Add(new Description { Name = "INSU", DescriptionName = "INTEREST ON SUNDRY ARREARS" });
            listofDescriptions.Add(new Description { Name = "INVA", DescriptionName = "INTEREST ON RATES ARREARS" });
            listofDescriptions.Add(new Description { Name = "RF", DescriptionName = "ADDITIONAL REFUSE" });
            listofDescriptions.Add(new Description { Name = "SE", DescriptionName = "SEWERAGE ADDITIONAL" });
            listofDescriptions.Add(new Description { Name = "SU01", DescriptionName = "DOG LICENCES" });
            listofDescriptions.Add(new Description { Name = "SU10", DescriptionName = "HOUSE RENTALS" });
            listofDescriptions.Add(new Description { Name = "SU11", DescriptionName = "CRU LERATO PARK" });
            listofDescriptions.Add(new Description { Name = "SU15", DescriptionName = "SUNDRY DEBTORS (VAT)" });
            listofDescriptions.Add(new Description { Name = "SU50", DescriptionName = "MISCELLANEOUS" });
            listofDescriptions.Add(new Description { Name = "SU60", DescriptionName = "INFORMAL HOUSING" });
            listofDescriptions.Add(new Description { Name = "SU70", DescriptionName = "ARREARS SP MAGIC" });
            listofDescriptions.Add(new Description { Name = "SUCOMM", DescriptionName = "SUNDRY COMMISSION" });
            listofDescriptions.Add(new Description { Name = "SUEASY", DescriptionName = "SUNDRY COMMISSION PICK AND PAY" });
            listofDescriptions.Add(new Description { Name = "VA2010", DescriptionName = "ASSESSMENT RATES 2010" });
            listofDescriptions.Add(new Description { Name = "VABCOM", DescriptionName = "PROPERTY RATES: BUSINESS AND COMMERCIAL PROPERTIES" });
            listofDescriptions.Add(new Description { Name = "VAFAAG", DescriptionName = "PROPERTY RATES: FARM PROPERTIES - AGRI PURPOSE" });
            listofDescriptions.Add(new Description { Name = "VAFABC", DescriptionName = "PROPERTY RATES: FARM PROPERTIES - BUSS AND COMM" });
            listofDescriptions.Add(new Description { Name = "VAFARE", DescriptionName = "PROPERTY RATES: FARM PROPERTIES - RESIDENTIAL PROP" });
            listofDescriptions.Add(new Description { Name = "VAIND", DescriptionName = "PROPERTY RATES: INDUSTRIAL PROPERTIES" });
            listofDescriptions.Add(new Description { Name = "VARESD", DescriptionName = "RATES RESIDENTIAL" });
            listofDescriptions.Add(new Description { Name = "VARESV", DescriptionName = "PROPERTY RATES: RESIDENTIAL PROPERTIES - VACANT" });
            listofDescriptions.Add(new Description { Name = "VASRA", DescriptionName = "PROPERTY RATES: SPECIAL RATING AREA" });
            // These availability codes differ from their shorter counterparts, e.g. BW gives BASIC
            // WATER while BWN gives WATER AVAILABILITY.
            listofDescriptions.Add(new Description { Name = "BEN", DescriptionName = "ELEC AVAILABILITY" });
            listofDescriptions.Add(new Description { Name = "BRN", DescriptionName = "BAS REFUSE RESIDENTIAL AVAILABILITY" });
            listofDescriptions.Add(new Description { Name = "BSN", DescriptionName = "BAS SEWERAGE AVAILABILITY" });
            listofDescriptions.Add(new Description { Name = "BWN", DescriptionName = "WATER AVAILABILITY" });
            // Starts empty so every early exit and the swallowed exception return an empty string.
            string descriptionResult = string.Empty;
            // Any exception inside, such as a null transactionType on the "NA" path, is swallowed
            // by the empty catch and the result so far is returned.
            try
            {


                // A null or empty description returns at once, so no lookup runs and
                // transactionType is never read.
                if (string.IsNullOrEmpty(description))
                {
                    return descriptionResult;
                }
                // Exact, case-sensitive test: "na" or " NA" skip this branch and are looked up as
                // ordinary codes, which finds nothing.
                if (description == "NA")
                {
                    // Walks the table and stops at the first entry whose code equals the
                    // transaction type.
                    foreach (Description item in listofDescriptions.ToList())
                    {
                        // Both sides are lowercased and trimmed, so " rb " matches RB; a null
                        // transactionType throws here and ends in the catch with an empty result.
                        if (transactionType.ToLower().Trim() == item.Name.ToLower().Trim())
                        {
                            // Trace: description "NA", transactionType "rb", transactionReference
                            // "7781" gives "PAYMENTS RECEIVED:7781"; transactionType "VA" gives
                            // "ASSESSMENT RATES" with no reference.
                            if (item.Name.ToLower().Trim() == ("RB").ToLower().Trim())
                            {
                                descriptionResult = item.DescriptionName + ":" + transactionReference;
                                break;
                            }
                            // Any other matched transaction type gives just its text; an unmatched
                            // type leaves the result empty.
                            descriptionResult = item.DescriptionName;
                            break;
                        }
                    }

                }
                // Runs after the "NA" branch too, but no table entry is named NA, so it cannot
                // overwrite that branch's result; for any other code it is the only lookup.
                foreach (Description item in listofDescriptions.ToList())
                {
                    // The break makes the first match win; e.g. description "vabcom" gives
                    // "PROPERTY RATES: BUSINESS AND COMMERCIAL PROPERTIES", while an unknown code
                    // such as "XX" leaves the result empty.
                    if (description.ToLower().Trim() == item.Name.ToLower().Trim())
                    {
                        descriptionResult = item.DescriptionName;
                        break;
                    }
                }
            }
            catch
            {

            }
            // Every path except the empty-description early return ends here, including the "NA"
            // path and the swallowed exception.
            return descriptionResult;
        }

        /// <summary>
        /// January is pinned to 1 and later members count up, so values run 1 to 12 and casting a
        /// month number, e.g. (MonthHelper)5, gives May.
        /// </summary>
        public enum MonthHelper
        {
            January = 1,
            February,
            march,
            April,
            May,
            June,
            July,
            August,
            September,
            October,
            November,
            December
        }
    }
}
