/*
 * Creates or updates users with the Helpdesk role in the CustomerDetail table and reports the
 * outcome in an ApiResponse. The response starts as code 201 with the generic failure message. It
 * becomes 200 with Success only when SaveChanges reports written rows, so missing users,
 * duplicates and exceptions all return 201.
 */
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Interfaces;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using CynoTix.Resource;
using System;
using System.Linq;
using DataEntity = CynoTix.DatabaseEntity;

namespace CynoTix.Services
{
    public class HelpdeskService : IHelpdeskService
    {
        private readonly ApplicationDbContext _dbContext;
        public HelpdeskService(ApplicationDbContext dbContext) {
            _dbContext = dbContext;
        }

        public ApiResponse CreateUpdateHelpdeskAgent(HelpdeskModel model)
        {
            var response = new ApiResponse();
            response.Code = 201;
            response.Message = ApplicationStrings.SomethingWentWrong;
            try
            {
                // A positive Id means update and anything else means create. The update path does
                // not touch Email or UserRole, and it matches only a Helpdesk user with that Id.
                if(model.Id > 0)
                {
                    // A matching Id that belongs to a non-Helpdesk user is treated as not found.
                    var user = _dbContext.CustomerDetail.Where(x => x.Id == model.Id && x.UserRole == UserRole.Helpdesk).FirstOrDefault();
                    if (user != null)
                    {
                        user.IDNumber = model.IdNumber;
                        user.DOB = model.Dob;
                        user.FirstName = model.FirstName;
                        user.LastName = model.LastName;
                        user.Title = (int)model.Title;
                        // Update marks every property modified, so the whole row is written even
                        // if the new values are unchanged.
                        _dbContext.CustomerDetail.Update(user);
                        var checkSave = _dbContext.SaveChanges();
                        if (checkSave > 0)
                        {
                            response.Message = ApplicationStrings.Success;
                            response.Code = 200;
                        }
                    }
                    else
                    {
                        // Code stays 201; only the message distinguishes this case.
                        response.Message = "No data found!";
                    }
                }
                else
                {
                    // The duplicate check ignores case and surrounding spaces but looks only among
                    // Helpdesk users. An address already used by a user in another role does not
                    // block creation.
                    var checkUser = _dbContext.CustomerDetail.Where(x => x.UserRole == UserRole.Helpdesk 
                    && x.Email != null && x.Email.ToLower().Trim() == model.Email.ToLower().Trim()).FirstOrDefault();

                    if(checkUser == null)
                    {
                        // Email is stored as given, not lowercased or trimmed. ChatId and OTP each
                        // get a fresh GUID, and the account is created already verified with terms
                        // approved.
                        var customerDetails = new DataEntity.CustomerDetails()
                        {
                            ChatId = Guid.NewGuid().ToString(),
                            CreatedAt = DateTime.UtcNow,
                            DOB = model.Dob,
                            IDNumber = model.IdNumber,
                            Email = model.Email,
                            FirstName = model.FirstName,
                            LastName = model.LastName,
                            IsTermsCondApproved = true,
                            IsVerified = true,
                            UpdatedAt = DateTime.UtcNow,
                            OTP = Guid.NewGuid().ToString(),
                            Title = (int)model.Title,
                            UserRole = UserRole.Helpdesk
                        };
                        _dbContext.CustomerDetail.Add(customerDetails);
                        var checkSave = _dbContext.SaveChanges();
                        if (checkSave > 0)
                        {
                            response.Message = ApplicationStrings.Success;
                            response.Code = 200;
                        }
                    }
                    else
                    {
                        response.Message = "User already exists";
                    }
                }
            }catch(Exception)
            {
                // Any exception returns the 201 default with the generic failure message.
                return response;
            }

            return response;
        }
    }
}
