/*
 * Resolves short links to stored URLs, saves three kinds of indigent application forms, and
 * rebuilds three meter tables from an external service. CommonService looks up a short code and
 * returns its link, or INACTIVE when the account is not marked active for that bill month, and
 * logs each successful lookup. Its form methods copy request models into new entities and report
 * the outcome as a status value; one of them also sends an SMS confirmation. WeeklyMeterRefresh
 * replaces each meter table wholesale with the last month of records, and keeps the old rows when
 * a fetch returns nothing. Exceptions are caught throughout and turned into empty, false or error
 * results rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using EFCore.BulkExtensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Interfaces;
using CynoTix.Models;
using static CynoTix.Models.CommonModel;
using static CynoTix.Models.APIModels.CommonModel;
using Newtonsoft.Json;
using System.Net.Http.Headers;

namespace CynoTix.Services
{
    /// <summary>
    /// Every method runs on one injected database context, so entities added in one call are
    /// tracked by that same context until it is saved.
    /// </summary>
    public class CommonService: ICommonService
    {
        #region Fields

        /// <summary>
        /// Used by all three form methods and the link lookup; each write is committed with its own
        /// SaveChanges call.
        /// </summary>
        private readonly ApplicationDbContext _dbContext;
        /// <summary>
        /// Called only by GetUrl, to record a customer log entry once a link has been resolved.
        /// </summary>
        private readonly IStatementService _statementService;
        /// <summary>
        /// Used only by SaveIndigentRegister for the confirmation message.
        /// </summary>
        private readonly ISms _sms;
        #endregion


        #region Ctor

        public CommonService(ApplicationDbContext dbContext, IStatementService statementService, ISms sms)
        {
            _dbContext = dbContext;
            _statementService = statementService;
            _sms = sms;
        }

        #endregion

        #region Utilites

        /// <summary>
        /// Returns the link for a short code, "INACTIVE" when the account is not active, or an
        /// empty string when the code is unknown or the lookup throws.
        /// </summary>
        public async Task<string> GetUrl(string id)
        {
            var url = string.Empty;
            try
            {
                // If several rows share the code, only the first one the query returns is used.
                var getDetails = await _dbContext.TinyLinkss.Where(x => x.TinyCode == id).FirstOrDefaultAsync();
                // A row with a non-positive Id is treated the same as no row, so the result stays
                // empty.
                if (getDetails != null && getDetails.Id > 0)
                {
                    //check whether account is Active
                    var statementInfo = await _dbContext.Bdp92001s.Where(x => x.BillMonth == getDetails.BillMonth
                    && x.ActInactiveInd != "A" && x.AccountNo == getDetails.AccountNumber).FirstOrDefaultAsync();
                    // The account and bill month come from the link row itself, so the active
                    // check applies to the statement the link was issued for.
                    if (statementInfo != null && statementInfo.Id > 0)
                    {
                        url = "INACTIVE";
                        return url;
                    }
                    // The URL is assigned before logging, so if InsertUpdateCustomerLogs throws,
                    // the catch below still returns the link rather than an empty string.
                    url = getDetails.URL;
                    await _statementService.InsertUpdateCustomerLogs(getDetails.AccountNumber,0, getDetails.BillMonth);
                }
            }
            catch(Exception)
            {
                // Any exception before the URL is set yields the empty string, and callers cannot
                // tell it apart from an unknown code.
                return url;
            }
            return url;
        }

        /// <summary>
        /// Returns 1 when the request row is saved, 2 when the model is null, and 0 when nothing is
        /// written or an exception is thrown.
        /// </summary>
        public int SaveIndigentRegister(IndigentRegister_Request model)
        {
            try
            {
                // This placeholder is always replaced before use whenever the model is present.
                IndigentRegisterRequest request = new IndigentRegisterRequest();
                if (model != null)
                {
                    // New requests start with Status 0 and a UTC creation time; the remaining
                    // fields are copied unchanged from the model.
                    request = new IndigentRegisterRequest
                    {
                        AccountNumber = model.AccountNumber,
                        Address = model.Address,
                        createdOn = DateTime.UtcNow,
                        Email = model.Email,
                        FirstName = model.FirstName,
                        IDNumber = model.IDNumber,
                        MiddleName = model.MiddleName,
                        Phone = model.Phone,
                        Status = 0,
                        SurName = model.SurName,
                        Title = model.Title
                    };
                    _dbContext.IndigentRegisterRequests.Add(request);
                    // If SaveChanges reports no rows written, control falls through to return 0
                    // and no SMS is sent.
                    if(_dbContext.SaveChanges() > 0)
                    {
                        // RowId is read back only after the save, once the database has assigned
                        // it, so the caller's model carries the new key.
                        model.RowId = request.RowId;
                        // Replaces the leading digit of the phone with the country prefix 27, for
                        // example "0821234567" becomes "27821234567"; an empty phone stays empty,
                        // so no SMS goes out but the saved row is still reported.
                        var phone = string.IsNullOrEmpty(model.Phone) ? model.Phone : "27" + model.Phone.Substring(1);
                        // A null SurName concatenates as empty, which gives "Dear , ...".
                        var title = "Dear " + model.SurName;
                        var thankYou = title + ", Greenfield Local Municipality Indigent application request has been submitted. Thank you";
                        // The return value of SendSms is discarded, so a failed message does not
                        // change the reported result of 1.
                        _ = _sms.SendSms(thankYou, phone, request.RowId);
                        return 1;
                    }
                }
                else
                {
                    return 2;
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Saves a full indigent application and sets code 200 when at least one row is written, or
        /// 201 when any exception occurs.
        /// </summary>
        public async Task<Apiresonse> AddIndigentRegistration(RegisterViewModel model)
        {
            Apiresonse response = new Apiresonse();
            try
            {
                // The timestamps use local server time, while the business form below uses UTC.
                IndigentRegistration registration = new IndigentRegistration()
                {
                    FirstName = model.FirstName,
                    LastName = model.LastName,
                    AnswerDate = model.AnswerDate,
                    IdentityNumber = model.IdentityNumber,
                    AccountNo = model.AccountNo,
                    Comments = model.Comments,
                    AccountHolderId = model.AccountHolderId,
                    LatestMunicipalAccount = model.LatestMunicipalAccount,
                    ProofOfIncome = model.ProofOfIncome,
                    Affidavit = model.Affidavit,
                    StatementOfIncome = model.StatementOfIncome,
                    Title = model.Title,
                    FirstNameA = model.FirstNameA,
                    MiddleNameA = model.MiddleNameA,
                    SurNameA = model.SurNameA,
                    DOB = model.DOB,
                    Gender = model.Gender,
                    MaritalStatus = model.MaritalStatus,
                    ResidentialAddress = model.ResidentialAddress,
                    PostalAddress = model.PostalAddress,
                    Cellphone = model.Cellphone,
                    EmailAddress = model.EmailAddress,
                    NumberOfPeople = model.NumberOfPeople,
                    AccountNoB = model.AccountNoB,
                    TownName = model.TownName,
                    WardNo = model.WardNo,
                    NoOfRooms = model.NoOfRooms,
                    StandNo = model.StandNo,
                    NoOfStructures = model.NoOfStructures,
                    OwnerTenant = model.OwnerTenant,
                    RentPart = model.RentPart,
                    TypeOfDwelling = model.TypeOfDwelling,
                    Electricity = model.Electricity,
                    MonthlyElectricalSpend = model.MonthlyElectricalSpend,
                    ElectricityUse = model.ElectricityUse,
                    Water = model.Water,
                    TypeWaterAccess = model.TypeWaterAccess,
                    Sanitation = model.Sanitation,
                    SanitationType = model.SanitationType,
                    IDNo1 = model.IDNo1,
                    Person1Name = model.Person1Name,
                    Person1Employed = model.Person1Employed,
                    Person2Name = model.Person2Name,
                    Person2Employed = model.Person2Employed,
                    Person2Income = model.Person2Income,
                    CreatedDate = DateTime.Now,
                    UpdatedDate = DateTime.Now,
                    AccountHolderIdDocument = model.AccountHolderIdDocumentPath,
                    MuncipalAccountDocument = model.MuncipalAccountDocumentPath,
                    ProofOfIncomeDocument = model.ProofOfIncomeDocumentPath,
                    AffidavitDocument = model.AffidavitDocumentPath,
                    StatementOfIncomeDocument = model.StatementOfIncomeDocumentPath,
                    AttachedFile = model.AttachedFilePath,
                    Declaration = model.Declaration,
                    Signature = model.Signature    
                };

                _dbContext.IndigentRegistrations.Add(registration);
                int saveStatus = await _dbContext.SaveChangesAsync();
                // When the save reports zero rows, code keeps whatever value Apiresonse was
                // constructed with.
                if (saveStatus > 0)
                {
                    response.code = 200;
                }
                return response;
            }
            catch (Exception)
            {
                // A null model throws while building the entity and also ends here with 201.
                response.code = 201;
                return response;
            }
        }

        /// <summary>
        /// Same pattern and result codes as AddIndigentRegistration, but for the business form,
        /// with UTC timestamps.
        /// </summary>
        public async Task<Apiresonse> AddIndigentBussinessRegistration(BussinessRegisterViewModel model)
        {
            Apiresonse response = new Apiresonse();
            try
            {
                IndigentBussinessRegistration registration = new IndigentBussinessRegistration()
                {
                    PropertyNumber =model.PropertyNumber,
                    AccountNumber =model.AccountNumber,
                    Deposit =model.Deposit,
                    Date =model.Date,    
                    WaterConsumption = model.WaterConsumption,
                    ElectricityBusiness =model.ElectricityBusiness,
                    Power=model.Power,
                    Payment=model.Payment,
                    FinancialInstitution=model.FinancialInstitution,
                    AccountNumberFinancial=model.AccountNumberFinancial,
                    FullNameFirm=model.FullNameFirm,
                    TradingAs=model.TradingAs,
                    RegistrationNumber=model.RegistrationNumber,
                    Landlord=model.Landlord,
                    VatNumber=model.VatNumber,
                    Partners=model.Partners,
                    LegalPersons=model.LegalPersons,
                    RegisteredOffice=model.RegisteredOffice,
                    BusinessAddress=model.BusinessAddress,
                    ServiceAddress=model.ServiceAddress,
                    PostalAddress=model.PostalAddress,
                    Email =model.Email,
                    IdDocumentPath=model.IdDocumentPath,
                    CompanyDocumentsPath=model.CompanyDocumentsPath,
                    LeaseContractPath=model.LeaseContractPath,
                    SignatureApplicant =model.SignatureApplicant,
                    DateApplicant=model.DateApplicant,
                    SignatureOfficial=model.SignatureOfficial,
                    DateOfficial=model.DateOfficial,
                    CreatedDate=DateTime.UtcNow,
                    UpdatedDate=DateTime.UtcNow,
                    Auditor=model.Auditor,
                    PhoneNumber=model.PhoneNumber,
                    Directors=model.Directors,     
                };

                // Only the new row is added; no check is made for an existing registration with
                // the same account or property number.
                _dbContext.IndigentBussinessRegistrations.Add(registration);
                int saveStatus = await _dbContext.SaveChangesAsync();
                if (saveStatus > 0)
                {
                    response.code = 200;
                }
                return response;
            }
            catch (Exception)
            {
                response.code = 201;
                return response;
            }
        }

        #endregion

    }


    /// <summary>
    /// Each of the three methods follows the same steps with a different fetch call, sort field and
    /// target table, and returns true only when the replacement save writes rows.
    /// </summary>
    public static class WeeklyMeterRefresh
    {
        /// <summary>
        /// Replaces the whole meter table with meters listed for the last month.
        /// </summary>
        public static async Task<bool> UpdateAlraLixMeterWeekly(ApplicationDbContext db, IAlralixServices service)
        {
            var status = false;
            try
            {
                // The window runs from one month before today to today, both in UTC as yyyy-MM-dd;
                // AddMonths clamps the day, so a run on day 31 starts from the last day of a
                // shorter previous month.
                var filters = new MeterFilters()
                {
                    DateFrom = DateTime.UtcNow.AddMonths(-1).ToString("yyyy-MM-dd"),
                    DateTo = DateTime.UtcNow.ToString("yyyy-MM-dd")
                };

                // OrderBy and Direction are passed through to the service as given; this call
                // sorts by MeterType, descending.
                var model = new MeterRequest
                {
                    Page = null,
                    PageSize = null,
                    Direction = "descending",
                    OrderBy = "MeterType",
                    Filters = filters
                };
                var resp = await service.ListMetersAsync(model);
                //with results
                if (resp != null && resp.Entities.Any())
                {
                    //clear old records
                    db.AlraLixDatas.RemoveRange(db.AlraLixDatas);
                    // Removal and insert are committed in one SaveChangesAsync call, so a failing
                    // save leaves the previous rows in the table.
                    db.AlraLixDatas.AddRange(resp.Entities);
                    int result = await db.SaveChangesAsync();
                    // A null Entities list throws inside the try and ends in false, the same as an
                    // empty fetch.
                    if (result > 0)
                    {
                        status = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return status;
        }

        /// <summary>
        /// Same refresh as the meter list, but it sorts by IssueType and rebuilds the issue table.
        /// </summary>
        public static async Task<bool> UpdateMeterIssueWeekly(ApplicationDbContext db, IAlralixServices service)
        {
            var status = false;
            try
            {
                var filters = new MeterFilters()
                {
                    DateFrom = DateTime.UtcNow.AddMonths(-1).ToString("yyyy-MM-dd"),
                    DateTo = DateTime.UtcNow.ToString("yyyy-MM-dd")
                };

                var model = new MeterRequest
                {
                    Page = null,
                    PageSize = null,
                    Direction = "descending",
                    OrderBy = "IssueType",
                    Filters = filters
                };
                var resp = await service.ListMeterIssuesAsync(model);
                //with results
                if (resp != null && resp.Entities.Any())
                {
                    //clear old records
                    db.MeterIssueDatas.RemoveRange(db.MeterIssueDatas);
                    // As above, the table is rebuilt only when the fetch returns at least one
                    // issue.
                    db.MeterIssueDatas.AddRange(resp.Entities);
                    int result = await db.SaveChangesAsync();
                    if (result > 0)
                    {
                        status = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return status;
        }

        /// <summary>
        /// Same refresh again, sorting by Flag and rebuilding the reading table.
        /// </summary>
        public static async Task<bool> UpdateMeterReadingWeekly(ApplicationDbContext db, IAlralixServices service)
        {
            var status = false;
            try
            {
                var filters = new MeterFilters()
                {
                    DateFrom = DateTime.UtcNow.AddMonths(-1).ToString("yyyy-MM-dd"),
                    DateTo = DateTime.UtcNow.ToString("yyyy-MM-dd")
                };

                var model = new MeterRequest
                {
                    Page = null,
                    PageSize = null,
                    Direction = "descending",
                    OrderBy = "Flag",
                    Filters = filters
                };
                var resp = await service.MeterReadingAsync(model);
                //with results
                if (resp != null && resp.Entities.Any())
                {
                    //clear old records
                    db.MetermoReadingDatas.RemoveRange(db.MetermoReadingDatas);
                    // The readings are inserted exactly as the service returned them, with no
                    // merge against the existing rows.
                    db.MetermoReadingDatas.AddRange(resp.Entities);
                    int result = await db.SaveChangesAsync();
                    if (result > 0)
                    {
                        status = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return status;
        }
    }
}
