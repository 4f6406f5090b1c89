/*
 * Handles two multipart application forms and a simpler register form. The multipart actions first
 * check every supplied upload's extension against a fixed list. They then save each file under
 * wwwroot with a fresh name, store the resulting web paths on the model, and pass the model to the
 * common service, returning its answer as JSON. The register action hands the posted request to
 * the service and shows the outcome through ViewData["Error"].
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using CynoTix.Interfaces;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;
using System;
using System.IO;
using System.Threading.Tasks;

namespace CynoTix.Controllers
{
    public class IndigentForm : Microsoft.AspNetCore.Mvc.Controller
    {
        private readonly ICommonService _commonService;

        public IndigentForm(ICommonService commonService)
        {
            _commonService = commonService;
        }

        public IActionResult Index()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Consumes("multipart/form-data")]
        public async Task<IActionResult> CreateIndegent(RegisterViewModel model)
        {
            // Created up front so the rejection and failure branches only need to fill in code and
            // msg.
            Apiresonse response = new Apiresonse();
            try
            {
                // The extension check runs only when model binding succeeded, and empty or absent
                // files pass it.
                if (ModelState.IsValid && AllowedFiles(model.AccountHolderIdDocument, model.MuncipalAccountDocument, model.ProofOfIncomeDocument,
                    model.AffidavitDocument, model.StatementOfIncomeDocument, model.AttachedFile))
                {
                    // Files are saved in this order; an absent file yields an empty path. If a
                    // later save throws, earlier files stay on disk and the service is not called.
                    model.AccountHolderIdDocumentPath = await SaveFileAsync(model.AccountHolderIdDocument);
                    model.MuncipalAccountDocumentPath = await SaveFileAsync(model.MuncipalAccountDocument);
                    model.ProofOfIncomeDocumentPath = await SaveFileAsync(model.ProofOfIncomeDocument);
                    model.AffidavitDocumentPath = await SaveFileAsync(model.AffidavitDocument);
                    model.StatementOfIncomeDocumentPath = await SaveFileAsync(model.StatementOfIncomeDocument);
                    model.AttachedFilePath = await SaveFileAsync(model.AttachedFile);

                    response = await _commonService.AddIndigentRegistration(model);
                }
                else
                {
                    // Rejection is reported with code 201 and a message rather than an HTTP error
                    // status.
                    response.code = 201;
                    response.msg = "Invalid Request";
                }
            }
            catch
            {
                // Also catches failures from the service call itself.
                response.code = 201;
                response.msg = "Something went wrong";
            }
            return Json(response);
        }



        //Indegent Register code start
        public Microsoft.AspNetCore.Mvc.ActionResult Register()
        {
            // The GET renders the form with an empty request object.
            IndigentRegister_Request req = new IndigentRegister_Request();
            return View(req);
        }

        [HttpPost]
        public ActionResult Register(IndigentRegister_Request r)
        {
            int result = _commonService.SaveIndigentRegister(r);
            // Only 1 and 2 count as success. Any other value re-renders the submitted values with
            // Error set to "0".
            if (result == 1 || result == 2)
            {
                // Clearing ModelState is needed because tag helpers otherwise redisplay the posted
                // values instead of the new empty model.
                ModelState.Clear();
                IndigentRegister_Request req = new IndigentRegister_Request();
                ViewData["Error"] = "1";
                return View(req);
            }
            else
            {
                ViewData["Error"] = "0";
                return View(r);
            }
        }

        public IActionResult BusinessForm()
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Consumes("multipart/form-data")]
        public async Task<IActionResult> CreateIndegentBussiness(BussinessRegisterViewModel model)
        {
            Apiresonse response = new Apiresonse();
            try
            {
                // Checks the same allowed extension list as the household form, applied to its
                // three uploads.
                if (ModelState.IsValid && AllowedFiles(model.IdDocument, model.CompanyDocuments, model.LeaseContract))
                {
                    model.IdDocumentPath = await SaveFileAsync(model.IdDocument);
                    model.CompanyDocumentsPath = await SaveFileAsync(model.CompanyDocuments);
                    model.LeaseContractPath = await SaveFileAsync(model.LeaseContract);

                    response = await _commonService.AddIndigentBussinessRegistration(model);
                }
                else
                {
                    response.code = 201;
                    response.msg = "Invalid form data.";
                }
            }
            catch (Exception ex)
            {
                response.code = 201;
                // Unlike the household form, the exception text is appended to the message.
                response.msg = "Something went wrong: " + ex.Message;
            }
            return Json(response);
        }



        // The document and image types the forms' file inputs offer.
        private static readonly string[] AllowedExtensions = { ".pdf", ".jpg", ".jpeg", ".png", ".doc", ".docx" };

        private static bool AllowedFiles(params IFormFile[] files)
        {
            // Null or empty files count as allowed, and the extension is lowercased first:
            // "scan.JPG" passes as ".jpg", while "notes.txt" or a name with no extension fails.
            return files.All(f => f == null || f.Length == 0 || AllowedExtensions.Contains(Path.GetExtension(f.FileName).ToLowerInvariant()));
        }

        private async Task<string> SaveFileAsync(IFormFile file)
        {
            // An empty string is what the caller stores as the path for an absent upload.
            if (file == null || file.Length == 0)
            {
                return string.Empty;
            }

            try
            {
                // The relative path is resolved against the process's current directory, not the
                // content root.
                var folderPath = Path.Combine("wwwroot", "BussinessFormDocuments");
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                // A fresh name for each upload, so that no upload overwrites another and no sent name reaches the disk
                var fileName = Guid.NewGuid().ToString("N") + Path.GetExtension(file.FileName).ToLowerInvariant();
                var filePath = Path.Combine(folderPath, fileName);
                using (var stream = new FileStream(filePath, FileMode.Create))
                {
                    await file.CopyToAsync(stream);
                }

                // The returned path is relative to wwwroot, matching the folder the file was
                // written to.
                return "/BussinessFormDocuments/" + fileName;
            }
            catch (Exception)
            {
                throw; // the action answers the failure; the application is not saved without its document
            }
        }
    }
}
