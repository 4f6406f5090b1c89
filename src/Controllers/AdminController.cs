/*
 * MVC actions that render admin pages, and none of them reads or writes data. Most return their
 * default view with no model. Dashboard renders the view named "Dashboards" instead, while
 * CustomerLogin and Cyvetra pass a newly created empty model so their views never get a null
 * model.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using CynoTix.DatabaseEntity.DatabaseContext;
using CynoTix.DatabaseEntity;
using CynoTix.Enums;
using CynoTix.Helper;
using CynoTix.Interfaces;
using static CynoTix.Models.CommonModel;
using CynoTix.Services;

namespace CynoTix.Controllers
{
    public class AdminController : Controller
    {
        public IActionResult Index()
        {
            return View();
        }

        public IActionResult AccountLogin()
        {
            return View();
        }

        public IActionResult Dashboard()
        {
            // The view name differs from the action name, so renaming the "Dashboards" view breaks
            // this action.
            return View("Dashboards");
        }

        public ActionResult CreditControl()
        {
            return View();
        }

        public ActionResult SearchUser()
        {
          
            return View();
        }
        public ActionResult CustomerLogin()
        {
            UserRegister model = new UserRegister();
            return View(model);
        }

        public ActionResult Cyvetra()
        {            
            CynoTix.Models.CommonModel.Dashboard model = new CynoTix.Models.CommonModel.Dashboard();  
            return View(model);
        }

        public ActionResult Users()
        {
            return View();
        }
    }
}
