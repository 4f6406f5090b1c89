/*
 * MVC controller whose only action renders its default Index view with no model.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace TelreTix.Controllers
{
    public class FilesUploadController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }
    }
}
