/*
 * Entity Framework Core data access for customer self-service: customers and OTP sign-up and
 * login, linked water accounts and their approval, tariff and meter reading records, meter forms,
 * issues and chat history. Every public method catches all exceptions and returns a fallback
 * instead of throwing: an empty list, an empty model, null, 0, false, or an ApiResponse preset to
 * code 500. ApiResponse codes follow one scheme: 200 on success, 201 for a refused request, 400
 * for an unknown OTP type. Registration runs SaveOtp and then RegisterUser, which sets IsVerified,
 * and the login paths require that flag.
 */
using Microsoft.EntityFrameworkCore;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Interfaces;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO;
using static CynoTix.Models.CommonModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace CynoTix.Services
{
    public class SelfService : ISelfSerivce
    {
        /// <summary>
        /// Updating methods load tracked entities so that SaveChangesAsync persists their edits;
        /// reads use AsNoTracking.
        /// </summary>
        private readonly ApplicationDbContext _dbContext;
        public SelfService(ApplicationDbContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>
        /// One entry of the JSON that UploadFileService.ExtractWaterTariffsAsJson stores in TarrifData.Tarrif.
        /// </summary>
        private class StoredTariff
        {
            public string Description { get; set; }
            /// <summary>
            /// ReadDates carries Start and End, which ExtractTarrifData copies into Period.
            /// Property names must match the stored JSON exactly, because JsonSerializer is called
            /// without options and is case-sensitive by default.
            /// </summary>
            public Readings ReadDates { get; set; }
            public Readings Readings { get; set; }
            public List<string> Tariffs { get; set; }
        }

        /// <summary>
        /// Flattens every stored tariff JSON row of the account into TariffData items. Rows come
        /// newest CreatedDate first and items keep their stored order, and each item is stamped
        /// with its row's BillMonth so callers can filter by month. A failing query or malformed
        /// JSON stops the loop and returns the items gathered so far.
        /// </summary>
        public async Task<List<TariffData>> ExtractTarrifData(string accountNumber)
        {
            List<TariffData> tariffs = new List<TariffData>();
            try
            {
                var rows = await _dbContext.TarrifData.AsNoTracking().Where(x => x.AccountNumber == accountNumber).OrderByDescending(x => x.CreatedDate).ToListAsync();
                foreach (var row in rows)
                {
                    // A blank Tarrif column is read as an empty array. JSON that is literally null
                    // deserializes to null, which makes the inner foreach throw and leaves the
                    // partial result.
                    var stored = JsonSerializer.Deserialize<List<StoredTariff>>(string.IsNullOrWhiteSpace(row.Tarrif) ? "[]" : row.Tarrif);
                    foreach (var item in stored)
                    {
                        // A missing ReadDates gives a null Period, and a missing tariff list
                        // becomes an empty list, so consumers can iterate Tariffs without a null
                        // check.
                        tariffs.Add(new TariffData
                        {
                            Description = item.Description,
                            Period = item.ReadDates == null ? null : new Period { StartDate = item.ReadDates.Start, EndDate = item.ReadDates.End },
                            Readings = item.Readings,
                            Tariffs = item.Tariffs ?? new List<string>(),
                            BillMonth = row.BillMonth
                        });
                    }
                }
            }
            catch
            {
                return tariffs;
            }
            return tariffs;
        }

        /// <summary>
        /// Returns the account's readings newest month first, then latest reading date within a
        /// month. The numeric Id is returned as a string and MeterType is exposed as Name. Returns
        /// an empty list on failure.
        /// </summary>
        public async Task<List<ReadinListModel>> GetMeterData(string accountNumber)
        {
            List<ReadinListModel> readings = new List<ReadinListModel>();
            try
            {
                readings = await _dbContext.MeterReadingRecord.AsNoTracking().Where(x => x.AccountNumber == accountNumber)
                    .OrderByDescending(x => x.YYYYMM).ThenByDescending(x => x.ReadingDate)
                    .Select(x => new ReadinListModel
                    {
                        id = x.Id.ToString(),
                        AccountNo = x.AccountNumber,
                        MeterReference = x.MeterReference,
                        TransactionsDate = x.TransactionDate,
                        ReadingDate = x.ReadingDate,
                        MeterReading = x.MeterReading,
                        Month = x.YYYYMM,
                        Name = x.MeterType,
                        MeterStatus = x.Status
                    }).ToListAsync();
            }
            catch
            {
                return readings;
            }
            return readings;
        }

        /// <summary>
        /// Returns the user's issues newest first; a null ResolveComment is returned as an empty
        /// string.
        /// </summary>
        public async Task<List<IssuesDTO>> GetIssuesDetails(int userId)
        {
            List<IssuesDTO> issues = new List<IssuesDTO>();
            try
            {
                issues = await _dbContext.Issues.AsNoTracking().Where(x => x.UserId == userId).OrderByDescending(x => x.Date)
                    .Select(x => new IssuesDTO
                    {
                        Id = x.Id,
                        IssuesType = x.IssuesType,
                        Description = x.Description,
                        Details = x.Details,
                        ImagePath = x.ImagePath,
                        Status = x.Status,
                        Date = x.Date,
                        ResolveComment = x.ResolveComment ?? string.Empty,
                        UserId = x.UserId
                    }).ToListAsync();
            }
            catch
            {
                return issues;
            }
            return issues;
        }

        /// <summary>
        /// Returns the user's meter forms newest first, carrying only account, meter, type and
        /// readings; the stored image path and status are not projected.
        /// </summary>
        public async Task<List<MeterFormsDTO>> GetFormsDetails(int userId)
        {
            List<MeterFormsDTO> forms = new List<MeterFormsDTO>();
            try
            {
                forms = await _dbContext.MeterForms.AsNoTracking().Where(x => x.UserId == userId).OrderByDescending(x => x.CreatedAt)
                    .Select(x => new MeterFormsDTO
                    {
                        AccountNumber = x.AccountNumber,
                        Meter = x.MeterNumber,
                        MeterType = x.MeterType,
                        Readings = x.Readings
                    }).ToListAsync();
            }
            catch
            {
                return forms;
            }
            return forms;
        }

        /// <summary>
        /// Stores a new issue as Pending with a UTC timestamp, after writing its image through
        /// SaveFileAsync. The code becomes 200 only when SaveChangesAsync reports a written row;
        /// otherwise the preset 500 stays.
        /// </summary>
        public async Task<ApiResponse> SaveIssueData(IssueModel model)
        {
            ApiResponse response = new ApiResponse();
            response.Code = 500;
            response.Message = "Something went wrong, please try again.";
            try
            {
                Issues issue = new Issues
                {
                    UserId = model.UserId,
                    IssuesType = model.Type,
                    Description = model.Issue,
                    Details = model.details,
                    ImagePath = await SaveFileAsync(model.fileImage),
                    Status = IssueStatus.Pending,
                    Date = DateTime.UtcNow
                };
                _dbContext.Issues.Add(issue);
                var result = await _dbContext.SaveChangesAsync();
                if (result > 0)
                {
                    response.Code = 200;
                    response.Message = "Issue reported successfully.";
                }
            }
            catch
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// Writes an uploaded issue image under wwwroot/IssueImages, a relative path resolved
        /// against the process working directory, and returns its web path, e.g.
        /// /IssueImages/photo.jpg. A null or zero-length file writes nothing and returns an empty
        /// string.
        /// </summary>
        private async Task<string> SaveFileAsync(IFormFile file)
        {
            if (file == null || file.Length == 0)
                return string.Empty;

            var folderPath = Path.Combine("wwwroot", "IssueImages");
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // The saved name is the upload's own file name without any directory part.
            string fileName = Path.GetFileName(file.FileName);
            using (var stream = new FileStream(Path.Combine(folderPath, fileName), FileMode.Create))
            {
                await file.CopyToAsync(stream);
            }
            return "/IssueImages/" + fileName;
        }

        /// <summary>
        /// Builds account info from the newest BDP row for the account plus the contact of a user
        /// whose link to that account is approved. Returns null when no BDP row exists or anything
        /// fails. Without an approved link, userId is 0 and Contact and Email are null.
        /// </summary>
        public async Task<customerAccountInfoModel> GetBdpAccountDetails(string accountNumber)
        {
            try
            {
                var bdp = await _dbContext.Bdp92001s.AsNoTracking().Where(x => x.AccountNo == accountNumber).OrderByDescending(x => x.UpdatedDate).FirstOrDefaultAsync();
                if (bdp == null)
                {
                    return null;
                }
                // FirstOrDefault has no ordering, so when several users have this account
                // approved, which one supplies the contact is not fixed.
                var contact = await _dbContext.AccountDetails.AsNoTracking().Where(x => x.AccountNumber == accountNumber && x.IsApproved == AccountStatus.Approved)
                    .Select(x => x.User).FirstOrDefaultAsync();
                return new customerAccountInfoModel
                {
                    RowId = bdp.Id,
                    Accountno = bdp.AccountNo,
                    Name = bdp.Name,
                    IdNumber = bdp.Idnumber,
                    UnitNumber = bdp.UnitNo,
                    AddressLine1 = bdp.PoAdd1,
                    AddressLine2 = bdp.PoAdd2,
                    Suburb = bdp.PoAdd3,
                    City = bdp.PoAdd4,
                    PostalCode = bdp.PoCode,
                    PhoneNumber = bdp.CelNo,
                    userId = contact != null ? contact.Id : 0,
                    Contact = contact?.PhoneNumber,
                    Email = contact?.Email,
                    updatedat = bdp.UpdatedDate
                };
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an empty RegisterModel, never null, when the user is missing; a failure partway
        /// returns the fields filled so far. Title is exposed in its string form, and
        /// AccountNumbers holds approved accounts only.
        /// </summary>
        public async Task<RegisterModel> GetNewCustomerDetails(int userId)
        {
            RegisterModel model = new RegisterModel();
            try
            {
                var user = await _dbContext.CustomerDetail.AsNoTracking().Where(x => x.Id == userId).FirstOrDefaultAsync();
                if (user == null)
                {
                    return model;
                }
                model.RowId = user.Id;
                model.Title = user.Title.ToString();
                model.FirstName = user.FirstName;
                model.LastName = user.LastName;
                model.Email = user.Email;
                model.DOB = user.DOB;
                model.Phone = user.PhoneNumber;
                model.IDNumber = user.IDNumber;
                model.ProfilePic = user.ProfilePic;
                model.AccountNumbers = await GetAccounts(userId);
            }
            catch
            {
                return model;
            }
            return model;
        }

        /// <summary>
        /// Updates the tracked customer row and leaves the phone number and profile picture
        /// untouched. A missing user gives 201. Code 200 is set once SaveChangesAsync completes,
        /// even if no column changed.
        /// </summary>
        public async Task<ApiResponse> UpdateCustomerProfile(RegisterModel model, int userId)
        {
            ApiResponse response = new ApiResponse();
            response.Code = 500;
            response.Message = "Something went wrong, please try again.";
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.Id == userId).FirstOrDefaultAsync();
                if (user == null)
                {
                    response.Code = 201;
                    response.Message = "User not found.";
                    return response;
                }
                // Title keeps its old value unless the text parses as an integer: "2" stores 2,
                // while "Mrs" leaves the value unchanged.
                user.Title = int.TryParse(model.Title, out int title) ? title : user.Title;
                user.FirstName = model.FirstName;
                user.LastName = model.LastName;
                user.Email = model.Email;
                user.DOB = model.DOB;
                user.IDNumber = model.IDNumber;
                user.UpdatedAt = DateTime.UtcNow;
                await _dbContext.SaveChangesAsync();
                response.Code = 200;
                response.Message = "Profile updated successfully.";
            }
            catch
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// Same update from UserDetails, whose Title is already numeric and is assigned directly.
        /// This overload does not change IDNumber.
        /// </summary>
        public async Task<ApiResponse> UpdateCustomerProfile(UserDetails model, int userId)
        {
            ApiResponse response = new ApiResponse();
            response.Code = 500;
            response.Message = "Something went wrong, please try again.";
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.Id == userId).FirstOrDefaultAsync();
                if (user == null)
                {
                    response.Code = 201;
                    response.Message = "User not found.";
                    return response;
                }
                user.Title = model.Title;
                user.FirstName = model.FirstName;
                user.LastName = model.LastName;
                user.Email = model.Email;
                user.DOB = model.DOB;
                user.UpdatedAt = DateTime.UtcNow;
                await _dbContext.SaveChangesAsync();
                response.Code = 200;
                response.Message = "Profile updated successfully.";
            }
            catch
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// Stores a fresh OTP for a phone number. For registration, a verified number is refused;
        /// otherwise an existing unverified customer is reused or a new one is created with a new
        /// ChatId, and the email is set only when one is given. Login needs a verified customer,
        /// and any other type returns 400. The OTP overwrites the previous one, and a single
        /// SaveChangesAsync writes both the new customer and the OTP.
        /// </summary>
        public async Task<ApiResponse> SaveOtp(string phoneNumber, string email, string otp, int reqType)
        {
            ApiResponse response = new ApiResponse();
            response.Code = 500;
            response.Message = "Something went wrong, please try again.";
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber == phoneNumber).OrderByDescending(x => x.CreatedAt).FirstOrDefaultAsync();
                if (reqType == (int)OTPType.Registration)
                {
                    if (user != null && user.IsVerified)
                    {
                        response.Code = 201;
                        response.Message = "This number is already registered. Please log in.";
                        return response;
                    }
                    if (user == null)
                    {
                        user = new CustomerDetails
                        {
                            PhoneNumber = phoneNumber,
                            ChatId = Guid.NewGuid().ToString(),
                            UserRole = UserRole.Customer,
                            IsVerified = false,
                            CreatedAt = DateTime.UtcNow
                        };
                        _dbContext.CustomerDetail.Add(user);
                    }
                    if (!string.IsNullOrWhiteSpace(email))
                    {
                        user.Email = email;
                    }
                }
                else if (reqType == (int)OTPType.Login)
                {
                    if (user == null || !user.IsVerified)
                    {
                        response.Code = 201;
                        response.Message = "Your number is not registered with us. Please register first.";
                        return response;
                    }
                }
                else
                {
                    response.Code = 400;
                    response.Message = "Invalid OTP request type.";
                    return response;
                }
                user.OTP = otp;
                user.UpdatedAt = DateTime.UtcNow;
                await _dbContext.SaveChangesAsync();
                response.Code = 200;
                response.Message = "OTP sent successfully.";
            }
            catch
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// Completes registration for a number that already went through SaveOtp. A missing row, an
        /// already verified row or a wrong OTP each return 201 with their own message. On success
        /// the profile fields are filled and IsVerified is set, after which SaveOtp treats the
        /// number as login-only.
        /// </summary>
        public async Task<ApiResponse> RegisterUser(UserRegistrationModel model)
        {
            ApiResponse response = new ApiResponse();
            response.Code = 500;
            response.Message = "Something went wrong, please try again.";
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber == model.phoneNumber).OrderByDescending(x => x.CreatedAt).FirstOrDefaultAsync();
                if (user == null)
                {
                    response.Code = 201;
                    response.Message = "Please request an OTP first.";
                    return response;
                }
                if (user.IsVerified)
                {
                    response.Code = 201;
                    response.Message = "This number is already registered. Please log in.";
                    return response;
                }
                if (user.OTP != model.otp)
                {
                    response.Code = 201;
                    response.Message = "Invalid OTP.";
                    return response;
                }
                user.FirstName = model.firstName;
                user.LastName = model.lastName;
                user.Email = model.email;
                user.IDNumber = model.idNumber;
                // DOB is stored as text in yyyy-MM-dd form; for example, 7 April 1990 becomes
                // "1990-04-07", and a null DOB stores an empty string.
                user.DOB = model.DOB != null ? model.DOB.Value.ToString("yyyy-MM-dd") : "";
                user.IsTermsCondApproved = model.IsTermAndCondChecked;
                user.IsVerified = true;
                user.UpdatedAt = DateTime.UtcNow;
                await _dbContext.SaveChangesAsync();
                response.Code = 200;
                response.Message = "Profile created successfully.";
            }
            catch
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// Synchronous check that one verified customer matches email, phone and OTP together; any
        /// exception reads as false.
        /// </summary>
        public bool ValidateUser(string email, string phoneNumber, string otp)
        {
            try
            {
                return _dbContext.CustomerDetail.Any(x => x.Email == email && x.PhoneNumber == phoneNumber && x.OTP == otp && x.IsVerified);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the chat messages where the customer owning the ChatId is sender or receiver,
        /// oldest first. A null sender picture becomes empty, and firstchar is the first letter of
        /// the sender's first name or empty. An unknown ChatId or a failure gives an empty list.
        /// </summary>
        public async Task<List<ChatMessagesDto>> FetchChatHistory(string chatId)
        {
            List<ChatMessagesDto> messages = new List<ChatMessagesDto>();
            try
            {
                var user = await _dbContext.CustomerDetail.AsNoTracking().Where(x => x.ChatId == chatId).FirstOrDefaultAsync();
                if (user == null)
                {
                    return messages;
                }
                messages = await _dbContext.UserChatHistorys.AsNoTracking().Where(x => x.SenderUser == user.Id || x.ReceiverUser == user.Id).OrderBy(x => x.CreatedAt)
                    .Select(x => new ChatMessagesDto
                    {
                        ProfileImage = x.SUser.ProfilePic ?? "",
                        SenderUser = x.SenderUser,
                        firstchar = x.SUser.FirstName != null && x.SUser.FirstName.Length > 0 ? x.SUser.FirstName.Substring(0, 1) : "",
                        Message = x.Message,
                        ReceiverUser = x.ReceiverUser,
                        Timestamp = x.CreatedAt
                    }).ToListAsync();
            }
            catch
            {
                return messages;
            }
            return messages;
        }

        /// <summary>
        /// Finds a verified customer by phone and current OTP and returns UserDetails with nulls
        /// replaced by empty strings. AccountNo is one of the user's approved accounts, or empty
        /// when there is none. No match or a failure returns a new UserDetails with no fields set
        /// here.
        /// </summary>
        public async Task<UserDetails> CheckTheUser(string otp, string mobile)
        {
            UserDetails userDetails = new UserDetails();
            try
            {
                var user = await _dbContext.CustomerDetail.AsNoTracking().Where(x => x.PhoneNumber == mobile && x.OTP == otp && x.IsVerified).FirstOrDefaultAsync();
                if (user == null)
                {
                    return userDetails;
                }
                var accountNo = await _dbContext.AccountDetails.AsNoTracking().Where(x => x.UserId == user.Id && x.IsApproved == AccountStatus.Approved)
                    .Select(x => x.AccountNumber).FirstOrDefaultAsync();
                userDetails = new UserDetails
                {
                    Id = user.Id,
                    Title = user.Title,
                    FirstName = user.FirstName ?? "",
                    LastName = user.LastName ?? "",
                    DOB = user.DOB ?? "",
                    AccountNo = accountNo ?? "",
                    PhoneNumber = user.PhoneNumber,
                    Email = user.Email ?? "",
                    OTP = user.OTP,
                    ChatId = user.ChatId ?? ""
                };
            }
            catch
            {
                return userDetails;
            }
            return userDetails;
        }

        /// <summary>
        /// Links an account number to a user as Pending and active. The duplicate check covers any
        /// existing link of the same user and number, whatever its approval status, and answers
        /// 201. The new link stays out of GetAccounts until it is approved.
        /// </summary>
        public async Task<ApiResponse> AddNewAccount(NewAccountModel model)
        {
            ApiResponse response = new ApiResponse();
            response.Code = 500;
            response.Message = "Something went wrong, please try again.";
            try
            {
                var exists = await _dbContext.AccountDetails.AnyAsync(x => x.UserId == model.UserId && x.AccountNumber == model.AccountNo);
                if (exists)
                {
                    response.Code = 201;
                    response.Message = "This account number is already added.";
                    return response;
                }
                _dbContext.AccountDetails.Add(new AccountDetails
                {
                    AccountNumber = model.AccountNo,
                    AccountHolderName = model.AccountHolderName,
                    IsActive = true,
                    UserId = model.UserId,
                    IsApproved = AccountStatus.Pending
                });
                var result = await _dbContext.SaveChangesAsync();
                if (result > 0)
                {
                    response.Code = 200;
                    response.Message = "Account added successfully. It is waiting for approval.";
                }
            }
            catch
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// Returns the id of the newest customer with the phone number. Otherwise it creates an
        /// unverified customer with a new ChatId and returns the id the database assigns during
        /// SaveChangesAsync. Returns 0 on failure.
        /// </summary>
        public async Task<int> AddNewUser(CreateIssueViewModel model)
        {
            try
            {
                var user = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber == model.Phonenumber).OrderByDescending(x => x.CreatedAt).FirstOrDefaultAsync();
                if (user != null)
                {
                    return user.Id;
                }
                user = new CustomerDetails
                {
                    FirstName = model.FirstName,
                    LastName = model.LastName,
                    Email = model.Email,
                    PhoneNumber = model.Phonenumber,
                    ChatId = Guid.NewGuid().ToString(),
                    UserRole = UserRole.Customer,
                    IsVerified = false,
                    CreatedAt = DateTime.UtcNow
                };
                _dbContext.CustomerDetail.Add(user);
                await _dbContext.SaveChangesAsync();
                return user.Id;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the user's approved account numbers. Failure returns an empty list, so callers
        /// cannot tell a database error from a user with no approved accounts.
        /// </summary>
        public async Task<List<string>> GetAccounts(int userId)
        {
            List<string> accounts = new List<string>();
            try
            {
                accounts = await _dbContext.AccountDetails.AsNoTracking().Where(x => x.UserId == userId && x.IsApproved == AccountStatus.Approved)
                    .Select(x => x.AccountNumber).ToListAsync();
            }
            catch
            {
                return accounts;
            }
            return accounts;
        }

        /// <summary>
        /// Returns the distinct meter references found in the account's reading records, in no set
        /// order.
        /// </summary>
        public async Task<List<string>> GetMetersByAccountAsync(string accountNumber)
        {
            List<string> meters = new List<string>();
            try
            {
                meters = await _dbContext.MeterReadingRecord.AsNoTracking().Where(x => x.AccountNumber == accountNumber)
                    .Select(x => x.MeterReference).Distinct().ToListAsync();
            }
            catch
            {
                return meters;
            }
            return meters;
        }

        /// <summary>
        /// Stores a submitted meter form as Pending, with the status written as the enum member's
        /// name. The code becomes 200 only when a row was written; otherwise the preset 500 stays.
        /// </summary>
        public async Task<ApiResponse> SaveMeterDataAsync(MeterFormDTO model)
        {
            ApiResponse response = new ApiResponse();
            response.Code = 500;
            response.Message = "Something went wrong, please try again.";
            try
            {
                _dbContext.MeterForms.Add(new MeterForms
                {
                    UserId = model.UserId,
                    AccountNumber = model.AccountNumber,
                    MeterType = model.MeterType,
                    MeterNumber = model.Meter,
                    Readings = model.Readings,
                    MeterImagePath = model.ImagePath,
                    FormSatus = IssueStatus.Pending.ToString(),
                    CreatedAt = DateTime.UtcNow
                });
                var result = await _dbContext.SaveChangesAsync();
                if (result > 0)
                {
                    response.Code = 200;
                    response.Message = "Meter form submitted successfully.";
                }
            }
            catch
            {
                return response;
            }
            return response;
        }
    }
}
