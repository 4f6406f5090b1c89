/*
 * Action filter that lets an action run only while the admin session key is present, and otherwise
 * short-circuits with a redirect to the access-denied page.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc;
namespace CynoTix.Helper
{
    public class AdminSessionExpireAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var session = context.HttpContext.Session;

            if (session.GetString(HelperConstant.AdminKey) == null)
            {
                context.Result = new RedirectResult("~/Home/AccessDenied");
                return;
            }
            base.OnActionExecuting(context);
        }
    }
}
