/*
 * Contract for importing uploaded files and spreadsheet rows, generating codes and links for a
 * bill month, and storing and paging updated customer contact details; Program.cs registers it per
 * request scope.
 */
using Microsoft.AspNetCore.Http;
using CynoTix.DatabaseEntity;
using CynoTix.Models;
using static CynoTix.Models.CommonModel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CynoTix.Interfaces
{
    public interface IUploadFileService
    {
        Task<bool> UploadFileAsync(IFormFile file);
        Task<bool> UploadFileAsyncExtr999(IFormFile file);
        Task<bool> UploadBP752FileAsync(IFormFile file);
        Task<bool> UploadMeterReadingPrintFiles(IFormFile file);
        Task<bool> UploadExcelFileData(List<UploadExcelModel> excelModels, string baseUrl);
        string GetUniqueCode();
        Task<bool> CreateTinyLinksForAccount(string billMonth);
        Task<bool> CreateUpdatedAccountDetails(UpdatedAccountDetailsModel request);
        Task<PaginatedResult<UpdatedAccountDetailsModel>> GetUpdatedAccountDetailsAsync(int page, int pageSize);
        /// <summary>
        /// Like GetUniqueCode, this member is synchronous, unlike the Task-returning rest.
        /// </summary>
        bool TarrifDataReading(IFormFile file);
        Task<bool> UploadBP102(IFormFile file);
    }
}
