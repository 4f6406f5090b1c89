/*
 * Defines the data models that carry requests, responses and form posts between the application's
 * API calls and pages, all nested inside one container class. Nearly all of it is plain
 * properties. The only logic is MeterFilters.ToString, which joins the filter values into one
 * string, and InfoResponse's constructor, which creates an empty Fields dictionary. Validation
 * rules appear as DataAnnotations attributes on AgentModel and ApplicationFormModel. Several
 * models nest others, such as a meter reading holding a Reader and a MainMeter, or an issue
 * holding its IssueType and IssueCategory, so one object graph can be read or written in one
 * piece.
 */
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using System.ComponentModel.DataAnnotations;

namespace CynoTix.Models.APIModels
{
    /// <summary>
    /// Has no members of its own and only groups the models below. Outside code names them as
    /// CommonModel.MeterRequest and so on. Inside this namespace the simple name CommonModel means
    /// this class, not the type of the same name in CynoTix.Models, which is why the base class of
    /// CustomerDetailsModel is written with its full namespace.
    /// </summary>
    public class CommonModel
    {
        /// <summary>
        /// Paging and sorting input for a meter listing, with its date filters in a nested
        /// MeterFilters object.
        /// </summary>
        public class MeterRequest
        {
            /// <summary>
            /// Page and PageSize are nullable, so a request that leaves them out keeps them null
            /// rather than 0, and whoever reads them can tell the two apart.
            /// </summary>
            public int? Page { get; set; }
            public int? PageSize { get; set; }
            /// <summary>
            /// OrderBy and Direction are free text; nothing in this class limits them to column
            /// names or to a fixed set of direction words.
            /// </summary>
            public string OrderBy { get; set; }
            public string Direction { get; set; }
            /// <summary>
            /// When the request carries no filters this is null, so reading Filters.DateFrom
            /// without a check would throw.
            /// </summary>
            public MeterFilters Filters { get; set; }
        }
        /// <summary>
        /// Date range for a meter listing. The bounds are kept as text, so no date parsing or range
        /// check happens when the model is bound.
        /// </summary>
        public class MeterFilters
        {
            public string DateFrom { get; set; }
            public string DateTo { get; set; }
            /// <summary>
            /// Writes both filters as key=value pairs joined by "~". For DateFrom "x" and DateTo
            /// "y" the result is "DateFrom=x~DateTo=y". A null value joins as nothing, giving
            /// "DateFrom=~DateTo=".
            /// </summary>
            public override string ToString()
            {
                // The order is fixed, DateFrom first and then DateTo, so the output is the same
                // for the same pair of values.
                var lst = new List<string> {
                    "DateFrom=" + DateFrom,
                    "DateTo=" + DateTo
                };
                // A "~" inside a filter value is written as it stands, so anyone splitting this
                // string on "~" must allow for that.
                return string.Join("~", lst);
            }
        }
        /// <summary>
        /// Result of a meter listing: the page of entities plus counts and an error slot.
        /// </summary>
        public class MeterResponse
        {
            /// <summary>
            /// TotalAvailableCount and TotalCount are set on their own; nothing here ties either
            /// one to Entities.Count.
            /// </summary>
            public int TotalAvailableCount { get; set; }
            public List<AlraLixData> Entities { get; set; }
            /// <summary>
            /// IndexLong is a string that defaults to empty here, while the issue and reading
            /// responses below declare it as long?. Code that handles all three must treat the
            /// field differently in each.
            /// </summary>
            public string IndexLong { get; set; } = string.Empty;
            public int TotalCount { get; set; }
            /// <summary>
            /// Unlike the issue and reading responses, ErrorMessage has no default here and stays
            /// null unless set. A check for "no error" should accept both null and empty.
            /// </summary>
            public string ErrorMessage { get; set; }
        }
        /// <summary>
        /// Inherits its response fields from the ResponseModel in CynoTix.Models.CommonModel, which
        /// is a different type from this nested container of the same name.
        /// </summary>
        public class CustomerDetailsModel : CynoTix.Models.CommonModel.ResponseModel
        {
            /// <summary>
            /// Title is an int here, whereas AgentModel declares Title as a string and
            /// HelpdeskModel as the Title type, so these values cannot be copied between the models
            /// as they are.
            /// </summary>
            public int Id { get; set; }
            public int Title { get; set; }
            public string LastName { get; set; }
            public string FirstName { get; set; }
            public string UserName { get; set; }
            public string ProfilePic { get; set; }
            /// <summary>
            /// ChatId starts as an empty string, so a customer with no chat yet serializes ""
            /// rather than null.
            /// </summary>
            public string ChatId { get; set; } = string.Empty;
            public UserRole UserRole { get; set; }
            public string Email { get; set; }
        }
        /// <summary>
        /// Full description of a meter as exchanged through the API. It holds address, position,
        /// ownership and status fields, plus nested sub-type details.
        /// </summary>
        public class UtilityMeter
        {
            public int Id { get; set; }
            /// <summary>
            /// CustomerEntityId and RouteEntityId are non-nullable Guids, so an absent value
            /// becomes Guid.Empty rather than null.
            /// </summary>
            public Guid CustomerEntityId { get; set; }
            /// <summary>
            /// CoordsX, CoordsY and CoordsZ are plain doubles; nothing here fixes their unit or
            /// range.
            /// </summary>
            public double CoordsX { get; set; }
            public double CoordsY { get; set; }
            public double CoordsZ { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string City { get; set; }
            public string StateProvinceRegion { get; set; }
            public string ZipPostalCode { get; set; }
            public string Country { get; set; }
            public double Factor { get; set; }
            public string MeterId { get; set; }
            public DateTime Created { get; set; }
            public string CreatedById { get; set; }
            public Guid RouteEntityId { get; set; }
            /// <summary>
            /// ExchangedMeterEntityId is a Guid? here but an int? on MainMeter, so the two models
            /// do not share one identifier type for the exchanged meter.
            /// </summary>
            public Guid? ExchangedMeterEntityId { get; set; }
            public int NumberOfDials { get; set; }
            public string Type { get; set; }
            public string Organization { get; set; }
            /// <summary>
            /// The last reading and last issue times are nullable here, so a meter with no readings
            /// can report null. MainMeter declares the same two fields as non-nullable.
            /// </summary>
            public DateTime? LastReadingDateTimeStamp { get; set; }
            public DateTime? LastIssueDateTimeStamp { get; set; }
            public int? OldId { get; set; }
            public bool IsEnabled { get; set; }
            public bool IsRejected { get; set; }
            /// <summary>
            /// ErrorMessage defaults to empty, so a meter that carries no error serializes ""
            /// rather than null.
            /// </summary>
            public string ErrorMessage { get; set; } = string.Empty;
            public string MeterStatus { get; set; }
            /// <summary>
            /// UtilitySubTypeId sits beside the nested UtilitySubType and UtilitySubTypeMapping
            /// objects. Nothing here keeps the id and the nested objects in step.
            /// </summary>
            public int UtilitySubTypeId { get; set; }
            public string CreatedUserFullName { get; set; }
            public string RouteName { get; set; }
            public double AverageConsumption { get; set; }
            public string Status { get; set; }
            public string OldExchangedMeterId { get; set; }
            public string OldExchangedMeter { get; set; }
            public string ExchangedByMeter { get; set; }
            /// <summary>
            /// Customer and LastReading are typed object, so whatever shape arrives for them is
            /// kept without a fixed model, and readers must cast or inspect it before use.
            /// </summary>
            public object Customer { get; set; }
            public UtilitySubType UtilitySubType { get; set; }
            public UtilitySubTypeMapping UtilitySubTypeMapping { get; set; }
            public object LastReading { get; set; }
        }
        /// <summary>
        /// A utility type paired with a sub-type, keyed by an int Id.
        /// </summary>
        public class UtilitySubType
        {
            public int Id { get; set; }
            public string Type { get; set; }
            public string SubType { get; set; }
        }
        /// <summary>
        /// Links a sub-type to an organization, with a lookup value, an identifier and a colour
        /// string for display.
        /// </summary>
        public class UtilitySubTypeMapping
        {
            /// <summary>
            /// Holds the sub-type both as a nested object and as UtilitySubTypeId. A serializer
            /// fills each from its own input field, so the two can disagree.
            /// </summary>
            public UtilitySubType UtilitySubType { get; set; }
            public int Id { get; set; }
            public string Organization { get; set; }
            public int UtilitySubTypeId { get; set; }
            public string LookupValue { get; set; }
            public string Identifier { get; set; }
            /// <summary>
            /// RGBColor is free text; this model does not check its format.
            /// </summary>
            public string RGBColor { get; set; }
        }
        /// <summary>
        /// Result of a meter issue listing, shaped like MeterResponse except for the IndexLong type
        /// and the ErrorMessage default.
        /// </summary>
        public class MeterIssueResponse
        {
            public int TotalAvailableCount { get; set; }
            public List<MetermoMeterIssueData> Entities { get; set; }
            /// <summary>
            /// IndexLong is nullable, so "no index" is null here rather than the empty string
            /// MeterResponse uses.
            /// </summary>
            public long? IndexLong { get; set; }
            public int TotalCount { get; set; }
            public string ErrorMessage { get; set; } = string.Empty;
        }
        /// <summary>
        /// Result of a meter reading listing, with the same shape as MeterIssueResponse but holding
        /// reading entities.
        /// </summary>
        public class MeterReadingResponse
        {
            public int TotalAvailableCount { get; set; }
            public List<MetermoMeterReadingData> Entities { get; set; }
            public long? IndexLong { get; set; }
            public int TotalCount { get; set; }
            public string ErrorMessage { get; set; } = string.Empty;
        }
        /// <summary>
        /// One reported issue at a meter. It carries where and when it was raised, who raised it,
        /// its type and category, and linked route, department and image data.
        /// </summary>
        public class IssueReport
        {
            /// <summary>
            /// MeterEntityId is an int and Meter carries only an int Id, so the same meter can
            /// arrive in two places with nothing here forcing them to match.
            /// </summary>
            public int MeterEntityId { get; set; }
            public Guid RouteEntityId { get; set; }
            public DateTime DateTimeStamp { get; set; }
            public string RaiserId { get; set; }
            /// <summary>
            /// IssueTypeEntityId is a Guid, matching the Guid Id on IssueType, while the report's
            /// own Id is a string.
            /// </summary>
            public Guid IssueTypeEntityId { get; set; }
            /// <summary>
            /// DistanceFromMeter is a plain double; this model sets neither its unit nor its range.
            /// </summary>
            public double DistanceFromMeter { get; set; }
            public string Description { get; set; }
            public double CoordsX { get; set; }
            public double CoordsY { get; set; }
            public double CoordsZ { get; set; }
            public string Status { get; set; }
            /// <summary>
            /// BlobEntityId and DepartmentEntityId are strings here, not Guids like the route and
            /// issue type ids.
            /// </summary>
            public string BlobEntityId { get; set; }
            public string DepartmentEntityId { get; set; }
            public string RouteName { get; set; }
            public string Blob { get; set; }
            public string Comments { get; set; }
            public string Raiser { get; set; }
            public IssueType IssueType { get; set; }
            public IssueCategory IssueCategory { get; set; }
            public Meter Meter { get; set; }
            public string DepartmentName { get; set; }
            public string Title { get; set; }
            /// <summary>
            /// IsReadOnly and FromCache are carried as plain flags; nothing in this class acts on
            /// them.
            /// </summary>
            public bool IsReadOnly { get; set; }
            public bool FromCache { get; set; }
            public string Id { get; set; }
            public string Organization { get; set; }
            /// <summary>
            /// ErrorMessage defaults to empty, so a report with no error serializes "" rather than
            /// null.
            /// </summary>
            public string ErrorMessage { get; set; } = string.Empty;
        }
        /// <summary>
        /// An issue type within a category, with a code, a Delay value and the alert and enabled
        /// flags.
        /// </summary>
        public class IssueType
        {
            /// <summary>
            /// The category appears both as IssueCategoryEntityId and as the nested IssueCategory,
            /// filled separately when the object is bound.
            /// </summary>
            public Guid IssueCategoryEntityId { get; set; }
            public string Type { get; set; }
            /// <summary>
            /// Delay is an int whose unit is not fixed by this model.
            /// </summary>
            public int Delay { get; set; }
            public string Code { get; set; }
            public IssueCategory IssueCategory { get; set; }
            public bool Enabled { get; set; }
            public bool SendAlert { get; set; }
            public bool IsReadOnly { get; set; }
            public bool FromCache { get; set; }
            public Guid Id { get; set; }
            public string Organization { get; set; }
        }
        /// <summary>
        /// An issue category with a display name, an enabled flag and its owning organization.
        /// </summary>
        public class IssueCategory
        {
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public bool IsReadOnly { get; set; }
            public bool FromCache { get; set; }
            public Guid Id { get; set; }
            public string Organization { get; set; }

        }
        /// <summary>
        /// Carries only a meter's int Id, for use where an issue report needs to point at a meter
        /// without the full meter data.
        /// </summary>
        public class Meter
        {
            public int Id { get; set; }
        }
        /// <summary>
        /// One meter reading with its previous reading, consumption figures, billing cycle bounds,
        /// reader and the full MainMeter it belongs to.
        /// </summary>
        public class MeterReadingModel
        {
            public int Id { get; set; }
            /// <summary>
            /// BillingCycleDate and CycleEnd are nullable, but DateTimeStamp, Date,
            /// PreviousDateTimeStamp and CycleStart are not, so those four default to
            /// DateTime.MinValue when no value is given.
            /// </summary>
            public DateTime? BillingCycleDate { get; set; }
            public DateTime DateTimeStamp { get; set; }
            public DateTime Date { get; set; }
            public int MeterEntityId { get; set; }
            public Guid RouteEntityId { get; set; }
            public string ReaderId { get; set; }
            /// <summary>
            /// Reading, Consumption and PredictedConsumption are stored as given; this class does
            /// not derive any of them from the others.
            /// </summary>
            public double Reading { get; set; }
            public string Blob { get; set; }
            public string BlobEntityId { get; set; }
            public double MeterDistance { get; set; }
            public double Consumption { get; set; }
            public double PredictedConsumption { get; set; }
            public string Status { get; set; }
            /// <summary>
            /// ChangeLogEntries is one string rather than a list, so any structure inside it
            /// belongs to whoever writes and reads it.
            /// </summary>
            public string ChangeLogEntries { get; set; }
            public Reader Reader { get; set; }
            public MainMeter MainMeter { get; set; }
            public double CoordsX { get; set; }
            public double CoordsY { get; set; }
            public double CoordsZ { get; set; }
            public string Type { get; set; }
            public string MeterId { get; set; }
            public string RouteName { get; set; }
            public DateTime PreviousDateTimeStamp { get; set; }
            /// <summary>
            /// PreviousReading is nullable, so a first reading can leave it null.
            /// PreviousConsumption is not nullable and defaults to 0.
            /// </summary>
            public double? PreviousReading { get; set; }
            public double PreviousConsumption { get; set; }
            public DateTime CycleStart { get; set; }
            public DateTime? CycleEnd { get; set; }
            public double AverageConsumption { get; set; }
            public double PreviousAverageConsumption { get; set; }
            /// <summary>
            /// IsPortalReading is a plain flag with no logic attached in this class.
            /// </summary>
            public bool IsPortalReading { get; set; }
            public bool IsReadOnly { get; set; }
            public bool FromCache { get; set; }
            public string Organization { get; set; }

            /// <summary>
            /// ErrorMessage defaults to empty, so a reading with no error serializes "" rather than
            /// null.
            /// </summary>
            public string ErrorMessage { get; set; } = string.Empty;
        }
        /// <summary>
        /// Name details of the person who took a reading.
        /// </summary>
        public class Reader
        {
            public string FirstName { get; set; }
            public string LastName { get; set; }
            /// <summary>
            /// FullName is stored separately from FirstName and LastName; nothing here builds it
            /// from them.
            /// </summary>
            public string FullName { get; set; }
            public bool IsReadOnly { get; set; }
        }
        /// <summary>
        /// The meter as nested inside a reading. It repeats most UtilityMeter fields, but some
        /// differ: several links are plain strings here, and some fields use different types.
        /// </summary>
        public class MainMeter
        {
            public Guid CustomerEntityId { get; set; }
            public int Id { get; set; }
            public double CoordsX { get; set; }
            public double CoordsY { get; set; }
            public double CoordsZ { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressLine2 { get; set; }
            public string City { get; set; }
            public string StateProvinceRegion { get; set; }
            public string ZipPostalCode { get; set; }
            public string Country { get; set; }
            public double Factor { get; set; }
            /// <summary>
            /// Both timestamps are non-nullable here, so a meter with no readings or issues gets
            /// DateTime.MinValue rather than null.
            /// </summary>
            public DateTime LastReadingDateTimeStamp { get; set; }
            public DateTime LastIssueDateTimeStamp { get; set; }
            public string MeterId { get; set; }
            /// <summary>
            /// Readings, LastReading, Issues and LastIssue are strings, unlike UtilityMeter where
            /// LastReading is an object.
            /// </summary>
            public string Readings { get; set; }
            public string LastReading { get; set; }
            public string Issues { get; set; }
            public string LastIssue { get; set; }
            public DateTime Created { get; set; }
            public string CreatedById { get; set; }
            public Guid RouteEntityId { get; set; }
            public string Type { get; set; }
            public int UtilitySubTypeId { get; set; }
            /// <summary>
            /// ExchangedMeterEntityId is an int? here, against a Guid? on UtilityMeter.
            /// </summary>
            public int? ExchangedMeterEntityId { get; set; }
            public bool IsRejected { get; set; }
            public string Status { get; set; }
            /// <summary>
            /// Route, Customer and CreatedBy are display strings rather than the nested objects or
            /// ids used elsewhere.
            /// </summary>
            public string Route { get; set; }
            public string Customer { get; set; }
            public double AverageConsumption { get; set; }
            public string CreatedBy { get; set; }
            public string ExchangedMeterId { get; set; }
            public string ExchangedByMeter { get; set; }
            public string OldExchangedMeter { get; set; }
            public bool IsEnabled { get; set; }
            public string MeterStatus { get; set; }
            public int NumberOfDials { get; set; }
            public bool IsReadOnly { get; set; }
            public bool FromCache { get; set; }
            public string Organization { get; set; }
        }

        /// <summary>
        /// Token reply from a login call. The lower-case property names match the JSON field names
        /// of an OAuth 2.0 token response, so no naming attributes are needed to bind them.
        /// </summary>
        public class LoginResponse
        {
            public string access_token { get; set; }
            public string token_type { get; set; }
            /// <summary>
            /// expires_in is an int count of seconds, as in that token response.
            /// </summary>
            public int expires_in { get; set; }
        }
        /// <summary>
        /// Names for two storage containers, one for reading images and one for issue images.
        /// </summary>
        public class ContainerModel
        {
            public string Meterreading { get; set; }
            public string Meterissue { get; set; }
        }
        /// <summary>
        /// Points at one stored image by Blobid, with the container names carried alongside.
        /// </summary>
        public class ImagesModel
        {
            public string Blobid { get; set; }
            public ContainerModel Container { get; set; }
        }
        /// <summary>
        /// Carries a single Query string as the whole request body.
        /// </summary>
        public class ExecuteQuery
        {
            public string Query { get; set; }
        }
        /// <summary>
        /// Input for a payment arrangement on an account. Every field is text that defaults to
        /// empty.
        /// </summary>
        public class PaymentArrangementModel
        {
            public string AccountNo { get; set; } = string.Empty;
            /// <summary>
            /// The amount and the duration are strings, so no numeric check happens when the model
            /// is bound.
            /// </summary>
            public string ArragementsAmount { get; set; } = string.Empty;
            public string Duration { get; set; } = string.Empty;
            public string Notes { get; set; } = string.Empty;
        }
        /// <summary>
        /// Email and password pair for an admin sign-in, both defaulting to empty.
        /// </summary>
        public class AdminModel
        {
            public string Email { get; set; } = string.Empty;
            public string Password { get; set; } = string.Empty;
        }
        /// <summary>
        /// Request to authorise a payment against an account. Amount is an int and the other fields
        /// default to empty strings.
        /// </summary>
        public class AuthorisationRequest
        {
            public int Amount { get; set; }
            public string MerchantId { get; set; } = string.Empty;
            public string TerminalId { get; set; } = string.Empty;
            /// <summary>
            /// PaymentDate is text, so its format is not checked when the model is bound.
            /// </summary>
            public string PaymentDate { get; set; } = string.Empty;
            public string Reference { get; set; } = string.Empty;
            public string EasyPayNumber { get; set; } = string.Empty;
            public string AccountNumber { get; set; } = string.Empty;
            /// <summary>
            /// EchoData also appears on the response, on InfoRequest and on InfoResponse.
            /// </summary>
            public string EchoData { get; set; } = string.Empty;
        }
        /// <summary>
        /// Reply to a payment authorisation. Its strings have no defaults and stay null unless set.
        /// </summary>
        public class AuthorisationResponse
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public int Amount { get; set; }
            public string EchoData { get; set; }
            public string ExpiryDate { get; set; }
        }
        /// <summary>
        /// Request for payment details of an account. It has the same identifying fields as
        /// AuthorisationRequest but no amount or date.
        /// </summary>
        public class InfoRequest
        {
            public string MerchantId { get; set; }
            public string TerminalId { get; set; }
            public string Reference { get; set; }
            public string EasyPayNumber { get; set; }
            public string AccountNumber { get; set; }
            public string EchoData { get; set; }
        }
        /// <summary>
        /// Reply to an info request. It carries a response code, an allowed amount range and extra
        /// key/value fields.
        /// </summary>
        public class InfoResponse
        {
            public InfoResponse()
            {
                // Creating the dictionary here means a new InfoResponse can have entries added
                // without a null check. It can still become null if a caller or serializer assigns
                // null.
                Fields = new Dictionary<string, string>();
            }

            public string ResponseCode { get; set; }
            /// <summary>
            /// CorrectAmount, MinAmount and MaxAmount are ints; this class does not check that the
            /// minimum is no greater than the maximum.
            /// </summary>
            public int CorrectAmount { get; set; }
            public int MinAmount { get; set; }
            public int MaxAmount { get; set; }
            public string ExpiryDate { get; set; }
            public Dictionary<string, string> Fields { get; set; }
            public string EchoData { get; set; }
        }
        /// <summary>
        /// A code and message pair for reporting a failed call.
        /// </summary>
        public class ErrorResponse
        {
            public string Code { get; set; }
            public string Message { get; set; }
        }
        /// <summary>
        /// Details of a help desk user. Dob is a string here, while AgentModel's DOB is a DateTime.
        /// </summary>
        public class HelpdeskModel
        {
            public int Id { get; set; }
            /// <summary>
            /// Title uses the Title type from the imported namespaces, unlike the int and string
            /// Title fields elsewhere in this file.
            /// </summary>
            public Title Title { get; set; }
            public string Name { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            public string Dob { get; set; } = string.Empty;
            public string FirstName { get; set; } = string.Empty;
            public string LastName { get; set; } = string.Empty;
            public string IdNumber { get; set; } = string.Empty;
        }

        /// <summary>
        /// Sign-up data for an agent, with every field marked [Required].
        /// </summary>
        public class AgentModel
        {
            [Required]
            public DateTime DOB { get; set; }
            /// <summary>
            /// Each string starts as empty, and [Required] by default treats an empty string as
            /// missing, so a field left out of the input fails validation.
            /// </summary>
            [Required]
            public string Title { get; set; } = string.Empty;
            [Required]
            public string FirstName { get; set; } = string.Empty;
            [Required]
            public string LastName { get; set; } = string.Empty;
            [Required]
            public string Email { get; set; } = string.Empty;
            [Required]
            public string PhoneNo { get; set; } = string.Empty;
            [Required]
            public string IdNumber { get; set; } = string.Empty;
            /// <summary>
            /// Password is held as plain text on this model.
            /// </summary>
            [Required]
            public string Password { get; set; } = string.Empty;
        }
        /// <summary>
        /// Wraps a single chat id, defaulting to empty.
        /// </summary>
        public class ChatIdModel
        {
            public string ChatId { get; set; } = string.Empty;
        }

        /// <summary>
        /// One account's tariff record, with every value held as text and defaulting to empty.
        /// </summary>
        public class TarrifDataRecords
        {
            public string AccountNumber { get; set; } = string.Empty;
            public string VatNumber { get; set; } = string.Empty;
            public string PrepaidMeterNumber { get; set; } = string.Empty;
            public string Readings { get; set; } = string.Empty;
            /// <summary>
            /// Tarrif1 to Tarrif3 are three fixed slots; this model has no way to hold a fourth.
            /// </summary>
            public string Tarrif1 { get; set; } = string.Empty;
            public string Tarrif2 { get; set; } = string.Empty;
            public string Tarrif3 { get; set; } = string.Empty;
            public string Current { get; set; } = string.Empty;
            /// <summary>
            /// Current, Days30, Days60 and Days90 are text, so no number parsing happens here.
            /// </summary>
            public string Days30 { get; set; } = string.Empty;
            public string Days60 { get; set; } = string.Empty;
            public string Days90 { get; set; } = string.Empty;
            public string Deposit { get; set; } = string.Empty;
        }
        /// <summary>
        /// Application form posted with three required file uploads and personal, employer, spouse,
        /// property and reference details. Each field's rules come from its attributes.
        /// </summary>
        public class ApplicationFormModel
        {
            [Required(ErrorMessage = "Acknowledgement is required.")]
            public bool Acknowledgement { get; set; }

            [Required(ErrorMessage = "ApplicantSignaturePath is required.")]
            public IFormFile ApplicantSignaturePath { get; set; }

            [Required(ErrorMessage = "LeaseAgreementPath is required.")]
            public IFormFile LeaseAgreementPath { get; set; }

            [Required(ErrorMessage = "IdentityDocument is required.")]
            public IFormFile IdentityDocument { get; set; }

            [Required(ErrorMessage = "UnitOrPropertyNo is required")]
            public string UnitOrPropertyNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "AccountNo is required")]
            public string AccountNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "Deposit Guarantee is required")]
            public string DepositGuarantee { get; set; } = string.Empty;
            [Required(ErrorMessage = "Date is required")]
            public DateTime Date { get; set; } = DateTime.Now;
            [Required(ErrorMessage = "Surname is required")]
            public string Surname { get; set; } = string.Empty;
            [Required(ErrorMessage = "Full Names is required")]
            public string FullNames { get; set; } = string.Empty;
            [Required(ErrorMessage = "IDorPassportNo is required")]
            public string IDorPassportNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "Home Tel is required")]
            [Phone(ErrorMessage = "Please enter a valid HomeTel.")]
            [StringLength(10, MinimumLength = 10, ErrorMessage = "Phone number must be exactly 10 digits.")]
            [RegularExpression(@"^\d{10}$", ErrorMessage = "Phone number must contain exactly 10 digits.")]
            public string HomeTel { get; set; } = string.Empty;
            [Required(ErrorMessage = "Cell No is required")]
            [Phone(ErrorMessage = "Please enter a valid CellNo.")]
            [StringLength(10, MinimumLength = 10, ErrorMessage = "Phone number must be exactly 10 digits.")]
            [RegularExpression(@"^\d{10}$", ErrorMessage = "Phone number must contain exactly 10 digits.")]
            public string CellNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "The email address is required.")]
            [RegularExpression(@"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,}$", ErrorMessage = "Invalid email address format Example = example@domain.com")]
            public string EmailAddress { get; set; } = string.Empty;
            [Required(ErrorMessage = "Employer Name is required.")]
            public string EmployerName { get; set; } = string.Empty;
            [Required(ErrorMessage = "Employer TelNo is required.")]
            [Phone(ErrorMessage = "Please enter a valid EmployerTelNo.")]
            [StringLength(10, MinimumLength = 10, ErrorMessage = "Phone number must be exactly 10 digits.")]
            [RegularExpression(@"^\d{10}$", ErrorMessage = "Phone number must contain exactly 10 digits.")]
            public string EmployerTelNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "Spouse Name is required.")]
            public string SpouseName { get; set; } = string.Empty;
            [Required(ErrorMessage = "Spouse IDNo is required.")]

            public string SpouseIDNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "Spouse CellNo is required.")]
            [Phone(ErrorMessage = "Please enter a valid SpouseCellNo.")]
            [StringLength(10, MinimumLength = 10, ErrorMessage = "Phone number must be exactly 10 digits.")]
            [RegularExpression(@"^\d{10}$", ErrorMessage = "Phone number must contain exactly 10 digits.")]
            public string SpouseCellNo { get; set; } = string.Empty;

            [Required(ErrorMessage = "Spouse Employer is required.")]
            public string SpouseEmployer { get; set; } = string.Empty;
            [Required(ErrorMessage = "Spouse EmployerTelNo is required.")]
            [Phone(ErrorMessage = "Please enter a valid SpouseEmployerTelNo.")]
            [StringLength(10, MinimumLength = 10, ErrorMessage = "Phone number must be exactly 10 digits.")]
            [RegularExpression(@"^\d{10}$", ErrorMessage = "Phone number must contain exactly 10 digits.")]
            public string SpouseEmployerTelNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "OwnerOrTenant is required.")]
            public string OwnerOrTenant { get; set; } = string.Empty;
            [Required(ErrorMessage = "ServiceAddress is required.")]
            public string ServiceAddress { get; set; } = string.Empty;
            [Required(ErrorMessage = "SuppliedOrConnected is required.")]
            public string SuppliedOrConnected { get; set; } = string.Empty;
            [Required(ErrorMessage = "ErfOrStandNo is required.")]
            public string ErfOrStandNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "MeterNosWaterElectricity is required.")]
            public string MeterNosWaterElectricity { get; set; } = string.Empty;
            [Required(ErrorMessage = "ComplexNameFlatNo is required.")]
            public string ComplexNameFlatNo { get; set; } = string.Empty;
            [Required(ErrorMessage = "SuburbOrTownship is required.")]
            public string SuburbOrTownship { get; set; } = string.Empty;
            [Required(ErrorMessage = "Previous Address is required.")]
            public string PreviousAddress { get; set; } = string.Empty;
            [Required(ErrorMessage = "Reference Name is required.")]
            public string ReferenceName { get; set; } = string.Empty;
            [Required(ErrorMessage = "ReferenceTelNo is required.")]
            [Phone(ErrorMessage = "Please enter a valid ReferenceTelNo.")]
            [StringLength(10, MinimumLength = 10, ErrorMessage = "Phone number must be exactly 10 digits.")]
            [RegularExpression(@"^\d{10}$", ErrorMessage = "Phone number must contain exactly 10 digits.")]
            public string ReferenceTelNo { get; set; } = string.Empty;
        }
        /// <summary>
        /// One entry in a chat contact list, holding who the contact is, their last message, their
        /// pending count as text, and their chat id.
        /// </summary>
        public class ChatModel
        {
            public int UserId { get; set; }
            public string Image { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            public string LastChat { get; set; } = string.Empty;
            public string PendingMessgaes { get; set; } = string.Empty;
            /// <summary>
            /// FirstChar is a string set by whoever fills the model; nothing here derives it from
            /// Name.
            /// </summary>
            public string FirstChar { get; set; } = string.Empty;
            public string ChatId { get; set; } = string.Empty;
        }
        /// <summary>
        /// A chat thread between a sender and a receiver, with its messages in UserChat.
        /// </summary>
        public class MessageChatModel
        {
            public bool Active { get; set; }
            /// <summary>
            /// SenderID is an int but RecieverId is a string, so the two ids are compared or stored
            /// differently.
            /// </summary>
            public int SenderID { get; set; }
            public string SenderName { get; set; } = string.Empty;
            public string RecieverId { get; set; } = string.Empty;
            /// <summary>
            /// UserChat starts as an empty list, so callers can add messages or loop over it
            /// without a null check.
            /// </summary>
            public List<MessageChatModelList> UserChat { get; set; } = new List<MessageChatModelList>();
        }
        /// <summary>
        /// Four counts for a chart: registered and unregistered users, and statements viewed and
        /// downloaded.
        /// </summary>
        public class ChartDetailsModel
        {
            public int RegisterUser { get; set; }
            public int UnRegistered { get; set; }
            public int ViewedStatement { get; set; }
            public int DownloadedStatement { get; set; }
        }
        /// <summary>
        /// One message in a chat thread, with its time kept as text.
        /// </summary>
        public class MessageChatModelList
        {
            public int ID { get; set; }
            public string Name { get; set; } = string.Empty;
            public string Chattime { get; set; } = string.Empty;
            public string Profile { get; set; } = string.Empty;
            public string Message { get; set; } = string.Empty;
        }
        /// <summary>
        /// Data sent to an admin about a user's chat, all as strings defaulting to empty.
        /// </summary>
        public class AdminChatNotification
        {
            public string UserChatId { get; set; } = string.Empty;
            public string UserId { get; set; } = string.Empty;
            public string UserImage { get; set; } = string.Empty;
            public string UserName { get; set; } = string.Empty;

        }
        /// <summary>
        /// An account linked to a user: the two int ids plus contact and status text.
        /// </summary>
        public class AccountDetailModel
        {
            public int UserId { get; set; }
            public int AccountId { get; set; }
            public string PhoneNumber { get; set; } = string.Empty;
            public string FirstName { get; set; } = string.Empty;
            public string LastName { get; set; } = string.Empty;
            public string IdNumber { get; set; } = string.Empty;
            public string AccountNumber { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            public string Status { get; set; } = string.Empty;
        }
        /// <summary>
        /// A lower-case code and msg pair for an API reply.
        /// </summary>
        public class Apiresonse
        {
            public int code { get; set; }
            public string msg { get; set; }
        }
        /// <summary>
        /// Household registration form. Its six uploaded files each have a matching *Path string,
        /// and the other text fields default to empty.
        /// </summary>
        public class RegisterViewModel
        {
            public DateTime AnswerDate { get; set; }
            public DateTime DOB { get; set; }
            /// <summary>
            /// The IFormFile fields hold the upload itself, while the *Path strings below have no
            /// default and stay null until code sets them.
            /// </summary>
            public IFormFile AccountHolderIdDocument { get; set; }
            public IFormFile MuncipalAccountDocument { get; set; }
            public IFormFile ProofOfIncomeDocument { get; set; }
            public IFormFile AffidavitDocument { get; set; }
            public IFormFile StatementOfIncomeDocument { get; set; }
            public IFormFile AttachedFile { get; set; }
            public string AccountHolderIdDocumentPath { get; set; }
            public string MuncipalAccountDocumentPath { get; set; }
            public string ProofOfIncomeDocumentPath { get; set; }
            public string AffidavitDocumentPath { get; set; }
            public string StatementOfIncomeDocumentPath { get; set; }
            public string AttachedFilePath { get; set; }
            /// <summary>
            /// None of these fields has a validation attribute, so an empty submission binds
            /// without any model error.
            /// </summary>
            public string FirstName { get; set; } = string.Empty;
            public string LastName { get; set; } = string.Empty;
            public string IdentityNumber { get; set; } = string.Empty;
            public string AccountNo { get; set; } = string.Empty;
            public string Comments { get; set; } = string.Empty;
            public string AccountHolderId { get; set; } = string.Empty;
            public string LatestMunicipalAccount { get; set; } = string.Empty;
            public string ProofOfIncome { get; set; } = string.Empty;
            public string Affidavit { get; set; } = string.Empty;
            public string StatementOfIncome { get; set; } = string.Empty;
            public string Title { get; set; } = string.Empty;
            public string FirstNameA { get; set; } = string.Empty;
            public string MiddleNameA { get; set; } = string.Empty;
            public string SurNameA { get; set; } = string.Empty;
            public string Gender { get; set; } = string.Empty;
            public string MaritalStatus { get; set; } = string.Empty;
            public string ResidentialAddress { get; set; } = string.Empty;
            public string PostalAddress { get; set; } = string.Empty;
            public string Cellphone { get; set; } = string.Empty;
            public string EmailAddress { get; set; } = string.Empty;
            public string NumberOfPeople { get; set; } = string.Empty;
            public string AccountNoB { get; set; } = string.Empty;
            public string TownName { get; set; } = string.Empty;
            public string WardNo { get; set; } = string.Empty;
            public string NoOfRooms { get; set; } = string.Empty;
            public string StandNo { get; set; } = string.Empty;
            public string NoOfStructures { get; set; } = string.Empty;
            public string OwnerTenant { get; set; } = string.Empty;
            public string RentPart { get; set; } = string.Empty;
            public string TypeOfDwelling { get; set; } = string.Empty;
            public string Electricity { get; set; } = string.Empty;
            public string MonthlyElectricalSpend { get; set; } = string.Empty;
            public string ElectricityUse { get; set; } = string.Empty;
            public string Water { get; set; } = string.Empty;
            public string TypeWaterAccess { get; set; } = string.Empty;
            public string Sanitation { get; set; } = string.Empty;
            public string SanitationType { get; set; } = string.Empty;
            /// <summary>
            /// Household members are two fixed slots, each with an id number, name, employment text
            /// and income text.
            /// </summary>
            public string IDNo1 { get; set; } = string.Empty;
            public string Person1Name { get; set; } = string.Empty;
            public string Person1Employed { get; set; } = string.Empty;
            public string Person1Income { get; set; } = string.Empty;
            public string IdNo2 { get; set; } = string.Empty;
            public string Person2Name { get; set; } = string.Empty;
            public string Person2Employed { get; set; } = string.Empty;
            public string Person2Income { get; set; } = string.Empty;
            public string Declaration { get; set; } = string.Empty;
            /// <summary>
            /// Declaration and Signature are plain text like the rest of the form.
            /// </summary>
            public string Signature { get; set; } = string.Empty;
        }
        /// <summary>
        /// Business registration form with three uploaded files and their matching path strings.
        /// </summary>
        public class BussinessRegisterViewModel
        {
            /// <summary>
            /// Date and DateOfficial are DateTime values, while DateApplicant is a string.
            /// </summary>
            public DateTime Date { get; set; }
            public IFormFile IdDocument { get; set; }
            public IFormFile CompanyDocuments { get; set; }
            public IFormFile LeaseContract { get; set; }
            public DateTime DateOfficial { get; set; }
            public string PropertyNumber { get; set; } = string.Empty;
            public string AccountNumber { get; set; } = string.Empty;
            public string Deposit { get; set; } = string.Empty;
            public string WaterConsumption { get; set; } = string.Empty;
            public string ElectricityBusiness { get; set; } = string.Empty;
            public string Power { get; set; } = string.Empty;
            public string Payment { get; set; } = string.Empty;
            public string FinancialInstitution { get; set; } = string.Empty;
            public string AccountNumberFinancial { get; set; } = string.Empty;
            public string FullNameFirm { get; set; } = string.Empty;
            public string TradingAs { get; set; } = string.Empty;
            public string RegistrationNumber { get; set; } = string.Empty;
            public string Landlord { get; set; } = string.Empty;
            public string VatNumber { get; set; } = string.Empty;
            public string Partners { get; set; } = string.Empty;
            public string LegalPersons { get; set; } = string.Empty;
            public string RegisteredOffice { get; set; } = string.Empty;
            public string BusinessAddress { get; set; } = string.Empty;
            public string ServiceAddress { get; set; } = string.Empty;
            public string PostalAddress { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            /// <summary>
            /// Unlike RegisterViewModel, the path strings here default to empty rather than null.
            /// </summary>
            public string IdDocumentPath { get; set; } = string.Empty;
            public string CompanyDocumentsPath { get; set; } = string.Empty;
            public string LeaseContractPath { get; set; } = string.Empty;
            public string SignatureApplicant { get; set; } = string.Empty;
            public string DateApplicant { get; set; } = string.Empty;
            public string SignatureOfficial { get; set; } = string.Empty;
            public string Auditor { get; set; } = string.Empty;
            public string PhoneNumber { get; set; } = string.Empty;
            /// <summary>
            /// There are no validation attributes here either, so every field binds as sent.
            /// </summary>
            public string Directors { get; set; } = string.Empty;
        }
        /// <summary>
        /// Adds the requester's email, name and phone number, each defaulting to empty, to the
        /// fields inherited from PaymentArrangements.
        /// </summary>
        public class PaymentArrangementModelWithUserDetails : PaymentArrangements
        {
            public string Email { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
            public string PhoneNumber { get; set; } = string.Empty;

        }
    }
}
