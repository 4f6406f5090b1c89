/*
 * Imports uploaded pipe-delimited text files into database tables, creates short-link records for
 * accounts, stores and pages submitted contact details, and parses statement text for tariff and
 * arrangement data. Each text import copies the upload to a randomly named file under the web
 * root, reads every line, deletes the file, and maps each line's fields by position onto an
 * entity, storing empty fields as "NA". It then writes the batch with a bulk insert or with
 * AddRange and SaveChangesAsync. Most methods stamp a previous-month bill month written as month
 * then year with no padding. GetCurrentDeposit parses that value back to read rows stored by
 * UploadFileAsyncExtr999, and CreateTinyLinksForAccount selects rows stored by UploadFileAsync, so
 * each finds nothing for a month until that import has run. Most public methods catch every
 * exception and report only false.
 */
using EFCore.BulkExtensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;

using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using CynoTix.Models;
using static CynoTix.Models.CommonModel;

using System.Linq.Expressions;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
namespace CynoTix.Services
{
    /// <summary>
    /// Methods keep no state of their own between calls; everything they share goes through the
    /// injected context, so entities added by one call are written by that call's own
    /// SaveChangesAsync or bulk insert.
    /// </summary>
    public class UploadFileService : IUploadFileService
    {
        /// <summary>
        /// Used in three ways: EFCore.BulkExtensions bulk inserts that bypass change tracking,
        /// tracked AddRange followed by SaveChangesAsync, and LINQ queries, including a synchronous
        /// query inside GetUniqueCode.
        /// </summary>
        private readonly ApplicationDbContext _dbcontext;
        /// <summary>
        /// Only WebRootPath is read, as the parent of the UploadFiles folder that briefly holds
        /// each uploaded text file.
        /// </summary>
        private readonly IWebHostEnvironment _hosting;
        public UploadFileService(IWebHostEnvironment webHost, ApplicationDbContext dbContext)
        {
            _hosting = webHost;
            _dbcontext = dbContext;
        }
        /// <summary>
        /// Returns true once a .txt upload has been parsed and bulk-inserted as Bdp92001 rows.
        /// Returns false for a null or empty file, any other extension, or any exception. A line
        /// with fewer than 68 pipe-separated fields throws IndexOutOfRangeException, so the whole
        /// file is rejected and none of its rows are inserted. Fields after index 67 are ignored.
        /// </summary>
        public async Task<bool> UploadFileAsync(IFormFile file)
        {
            // Rows collect here and nothing is written until every line has parsed, so a failure
            // on any line leaves the table unchanged by this call.
            var printbalances = new List<Bdp92001>();
            var result = false;
            try
            {


                // file.Length is the uploaded byte count, so a zero-byte upload skips all work and
                // returns false.
                if (file != null && file.Length > 0)
                {
                    var extension = Path.GetExtension(file.FileName).ToLower();
                    // The extension is compared after ToLower, so ".TXT" and ".Txt" are accepted.
                    // Any other extension falls through and returns false without saving a file.
                    if (extension == ".txt")
                    {
                        // The 32-hex-digit GUID name keeps concurrent uploads from writing over
                        // each other and keeps the client's file name out of the path. Only the
                        // original extension is reused, with its original case.
                        var fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                        var filePath = Path.Combine(_hosting.WebRootPath, "UploadFiles", fileName);
                        // CreateDirectory does nothing when the folder already exists, so only the
                        // first upload creates it.
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        using (var filestream = new FileStream(filePath, FileMode.Create))
                        {
                            await file.CopyToAsync(filestream);
                            // The stream has to be closed before File.ReadAllLines opens the same
                            // path. When the using block ends it disposes the stream again, and a
                            // second Dispose on an already disposed FileStream does nothing.
                            await filestream.DisposeAsync();
                        }
                        // The copy under wwwroot/UploadFiles is deleted once it has been read.
                        var readText = File.ReadAllLines(filePath);
                        // ReadAllLines has already loaded every line into memory, so the file can
                        // be removed before parsing starts. If ReadAllLines itself throws, this
                        // line is skipped and the copy stays on disk.
                        File.Delete(filePath);
                        // Every line is treated as a record, including the first, so a header line
                        // would be parsed and stored as data. An empty line splits into a single
                        // field and throws at index 1, which rejects the file.
                        foreach (string s in readText)
                        {
                            // The split knows nothing about quoting, so a pipe inside a value
                            // shifts every later field. Each field is trimmed, and a field that is
                            // empty or only spaces becomes "NA": for "123| |X" the first three
                            // fields map to "123", "NA" and "X".
                            var monthData = s.Split('|');
                            // Every column, including balances and dates, is stored as the trimmed
                            // string, so readers must parse amounts themselves and treat "NA" as
                            // missing. BillMonth uses local time, while UpdatedDate is stored in
                            // UTC.
                            printbalances.Add(new Bdp92001
                            {
                                AccountNo = (string.IsNullOrEmpty(monthData[0].Trim())) ? "NA" : monthData[0].Trim(),//AccountNo
                                UnitNo = (string.IsNullOrEmpty(monthData[1].Trim())) ? "NA" : monthData[1].Trim(),//UnitNo
                                StUnitNo = (string.IsNullOrEmpty(monthData[2].Trim())) ? "NA" : monthData[2].Trim(),//StUnitNo
                                Name = (string.IsNullOrEmpty(monthData[3].Trim())) ? "NA" : monthData[3].Trim(),//Name
                                BillingCycle = (string.IsNullOrEmpty(monthData[4].Trim())) ? "NA" : monthData[4].Trim(),//BillingCycle
                                DebtorType = (string.IsNullOrEmpty(monthData[5].Trim())) ? "NA" : monthData[5].Trim(),//DebtorType
                                GroupDebtorType = (string.IsNullOrEmpty(monthData[6].Trim())) ? "NA" : monthData[6].Trim(),//GroupDebtorType
                                OwnerTenant = (string.IsNullOrEmpty(monthData[7].Trim())) ? "NA" : monthData[7].Trim(),//OwnerTenant
                                VenusMunicipalId = (string.IsNullOrEmpty(monthData[8].Trim())) ? "NA" : monthData[8].Trim(),//VenusMunicipalId
                                CreditCategoryCode = (string.IsNullOrEmpty(monthData[9].Trim())) ? "NA" : monthData[9].Trim(),//CreditCategoryCode
                                LegalActionStatus = (string.IsNullOrEmpty(monthData[10].Trim())) ? "NA" : monthData[10].Trim(),//LegalActionStatus
                                IndigentStatus = (string.IsNullOrEmpty(monthData[11].Trim())) ? "NA" : monthData[11].Trim(),//IndigentStatus
                                IndigentExpireDate = (string.IsNullOrEmpty(monthData[12].Trim())) ? "NA" : monthData[12].Trim(),//IndigentExpireDate
                                AccountType = (string.IsNullOrEmpty(monthData[13].Trim())) ? "NA" : monthData[13].Trim(),//AccountType
                                Ward = (string.IsNullOrEmpty(monthData[14].Trim())) ? "NA" : monthData[14].Trim(),//Ward
                                ActInactiveInd = (string.IsNullOrEmpty(monthData[15].Trim())) ? "NA" : monthData[15].Trim(),//ActInactiveInd
                                CurrBal = (string.IsNullOrEmpty(monthData[16].Trim())) ? "NA" : monthData[16].Trim(),//CurrBal
                                PrevBal = (string.IsNullOrEmpty(monthData[17].Trim())) ? "NA" : monthData[17].Trim(),//PrevBal
                                _30daysBal = (string.IsNullOrEmpty(monthData[18].Trim())) ? "NA" : monthData[18].Trim(),//30DaysBal
                                _60daysBal = (string.IsNullOrEmpty(monthData[19].Trim())) ? "NA" : monthData[19].Trim(),//60DaysBal
                                _90DaysBal = (string.IsNullOrEmpty(monthData[20].Trim())) ? "NA" : monthData[20].Trim(),//90DaysBal
                                _120DaysBal = (string.IsNullOrEmpty(monthData[21].Trim())) ? "NA" : monthData[21].Trim(),//120DaysBal
                                _150DaysBal = (string.IsNullOrEmpty(monthData[22].Trim())) ? "NA" : monthData[22].Trim(),//150DaysBal
                                _180DaysBal = (string.IsNullOrEmpty(monthData[23].Trim())) ? "NA" : monthData[23].Trim(),//180DaysBal
                                _210DaysBal = (string.IsNullOrEmpty(monthData[24].Trim())) ? "NA" : monthData[24].Trim(),//210DaysBal
                                _240DaysBal = (string.IsNullOrEmpty(monthData[25].Trim())) ? "NA" : monthData[25].Trim(),//240DaysBal
                                _270DaysPlusBal = (string.IsNullOrEmpty(monthData[26].Trim())) ? "NA" : monthData[26].Trim(),//270DaysPlusBal
                                AdvanceAmount = (string.IsNullOrEmpty(monthData[27].Trim())) ? "NA" : monthData[27].Trim(),//AdvanceAmount
                                WaWater = (string.IsNullOrEmpty(monthData[28].Trim())) ? "NA" : monthData[28].Trim(),//WaWater
                                ElElectricity = (string.IsNullOrEmpty(monthData[29].Trim())) ? "NA" : monthData[29].Trim(),//ElElectricity
                                DeDeposit = (string.IsNullOrEmpty(monthData[30].Trim())) ? "NA" : monthData[30].Trim(),//DeDeposit
                                DsDepSundry = (string.IsNullOrEmpty(monthData[31].Trim())) ? "NA" : monthData[31].Trim(),//DsDepSundry
                                SeSewerage = (string.IsNullOrEmpty(monthData[32].Trim())) ? "NA" : monthData[32].Trim(),//SeSewerage
                                RfRefuseAdd = (string.IsNullOrEmpty(monthData[33].Trim())) ? "NA" : monthData[33].Trim(),//RfRefuseAdd
                                VaRates = (string.IsNullOrEmpty(monthData[34].Trim())) ? "NA" : monthData[34].Trim(),//VaRates
                                HoHousing = (string.IsNullOrEmpty(monthData[35].Trim())) ? "NA" : monthData[35].Trim(),//HoHousing
                                ReRental = (string.IsNullOrEmpty(monthData[36].Trim())) ? "NA" : monthData[36].Trim(),//ReRental
                                SuSundries = (string.IsNullOrEmpty(monthData[37].Trim())) ? "NA" : monthData[37].Trim(),//SuSundries
                                LoLoans = (string.IsNullOrEmpty(monthData[38].Trim())) ? "NA" : monthData[38].Trim(),//LoLoans
                                BeBasicElec = (string.IsNullOrEmpty(monthData[39].Trim())) ? "NA" : monthData[39].Trim(),//BeBasicElec
                                BwBasicWater = (string.IsNullOrEmpty(monthData[40].Trim())) ? "NA" : monthData[40].Trim(),//BwBasicWater
                                BsBasicSewer = (string.IsNullOrEmpty(monthData[41].Trim())) ? "NA" : monthData[41].Trim(),//BsBasicSewer
                                BrRefuse = (string.IsNullOrEmpty(monthData[42].Trim())) ? "NA" : monthData[42].Trim(),//BrRefuse
                                InInterest = (string.IsNullOrEmpty(monthData[43].Trim())) ? "NA" : monthData[43].Trim(),//InInterest
                                VbAddRates = (string.IsNullOrEmpty(monthData[44].Trim())) ? "NA" : monthData[44].Trim(),//VbAddRates
                                GaGas = (string.IsNullOrEmpty(monthData[45].Trim())) ? "NA" : monthData[45].Trim(),//GaGas
                                BgBasicGas = (string.IsNullOrEmpty(monthData[46].Trim())) ? "NA" : monthData[46].Trim(),//BgBasicGas
                                Vat = (string.IsNullOrEmpty(monthData[47].Trim())) ? "NA" : monthData[47].Trim(),//Vat
                                ConsolidatedBalance = (string.IsNullOrEmpty(monthData[48].Trim())) ? "NA" : monthData[48].Trim(),//ConsolidatedBalance
                                Address = (string.IsNullOrEmpty(monthData[49].Trim())) ? "NA" : monthData[49].Trim(),//Address
                                Idnumber = (string.IsNullOrEmpty(monthData[50].Trim())) ? "NA" : monthData[50].Trim(),//Idnumber
                                MasterAcctNo = (string.IsNullOrEmpty(monthData[51].Trim())) ? "NA" : monthData[51].Trim(),//MasterAcctNo
                                CollCode = (string.IsNullOrEmpty(monthData[52].Trim())) ? "NA" : monthData[52].Trim(),//CollCode
                                TeamCode = (string.IsNullOrEmpty(monthData[53].Trim())) ? "NA" : monthData[53].Trim(),//TeamCode
                                MegaCode = (string.IsNullOrEmpty(monthData[54].Trim())) ? "NA" : monthData[54].Trim(),//MegaCode
                                MlcCode = (string.IsNullOrEmpty(monthData[55].Trim())) ? "NA" : monthData[55].Trim(),//MlcCode
                                DeemIndigQual = (string.IsNullOrEmpty(monthData[56].Trim())) ? "NA" : monthData[56].Trim(),//DeemIndigQual
                                PoAdd1 = (string.IsNullOrEmpty(monthData[57].Trim())) ? "NA" : monthData[57].Trim(),//PoAdd1
                                PoAdd2 = (string.IsNullOrEmpty(monthData[58].Trim())) ? "NA" : monthData[58].Trim(),//PoAdd2
                                PoAdd3 = (string.IsNullOrEmpty(monthData[59].Trim())) ? "NA" : monthData[59].Trim(),//PoAdd3
                                PoAdd4 = (string.IsNullOrEmpty(monthData[60].Trim())) ? "NA" : monthData[60].Trim(),//PoAdd4
                                PoCode = (string.IsNullOrEmpty(monthData[61].Trim())) ? "NA" : monthData[61].Trim(),//PoCode
                                SuburbDesc = (string.IsNullOrEmpty(monthData[62].Trim())) ? "NA" : monthData[62].Trim(),//SuburbDesc
                                CelNo = (string.IsNullOrEmpty(monthData[63].Trim())) ? "NA" : monthData[63].Trim(),//CelNo
                                HomeAreaCode = (string.IsNullOrEmpty(monthData[64].Trim())) ? "NA" : monthData[64].Trim(),//HomeAreaCode
                                HomeTelNo = (string.IsNullOrEmpty(monthData[65].Trim())) ? "NA" : monthData[65].Trim(),//HomeTelNo
                                GenComm = (string.IsNullOrEmpty(monthData[66].Trim())) ? "NA" : monthData[66].Trim(),//GenComm
                                LastReceiptDate = (string.IsNullOrEmpty(monthData[67].Trim())) ? "NA" : monthData[67].Trim(),//LastReceiptDate
                                BillMonth = DateTime.Now.AddMonths(-1).Month.ToString() + DateTime.Now.AddMonths(-1).Year.ToString(),
                                UpdatedDate = DateTime.UtcNow,
                            });

                        }
                        // The bulk insert writes the list directly without tracking. An upload
                        // with no lines gives an empty list, which still reaches this point and
                        // returns true. The tracked imports further down return false in that
                        // case.
                        await _dbcontext.BulkInsertAsync(printbalances);
                        result = true;
                        return result;
                    }
                }

            }
            catch
            {

            }
            return result;
        }
        /// <summary>
        /// Same save, read, delete and split steps as UploadFileAsync, but each line needs at least
        /// 19 fields and becomes one Extrtran999 row. These rows are what GetCurrentDeposit sums,
        /// matching on AccountNumber, TransactionType, BillMonth and Yyyymm.
        /// </summary>
        public async Task<bool> UploadFileAsyncExtr999(IFormFile file)
        {
            var transactions = new List<Extrtran999>();
            var result = false;
            try
            {


                if (file != null && file.Length > 0)
                {
                    var extension = Path.GetExtension(file.FileName).ToLower();
                    if (extension == ".txt")
                    {
                        var fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                        var filePath = Path.Combine(_hosting.WebRootPath, "UploadFiles", fileName);
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        using (var filestream = new FileStream(filePath, FileMode.Create))
                        {
                            await file.CopyToAsync(filestream);
                            await filestream.DisposeAsync();
                        }
                        var readText = File.ReadAllLines(filePath);
                        File.Delete(filePath);
                        foreach (string s in readText)
                        {
                            // BillMonth below is the previous month number followed by its year,
                            // with no zero padding. For example, a March 2024 run gives "2" +
                            // "2024" = "22024", and a January 2024 run gives "122023".
                            var monthData = s.Split('|');
                            // Yyyymm is stored exactly as the file gives it. GetCurrentDeposit
                            // compares it with a six-character year-then-month string such as
                            // "202406", so a value written in any other form is never counted.
                            transactions.Add(new Extrtran999
                            {
                                UnitNumber = (string.IsNullOrEmpty(monthData[0].Trim())) ? "NA" : monthData[0].Trim(),//UnitNumber
                                AccountNumber = (string.IsNullOrEmpty(monthData[1].Trim())) ? "NA" : monthData[1].Trim(),//AccountNumber
                                Cycle = (string.IsNullOrEmpty(monthData[2].Trim())) ? "NA" : monthData[2].Trim(),//Cycle
                                Yyyymm = (string.IsNullOrEmpty(monthData[3].Trim())) ? "NA" : monthData[3].Trim(),//Yyyymm
                                TransactionDate = (string.IsNullOrEmpty(monthData[4].Trim())) ? "NA" : monthData[4].Trim(),//TransactionDate
                                TransactionType = (string.IsNullOrEmpty(monthData[5].Trim())) ? "NA" : monthData[5].Trim(),//TransactionType
                                ServiceCode = (string.IsNullOrEmpty(monthData[6].Trim())) ? "NA" : monthData[6].Trim(),//ServiceCode
                                ServiceBase = (string.IsNullOrEmpty(monthData[7].Trim())) ? "NA" : monthData[7].Trim(),//ServiceBase
                                TransactionReference = (string.IsNullOrEmpty(monthData[8].Trim())) ? "NA" : monthData[8].Trim(),//TransactionReference
                                TransactionTariffCode = (string.IsNullOrEmpty(monthData[9].Trim())) ? "NA" : monthData[9].Trim(),//TransactionTariffCode
                                TransactionAmount = (string.IsNullOrEmpty(monthData[10].Trim())) ? "NA" : monthData[10].Trim(),//TransactionAmount
                                VatAmount = (string.IsNullOrEmpty(monthData[11].Trim())) ? "NA" : monthData[11].Trim(),//VatAmount
                                StartReading = (string.IsNullOrEmpty(monthData[12].Trim())) ? "NA" : monthData[12].Trim(),//StartReading
                                EndReading = (string.IsNullOrEmpty(monthData[13].Trim())) ? "NA" : monthData[13].Trim(),//EndReading
                                Units = (string.IsNullOrEmpty(monthData[14].Trim())) ? "NA" : monthData[14].Trim(),//Units
                                GroundValuation = (string.IsNullOrEmpty(monthData[15].Trim())) ? "NA" : monthData[15].Trim(),//GroundValuation
                                ImproveValuation = (string.IsNullOrEmpty(monthData[16].Trim())) ? "NA" : monthData[16].Trim(),//ImproveValuation
                                GroundExemption = (string.IsNullOrEmpty(monthData[17].Trim())) ? "NA" : monthData[17].Trim(),//GroundExemption
                                ImproveExemption = (string.IsNullOrEmpty(monthData[18].Trim())) ? "NA" : monthData[18].Trim(),//ImproveExemption
                                BillMonth = DateTime.Now.AddMonths(-1).Month.ToString() + DateTime.Now.AddMonths(-1).Year.ToString(),
                                UpdatedDate = DateTime.UtcNow,
                            });

                        }
                        // As in UploadFileAsync, an upload with no lines still returns true
                        // because the bulk insert is not checked for a row count.
                        await _dbcontext.BulkInsertAsync(transactions);
                        result = true;
                        return result;
                    }
                }

            }
            catch
            {

            }
            return result;
        }

       

        /// <summary>
        /// Parses lines of at least 55 fields into BP752 rows and saves them through the tracked
        /// context. Unlike the other line imports, it assigns no BillMonth or UpdatedDate. It
        /// returns true only when SaveChangesAsync reports at least one written row, so an upload
        /// with no lines returns false.
        /// </summary>
        public async Task<bool> UploadBP752FileAsync(IFormFile file)
        {
            var valuations = new List<BP752>();
            var result = false;
            try
            {
                if (file != null && file.Length > 0)
                {
                    var extension = Path.GetExtension(file.FileName).ToLower();
                    if (extension == ".txt")
                    {
                        var fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                        var filePath = Path.Combine(_hosting.WebRootPath, "UploadFiles", fileName);
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        using (var filestream = new FileStream(filePath, FileMode.Create))
                        {
                            await file.CopyToAsync(filestream);
                            await filestream.DisposeAsync();
                        }
                        var readText = File.ReadAllLines(filePath);
                        File.Delete(filePath);
                        foreach (string s in readText)
                        {
                            // Same positional rule as the other imports: field n of the line feeds
                            // the nth property below, trimmed, with "NA" for blanks.
                            var monthData = s.Split('|');
                            valuations.Add(new BP752
                            {
                                Township = (string.IsNullOrEmpty(monthData[0].Trim())) ? "NA" : monthData[0].Trim(),
                                StandNo = (string.IsNullOrEmpty(monthData[1].Trim())) ? "NA" : monthData[1].Trim(),
                                SectTitleNo = (string.IsNullOrEmpty(monthData[2].Trim())) ? "NA" : monthData[2].Trim(),
                                StandDescrip = (string.IsNullOrEmpty(monthData[3].Trim())) ? "NA" : monthData[3].Trim(),
                                OwnerName = (string.IsNullOrEmpty(monthData[4].Trim())) ? "NA" : monthData[4].Trim(),
                                AccountNo = (string.IsNullOrEmpty(monthData[5].Trim())) ? "NA" : monthData[5].Trim(),
                                PropCategory = (string.IsNullOrEmpty(monthData[6].Trim())) ? "NA" : monthData[6].Trim(),
                                TariffCode = (string.IsNullOrEmpty(monthData[7].Trim())) ? "NA" : monthData[7].Trim(),
                                PhysicalAddr = (string.IsNullOrEmpty(monthData[8].Trim())) ? "NA" : monthData[8].Trim(),
                                StreetNo = (string.IsNullOrEmpty(monthData[9].Trim())) ? "NA" : monthData[9].Trim(),
                                Size = (string.IsNullOrEmpty(monthData[10].Trim())) ? "NA" : monthData[10].Trim(),
                                UpLevelSize = (string.IsNullOrEmpty(monthData[11].Trim())) ? "NA" : monthData[11].Trim(),
                                MarketValue = (string.IsNullOrEmpty(monthData[12].Trim())) ? "NA" : monthData[12].Trim(),
                                ExempSize = (string.IsNullOrEmpty(monthData[13].Trim())) ? "NA" : monthData[13].Trim(),
                                ExempValue = (string.IsNullOrEmpty(monthData[14].Trim())) ? "NA" : monthData[14].Trim(),
                                MainRollNo = (string.IsNullOrEmpty(monthData[15].Trim())) ? "NA" : monthData[15].Trim(),
                                SuppRollNo = (string.IsNullOrEmpty(monthData[16].Trim())) ? "NA" : monthData[16].Trim(),
                                OwnerType = (string.IsNullOrEmpty(monthData[17].Trim())) ? "NA" : monthData[17].Trim(),
                                ValuationDate = (string.IsNullOrEmpty(monthData[18].Trim())) ? "NA" : monthData[18].Trim(),
                                EffectDate = (string.IsNullOrEmpty(monthData[19].Trim())) ? "NA" : monthData[19].Trim(),
                                UpLevelInd = (string.IsNullOrEmpty(monthData[20].Trim())) ? "NA" : monthData[20].Trim(),
                                ZoneCode = (string.IsNullOrEmpty(monthData[21].Trim())) ? "NA" : monthData[21].Trim(),
                                ZoneDescrip = (string.IsNullOrEmpty(monthData[22].Trim())) ? "NA" : monthData[22].Trim(),
                                UsageCode = (string.IsNullOrEmpty(monthData[23].Trim())) ? "NA" : monthData[23].Trim(),
                                UsageDescrip = (string.IsNullOrEmpty(monthData[24].Trim())) ? "NA" : monthData[24].Trim(),
                                EmptyStandInd = (string.IsNullOrEmpty(monthData[25].Trim())) ? "NA" : monthData[25].Trim(),
                                ValuationType = (string.IsNullOrEmpty(monthData[26].Trim())) ? "NA" : monthData[26].Trim(),
                                ValuationLink = (string.IsNullOrEmpty(monthData[27].Trim())) ? "NA" : monthData[27].Trim(),
                                GISLink = (string.IsNullOrEmpty(monthData[28].Trim())) ? "NA" : monthData[28].Trim(),
                                SGNumber = (string.IsNullOrEmpty(monthData[29].Trim())) ? "NA" : monthData[29].Trim(),
                                Ward = (string.IsNullOrEmpty(monthData[30].Trim())) ? "NA" : monthData[30].Trim(),
                                Cycle = (string.IsNullOrEmpty(monthData[31].Trim())) ? "NA" : monthData[31].Trim(),
                                MeterBook = (string.IsNullOrEmpty(monthData[32].Trim())) ? "NA" : monthData[32].Trim(),
                                Status = (string.IsNullOrEmpty(monthData[33].Trim())) ? "NA" : monthData[33].Trim(),
                                ValCnt = (string.IsNullOrEmpty(monthData[34].Trim())) ? "NA" : monthData[34].Trim(),
                                PostalAddr1 = (string.IsNullOrEmpty(monthData[35].Trim())) ? "NA" : monthData[35].Trim(),
                                PostalAddr2 = (string.IsNullOrEmpty(monthData[36].Trim())) ? "NA" : monthData[36].Trim(),
                                PostalAddr3 = (string.IsNullOrEmpty(monthData[37].Trim())) ? "NA" : monthData[37].Trim(),
                                PostalAddr4 = (string.IsNullOrEmpty(monthData[38].Trim())) ? "NA" : monthData[38].Trim(),
                                PostalAddr5 = (string.IsNullOrEmpty(monthData[39].Trim())) ? "NA" : monthData[39].Trim(),
                                PostalCode = (string.IsNullOrEmpty(monthData[40].Trim())) ? "NA" : monthData[40].Trim(),
                                BC_CreateDate = (string.IsNullOrEmpty(monthData[41].Trim())) ? "NA" : monthData[41].Trim(),
                                BC_OrigDate = (string.IsNullOrEmpty(monthData[42].Trim())) ? "NA" : monthData[42].Trim(),
                                BC_AlternDate = (string.IsNullOrEmpty(monthData[43].Trim())) ? "NA" : monthData[43].Trim(),
                                BC_Value = (string.IsNullOrEmpty(monthData[44].Trim())) ? "NA" : monthData[44].Trim(),
                                BC_Tariff = (string.IsNullOrEmpty(monthData[45].Trim())) ? "NA" : monthData[45].Trim(),
                                DeedDate = (string.IsNullOrEmpty(monthData[46].Trim())) ? "NA" : monthData[46].Trim(),
                                DeedNo = (string.IsNullOrEmpty(monthData[47].Trim())) ? "NA" : monthData[47].Trim(),
                                RegisterDate = (string.IsNullOrEmpty(monthData[48].Trim())) ? "NA" : monthData[48].Trim(),
                                RegisterNo = (string.IsNullOrEmpty(monthData[49].Trim())) ? "NA" : monthData[49].Trim(),
                                CaptureDate = (string.IsNullOrEmpty(monthData[50].Trim())) ? "NA" : monthData[50].Trim(),
                                IDNumber = (string.IsNullOrEmpty(monthData[51].Trim())) ? "NA" : monthData[51].Trim(),
                                CompanyRegistrationNo = (string.IsNullOrEmpty(monthData[52].Trim())) ? "NA" : monthData[52].Trim(),
                                Owner = (string.IsNullOrEmpty(monthData[53].Trim())) ? "NA" : monthData[53].Trim(),
                                EmailAddress = (string.IsNullOrEmpty(monthData[54].Trim())) ? "NA" : monthData[54].Trim(),
                            });

                        }
                        // AddRange puts every parsed row under change tracking, so memory and save
                        // time grow with the number of lines. All rows are written by the single
                        // SaveChangesAsync that follows.
                        _dbcontext.BP752s.AddRange(valuations);
                        var i = await _dbcontext.SaveChangesAsync();
                        // SaveChangesAsync returns the number of entries it wrote. Zero happens
                        // only when the list was empty, and it leads to the final return false.
                        if (i > 0)
                        {
                            result = true; return result;
                        }
                    }
                }

            }
            catch
            {

            }
            return result;
        }
        /// <summary>
        /// Parses lines of at least 15 fields into MeterReadingRecord rows, stamped with the
        /// previous-month BillMonth and a UTC UpdatedDate, and saves them through the tracked
        /// context. Like UploadBP752FileAsync, an upload with no lines returns false because
        /// nothing is written.
        /// </summary>
        public async Task<bool> UploadMeterReadingPrintFiles(IFormFile file)
        {
            var readings = new List<MeterReadingRecord>();
            var result = false;
            try
            {


                if (file != null && file.Length > 0)
                {
                    var extension = Path.GetExtension(file.FileName).ToLower();
                    if (extension == ".txt")
                    {
                        var fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName);
                        var filePath = Path.Combine(_hosting.WebRootPath, "UploadFiles", fileName);
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        using (var filestream = new FileStream(filePath, FileMode.Create))
                        {
                            await file.CopyToAsync(filestream);
                            await filestream.DisposeAsync();
                        }
                        var readText = File.ReadAllLines(filePath);
                        File.Delete(filePath);
                        foreach (string s in readText)
                        {
                            var monthData = s.Split('|');
                            readings.Add(new MeterReadingRecord
                            {
                                UnitNumber = (string.IsNullOrEmpty(monthData[0].Trim())) ? "NA" : monthData[0].Trim(),
                                AccountNumber = (string.IsNullOrEmpty(monthData[1].Trim())) ? "NA" : monthData[1].Trim(),
                                MeterType = (string.IsNullOrEmpty(monthData[2].Trim())) ? "NA" : monthData[2].Trim(),
                                YYYYMM = (string.IsNullOrEmpty(monthData[3].Trim())) ? "NA" : monthData[3].Trim(),
                                MeterReference = (string.IsNullOrEmpty(monthData[4].Trim())) ? "NA" : monthData[4].Trim(),
                                MeterFactor = (string.IsNullOrEmpty(monthData[5].Trim())) ? "NA" : monthData[5].Trim(),
                                ReadingDate = (string.IsNullOrEmpty(monthData[6].Trim())) ? "NA" : monthData[6].Trim(),
                                ReadingType = (string.IsNullOrEmpty(monthData[7].Trim())) ? "NA" : monthData[7].Trim(),
                                MeterReading = (string.IsNullOrEmpty(monthData[8].Trim())) ? "NA" : monthData[8].Trim(),
                                ReadFactor = (string.IsNullOrEmpty(monthData[9].Trim())) ? "NA" : monthData[9].Trim(),
                                RemarkCode = (string.IsNullOrEmpty(monthData[10].Trim())) ? "NA" : monthData[10].Trim(),
                                TransactionDate = (string.IsNullOrEmpty(monthData[11].Trim())) ? "NA" : monthData[11].Trim(),
                                ServiceCode = (string.IsNullOrEmpty(monthData[12].Trim())) ? "NA" : monthData[12].Trim(),
                                ReadingTime = (string.IsNullOrEmpty(monthData[13].Trim())) ? "NA" : monthData[13].Trim(),
                                Status = (string.IsNullOrEmpty(monthData[14].Trim())) ? "NA" : monthData[14].Trim(),
                                BillMonth = DateTime.Now.AddMonths(-1).Month.ToString() + DateTime.Now.AddMonths(-1).Year.ToString(),
                                UpdatedDate = DateTime.UtcNow,
                            });

                        }
                        // All readings from one upload go in one SaveChangesAsync, so either every
                        // row of the file is written or, on an exception, none are.
                        _dbcontext.MeterReadingRecord.AddRange(readings);
                        var i = await _dbcontext.SaveChangesAsync();
                        if (i > 0)
                        {
                            result = true; return result;
                        }
                    }
                }

            }
            catch
            {

            }
            return result;
        }
        /// <summary>
        /// Builds one TinyLinks row for each incoming model, with a new six-character code, a
        /// relative Tiny path and a deposit summed for the previous month, and saves them all in
        /// one SaveChangesAsync. A null or empty list returns false. No BillMonth is set on these
        /// rows, and a repeated account number gets a separate row each time.
        /// </summary>
        public async Task<bool> UploadExcelFileData(List<UploadExcelModel> excelModels, string baseUrl)
        {
            var result = false;
            // Rows are built in memory first so the duplicate check below can see codes that are
            // not yet saved.
            var data = new List<TinyLinks>();
            try
            {
                if (excelModels != null && excelModels.Count > 0)
                {
                    foreach (var excelModel in excelModels)
                    {
                        // Each call checks the database for a clash. Codes generated earlier in
                        // this same batch are not saved yet, so they are checked here as well.
                        var code = GetUniqueCode();
                        while (data.Any(x => x.TinyCode == code))
                            code = GetUniqueCode();
                        // GetCurrentDeposit is awaited synchronously for each row, which blocks
                        // the thread once per account. The bill month is the previous month in
                        // the month-then-year format the imports store, e.g. "62024" in July 2024.
                        data.Add(new TinyLinks()
                        {
                            AccountNumber = excelModel.AccountNo,
                            URL = excelModel.URL,
                            TinyCode = code,
                            Tiny = "Tiny?a=" + code,
                            InsertedDate = DateTime.UtcNow,
                            CurrentDeposit = GetCurrentDeposit(excelModel.AccountNo, DateTime.Now.AddMonths(-1).Month.ToString() + DateTime.Now.AddMonths(-1).Year.ToString()).GetAwaiter().GetResult().ToString(),
                        });
                    }
                    // Nothing is saved until every row has its code and deposit. An exception on
                    // any row, including a save failure, returns false and writes nothing.
                    _dbcontext.TinyLinkss.AddRange(data);
                    var i = await _dbcontext.SaveChangesAsync();
                    if (i > 0)
                    {
                        result = true; return result;
                    }
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Sums the transaction and VAT amounts of one account's Extrtran999 rows for a bill month,
        /// leaving out transaction types "1" and "RB". billMonth must be the unpadded
        /// month-then-year form the imports store. It is turned into a year-then-month key: "62024"
        /// gives year "2024", month "06" and key "202406", while "122023" gives "202312". Returns 0
        /// when no rows match or anything throws.
        /// </summary>
        private async Task<decimal> GetCurrentDeposit(string accountNumber,string billMonth)
        {
            decimal deposit = 0;
            var month = string.Empty;
            try
            {
                // The last four characters are always taken as the year. A billMonth shorter than
                // four characters throws here and the method returns 0.
                var year = billMonth.Substring(billMonth.Length - 4);
                // A five-character value can only hold a one-digit month, so a zero is added in
                // front. Any other length is read as a two-digit month followed by the year.
                if (billMonth.Length == 5)
                {
                    month = "0" + billMonth.Substring(0, 1);
                }
                else
                {
                    month = billMonth.Substring(0, 2);
                }
                // A row must match both the stored BillMonth string and the rebuilt Yyyymm key. A
                // file whose own period differs from the upload's previous month contributes
                // nothing.
                var currentDeposit = await _dbcontext.Extrtran999s
                    .Where(x => x.AccountNumber == accountNumber
                        && x.TransactionType != "1"
                        && x.TransactionType != "RB"
                        && x.BillMonth == billMonth
                        && x.Yyyymm == year + month)
                    .Select(x => new { TransactionAmount = x.TransactionAmount, VatAmount = x.VatAmount }).ToListAsync();
                // When no rows match, the method skips the sums and returns the initial 0.
                if (currentDeposit != null && currentDeposit.Count > 0)
                {
                    // Convert.ToDecimal uses the current culture. A stored "NA" (an empty amount in
                    // the import) counts as 0; a value in another number format throws, and the
                    // whole total falls back to 0.
                    var amount = currentDeposit.Sum(x => x.TransactionAmount == "NA" ? 0 : Convert.ToDecimal(x.TransactionAmount));
                    // VAT is added on top of the transaction amounts. Example: amounts "100.00"
                    // and "NA" with VAT "15.00" and "NA" give 100.00 + 15.00 = 115.00.
                    amount += currentDeposit.Sum(x => x.VatAmount == "NA" ? 0 : Convert.ToDecimal(x.VatAmount));
                    return amount;
                }
            }
            catch
            {
                // Parse and conversion errors end here as 0. UploadExcelFileData stores that 0
                // just like a real zero balance.
                return deposit;
            }
            return deposit;
        }
        /// <summary>
        /// Returns a six-character code that no saved TinyLinks row uses yet. Each attempt runs a
        /// synchronous database query. Codes generated by the caller but not yet saved are not
        /// seen, which is why both callers check their own pending rows as well.
        /// </summary>
        public string GetUniqueCode()
        {
            // The "N" format has no hyphens, so the code is six uppercase hexadecimal characters,
            // drawn from 16^6 = 16,777,216 possible values.
            string alphanumeric = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
            var find = false;
            while (!find)
            {
                // A non-empty result means the code is taken, and a fresh GUID supplies the next
                // candidate. The loop ends only on a code with no matching row.
                List<TinyLinks> urlresult = _dbcontext.TinyLinkss.Where(x => x.TinyCode == alphanumeric).ToList();
                if (urlresult != null && urlresult.Count() > 0)
                {
                    alphanumeric = Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
                }
                else
                {
                    find = true;
                    break;
                }
            }
            return alphanumeric;
        }
        /// <summary>
        /// Creates short links for the active accounts ("A") imported into Bdp92001s for billMonth
        /// that have no TinyLinks row yet. Each link has a statement address built from the account
        /// and month, a deposit of "0" and an absolute Tiny address. Returns false when no account
        /// qualifies, when nothing is saved, or on any exception.
        /// </summary>
        public async Task<bool> CreateTinyLinksForAccount(string billMonth)
        {
            bool result = false;
            try
            {
                var data = new List<TinyLinks>();
                // The TinyLinkss subquery ignores the bill month, so an account that already has a
                // link from any earlier month, or from UploadExcelFileData, is skipped. There is
                // no Distinct, so an account imported twice for the month gets one link for each
                // row.
                var accountNumbers = await _dbcontext.Bdp92001s.Where(b => b.BillMonth == billMonth && b.ActInactiveInd == "A" && !_dbcontext.TinyLinkss.Select(t => t.AccountNumber).Contains(b.AccountNo)).Select(b => b.AccountNo).ToListAsync();
                if (accountNumbers != null && accountNumbers.Count() > 0)
                {
                    foreach (var accountNumber in accountNumbers)
                    {
                        var code = GetUniqueCode();
                        // This check covers codes already used earlier in this batch.
                        // GetUniqueCode only checks rows already in the database.
                        while (data.Any(x => x.TinyCode == code))
                            code = GetUniqueCode();
                        // URL puts the account number and billMonth into the statement request's
                        // query string. Tiny is the absolute short address ending in "?a=" and the
                        // code, where UploadExcelFileData stores only the relative "Tiny?a=" form.
                        data.Add(new TinyLinks()
                        {
                            AccountNumber = accountNumber,
                            BillMonth = billMonth,
                            URL = "https://www.statements.example/Obtador/GenerateNewStatement?accountnumber=" + accountNumber + "&billMonth=" + billMonth,
                            CurrentDeposit = "0",
                            InsertedDate = DateTime.UtcNow,
                            Tiny = "https://www.statements.example/Tiny?a=" + code,
                            TinyCode = code,
                        });
                    }
                    // All new links are written in one SaveChangesAsync, so an exception leaves
                    // none of them saved.
                    _dbcontext.TinyLinkss.AddRange(data);
                    var i = await _dbcontext.SaveChangesAsync();
                    if (i > 0)
                    {
                        result = true;
                        return result;
                    }
                }
            }
            catch
            {
            }
            return result;

        }
       
        /// <summary>
        /// Copies the request's fields into a new row and saves it. Each call adds a row, with no
        /// lookup of earlier rows for the same account, so repeated submissions pile up. Returns
        /// true only when the save wrote something; a null request, a zero count or an exception
        /// gives false.
        /// </summary>
        public async Task<bool> CreateUpdatedAccountDetails(UpdatedAccountDetailsModel request)
        {
            try
            {
                if (request != null)
                {
                    var accountDetails = new UpdatedAccountDetials()
                    {
                        AccountNumber = request.AccountNumber,
                        NameSurname = request.NameSurname,
                        StreetAddress = request.StreetAddress,
                        Suburb = request.Suburb,
                        Cellphone = request.Cellphone,
                        Email = request.Email,
                        ReceiveEmail = request.ReceiveEmail,
                        ReceiveSMS = request.ReceiveSMS
                    };
                    // AddAsync only marks the entity for insertion. The row reaches the database
                    // in the SaveChangesAsync that follows.
                    await _dbcontext.UpdatedAccountDetails.AddAsync(accountDetails);
                    var i = await _dbcontext.SaveChangesAsync();
                    if (i > 0)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// Pages are numbered from 1: page 3 with pageSize 20 skips 40 rows and returns up to 20.
        /// Exceptions are not caught here and go to the caller.
        /// </summary>
        public async Task<PaginatedResult<UpdatedAccountDetailsModel>> GetUpdatedAccountDetailsAsync(int page, int pageSize)
        {
            // AsNoTracking is used because the rows are only read and projected, never changed.
            var query = _dbcontext.UpdatedAccountDetails
            .AsNoTracking();

            // The total counts every row, not just the page, and runs as a query separate from the
            // page fetch.
            int totalRecords = await query.CountAsync();

            // There is no OrderBy, so which rows land on which page depends on the order the
            // database returns them in.
            List<UpdatedAccountDetailsModel> data = await query
            .Skip((page - 1) * pageSize)
            .Take(pageSize)
                        .Select(item => new UpdatedAccountDetailsModel
                        {
                            AccountNumber = item.AccountNumber,
                            NameSurname = item.NameSurname,
                            StreetAddress = item.StreetAddress,
                            Suburb = item.Suburb,
                            Cellphone = item.Cellphone,
                            Email = item.Email,
                            ReceiveEmail = item.ReceiveEmail,
                            ReceiveSMS = item.ReceiveSMS
                        })
            .ToListAsync();

            // Data can be shorter than pageSize on the last page and empty past the end, while
            // TotalRecords stays the full count.
            return new PaginatedResult<UpdatedAccountDetailsModel>
            {
                TotalRecords = totalRecords,
                Data = data
            };
        }
        /// <summary>
        /// Runs synchronously. It reads the whole upload as text, cuts it into statements at each
        /// "PO ALLOC", pulls account, meter, ageing, VAT, tariff and arrangement details from each
        /// statement, and bulk-inserts them as TarrifData and ArrangementsData rows. Returns true
        /// even when no statement produced a row. Returns false for a missing or empty file, no
        /// statements, or an exception, and writes the reason to the console.
        /// </summary>
        public bool TarrifDataReading(IFormFile file)
        {
            if (file == null || file.Length == 0)
            {
                // Console output is the only record of why a call returned false. The caller gets
                // only the boolean.
                Console.WriteLine("Invalid file.");
                return false;
            }
            try
            {
                // Read the text file content
                string text;
                // Unlike the line imports, this reads the upload stream directly, so no temporary
                // file is written under the web root.
                using (var streamReader = new StreamReader(file.OpenReadStream()))
                {
                    text = streamReader.ReadToEnd();
                }

                // Define the splitting keywords
                string[] splitKeywords = { "PO ALLOC" };

                // Split the text into statements based on the splitting keywords
                string[] statements = text.Split(splitKeywords, StringSplitOptions.RemoveEmptyEntries)
                                          .Where(statement => !string.IsNullOrWhiteSpace(statement))
                                          .ToArray();

                // RemoveEmptyEntries and the whitespace filter leave nothing when the text holds
                // only "PO ALLOC" and blanks. Any text before the first "PO ALLOC" counts as a
                // statement of its own.
                if (!statements.Any())
                {
                    Console.WriteLine("No valid statements found in the file.");
                    return false;
                }

                // One list per target table. Each list is inserted once after the loop, only if it
                // has entries.
                var tarrifData = new List<TarrifData>();
                var arrangementAccounts = new List<ArrangementsData>();
                // The statements bill the previous month, in the month-then-year form the other
                // imports store, e.g. "12025" for an upload in February 2025.
                var billMonth = DateTime.Now.AddMonths(-1).Month.ToString() + DateTime.Now.AddMonths(-1).Year.ToString();

                // Process each statement
                foreach (var statement in statements)
                {
                    // Extract account number
                    string accountNumber = ExtractData(statement, @"Account No:(\d+)", "Account number", optional: true);

                    // Extract prepaid meter number (staples)
                    var meterNumbers = ExtractPrepaidMeterNumbers(statement);

                    // Extract ageing balances with optional field validation
                    var match = Regex.Match(statement, @"AGEING\s+([\d.]+)\s+([\d.]+)\s+([\d.]+)\s+([\d.]+)\s+([\d.]+)");
                    // Only the first AGEING line counts, and it needs five numbers made of digits
                    // and dots. A minus sign or thousands comma breaks the match and all five
                    // values fall back to "0". Example: "AGEING 10.00 20.00 0.00 0.00 500.00"
                    // gives Current "10.00" and Deposit "500.00".
                    var ageingBalances = match.Success ? new { Current = match.Groups[1].Value, Days30 = match.Groups[2].Value, Days60 = match.Groups[3].Value, Days90 = match.Groups[4].Value, Deposit = match.Groups[5].Value } : null;

                    // Extract VAT Reg No
                    string vatNumber = ExtractData(statement, @"VAT Reg\.No:\s*(\d{10})?", "VAT number", optional: true);

                    // The account pattern needs digits straight after "Account No:" with no space.
                    // The VAT group is optional, so a missing or non-ten-digit number yields an
                    // empty string that becomes "N/A". A tariff row is kept when an account or at
                    // least one meter is found, and meters are joined with commas, e.g. "123,456".
                    if (!string.IsNullOrWhiteSpace(accountNumber) || meterNumbers.Any())
                    {
                        // Parse and structure the extracted data
                        tarrifData.Add(new TarrifData
                        {
                            AccountNumber = accountNumber ?? "Unknown", // Fallback to "Unknown" if not found
                            PrepaidMeterNumber = meterNumbers.Any() ? string.Join(",", meterNumbers) : "N/A", // Store all meter numbers as a comma-separated string
                            Tarrif = ExtractWaterTariffsAsJson(statement), // Structured water tariffs as JSON
                            VatNumber = string.IsNullOrWhiteSpace(vatNumber) ? "N/A" : vatNumber,
                            Current = ageingBalances?.Current ?? "0",
                            Days30 = ageingBalances?.Days30 ?? "0",
                            Days60 = ageingBalances?.Days60 ?? "0",
                            Days90 = ageingBalances?.Days90 ?? "0",
                            Deposit = ageingBalances?.Deposit ?? "0",
                            StatementData = statement,
                            BillMonth = billMonth,
                            CreatedDate = DateTime.UtcNow
                        });
                    }
                    // Extract sections
                    string arrangements = ExtractArrangementsSection(statement);

                    // Add to the arrangements list if an arrangements section is found
                    if (!string.IsNullOrWhiteSpace(arrangements))
                    {
                        // The PARENT/CHILD section is only looked for when an arrangements section
                        // was found, so statements without arrangements never record it.
                        var parentChild = ExtractParentChildSection(statement);

                        // This row does not depend on the tariff row above. A statement with
                        // arrangements but neither account nor meter still gets an arrangements
                        // row with account "Unknown".
                        arrangementAccounts.Add(new ArrangementsData
                        {
                            AccountNumber = accountNumber ?? "Unknown",
                            VatNumber = string.IsNullOrWhiteSpace(vatNumber) ? "N/A" : vatNumber,
                            Arrangements = arrangements,
                            ParentChild = parentChild ?? "N/A",
                            StatementData = statement,
                            BillMonth = billMonth,
                            CreatedDate = DateTime.UtcNow
                        });
                    }
                }

                // Save to the database
                if (tarrifData.Any())
                {
                    // The two bulk inserts run separately, tariffs first. If the arrangements
                    // insert throws, the tariff rows are already written and the method still
                    // returns false.
                    _dbcontext.BulkInsert(tarrifData);
                }

                if (arrangementAccounts.Any())
                {
                    _dbcontext.BulkInsert(arrangementAccounts);
                }

                // Reached even when both lists were empty, so true means the file was read and
                // split, not that rows were stored.
                return true;
            }
            catch (Exception ex)
            {
                // Only the exception message is printed. The stack and the statement being
                // processed are not kept.
                Console.WriteLine($"Error processing TXT file: {ex.Message}");
                return false;
            }
        }
        // Function to extract all prepaid meter numbers
        private List<string> ExtractPrepaidMeterNumbers(string text)
        {
            // Every occurrence in the statement is taken, in text order, and the number must be
            // digits only.
            var matches = Regex.Matches(text, @"PREPAID METER NUMBER:\s*([\d]+)");
            return matches.Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        // Function to extract structured Water tariffs from text and serialize to JSON
        private string ExtractWaterTariffsAsJson(string text)
        {
            // Define a structured output format
            var waterTariffs = new List<object>();

            // Regex to capture the read dates, readings and tariff entries
            var tariffRegex = new Regex(@"READ FROM\s+(?<startDate>\d{4}/\d{2}/\d{2})\s+TO\s+(?<endDate>\d{4}/\d{2}/\d{2}).*?READINGS:\s*(?<start>\d+)\s*-\s*(?<end>\d+)\s*=\s*(?<kiloliter>\d+(\.\d+)?)\s*KILOLIT\w*.*?(?<tariffs>(\d+\.\d+\s*@\s*\d+\.\d+\s*=\s*\d+\.\d+\s*)+)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            // Each match needs a "READ FROM yyyy/mm/dd TO yyyy/mm/dd" period, then "READINGS:
            // start - end = kilolitres" followed by a word starting "KILOLIT", then one or more
            // "units @ rate = amount" entries. Singleline and lazy gaps let a match span lines,
            // and IgnoreCase accepts any letter case.
            var matches = tariffRegex.Matches(text);
            // With no match the list stays empty and the result is the JSON text "[]".
            if (matches.Count > 0)
            {
                // Descriptions are matched independently of the main pattern and paired with the
                // main match whose "READ FROM" they end at; a main match with no description gets an
                // empty one.
                var tabDescMatches = Regex.Matches(text, @"(?<description>[^\r\n]+?)\s+READ FROM", RegexOptions.Singleline);
                // Loop through each match and structure it
                for (int i = 0; i < matches.Count; i++)
                {
                    var match = matches[i];  // Main data match
                    // A description match ends with "READ FROM", so its end equals the main
                    // match's start plus nine. A main match starting at 120 pairs with the
                    // description match ending at 129.
                    var tabDescMatch = tabDescMatches.FirstOrDefault(d => d.Index + d.Length == match.Index + "READ FROM".Length);  // Corresponding description match

                    // With no paired description, the null-conditional chain gives null and the
                    // description becomes an empty string.
                    var description = tabDescMatch?.Groups["description"].Value ?? string.Empty;  // Capture the description
                    var startDate = match.Groups["startDate"].Value;
                    var endDate = match.Groups["endDate"].Value;
                    var start = match.Groups["start"].Value;
                    var end = match.Groups["end"].Value;
                    var kiloliter = match.Groups["kiloliter"].Value;

                    // Extract individual tariff entries
                    MatchCollection tariffEntries = Regex.Matches(match.Groups["tariffs"].Value, @"(\d+\.\d+)\s*@\s*(\d+\.\d+)\s*=\s*(\d+\.\d+)");

                    // Format each tariff entry
                    var formattedTariffs = tariffEntries.Select(t =>
                        $"{t.Groups[1].Value} @ {t.Groups[2].Value} = {t.Groups[3].Value}").ToList();

                    // Structure the extracted data
                    var tariffData = new
                    {
                        Description = description,
                        ReadDates = new { Start = startDate, End = endDate },
                        Readings = new { Start = start, End = end, Kiloliter = kiloliter },
                        Tariffs = formattedTariffs  // List of formatted tariff entries
                    };

                    // Add to the result list
                    waterTariffs.Add(tariffData);
                }
            }
            // Serialize the structured data to JSON
            return JsonSerializer.Serialize(waterTariffs, new JsonSerializerOptions { WriteIndented = true });
        }
        // Function to extract specific data using regex
        private string ExtractData(string text, string pattern, string fieldName, bool optional = false)
        {
            // The pattern runs with default options, so it is case-sensitive and "." does not
            // cross line breaks. Both callers here pass optional as true and therefore get null,
            // not an exception, when the pattern is absent.
            var match = Regex.Match(text, pattern);
            if (!match.Success)
            {
                if (!optional)
                {
                    throw new Exception($"{fieldName} not found.");
                }
                return null;
            }
            // When the match succeeds but group 1 did not take part, as with the optional VAT
            // digits, the value is an empty string, not null.
            return match.Groups[1].Value.Trim();
        }
        
        // Function to extract the ARRANGEMENTS section
        private string ExtractArrangementsSection(string text)
        {
            // Takes the lines between "ARRANGEMENTS", its dashed underline and the next line that
            // starts with dashes. The lazy body stops at the first such line. A carriage return
            // before that line is removed by Trim. Returns null when the heading or either dashed
            // line is missing.
            var match = Regex.Match(text, @"ARRANGEMENTS\s+[-]+\s+((.|\n)*?)\n[-]+", RegexOptions.Singleline);
            if (!match.Success)
            {
                return null;
            }
            return match.Groups[1].Value.Trim();
        }

        // Function to extract the PARENT/CHILD section
        private string ExtractParentChildSection(string text)
        {
            // Same section rule as the arrangements extractor, but under the "PARENT/CHILD"
            // heading. The caller stores "N/A" when this returns null.
            var match = Regex.Match(text, @"PARENT/CHILD\s+[-]+\s+((.|\n)*?)\n[-]+", RegexOptions.Singleline);
            if (!match.Success)
            {
                return null;
            }
            return match.Groups[1].Value.Trim();
        }

        public Task<bool> UploadBP102(IFormFile file)
        {
            return Task.FromResult(false);
        }
    }
}
