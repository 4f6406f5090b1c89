/*
 * Fetches meter, meter issue, meter reading and image data from a remote HTTP platform and returns
 * it as model objects, and also builds account rows from customer records in the database. Before
 * each remote request the method calls LoginAsync, which posts the configured credentials to the
 * token endpoint and, on success, hands back the access token in Message with code 200. The caller
 * then sends that token as a Bearer header on a new HttpClient. List methods build their query
 * strings with ToQueryString or ToQueryStringMeterReading, get-by-id methods append the id to the
 * URL, and GetAlraLixImage also writes the image bytes under wwwroot. No token is kept between
 * calls, and failures are mostly reported through ErrorMessage, an empty string or false rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using Microsoft.AspNetCore.Http;
using CynoTix.Interfaces;
using System.Threading.Tasks;
using CynoTix.Enums;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.DatabaseEntity;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity;
using static CynoTix.Models.APIModels.CommonModel;
using Newtonsoft.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Html;
using static CynoTix.Models.CommonModel;
using System.IO;

namespace CynoTix.Services
{
    /// <summary>
    /// Holds no state of its own apart from the injected database context, so each public method
    /// can be called on its own in any order.
    /// </summary>
    public class AlralixServices : IAlralixServices
    {
        /// <summary>
        /// Only TempCreatedMethodToStoreDetailsInAccountTable reads this; the HTTP methods never
        /// touch the database.
        /// </summary>
        private readonly ApplicationDbContext _dbContext;
        public AlralixServices(ApplicationDbContext dbContext)
        {
            this._dbContext = dbContext;


        }
        /// <summary>
        /// Callers treat the result as a token only when Code is 200 and Message is non-empty;
        /// every other outcome leaves Code at 201 and puts an explanation or an empty string in
        /// Message.
        /// </summary>
        public async Task<ApiResponse> LoginAsync()
        {
            // This default is also what an exception returns, so a network failure looks like
            // "User doesn't exist" with code 201.
            var response = new ApiResponse()
            {
                Code = StatusCodes.Status201Created,
                Message = "User doesn't exist"
            };

            try
            {
                // The platform's token endpoint takes form-encoded fields, so the persistence flag
                // is sent as its string form (for example "True" or "False").
                var loginData = new Dictionary<string, string>
                       {
                             { "username",CommonURLs.Username },
                             { "password", CommonURLs.Password },
                             { "IsPersistent", CommonURLs.IsPersistent.ToString() },
                             { "grant_type", CommonURLs.grant_type }
                        };
                var loginContent = new FormUrlEncodedContent(loginData);
                using (var client = new HttpClient())
                {
                    // The token endpoint is the configured base URL with "token" appended, so the
                    // base URL must end with a slash.
                    var loginResponse = await client.PostAsync(CommonURLs.baseUrl + "token", loginContent);
                    if (loginResponse.IsSuccessStatusCode)
                    {
                        var responseData = await loginResponse.Content.ReadAsStringAsync();
                        // A body of "null" or an empty body deserializes to null and falls into
                        // the else branch below.
                        var deserializedData = JsonConvert.DeserializeObject<LoginResponse>(responseData);
                        if (deserializedData != null)
                        {
                            response.Code = StatusCodes.Status200OK;
                            response.Message = deserializedData.access_token;
                        }
                        else
                        {
                            // Code 201 with an empty Message makes every caller's check fail, so
                            // no request is sent with a blank token.
                            response.Code = StatusCodes.Status201Created;
                            response.Message = string.Empty;
                        }
                    }
                    else
                    {
                        // Code stays at its initial 201 here, so the status text in Message is
                        // never mistaken for a token.
                        response.Message = "Error: " + loginResponse.StatusCode;
                    }
                }
            }
            catch
            {
                // Any exception from building the content, sending or parsing is swallowed and the
                // default 201 response is returned.
                return response;
            }

            return response;
        }
        /// <summary>
        /// Logs in, requests one page of meters with the fixed filter set from ToQueryString, and
        /// returns the deserialized page or an empty response carrying ErrorMessage.
        /// </summary>
        public async Task<MeterResponse> ListMetersAsync(MeterRequest meter)
        {
            MeterResponse result = new MeterResponse();
            try
            {
                var response = await LoginAsync();
                // A Message is only a token when the code is 200; on 201 it holds an error text or
                // is empty.
                if (response != null && response.Code == StatusCodes.Status200OK && !string.IsNullOrEmpty(response.Message))
                {
                    using (var client = new HttpClient())
                    {
                        // A null meter makes this throw, which ends up in the general Exception
                        // catch with an "Exception: " message.
                        var filterData = ToQueryString(meter);
                        var requestUrl = CommonURLs.baseUrl + "data/Meter/ListMeters" + filterData;
                        // The header is set on this client only; because the client is disposed at
                        // the end of the using block, the token does not reach later calls.
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", response.Message);
                        var responses = await client.GetAsync(requestUrl);
                        // A non-success status throws HttpRequestException here, so it is reported
                        // through the first catch as "Request exception: " plus the status text,
                        // not through the empty-body branch.
                        responses.EnsureSuccessStatusCode(); // Ensure success status code
                        var responseData = await responses.Content.ReadAsStringAsync();

                        // A whitespace-only body is treated like an empty result rather than being
                        // passed to the JSON parser.
                        if (!string.IsNullOrWhiteSpace(responseData))
                        {
                            var data = JsonConvert.DeserializeObject<MeterResponse>(responseData);
                            if (data != null)
                            {
                                result = data;
                            }
                            else
                            {
                                result.ErrorMessage = "No data found.";
                            }
                        }
                        else
                        {
                            result.ErrorMessage = "No data found.";
                        }
                    }
                }
                else
                {
                    // Reached when login returned 201, an empty token or a null response; no meter
                    // request is made.
                    result.ErrorMessage = "Invalid token or login failed.";
                }
            }
            catch (HttpRequestException ex)
            {
                // This catch has to stay above the general Exception catch; the compiler rejects a
                // more specific catch placed after a broader one.
                result = new MeterResponse { ErrorMessage = "Request exception: " + ex.Message };
            }
            catch (Exception ex)
            {
                result = new MeterResponse { ErrorMessage = "Exception: " + ex.Message };
            }

            return result;
        }
        /// <summary>
        /// Produces a query string with paging, ordering and a "~"-separated filters value in which
        /// every part is fixed except the two dates. For example, Page 1 and PageSize 25 give a
        /// string beginning "?page=1&amp;pagesize=25&amp;orderby=" followed by the order field.
        /// </summary>
        public static string ToQueryString(MeterRequest model)
        {
            // Values are inserted as they are, without URL escaping, and the dates are formatted
            // year-month-day. Route and Reader are sent as empty filters, and IsAssigned is always
            // 0.
            return $"?page={model.Page}" +
                   $"&pagesize={model.PageSize}" +
                   $"&orderby={model.OrderBy}" +
                   $"&direction={model.Direction}" +
                   $"&filters=Type=~Active=1~Inactive=1" +
                   $"~Status=VisitedUnread,VisitedRead,VisitedReadWithIssue,UnvisitedUnread" +
                   $"~DateFrom={model.Filters.DateFrom:yyyy-MM-dd}~DateTo={model.Filters.DateTo:yyyy-MM-dd}~IsAssigned=0" +
                   $"~Route=" +
                   $"~Reader=";
        }
        /// <summary>
        /// A non-success status from the platform is reported through ErrorMessage, like the list
        /// calls do.
        /// </summary>
        public async Task<UtilityMeter> GetMeterByEntityIdAsync(string meterEntityId)
        {
            // Starts as an empty meter so that every error branch can set ErrorMessage on it and
            // still return a non-null object.
            UtilityMeter meter = new UtilityMeter();
            try
            {

                var response = await LoginAsync();
                // Both this check and the one below send a failed login to the same message, so
                // the caller cannot tell an error code from an empty token.
                if (response.Code == StatusCodes.Status200OK)
                {
                    if (!string.IsNullOrEmpty(response.Message))
                    {
                        using (var client = new HttpClient())
                        {
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", response.Message);
                            // The entity id goes into the query string unchanged; a null id gives
                            // an empty value, and the request is still sent.
                            var requestUrl = CommonURLs.baseUrl + "data/Meter/GetByMeterEntityId?meterEntityId=" + meterEntityId;
                            var responses = await client.GetAsync(requestUrl);
                            // Here the status is checked rather than thrown, unlike the list
                            // methods, so a failure becomes "Error: " followed by the status name.
                            if (responses.IsSuccessStatusCode)
                            {
                                var responseData = await responses.Content.ReadAsStringAsync();
                                var data = JsonConvert.DeserializeObject<UtilityMeter>(responseData);
                                if (data != null)
                                {
                                    meter = data;
                                }
                                else
                                {
                                    meter.ErrorMessage = "No data found.";
                                }
                            }
                            else
                            {
                                meter.ErrorMessage = "Error: " + responses.StatusCode;
                            }

                        }
                    }
                    else
                    {
                        meter.ErrorMessage = "Invalid token or login failed.";
                    }
                }
                else
                {
                    meter.ErrorMessage = "Invalid token or login failed.";
                }
            }
            catch (Exception ex)
            {
                // Replaces any partially filled meter with a fresh one, so a caught failure never
                // returns data.
                meter = new UtilityMeter { ErrorMessage = "Exception: " + ex.Message };
            }

            return meter;
        }
        /// <summary>
        /// Follows the same login, query and error flow as ListMetersAsync and uses the same filter
        /// string, against the meter issue list endpoint.
        /// </summary>
        public async Task<MeterIssueResponse> ListMeterIssuesAsync(MeterRequest meter)
        {
            MeterIssueResponse result = new MeterIssueResponse();
            try
            {
                var response = await LoginAsync();
                if (response != null && response.Code == StatusCodes.Status200OK && !string.IsNullOrEmpty(response.Message))
                {
                    using (var client = new HttpClient())
                    {
                        var filterData = ToQueryString(meter);
                        // The issue list shares ToQueryString with the meter list, so both are
                        // filtered by the same status values and dates.
                        var requestUrl = CommonURLs.baseUrl + "data/MeterIssue/ListMeterIssues" + filterData;
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", response.Message);
                        var responses = await client.GetAsync(requestUrl);
                        // As in ListMetersAsync, a non-success status is thrown and then caught as
                        // "Request exception: ".
                        responses.EnsureSuccessStatusCode(); // Ensure success status code
                        var responseData = await responses.Content.ReadAsStringAsync();

                        if (!string.IsNullOrWhiteSpace(responseData))
                        {
                            var data = JsonConvert.DeserializeObject<MeterIssueResponse>(responseData);
                            if (data != null)
                            {
                                result = data;
                            }
                            else
                            {
                                result.ErrorMessage = "No data found.";
                            }
                        }
                        else
                        {
                            result.ErrorMessage = "No data found.";
                        }
                    }
                }
                else
                {
                    result.ErrorMessage = "Invalid token or login failed.";
                }
            }
            catch (HttpRequestException ex)
            {
                result = new MeterIssueResponse { ErrorMessage = "Request exception: " + ex.Message };
            }
            catch (Exception ex)
            {
                result = new MeterIssueResponse { ErrorMessage = "Exception: " + ex.Message };
            }

            return result;
        }
        /// <summary>
        /// A non-success status returns an empty IssueReport with the status in ErrorMessage.
        /// </summary>
        public async Task<IssueReport> GetMeterIssueByIdAsync(string meterIssueId)
        {
            // Kept non-null for the same reason as in GetMeterByEntityIdAsync: each error path
            // sets ErrorMessage on this object.
            IssueReport issue = new IssueReport();
            try
            {

                var response = await LoginAsync();
                if (response.Code == StatusCodes.Status200OK)
                {
                    if (!string.IsNullOrEmpty(response.Message))
                    {
                        using (var client = new HttpClient())
                        {
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", response.Message);
                            // Here the id becomes a path segment after "Get/" rather than a query
                            // parameter; an empty id calls "Get/" with nothing after it.
                            var requestUrl = CommonURLs.baseUrl + "data/MeterIssue/Get/" + meterIssueId;
                            var responses = await client.GetAsync(requestUrl);
                            if (responses.IsSuccessStatusCode)
                            {
                                var responseData = await responses.Content.ReadAsStringAsync();
                                var data = JsonConvert.DeserializeObject<IssueReport>(responseData);
                                if (data != null)
                                {
                                    issue = data;
                                }
                                else
                                {
                                    issue.ErrorMessage = "No data found.";
                                }
                            }
                            else
                            {
                                issue.ErrorMessage = "Error: " + responses.StatusCode;
                            }

                        }
                    }
                    else
                    {
                        issue.ErrorMessage = "Invalid token or login failed.";
                    }
                }
                else
                {
                    issue.ErrorMessage = "Invalid token or login failed.";
                }
            }
            catch (Exception ex)
            {
                issue = new IssueReport { ErrorMessage = "Exception: " + ex.Message };
            }

            return issue;
        }
        /// <summary>
        /// Login failure, empty body and exceptions are all reported through ErrorMessage, as in
        /// ListMetersAsync.
        /// </summary>
        public async Task<MeterReadingResponse> MeterReadingAsync(MeterRequest meter)
        {
            // Follows the same flow as ListMetersAsync but uses a different endpoint and the
            // reading-specific query builder.
            MeterReadingResponse result = new MeterReadingResponse();
            try
            {
                var response = await LoginAsync();
                if (response != null && response.Code == StatusCodes.Status200OK && !string.IsNullOrEmpty(response.Message))
                {
                    using (var client = new HttpClient())
                    {
                        // Readings use a filter set with a Flag filter and no Status list, so
                        // ToQueryString cannot be used here.
                        var filterData = ToQueryStringMeterReading(meter);
                        var requestUrl = CommonURLs.baseUrl + "data/MeterReading/ListMeterReadings" + filterData;
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", response.Message);
                        var responses = await client.GetAsync(requestUrl);
                        // A non-success status throws here and is reported as "Request exception:
                        // ".
                        responses.EnsureSuccessStatusCode(); // Ensure success status code
                        var responseData = await responses.Content.ReadAsStringAsync();

                        if (!string.IsNullOrWhiteSpace(responseData))
                        {
                            var data = JsonConvert.DeserializeObject<MeterReadingResponse>(responseData);
                            if (data != null)
                            {
                                result = data;
                            }
                            else
                            {
                                result.ErrorMessage = "No data found.";
                            }
                        }
                        else
                        {
                            result.ErrorMessage = "No data found.";
                        }
                    }
                }
                else
                {
                    result.ErrorMessage = "Invalid token or login failed.";
                }
            }
            catch (HttpRequestException ex)
            {
                result = new MeterReadingResponse { ErrorMessage = "Request exception: " + ex.Message };
            }
            catch (Exception ex)
            {
                result = new MeterReadingResponse { ErrorMessage = "Exception: " + ex.Message };
            }
            return result;
        }
        /// <summary>
        /// Builds the same paging and ordering prefix as ToQueryString. The filters value replaces
        /// the Status list with an empty Flag and moves Active=1 and Inactive=1 to the end; only
        /// the two dates come from the model.
        /// </summary>
        public static string ToQueryStringMeterReading(MeterRequest model)
        {
            // Nothing is escaped; the dates use year-month-day, and a null model or Filters throws
            // inside the calling method's try block.
            return $"?page={model.Page}" +
                   $"&pagesize={model.PageSize}" +
                   $"&orderby={model.OrderBy}" +
                   $"&direction={model.Direction}" +
                   $"&filters=Type=~Flag=" +
                   $"~DateFrom={model.Filters.DateFrom:yyyy-MM-dd}~DateTo={model.Filters.DateTo:yyyy-MM-dd}~IsAssigned=0" +
                   $"~Route=" +
                   $"~Reader=" +
                   $"~Active=1~Inactive=1";
        }
        /// <summary>
        /// A non-success status returns an empty model with the status in ErrorMessage.
        /// </summary>
        public async Task<MeterReadingModel> GetSingleMeterReadingByIdAsync(string meterReadingId)
        {
            // Returned unchanged apart from ErrorMessage whenever login or the request fails.
            MeterReadingModel reading = new MeterReadingModel();
            try
            {

                var response = await LoginAsync();
                if (response.Code == StatusCodes.Status200OK)
                {
                    if (!string.IsNullOrEmpty(response.Message))
                    {
                        using (var client = new HttpClient())
                        {
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", response.Message);
                            // The reading id is appended as a path segment without encoding.
                            var requestUrl = CommonURLs.baseUrl + "data/MeterReading/Get/" + meterReadingId;
                            var responses = await client.GetAsync(requestUrl);
                            if (responses.IsSuccessStatusCode)
                            {
                                var responseData = await responses.Content.ReadAsStringAsync();
                                var data = JsonConvert.DeserializeObject<MeterReadingModel>(responseData);
                                if (data != null)
                                {
                                    reading = data;
                                }
                                else
                                {
                                    reading.ErrorMessage = "No data found.";
                                }
                            }
                            else
                            {
                                reading.ErrorMessage = "Error: " + responses.StatusCode;
                            }

                        }
                    }
                    else
                    {
                        reading.ErrorMessage = "Invalid token or login failed.";
                    }
                }
                else
                {
                    reading.ErrorMessage = "Invalid token or login failed.";
                }
            }
            catch (Exception ex)
            {
                reading = new MeterReadingModel { ErrorMessage = "Exception: " + ex.Message };
            }

            return reading;
        }
        /// <summary>
        /// Returns the response body read as text, or an empty string on any failure. Unlike
        /// GetAlraLixImage it saves nothing to disk.
        /// </summary>
        public async Task<string> GetImageAsync(ImagesModel model)
        {
            // Serves as the fallback for a failed login, a non-success status and an exception
            // alike.
            string url = string.Empty;
            try
            {
                var login = await LoginAsync();
                var token = login.Message;
                if (login.Code == StatusCodes.Status200OK && !string.IsNullOrEmpty(token))
                {
                    using (var httpClient = new HttpClient())
                    {
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                        // The container is fixed to "meterreading", and only the blob id comes
                        // from the model.
                        var requestUrl = CommonURLs.baseUrl + "data/Image/Get?container=meterreading&blobid=" + model.Blobid;
                        var responses = await httpClient.GetAsync(requestUrl);
                        if (responses.IsSuccessStatusCode)
                        {
                            // Returns from inside the using block; the client is still disposed as
                            // the method leaves.
                            return await responses.Content.ReadAsStringAsync();
                        }
                    }
                }
            }
            catch
            {
                // Any exception, including a null model, ends up as an empty string.
                return url;
            }

            return url;
        }
        /// <summary>
        /// Downloads one image by blob id, saves it as a .jpg under wwwroot/MeterMo, and returns
        /// its web path, or an empty string if the path check, login or request fails.
        /// </summary>
        public async Task<string> GetAlraLixImage(string blobId)
        {
            string url = string.Empty;
            // GetFullPath resolves "wwwroot" against the process's current directory, so the saved
            // file lands wherever the app is started from.
            var baseFolder = Path.GetFullPath(Path.Combine("wwwroot", "MeterMo"));
            var filePath = Path.GetFullPath(Path.Combine(baseFolder, blobId + ".jpg"));
            // Rejects any blob id whose resolved path falls outside the folder, before logging in.
            // For example, "../x" resolves to wwwroot/x.jpg, which does not start with the MeterMo
            // folder plus a separator, so "" is returned.
            if (!filePath.StartsWith(baseFolder + Path.DirectorySeparatorChar, StringComparison.Ordinal))
            {
                return url;
            }
            try
            {
                var login = await LoginAsync();
                var token = login.Message;
                if (login.Code == StatusCodes.Status200OK && !string.IsNullOrEmpty(token))
                {
                    using (var httpClient = new HttpClient())
                    {
                        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                        var requestUrl = CommonURLs.baseUrl + "data/Image/Get?container=meterreading&blobid=" + blobId;
                        var responses = await httpClient.GetAsync(requestUrl);
                        if (responses.IsSuccessStatusCode)
                        {
                            // A file left from an earlier download is removed first, so the new
                            // bytes fully replace it.
                            if(File.Exists(filePath))
                            {
                                File.Delete(filePath);
                            }
                            // The body is read as raw bytes here because it is written to disk,
                            // unlike GetImageAsync, which reads it as text.
                            var data = await responses.Content.ReadAsByteArrayAsync();
                            await File.WriteAllBytesAsync(filePath, data);
                            // The returned URL is site-relative and matches the folder under
                            // wwwroot only when the static file root is wwwroot.
                            url = "/MeterMo/" + blobId + ".jpg";

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error only goes to the console; the caller sees an empty string, which also
                // happens if the MeterMo folder does not exist and the write throws.
                Console.WriteLine("Error: " + ex.Message);
            }

            return url;
        }

        /// <summary>
        /// Creates one AccountDetails row for every CustomerDetail row and links all rows that
        /// share a phone number to a single representative customer. Nothing checks for existing
        /// accounts, so each call adds a new set.
        /// </summary>
        public async Task<bool> TempCreatedMethodToStoreDetailsInAccountTable()
        {
            try
            {
                // Only the distinct phone numbers are loaded here; each group's rows are queried
                // again inside the loop.
                var phoneGroups = await _dbContext.CustomerDetail.GroupBy(x => x.PhoneNumber).Select(group => new
                {
                    PhoneNumber = group.Key
                }).ToListAsync();
                foreach (var phoneGroup in phoneGroups)
                {
                    // No ordering is applied, so the row picked is whichever matching row with an
                    // email the database returns first.
                    var customerDetails = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber == phoneGroup.PhoneNumber && x.Email != null).FirstOrDefaultAsync();
                    if (customerDetails == null)
                    {
                        // Used when no customer with that phone has an email, so any row with the
                        // phone becomes the representative.
                        customerDetails = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber == phoneGroup.PhoneNumber).FirstOrDefaultAsync();
                    }

                    if (customerDetails != null)
                    {
                        // Every customer with this phone gets an account, including the
                        // representative itself.
                        var customersList = await _dbContext.CustomerDetail.Where(x => x.PhoneNumber == phoneGroup.PhoneNumber).ToListAsync();
                        foreach (var member in customersList)
                        {
                            // IsActive and AccountNumber come from each member, but dates and
                            // UserId come from the representative. For example, three rows sharing
                            // a phone, where only the second has an email, give three accounts,
                            // all with UserId set to the second row's Id.
                            AccountDetails accountDetails = new AccountDetails
                            {
                                IsActive = member.IsVerified,
                                AccountNumber = member.AccountNo,
                                ApprovedBy = 0,
                                ApprovedComment = "Approved by System",
                                CreatedDate = customerDetails.CreatedAt,
                                IsApproved = AccountStatus.Approved,
                                UpdatedDate = customerDetails.CreatedAt,
                                UserId = customerDetails.Id,
                            };
                            _dbContext.AccountDetails.Add(accountDetails);
                            // Each account is saved as soon as it is built, so an exception
                            // part-way through keeps the rows already saved even though false is
                            // returned.
                            await _dbContext.SaveChangesAsync();
                        }

                    }
                }
            }
            catch
            {
                // An exception returns false; a completed run returns true.
                return false;
            }
            // True means that every phone group was processed without an exception.
            return true;
        }

    }
}
