/*
 * Action filter for portal pages: actions marked AllowAnonymous always run, and all others run
 * only when the user session key is set, otherwise redirecting to the SelfService login page.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
namespace CynoTix.Helper
{
    public class UserSessionExpireAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            var session = context.HttpContext.Session;
            var controller = context.Controller as Controller;

            // Checked before the session so anonymous actions run even with no session key.
            var isAllowAnonymous = context.ActionDescriptor.EndpointMetadata
            .OfType<AllowAnonymousAttribute>()
            .Any();
            if (isAllowAnonymous)
            {
                base.OnActionExecuting(context);
                return;
            }
            if (session.GetString(HelperConstant.SessionKey) == null)
            {
                context.Result = new RedirectResult("/SelfService/LoginRegister");
                return;
            }
            base.OnActionExecuting(context);
        }
    }
}
