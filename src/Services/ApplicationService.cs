/*
 * Turns a submitted application form into a new ApplicationForm record, saves its three uploaded
 * files to disk and stores the record through the database context. SubmitForm copies every field
 * across, marks the record Submitted with timestamps, then calls SaveFileAsync once per upload in
 * a fixed order before adding and saving. SaveFileAsync hands back a web-relative path that goes
 * into the record, or an empty string when no file was sent. A refused file type throws, and
 * SubmitForm's catch turns that into a failed ResponseModel, so the record is not saved.
 */
using Microsoft.VisualBasic;
using CynoTix.DatabaseEntity;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.Enums;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using static CynoTix.Enums.ApplicationEnums;
using CynoTix.Services;
using System.Net.Http;

namespace CynoTix.Services
{
    public class ApplicationService : Interfaces.IApplicationService
    {
        /// <summary>
        /// Injected through the constructor; SubmitForm adds the new entity here and calls
        /// SaveChangesAsync on it.
        /// </summary>
        private readonly ApplicationDbContext _dbContext;
        // The document and image types the form asks for (signature, lease agreement, identity document).
        private static readonly string[] AllowedExtensions = { ".pdf", ".jpg", ".jpeg", ".png" };
        public ApplicationService(ApplicationDbContext dbContext)
        {
            this._dbContext = dbContext;
        }
        public async Task<ResponseModel> SubmitForm(ApplicationFormModel model)
        {
            // The response starts as Failed, so any path that never reaches a positive save count
            // returns failure with this message.
            ResponseModel response = new ResponseModel()
            {
                Code = (int)ResponseEnum.Failed,
                Msg = "Issue to submit the form please check all the fields"
            };
            try
            {
                CynoTix.DatabaseEntity.ApplicationForm res = new DatabaseEntity.ApplicationForm();
                res.UnitOrPropertyNo = model.UnitOrPropertyNo;
                res.AccountNo = model.AccountNo;
                res.DepositGuarantee = model.DepositGuarantee;
                res.Date = model.Date;
                res.Surname = model.Surname;
                res.FullNames = model.FullNames;
                res.IDorPassportNo = model.IDorPassportNo;
                res.HomeTel = model.HomeTel;
                res.CellNo = model.CellNo;
                res.EmailAddress = model.EmailAddress;
                res.EmployerName = model.EmployerName;
                res.EmployerTelNo = model.EmployerTelNo;
                res.SpouseName = model.SpouseName;
                res.SpouseIDNo = model.SpouseIDNo;
                res.SpouseCellNo = model.SpouseCellNo;
                res.SpouseEmployer = model.SpouseEmployer;
                res.SpouseEmployerTelNo = model.SpouseEmployerTelNo;
                res.OwnerOrTenant = model.OwnerOrTenant;
                res.ServiceAddress = model.ServiceAddress;
                res.SuppliedOrConnected = model.SuppliedOrConnected;
                res.ErfOrStandNo = model.ErfOrStandNo;
                res.MeterNosWaterElectricity = model.MeterNosWaterElectricity;
                res.ComplexNameFlatNo = model.ComplexNameFlatNo;
                res.SuburbOrTownship = model.SuburbOrTownship;
                res.PreviousAddress = model.PreviousAddress;
                res.ReferenceName = model.ReferenceName;
                res.ReferenceTelNo = model.ReferenceTelNo;
                res.Acknowledgement = model.Acknowledgement;
                // Every new application starts in Submitted status, and both timestamps take the
                // same local submission time.
                res.Status = ApplicationStatus.Submitted;
                res.CreatedAt = DateTime.Now;
                res.UpdatedAt = DateTime.Now;

                string uploadFolder = CommonURLs.ApplicationsDocsLocation;
                Helper.CommonHelper.EnsureDirectoryExists(uploadFolder);

                // The uploads are saved one after another. A missing or zero-length file stores an
                // empty path rather than failing, while a refused extension throws straight to the
                // catch below.
                res.ApplicantSignaturePath = await SaveFileAsync(model.ApplicantSignaturePath);
                res.LeaseAgreementPath = await SaveFileAsync(model.LeaseAgreementPath);
                res.IdentityDocument = await SaveFileAsync(model.IdentityDocument);

                _dbContext.ApplicationForms.Add(res);
                // SaveChangesAsync returns the number of rows written, so a successful insert of
                // the new form gives at least 1.
                int result = await _dbContext.SaveChangesAsync();  
                       
            

                // A count of zero leaves the initial Failed code and message in place.
                if (result > 0)
                {
                    response.Code = (int)ResponseEnum.Success;
                    response.Msg = "Successfully done";
                    return response;
                }
                return response;
            }
            catch (Exception)
            {
                // Any exception, from file saving or from the database, keeps the Failed code and
                // only changes the message.
                response.Msg = "Issue to submit the form, please try again";
                return response;
            }

        }
        /// <summary>
        /// Writes one uploaded file under wwwroot/BussinessFormDocuments with a freshly generated
        /// name and returns its web path, for example "/BussinessFormDocuments/" followed by 32 hex
        /// digits and ".pdf".
        /// </summary>
        private async Task<string> SaveFileAsync(IFormFile file)
        {
            if (file == null || file.Length == 0)
                return string.Empty;

            try
            {
                // Create uploads folder if it doesn't exist
                var uploadFolder = Path.Combine("wwwroot", "BussinessFormDocuments");
                // The folder path is relative, so it is resolved against the process's current
                // directory; CreateDirectory also creates wwwroot if it is absent.
                if (!Directory.Exists(uploadFolder))
                {
                    Directory.CreateDirectory(uploadFolder);
                }

                // The stored file gets a fresh unique name; only the client's extension is kept,
                // and only when it is one of the types the form asks for.
                var extension = Path.GetExtension(Path.GetFileName(file.FileName)).ToLowerInvariant();
                // Examples: "Scan.PDF" lowercases to ".pdf" and is accepted; "photo.gif" gives
                // ".gif" and is refused; a name with no extension gives "", which is not in the
                // list and is also refused.
                if (!AllowedExtensions.Contains(extension))
                    throw new InvalidDataException("File type not allowed: " + extension);
                // Format "N" gives 32 hex digits with no hyphens, so the stored name never
                // contains the client's file name.
                var fileName = Guid.NewGuid().ToString("N") + extension;
                if (string.IsNullOrWhiteSpace(fileName))
                    return string.Empty;

                var filePath = Path.Combine(uploadFolder, fileName);
                // The folder's full path is given exactly one trailing separator, so the prefix
                // test cannot match a sibling folder whose name merely starts with the same text.
                var folderFullPath = Path.GetFullPath(uploadFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // The target must resolve inside the upload folder; otherwise nothing is written
                // and an empty path is returned.
                if (!Path.GetFullPath(filePath).StartsWith(folderFullPath, StringComparison.Ordinal))
                    return string.Empty;

                // FileMode.Create overwrites any existing file with the same name, and the stream
                // is closed before the path is returned.
                using (var stream = new FileStream(filePath, FileMode.Create))
                {
                    await file.CopyToAsync(stream);
                }

                // A leading slash and forward slashes give a path relative to the web root,
                // matching the folder created under wwwroot.
                return "/BussinessFormDocuments/" + fileName; // For DB path
            }
            catch (Exception)
            {
                // A refused type or a failed write fails the whole submission in SubmitForm.
                throw;
            }
        }

    }
}
