/*
 * Serves a user's support data: it lists their issue tickets and meter-form submissions, returns
 * one ticket's details after an ownership check, exposes the issue types and records a new issue
 * with an uploaded image. Each method first fills its response with a failure status, then
 * overwrites status and message for each outcome it reaches. A caught exception is logged and that
 * preset failure is returned. Ticket Ids are the row Id with an "RMS-IN-" prefix for issues or
 * "RMS-MF-" for meter forms, and the reads use AsNoTracking because nothing is changed after
 * loading.
 */
using CynoTix.DatabaseEntity;
using CynoTix.RMSAPIS.CommonLogic;
using CynoTix.RMSAPIS.Model;
using CynoTix.RMSAPIS.Model.APIEnum;
using CynoTix.RMSAPIS.Model.RequestDTO.SupportDTO;
using CynoTix.RMSAPIS.Model.ResponseDTO;
using CynoTix.RMSAPIS.Model.SupportDTO;
using CynoTix.RMSAPIS.Services.Interface;
using CynoTix.Interfaces;
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http.Features;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using CynoTix.Resource;

namespace CynoTix.RMSAPIS.Services
{
    public class SupportService : ISupportService
    {
        private readonly ILogger<SupportService> _logger;
        /// <summary>
        /// Shared by all methods; NewTicketAsync is the only one that writes through it.
        /// </summary>
        private readonly ApplicationDbContext _dbContext;
        private readonly ISelfSerivce _selfSerivce;
        private readonly IWebHostEnvironment _environment;
        private readonly IStatementService _statementService;
        public SupportService(ApplicationDbContext dbContext, ISelfSerivce selfSerivce, ILogger<SupportService> logger, IWebHostEnvironment environment, IStatementService statementService)
        {
            _dbContext = dbContext;
            _selfSerivce = selfSerivce;
            _logger = logger;
            _environment = environment;
            _statementService = statementService;
        }

        /// <summary>
        /// Loads the user's issues and meter forms from two separate queries, newest first by Id,
        /// and maps both into InitList rows with a prefixed Id and a dd/MM/yyyy date.
        /// </summary>
        public async Task<ResponseDTO<SupportDetailsDTO>> GetSupportListAsync(int userId)
        {
            ResponseDTO<SupportDetailsDTO> res = new ResponseDTO<SupportDetailsDTO>();
            // This preset failure is what the catch block returns, so an exception yields this
            // status and message.
            res.SetFailed(ApplicationStrings.Something_Went_Wrong);

            // Data is assigned before the try, so even failure responses carry a non-null
            // SupportDetailsDTO.
            res.Data = new SupportDetailsDTO();

            try
            {
                // A non-positive user Id is rejected before any query runs.
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }

                if (userId <= 0)
                {
                    res.SetUnAuthorized(ApplicationStrings.UserNotFound);
                    return res;
                }

                var issues = await _dbContext.Issues
                              .AsNoTracking()
                              .Where(x => x.UserId == userId)
                              .OrderByDescending(x => x.Id)
                              .ToListAsync();

                var meterForms = await _dbContext.MeterForms
                             .AsNoTracking()
                             .Where(x => x.UserId == userId)
                             .OrderByDescending(x => x.Id)
                             .ToListAsync();

                // NotFound only when both lists are empty; for example, no issues and one meter
                // form still gives Success, with an empty SupportLists and a one-item MeterForms.
                if (issues.Any() || meterForms.Any())
                {
                    var issueList = issues.Select(item => new InitList
                    {
                        TicketID = $"RMS-IN-{item.Id}",
                        Date = item.Date.ToString("dd/MM/yyyy")
                    }).ToList();

                    // Only the exact, case-sensitive "Water" maps to Meters.Water, so "water" or
                    // any other text becomes Electricity; issue rows leave Type unset.
                    var meterFormList = meterForms.Select(item => new InitList
                    {
                        TicketID = $"RMS-MF-{item.Id}",
                        Date = item.CreatedAt.ToString("dd/MM/yyyy"),
                        Type = item.MeterType == "Water" ? Meters.Water : Meters.Electricity
                    }).ToList();

                    res.Data.SupportLists = issueList;
                    res.Data.MeterForms = meterFormList;
                    res.SetSuccess(ApplicationStrings.Success);
                    return res;
                }

                res.SetNotFound(ApplicationStrings.List_Empty);
                return res;

            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the caller gets the preset failure
                // response.
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetSupportListAsync), e.Message);

                return res;
            }
        }


        /// <summary>
        /// A true reqType reads the Issues table and a false one reads MeterForms; the Id is the
        /// numeric row Id, not the prefixed ticket string.
        /// </summary>
        public async Task<ResponseDTO<object>> GetTicketByIdAsync(int Id, bool reqType, int userId)
        {
            ResponseDTO<object> res = new ResponseDTO<object>();
            // Returned unchanged if an exception is caught.
            res.SetMessage(ApplicationStrings.SomethingWentWrong, ResponseCode.InternalServerError);

            try
            {
                if (reqType == true) // IssueType
                {
                    // Rejects non-positive Ids without querying.
                    if (Id <= 0)
                    {
                        res.SetNotFound(ApplicationStrings.TicketIdNotFound);
                        return res;
                    }

                    var data = await _dbContext.Issues
                                     .AsNoTracking()
                                     .Where(x => x.Id == Id)
                                     .FirstOrDefaultAsync();
                    // A row that exists but belongs to another user gives Unauthorized, while a
                    // missing row gives NotFound; for example, issue 7 owned by user 3 and
                    // requested by user 5 is Unauthorized.
                    if (data != null && data.UserId != userId)
                    {
                        res.SetUnAuthorized(ApplicationStrings.UnauthorizedAccess);
                        return res;
                    }
                    if (data != null)
                    {
                        // Issue 42 becomes "RMS-IN-42", the same Id format the list method
                        // returns.
                        var ticket = new TicketDetialDTO
                        {
                            TicketId = $"RMS-IN-{data.Id}",
                            Date = data.Date.ToString("dd/MM/yyyy"),
                            Status = data.Status,
                            IssueType = data.IssuesType,
                            Description = data.Description,
                            Details = data.Details,
                            ImagePath = data.ImagePath
                        };
                        res.SetSuccess(ApplicationStrings.Success);
                        res.Data = ticket;
                        return res;
                    }
                    res.SetNotFound(ApplicationStrings.DatumNotFound);
                    return res;
                }
                else if (reqType == false) // MeterForm
                {
                    if (Id <= 0)
                    {
                        res.SetNotFound(ApplicationStrings.TicketIdNotFound);
                        return res;
                    }

                    // Same flow as the issue branch, run against meter forms.
                    var record = await _dbContext.MeterForms
                                 .AsNoTracking()
                                 .Where(x => x.Id == Id)
                                 .FirstOrDefaultAsync();
                    // Ownership check for meter forms, matching the issue branch.
                    if (record != null && record.UserId != userId)
                    {
                        res.SetUnAuthorized(ApplicationStrings.UnauthorizedAccess);
                        return res;
                    }
                    if (record != null)
                    {
                        // The entity's FormSatus and MeterImagePath fill Status and ImagePath, and
                        // its MeterNumber fills Meter.
                        var meterForm = new MeterFormDetialDTO
                        {
                            TicketId = $"RMS-MF-{record.Id}",
                            AccountNumber = record.AccountNumber,
                            Date = record.CreatedAt.ToString("dd/MM/yyyy"),
                            Status = record.FormSatus,
                            MeterType = record.MeterType,
                            Readings = record.Readings,
                            Meter = record.MeterNumber,
                            ImagePath = record.MeterImagePath
                        };
                        res.SetSuccess(ApplicationStrings.Success);
                        res.Data = meterForm;
                        return res;
                    }
                    res.SetNotFound(ApplicationStrings.DatumNotFound);
                    return res;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(GetTicketByIdAsync), e.Message);

                return res;
            }
            return res;
        }


        /// <summary>
        /// Wraps the statement service's issue types in a Success response; an exception from that
        /// call gives InternalServerError with no Data.
        /// </summary>
        public async Task<ResponseDTO<List<string>>> IssuesListAsync()
        {
            try
            {
                var issueTypes = _statementService.GetIssueTypes();
                return new ResponseDTO<List<string>>
                {
                    StatusCode = ResponseCode.Success,
                    Message = ApplicationStrings.Success,
                    Data = issueTypes
                };
            }
            catch (Exception e)
            {
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(IssuesListAsync), e.Message);

                return new ResponseDTO<List<string>>
                {
                    StatusCode = ResponseCode.InternalServerError,
                    Message = ApplicationStrings.SomethingWentWrong
                };
            }
        }


        /// <summary>
        /// Creates a Pending issue for the user from the request model; an issue is only created
        /// when an image file with content is supplied.
        /// </summary>
        public async Task<ResponseDTO<object>> NewTicketAsync(int userId, Model.RequestDTO.SupportDTO.NewTicketModel model)
        {
            ResponseDTO<object> res = new ResponseDTO<object>
            {
                StatusCode = ResponseCode.InternalServerError,
                Message = ApplicationStrings.SomethingWentWrong
            };
            try
            {
                // Non-positive user Ids are refused before the model is inspected.
                if (userId <= 0)
                {
                    res.StatusCode = ResponseCode.Unauthorized;
                    res.Message = ApplicationStrings.UnauthorizedAccess;
                    return res;
                }

                // A null model, a missing file or a zero-length file skips the insert and falls
                // through to the BadRequest below.
                if (model != null && model.fileImage != null && model.fileImage.Length > 0)
                {
                    if (model == null || userId == 0)
                    {
                        res.StatusCode = ResponseCode.InternalServerError;
                        res.Message = ApplicationStrings.Invalid_Id;
                        return res;
                    }

                    var issue = new Issues
                    {
                        Status = IssueStatus.Pending,
                        UserId = userId,
                        Date = DateTime.UtcNow,
                        Description = model.Description ?? "NA",
                        Details = model.Details ?? "NA",
                        ImagePath = await BAL.SaveImageAsync(model.fileImage),
                        IssuesType = model.Type
                    };
                    _dbContext.Issues.Add(issue);
                    int save = await _dbContext.SaveChangesAsync();
                    // SaveChangesAsync returns the number of written entries, so a value above
                    // zero means the issue row was inserted.
                    if (save > 0)
                    {
                        res.StatusCode = ResponseCode.Success;
                        res.Message = ApplicationStrings.Success;
                        return res;
                    }
                }

                // Reached both for a missing or empty image and when the save wrote no rows; both
                // cases report InvalidImageFormat.
                res.StatusCode = ResponseCode.BadRequest;
                res.Message = ApplicationStrings.InvalidImageFormat;
                return res;

            }
            catch (Exception e)
            {
                // Logs the method name and message, then returns the preset InternalServerError
                // response.
                _logger.LogError(ApplicationStrings.Exception_Occurred, nameof(NewTicketAsync), e.Message);

                return res;
            }
        }
    }
}
