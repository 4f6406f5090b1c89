/*
 * Shows an application form and posts it to the application service, then renders the same Index
 * view again with a status flag. On code 200 it shows a blank form, and on any other code it shows
 * the user's entries again.
 */
using Microsoft.AspNetCore.Mvc;
using CynoTix.Interfaces;
using static CynoTix.Models.APIModels.CommonModel;
using static CynoTix.Models.CommonModel;

namespace CynoTix.Controllers
{
    public class ApplicationFormW1Controller : Controller
    {
        private readonly IApplicationService _applicationService;

        public ApplicationFormW1Controller(IApplicationService applicationService)
        {
            _applicationService = applicationService;
        }
        public IActionResult Index()
        {
            var model = new ApplicationFormModel();
            return View(model);
        }

        // map this to my index view
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<ActionResult> SubmitForm(ApplicationFormModel model)
        {
            var emptyModel = new ApplicationFormModel();
            var response = await _applicationService.SubmitForm(model);

            if (response.Code == 200)
            {
                ViewBag.SubmissionStatus = "Success";
                // Clearing is needed because the view would otherwise refill its fields from the
                // posted values kept in ModelState and ignore the empty model.
                ModelState.Clear();
                return View("Index",emptyModel);

            }
            else
            {
                ViewBag.SubmissionStatus = "Error";
                // ModelState is kept here, so the user's input stays in the form for another try.
                return View("Index", model);
            }
        }
    }
}
