/*
 * Action filter that, before an action runs, redirects requests lacking the "UserSeesion" session
 * entry. Requests to the Obtador and AlralixAPI controllers pass without a session; a request to
 * SelfService goes to Obtador's Login, and one to any other controller goes to SelfService's
 * AccessDenied.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Routing;

namespace CynoTix.Models
{
    public class CheckManageSessionFilter : IActionFilter
    {
        private readonly IHttpContextAccessor _httpContextAccessor;

        public CheckManageSessionFilter(IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }
        public void OnActionExecuting(ActionExecutingContext context)
        {
            string controllerName = ((ControllerBase)context.Controller).ControllerContext.ActionDescriptor.ControllerName;
            // Check if the user session is null
            var sessionData = _httpContextAccessor.HttpContext.Session.Get("UserSeesion");
            if (sessionData == null && (controllerName != "Obtador" && controllerName != "AlralixAPI"))
            {
                if (controllerName != "SelfService")
                {
                    // Setting context.Result stops the action from running and sends this redirect
                    // as the response instead.
                    context.Result = new RedirectToRouteResult(new RouteValueDictionary(new { action = "AccessDenied", controller = "SelfService" }));
                }
                else
                {
                    context.Result = new RedirectToRouteResult(new RouteValueDictionary(new { action = "Login", controller = "Obtador" }));
                }
            }
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
            // Do nothing in the OnActionExecuted method
        }
    }
}
