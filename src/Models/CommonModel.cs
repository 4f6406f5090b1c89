/*
 * Defines the data shapes passed between the portal's pages, API calls and database layer: account
 * statements, bills, meter readings, tariffs, issues, indigent applications, registration, login,
 * chat and payment records. Every type is nested inside one outer class, and none of them declares
 * a method, so they carry values only and put no order on calls. Some shapes are built from
 * others, such as the statement container that holds address lists, ageing buckets and tariff
 * lines, or the indigent application that groups a holder, a stand, finances, assets, income and
 * attachments. Properties that start as empty strings or new objects can be read without a null
 * check. Those left without a starting value are null, or zero for value types, until a caller or
 * a binder sets them.
 */
using Quartz.Logging;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using CynoTix.RMSAPIS.Model.RequestDTO;
using System.ComponentModel.DataAnnotations;


namespace CynoTix.Models
{
    /// <summary>
    /// The outer class has no members of its own and only acts as a container, so code outside it
    /// names these types as CommonModel.ApiResponse, CommonModel.Bills and so on, or brings them in
    /// with a using static directive.
    /// </summary>
    public class CommonModel
    {
        public class ApiResponse
        {
            /// <summary>
            /// Status code paired with a text message. ResponseModel below has the same pair but
            /// calls the text Msg, so the two are not interchangeable when serialised by property
            /// name.
            /// </summary>
            public int Code { get; set; }
            public string Message { get; set; }
        }
        public class StatementViewModel
        {
            /// <summary>
            /// Each BillMonthss entry carries both a display string and a numeric month, so one
            /// list can fill a month selector with labels and values.
            /// </summary>
            public List<BillMonthss> billMonth { get; set; }
            public string AccountNumber { get; set; }
            public string ContactDetails { get; set; }
        }
        public class ResponseModel
        {
            /// <summary>
            /// Code and Msg are plain values with no defaults: an unset Code reads as 0 and an
            /// unset Msg as null.
            /// </summary>
            public int Code { get; set; }
            public string Msg { get; set; }

        }
        /// <summary>
        /// Inherits Code and Msg from ResponseModel, so one object carries the result status
        /// together with the account and contact text.
        /// </summary>
        public class TermsConditionModel: ResponseModel
        {
            public string Account { get; set; }
            public string Contact { get; set; }
        }
        public class ObtadorDataModel
        {
            /// <summary>
            /// TotalAmount and CurrentAmount are separate decimals; nothing in this class computes
            /// one from the other or from TotalAmountWithVat, which is held as a string.
            /// </summary>
            public decimal TotalAmount { get; set; }
            public decimal CurrentAmount { get; set; }
            /// <summary>
            /// Extr999Data holds a list of rows, while Extr999 further down holds a single row of
            /// the same type. Both start as new objects, so neither is null unless a caller assigns
            /// null.
            /// </summary>
            public List<Extrtran999> Extr999Data { get; set; } = new List<Extrtran999>();
            public string BillMonth { get; set; } = string.Empty;
            public string DueDate { get; set; } = string.Empty;
            public string StatementDate { get; set; } = string.Empty;
            public Bdp92001 bdpData { get; set; } = new Bdp92001();
            public CustomersEasyPay EasyPayNumer { get; set; } = new CustomersEasyPay();
            public string Template { get; set; } = string.Empty; 
            /// <summary>
            /// QRCodeBase64, TotalAmountWithVat and the lists for readings, arrangements,
            /// parent-child entries and tariffs have no starting value, so they stay null until
            /// assigned. Code that reads them must check for null, unlike the properties above that
            /// start as empty strings or new objects.
            /// </summary>
            public string QRCodeBase64 { get; set; }
            public BP752 CustomerInfo { get; set; } = new BP752();           
            public List<CustomerAddress> Address { get; set; } = new List<CustomerAddress>();
            public Extrtran999 Extr999 { get; set; } = new Extrtran999();
            public string TotalAmountWithVat { get; set; }
            public List<ReadinListModel> MeterReadingData { get; set; }
            public List<Arrangement> Arrangements {  get; set; }
            /// <summary>
            /// The property has the same name as the nested ParentChild type. C# allows this, and
            /// inside this class the name resolves to the property or the type depending on where
            /// it is used.
            /// </summary>
            public List<ParentChild> ParentChild {  get; set; }
            public List<TariffData> tariffData { get; set; }
            /// <summary>
            /// Declared nullable, so a statement can be built with no ageing breakdown at all.
            /// </summary>
            public AgeingModel? ageingData { get; set; }
            

        }
        public class DescriptionNames
        {
            public string descriptionNames { get; set; }
        }
        public class Arrangement
        {
            /// <summary>
            /// Date is a preformatted string, not a DateTime, so these rows sort and compare as
            /// text unless they are parsed first.
            /// </summary>
            public string Date {  get; set; }
            public string Description {  get; set; }
            public decimal Amount {  get; set; }
        }
        public class ParentChild
        {
            public string Date {  get; set; }
            public string AccountNumber {  get; set; }
            public decimal Amount {  get; set; }
        }
        public class CustomerAddress
        {
            /// <summary>
            /// Up to five postal lines plus a postcode, all starting empty, so an address with
            /// fewer lines leaves the rest as "" rather than null.
            /// </summary>
            public string PostAddress1 { get; set; } = string.Empty;
            public string PostAddress2 { get; set; } = string.Empty;
            public string PostAddress3 { get; set; } = string.Empty;
            public string PostAddress4 { get; set; } = string.Empty;
            public string PostAddress5 { get; set; } = string.Empty;
            public string Postcode { get; set; } = string.Empty;
        }
        public class Description
        {
            public string DescriptionName { get; set; }
            public string Name { get; set; }
        }
        public class UserRegister
        {
            /// <summary>
            /// TypeofId is an int with no default, so an unset value reads as 0.
            /// </summary>
            public int TypeofId { get; set; }
            public string IDNumber { get; set; }
            public string OTP { get; set; }
            public string Mobile { get; set; }
        }
        public class Dashboard
        {
            /// <summary>
            /// Whole-number counters for a summary view. The class does not check that Approved,
            /// Rejected and the other counts add up to Total, or that Male plus Female equals
            /// Total.
            /// </summary>
            public int Total { get; set; }
            public int Approved { get; set; }
            public int NewIndigents { get; set; }
            public int NewUSer { get; set; }
            public int Rejected { get; set; }
            public List<CustomerList> list { get; set; }
            public int Male { get; set; }
            public int Female { get; set; }
        }
        public class CustomerList
        {
            public int Id { get; set; }
            public string IDNumber { get; set; }
            public string AccountNo { get; set; }
            /// <summary>
            /// SubmissionDaate holds the date as a nullable DateTime, and SubmissionDate holds it
            /// as text. They are separate properties, and neither is filled from the other here.
            /// </summary>
            public DateTime? SubmissionDaate { get; set; }
            public string SubmissionDate { get; set; }
            public string Name { get; set; }
            public string DOB { get; set; }
            public string Status { get; set; }
            public string Gender { get; set; }
            /// <summary>
            /// Status is text and StatusId is its numeric form. The class does not keep the two in
            /// step.
            /// </summary>
            public int StatusId { get; set; }
            public int Age {  get; set; }
        }
        public class DashboardModel
        {
            /// <summary>
            /// TotalBalance is a double while TotalAmount is a decimal, so values moved between
            /// them go through a numeric conversion.
            /// </summary>
            public double TotalBalance { get; set; }
            public decimal TotalAmount { get; set; }
            public string LastStatement { get; set; }
            /// <summary>
            /// LastStatementDate and LastTransactionDate are non-nullable DateTime values, so when
            /// unset they read as DateTime.MinValue rather than null. LastTransaction is nullable,
            /// so a missing amount can be told apart from a zero one.
            /// </summary>
            public DateTime LastStatementDate { get; set; }
            public decimal? LastTransaction { get; set; }
            public DateTime LastTransactionDate { get; set; }
            /// <summary>
            /// Starts as an empty list, so the view can loop over bills without a null check when
            /// an account has none.
            /// </summary>
            public List<BillsModel> bills { get; set; } = new List<BillsModel>();
            public string BillNo { get; set; }
            public string Dueby { get; set; }
            public string AccountNo { get; set; }
            public string billmonth { get; set; }
            public string CellNo { get; set; }
            public string Email { get; set; }
            public string EasyPayNumber { get; set; }
            public string Name { get; set; }
        }
        public class BillMonth
        {
            public string AccountNo { get; set; }
            /// <summary>
            /// The bill month is held as a double here. Bills below uses an int for the same idea,
            /// so values passed between these types must be converted.
            /// </summary>
            public double Month { get; set; }
        }
        public class BillMonthss
        {
            public string? AccountNo { get; set; }
            /// <summary>
            /// Month is optional display text, while billMonth is the numeric key that the dropdown
            /// shape below also uses.
            /// </summary>
            public string? Month { get; set; }
            public double billMonth { get; set; }
        }
        public class BillMonthDropDown
        {
            public string Months { get; set; }
            public double BillMonth { get; set; }
        }
        public class Bills
        {
            public int RowID { get; set; }
            public int MeterId { get; set; }
            public string MeterNo { get; set; }
            public string TrxnNo { get; set; }
            public string Billpdf { get; set; }
            /// <summary>
            /// Reading and CurrentAmount are non-nullable, while most other amounts and dates are
            /// nullable, so only the nullable ones can say "no value" apart from zero.
            /// </summary>
            public int Reading { get; set; }
            public DateTime? ReadingDate { get; set; }
            public DateTime? LastReading { get; set; }
            public decimal? LastBillAmount { get; set; }
            public decimal CurrentAmount { get; set; }
            public decimal? DueAmount { get; set; }
            public decimal? AmountPaid { get; set; }
            public decimal? IncentiveAmount { get; set; }
            public decimal TotalAmount { get; set; }
            public DateTime? BillDate { get; set; }
            public DateTime? LastDate { get; set; }
            public int billmonth { get; set; }
            public string UniqueId { get; set; }
            /// <summary>
            /// Selected defaults to false and marks a row chosen in a list, for example for
            /// download or payment.
            /// </summary>
            public bool Selected { get; set; }
        }
        public class WaterMeterings
        {

            /// <summary>
            /// Both lists are nullable and start as null, so a screen with no tariff or reading
            /// data gets null, not an empty list.
            /// </summary>
            public List<TariffData>? tariffDataum { get; set; }
            public List<ReadinListModel>? waterDatam { get; set; }
            public string AccountNumber {  get; set; }

        }
        public class ReadinListModel
        {
            /// <summary>
            /// Every text field is a nullable string, while the numeric fields are doubles that
            /// read 0 when unset, so a missing consumption value cannot be told apart from a real
            /// zero.
            /// </summary>
            public string? id { get; set;}
            public string? AccountNo { get; set; }
            public string? MeterReference { get; set; }
            public string? TransactionsDate { get; set; }
            public string? ReadingDate { get; set; }
            public string? MeterReading { get; set; }
            public string? Month { get; set; }
            public string? Name { get; set; }
            public string? MeterStatus { get; set; }
            public double MeterDistance { get; set; }  
            public double Consumption { get; set; }
            public double PredictedConsumption { get; set; }
            public double AverageConsumption { get; set; }
            /// <summary>
            /// MeterImage is held as a string, such as a path or an encoded image, not as a file
            /// upload.
            /// </summary>
            public string? MeterImage {  get; set; }
        }
        public class IssueModel
        {
            /// <summary>
            /// All text fields start empty, so a new or partly bound issue never has null strings.
            /// </summary>
            public string RowId { get; set; } = string.Empty;
            public string MeterNum { get; set; } = string.Empty;
            public string Route { get; set; } = string.Empty;
            public string Category { get; set; } = string.Empty;
            public string details { get; set; } = string.Empty;
            public string Type { get; set; } = string.Empty;
            public string Issue { get; set; } = string.Empty;
            public string IssueId { get; set; } = string.Empty;
            public string Date { get; set; } = string.Empty;
            public string Image { get; set; } = string.Empty;
            public string status { get; set; } = string.Empty;
            public int UserId { get; set; }
            /// <summary>
            /// IFormFile is the ASP.NET Core type for an uploaded file in a multipart form. It is
            /// nullable, so an issue can be submitted without an image.
            /// </summary>
            public IFormFile? fileImage { get; set; }
           
        }
        public class RegisterModel
        {
            public string? FirstName { get; set; }
            /// <summary>
            /// The Required attribute makes model validation fail with this message when LastName
            /// is missing or empty. FirstName and Email carry no such attribute and may be left
            /// out.
            /// </summary>
            [Required(ErrorMessage = "* Last Name is Required")]
            public string? LastName { get; set; }
            public string? Email { get; set; }
            /// <summary>
            /// Starts as an empty list, so one registration can hold any number of account numbers,
            /// including none.
            /// </summary>
            public List<string> AccountNumbers { get; set; } = new List<string>();
            public int RowId { get; set; }
            public string? Title { get; set; }

            public string? DOB { get; set; }
            /// <summary>
            /// Phone is required in the same way, and IDNumber further down is too. TypeofId is a
            /// nullable int with no attribute.
            /// </summary>
            [Required(ErrorMessage = "* Phone no. is Required")]
            public string? Phone { get; set; }
            public int? TypeofId { get; set; }
            [Required(ErrorMessage = "* Identity number is Required")]
            public string? IDNumber { get; set; }
            public string? ProfilePic { get; set; }
            /// <summary>
            /// Holds an optional ApiResponse, so the same object can carry the user's data back
            /// together with an error code and message.
            /// </summary>
            public  ApiResponse? Error { get; set; }

        }
       public class customerAccountInfoModel
        {
           public int RowId { get; set; }
           public string? IdNumber { get; set; }
           public int userId {  get; set; }
           /// <summary>
           /// Every address, meter and photo field is a nullable string, so any of them may be
           /// missing. Only RowId and userId are value types, which read 0 when unset.
           /// </summary>
           public string ?Accountno { get; set; }
            public string? AddressLine1 { get; set; }  
            public string? AddressLine2 { get; set; }
            public string ?Suburb { get; set; }
            public string? City { get; set; }
            public string? UnitNumber { get; set; }
            public string? PostalCode { get; set; }
            public string? Name { get; set; }
            public string? Province { get; set; }
            public string? Contact { get; set; }
            public string? Email { get; set; }
            public string? WaterMeterNo { get; set; }
            public string ?Watermeter_CIUno { get; set; }
            /// <summary>
            /// The meter readings are stored as text, not numbers, so any calculation on them must
            /// parse them first.
            /// </summary>
            public string? Current_WatermeterReading    { get; set; }
            public string? Photo_ofWaterMeter { get; set; }
            public string? Photo_ofWaterCIU { get; set; }
            public string ?PurchaseTypeWaterm { get; set; }
            public string ?Electrical_meterno { get; set; }
            public string? Electrical_CIUno { get; set; }
            public string? PhotoElectricMeter { get; set; }
            public string ?PhotoofElectricCIU { get; set; }
           public string? Current_ElectricMeterReading { get; set; }
           public string? Purchasetype_electricMeter { get; set; }
           public string? Indigent { get; set; }
           public string? PhoneNumber { get; set; }
           /// <summary>
           /// Nullable, so a record that has never been updated can leave this as null.
           /// </summary>
           public DateTime? updatedat { get; set; }


        }
        public class UserDetails
        {
            public int Id { get; set; }
            /// <summary>
            /// Title is an int here, while RegisterModel and AccountHolder hold Title as a string.
            /// </summary>
            public int Title { get; set; }
            public string FirstName { get; set; } = string.Empty;
            public string LastName { get; set; } = string.Empty;
            public string DOB { get; set; } = string.Empty;
            public string AccountNo { get; set; } = string.Empty;
            public string PhoneNumber { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            /// <summary>
            /// OTP and ChatId sit beside the profile fields and start empty like the rest of the
            /// strings.
            /// </summary>
            public string OTP { get; set; } = string.Empty;

            public string ChatId { get; set; } = string.Empty;

        }
        public class UploadExcelModel
        {
            public string? AccountNo { get; set; }
            /// <summary>
            /// Pairs an account number with a URL string. Both are nullable.
            /// </summary>
            public string? URL { get; set; }
        }
        public class IndigentRegister_Request
        {
            /// <summary>
            /// A flat version of an indigent application. The nested shape that follows splits the
            /// same kind of data into sections.
            /// </summary>
            public int RowId { get; set; }
            public string Title { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string SurName { get; set; }
            public string IDNumber { get; set; }
            public string AccountNumber { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public string Address { get; set; }
            public DateTime? createdOn { get; set; }
            public DateTime? updatedOn { get; set; }
            /// <summary>
            /// municipalityId and Status are nullable ints, so an application may exist before
            /// either is set.
            /// </summary>
            public int? municipalityId { get; set; }
            public int? Status { get; set; }
        }
        public class IndigentRegister
        {
            /// <summary>
            /// Groups one application into sections: holder, stand, financial declarations, assets,
            /// income and attachments. None of the sections is created by default, so each is null
            /// until assigned.
            /// </summary>
            public int customerId { get; set; }
            public AccountHolder accountHolder { get; set; }
            public STAND STAND { get; set; }
            public FINANCIAL_ASPECTS FINANCIAL_ASPECTS { get; set; }
            public IMMOVABLE_ASSETS IMMOVABLE_ASSETS { get; set; }
            public MONTHLY_INCOME MONTHLY_INCOME { get; set; }
            public ATTACHEMENT ATTACHEMENTS { get; set; }
        }
        public class ATTACHEMENT
        {
            /// <summary>
            /// Each attachment is held as a path string. Nothing here checks that a path exists.
            /// </summary>
            public string MunicipalAccDocPath { get; set; }
            public string AccHolderDocPath { get; set; }
            public string ProofOfIncomeDocPath { get; set; }
            public string AffidavitOfFinancialStatusDocPath { get; set; }
            public string MonthlyIncomeDocPath { get; set; }
        }
        public class AccountHolder
        {
            public int customerID { get; set; }
            public string Title { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string SurName { get; set; }
            public string DOB { get; set; }
            public string Email { get; set; }
            public string Phone { get; set; }
            public string IdNumber { get; set; }
            public string Gender { get; set; }
            public string MeritalStatus { get; set; }
            /// <summary>
            /// Age is held separately from DOB, and this class does not compute one from the other.
            /// </summary>
            public int Age { get; set; }
            public string SubmittedDate { get; set; }
            public string Status { get; set; }
            public string Agentname { get; set; }
        }
        public class STAND
        {
            public int Id { get; set; }
            public string ResAddressLine { get; set; }
            public string PostalAddress { get; set; }      
            public int? NoofPepleinProperty { get; set; }
            /// <summary>
            /// AccountNo is a nullable int here, while most other shapes hold account numbers as
            /// strings, so leading zeros or letters cannot be kept in this field.
            /// </summary>
            public int? AccountNo { get; set; }
            public string TownName { get; set; }
            public int? WordNo { get; set; }
            public int? StandNo { get; set; }
            public string houseDetails { get; set; }
            public int? NoOfRooms { get; set; }
            public int? NoOfStrcture { get; set; }
            public string TyoeOfDwelling { get; set; }
            public string Owner_Tentent {  get; set; }
            public string Dwelling {  get; set; }
            /// <summary>
            /// IncomeReceived is a nullable decimal, so an unknown amount stays null instead of
            /// reading 0.
            /// </summary>
            public decimal? IncomeReceived { get; set; }
            // Electricity
            public string E_meter_onStand {  get; set; }
            /// <summary>
            /// The E_ fields describe the stand's electricity. The yes/no flags default to false,
            /// so an unanswered question reads the same as "no".
            /// </summary>
            public string E_typePrepaid {  get; set; }
            public string E_meterNo {  get; set; }
            public string E_MeterPic { get; set; }
            public string E_scan {  get; set; }
            public decimal? E_averageSpendOnElectricity { get; set; }
            public bool E_ForCooking {  get; set; }
            public bool E_TV { get; set; }
            public bool E_Radio { get; set; }
            public bool E_Lighting { get; set; }
            public bool E_Geyser { get; set; }
            // Water
            public string W_TypeofSupply { get; set; }
            /// <summary>
            /// The W_ flags describe the water supply next to the W_TypeofSupply text. This class
            /// does not force only one flag to be true.
            /// </summary>
            public bool W_NoAccess { get; set; }
            public bool W_CommunalTap { get; set; }
            public bool W_CONVENTIONAL_METER { get; set; }
            public bool W_Prepaid { get; set; }
            public bool W_Refuse_Removal { get; set; }
            // Sanatitation
            public string Sanitation { get; set; }
            /// <summary>
            /// The S_ flags give the sanitation type beside the free-text Sanitation field. As with
            /// the water flags, more than one may be set.
            /// </summary>
            public bool S_WATERBORNE { get; set; }
            public bool S_Vip { get; set; }
            public bool S_Bicket { get; set; }
            public bool S_Other { get; set; }
            /// <summary>
            /// Nullable link back to the customer. Other sections of the application carry the same
            /// kind of CustomerId.
            /// </summary>
            public int? CustomerId { get; set; }
        }
        
        public class FINANCIAL_ASPECTS
        {
            public int Id { get; set; }
            /// <summary>
            /// Each declaration is a bool that defaults to false, so a form that never sets it
            /// reads as not agreed.
            /// </summary>
            public bool NOT_OWN_OTHER_PROPERTY { get; set; }
            public bool COUNCIL_OFFICER_CAN_CONDUCT_AUDIT { get; set; }
            public bool AWARE_FALSE_DECLARATION { get; set; }
            public bool AGREE_WATER_SUPPLY { get; set; }
            /// <summary>
            /// ACKNOWLEDGE_AMOUNT is text and RESPECT_AS_AT is a nullable date, so the amount is
            /// not checked as a number here.
            /// </summary>
            public string ACKNOWLEDGE_AMOUNT { get; set; }
            public DateTime? RESPECT_AS_AT { get; set; }
            public bool INTEREST_ACCRUED_AT_STANDARD_INTEREST_RATE { get; set; }
            public string SIGNED_AT { get; set; }
            public string GPSLocal { get; set; }
            public string User_Signature { get; set; }
            public string Pic { get; set; }
            public string Scan { get; set; }
            public int? CustomerId { get; set; }
        }
        public class IMMOVABLE_ASSETS
        {
            public int Id { get; set; }
            /// <summary>
            /// Four asset slots are held as repeated fields with the suffixes none, 1, 2 and 3.
            /// This gives a fixed capacity of four rows, and a fifth asset has nowhere to go
            /// without new fields.
            /// </summary>
            public string DESCRIPTION { get; set; }
            public decimal? value { get; set; }
            public string MONTHLY_REPAYMENTS { get; set; }

            public int Id1 { get; set; }
            public string DESCRIPTION1 { get; set; }
            public decimal? value1 { get; set; }
            public string MONTHLY_REPAYMENTS1 { get; set; }

            public int Id2 { get; set; }
            public string DESCRIPTION2 { get; set; }
            public decimal? value2 { get; set; }
            public string MONTHLY_REPAYMENTS2 { get; set; }

            public int Id3 { get; set; }
            public string DESCRIPTION3 { get; set; }
            public decimal? value3 { get; set; }
            public string MONTHLY_REPAYMENTS3 { get; set; }

        }
        public class MONTHLY_INCOME
        {
            /// <summary>
            /// Income follows the same four-slot pattern as the assets: fields with no suffix, then
            /// 1, 2 and 3, each with its own nullable CustomerId.
            /// </summary>
            public string IdNumber { get; set; }
            public string InitialsAndSurname { get; set; }
            public string Employed { get; set; }
            /// <summary>
            /// TotalIncome is text in every slot, so totals across the slots must be parsed before
            /// adding.
            /// </summary>
            public string TotalIncome { get; set; }
            public int? CustomerId { get; set; }

            public string IdNumber1 { get; set; }
            public string InitialsAndSurname1 { get; set; }
            public string Employed1 { get; set; }
            public string TotalIncome1 { get; set; }
            public int? CustomerId1 { get; set; }

            public string IdNumber2 { get; set; }
            public string InitialsAndSurname2 { get; set; }
            public string Employed2 { get; set; }
            public string TotalIncome2 { get; set; }
            public int? CustomerId2 { get; set; }

            public string IdNumber3 { get; set; }
            public string InitialsAndSurname3 { get; set; }
            public string Employed3 { get; set; }
            public string TotalIncome3 { get; set; }
            public int? CustomerId3 { get; set; }
        }
        public class IndigentSMS
        {
            public string Title { get; set; }
            public string Name { get; set; }
            public string Surname { get; set; }
            public string IdNumber { get; set; }
            public string mobile {  get; set; }
            /// <summary>
            /// Fields used to build an application notice sent to a mobile number, with the
            /// application number as a string.
            /// </summary>
            public string AppicationNo {  get; set; }  
        }
        public class BillHistory
        {
            /// <summary>
            /// AccountNumber, HolderName and Email start empty. Status is an AccountStatus enum,
            /// which defaults to the enum's zero value when unset.
            /// </summary>
            public string AccountNumber { get; set; } = string.Empty;
            public string HolderName { get; set; } = string.Empty;
            public string Email {  get; set; } = string.Empty;
            public AccountStatus Status { get; set; }
        }
        public class BillsModel
        {
            public string AccountNumber { get; set; }
            /// <summary>
            /// Pairs an account with a numeric bill month. DashboardModel uses it for its list of
            /// bills.
            /// </summary>
            public double BillMonth { get; set; }
        }
        public class AcceptingIdModel
        {
            /// <summary>
            /// Carries only an id, so an endpoint can take a bare identifier in a request body.
            /// </summary>
            public int id { get; set; }
        }
        public class PaymentArrangementsDetails
        {
            public string Name {  get; set; }
            /// <summary>
            /// Amount is a string here, while PaymentArrangementListViewModel holds an amount as a
            /// decimal.
            /// </summary>
            public string Amount { get; set; }
            public int Status { get; set; }
        }
        public class IssuesDetails
        {
            public string Name {  get; set; }
            public string IssuesType { get; set; }
            public string Description { get; set; }
            public string Details { get; set; }
            public string ImagePath { get; set; }
            /// <summary>
            /// Status uses the IssueStatus enum. ResolveComment is nullable, so an unresolved issue
            /// may have none.
            /// </summary>
            public IssueStatus Status { get; set;}
            public DateTime Date {  get; set; }
            public string? ResolveComment { get; set; }

        }
        public class DashboardViewModel
        {
            /// <summary>
            /// None of the three members is initialised, so each is null until the caller fills it.
            /// </summary>
            public List<PaymentArrangementsDetails> PaymentArrangements { get; set; }
            public List<IssuesDetails> AccountIssues {  get; set; }
            /// <summary>
            /// The outer key picks a chart or series, and each inner dictionary maps a label to a
            /// count, so one object can feed several charts.
            /// </summary>
            public Dictionary<string, Dictionary<string, int>> ChartDataum {  get; set; }


        }
        public class GroupedEmailData
        {
            /// <summary>
            /// One entry per email address. The Accounts list gathers every account sent to that
            /// address, so one message can cover many accounts.
            /// </summary>
            public string EmailAddress { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
            public string Phone { get; set; } = string.Empty;
            public List<string> Accounts { get; set; } = new List<string>();
        }
        public class EmailDataObject
        {
            /// <summary>
            /// Nesting the html string inside statements makes the serialised form an object with a
            /// statements member that holds html. The default instance keeps statements non-null.
            /// </summary>
            public EmailStatement statements { get; set; } = new EmailStatement();
        }
        public class EmailStatement
        {
            public string html { get; set; } = string.Empty;
        }


        public class OTPRequestModel
        {
            public string? phoneNumber { get; set; }
            public string? email { get; set; }
            /// <summary>
            /// reqType is an int with no default, so a request that leaves it out reads as 0.
            /// </summary>
            public int reqType { get; set; }
        }
        public class UserRegistrationModel
        {
            public string firstName { get; set; } = string.Empty;
            public string lastName { get; set; } = string.Empty;
            public string email { get; set; } = string.Empty;
            public string phoneNumber { get; set; } = string.Empty;
            public string idNumber { get; set; } = string.Empty;
            /// <summary>
            /// DOB is nullable, so registration can go ahead without a date of birth.
            /// </summary>
            public DateTime? DOB { get; set; }
            public int userType { get; set; }
            public string otp {  get; set; } = string.Empty;
            /// <summary>
            /// Defaults to false, so the terms checkbox reads as unchecked unless the request sets
            /// it.
            /// </summary>
            public bool IsTermAndCondChecked { get; set; }
          
        }
        public class NewAccountModel
        {
            /// <summary>
            /// Links an existing user id to a new account number and holder name. Both strings
            /// start empty.
            /// </summary>
            public int UserId { get; set; }
            public string AccountNo { get; set; } = string.Empty;
            public string AccountHolderName { get; set; } = string.Empty;
        }
        public class SelfServiceLogin
        {
            /// <summary>
            /// Both fields are nullable, so a login can be asked for by email, by phone number, or
            /// both.
            /// </summary>
            public string? email { get; set; }
            public string? phoneNumber { get; set; }
        }
        public class LoginRequestModel
        {
            public string? Email { get; set; }
            public string? PhoneNumber { get; set; }
            /// <summary>
            /// Carries the one-time code together with the identifier it was sent to.
            /// </summary>
            public string? OTP { get; set; }
        }
        public class PaginatedResult<T>
        {
            /// <summary>
            /// TotalRecords is a separate number from Data.Count, and the class does not tie them,
            /// so a page can hold fewer items than the total it reports. Data has no starting value
            /// and is null until set.
            /// </summary>
            public int TotalRecords { get; set; }
            public List<T> Data { get; set; }
        }
        public class TariffData
        {
            public string? Description { get; set; }
            public string? DescriptionNames { get; set; }
            /// <summary>
            /// Period and Readings are nullable nested objects, while Tariffs is a non-nullable
            /// list with no initialiser, so it is still null until assigned.
            /// </summary>
            public Period? Period { get; set; }
            public Readings? Readings { get; set; }
            public List<string> Tariffs { get; set; }
            public string? amount { get; set; }
            /// <summary>
            /// amount and BillMonth are nullable strings, so one tariff line can carry text values
            /// from any source.
            /// </summary>
            public string? BillMonth { get; set; }

        }
        public class Period
        {
            /// <summary>
            /// Start and end dates are held as strings, not DateTime.
            /// </summary>
            public string StartDate { get; set; }
            public string EndDate { get; set; }
        }

        public class Readings
        {
            public string Start { get; set; }
            public string End { get; set; }
            /// <summary>
            /// Start, End and Kiloliter are strings, so consumption must be parsed before any
            /// arithmetic.
            /// </summary>
            public string Kiloliter { get; set; }
        }
        public class ProfileViewModel
        {
            /// <summary>
            /// Combines the optional profile and account details so one view can show both. Either
            /// may be null.
            /// </summary>
            public  RegisterModel? CustomerProfile {  get; set; }
            public  customerAccountInfoModel? AccountInfo {  get; set; }
        }
        public class LoadChatModel
        {
            public string ChatId { get; set; } = string.Empty;
            public int userId { get; set; }
            /// <summary>
            /// Starts as an empty list, so a chat with no messages still gives a list to loop over.
            /// </summary>
            public List<ChatMessagesDto> ChatMessages { get; set; } = new List<ChatMessagesDto>();
        }
        public class ChatMessagesDto
        {
            public string ProfileImage { get; set; } = string.Empty;
            public int SenderUser { get; set; }
            /// <summary>
            /// firstchar holds text for the sender's initial next to ProfileImage. SenderUser and
            /// ReceiverUser are user ids.
            /// </summary>
            public string firstchar { get; set; } = string.Empty;
            public string Message { get; set; } = string.Empty;
            public int ReceiverUser { get; set; }
            public DateTime Timestamp { get; set; }
        }
        public class AgeingModel
        {
            /// <summary>
            /// The ageing buckets (current, 30, 60 and 90 days, plus deposit) are nullable strings,
            /// so a bucket with no amount can be left out.
            /// </summary>
            public string? Current { get; set; }
            public string? Day30 { get; set; }
            public string? Day60 { get; set; }
            public string? Day90 { get; set; }
            public string? Deposit { get; set; }
        }
        public class PaymentArrangementListViewModel
        {
            public decimal Amount { get; set; }

            public string AccountNo { get; set; } = string.Empty;
            /// <summary>
            /// EasyPayNumber is a long here, while DownloadPaymentArrangement and PopModel hold it
            /// as a string.
            /// </summary>
            public long EasyPayNumber { get; set; }
        }
        public class DownloadPaymentArrangement
        {
            /// <summary>
            /// Every field is a string that starts empty, including Amount and PaymentDate, so the
            /// object can be formatted straight into a document with no nulls.
            /// </summary>
            public string UserName { get; set; } = string.Empty;
            public string MerchantId { get; set; } = string.Empty;
            public string TerminalId { get; set; } = string.Empty;
            public string PaymentDate { get; set; } = string.Empty;
            public string Reference { get; set; } = string.Empty;
            public string EasyPayNumber { get; set; } = string.Empty;
            public string AccountNumber { get; set; } = string.Empty;
            public string Amount {  get; set; } = string.Empty;
            /// <summary>
            /// BaseUrl goes along with the payment fields, so the download can build links from the
            /// host it was given.
            /// </summary>
            public string BaseUrl { get; set; } = string.Empty;

        }
        public class CreateIssueViewModel
        {
            public string FirstName { get; set; } = string.Empty;
            public string LastName { get; set; } = string.Empty;
            public string Email { get; set; } = string.Empty;
            public string Phonenumber { get; set; } = string.Empty;
            public string Type { get; set; } = string.Empty;
            public string Issue { get; set; } = string.Empty;
            public string Details { get; set; } = string.Empty;
            /// <summary>
            /// FileImage is an optional upload, bound from a multipart form in the same way as
            /// IssueModel's image.
            /// </summary>
            public IFormFile? FileImage { get; set; }
        }
        /// <summary>
        /// Inherits every member of the Issues entity and adds the reporter's email, phone and
        /// name, so one object carries the issue with its contact details.
        /// </summary>
        public class HelpDeskModel : Issues
        {
            public string Email { get; set; } = string.Empty;
            public string PhoneNumber { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
        }
        public class PopModel
        {
            public int Id { get; set; }
            /// <summary>
            /// LastUpdatedAt has no default and reads as DateTime.MinValue until set. CreatedAt
            /// below does have a default.
            /// </summary>
            public DateTime LastUpdatedAt { get; set; }
            public string MerchantId { get; set; } = string.Empty;
            public string TerminalId { get; set; } = string.Empty;
            public string PaymentDate { get; set; } = string.Empty;
            public string Reference { get; set; } = string.Empty;
            public string EasyPayNumber { get; set; } = string.Empty;
            public string AccountNumber { get; set; } = string.Empty;
            public string Amount { get; set; } = string.Empty;
            public string EchoData { get; set; } = string.Empty;
            /// <summary>
            /// Set to the current UTC time when the object is constructed. A value supplied later
            /// by a binder or deserialiser replaces it.
            /// </summary>
            public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
            public string AccountHolderName { get; set; } = string.Empty;

        }
        public class LogHistoryModel
        {
            public int status { get; set; }
            public string comment { get; set; } = string.Empty;
            public int RefernceId { get; set; }
            /// <summary>
            /// Ties a status and comment to a record through RefernceId and FormId, both ints that
            /// read 0 when unset.
            /// </summary>
            public int FormId {  get; set; }

        }

        public class DataModel
        {
            /// <summary>
            /// A count paired with its status label.
            /// </summary>
            public int count {  get; set; }
            public string Status { get; set; } = string.Empty;

        }
        /// <summary>
        /// Inherits all of Dictionary's behaviour with no members of its own. Add throws on a
        /// duplicate key while the indexer overwrites it, and keys use the default comparer, which
        /// is case sensitive.
        /// </summary>
        public class DashboardDataModel : Dictionary<string, DataModel>
        {
        }
        public class MeterFormDTO
        {
            public string AccountNumber { get; set; } = string.Empty;
            public string Meter { get; set; } = string.Empty;
            /// <summary>
            /// The photo is optional, so a reading can be sent either by image or by the
            /// MeterManual and Readings text.
            /// </summary>
            public IFormFile? MeterImage { get; set; } = null;
            public string MeterManual { get; set; } = string.Empty;
            public string MeterType { get; set; } = string.Empty;
            public string Readings { get; set; } = string.Empty;
            public string ImagePath { get; set; } = string.Empty;
            /// <summary>
            /// UserId is an int, so an unset value reads as 0.
            /// </summary>
            public int UserId { get; set; }
        }
        // Issues Module
        public class IssuesDTO
        {
            /// <summary>
            /// The same fields as IssuesDetails with an Id and UserId added, minus the reporter's
            /// Name. ResolveComment here starts empty rather than null.
            /// </summary>
            public int Id { get; set; }
            public string IssuesType { get; set; }
            public string Description { get; set; }
            public string Details { get; set; }
            public string ImagePath { get; set; }
            public IssueStatus Status { get; set; }
            public DateTime Date { get; set; }
            public string ResolveComment { get; set; } = string.Empty;
            public int UserId { get; set; }
        }
        public class SupportMeterFormDTO
        {
            /// <summary>
            /// Both lists start empty. Meter holds MeterFormsDTO items, a different type from the
            /// MeterFormDTO declared above.
            /// </summary>
            public List<IssuesDTO> Issues { get; set; } = new List<IssuesDTO>();
            public List<MeterFormsDTO> Meter { get; set; } = new List<MeterFormsDTO>();
        }
       

    }
}
