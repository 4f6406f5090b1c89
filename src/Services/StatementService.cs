/*
 * Reads billing statement data through the database context and reshapes it for callers. It checks
 * that an account has statement rows, lists bill-month codes, converts between codes and "MMMM
 * yyyy" labels, finds accounts linked by shared email addresses, and assembles a full statement
 * model. A bill-month code is the month number followed by a four-digit year, such as "32024" or
 * "122023"; ConvertBillMonth and ConvertToBillMonth translate between that form and a label such
 * as "March 2024". Most methods catch every exception and return whatever they have built so far,
 * so an empty or partial result can mean a failure as well as no data. GetStatementdataAsync also
 * pulls meter and tariff data from the injected self-service dependency.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using static CynoTix.Models.CommonModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CynoTix.Services
{
    public partial class StatementService : IStatementService
    {
        private readonly ApplicationDbContext _dbContext;
        private readonly ISelfSerivce _selfService;
        public StatementService(ApplicationDbContext dbContext, ISelfSerivce selfService)
        {
            _dbContext=dbContext;
            _selfService=selfService;
        }

        /// <summary>
        /// Returns true only when the account has at least one Bdp92001 row and at least one
        /// Extrtran999 row. The two queries run one after the other, and any exception from either
        /// yields false.
        /// </summary>
        public async Task<bool> CheckAccount(string accountNumber)
        {
            bool IsValid = false;
            try
            {
                Bdp92001 checkbp = await _dbContext.Bdp92001s.Where(x => x.AccountNo == accountNumber).FirstOrDefaultAsync();
                List<Extrtran999> checkextbr = await _dbContext.Extrtran999s.Where(x => x.AccountNumber == accountNumber).ToListAsync();
                if (checkbp != null && checkextbr.Count > 0)
                {
                    IsValid = true;
                    return IsValid;
                }
            }
            catch { }
            return IsValid;
        }

        /// <summary>
        /// Takes the five most recently updated Bdp92001 rows of the account and keeps only those
        /// whose BillMonth parses as a number, so the result can hold fewer than five codes. Codes
        /// come newest first, and one code appears more than once if it has several rows among
        /// those five.
        /// </summary>
        public async Task<List<double>> GetBillMonth(string accountNumber)
        {
            List<double> billMonths = new List<double>();
            try
            {
                List<Bdp92001> BdpAccountDetails = await _dbContext.Bdp92001s
                    .Where(x => x.AccountNo == accountNumber)
                    .OrderByDescending(x => x.UpdatedDate)
                    .Take(5)
                    .ToListAsync();

                if (BdpAccountDetails != null && BdpAccountDetails.Any())
                {
                    foreach (var item in BdpAccountDetails.Where(x => double.TryParse(x.BillMonth, out _)).ToList())
                    {
                        billMonths.Add(Convert.ToDouble(item.BillMonth));
                    }
                }
                else
                {
                    return billMonths;
                }
            }
            catch
            {
                return billMonths;
            }
            return billMonths;
        }
        public async Task<List<string>> GetBillMonths()
        {
            List<string> billMonths = new List<string>();
            List<double> months = new List<double>();
            try
            {
                // "All" is added before the query runs, so it stays first in the list and is still
                // returned if the query throws.
                billMonths.Add("All");
                var dbBillMonth = await _dbContext.CustomerLogs
                    .Select(cl => cl.BillMonth)
                    .Distinct()
                    .ToListAsync();

                foreach (var monthlyBill in dbBillMonth)
                {
                    // Only codes of five or six characters are kept, which is a one- or two-digit
                    // month plus a four-digit year. "0", null and non-numeric codes are excluded
                    // here as well.
                    if (monthlyBill != null && monthlyBill.Length >= 5 && monthlyBill.Length < 7 && monthlyBill != "0" && double.TryParse(monthlyBill, out double month))
                    {
                        months.Add(month);
                    }
                }
                // The codes are sorted by year (the last four digits), then by month, so 122023
                // (December 2023) comes before 32024 (March 2024).
                months = months.OrderBy(m => m % 10000).ThenBy(m => m).ToList();
                // Whole-number doubles format without a decimal part, so 32024 becomes "32024"
                // again.
                var stringMonths = months.Select(m => m.ToString()).ToList();
                if (stringMonths.Any())
                {
                    billMonths.AddRange(stringMonths);
                }
            }
            catch
            {
                return billMonths;
            }
            return billMonths;
        }
        /// <summary>
        /// Loads every BillMonth row and converts each code to its label, then keeps the first
        /// occurrence of each label. If any code fails to convert, the catch returns the labels
        /// built up to that row, before duplicates are removed.
        /// </summary>
        public async Task<List<string>> GetBillMonthByContact()
        {
            List<string> billMonths = new List<string>();
            try
            {
                List<DatabaseEntity.BillMonth> billHistory = await _dbContext.BillMonths.ToListAsync();

                if (billHistory != null && billHistory.Any())
                {
                    foreach (var bill in billHistory)
                    {
                        string convertedBill = ConvertBillMonth(Convert.ToDouble(bill.month));
                        billMonths.Add(convertedBill);
                    }
                }
                billMonths = billMonths.Distinct().ToList();
            }
            catch
            {
                return billMonths;
            }
            return billMonths;
        }
      
        public string ConvertToBillMonth(string monthYear)
        {
            // Parses a label in the current culture and joins the month number, unpadded, to the
            // year: "March 2024" gives "32024" and "December 2023" gives "122023". Input in any
            // other form throws FormatException. This is the inverse of ConvertBillMonth.
            DateTime parsedDate = DateTime.ParseExact(monthYear, "MMMM yyyy", null); return $"{parsedDate.Month}{parsedDate.Year}";
        }

        /// <summary>
        /// Returns the label in the list that is nearest to the current UTC month, stepping back
        /// one month at a time. Labels must match what ToString("MMMM yyyy") produces in the
        /// current culture, and labels for future months are never matched.
        /// </summary>
        public string GetLatestBillMonth(List<string> billmonths)
        {
            string result = string.Empty;
            try
            {
                if (billmonths == null || !billmonths.Any())
                {
                    return result;
                }

                DateTime currentDate = DateTime.UtcNow;
                string currentMonthYear = currentDate.ToString("MMMM yyyy");

                if (billmonths.Contains(currentMonthYear))
                {
                    return currentMonthYear;
                }

                // If no label matches the current month or any earlier month, this loop runs until
                // AddMonths goes before the earliest DateTime and throws; the catch then returns
                // the empty string.
                int monthsAgo = 1;
                while (true)
                {
                    // The date is taken again from UtcNow on each pass, so the offset is always
                    // counted from today. For example, in March 2024, monthsAgo 2 checks "January
                    // 2024".
                    currentDate = DateTime.UtcNow;
                    currentDate = currentDate.AddMonths(-monthsAgo);
                    currentMonthYear = currentDate.ToString("MMMM yyyy");

                    if (billmonths.Contains(currentMonthYear))
                    {
                        return currentMonthYear;
                    }

                    monthsAgo++;
                }
            }
            catch
            {
                return result;
            }
        }


        public string ConvertBillMonth(double billMonth)
        {
            // The last four digits are the year and the rest are the month: 32024 gives month 3
            // and year 2024, so "March 2024". A code of four digits or fewer throws in Substring
            // or int.Parse, and a month of 0 or above 12 throws in the DateTime constructor.
            string str = billMonth.ToString();
            int month = int.Parse(str.Substring(0, str.Length - 4));
            int year = int.Parse(str.Substring(str.Length - 4));
            DateTime date = new DateTime(year, month, 1);
            return date.ToString("MMMM yyyy");
        }

        /// <summary>
        /// One entry is produced per statement row whose bill month is a number. Results are grouped
        /// by customer in input order, with newest first within each customer.
        /// </summary>
        public async Task<List<BillMonthss>> GetBillMonthByContacts(List<AccountDetails> customers, string billMonths = "")
        {
            List<BillMonthss> billMonth = new List<BillMonthss>();
            try
            {
                List<Bdp92001>? BdpAccountDetails = new List<Bdp92001>();
                if (customers == null || !customers.Any())
                {
                    return billMonth;
                }
                foreach (var cust in customers)
                {
                    // An empty or whitespace filter takes every bill month of each customer.
                    // Otherwise only rows whose stored string equals the filter exactly are taken,
                    // so "32024" does not match "032024".
                    if (string.IsNullOrWhiteSpace(billMonths))
                    {
                        // One query runs per customer, in the order the customers are listed.
                        BdpAccountDetails = await _dbContext.Bdp92001s
                        .Where(x => x.AccountNo == cust.AccountNumber)
                        .OrderByDescending(x => x.UpdatedDate)
                        .ToListAsync();
                    }
                    else
                    {
                        BdpAccountDetails = await _dbContext.Bdp92001s
                        .Where(x => x.AccountNo == cust.AccountNumber && x.BillMonth == billMonths)
                       .OrderByDescending(x => x.UpdatedDate)
                      .ToListAsync();
                    }
                    if (BdpAccountDetails != null && BdpAccountDetails.Any())
                    {
                        foreach (var bAccounts in BdpAccountDetails.Where(x => double.TryParse(x.BillMonth, out _)).ToList())
                        {
                            // Month holds the readable label and billMonth the numeric code of the
                            // same row.
                            billMonth.Add(new BillMonthss
                            {
                                AccountNo = bAccounts.AccountNo ?? cust.AccountNumber,
                                Month = ConvertBillMonth(Convert.ToDouble(bAccounts.BillMonth)),
                                billMonth = Convert.ToDouble(bAccounts.BillMonth)
                            });
                        }
                    }
                }
            }
            catch
            {
                // An exception while handling any customer returns only the entries already added
                // for the earlier customers.
                return billMonth;
            }
            return billMonth;
        }
        /// <summary>
        /// Uses the same selection as GetBillMonth, which is the five newest rows with numeric
        /// codes. Each code is wrapped in a BillsModel that carries the requested account number.
        /// </summary>
        public async Task<List<BillsModel>> GetBillsHistoryData(string email, string accountNumber)
        {
            List<BillsModel> billMonths = new List<BillsModel>();
            try
            {
                List<Bdp92001> BdpAccountDetails = await _dbContext.Bdp92001s
                    .Where(x => x.AccountNo == accountNumber)
                    .OrderByDescending(x => x.UpdatedDate)
                    .Take(5)
                    .ToListAsync();

                if (BdpAccountDetails != null && BdpAccountDetails.Any())
                {
                    foreach (var item in BdpAccountDetails.Where(x => double.TryParse(x.BillMonth, out _)).ToList())
                    {
                        billMonths.Add(new BillsModel()
                        {
                            AccountNumber = accountNumber,
                            BillMonth = Convert.ToDouble(item.BillMonth),
                        });
                    }
                }
                else
                {
                    return billMonths;
                }
            }
            catch
            {
                return billMonths;
            }
            return billMonths;
        }
        /// <summary>
        /// Finds the accounts that share an email address with the given account. Each result needs
        /// at least one Bdp92001 row and appears once, together with the email that linked it. When
        /// the account's own CustomerInfo row has statement rows, that account is in the result
        /// too, because its emails match its own row.
        /// </summary>
        public async Task<List<BillHistory>> GetCustomerInfo(string accountNumber)
        {
            List<BillHistory> billMonths = new List<BillHistory>();
            try
            {
                if (string.IsNullOrWhiteSpace(accountNumber))
                {
                    return billMonths;
                }
                var customerInfo = await _dbContext.CustomerInfo.Where(x => x.AccountNo == accountNumber).FirstOrDefaultAsync();
                // With no CustomerInfo row, or with all four email fields empty, the user attached
                // through AccountDetails supplies the email and first name instead.
                if (customerInfo == null || (string.IsNullOrEmpty(customerInfo.EmailAddress) &&
                    string.IsNullOrEmpty(customerInfo.SecondaryEmailAddress) &&
                    string.IsNullOrEmpty(customerInfo.SecondEmailAddress) &&
                    string.IsNullOrEmpty(customerInfo.ThirdEmailAddress)
                    ))
                {
                    var email = "NA";
                    var name = "NA";
                    var user = await _dbContext.AccountDetails
                             .Include(x => x.User)
                             .Where(x => x.User != null && x.AccountNumber == accountNumber)
                             .FirstOrDefaultAsync();
                    if (user != null)
                    {
                        email = user.User.Email ?? "NA";
                        name = user.User.FirstName ?? "NA";
                    }
                    bool isExist = await _dbContext.Bdp92001s.Where(x => x.AccountNo == accountNumber).AnyAsync();
                    // Without statement rows this path adds nothing and falls through. The caller
                    // then gets an empty list: either from the null check below, or because the
                    // email list stays empty.
                    if (isExist && accountNumber != null)
                    {
                        billMonths.Add(new BillHistory()
                        {
                            AccountNumber = accountNumber,
                            Email = email,
                            HolderName = name
                        });
                        return billMonths;
                    }
                }
                if (customerInfo == null)
                {
                    return billMonths;
                }
                // Emails are searched in this fixed order: primary, secondary, second, then third.
                List<string> emails = new List<string>();
                if (!string.IsNullOrEmpty(customerInfo.EmailAddress))
                {
                    emails.Add(customerInfo.EmailAddress);
                }
                if (!string.IsNullOrEmpty(customerInfo.SecondaryEmailAddress))
                {
                    emails.Add(customerInfo.SecondaryEmailAddress);
                }
                if (!string.IsNullOrEmpty(customerInfo.SecondEmailAddress))
                {
                    emails.Add(customerInfo.SecondEmailAddress);
                }
                if (!string.IsNullOrEmpty(customerInfo.ThirdEmailAddress))
                {
                    emails.Add(customerInfo.ThirdEmailAddress);
                }
                if (emails.Any())
                {
                    foreach (var email in emails.ToList())
                    {
                        // Each email is matched against all four email fields of every
                        // CustomerInfo row, so a match in any field of another row links that
                        // account.
                        var records = await _dbContext.CustomerInfo
                       .Where(x => x.EmailAddress == email || x.SecondaryEmailAddress == email ||
                                   x.ThirdEmailAddress == email || x.SecondEmailAddress == email)
                       .ToListAsync();

                        if (records != null && records.Any())
                        {
                            foreach (var item in records.ToList())
                            {
                                // One existence query runs for each matched row, including rows
                                // that are already in the result.
                                bool isExist = await _dbContext.Bdp92001s.Where(x => x.AccountNo == item.AccountNo).AnyAsync();

                                if (isExist && item.AccountNo != null)
                                {
                                    // If an account is reached through several emails, it keeps
                                    // the first one. For example, an account found through both
                                    // the primary and the secondary address is listed with the
                                    // primary.
                                    var entity = billMonths.FirstOrDefault(x => x.AccountNumber == item.AccountNo);
                                    if (entity == null)
                                    {
                                        billMonths.Add(new BillHistory()
                                        {
                                            AccountNumber = item.AccountNo,
                                            Email = email,
                                            HolderName = item.Name ?? "NA"
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return billMonths;
            }
            return billMonths;
        }

        /// <summary>
        /// Reads the consolidated balance of the given account and bill month, and the account's
        /// EasyPay record. The model is filled only when that record exists with a positive EasyPay
        /// number; otherwise an empty model is returned.
        /// </summary>
        public async Task<CustomersEasyPay> GetStatementTotalAmount(string accountNumber, string billMonth)
        {
            CustomersEasyPay model = new CustomersEasyPay();
            try
            {
                var consolidatedBalance = await _dbContext.Bdp92001s.AsNoTracking().Where(x => x.AccountNo == accountNumber && x.BillMonth == billMonth).Select(x => x.ConsolidatedBalance).FirstOrDefaultAsync();
                var easyPay = await _dbContext.CustomersEasyPays.AsNoTracking().FirstOrDefaultAsync(x => x.AccountNo == accountNumber);
                if (easyPay != null && easyPay.EasypayNo > 0)
                {
                    model.EasypayNo = easyPay.EasypayNo;
                    // The consolidated balance is stored in the model's AccountNo property.
                    model.AccountNo = consolidatedBalance;
                }
                return model;
            }
            catch (Exception)
            {
                // Unlike the other queries here, failures are passed on to the caller, and the
                // bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Builds the whole statement for one account and bill month from the newest matching
        /// Bdp92001 row. It adds that month's transactions and totals, the postal address, meter,
        /// tariff and ageing data, and the arrangement and parent-child lines. If a step fails, the
        /// catch returns the model with whatever was filled before the failure.
        /// </summary>
        public async Task<ObtadorDataModel> GetStatementdataAsync(string accountNumber, string billMonth)
        {
            ObtadorDataModel model = new ObtadorDataModel();
            model.BillMonth = billMonth;
            try
            {
                // The EasyPay record is loaded before the statement check, so the model returned
                // on a missing statement still carries it and the bill month.
                model.EasyPayNumer = await _dbContext.CustomersEasyPays.AsNoTracking().FirstOrDefaultAsync(x => x.AccountNo == accountNumber);
                var bdp = await _dbContext.Bdp92001s.AsNoTracking().Where(x => x.AccountNo == accountNumber && x.BillMonth == billMonth).OrderByDescending(x => x.UpdatedDate).FirstOrDefaultAsync();
                if (bdp == null)
                {
                    return model;
                }
                model.bdpData = bdp;
                // The statement date falls back to the local current time when UpdatedDate is
                // null. The due date is 30 days later, so 2024/03/05 gives 2024/04/04.
                DateTime statementDate = bdp.UpdatedDate ?? DateTime.Now;
                model.StatementDate = statementDate.ToString("yyyy/MM/dd");
                model.DueDate = statementDate.AddDays(30).ToString("yyyy/MM/dd");

                // The code is turned into a year-month key: "32024" gives month "03" and key
                // "202403", and "122023" gives "202312". A code shorter than four characters
                // throws here.
                string month = billMonth.Substring(0, billMonth.Length - 4).PadLeft(2, '0');
                string yyyymm = billMonth.Substring(billMonth.Length - 4) + month;
                // Transactions must match the account, the bill-month string and the derived key,
                // and they are added in transaction-date order.
                model.Extr999Data = await _dbContext.Extrtran999s.AsNoTracking().Where(x => x.AccountNumber == accountNumber && x.BillMonth == billMonth && x.Yyyymm == yyyymm).OrderBy(x => x.TransactionDate).ToListAsync();
                foreach (var item in model.Extr999Data)
                {
                    // Current charges leave out the rows of type "1" and "RB", as UploadFileService.GetCurrentDeposit does.
                    if (item.TransactionType != "1" && item.TransactionType != "RB")
                    {
                        // For a row with amount "100.00" and VAT "15.00", 115 is added to both
                        // totals unless its type is "1" or "RB"; those rows add only to
                        // TotalAmount. Convert.ToDecimal uses the current culture, and text that
                        // is neither "NA" nor a number throws.
                        model.CurrentAmount += (item.TransactionAmount == "NA" ? 0 : Convert.ToDecimal(item.TransactionAmount)) + (item.VatAmount == "NA" ? 0 : Convert.ToDecimal(item.VatAmount));
                    }
                    // The import stores "NA" for an empty amount, which counts as 0.
                    model.TotalAmount += (item.TransactionAmount == "NA" ? 0 : Convert.ToDecimal(item.TransactionAmount)) + (item.VatAmount == "NA" ? 0 : Convert.ToDecimal(item.VatAmount));
                }

                // The BP752 row supplies the customer details and a single postal address entry,
                // with each missing part set to an empty string.
                var customerInfo = await _dbContext.BP752s.AsNoTracking().FirstOrDefaultAsync(x => x.AccountNo == accountNumber);
                if (customerInfo != null)
                {
                    model.CustomerInfo = customerInfo;
                    model.Address.Add(new CustomerAddress
                    {
                        PostAddress1 = customerInfo.PostalAddr1 ?? string.Empty,
                        PostAddress2 = customerInfo.PostalAddr2 ?? string.Empty,
                        PostAddress3 = customerInfo.PostalAddr3 ?? string.Empty,
                        PostAddress4 = customerInfo.PostalAddr4 ?? string.Empty,
                        PostAddress5 = customerInfo.PostalAddr5 ?? string.Empty,
                        Postcode = customerInfo.PostalCode ?? string.Empty
                    });
                }

                model.MeterReadingData = await _selfService.GetMeterData(accountNumber);
                model.tariffData = await _selfService.ExtractTarrifData(accountNumber);
                // The newest tariff row fills the ageing buckets. If there is no such row,
                // ageingData keeps the model's default.
                var tarrif = await _dbContext.TarrifData.AsNoTracking().Where(x => x.AccountNumber == accountNumber).OrderByDescending(x => x.CreatedDate).FirstOrDefaultAsync();
                if (tarrif != null)
                {
                    model.ageingData = new AgeingModel { Current = tarrif.Current, Day30 = tarrif.Days30, Day60 = tarrif.Days60, Day90 = tarrif.Days90, Deposit = tarrif.Deposit };
                }
                var arrangements = await _dbContext.ArrangementsData.AsNoTracking().Where(x => x.AccountNumber == accountNumber).OrderByDescending(x => x.CreatedDate).FirstOrDefaultAsync();
                // Once this point is reached, both lists are empty rather than null, even when
                // there is no arrangement row.
                model.Arrangements = new List<Arrangement>();
                model.ParentChild = new List<ParentChild>();
                if (arrangements != null)
                {
                    // Each section line reads "date ... amount": the first word is the date, the last the amount.
                    foreach (var words in StatementLines(arrangements.Arrangements))
                    {
                        // For example, "2024/03/01 Payment plan 250.00" gives Date "2024/03/01",
                        // Description "Payment plan" and Amount 250.00.
                        model.Arrangements.Add(new Arrangement { Date = words[0], Description = string.Join(" ", words.Skip(1).SkipLast(1)), Amount = ParseAmount(words[^1]) });
                    }
                    foreach (var words in StatementLines(arrangements.ParentChild))
                    {
                        // The words between the date and the amount are joined to form the account
                        // number.
                        model.ParentChild.Add(new ParentChild { Date = words[0], AccountNumber = string.Join(" ", words.Skip(1).SkipLast(1)), Amount = ParseAmount(words[^1]) });
                    }
                }
            }
            catch
            {
                return model;
            }
            return model;
        }

        private static IEnumerable<string[]> StatementLines(string section)
        {
            // Splits a section on '\n' and then into words separated by spaces. Lines with fewer
            // than three words are dropped, and a null section yields no lines. A '\r' left at the
            // end of a line stays on the last word, and ParseAmount accepts it as trailing white
            // space.
            return (section ?? string.Empty).Split('\n')
                .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Where(words => words.Length >= 3);
        }

        private static decimal ParseAmount(string amount)
        {
            // Parses with the invariant culture and NumberStyles.Any, so "1,250.00" gives 1250.00
            // and "(50.00)" gives -50.00. Text that cannot be parsed gives 0 rather than an
            // exception.
            return decimal.TryParse(amount, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out decimal value) ? value : 0;
        }
    }
}
