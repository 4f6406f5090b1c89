using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using CynoTix.RMSAPIS.CommonLogic;

namespace CynoTix.RMSAPIS.Security
{
    /// <summary>
    /// Refuses, with 401 and "Invalid API key.", every request whose ApiKey header is missing or
    /// does not equal CommonVariables.GlobalKey.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class ApiKeyAttribute : Attribute, IAuthorizationFilter
    {
        public const string HeaderName = "ApiKey";

        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if (context.HttpContext.Request.Headers[HeaderName] != CommonVariables.GlobalKey)
            {
                context.Result = new ContentResult
                {
                    StatusCode = StatusCodes.Status401Unauthorized,
                    Content = "Invalid API key."
                };
            }
        }
    }
}
