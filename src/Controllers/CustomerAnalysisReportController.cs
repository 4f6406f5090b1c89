/*
 * Reports on customer registration and statement activity, both as chart totals and as a
 * downloadable Excel workbook. Index counts customers by verification state and sums view and
 * download counters from customer logs into four labelled chart points returned as JSON.
 * ExportExcel loads verified account holders and the logs with positive counters, optionally
 * narrows them to one bill month, and joins logs to accounts by account number. It then hands each
 * of three lists to a worksheet writer. Both writers pick their column layout from the sheet
 * number they receive, so callers must pass 1, 2 or 3 in step with the data.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using OfficeOpenXml;
using CynoTix.DatabaseEntity;
using CynoTix.Models;
using System.Drawing;
using System.IO;

namespace CynoTix.Controllers
{
    /// <summary>
    /// The only field is the injected database context, and every query in both actions goes
    /// through it.
    /// </summary>
    public class CustomerAnalysisReportController : Controller
    {
        private readonly DatabaseEntity.DatabaseContext.ApplicationDbContext _dbContext;
        public CustomerAnalysisReportController(DatabaseEntity.DatabaseContext.ApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }
        public IActionResult Index()
        {
            // Customers are split on IsVerified, and each query loads matching rows with ToList
            // before counting them; the two counts cover only rows where the flag is exactly true
            // or exactly false.
            int registeredUserCount = _dbContext.CustomerDetail.Where(x => x.IsVerified == true).ToList().Count;
            int nonregisteredUserCount = _dbContext.CustomerDetail.Where(x => x.IsVerified == false).ToList().Count;
            // The filter keeps logs whose counter is above zero, which also drops null counters,
            // and the remaining counters are summed; logs with view counts 2, 0 and 5 give a total
            // of 7. Download counts on the next line follow the same rule.
            int statementOpenCount = _dbContext.CustomerLogs.Where(x => x.ViewCount > 0).ToList().Select(log => new { data = log.ViewCount == null ? 0 : log.ViewCount.Value }).ToList().Sum(x => x.data);
            int statementDownloadCount = _dbContext.CustomerLogs.Where(x => x.DownloadCount > 0).ToList().Select(log => new { data = log.DownloadCount == null ? 0 : log.DownloadCount.Value }).ToList().Sum(x => x.data);


            // Labels are fixed strings in a fixed order, and each value comes from one of the four
            // counts above.
            List<ChartData> data = new List<ChartData>
            {
                new ChartData()
                {
                    Label = "Registered", Value =    registeredUserCount
                },
                new ChartData()
                {
                    Label = "Non Registered", Value =   nonregisteredUserCount
                },
                new ChartData()
                {
                    Label = "Statement seen by", Value = statementOpenCount
                },
                   new ChartData()
                {
                    Label = "Statement downloaded by" , Value = statementDownloadCount
                }
            };

            // The list is wrapped in an anonymous object, so the JSON body is an object whose
            // chartData member is an array of label and value pairs.
            return Json(new { chartData = data });
        }
        public IActionResult ExportExcel(string billmonth)
        {
            try
            {
                // A blank value or the literal "--Select--" sends the user back to the chart page
                // instead of producing a file.
                if (string.IsNullOrWhiteSpace(billmonth) || billmonth == "--Select--")
                {
                    return RedirectToAction("Chart", "SelfServiceAdmin");
                }
                // Only account records whose linked user exists and is verified take part. This
                // list feeds the registered sheet and the contact lookup for log rows, and Include
                // loads User so the later projections can read it in memory.
                var customer = _dbContext.AccountDetails.Include(x => x.User).Where(x => x.User != null && x.User.IsVerified == true).ToList();
                // Logs are loaded once, keeping only positive counters, and both branches reuse
                // them, so null or zero counters never reach the export.
                var viewLogs = _dbContext.CustomerLogs.Where(x => x.ViewCount > 0).ToList();
                var downloadLogs = _dbContext.CustomerLogs.Where(x => x.DownloadCount > 0).ToList();
                // "All" exports every record without a bill-month column; any other value is
                // treated as a bill month that filters both registrations and logs.
                if (billmonth == "All")
                {
                    // One row per account record; a missing phone or email becomes "NA".
                    var registered = customer.Select(c => new ExportChartModel
                    {
                        Name = c.User.FirstName + " " + c.User.LastName,
                        AccountNumber = c.AccountNumber,
                        PhoneNumber = c.User.PhoneNumber ?? "NA",
                        Email = c.User.Email ?? "NA"
                    }).ToList();

                    // Account records sharing an account number collapse into one entry, so each
                    // log joins to at most one contact. Phone and email are each the last non-null
                    // value in the group, taken independently: records (phone A, no email) then
                    // (no phone, email B) give phone A and email B.
                    var uniqueAccounts = customer
                     .GroupBy(c => c.AccountNumber)
                     .Select(g => new
                     {
                         AccountNumber = g.Key,
                         PhoneNumber = g.Where(c => c.User.PhoneNumber != null).Select(c => c.User.PhoneNumber).LastOrDefault(),
                         Email = g.Where(c => c.User.Email != null).Select(c => c.User.Email).LastOrDefault()
                     });
                    // Inner join on account number: a log whose account has no verified holder is
                    // left out, and each remaining log becomes one row carrying its own counter.
                    var views = viewLogs.Join(uniqueAccounts, l => l.AccountNo, c => c.AccountNumber, (l, c) => new ExportChartModel
                    {
                        AccountNumber = l.AccountNo,
                        PhoneNumber = c.PhoneNumber ?? "NA",
                        Email = c.Email ?? "NA",
                        Count = l.ViewCount.GetValueOrDefault(1)
                    }).ToList();

                    var downloads = downloadLogs.Join(uniqueAccounts, l => l.AccountNo, c => c.AccountNumber, (l, c) => new ExportChartModel
                    {
                        AccountNumber = l.AccountNo,
                        PhoneNumber = c.PhoneNumber ?? "NA",
                        Email = c.Email ?? "NA",
                        Count = l.DownloadCount.GetValueOrDefault(1)
                    }).ToList();
                    // The workbook is written to the memory stream before the package is disposed
                    // at the end of this block. The file result then reads the bytes from that
                    // stream.
                    using (var package = new ExcelPackage())
                    {
                        var registeredWorksheet = package.Workbook.Worksheets.Add("Register User");
                        AddDataToWorksheet(registeredWorksheet, registered, 1);
                        // Create the second worksheet
                        var viewworksheet = package.Workbook.Worksheets.Add("Viewed Statement");
                        AddDataToWorksheet(viewworksheet, views, 2);

                        // Create the third worksheet
                        var downloadworksheet = package.Workbook.Worksheets.Add("Downloaded Statement");
                        AddDataToWorksheet(downloadworksheet, downloads, 3);
                        var stream = new MemoryStream();
                        package.SaveAs(stream);
                        // Writing leaves the position at the end of the stream, so it is rewound;
                        // otherwise the response would carry no bytes.
                        stream.Position = 0;
                        string contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                        string fileName = "DataExport.xlsx";
                        return File(stream, contentType, fileName);
                    }
                }
                else
                {
                    // The registration month is the user's CreatedAt formatted as "Myyyy": the
                    // month with no leading zero followed by the four-digit year. Month 3 yields
                    // "3" plus the year and month 11 yields "11" plus the year. So billmonth must
                    // have exactly this shape to match any registration.
                    var registeredForMonth = customer.Where(c => c.User.CreatedAt.ToString("Myyyy") == billmonth)
           .Select(c => new ExportChartMonthlyModel
           {
               AccountNumber = c.AccountNumber,
               PhoneNumber = c.User.PhoneNumber ?? "NA",
               Email = c.User.Email ?? "NA",
               BillMonth = billmonth
           }).ToList();
                    // Same grouping as in the "All" branch; it is built from every verified
                    // account, not only those registered in the chosen month.
                    var uniqueAccounts = customer
                           .GroupBy(c => c.AccountNumber)
                           .Select(g => new
                           {
                               AccountNumber = g.Key,
                               PhoneNumber = g.Where(c => c.User.PhoneNumber != null).Select(c => c.User.PhoneNumber).LastOrDefault(),
                               Email = g.Where(c => c.User.Email != null).Select(c => c.User.Email).LastOrDefault()
                           });
                    // Log rows are matched on their BillMonth text by exact string comparison
                    // before the join, so counters from other months are excluded. The requested
                    // month is copied into each row.
                    var viewForMonth = viewLogs.Where(l => l.BillMonth == billmonth).Join(uniqueAccounts, l => l.AccountNo, c => c.AccountNumber, (l, c) => new ExportChartMonthlyModel
                    {
                        AccountNumber = l.AccountNo,
                        PhoneNumber = c.PhoneNumber ?? "NA",
                        Email = c.Email ?? "NA",
                        Count = l.ViewCount.GetValueOrDefault(1),
                        BillMonth = billmonth
                    }).ToList();
                    var downloadForMonth = downloadLogs.Where(l => l.BillMonth == billmonth).Join(uniqueAccounts, l => l.AccountNo, c => c.AccountNumber, (l, c) => new ExportChartMonthlyModel
                    {
                        AccountNumber = l.AccountNo,
                        PhoneNumber = c.PhoneNumber ?? "NA",
                        Email = c.Email ?? "NA",
                        Count = l.DownloadCount.GetValueOrDefault(1),
                        BillMonth = billmonth
                    }).ToList();
                    // Same three-sheet layout as the "All" branch, but the monthly writer adds a
                    // Bill Month column.
                    using (var package = new ExcelPackage())
                    {
                        var registeredWorksheet = package.Workbook.Worksheets.Add("Register User");
                        AddDataToWorksheetMonthly(registeredWorksheet, registeredForMonth, 1);
                        // Create the second worksheet
                        var viewworksheet = package.Workbook.Worksheets.Add("Viewed Statement");
                        AddDataToWorksheetMonthly(viewworksheet, viewForMonth, 2);

                        // Create the third worksheet
                        var downloadworksheet = package.Workbook.Worksheets.Add("Downloaded Statement");
                        AddDataToWorksheetMonthly(downloadworksheet, downloadForMonth, 3);
                        var stream = new MemoryStream();
                        package.SaveAs(stream);
                        stream.Position = 0;
                        string contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                        string fileName = "DataExport.xlsx";
                        return File(stream, contentType, fileName);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, from the database or while building the workbook, ends in the
                // same redirect as an invalid month, and the error detail is discarded.
                return RedirectToAction("Chart", "SelfServiceAdmin");
            }
        }

        /// <summary>
        /// Writes a header row, then one row per item from row 2 on. Sheet 2 or 3 adds a fourth
        /// column titled for views or downloads; any other value leaves three columns.
        /// </summary>
        private void AddDataToWorksheet(ExcelWorksheet worksheet, List<ExportChartModel> data, int sheet)
        {
            // Add header row
            worksheet.Cells[1, 1].Value = "Account Number";
            worksheet.Cells[1, 2].Value = "Phone Number";
            worksheet.Cells[1, 3].Value = "Email";
            if (sheet == 2)
            {
                worksheet.Cells[1, 4].Value = "View Count";
            }
            else if (sheet == 3)
            {
                worksheet.Cells[1, 4].Value = "Download Count";
            }
            // Sheet 1 styles A1:C1, while sheet 2 or 3 styles A1:D1.
            int headerColumnCount = sheet == 2 || sheet == 3 ? 4 : 3;
            using (ExcelRange headerCells = worksheet.Cells[1, 1, 1, headerColumnCount])
            {
                headerCells.Style.Font.Bold = true;
                headerCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                headerCells.Style.Fill.BackgroundColor.SetColor(Color.Yellow);
            }

            // Add data rows
            int rowCount = 2;
            foreach (var exportChartModel in data)
            {
                // rowCount rises once per item, so n items fill rows 2 through n+1.
                worksheet.Cells[rowCount, 1].Value = exportChartModel.AccountNumber;
                worksheet.Cells[rowCount, 2].Value = exportChartModel.PhoneNumber;
                worksheet.Cells[rowCount, 3].Value = exportChartModel.Email;
                if (sheet == 2)
                {
                    worksheet.Cells[rowCount, 4].Value = exportChartModel.Count;

                }
                else if (sheet == 3)
                {
                    worksheet.Cells[rowCount, 4].Value = exportChartModel.Count;

                }
                // The header is always written, so even an empty list leaves a used range for the
                // autofit below.
                rowCount++;
            }

            // Auto fit columns
            worksheet.Cells[worksheet.Dimension.Address].AutoFitColumns();
        }

        /// <summary>
        /// Mirrors AddDataToWorksheet with Bill Month fixed in column 4. The count for sheets 2 and
        /// 3 moves to column 5, and the styled header spans A1:E1, or A1:D1 for other sheets.
        /// </summary>
        private void AddDataToWorksheetMonthly(ExcelWorksheet worksheet, List<ExportChartMonthlyModel> data, int sheet)
        {
            // Add header row
            worksheet.Cells[1, 1].Value = "Account Number";
            worksheet.Cells[1, 2].Value = "Phone Number";
            worksheet.Cells[1, 3].Value = "Email";
            worksheet.Cells[1, 4].Value = "Bill Month";
            if (sheet == 2)
            {
                worksheet.Cells[1, 5].Value = "View Count";
            }
            else if (sheet == 3)
            {
                worksheet.Cells[1, 5].Value = "Download Count";
            }
            int headerColumnCount = sheet == 2 || sheet == 3 ? 5 : 4;
            using (ExcelRange headerCells = worksheet.Cells[1, 1, 1, headerColumnCount])
            {
                headerCells.Style.Font.Bold = true;
                headerCells.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                headerCells.Style.Fill.BackgroundColor.SetColor(Color.Yellow);
            }

            // Add data rows
            int rowCount = 2;
            foreach (var exportChartModel in data)
            {
                worksheet.Cells[rowCount, 1].Value = exportChartModel.AccountNumber;
                worksheet.Cells[rowCount, 2].Value = exportChartModel.PhoneNumber;
                worksheet.Cells[rowCount, 3].Value = exportChartModel.Email;
                // Registration rows also get a bill month, because the export query sets BillMonth
                // for them too.
                worksheet.Cells[rowCount, 4].Value = exportChartModel.BillMonth;
                if (sheet == 2)
                {
                    worksheet.Cells[rowCount, 5].Value = exportChartModel.Count;

                }
                else if (sheet == 3)
                {
                    worksheet.Cells[rowCount, 5].Value = exportChartModel.Count;

                }
                rowCount++;
            }

            // Auto fit columns
            worksheet.Cells[worksheet.Dimension.Address].AutoFitColumns();
        }
    }
}
